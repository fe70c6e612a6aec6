/*
 * Loads Documents rows matched on a single column: the document id, the NumeroDocument text, or
 * the user id in Id_UsuariBloqueig.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters
{
    public class DocumentsTableAdapter : TableAdapterBase<DSDocuments.DocumentsDataTable>
    {
        public DocumentsTableAdapter() : base("Documents") { }

        public int FillByDocument(DSDocuments.DocumentsDataTable dataTable, long Id_Document)
        {
            return FillWhere(dataTable, "\"Id_Document\" = @p0", Id_Document);
        }

        public int FillByNumeroDocument(DSDocuments.DocumentsDataTable dataTable, string NumeroDocument)
        {
            // The text is compared with =, so this is an exact match and not a pattern. A partial
            // number finds nothing.
            return FillWhere(dataTable, "\"NumeroDocument\" = @p0", NumeroDocument);
        }

        /// <summary>The documents that the user holds locked for editing.</summary>
        public int FillByUsuariBloqueig(DSDocuments.DocumentsDataTable dataTable, long Id_UsuariBloqueig)
        {
            return FillWhere(dataTable, "\"Id_UsuariBloqueig\" = @p0", Id_UsuariBloqueig);
        }
    }
}
