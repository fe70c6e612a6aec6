/*
 * Table adapters for the translation DataSet. The Traduccions adapter filters translations by
 * element, language, table and field. The other adapters load articles, series, colors and company
 * settings through explicit column lists that match the reduced DataTables. Because the base
 * builds insert and update commands from those DataTables, saving through these adapters writes
 * only the declared columns.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Traduccions.DSTraduccionsTableAdapters
{
    public class TraduccionsTableAdapter : TableAdapterBase<DSTraduccions.TraduccionsDataTable>
    {
        public TraduccionsTableAdapter() : base("Traduccions") { }

        public int FillByParameters(DSTraduccions.TraduccionsDataTable dataTable, long Id_Element, string Idioma, string Taula, string Camp)
        {
            // The four conditions together pick the translation of one field of one row in one
            // language; p0 to p3 follow the order of the arguments.
            return FillWhere(dataTable, "\"Id_Element\" = @p0 AND \"Idioma\" = @p1 AND \"Taula\" = @p2 AND \"Camp\" = @p3", Id_Element, Idioma, Taula, Camp);
        }

        public int FillByIdiomaTaulaCamp(DSTraduccions.TraduccionsDataTable dataTable, string Idioma, string Taula, string Camp)
        {
            // Leaves out the element, so the table fills with one field's translations in one
            // language for every row of that table.
            return FillWhere(dataTable, "\"Idioma\" = @p0 AND \"Taula\" = @p1 AND \"Camp\" = @p2", Idioma, Taula, Camp);
        }

        public int FillByIdTaulaCamp(DSTraduccions.TraduccionsDataTable dataTable, long Id_Element, string Taula, string Camp)
        {
            // Leaves out the language, giving the translations of one field of one row in every
            // language.
            return FillWhere(dataTable, "\"Id_Element\" = @p0 AND \"Taula\" = @p1 AND \"Camp\" = @p2", Id_Element, Taula, Camp);
        }
    }

    public class ArticlesTableAdapter : TableAdapterBase<DSTraduccions.ArticlesDataTable>
    {
        /// <summary>
        /// Lists the three declared columns explicitly; saves made through this adapter likewise
        /// touch only these three.
        /// </summary>
        private const string Select = "SELECT \"Id_Article\", \"Referencia\", \"DescripcioPressupost\" FROM \"Articles\"";

        public ArticlesTableAdapter() : base("Articles") { }

        public int FillArticles(DSTraduccions.ArticlesDataTable dataTable)
        {
            return FillQuery(dataTable, Select);
        }

        public int FillByArticle(DSTraduccions.ArticlesDataTable dataTable, long Id_Article)
        {
            return FillQuery(dataTable, Select + " WHERE \"Id_Article\" = @p0", Id_Article);
        }
    }

    public class SeriesTableAdapter : TableAdapterBase<DSTraduccions.SeriesDataTable>
    {
        /// <summary>
        /// The ::bigint cast, renamed back with AS, makes the key arrive as a long to match the
        /// DataTable's long Id_Serie column.
        /// </summary>
        private const string Select = "SELECT \"Id_Serie\"::bigint AS \"Id_Serie\", \"Nom\", \"DescripcioPressupost\" FROM \"Series\"";

        public SeriesTableAdapter() : base("Series") { }

        public int FillSeries(DSTraduccions.SeriesDataTable dataTable)
        {
            return FillQuery(dataTable, Select);
        }

        public int FillBySerie(DSTraduccions.SeriesDataTable dataTable, int Id_Serie)
        {
            // The filter uses the database column without the cast, compared with an int
            // parameter.
            return FillQuery(dataTable, Select + " WHERE \"Id_Serie\" = @p0", Id_Serie);
        }
    }

    public class ColorsTableAdapter : TableAdapterBase<DSTraduccions.ColorsDataTable>
    {
        private const string Select = "SELECT \"Id_Color\"::bigint AS \"Id_Color\", \"Nom\", \"Descripcio\" FROM \"Colors\"";

        public ColorsTableAdapter() : base("Colors") { }

        public int FillColors(DSTraduccions.ColorsDataTable dataTable)
        {
            return FillQuery(dataTable, Select);
        }

        public int FillByColor(DSTraduccions.ColorsDataTable dataTable, int Id_Color)
        {
            return FillQuery(dataTable, Select + " WHERE \"Id_Color\" = @p0", Id_Color);
        }
    }

    /// <summary>The company's document texts, in the administration database.</summary>
    public class EmpresesConfTableAdapter : TableAdapterBase<DSTraduccions.EmpresesConfDataTable>
    {
        public EmpresesConfTableAdapter() : base("EmpresesConf") { }

        public int FillByEmpresa(DSTraduccions.EmpresesConfDataTable dataTable, long Id_Empresa)
        {
            // From gives the quoted EmpresesConf name passed to the base constructor; this
            // adapter's Connection decides which database is read.
            return FillQuery(dataTable, "SELECT \"Id_Empresa\", \"LOPD\", \"TextPressupost\", \"TextComanda\", \"TextAlbara\", \"TextFactura\" FROM " + From +
                " WHERE \"Id_Empresa\" = @p0", Id_Empresa);
        }
    }
}
