/*
 * Loads advertising sources by id and counts the clients and documents that refer to one.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Publicitat.DSPublicitatTableAdapters
{
    public class PublicitatTableAdapter : TableAdapterBase<DSPublicitat.PublicitatDataTable>
    {
        public PublicitatTableAdapter() : base("Publicitat") { }

        public int FillByPublicitat(DSPublicitat.PublicitatDataTable dataTable, int Id_Publicitat)
        {
            return FillWhere(dataTable, "\"Id_Publicitat\" = @p0", Id_Publicitat);
        }

        /// <summary>How many clients and documents name the advertising source.</summary>
        public object getCountsOfChilds(int Id_Publicitat)
        {
            // The two counts are added into one number, so 3 clients and 2 documents give 5, with
            // no split between the tables.
            return Scalar("SELECT (SELECT count(*) FROM \"Clients\" WHERE \"Id_Publicitat\" = @p0) + " +
                "(SELECT count(*) FROM \"Documents\" WHERE \"Id_Publicitat\" = @p0)", Id_Publicitat);
        }
    }
}
