/*
 * Typed DataSet for files stored against other records. Build declares the columns, and the row
 * class reads and writes each one by name through the TypedRow helpers. A row is tied to its owner
 * by Id_Objecte together with TipusObjecte, the pair that the adapter's FillByObjecte filters on.
 */
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.StoredFiles
{
    public partial class DSStoredFiles : TypedDataSet
    {
        public StoredFilesDataTable StoredFiles
        {
            get { return Table<StoredFilesDataTable>(); }
        }

        public class StoredFilesDataTable : TypedTable<StoredFilesRow>
        {
            public StoredFilesDataTable() : base("StoredFiles") { }

            protected override void Build()
            {
                // This is the only column declared with Key, and FindById_File hands its single
                // long to FindTyped to match it.
                Key<long>("Id_File");
                Col<long>("Id_Objecte");
                Col<int>("TipusObjecte");
                Col<string>("FileName");
                // The whole file content travels in this column. The base adapter sends byte[] as
                // bytea, and FillByObjecte, which selects *, loads the bytes of every file it
                // matches.
                Col<byte[]>("SavedFile");
            }

            public StoredFilesRow NewStoredFilesRow() { return NewTypedRow(); }
            public void AddStoredFilesRow(StoredFilesRow row) { Rows.Add(row); }
            public StoredFilesRow FindById_File(long Id_File) { return FindTyped(Id_File); }
        }

        public class StoredFilesRow : TypedRow
        {
            internal StoredFilesRow(DataRowBuilder rb) : base(rb) { }

            public long Id_File { get { return Get<long>("Id_File"); } set { Set("Id_File", value); } }
            public long Id_Objecte { get { return Get<long>("Id_Objecte"); } set { Set("Id_Objecte", value); } }
            public int TipusObjecte { get { return Get<int>("TipusObjecte"); } set { Set("TipusObjecte", value); } }
            public string FileName { get { return Get<string>("FileName"); } set { Set("FileName", value); } }
            public byte[] SavedFile { get { return Get<byte[]>("SavedFile"); } set { Set("SavedFile", value); } }
        }
    }
}
