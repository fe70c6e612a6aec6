/*
 * Defines a one-table typed data set for languages, with an int key and two string columns. The
 * row reads and writes each column by name through Get and Set. The table exposes all three column
 * objects and finds a row by key through FindTyped.
 */
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Idiomes
{
    public partial class DSIdiomes : TypedDataSet
    {
        public IdiomesDataTable Idiomes
        {
            get { return Table<IdiomesDataTable>(); }
        }

        /// <summary>A language of clients and documents: Codi is its IETF tag (ca-ES), Nom its name.</summary>
        public class IdiomesDataTable : TypedTable<IdiomesRow>
        {
            public IdiomesDataTable() : base("Idiomes") { }

            protected override void Build()
            {
                // The key column; FindById_Idioma passes its single int to FindTyped.
                Key<int>("Id_Idioma");
                // Codi and Nom have no null helpers on the row, so they are always read straight
                // through Get<string>.
                Col<string>("Codi");
                Col<string>("Nom");
            }

            /// <summary>
            /// Each column accessor looks its column up by name on every read.
            /// </summary>
            public DataColumn Id_IdiomaColumn { get { return Columns["Id_Idioma"]; } }
            public DataColumn CodiColumn { get { return Columns["Codi"]; } }
            public DataColumn NomColumn { get { return Columns["Nom"]; } }

            public IdiomesRow NewIdiomesRow() { return NewTypedRow(); }
            public void AddIdiomesRow(IdiomesRow row) { Rows.Add(row); }
            public IdiomesRow FindById_Idioma(int id_Idioma) { return FindTyped(id_Idioma); }
        }

        public class IdiomesRow : TypedRow
        {
            internal IdiomesRow(DataRowBuilder rb) : base(rb) { }

            public int Id_Idioma { get { return Get<int>("Id_Idioma"); } set { Set("Id_Idioma", value); } }
            public string Codi { get { return Get<string>("Codi"); } set { Set("Codi", value); } }
            public string Nom { get { return Get<string>("Nom"); } set { Set("Nom", value); } }
        }
    }
}
