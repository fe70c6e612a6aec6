/*
 * Adapters for the purchase views and the invoice list. AlbaransCompraVista and LlistaFactures add
 * filters on a single id column through FillWhere. ComandesCompraVista and FacturesCompraVista
 * only pass their source name to the base and add no filter of their own.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters
{
    public class AlbaransCompraVistaTableAdapter : TableAdapterBase<DSDocuments.AlbaransCompraVistaDataTable>
    {
        public AlbaransCompraVistaTableAdapter() : base("AlbaransCompraVista") { }

        public int FillByEntitat(DSDocuments.AlbaransCompraVistaDataTable dataTable, long Id_Entitat)
        {
            return FillWhere(dataTable, "\"Id_Entitat\" = @p0", Id_Entitat);
        }
    }

    public class ComandesCompraVistaTableAdapter : TableAdapterBase<DSDocuments.ComandesCompraVistaDataTable>
    {
        public ComandesCompraVistaTableAdapter() : base("ComandesCompraVista") { }
    }

    public class FacturesCompraVistaTableAdapter : TableAdapterBase<DSDocuments.FacturesCompraVistaDataTable>
    {
        public FacturesCompraVistaTableAdapter() : base("FacturesCompraVista") { }
    }

    public class LlistaFacturesTableAdapter : TableAdapterBase<DSDocuments.LlistaFacturesDataTable>
    {
        public LlistaFacturesTableAdapter() : base("LlistaFactures") { }

        public int FillByClient(DSDocuments.LlistaFacturesDataTable dataTable, long Id_Client)
        {
            // Each of these two methods applies one filter. Narrowing by Id_Client and Id_Entitat
            // together needs a query of its own.
            return FillWhere(dataTable, "\"Id_Client\" = @p0", Id_Client);
        }

        public int FillByEntitat(DSDocuments.LlistaFacturesDataTable dataTable, long Id_Entitat)
        {
            return FillWhere(dataTable, "\"Id_Entitat\" = @p0", Id_Entitat);
        }
    }
}
