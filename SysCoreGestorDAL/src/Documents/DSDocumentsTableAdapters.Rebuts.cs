/*
 * Loads receipts (Rebuts), their payments (RebutsPagaments) and the RebutsVista view. A document's
 * receipts come sorted by due date. Payments have no document, client or project column of their
 * own, so every payment filter goes through their Id_Rebut: via Rebuts, via RebutsVista, or via
 * Rebuts joined with Documents.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters
{
    public class RebutsTableAdapter : TableAdapterBase<DSDocuments.RebutsDataTable>
    {
        public RebutsTableAdapter() : base("Rebuts") { }

        public int FillByDocument(DSDocuments.RebutsDataTable dataTable, long Id_Document)
        {
            // Sorting by DataVenciment and then Id_Rebut gives a fixed order. For example,
            // receipts 7 and 3 due on the same day are loaded as 3 then 7.
            return FillQuery(dataTable, "SELECT * FROM " + From + " WHERE \"Id_Document\" = @p0 ORDER BY \"DataVenciment\", \"Id_Rebut\"", Id_Document);
        }

        public int FillByBancEntitat(DSDocuments.RebutsDataTable dataTable, long Id_BancEntitat)
        {
            return FillWhere(dataTable, "\"Id_BancEntitat\" = @p0", Id_BancEntitat);
        }
    }

    public class RebutsPagamentsTableAdapter : TableAdapterBase<DSDocuments.RebutsPagamentsDataTable>
    {
        public RebutsPagamentsTableAdapter() : base("RebutsPagaments") { }

        public int FillByDocument(DSDocuments.RebutsPagamentsDataTable dataTable, long Id_Document)
        {
            // The payments of every receipt that belongs to the document. A document with no
            // receipts loads no payments.
            return FillWhere(dataTable, "\"Id_Rebut\" IN (SELECT \"Id_Rebut\" FROM \"Rebuts\" WHERE \"Id_Document\" = @p0)", Id_Document);
        }

        /// <summary>The payments of the receipts of the client's invoices.</summary>
        public int FillByClient(DSDocuments.RebutsPagamentsDataTable dataTable, long Id_Client)
        {
            // The client is taken from RebutsVista, not from Rebuts, because the filter reads its
            // Id_Client column.
            return FillWhere(dataTable, "\"Id_Rebut\" IN (SELECT \"Id_Rebut\" FROM \"RebutsVista\" WHERE \"Id_Client\" = @p0)", Id_Client);
        }

        /// <summary>The payments of the receipts of the project's documents.</summary>
        public int FillByProjecte(DSDocuments.RebutsPagamentsDataTable dataTable, long Id_Projecte)
        {
            // The join links each receipt to its document so the project can be tested. IN loads a
            // payment once even if the join yields its receipt more than once.
            return FillWhere(dataTable, "\"Id_Rebut\" IN (SELECT r.\"Id_Rebut\" FROM \"Rebuts\" r JOIN \"Documents\" d ON d.\"Id_Document\" = r.\"Id_Document\" WHERE d.\"Id_Projecte\" = @p0)", Id_Projecte);
        }
    }

    public class RebutsVistaTableAdapter : TableAdapterBase<DSDocuments.RebutsVistaDataTable>
    {
        public RebutsVistaTableAdapter() : base("RebutsVista") { }

        public int FillByClient(DSDocuments.RebutsVistaDataTable dataTable, long Id_Client)
        {
            return FillWhere(dataTable, "\"Id_Client\" = @p0", Id_Client);
        }

        /// <summary>The receipts of the project's documents.</summary>
        public int FillByProjecte(DSDocuments.RebutsVistaDataTable dataTable, long Id_Projecte)
        {
            // Selects the receipts whose Id_Document belongs to a document with that Id_Projecte.
            // A project with no documents loads nothing.
            return FillWhere(dataTable, "\"Id_Document\" IN (SELECT \"Id_Document\" FROM \"Documents\" WHERE \"Id_Projecte\" = @p0)", Id_Projecte);
        }
    }
}
