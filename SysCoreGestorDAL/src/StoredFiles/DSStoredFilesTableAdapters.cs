using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.StoredFiles.DSStoredFilesTableAdapters
{
    public class StoredFilesTableAdapter : TableAdapterBase<DSStoredFiles.StoredFilesDataTable>
    {
        public StoredFilesTableAdapter() : base("StoredFiles") { }

        /// <summary>The files attached to the object (a document, client, supplier, …) of that kind.</summary>
        public int FillByObjecte(DSStoredFiles.StoredFilesDataTable dataTable, long Id_Objecte, int TipusObjecte)
        {
            return FillWhere(dataTable, "\"Id_Objecte\" = @p0 AND \"TipusObjecte\" = @p1", Id_Objecte, TipusObjecte);
        }
    }
}
