/*
 * Defines a polygon model that stores geometry (points, dimensions, position, angles), colors and
 * sizes keyed by TipoPosition, article and color ids, a texture path and an image, and serializes
 * it with XmlSerializer attributes. WPF display objects are not serialized: they are rebuilt from
 * serialized data inside property setters. Imagen builds ImageContainer, PictureByteArray carries
 * Imagen as bytes, and NomTextura builds Textura. Mouse-up on either the polygon shape or the
 * image control stores this polygon as the parent Modelo's LastClickedPoligono. The four
 * collection classes wrap a private List<T> behind ICollection<T>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Drawing;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Shapes;
using System.Xml.Serialization;

namespace TelleZo.Desing
{
    [Serializable]
    public class Poligono
    {
        /// <summary>
        /// Creates the three collections empty so the colour and size lookups and point enumeration
        /// work on a newly built object, including one built by XmlSerializer. Name and the
        /// reference fields stay null.
        /// </summary>
        public Poligono()
        {
            _puntos = new CollectionPoint3D();
            _colores = new CollectionTipoPositionColor();
            _sizes = new CollectionTipoPositionSize3D();
        }

        /// <summary>
        /// Chains to this() first, so a null argument for the points, colours or sizes keeps the
        /// empty collection rather than storing null. Assigning _imagen directly skips the Imagen
        /// setter, so ImageContainer stays null until Imagen is set through the property.
        /// </summary>
        public Poligono(TipoPoligono _tipoPoligono,
                        TipoPosition _tipoPosicion,
                        CollectionPoint3D _puntos,
                        double _alto,
                        double _ancho,
                        double _profundidad,
                        Point_3D _posicion,
                        System.Drawing.Image _imagen,
                        CollectionTipoPositionColor _colores,
                        CollectionTipoPositionSize3D _sizes,
                        long? Id_Article,
                        double _anguloA = 90.0,
                        double _anguloB = 90.0)
            : this()
        {
            this._tipoPoligono = _tipoPoligono;
            this._tipoPosicion = _tipoPosicion;
            if (_puntos != null)
                this._puntos = _puntos;
            this._alto = _alto;
            this._ancho = _ancho;
            this._profundidad = _profundidad;
            if (_posicion != null)
                this._posicion = _posicion;
            if (_imagen != null)
                this._imagen = _imagen;
            if (_colores != null)
                this._colores = _colores;
            if (_sizes != null)
                this._sizes = _sizes;
            this._Id_Article = Id_Article;
            // The angles default to 90.0 only on this path; parameterless construction leaves them
            // at their 0.0 field initialisers.
            this._anguloA = _anguloA;
            this._anguloB = _anguloB;
        }

        private string _name;
        [XmlElement]
        public string Name { get { return _name; } set { _name = value; } }

        private TipoPoligono _tipoPoligono;
        [XmlElement]
        public TipoPoligono TipoPoligono { get { return _tipoPoligono; } set { _tipoPoligono = value; } }
        
        private TipoPosition _tipoPosicion;
        [XmlElement]
        public TipoPosition TipoPosicion { get { return _tipoPosicion; } set { _tipoPosicion = value; } }
        
        private CollectionPoint3D _puntos;
        [XmlArray("Puntos")]
        [XmlArrayItem("Punto")]
        public CollectionPoint3D Puntos { get { return _puntos; } set { _puntos = value; } }
        
        private double _alto;
        [XmlElement]
        public double Alto { get { return _alto; } set { _alto = value; } }
        
        private double _ancho;
        [XmlElement]
        public double Ancho { get { return _ancho; } set { _ancho = value; } }
        
        private double _profundidad;
        [XmlElement]
        public double Profundidad { get { return _profundidad; } set { _profundidad = value; } }
        
        private Point_3D _posicion;
        [XmlElement]
        public Point_3D Posicion { get { return _posicion; } set { _posicion = value; } }

        /// <summary>
        /// XmlIgnore keeps the GDI+ image out of the XML; PictureByteArray writes and reads it
        /// instead.
        /// </summary>
        private System.Drawing.Image _imagen;
        [XmlIgnore]
        public System.Drawing.Image Imagen
        {
            get { return _imagen; }
            // Each non-null assignment builds a new WPF Image control that shows the picture
            // stretched to fill and reports clicks to the parent; null clears ImageContainer.
            set
            {
                _imagen = value;
                if (_imagen != null)
                {
                    _imageContainer = new System.Windows.Controls.Image();
                    MemoryStream msImagen = new MemoryStream();
                    // Re-encodes in the image's own format, or PNG when that format has no
                    // encoder, so BitmapImage can decode the bytes;
                    // the stream stays open because BitmapImage reads from it when decoding, so it
                    // must not be disposed here.
                    _imagen.Save(msImagen, ImageFunctions.SaveFormat(_imagen));
                    System.Windows.Media.Imaging.BitmapImage cbmpImagen = new System.Windows.Media.Imaging.BitmapImage();
                    // Save leaves the stream positioned at its end, and BitmapImage reads from the
                    // current position, so it is rewound before decoding.
                    msImagen.Position = 0;
                    cbmpImagen.BeginInit();
                    cbmpImagen.StreamSource = msImagen;
                    cbmpImagen.EndInit();
                    _imageContainer.Source = cbmpImagen;
                    _imageContainer.Stretch = System.Windows.Media.Stretch.Fill;
                    _imageContainer.MouseUp += new MouseButtonEventHandler(_imageContainer_MouseUp);
                }
                else
                {
                    _imageContainer = null;
                }
            }
        }

        /// <summary>
        /// The getter asks the TypeConverter for the image's runtime type to produce a new byte
        /// array on each call. The setter decodes the bytes and assigns through Imagen, so
        /// ImageContainer is rebuilt on deserialization. Null maps to null both ways.
        /// </summary>
        [XmlElement("Imagen")]
        public byte[] PictureByteArray
        {
            get
            {
                if (Imagen != null)
                {
                    System.ComponentModel.TypeConverter conv = System.ComponentModel.TypeDescriptor.GetConverter(Imagen.GetType());
                    return (byte[])conv.ConvertTo(Imagen, typeof(byte[]));
                }
                else
                    return null;
            }
            set
            {
                if (value != null)
                    Imagen = System.Drawing.Image.FromStream(new MemoryStream(value));
                else
                    Imagen = null;
            }
        }

        /// <summary>
        /// Has no public setter; only the Imagen setter replaces it.
        /// </summary>
        private System.Windows.Controls.Image _imageContainer;
        [XmlIgnore]
        public System.Windows.Controls.Image ImageContainer { get { return _imageContainer; } }

        private CollectionTipoPositionColor _colores;
        [XmlArray("Colores")]
        [XmlArrayItem("PositionColor")]
        public CollectionTipoPositionColor Colores { get { return _colores; } set { _colores = value; } }

        private CollectionTipoPositionSize3D _sizes;
        [XmlArray("Sizes")]
        [XmlArrayItem("Size")]
        public CollectionTipoPositionSize3D Sizes { get { return _sizes; } set { _sizes = value; } }

        private long? _Id_Article;
        [XmlElement(ElementName = "Articulo")]
        public long? Id_Article { get { return _Id_Article; } set { _Id_Article = value; } }

        private int? _id_Color;
        [XmlElement(ElementName = "Color")]
        public int? Id_Color { get { return _id_Color; } set { _id_Color = value; } }

        /// <summary>
        /// Only the texture path is serialized; reading it back is what recreates the brush.
        /// </summary>
        private string _nomtextura;
        [XmlElement(ElementName = "NomTextura")]
        public string NomTextura { get { return _nomtextura; } set { 
                _nomtextura = value;
                // A non-empty path replaces Textura with a new ImageBrush loaded from a relative
                // or absolute URI. Null or empty only updates the name and leaves any earlier
                // brush in place.
                if (_nomtextura != null && _nomtextura != string.Empty)
                {
                    _textura = new System.Windows.Media.ImageBrush();
                    _textura.ImageSource = new System.Windows.Media.Imaging.BitmapImage(new Uri(_nomtextura, UriKind.RelativeOrAbsolute)); 
                }
            } 
        }

        private System.Windows.Media.ImageBrush _textura;

        /// <summary>
        /// Setting Textura directly does not change NomTextura, so a brush assigned this way is not
        /// saved in the XML.
        /// </summary>
        [XmlIgnore]
        public System.Windows.Media.ImageBrush Textura { get { return _textura;} set { _textura = value;} }

        private double _anguloA = 0.0;
        [XmlElement]
        public double AnguloA { get { return _anguloA; } set { _anguloA = value; } }

        private double _anguloB = 0.0;
        [XmlElement]
        public double AnguloB { get { return _anguloB; } set { _anguloB = value; } }

        private double _anguloC = 0.0;
        [XmlElement]
        public double AnguloC { get { return _anguloC; } set { _anguloC = value; } }

        private double _anguloD = 0.0;
        [XmlElement]
        public double AnguloD { get { return _anguloD; } set { _anguloD = value; } }

        private Point_3D _centroReferencia;
        [XmlElement]
        public Point_3D CentroReferencia { get { return _centroReferencia; } set { _centroReferencia= value; } }

        private Size_3D _areaInteriorReferencia;
        [XmlElement]
        public Size_3D AreaInteriorReferencia { get { return _areaInteriorReferencia; } set { _areaInteriorReferencia = value; } }

        private TipoPoligono _tipoPoligonoReferencia;
        [XmlElement]
        public TipoPoligono TipoPoligonoReferencia { get { return _tipoPoligonoReferencia; } set { _tipoPoligonoReferencia = value; } }

        private string _nombrePoligonoReferencia = string.Empty;
        [XmlElement]
        public string NombrePoligonoReferencia { get { return _nombrePoligonoReferencia; } set { _nombrePoligonoReferencia = value; } }

        /// <summary>
        /// XmlIgnore because the shape is a WPF element.
        /// </summary>
        private System.Windows.Shapes.Polygon _graficObject;
        [XmlIgnore]
        public System.Windows.Shapes.Polygon GraficObject {
            get { return _graficObject; }
            // The value must not be null, since the setter subscribes to its MouseUp. Each
            // assignment adds a handler to the new shape.
            set
            {
                _graficObject = value;
                _graficObject.MouseUp += new MouseButtonEventHandler(_graficObject_MouseUp);
            }
        }

        /// <summary>
        /// Click handlers write to this Modelo. It is not serialized, so after deserialization it
        /// is null and clicks are not recorded until it is set again.
        /// </summary>
        private Modelo _parent;
        [XmlIgnore]
        public Modelo Parent { get { return _parent; } set { _parent = value; } }

        private bool _transparency = false;
        [XmlElement]
        public bool Transparency { get { return _transparency; } set { _transparency = value; } }

        /// <summary>
        /// Returns the Color of the first entry whose TipoPosition equals tipopos; later duplicates
        /// are ignored. With no match it returns the colour of Brushes.Transparent, which a stored
        /// transparent colour also yields; ContainsColorByTipoPosition tells the two cases apart.
        /// Colores must not be null, because the collection is scanned directly.
        /// </summary>
        public System.Windows.Media.Color getColorByTipoPositionColor(TipoPosition tipopos)
        {
            System.Windows.Media.Color devolver = System.Windows.Media.Brushes.Transparent.Color;
            if (_colores.Count(t => t.TipoPosition.Equals(tipopos)) > 0)
            {
                devolver = _colores.First(t => t.TipoPosition.Equals(tipopos)).Color;
            }
            return devolver;
        }

        public bool ContainsColorByTipoPosition(TipoPosition tipopos)
        {
            return _colores.Count(t => t.TipoPosition.Equals(tipopos)) > 0;
        }

        /// <summary>
        /// Same first-match rule over Sizes. With no match it returns a default-constructed
        /// Size_3D; use ContainsSize3DByTipoPosition to tell that apart from a stored size.
        /// </summary>
        public Size_3D getSize3DByTipoPositionSize3D(TipoPosition tipopos)
        {
            Size_3D devolver = new Size_3D();
            if (_sizes.Count(t => t.TipoPosition.Equals(tipopos)) > 0)
            {
                devolver = _sizes.First(t => t.TipoPosition.Equals(tipopos)).Size3D;
            }
            return devolver;
        }

        public bool ContainsSize3DByTipoPosition(TipoPosition tipopos)
        {
            return _sizes.Count(t => t.TipoPosition.Equals(tipopos)) > 0;
        }

        /// <summary>
        /// Raised by the polygon shape; with no parent the click is ignored.
        /// </summary>
        private void _graficObject_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (_parent != null)
            {
                _parent.LastClickedPoligono = this;
            }
        }

        /// <summary>
        /// Same effect as the shape handler, so clicking either the polygon or its image selects
        /// this polygon.
        /// </summary>
        private void _imageContainer_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if(_parent!=null)
            {
                _parent.LastClickedPoligono = this;
            }
        }
    }
    /// <summary>
    /// Pairs a TipoPosition with a colour as one entry in Poligono.Colores. The empty constructor
    /// lets XmlSerializer create entries before filling their properties.
    /// </summary>
    [Serializable]
    public class TipoPositionColor
    {
        private TipoPosition _tipoPosition;
        [XmlElement]
        public TipoPosition TipoPosition { get { return _tipoPosition; } set { _tipoPosition = value; } }

        private System.Windows.Media.Color _color;
        [XmlElement]
        public System.Windows.Media.Color Color { get { return _color; } set { _color = value; } }

        public TipoPositionColor() { }
        public TipoPositionColor(TipoPosition tipo, System.Windows.Media.Color col)
        {
            _tipoPosition = tipo;
            _color = col;
        }
    }

    /// <summary>
    /// Pairs a TipoPosition with a Size_3D as one entry in Poligono.Sizes; the empty constructor
    /// serves XmlSerializer.
    /// </summary>
    [Serializable]
    public class TipoPositionSize3D
    {
        private TipoPosition _tipoPosition;
        [XmlElement]
        public TipoPosition TipoPosition { get { return _tipoPosition; } set { _tipoPosition = value; } }

        private Size_3D _size;
        [XmlElement]
        public Size_3D Size3D { get { return _size; } set { _size = value; } }

        public TipoPositionSize3D() { }
        public TipoPositionSize3D(TipoPosition tipo, Size_3D size)
        {
            _tipoPosition = tipo;
            _size = size;
        }
    }

    /// <summary>
    /// A mutable collection over a private List; items are kept in insertion order, and duplicates
    /// and nulls are accepted.
    /// </summary>
    [Serializable]
    public class CollectionTipoPositionColor : ICollection<TipoPositionColor>
    {
        private List<TipoPositionColor> _innerList = new List<TipoPositionColor>();
        /// <summary>
        /// Replaces the list made by the field initialiser, so every instance starts empty.
        /// </summary>
        public CollectionTipoPositionColor() { _innerList = new List<TipoPositionColor>(); }

        public void Add(TipoPositionColor item)
        {
            _innerList.Add(item);
        }

        public void Clear()
        {
            _innerList.Clear();
        }

        public bool Contains(TipoPositionColor item)
        {
            return _innerList.Contains(item);
        }

        /// <summary>
        /// Copies as many items as fit from arrayIndex onward instead of throwing. With 5 items, an
        /// array of length 4 and arrayIndex 1, Math.Min(5, 3) copies the first 3 items. A null
        /// array, a negative index or an index past the end copies nothing.
        /// </summary>
        public void CopyTo(TipoPositionColor[] array, int arrayIndex)
        {
            if (array != null && arrayIndex >= 0 && arrayIndex <= array.Length)
                _innerList.CopyTo(0, array, arrayIndex, Math.Min(_innerList.Count, array.Length - arrayIndex));
        }

        public int Count
        {
            get { return _innerList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes only the first item that equals the argument and returns false when none does.
        /// </summary>
        public bool Remove(TipoPositionColor item)
        {
            return _innerList.Remove(item);
        }

        public IEnumerator<TipoPositionColor> GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }
    }

    /// <summary>
    /// Same list wrapper as CollectionTipoPositionColor, holding TipoPositionSize3D entries for
    /// Poligono.Sizes.
    /// </summary>
    [Serializable]
    public class CollectionTipoPositionSize3D : ICollection<TipoPositionSize3D>
    {
        private List<TipoPositionSize3D> _innerList = new List<TipoPositionSize3D>();
        public CollectionTipoPositionSize3D() { _innerList = new List<TipoPositionSize3D>(); }

        public void Add(TipoPositionSize3D item)
        {
            _innerList.Add(item);
        }

        public void Clear()
        {
            _innerList.Clear();
        }

        public bool Contains(TipoPositionSize3D item)
        {
            return _innerList.Contains(item);
        }

        /// <summary>
        /// Copies only what fits after arrayIndex and silently does nothing on a null array or an
        /// index outside 0..array.Length.
        /// </summary>
        public void CopyTo(TipoPositionSize3D[] array, int arrayIndex)
        {
            if (array != null && arrayIndex >= 0 && arrayIndex <= array.Length)
                _innerList.CopyTo(0, array, arrayIndex, Math.Min(_innerList.Count, array.Length - arrayIndex));
        }

        public int Count
        {
            get { return _innerList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(TipoPositionSize3D item)
        {
            return _innerList.Remove(item);
        }

        public IEnumerator<TipoPositionSize3D> GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }
    }

    /// <summary>
    /// Same list wrapper, holding the points of Poligono.Puntos in the order they were added.
    /// </summary>
    [Serializable]
    public class CollectionPoint3D : ICollection<Point_3D>
    {
        private List<Point_3D> _innerList = new List<Point_3D>();
        public CollectionPoint3D() { _innerList = new List<Point_3D>(); }

        public void Add(Point_3D item)
        {
            _innerList.Add(item);
        }

        public void Clear()
        {
            _innerList.Clear();
        }

        /// <summary>
        /// Equality comes from Point_3D's own Equals, or reference identity if it has none.
        /// </summary>
        public bool Contains(Point_3D item)
        {
            return _innerList.Contains(item);
        }

        /// <summary>
        /// Clamped copy as in the other collections. An arrayIndex equal to array.Length is
        /// accepted and copies zero items.
        /// </summary>
        public void CopyTo(Point_3D[] array, int arrayIndex)
        {
            if (array != null && arrayIndex >= 0 && arrayIndex <= array.Length)
                _innerList.CopyTo(0, array, arrayIndex, Math.Min(_innerList.Count, array.Length - arrayIndex));
        }

        public int Count
        {
            get { return _innerList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(Point_3D item)
        {
            return _innerList.Remove(item);
        }

        public IEnumerator<Point_3D> GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }
    }

    /// <summary>
    /// Same list wrapper for Poligono instances; it adds no ownership link, so Parent is not set
    /// when a polygon is added.
    /// </summary>
    [Serializable]
    public class CollectionPoligonos : ICollection<Poligono>
    {
        private List<Poligono> _innerList = new List<Poligono>();
        public CollectionPoligonos() { _innerList = new List<Poligono>(); }

        public void Add(Poligono item)
        {
            _innerList.Add(item);
        }

        public void Clear()
        {
            _innerList.Clear();
        }

        public bool Contains(Poligono item)
        {
            return _innerList.Contains(item);
        }

        /// <summary>
        /// Clamped copy as in the other collections; invalid arguments copy nothing rather than
        /// throwing.
        /// </summary>
        public void CopyTo(Poligono[] array, int arrayIndex)
        {
            if (array != null && arrayIndex >= 0 && arrayIndex <= array.Length)
                _innerList.CopyTo(0, array, arrayIndex, Math.Min(_innerList.Count, array.Length - arrayIndex));
        }

        public int Count
        {
            get { return _innerList.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the first equal polygon; without an Equals override on Poligono, this means the
        /// same instance.
        /// </summary>
        public bool Remove(Poligono item)
        {
            return _innerList.Remove(item);
        }

        public IEnumerator<Poligono> GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _innerList.GetEnumerator();
        }
    }
}
