/*
 * Defines a typed table of numbering series, where each row holds a name, a document type as a
 * short, and three string parts of the number. Rows read and write the columns by name through Get
 * and Set. Only the two prefix parts, Lletres and Numeros, have null helpers. The table exposes
 * its key and TipusDocument columns and finds a series by key through FindTyped.
 */
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Numeracions
{
    public partial class DSNumeracions : TypedDataSet
    {
        public NumeracionsDataTable Numeracions
        {
            get { return Table<NumeracionsDataTable>(); }
        }

        /// <summary>
        /// A numbering series: the next document or card of type TipusDocument takes the number
        /// Lletres + Numeros + Numeracio, where Numeracio is the zero-padded counter.
        /// </summary>
        public class NumeracionsDataTable : TypedTable<NumeracionsRow>
        {
            public NumeracionsDataTable() : base("Numeracions") { }

            protected override void Build()
            {
                // The key column; FindById_Numeracio passes its single int to FindTyped.
                Key<int>("Id_Numeracio");
                Col<string>("Nom");
                // TipusDocument is declared as short here and read as short by the row, so a type
                // change must be made in both places.
                Col<short>("TipusDocument");
                Col<string>("Lletres");
                Col<string>("Numeros");
                // The counter is stored as a string, so leading zeros such as those in 00017 are
                // kept as they are.
                Col<string>("Numeracio");
            }

            public DataColumn Id_NumeracioColumn { get { return Columns["Id_Numeracio"]; } }
            /// <summary>
            /// Exposed next to the key column, so callers can filter or sort the series by document
            /// type.
            /// </summary>
            public DataColumn TipusDocumentColumn { get { return Columns["TipusDocument"]; } }

            public NumeracionsRow NewNumeracionsRow() { return NewTypedRow(); }
            public void AddNumeracionsRow(NumeracionsRow row) { Rows.Add(row); }
            public NumeracionsRow FindById_Numeracio(int id_Numeracio) { return FindTyped(id_Numeracio); }
        }

        public class NumeracionsRow : TypedRow
        {
            internal NumeracionsRow(DataRowBuilder rb) : base(rb) { }

            public int Id_Numeracio { get { return Get<int>("Id_Numeracio"); } set { Set("Id_Numeracio", value); } }
            public string Nom { get { return Get<string>("Nom"); } set { Set("Nom", value); } }
            public short TipusDocument { get { return Get<short>("TipusDocument"); } set { Set("TipusDocument", value); } }
            public string Lletres { get { return Get<string>("Lletres"); } set { Set("Lletres", value); } }
            public string Numeros { get { return Get<string>("Numeros"); } set { Set("Numeros", value); } }
            public string Numeracio { get { return Get<string>("Numeracio"); } set { Set("Numeracio", value); } }

            /// <summary>
            /// Lletres and Numeros are the only columns here with IsNull and SetNull helpers; Nom,
            /// TipusDocument and Numeracio have none.
            /// </summary>
            public bool IsLletresNull() { return IsNull("Lletres"); }
            public void SetLletresNull() { SetNull("Lletres"); }
            public bool IsNumerosNull() { return IsNull("Numeros"); }
            public void SetNumerosNull() { SetNull("Numeros"); }
        }
    }
}
