/*
 * Declares three typed tables on DSDocuments, along with row classes that read and write their
 * columns by name. Each table lists its columns in Build. Each row property passes the same column
 * string to Get or Set, so renaming a column in one place means renaming it in the other.
 * RebutsPagaments links each of its rows to a Rebuts row through Id_Rebut, and a payment row
 * reaches its parent through the relation name. RebutsVista repeats the Rebuts columns and adds
 * Id_Client, NumeroDocument and ImportPendent, but declares no key and no helpers for creating,
 * adding or finding rows.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Documents
{
    public partial class DSDocuments
    {
        /// <summary>
        /// Each accessor passes its table class as the generic argument to Table, so the property
        /// type matches the class it asks for; RebutsPagaments and RebutsVista are reached the same
        /// way.
        /// </summary>
        public RebutsDataTable Rebuts
        {
            get { return Table<RebutsDataTable>(); }
        }

        public RebutsPagamentsDataTable RebutsPagaments
        {
            get { return Table<RebutsPagamentsDataTable>(); }
        }

        public RebutsVistaDataTable RebutsVista
        {
            get { return Table<RebutsVistaDataTable>(); }
        }

        public class RebutsDataTable : TypedTable<RebutsRow>
        {
            /// <summary>
            /// The name "Rebuts" given here is the one RebutsPagamentsDataTable looks up with
            /// Other("Rebuts") when it builds its relation, so renaming this table breaks that
            /// lookup.
            /// </summary>
            public RebutsDataTable() : base("Rebuts") { }

            protected override void Build()
            {
                // Only Id_Rebut is declared with Key rather than Col, and it is the value
                // FindById_Rebut hands to FindTyped.
                Key<long>("Id_Rebut");
                Col<long>("Id_Document");
                Col<string>("CodiRebut");
                Col<DateTime>("DataGenerat");
                Col<DateTime>("DataVenciment");
                Col<DateTime>("DataPagat");
                Col<int>("EstatRebut");
                Col<decimal>("Import");
                Col<long>("Id_BancEntitat");
            }

            /// <summary>
            /// AddRebutsRow is the step that puts a row into Rows; the usual sequence is
            /// NewRebutsRow, then set the properties, then AddRebutsRow.
            /// </summary>
            public RebutsRow NewRebutsRow() { return NewTypedRow(); }
            public void AddRebutsRow(RebutsRow row) { Rows.Add(row); }
            public RebutsRow FindById_Rebut(long Id_Rebut) { return FindTyped(Id_Rebut); }
        }

        public class RebutsRow : TypedRow
        {
            /// <summary>
            /// A DataRow subclass needs a DataRowBuilder, which user code cannot construct, so rows
            /// come from the table's NewRebutsRow; being internal also hides this constructor
            /// outside the assembly.
            /// </summary>
            internal RebutsRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Rebut { get { return Get<long>("Id_Rebut"); } set { Set("Id_Rebut", value); } }
            public long Id_Document { get { return Get<long>("Id_Document"); } set { Set("Id_Document", value); } }
            public string CodiRebut { get { return Get<string>("CodiRebut"); } set { Set("CodiRebut", value); } }
            public DateTime DataGenerat { get { return Get<DateTime>("DataGenerat"); } set { Set("DataGenerat", value); } }
            public DateTime DataVenciment { get { return Get<DateTime>("DataVenciment"); } set { Set("DataVenciment", value); } }
            public DateTime DataPagat { get { return Get<DateTime>("DataPagat"); } set { Set("DataPagat", value); } }
            public int EstatRebut { get { return Get<int>("EstatRebut"); } set { Set("EstatRebut", value); } }
            public decimal Import { get { return Get<decimal>("Import"); } set { Set("Import", value); } }
            public long Id_BancEntitat { get { return Get<long>("Id_BancEntitat"); } set { Set("Id_BancEntitat", value); } }

            /// <summary>
            /// Null helpers cover CodiRebut, the three dates and Id_BancEntitat, but not
            /// Id_Document, EstatRebut or Import. Because DataPagat is exposed as a non-nullable
            /// DateTime, call IsDataPagatNull before reading it when a payment date may be absent.
            /// </summary>
            public bool IsCodiRebutNull() { return IsNull("CodiRebut"); }
            public void SetCodiRebutNull() { SetNull("CodiRebut"); }
            public bool IsDataGeneratNull() { return IsNull("DataGenerat"); }
            public void SetDataGeneratNull() { SetNull("DataGenerat"); }
            public bool IsDataVencimentNull() { return IsNull("DataVenciment"); }
            public void SetDataVencimentNull() { SetNull("DataVenciment"); }
            public bool IsDataPagatNull() { return IsNull("DataPagat"); }
            public void SetDataPagatNull() { SetNull("DataPagat"); }
            public bool IsId_BancEntitatNull() { return IsNull("Id_BancEntitat"); }
            public void SetId_BancEntitatNull() { SetNull("Id_BancEntitat"); }
        }

        public class RebutsPagamentsDataTable : TypedTable<RebutsPagamentsRow>
        {
            public RebutsPagamentsDataTable() : base("RebutsPagaments") { }

            protected override void Build()
            {
                // This table has its own key, Id_RebutPagament; Id_Rebut is only a plain column
                // that the relation below uses.
                Key<long>("Id_RebutPagament");
                Col<long>("Id_Rebut");
                Col<DateTime>("DataPagament");
                Col<DateTime>("DataPagat");
                Col<decimal>("Import");
            }

            protected override void InitRelations()
            {
                // Rebuts.Id_Rebut is the parent column and this table's Id_Rebut is the child. The
                // Rebuts table must be present in the same DSDocuments for Other to find it, and
                // the relation name must match the string RebutsPagamentsRow.RebutsRow passes to
                // Parent.
                Relation("FK_Rebuts_RebutsPagaments", Other("Rebuts").Columns["Id_Rebut"], Columns["Id_Rebut"]);
            }

            public RebutsPagamentsRow NewRebutsPagamentsRow() { return NewTypedRow(); }
            public void AddRebutsPagamentsRow(RebutsPagamentsRow row) { Rows.Add(row); }
            public RebutsPagamentsRow FindById_RebutPagament(long Id_RebutPagament) { return FindTyped(Id_RebutPagament); }
        }

        public class RebutsPagamentsRow : TypedRow
        {
            internal RebutsPagamentsRow(DataRowBuilder rb) : base(rb) { }

            public long Id_RebutPagament { get { return Get<long>("Id_RebutPagament"); } set { Set("Id_RebutPagament", value); } }
            public long Id_Rebut { get { return Get<long>("Id_Rebut"); } set { Set("Id_Rebut", value); } }
            public DateTime DataPagament { get { return Get<DateTime>("DataPagament"); } set { Set("DataPagament", value); } }
            public DateTime DataPagat { get { return Get<DateTime>("DataPagat"); } set { Set("DataPagat", value); } }
            public decimal Import { get { return Get<decimal>("Import"); } set { Set("Import", value); } }
            /// <summary>
            /// Follows FK_Rebuts_RebutsPagaments from this row's Id_Rebut to the Rebuts row with
            /// the same Id_Rebut. The link runs one way here, because RebutsRow declares no
            /// property that lists its payments.
            /// </summary>
            public RebutsRow RebutsRow { get { return Parent<RebutsRow>("FK_Rebuts_RebutsPagaments"); } }

            /// <summary>
            /// Only DataPagat has null helpers in this row; DataPagament, Id_Rebut and Import have
            /// none.
            /// </summary>
            public bool IsDataPagatNull() { return IsNull("DataPagat"); }
            public void SetDataPagatNull() { SetNull("DataPagat"); }
        }

        public class RebutsVistaDataTable : TypedTable<RebutsVistaRow>
        {
            public RebutsVistaDataTable() : base("RebutsVista") { }

            /// <summary>
            /// No Key call appears here, so no column is marked as the key, and unlike the other
            /// two tables this one offers no New, Add or Find helpers.
            /// </summary>
            protected override void Build()
            {
                Col<long>("Id_Rebut");
                Col<long>("Id_Document");
                // Id_Client and NumeroDocument exist only in this shape and have no counterpart
                // column in Rebuts.
                Col<long>("Id_Client");
                Col<string>("NumeroDocument");
                Col<string>("CodiRebut");
                Col<DateTime>("DataGenerat");
                Col<DateTime>("DataVenciment");
                Col<DateTime>("DataPagat");
                Col<int>("EstatRebut");
                Col<decimal>("Import");
                // ImportPendent sits beside Import as a separate decimal column; nothing in this
                // class computes it from RebutsPagaments.
                Col<decimal>("ImportPendent");
                Col<long>("Id_BancEntitat");
            }

        }

        public class RebutsVistaRow : TypedRow
        {
            /// <summary>
            /// Same builder rule as RebutsRow: rows of this shape come from the RebutsVista table,
            /// never from direct construction.
            /// </summary>
            internal RebutsVistaRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Rebut { get { return Get<long>("Id_Rebut"); } set { Set("Id_Rebut", value); } }
            public long Id_Document { get { return Get<long>("Id_Document"); } set { Set("Id_Document", value); } }
            public long Id_Client { get { return Get<long>("Id_Client"); } set { Set("Id_Client", value); } }
            public string NumeroDocument { get { return Get<string>("NumeroDocument"); } set { Set("NumeroDocument", value); } }
            public string CodiRebut { get { return Get<string>("CodiRebut"); } set { Set("CodiRebut", value); } }
            public DateTime DataGenerat { get { return Get<DateTime>("DataGenerat"); } set { Set("DataGenerat", value); } }
            public DateTime DataVenciment { get { return Get<DateTime>("DataVenciment"); } set { Set("DataVenciment", value); } }
            public DateTime DataPagat { get { return Get<DateTime>("DataPagat"); } set { Set("DataPagat", value); } }
            public int EstatRebut { get { return Get<int>("EstatRebut"); } set { Set("EstatRebut", value); } }
            public decimal Import { get { return Get<decimal>("Import"); } set { Set("Import", value); } }
            public decimal ImportPendent { get { return Get<decimal>("ImportPendent"); } set { Set("ImportPendent", value); } }
            public long Id_BancEntitat { get { return Get<long>("Id_BancEntitat"); } set { Set("Id_BancEntitat", value); } }

            /// <summary>
            /// Id_Client gets null helpers here, while NumeroDocument, ImportPendent, Id_Document,
            /// EstatRebut and Import do not.
            /// </summary>
            public bool IsId_ClientNull() { return IsNull("Id_Client"); }
            public void SetId_ClientNull() { SetNull("Id_Client"); }
            public bool IsCodiRebutNull() { return IsNull("CodiRebut"); }
            public void SetCodiRebutNull() { SetNull("CodiRebut"); }
            public bool IsDataGeneratNull() { return IsNull("DataGenerat"); }
            public void SetDataGeneratNull() { SetNull("DataGenerat"); }
            public bool IsDataVencimentNull() { return IsNull("DataVenciment"); }
            public void SetDataVencimentNull() { SetNull("DataVenciment"); }
            public bool IsDataPagatNull() { return IsNull("DataPagat"); }
            public void SetDataPagatNull() { SetNull("DataPagat"); }
            public bool IsId_BancEntitatNull() { return IsNull("Id_BancEntitat"); }
            public void SetId_BancEntitatNull() { SetNull("Id_BancEntitat"); }
        }
    }
}
