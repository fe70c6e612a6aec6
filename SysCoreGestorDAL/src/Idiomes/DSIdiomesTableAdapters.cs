/*
 * Loads languages by id or by code, and counts the documents and clients that use a language, so a
 * caller can tell whether the language is in use.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Idiomes.DSIdiomesTableAdapters
{
    public class IdiomesTableAdapter : TableAdapterBase<DSIdiomes.IdiomesDataTable>
    {
        public IdiomesTableAdapter() : base("Idiomes") { }

        public int FillByIdioma(DSIdiomes.IdiomesDataTable dataTable, int Id_Idioma)
        {
            return FillWhere(dataTable, "\"Id_Idioma\" = @p0", Id_Idioma);
        }

        public int FillByCodi(DSIdiomes.IdiomesDataTable dataTable, string Codi)
        {
            // The code is compared with SQL equality on the string exactly as passed; nothing here
            // trims it or changes its case.
            return FillWhere(dataTable, "\"Codi\" = @p0", Codi);
        }

        /// <summary>How many documents and clients use the language.</summary>
        public object getCountsOfChilds(int Id_Idioma)
        {
            // Clients are matched on their Id_Llenguatge column, and the two counts are added: 4
            // documents and 1 client give 5.
            return Scalar("SELECT (SELECT count(*) FROM \"Documents\" WHERE \"Id_Idioma\" = @p0) + " +
                "(SELECT count(*) FROM \"Clients\" WHERE \"Id_Llenguatge\" = @p0)", Id_Idioma);
        }
    }
}
