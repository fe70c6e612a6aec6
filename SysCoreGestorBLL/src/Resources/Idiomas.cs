/*
 * Exposes named display strings from an embedded resource table. Each static property asks one
 * shared ResourceManager for its key in Culture, so setting Culture once changes what every
 * property returns afterwards.
 */
using System.Globalization;
using System.Resources;

namespace Sys.CoreGestor.Resources
{
    /// <summary>The business layer's display strings (Idiomas.resx), in the current UI culture.</summary>
    public class Idiomas
    {
        /// <summary>
        /// Created on first use by the ResourceManager getter, then reused for every lookup of
        /// every property.
        /// </summary>
        private static ResourceManager resourceMan;

        public static ResourceManager ResourceManager
        {
            get
            {
                // The base name must match the embedded resource's full name in this assembly. If
                // it does not, the failure shows up when GetString reads the resources, not when
                // the manager is created.
                if (resourceMan == null) resourceMan = new ResourceManager("Sys.CoreGestor.Resources.Idiomas", typeof(Idiomas).Assembly);
                return resourceMan;
            }
        }

        /// <summary>
        /// Left null, GetString falls back to the thread's current UI culture. A key missing from
        /// every culture gives null rather than an exception.
        /// </summary>
        public static CultureInfo Culture { get; set; }

        /// <summary>
        /// Each property looks its key up again on every read, so a change to Culture takes effect
        /// on the next read.
        /// </summary>
        public static string Traducciones_Articulos { get { return ResourceManager.GetString("Traducciones_Articulos", Culture); } }
        public static string Traducciones_Series { get { return ResourceManager.GetString("Traducciones_Series", Culture); } }
        public static string Traducciones_Colores { get { return ResourceManager.GetString("Traducciones_Colores", Culture); } }
        public static string Traducciones_TextosEmpresa { get { return ResourceManager.GetString("Traducciones_TextosEmpresa", Culture); } }
        public static string Traducciones_DescripcionPresupuesto { get { return ResourceManager.GetString("Traducciones_DescripcionPresupuesto", Culture); } }
        public static string Traducciones_Descripcion { get { return ResourceManager.GetString("Traducciones_Descripcion", Culture); } }
        public static string Traducciones_TextoDocumentos { get { return ResourceManager.GetString("Traducciones_TextoDocumentos", Culture); } }
        public static string Traducciones_TextoPresupuesto { get { return ResourceManager.GetString("Traducciones_TextoPresupuesto", Culture); } }
        public static string Traducciones_TextoPedido { get { return ResourceManager.GetString("Traducciones_TextoPedido", Culture); } }
        public static string Traducciones_TextoAlbaran { get { return ResourceManager.GetString("Traducciones_TextoAlbaran", Culture); } }
        public static string Traducciones_TextoFactura { get { return ResourceManager.GetString("Traducciones_TextoFactura", Culture); } }
        public static string Traducciones_Columna_Descripcion { get { return ResourceManager.GetString("Traducciones_Columna_Descripcion", Culture); } }
        public static string Traducciones_Columna_Nombre { get { return ResourceManager.GetString("Traducciones_Columna_Nombre", Culture); } }
        public static string Traducciones_Columna_Referencia { get { return ResourceManager.GetString("Traducciones_Columna_Referencia", Culture); } }
    }
}
