/*
 * Adds three read-only-shaped tables to the DSDocuments data set, each reached through a property
 * that asks Table<T>() for it by type alone. All three Build overrides declare the same six
 * columns, in the same order and with the same types. Each table has a row class whose properties
 * read and write those columns through Get<T> and Set by column name. None of the three declares a
 * key column or any New, Add or Find helper, so they offer no lookup by id. The column strings in
 * Build and in the row properties must stay identical for a property to reach its cell.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Documents
{
    public partial class DSDocuments
    {
        /// <summary>
        /// The getter passes no name, only the table's type, to Table&lt;T&gt;(), so the table is
        /// picked by its class and not by the string given to its constructor.
        /// </summary>
        public AlbaransCompraVistaDataTable AlbaransCompraVista
        {
            get { return Table<AlbaransCompraVistaDataTable>(); }
        }

        public ComandesCompraVistaDataTable ComandesCompraVista
        {
            get { return Table<ComandesCompraVistaDataTable>(); }
        }

        public FacturesCompraVistaDataTable FacturesCompraVista
        {
            get { return Table<FacturesCompraVistaDataTable>(); }
        }

        /// <summary>
        /// Build uses only Col, so no column here is marked as a key. The class adds no row helpers
        /// of its own beyond what TypedTable supplies.
        /// </summary>
        public class AlbaransCompraVistaDataTable : TypedTable<AlbaransCompraVistaRow>
        {
            public AlbaransCompraVistaDataTable() : base("AlbaransCompraVista") { }

            /// <summary>
            /// The types declared here set what the row properties must use: long for Id_Document,
            /// Id_Proveidor and Id_Entitat, int for Id_Numeracio, string for NumeroDocument and
            /// decimal for Import.
            /// </summary>
            protected override void Build()
            {
                Col<long>("Id_Document");
                Col<int>("Id_Numeracio");
                Col<string>("NumeroDocument");
                Col<long>("Id_Proveidor");
                Col<long>("Id_Entitat");
                Col<decimal>("Import");
            }

        }

        /// <summary>
        /// The constructor is internal and takes a DataRowBuilder, which only a DataTable creates,
        /// so rows of this type come from the table and cannot be built by code outside this
        /// assembly.
        /// </summary>
        public class AlbaransCompraVistaRow : TypedRow
        {
            internal AlbaransCompraVistaRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Each Get&lt;T&gt; type argument has to equal the Col&lt;T&gt; type in Build:
            /// Id_Document is long in both places, and changing one side alone breaks the pairing.
            /// </summary>
            public long Id_Document { get { return Get<long>("Id_Document"); } set { Set("Id_Document", value); } }
            public int Id_Numeracio { get { return Get<int>("Id_Numeracio"); } set { Set("Id_Numeracio", value); } }
            public string NumeroDocument { get { return Get<string>("NumeroDocument"); } set { Set("NumeroDocument", value); } }
            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } set { Set("Id_Proveidor", value); } }
            public long Id_Entitat { get { return Get<long>("Id_Entitat"); } set { Set("Id_Entitat", value); } }
            public decimal Import { get { return Get<decimal>("Import"); } set { Set("Import", value); } }

            /// <summary>
            /// Only Id_Numeracio, NumeroDocument, Id_Entitat and Import have null helpers, while
            /// Id_Document and Id_Proveidor have none. The int, long and decimal properties cannot
            /// return null, so call the matching Is...Null check before reading them.
            /// </summary>
            public bool IsId_NumeracioNull() { return IsNull("Id_Numeracio"); }
            public void SetId_NumeracioNull() { SetNull("Id_Numeracio"); }
            public bool IsNumeroDocumentNull() { return IsNull("NumeroDocument"); }
            public void SetNumeroDocumentNull() { SetNull("NumeroDocument"); }
            public bool IsId_EntitatNull() { return IsNull("Id_Entitat"); }
            public void SetId_EntitatNull() { SetNull("Id_Entitat"); }
            public bool IsImportNull() { return IsNull("Import"); }
            public void SetImportNull() { SetNull("Import"); }
        }

        /// <summary>
        /// Declares the same six columns, in the same order and with the same types, as
        /// AlbaransCompraVistaDataTable. Each Build lists its own columns, so a change to one
        /// layout does not carry over to the others.
        /// </summary>
        public class ComandesCompraVistaDataTable : TypedTable<ComandesCompraVistaRow>
        {
            public ComandesCompraVistaDataTable() : base("ComandesCompraVista") { }

            protected override void Build()
            {
                Col<long>("Id_Document");
                Col<int>("Id_Numeracio");
                Col<string>("NumeroDocument");
                Col<long>("Id_Proveidor");
                Col<long>("Id_Entitat");
                Col<decimal>("Import");
            }

        }

        /// <summary>
        /// Matches AlbaransCompraVistaRow member for member, including which four columns get null
        /// helpers.
        /// </summary>
        public class ComandesCompraVistaRow : TypedRow
        {
            internal ComandesCompraVistaRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Document { get { return Get<long>("Id_Document"); } set { Set("Id_Document", value); } }
            public int Id_Numeracio { get { return Get<int>("Id_Numeracio"); } set { Set("Id_Numeracio", value); } }
            public string NumeroDocument { get { return Get<string>("NumeroDocument"); } set { Set("NumeroDocument", value); } }
            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } set { Set("Id_Proveidor", value); } }
            public long Id_Entitat { get { return Get<long>("Id_Entitat"); } set { Set("Id_Entitat", value); } }
            public decimal Import { get { return Get<decimal>("Import"); } set { Set("Import", value); } }

            public bool IsId_NumeracioNull() { return IsNull("Id_Numeracio"); }
            public void SetId_NumeracioNull() { SetNull("Id_Numeracio"); }
            public bool IsNumeroDocumentNull() { return IsNull("NumeroDocument"); }
            public void SetNumeroDocumentNull() { SetNull("NumeroDocument"); }
            public bool IsId_EntitatNull() { return IsNull("Id_Entitat"); }
            public void SetId_EntitatNull() { SetNull("Id_Entitat"); }
            public bool IsImportNull() { return IsNull("Import"); }
            public void SetImportNull() { SetNull("Import"); }
        }

        /// <summary>
        /// Has the third copy of the six-column layout, again with no key and no row helpers.
        /// </summary>
        public class FacturesCompraVistaDataTable : TypedTable<FacturesCompraVistaRow>
        {
            public FacturesCompraVistaDataTable() : base("FacturesCompraVista") { }

            protected override void Build()
            {
                Col<long>("Id_Document");
                Col<int>("Id_Numeracio");
                Col<string>("NumeroDocument");
                Col<long>("Id_Proveidor");
                Col<long>("Id_Entitat");
                Col<decimal>("Import");
            }

        }

        /// <summary>
        /// Like the other two rows, it exposes Id_Document and Id_Proveidor without any null check,
        /// so those two are read directly as long values.
        /// </summary>
        public class FacturesCompraVistaRow : TypedRow
        {
            internal FacturesCompraVistaRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Document { get { return Get<long>("Id_Document"); } set { Set("Id_Document", value); } }
            public int Id_Numeracio { get { return Get<int>("Id_Numeracio"); } set { Set("Id_Numeracio", value); } }
            public string NumeroDocument { get { return Get<string>("NumeroDocument"); } set { Set("NumeroDocument", value); } }
            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } set { Set("Id_Proveidor", value); } }
            public long Id_Entitat { get { return Get<long>("Id_Entitat"); } set { Set("Id_Entitat", value); } }
            public decimal Import { get { return Get<decimal>("Import"); } set { Set("Import", value); } }

            public bool IsId_NumeracioNull() { return IsNull("Id_Numeracio"); }
            public void SetId_NumeracioNull() { SetNull("Id_Numeracio"); }
            public bool IsNumeroDocumentNull() { return IsNull("NumeroDocument"); }
            public void SetNumeroDocumentNull() { SetNull("NumeroDocument"); }
            public bool IsId_EntitatNull() { return IsNull("Id_Entitat"); }
            public void SetId_EntitatNull() { SetNull("Id_Entitat"); }
            public bool IsImportNull() { return IsNull("Import"); }
            public void SetImportNull() { SetNull("Import"); }
        }
    }
}
