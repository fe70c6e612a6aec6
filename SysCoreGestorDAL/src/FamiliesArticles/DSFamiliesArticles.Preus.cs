/*
 * Adds the price tables to DSFamiliesArticles, built in the same way as the article tables.
 * ArticlesTarifes ties an Id_Article to an Id_Tarifa, an Id_Proveidor, an optional Serie and two
 * GrupColors ids, with PrecioCost and Dto, and ArticlesTarifesFinal pairs an ArticlesTarifes key
 * with an ArticlesFinals key. Taules carries article, Proveidor, Serie, GrupColor and Tarifa ids
 * plus Dto, Diferencial and PreuNet. TaulesFiles and TaulesColumnes hold numbered Fila and Columna
 * entries with a Valor, each pointing at a Taules row by Id_Taula. TaulesValorsTarifes stores a
 * PreuProveidor for a combination of Id_Fila, Id_Columna and Id_Tarifa. No relations are declared
 * here, so every one of these links is matched by value.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.FamiliesArticles
{
    public partial class DSFamiliesArticles
    {
        /// <summary>
        /// Table&lt;T&gt; returns the dataset's instance of each price table, in the same way as
        /// for the article tables.
        /// </summary>
        public ArticlesTarifesDataTable ArticlesTarifes
        {
            get { return Table<ArticlesTarifesDataTable>(); }
        }

        public ArticlesTarifesFinalDataTable ArticlesTarifesFinal
        {
            get { return Table<ArticlesTarifesFinalDataTable>(); }
        }

        public TaulesDataTable Taules
        {
            get { return Table<TaulesDataTable>(); }
        }

        public TaulesFilesDataTable TaulesFiles
        {
            get { return Table<TaulesFilesDataTable>(); }
        }

        public TaulesColumnesDataTable TaulesColumnes
        {
            get { return Table<TaulesColumnesDataTable>(); }
        }

        public TaulesValorsTarifesDataTable TaulesValorsTarifes
        {
            get { return Table<TaulesValorsTarifesDataTable>(); }
        }

        public class ArticlesTarifesDataTable : TypedTable<ArticlesTarifesRow>
        {
            public ArticlesTarifesDataTable() : base("ArticlesTarifes") { }

            protected override void Build()
            {
                // This key is what ArticlesTarifesFinal stores as Id_ArticleTarifa.
                Key<long>("Id_ArticleTarifa");
                Col<long>("Id_Article");
                // Id_Tarifa is an int here but a long in Taules and TaulesValorsTarifes. Copying a
                // value from those tables into this column needs an explicit cast.
                Col<int>("Id_Tarifa");
                Col<long>("Id_Proveidor");
                Col<int>("Id_Serie");
                Col<int>("Id_GrupColors");
                // This column is spelled Id_GrupColorsBase, with an s, while Taules names its
                // column Id_GrupColorBase. String lookups must use each table's own spelling.
                Col<int>("Id_GrupColorsBase");
                // PrecioCost has no null helper. The nullable columns here are Id_Serie, both
                // GrupColors ids and Dto.
                Col<decimal>("PrecioCost");
                Col<decimal>("Dto");
            }

            public ArticlesTarifesRow NewArticlesTarifesRow() { return NewTypedRow(); }
            public void AddArticlesTarifesRow(ArticlesTarifesRow row) { Rows.Add(row); }
        }

        public class ArticlesTarifesRow : TypedRow
        {
            internal ArticlesTarifesRow(DataRowBuilder rb) : base(rb) { }

            public long Id_ArticleTarifa { get { return Get<long>("Id_ArticleTarifa"); } set { Set("Id_ArticleTarifa", value); } }
            public long Id_Article { get { return Get<long>("Id_Article"); } set { Set("Id_Article", value); } }
            public int Id_Tarifa { get { return Get<int>("Id_Tarifa"); } set { Set("Id_Tarifa", value); } }
            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } set { Set("Id_Proveidor", value); } }
            public int Id_Serie { get { return Get<int>("Id_Serie"); } set { Set("Id_Serie", value); } }
            public int Id_GrupColors { get { return Get<int>("Id_GrupColors"); } set { Set("Id_GrupColors", value); } }
            public int Id_GrupColorsBase { get { return Get<int>("Id_GrupColorsBase"); } set { Set("Id_GrupColorsBase", value); } }
            public decimal PrecioCost { get { return Get<decimal>("PrecioCost"); } set { Set("PrecioCost", value); } }
            public decimal Dto { get { return Get<decimal>("Dto"); } set { Set("Dto", value); } }

            public bool IsId_SerieNull() { return IsNull("Id_Serie"); }
            public void SetId_SerieNull() { SetNull("Id_Serie"); }
            public bool IsId_GrupColorsNull() { return IsNull("Id_GrupColors"); }
            public void SetId_GrupColorsNull() { SetNull("Id_GrupColors"); }
            public bool IsId_GrupColorsBaseNull() { return IsNull("Id_GrupColorsBase"); }
            public void SetId_GrupColorsBaseNull() { SetNull("Id_GrupColorsBase"); }
            public bool IsDtoNull() { return IsNull("Dto"); }
            public void SetDtoNull() { SetNull("Dto"); }
        }

        public class ArticlesTarifesFinalDataTable : TypedTable<ArticlesTarifesFinalRow>
        {
            public ArticlesTarifesFinalDataTable() : base("ArticlesTarifesFinal") { }

            protected override void Build()
            {
                // Each row pairs one ArticlesTarifes key, in Id_ArticleTarifa, with one
                // ArticlesFinals key, in Id_ArticleFinal. None of the three columns has a null
                // helper.
                Key<long>("Id_ArticleTarifaFinal");
                Col<long>("Id_ArticleTarifa");
                Col<long>("Id_ArticleFinal");
            }

            public ArticlesTarifesFinalRow NewArticlesTarifesFinalRow() { return NewTypedRow(); }
            public void AddArticlesTarifesFinalRow(ArticlesTarifesFinalRow row) { Rows.Add(row); }
        }

        public class ArticlesTarifesFinalRow : TypedRow
        {
            internal ArticlesTarifesFinalRow(DataRowBuilder rb) : base(rb) { }

            public long Id_ArticleTarifaFinal { get { return Get<long>("Id_ArticleTarifaFinal"); } set { Set("Id_ArticleTarifaFinal", value); } }
            public long Id_ArticleTarifa { get { return Get<long>("Id_ArticleTarifa"); } set { Set("Id_ArticleTarifa", value); } }
            public long Id_ArticleFinal { get { return Get<long>("Id_ArticleFinal"); } set { Set("Id_ArticleFinal", value); } }
        }

        public class TaulesDataTable : TypedTable<TaulesRow>
        {
            public TaulesDataTable() : base("Taules") { }

            protected override void Build()
            {
                // Id_Taula is an int key, and TaulesFiles and TaulesColumnes point back to it with
                // int Id_Taula columns.
                Key<int>("Id_Taula");
                Col<long>("Id_Article");
                Col<long>("Id_Proveidor");
                Col<int>("Id_Serie");
                Col<int>("Id_GrupColors");
                Col<int>("Id_GrupColorBase");
                // Id_Tarifa is a long here, the same width as in TaulesValorsTarifes but wider
                // than the int in ArticlesTarifes.
                Col<long>("Id_Tarifa");
                Col<decimal>("Dto");
                Col<decimal>("Diferencial");
                // Because of DefaultValue, a new Taules row reads PreuNet as false until it is
                // set.
                Col<bool>("PreuNet").DefaultValue = false;
            }

            public TaulesRow NewTaulesRow() { return NewTypedRow(); }
            public void AddTaulesRow(TaulesRow row) { Rows.Add(row); }
        }

        public class TaulesRow : TypedRow
        {
            internal TaulesRow(DataRowBuilder rb) : base(rb) { }

            public int Id_Taula { get { return Get<int>("Id_Taula"); } set { Set("Id_Taula", value); } }
            public long Id_Article { get { return Get<long>("Id_Article"); } set { Set("Id_Article", value); } }
            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } set { Set("Id_Proveidor", value); } }
            public int Id_Serie { get { return Get<int>("Id_Serie"); } set { Set("Id_Serie", value); } }
            public int Id_GrupColors { get { return Get<int>("Id_GrupColors"); } set { Set("Id_GrupColors", value); } }
            public int Id_GrupColorBase { get { return Get<int>("Id_GrupColorBase"); } set { Set("Id_GrupColorBase", value); } }
            public long Id_Tarifa { get { return Get<long>("Id_Tarifa"); } set { Set("Id_Tarifa", value); } }
            public decimal Dto { get { return Get<decimal>("Dto"); } set { Set("Dto", value); } }
            public decimal Diferencial { get { return Get<decimal>("Diferencial"); } set { Set("Diferencial", value); } }
            public bool PreuNet { get { return Get<bool>("PreuNet"); } set { Set("PreuNet", value); } }

            /// <summary>
            /// Id_Article, Id_Proveidor, Id_Tarifa and PreuNet have no null helpers. The Serie id,
            /// both GrupColor ids, Dto and Diferencial can be tested and cleared.
            /// </summary>
            public bool IsId_SerieNull() { return IsNull("Id_Serie"); }
            public void SetId_SerieNull() { SetNull("Id_Serie"); }
            public bool IsId_GrupColorsNull() { return IsNull("Id_GrupColors"); }
            public void SetId_GrupColorsNull() { SetNull("Id_GrupColors"); }
            public bool IsId_GrupColorBaseNull() { return IsNull("Id_GrupColorBase"); }
            public void SetId_GrupColorBaseNull() { SetNull("Id_GrupColorBase"); }
            public bool IsDtoNull() { return IsNull("Dto"); }
            public void SetDtoNull() { SetNull("Dto"); }
            public bool IsDiferencialNull() { return IsNull("Diferencial"); }
            public void SetDiferencialNull() { SetNull("Diferencial"); }
        }

        public class TaulesFilesDataTable : TypedTable<TaulesFilesRow>
        {
            public TaulesFilesDataTable() : base("TaulesFiles") { }

            protected override void Build()
            {
                // Id_Fila is the value that TaulesValorsTarifes stores. Fila is the entry's number
                // within its Taules row and Valor the decimal attached to it.
                Key<int>("Id_Fila");
                Col<int>("Id_Taula");
                Col<int>("Fila");
                Col<decimal>("Valor");
            }

            public TaulesFilesRow NewTaulesFilesRow() { return NewTypedRow(); }
            public void AddTaulesFilesRow(TaulesFilesRow row) { Rows.Add(row); }
        }

        public class TaulesFilesRow : TypedRow
        {
            internal TaulesFilesRow(DataRowBuilder rb) : base(rb) { }

            public int Id_Fila { get { return Get<int>("Id_Fila"); } set { Set("Id_Fila", value); } }
            public int Id_Taula { get { return Get<int>("Id_Taula"); } set { Set("Id_Taula", value); } }
            public int Fila { get { return Get<int>("Fila"); } set { Set("Fila", value); } }
            public decimal Valor { get { return Get<decimal>("Valor"); } set { Set("Valor", value); } }
        }

        public class TaulesColumnesDataTable : TypedTable<TaulesColumnesRow>
        {
            public TaulesColumnesDataTable() : base("TaulesColumnes") { }

            protected override void Build()
            {
                // Same shape as TaulesFiles, with Columna and Id_Columna. TaulesValorsTarifes
                // refers to Id_Columna.
                Key<int>("Id_Columna");
                Col<int>("Id_Taula");
                Col<int>("Columna");
                Col<decimal>("Valor");
            }

            public TaulesColumnesRow NewTaulesColumnesRow() { return NewTypedRow(); }
            public void AddTaulesColumnesRow(TaulesColumnesRow row) { Rows.Add(row); }
        }

        public class TaulesColumnesRow : TypedRow
        {
            internal TaulesColumnesRow(DataRowBuilder rb) : base(rb) { }

            public int Id_Columna { get { return Get<int>("Id_Columna"); } set { Set("Id_Columna", value); } }
            public int Id_Taula { get { return Get<int>("Id_Taula"); } set { Set("Id_Taula", value); } }
            public int Columna { get { return Get<int>("Columna"); } set { Set("Columna", value); } }
            public decimal Valor { get { return Get<decimal>("Valor"); } set { Set("Valor", value); } }
        }

        public class TaulesValorsTarifesDataTable : TypedTable<TaulesValorsTarifesRow>
        {
            public TaulesValorsTarifesDataTable() : base("TaulesValorsTarifes") { }

            protected override void Build()
            {
                // No column here names the Taula; it is reached through the Fila or Columna row.
                // For example, with Id_Fila 10 and Id_Columna 20 from the same Taula, the price
                // for Id_Tarifa 3 is the PreuProveidor of the row holding 10, 20 and 3.
                Key<long>("Id_TaulaValorTarifa");
                Col<int>("Id_Fila");
                Col<int>("Id_Columna");
                // Long, the same width as Taules.Id_Tarifa.
                Col<long>("Id_Tarifa");
                Col<decimal>("PreuProveidor");
            }

            public TaulesValorsTarifesRow NewTaulesValorsTarifesRow() { return NewTypedRow(); }
            public void AddTaulesValorsTarifesRow(TaulesValorsTarifesRow row) { Rows.Add(row); }
        }

        /// <summary>
        /// None of the five columns has a null helper, so this class offers no way to test or clear
        /// a value.
        /// </summary>
        public class TaulesValorsTarifesRow : TypedRow
        {
            internal TaulesValorsTarifesRow(DataRowBuilder rb) : base(rb) { }

            public long Id_TaulaValorTarifa { get { return Get<long>("Id_TaulaValorTarifa"); } set { Set("Id_TaulaValorTarifa", value); } }
            public int Id_Fila { get { return Get<int>("Id_Fila"); } set { Set("Id_Fila", value); } }
            public int Id_Columna { get { return Get<int>("Id_Columna"); } set { Set("Id_Columna", value); } }
            public long Id_Tarifa { get { return Get<long>("Id_Tarifa"); } set { Set("Id_Tarifa", value); } }
            public decimal PreuProveidor { get { return Get<decimal>("PreuProveidor"); } set { Set("PreuProveidor", value); } }
        }
    }
}
