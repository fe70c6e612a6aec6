/*
 * Loads client types by key and counts the clients that use a type, both through the shared table
 * adapter base.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.TipusClients.DSTipusClientsTableAdapters
{
    public class TipusClientsTableAdapter : TableAdapterBase<DSTipusClients.TipusClientsDataTable>
    {
        public TipusClientsTableAdapter() : base("TipusClients") { }

        public int FillByTipusClient(DSTipusClients.TipusClientsDataTable dataTable, int Id_TipusClient)
        {
            return FillWhere(dataTable, "\"Id_TipusClient\" = @p0", Id_TipusClient);
        }

        /// <summary>How many clients are of the type.</summary>
        public object getCountsOfChilds(int Id_TipusClient)
        {
            // Gives a boxed long count, which is 0 when no client references the type; a nonzero
            // count shows the type is still in use.
            return Scalar("SELECT count(*) FROM \"Clients\" WHERE \"Id_TipusClient\" = @p0", Id_TipusClient);
        }
    }
}
