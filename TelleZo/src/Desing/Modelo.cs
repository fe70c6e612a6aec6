using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace TelleZo.Desing
{
    /// <summary>Kind of model the quote wizard draws. Model type 0 (an image) is only repainted, never rebuilt.</summary>
    public enum TipoModelo
    {
        Imagen = 0,
        Ventana = 1,
        Corredera = 2,
        Mallorquina = 3,
        Vidre = 4,
        Persiana = 5,
        Mosquitera = 6
    }

    /// <summary>How the leaves open. Sliding models open as 6; models without leaves are fixed (8).</summary>
    public enum TipoApertura
    {
        Practicable = 0,
        PracticableIzquierda = 1,
        PracticableDerecha = 2,
        Oscilobatiente = 3,
        OscilobatienteIzquierda = 4,
        OscilobatienteDerecha = 5,
        Corredera = 6,
        Elevable = 7,
        Fija = 8,
        Abatible = 9,
        Proyectable = 10,
        Pivotable = 11
    }

    /// <summary>What a polygon of the drawing is.</summary>
    public enum TipoPoligono
    {
        Marco,
        Hoja,
        Junquillo,
        Vidrio,
        Panel,
        Tapajunta,
        TapajuntaExt,
        Persiana,
        RejillaPersiana,
        Mallorquina,
        Imagen
    }

    /// <summary>Where a polygon, colour or size sits.</summary>
    public enum TipoPosition
    {
        Superior,
        Derecha,
        Inferior,
        Izquierda,
        Interior,
        Border,
        Absoluta
    }

    /// <summary>Three coordinates: the shape both of a point and of a size of the drawing.</summary>
    [Serializable]
    public abstract class Coordenades_3D
    {
        protected Coordenades_3D() { }

        protected Coordenades_3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        [XmlElement]
        public double X { get; set; }

        [XmlElement]
        public double Y { get; set; }

        [XmlElement]
        public double Z { get; set; }
    }

    [Serializable]
    public class Point_3D : Coordenades_3D
    {
        public Point_3D() { }

        public Point_3D(double x, double y, double z) : base(x, y, z) { }
    }

    [Serializable]
    public class Size_3D : Coordenades_3D
    {
        public Size_3D() { }

        public Size_3D(double x, double y, double z) : base(x, y, z) { }
    }

    /// <summary>The polygons of one kind in a model.</summary>
    [Serializable]
    public class RegisterPoligons
    {
        public RegisterPoligons()
        {
            Poligonos = new CollectionPoligonos();
        }

        public RegisterPoligons(TipoPoligono tipoPoligono, CollectionPoligonos poligonos)
        {
            TipoPoligono = tipoPoligono;
            Poligonos = poligonos ?? new CollectionPoligonos();
        }

        [XmlElement]
        public TipoPoligono TipoPoligono { get; set; }

        [XmlArray("Poligonos")]
        [XmlArrayItem("Poligono")]
        public CollectionPoligonos Poligonos { get; set; }
    }

    [Serializable]
    public class CollectionRegisterPoligons : List<RegisterPoligons>
    {
    }

    /// <summary>
    /// A window, door or other item drawn by the quote wizard: its sizes and its polygons grouped by
    /// kind. It is saved as XML in the article, series or document line (Imatge).
    /// </summary>
    [Serializable]
    public class Modelo
    {
        public Modelo()
        {
            RegisterPoligons = new CollectionRegisterPoligons();
            Dimensiones = new Size_3D();
            DimensionesImagen = new Size_3D();
            ScalaX = 1;
            ScalaY = 1;
        }

        [XmlElement]
        public string Name { get; set; }

        [XmlElement]
        public string Descripcion { get; set; }

        [XmlElement]
        public TipoModelo TipoModelo { get; set; }

        [XmlElement]
        public TipoApertura TipoApertura { get; set; }

        [XmlElement]
        public int NumeroHojas { get; set; }

        [XmlElement]
        public bool HasVidre { get; set; }

        [XmlElement]
        public bool ImatgeNull { get; set; }

        [XmlElement]
        public Size_3D Dimensiones { get; set; }

        [XmlElement]
        public Size_3D DimensionesImagen { get; set; }

        [XmlElement]
        public double ScalaX { get; set; }

        [XmlElement]
        public double ScalaY { get; set; }

        [XmlArray("RegisterPoligons")]
        [XmlArrayItem("Register")]
        public CollectionRegisterPoligons RegisterPoligons { get; set; }

        /// <summary>The polygon the user clicked last in the painted model.</summary>
        [XmlIgnore]
        public Poligono LastClickedPoligono { get; set; }

        private IEnumerable<Poligono> Poligonos(TipoPoligono tipo)
        {
            return RegisterPoligons.Where(r => r.TipoPoligono == tipo).SelectMany(r => r.Poligonos);
        }

        public bool ContainsTipo(TipoPoligono tipo)
        {
            return Poligonos(tipo).Any();
        }

        public CollectionPoligonos getByTipo(TipoPoligono tipo)
        {
            CollectionPoligonos poligonos = new CollectionPoligonos();
            foreach (Poligono poligono in Poligonos(tipo)) poligonos.Add(poligono);
            return poligonos;
        }

        /// <summary>The first polygon of the kind at the position, or null.</summary>
        public Poligono getByTipoAndPosicion(TipoPoligono tipo, TipoPosition posicion)
        {
            return Poligonos(tipo).FirstOrDefault(p => p.TipoPosicion == posicion);
        }

        /// <summary>The first polygon of the kind with the name, or null.</summary>
        public Poligono getByTipoAndName(TipoPoligono tipo, string name)
        {
            return Poligonos(tipo).FirstOrDefault(p => p.Name == name);
        }
    }

    /// <summary>The model and opening kinds offered by the quote wizard's combo boxes (Key: value, Value: text).</summary>
    public static class ModeloSupport
    {
        public static TipoModelo getCastTipoModelo(int value)
        {
            return (TipoModelo)value;
        }

        public static TipoApertura getCastTipoApertura(int value)
        {
            return (TipoApertura)value;
        }

        public static List<KeyValuePair<int, string>> getListTipoModeloItem()
        {
            return new[] { TipoModelo.Ventana, TipoModelo.Corredera, TipoModelo.Mallorquina, TipoModelo.Vidre, TipoModelo.Persiana, TipoModelo.Mosquitera, TipoModelo.Imagen }
                .Select(t => new KeyValuePair<int, string>((int)t, t.ToString())).ToList();
        }

        /// <summary>The openings a model kind can have.</summary>
        public static List<KeyValuePair<int, string>> getListTipoAperturaItem(int tipoModelo)
        {
            IEnumerable<TipoApertura> aperturas;
            switch (getCastTipoModelo(tipoModelo))
            {
                case TipoModelo.Ventana:
                    aperturas = Enum.GetValues(typeof(TipoApertura)).Cast<TipoApertura>().Where(t => t != TipoApertura.Corredera && t != TipoApertura.Elevable && t != TipoApertura.Fija);
                    break;
                case TipoModelo.Corredera:
                    aperturas = new[] { TipoApertura.Corredera, TipoApertura.Elevable };
                    break;
                case TipoModelo.Mallorquina:
                    aperturas = new[] { TipoApertura.Practicable, TipoApertura.PracticableIzquierda, TipoApertura.PracticableDerecha };
                    break;
                default:
                    aperturas = new[] { TipoApertura.Fija };
                    break;
            }
            return aperturas.Select(t => new KeyValuePair<int, string>((int)t, t.ToString())).ToList();
        }
    }
}
