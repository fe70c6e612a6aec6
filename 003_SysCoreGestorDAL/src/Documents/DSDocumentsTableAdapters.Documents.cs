using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters
{
    public class DocumentsTableAdapter : TableAdapterBase<DSDocuments.DocumentsDataTable>
    {
        public DocumentsTableAdapter() : base("Documents") { }

        /// <summary>The documents the user has locked for editing.</summary>
        public int FillByUsuariBloqueig(DSDocuments.DocumentsDataTable dataTable, long Id_UsuariBloqueig)
        {
            return FillWhere(dataTable, "\"Id_UsuariBloqueig\" = @p0", Id_UsuariBloqueig);
        }
    }
}
