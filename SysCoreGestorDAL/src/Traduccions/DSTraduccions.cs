/*
 * Holds, in one typed DataSet, the translation table and reduced copies of the tables whose text
 * it translates: articles, series, colors and company settings, each with only its key and text
 * columns. A translation row names the translated row by Id_Element, its table by Taula, its field
 * by Camp and the language by Idioma, so one table serves every translatable field. The Series and
 * Colors adapters cast their ids to bigint so they fill the long key columns declared here.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Traduccions
{
    public partial class DSTraduccions : TypedDataSet
    {
        public TraduccionsDataTable Traduccions
        {
            get { return Table<TraduccionsDataTable>(); }
        }

        public ArticlesDataTable Articles
        {
            get { return Table<ArticlesDataTable>(); }
        }

        public SeriesDataTable Series
        {
            get { return Table<SeriesDataTable>(); }
        }

        public ColorsDataTable Colors
        {
            get { return Table<ColorsDataTable>(); }
        }

        public EmpresesConfDataTable EmpresesConf
        {
            get { return Table<EmpresesConfDataTable>(); }
        }

        public class TraduccionsDataTable : TypedTable<TraduccionsRow>
        {
            public TraduccionsDataTable() : base("Traduccions") { }

            protected override void Build()
            {
                // The key is a Guid, which the base adapter sends to PostgreSQL as uuid.
                Key<Guid>("Id_Traduccio");
                // A long, so it can hold the key of any of the tables below, all of which declare
                // long keys.
                Col<long>("Id_Element");
                // Idioma, Taula and Camp are plain strings that the adapter's FillBy queries
                // compare with =, so their spelling and case must match exactly what was stored.
                Col<string>("Idioma");
                Col<string>("Taula");
                Col<string>("Camp");
                Col<string>("Traduccio");
            }

            public TraduccionsRow NewTraduccionsRow() { return NewTypedRow(); }
            public void AddTraduccionsRow(TraduccionsRow row) { Rows.Add(row); }
            public TraduccionsRow FindById_Traduccio(Guid id_Traduccio) { return FindTyped(id_Traduccio); }
        }

        public class TraduccionsRow : TypedRow
        {
            internal TraduccionsRow(DataRowBuilder rb) : base(rb) { }

            public Guid Id_Traduccio { get { return Get<Guid>("Id_Traduccio"); } set { Set("Id_Traduccio", value); } }
            public long Id_Element { get { return Get<long>("Id_Element"); } set { Set("Id_Element", value); } }
            public string Idioma { get { return Get<string>("Idioma"); } set { Set("Idioma", value); } }
            public string Taula { get { return Get<string>("Taula"); } set { Set("Taula", value); } }
            public string Camp { get { return Get<string>("Camp"); } set { Set("Camp", value); } }
            public string Traduccio { get { return Get<string>("Traduccio"); } set { Set("Traduccio", value); } }
        }

        /// <summary>
        /// Only an article's key and text fields. There is no Find method here, so rows are reached
        /// by enumerating the table or by loading one through FillByArticle.
        /// </summary>
        public class ArticlesDataTable : TypedTable<ArticlesRow>
        {
            public ArticlesDataTable() : base("Articles") { }

            protected override void Build()
            {
                Key<long>("Id_Article");
                Col<string>("Referencia");
                // May be null, which IsDescripcioPressupostNull checks before the string property
                // is read.
                Col<string>("DescripcioPressupost");
            }

            public ArticlesRow NewArticlesRow() { return NewTypedRow(); }
            public void AddArticlesRow(ArticlesRow row) { Rows.Add(row); }
        }

        public class ArticlesRow : TypedRow
        {
            internal ArticlesRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Article { get { return Get<long>("Id_Article"); } set { Set("Id_Article", value); } }
            public string Referencia { get { return Get<string>("Referencia"); } set { Set("Referencia", value); } }
            public string DescripcioPressupost { get { return Get<string>("DescripcioPressupost"); } set { Set("DescripcioPressupost", value); } }

            public bool IsDescripcioPressupostNull() { return IsNull("DescripcioPressupost"); }
            public void SetDescripcioPressupostNull() { SetNull("DescripcioPressupost"); }
        }

        /// <summary>
        /// Series as the translations see them. The key is declared long, and the Series adapter in
        /// this group casts Id_Serie to bigint to fill it.
        /// </summary>
        public class SeriesDataTable : TypedTable<SeriesRow>
        {
            public SeriesDataTable() : base("Series") { }

            protected override void Build()
            {
                Key<long>("Id_Serie");
                Col<string>("Nom");
                Col<string>("DescripcioPressupost");
            }

            public SeriesRow NewSeriesRow() { return NewTypedRow(); }
            public void AddSeriesRow(SeriesRow row) { Rows.Add(row); }
        }

        public class SeriesRow : TypedRow
        {
            internal SeriesRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Serie { get { return Get<long>("Id_Serie"); } set { Set("Id_Serie", value); } }
            public string Nom { get { return Get<string>("Nom"); } set { Set("Nom", value); } }
            public string DescripcioPressupost { get { return Get<string>("DescripcioPressupost"); } set { Set("DescripcioPressupost", value); } }

            public bool IsDescripcioPressupostNull() { return IsNull("DescripcioPressupost"); }
            public void SetDescripcioPressupostNull() { SetNull("DescripcioPressupost"); }
        }

        /// <summary>
        /// Colors carry Nom and an optional Descripcio. As with Series, the key column is long and
        /// is filled from a bigint cast.
        /// </summary>
        public class ColorsDataTable : TypedTable<ColorsRow>
        {
            public ColorsDataTable() : base("Colors") { }

            protected override void Build()
            {
                Key<long>("Id_Color");
                Col<string>("Nom");
                Col<string>("Descripcio");
            }

            public ColorsRow NewColorsRow() { return NewTypedRow(); }
            public void AddColorsRow(ColorsRow row) { Rows.Add(row); }
        }

        public class ColorsRow : TypedRow
        {
            internal ColorsRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Color { get { return Get<long>("Id_Color"); } set { Set("Id_Color", value); } }
            public string Nom { get { return Get<string>("Nom"); } set { Set("Nom", value); } }
            public string Descripcio { get { return Get<string>("Descripcio"); } set { Set("Descripcio", value); } }

            public bool IsDescripcioNull() { return IsNull("Descripcio"); }
            public void SetDescripcioNull() { SetNull("Descripcio"); }
        }

        /// <summary>
        /// Per-company texts keyed by Id_Empresa: LOPD and one text for each of four document
        /// kinds, each of which may be null.
        /// </summary>
        public class EmpresesConfDataTable : TypedTable<EmpresesConfRow>
        {
            public EmpresesConfDataTable() : base("EmpresesConf") { }

            protected override void Build()
            {
                // A long key; the adapter fills this table by Id_Empresa through whatever
                // connection it is given.
                Key<long>("Id_Empresa");
                Col<string>("LOPD");
                Col<string>("TextPressupost");
                Col<string>("TextComanda");
                Col<string>("TextAlbara");
                Col<string>("TextFactura");
            }

            public EmpresesConfRow NewEmpresesConfRow() { return NewTypedRow(); }
            public void AddEmpresesConfRow(EmpresesConfRow row) { Rows.Add(row); }
        }

        public class EmpresesConfRow : TypedRow
        {
            internal EmpresesConfRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Empresa { get { return Get<long>("Id_Empresa"); } set { Set("Id_Empresa", value); } }
            public string LOPD { get { return Get<string>("LOPD"); } set { Set("LOPD", value); } }
            public string TextPressupost { get { return Get<string>("TextPressupost"); } set { Set("TextPressupost", value); } }
            public string TextComanda { get { return Get<string>("TextComanda"); } set { Set("TextComanda", value); } }
            public string TextAlbara { get { return Get<string>("TextAlbara"); } set { Set("TextAlbara", value); } }
            public string TextFactura { get { return Get<string>("TextFactura"); } set { Set("TextFactura", value); } }

            public bool IsLOPDNull() { return IsNull("LOPD"); }
            public bool IsTextPressupostNull() { return IsNull("TextPressupost"); }
            public void SetTextPressupostNull() { SetNull("TextPressupost"); }
            public bool IsTextComandaNull() { return IsNull("TextComanda"); }
            public void SetTextComandaNull() { SetNull("TextComanda"); }
            public bool IsTextAlbaraNull() { return IsNull("TextAlbara"); }
            public void SetTextAlbaraNull() { SetNull("TextAlbara"); }
            public bool IsTextFacturaNull() { return IsNull("TextFactura"); }
            public void SetTextFacturaNull() { SetNull("TextFactura"); }
        }
    }
}
