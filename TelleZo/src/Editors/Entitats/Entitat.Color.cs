/*
 * Defines a private colour record nested inside the Entitat grid. It holds one entry's
 * identifiers, default flag, name, description and RGB text, and compares two entries by value.
 * Entries are filled through either constructor or the property setters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows;
using Telerik.Windows.Data;
using Sys.CoreGestor.DAL;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Tarifes;
using Sys.CoreGestor.DAL.Colors;

namespace TelleZo.Editors.Entitats
{
    /// <summary>
    /// Lógica de interacción para Entitat.xaml
    /// </summary>
    public partial class Entitat : Grid
    {
        #region CLASES PRIVADAS
        /// <summary>
        /// Plain mutable holder: each property reads and writes its backing field directly, with no
        /// validation.
        /// </summary>
        private class Color
        {
            private long _id_ProveidorsGrupsColors;
            private int _id_Color;
            private bool _perDefecte;
            private string _nom;
            private string _descripcio;
            private string _rGB;

            #region PROPIEDADES
            public long Id_ProveidorsGrupsColors
            {
                get { return _id_ProveidorsGrupsColors; }
                set { _id_ProveidorsGrupsColors = value; }
            }
            public int Id_Color
            {
                get { return _id_Color; }
                set { _id_Color = value; }
            }
            public bool PerDefecte
            {
                get { return _perDefecte; }
                set { _perDefecte = value; }
            }
            public string Nom
            {
                get { return _nom; }
                set { _nom = value; }
            }
            public string Descripcio
            {
                get { return _descripcio; }
                set { _descripcio = value; }
            }
            public string RGB
            {
                get { return _rGB; }
                set { _rGB = value; }
            }
            #endregion

            #region CONSTRUCTOR
            public Color()
            {
                // -1 marks "no id" for both identifiers, and the text fields start as empty
                // strings so that Equals can call them without null checks.
                _id_ProveidorsGrupsColors = -1L;
                _id_Color = -1;
                _perDefecte = false;
                _nom = "";
                _descripcio = "";
                _rGB = "";
            }
            public Color(long id_ProveidorsGrupsColors, int id_Color, bool perDefecte, string nom, string descripcio, string rGB)
            {
                // Stores the arguments as given; a null string here makes Equals on this instance
                // throw internally and return false.
                _id_ProveidorsGrupsColors = id_ProveidorsGrupsColors;
                _id_Color = id_Color;
                _perDefecte = perDefecte;
                _nom = nom;
                _descripcio = descripcio;
                _rGB = rGB;
            }
            #endregion

            #region EQUALS
            /// <summary>
            /// Compares Id_Color, PerDefecte, Nom, Descripcio and RGB but not
            /// Id_ProveidorsGrupsColors. So (5, 12, …) and (9, 12, …) with identical remaining
            /// fields compare equal.
            /// </summary>
            public override bool Equals(object obj)
            {
                bool resposta = false;
                // Any exception is swallowed and resposta stays false: a non-Color argument fails
                // the cast, and a null argument fails at color.Id_Color.
                try
                {
                    Color color = (Color)obj;
                    resposta = _id_Color.Equals(color.Id_Color) &&
                        _perDefecte.Equals(color.PerDefecte) &&
                        _nom.Equals(color.Nom) &&
                        _descripcio.Equals(color.Descripcio) &&
                        _rGB.Equals(color.RGB);
                }
                catch
                {
                }
                return resposta;
            }
            #endregion

            #region GETHASHCODE
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            #endregion

            #region OVERRIDE['TOSTRING']
            public override string ToString()
            {
                // Falls back to object's ToString, which yields the type name rather than Nom.
                return base.ToString();
            }
            #endregion
        }
        #endregion
    }
}
