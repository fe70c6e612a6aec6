/*
 * Declares a typed DataSet of product families and their supplier and tariff links. Each accessor
 * returns one table from Table<T>(). Each nested table class declares its columns in Build, and
 * the matching nested row class reads and writes those columns by the same name strings. Rows are
 * created by a table's New...Row method and join the table through its Add...Row method, which
 * calls Rows.Add. The adapters in DSFamiliesArticlesTableAdapters load these tables, each under
 * the name its constructor passes to the base.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.FamiliesArticles
{
    public partial class DSFamiliesArticles : TypedDataSet
    {
        /// <summary>
        /// The five accessors differ only in the type argument given to Table&lt;T&gt;(), so a new
        /// table needs both a nested table class and an accessor like these.
        /// </summary>
        public FamiliesDataTable Families
        {
            get { return Table<FamiliesDataTable>(); }
        }

        public FamiliesProveidoresDataTable FamiliesProveidores
        {
            get { return Table<FamiliesProveidoresDataTable>(); }
        }

        public FamiliesTarifasDataTable FamiliesTarifas
        {
            get { return Table<FamiliesTarifasDataTable>(); }
        }

        public FamiliesVistaDataTable FamiliesVista
        {
            get { return Table<FamiliesVistaDataTable>(); }
        }

        public LlistaFamiliesDataTable LlistaFamilies
        {
            get { return Table<LlistaFamiliesDataTable>(); }
        }

        /// <summary>
        /// The full family record. Id_Familia is its one column declared through Key and the rest
        /// go through Col; FamiliesRow reads back the same names.
        /// </summary>
        public class FamiliesDataTable : TypedTable<FamiliesRow>
        {
            public FamiliesDataTable() : base("Families") { }

            protected override void Build()
            {
                Key<long>("Id_Familia");
                Col<long>("Id_FamiliaPare");
                Col<string>("NomFamilia");
                Col<decimal>("MinimAFacturar");
                Col<decimal>("RecarrecEnergetic");
                Col<int>("NumFulles");
                Col<decimal>("Alt");
                Col<decimal>("Ample");
                Col<decimal>("Profunditat");
                Col<decimal>("GruixVidre");
                Col<int>("Id_TipusIva");
            }

            /// <summary>
            /// Create a row with NewFamiliesRow, set its properties, then pass it to
            /// AddFamiliesRow, whose Rows.Add places it among the table's rows.
            /// </summary>
            public FamiliesRow NewFamiliesRow() { return NewTypedRow(); }
            public void AddFamiliesRow(FamiliesRow row) { Rows.Add(row); }
        }

        public class FamiliesRow : TypedRow
        {
            /// <summary>
            /// The constructor is internal, so code outside this assembly gets rows only through
            /// the table's NewFamiliesRow.
            /// </summary>
            internal FamiliesRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Each property reads and writes by its column name string; a rename in Build must be
            /// repeated in both the Get and the Set call, since the compiler checks neither.
            /// </summary>
            public long Id_Familia { get { return Get<long>("Id_Familia"); } set { Set("Id_Familia", value); } }
            public long Id_FamiliaPare { get { return Get<long>("Id_FamiliaPare"); } set { Set("Id_FamiliaPare", value); } }
            public string NomFamilia { get { return Get<string>("NomFamilia"); } set { Set("NomFamilia", value); } }
            public decimal MinimAFacturar { get { return Get<decimal>("MinimAFacturar"); } set { Set("MinimAFacturar", value); } }
            public decimal RecarrecEnergetic { get { return Get<decimal>("RecarrecEnergetic"); } set { Set("RecarrecEnergetic", value); } }
            public int NumFulles { get { return Get<int>("NumFulles"); } set { Set("NumFulles", value); } }
            public decimal Alt { get { return Get<decimal>("Alt"); } set { Set("Alt", value); } }
            public decimal Ample { get { return Get<decimal>("Ample"); } set { Set("Ample", value); } }
            public decimal Profunditat { get { return Get<decimal>("Profunditat"); } set { Set("Profunditat", value); } }
            public decimal GruixVidre { get { return Get<decimal>("GruixVidre"); } set { Set("GruixVidre", value); } }
            public int Id_TipusIva { get { return Get<int>("Id_TipusIva"); } set { Set("Id_TipusIva", value); } }

            /// <summary>
            /// Id_FamiliaPare is the only column of this row with null helpers. The adapter counts
            /// child families by matching this column to a family's Id_Familia, so it holds the
            /// parent's key, and IsId_FamiliaPareNull tells when there is none.
            /// </summary>
            public bool IsId_FamiliaPareNull() { return IsNull("Id_FamiliaPare"); }
            public void SetId_FamiliaPareNull() { SetNull("Id_FamiliaPare"); }
        }

        /// <summary>
        /// Links a family to a supplier with a tariff and a discount. Id_FamiliaProveidor is the
        /// key and Id_Familia a plain column, so several rows can belong to one family.
        /// </summary>
        public class FamiliesProveidoresDataTable : TypedTable<FamiliesProveidoresRow>
        {
            public FamiliesProveidoresDataTable() : base("FamiliesProveidores") { }

            protected override void Build()
            {
                Key<long>("Id_FamiliaProveidor");
                Col<long>("Id_Familia");
                Col<long>("Id_Proveidor");
                Col<int>("Id_Tarifa");
                Col<decimal>("DtoProveidor");
            }

            public FamiliesProveidoresRow NewFamiliesProveidoresRow() { return NewTypedRow(); }
            public void AddFamiliesProveidoresRow(FamiliesProveidoresRow row) { Rows.Add(row); }
        }

        public class FamiliesProveidoresRow : TypedRow
        {
            internal FamiliesProveidoresRow(DataRowBuilder rb) : base(rb) { }

            public long Id_FamiliaProveidor { get { return Get<long>("Id_FamiliaProveidor"); } set { Set("Id_FamiliaProveidor", value); } }
            public long Id_Familia { get { return Get<long>("Id_Familia"); } set { Set("Id_Familia", value); } }
            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } set { Set("Id_Proveidor", value); } }
            public int Id_Tarifa { get { return Get<int>("Id_Tarifa"); } set { Set("Id_Tarifa", value); } }
            public decimal DtoProveidor { get { return Get<decimal>("DtoProveidor"); } set { Set("DtoProveidor", value); } }

            /// <summary>
            /// Id_Tarifa is the only column here with null helpers; test IsId_TarifaNull rather
            /// than the property to tell a missing tariff from a value.
            /// </summary>
            public bool IsId_TarifaNull() { return IsNull("Id_Tarifa"); }
            public void SetId_TarifaNull() { SetNull("Id_Tarifa"); }
        }

        /// <summary>
        /// Per-family tariff settings keyed by Id_FamiliaTarifa. Unlike the supplier link table, no
        /// column here has null helpers.
        /// </summary>
        public class FamiliesTarifasDataTable : TypedTable<FamiliesTarifasRow>
        {
            public FamiliesTarifasDataTable() : base("FamiliesTarifas") { }

            protected override void Build()
            {
                Key<long>("Id_FamiliaTarifa");
                Col<long>("Id_Familia");
                Col<int>("Id_Tarifa");
                Col<decimal>("DtoProp");
                Col<decimal>("Diferencial");
                Col<decimal>("RecargoCost");
            }

            public FamiliesTarifasRow NewFamiliesTarifasRow() { return NewTypedRow(); }
            public void AddFamiliesTarifasRow(FamiliesTarifasRow row) { Rows.Add(row); }
        }

        public class FamiliesTarifasRow : TypedRow
        {
            internal FamiliesTarifasRow(DataRowBuilder rb) : base(rb) { }

            public long Id_FamiliaTarifa { get { return Get<long>("Id_FamiliaTarifa"); } set { Set("Id_FamiliaTarifa", value); } }
            public long Id_Familia { get { return Get<long>("Id_Familia"); } set { Set("Id_Familia", value); } }
            public int Id_Tarifa { get { return Get<int>("Id_Tarifa"); } set { Set("Id_Tarifa", value); } }
            public decimal DtoProp { get { return Get<decimal>("DtoProp"); } set { Set("DtoProp", value); } }
            public decimal Diferencial { get { return Get<decimal>("Diferencial"); } set { Set("Diferencial", value); } }
            public decimal RecargoCost { get { return Get<decimal>("RecargoCost"); } set { Set("RecargoCost", value); } }
        }

        /// <summary>
        /// A reduced family table with just the key, the parent key and the name, under the same
        /// names and types as the first three columns of FamiliesDataTable.
        /// </summary>
        public class FamiliesVistaDataTable : TypedTable<FamiliesVistaRow>
        {
            public FamiliesVistaDataTable() : base("FamiliesVista") { }

            protected override void Build()
            {
                // Because the names match FamiliesDataTable, values can be copied between the two
                // tables column by column by name.
                Key<long>("Id_Familia");
                Col<long>("Id_FamiliaPare");
                Col<string>("NomFamilia");
            }

            public FamiliesVistaRow NewFamiliesVistaRow() { return NewTypedRow(); }
            public void AddFamiliesVistaRow(FamiliesVistaRow row) { Rows.Add(row); }
        }

        public class FamiliesVistaRow : TypedRow
        {
            internal FamiliesVistaRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Familia { get { return Get<long>("Id_Familia"); } set { Set("Id_Familia", value); } }
            public long Id_FamiliaPare { get { return Get<long>("Id_FamiliaPare"); } set { Set("Id_FamiliaPare", value); } }
            public string NomFamilia { get { return Get<string>("NomFamilia"); } set { Set("NomFamilia", value); } }

            public bool IsId_FamiliaPareNull() { return IsNull("Id_FamiliaPare"); }
            public void SetId_FamiliaPareNull() { SetNull("Id_FamiliaPare"); }
        }

        /// <summary>
        /// A listing form of the families. The parent appears as its name in NomFamiliaPare instead
        /// of a key, so this table alone cannot link a row back to its parent row.
        /// </summary>
        public class LlistaFamiliesDataTable : TypedTable<LlistaFamiliesRow>
        {
            public LlistaFamiliesDataTable() : base("LlistaFamilies") { }

            protected override void Build()
            {
                Key<long>("Id_Familia");
                Col<string>("NomFamilia");
                Col<string>("NomFamiliaPare");
            }

            public LlistaFamiliesRow NewLlistaFamiliesRow() { return NewTypedRow(); }
            public void AddLlistaFamiliesRow(LlistaFamiliesRow row) { Rows.Add(row); }
        }

        /// <summary>
        /// The listing row has no null helpers, so Id_FamiliaPare-style null checks are not
        /// available here.
        /// </summary>
        public class LlistaFamiliesRow : TypedRow
        {
            internal LlistaFamiliesRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Familia { get { return Get<long>("Id_Familia"); } set { Set("Id_Familia", value); } }
            public string NomFamilia { get { return Get<string>("NomFamilia"); } set { Set("NomFamilia", value); } }
            public string NomFamiliaPare { get { return Get<string>("NomFamiliaPare"); } set { Set("NomFamiliaPare", value); } }
        }
    }
}
