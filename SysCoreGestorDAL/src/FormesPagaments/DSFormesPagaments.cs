/*
 * Holds payment methods and their instalment schedules as two typed tables in one data set. Each
 * table declares its columns in Build. Each row class reads and writes those columns through Get
 * and Set, using the same name strings. The tables are linked by the Id_FormaPagament column: each
 * FormesPagamentsTerminis row points at its payment method through it, and both tables expose that
 * column object. A row is made with the table's New... method and then placed in the table with
 * the matching Add... method.
 */
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.FormesPagaments
{
    public partial class DSFormesPagaments : TypedDataSet
    {
        /// <summary>
        /// Both table properties get their table through Table&lt;T&gt; by type, with no field of
        /// their own in this class.
        /// </summary>
        public FormesPagamentsDataTable FormesPagaments
        {
            get { return Table<FormesPagamentsDataTable>(); }
        }

        public FormesPagamentsTerminisDataTable FormesPagamentsTerminis
        {
            get { return Table<FormesPagamentsTerminisDataTable>(); }
        }

        /// <summary>A payment method: its discounts, interest, late-payment charge and number of receipts.</summary>
        public class FormesPagamentsDataTable : TypedTable<FormesPagamentsRow>
        {
            public FormesPagamentsDataTable() : base("FormesPagaments") { }

            /// <summary>
            /// Each row property passes the same name string as this method to Get or Set, so
            /// renaming or retyping a column means changing both places.
            /// </summary>
            protected override void Build()
            {
                // The only column declared with Key; FindById_FormaPagament passes a single int to
                // FindTyped, so it depends on this one-column key.
                Key<int>("Id_FormaPagament");
                Col<int>("Id_TipusFormaPagament");
                Col<string>("Codi");
                Col<string>("NomFormaPagament");
                // The four rates are decimal, so a value such as 2.5 is stored exactly in base ten
                // rather than as a binary fraction.
                Col<decimal>("DteFormaPagament");
                Col<decimal>("DteAviatPagament");
                Col<decimal>("Interessos");
                Col<decimal>("ImpuestoMorocidad");
                // NumRebuts is a plain count. The instalment rows live in FormesPagamentsTerminis,
                // and nothing in this data set checks that the two agree.
                Col<int>("NumRebuts");
                Col<bool>("EsCompra");
            }

            /// <summary>
            /// Looks the column up by name on every read, so it returns the column that Build
            /// created.
            /// </summary>
            public DataColumn Id_FormaPagamentColumn { get { return Columns["Id_FormaPagament"]; } }

            public FormesPagamentsRow NewFormesPagamentsRow() { return NewTypedRow(); }
            public void AddFormesPagamentsRow(FormesPagamentsRow row) { Rows.Add(row); }
            public FormesPagamentsRow FindById_FormaPagament(int id_FormaPagament) { return FindTyped(id_FormaPagament); }
        }

        /// <summary>
        /// This row has no IsNull or SetNull helpers, so each column is read through Get with the
        /// type declared in Build.
        /// </summary>
        public class FormesPagamentsRow : TypedRow
        {
            internal FormesPagamentsRow(DataRowBuilder rb) : base(rb) { }

            public int Id_FormaPagament { get { return Get<int>("Id_FormaPagament"); } set { Set("Id_FormaPagament", value); } }
            public int Id_TipusFormaPagament { get { return Get<int>("Id_TipusFormaPagament"); } set { Set("Id_TipusFormaPagament", value); } }
            public string Codi { get { return Get<string>("Codi"); } set { Set("Codi", value); } }
            public string NomFormaPagament { get { return Get<string>("NomFormaPagament"); } set { Set("NomFormaPagament", value); } }
            public decimal DteFormaPagament { get { return Get<decimal>("DteFormaPagament"); } set { Set("DteFormaPagament", value); } }
            public decimal DteAviatPagament { get { return Get<decimal>("DteAviatPagament"); } set { Set("DteAviatPagament", value); } }
            public decimal Interessos { get { return Get<decimal>("Interessos"); } set { Set("Interessos", value); } }
            public decimal ImpuestoMorocidad { get { return Get<decimal>("ImpuestoMorocidad"); } set { Set("ImpuestoMorocidad", value); } }
            public int NumRebuts { get { return Get<int>("NumRebuts"); } set { Set("NumRebuts", value); } }
            public bool EsCompra { get { return Get<bool>("EsCompra"); } set { Set("EsCompra", value); } }
        }

        /// <summary>An instalment of a payment method: TantxCent of the amount (1 is the whole), due Dies days later.</summary>
        public class FormesPagamentsTerminisDataTable : TypedTable<FormesPagamentsTerminisRow>
        {
            public FormesPagamentsTerminisDataTable() : base("FormesPagamentsTerminis") { }

            protected override void Build()
            {
                // Each instalment has its own key, and Id_FormaPagament groups several instalments
                // under one payment method.
                Key<int>("Id_FormaPagamentTermini");
                Col<int>("Id_FormaPagament");
                // TantxCent is a decimal share, and nothing here checks that the shares of one
                // method add up to the whole.
                Col<decimal>("TantxCent");
                // Dies is an int, so terms are whole days; the adapter returns instalments sorted
                // by this column.
                Col<int>("Dies");
            }

            /// <summary>
            /// This is the link column, not the key. This table has no Find method, so a single
            /// instalment is reached through Rows or by filtering on this column.
            /// </summary>
            public DataColumn Id_FormaPagamentColumn { get { return Columns["Id_FormaPagament"]; } }

            public FormesPagamentsTerminisRow NewFormesPagamentsTerminisRow() { return NewTypedRow(); }
            public void AddFormesPagamentsTerminisRow(FormesPagamentsTerminisRow row) { Rows.Add(row); }
        }

        public class FormesPagamentsTerminisRow : TypedRow
        {
            internal FormesPagamentsTerminisRow(DataRowBuilder rb) : base(rb) { }

            public int Id_FormaPagamentTermini { get { return Get<int>("Id_FormaPagamentTermini"); } set { Set("Id_FormaPagamentTermini", value); } }
            public int Id_FormaPagament { get { return Get<int>("Id_FormaPagament"); } set { Set("Id_FormaPagament", value); } }
            public decimal TantxCent { get { return Get<decimal>("TantxCent"); } set { Set("TantxCent", value); } }
            public int Dies { get { return Get<int>("Dies"); } set { Set("Dies", value); } }
        }
    }
}
