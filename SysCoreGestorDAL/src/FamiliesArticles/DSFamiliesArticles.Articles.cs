/*
 * Declares the article-side tables of DSFamiliesArticles. Articles and LlistaArticles hold article
 * data, and ArticlesProveidors links an Id_Article to an Id_Proveidor. ArticleProveidorSerie holds
 * per-link Serie settings, ArticlesProveidorsTarifes also points at a link, and
 * ArticlesIncrementsPreus and ArticlesFinals point at an ArticleProveidorSerie row. Each table
 * lists its columns in Build, and its row class reads and writes them by the same strings through
 * Get and Set. The tables form a chain of ids: Articles to ArticlesProveidors by Id_Article, then
 * to ArticleProveidorSerie by Id_ArticleProveidor, then to the increment and final tables by
 * Id_ArticleProveidorSerie. Only the ArticlesProveidors to ArticleProveidorSerie step is a
 * declared relation, giving the only parent/child navigation here; the other links are matched by
 * value.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.FamiliesArticles
{
    public partial class DSFamiliesArticles
    {
        /// <summary>
        /// Each property fetches the dataset's table of the given type through Table&lt;T&gt;. The
        /// Preus part of this partial class adds the price tables the same way.
        /// </summary>
        public ArticlesDataTable Articles
        {
            get { return Table<ArticlesDataTable>(); }
        }

        /// <summary>
        /// LlistaArticles is a separate table with its own name and columns, not a view over
        /// Articles. It holds the names NomFamilia and NomPartida where Articles holds Id_Familia
        /// and Id_Partida.
        /// </summary>
        public LlistaArticlesDataTable LlistaArticles
        {
            get { return Table<LlistaArticlesDataTable>(); }
        }

        public ArticlesProveidorsDataTable ArticlesProveidors
        {
            get { return Table<ArticlesProveidorsDataTable>(); }
        }

        public ArticlesProveidorsTarifesDataTable ArticlesProveidorsTarifes
        {
            get { return Table<ArticlesProveidorsTarifesDataTable>(); }
        }

        /// <summary>
        /// This is the only table in this part of the dataset that declares a relation. Its
        /// InitRelations refers to the ArticlesProveidors table by name.
        /// </summary>
        public ArticleProveidorSerieDataTable ArticleProveidorSerie
        {
            get { return Table<ArticleProveidorSerieDataTable>(); }
        }

        public ArticlesIncrementsPreusDataTable ArticlesIncrementsPreus
        {
            get { return Table<ArticlesIncrementsPreusDataTable>(); }
        }

        public ArticlesFinalsDataTable ArticlesFinals
        {
            get { return Table<ArticlesFinalsDataTable>(); }
        }

        public class ArticlesDataTable : TypedTable<ArticlesRow>
        {
            public ArticlesDataTable() : base("Articles") { }

            protected override void Build()
            {
                // Id_Article is the value that ArticlesProveidors, ArticlesTarifes, Taules,
                // ArticlesComplex and ArticlesComplexParts carry as a plain column to point at an
                // article.
                Key<long>("Id_Article");
                Col<long>("Id_Familia");
                Col<string>("Referencia");
                Col<string>("Descripcio");
                Col<string>("DescripcioPressupost");
                // Id_TipusMaterial is a short and Id_TipusCalcul an int. The same types are used
                // in LlistaArticles and ArticlesComplexParts, so values copy across without
                // conversion.
                Col<short>("Id_TipusMaterial");
                Col<int>("Id_TipusCalcul");
                // Id_Partida is an int id here. LlistaArticles carries NomPartida text in its
                // place.
                Col<int>("Id_Partida");
                Col<decimal>("Kg");
                Col<decimal>("RecarrecEnergetic");
                Col<decimal>("GruixVidre");
                Col<int>("NumFulles");
                Col<int>("Id_TipusIva");
                Col<long>("Id_UsuariEmpresa");
                Col<DateTime>("DataCreacio");
                Col<string>("Imatge");
                Col<decimal>("Alt");
                Col<decimal>("Ample");
                // Profunditat has no Is/Set null pair, unlike Alt and Ample, which are declared
                // just before it.
                Col<decimal>("Profunditat");
            }

            /// <summary>
            /// The row only joins the table through AddArticlesRow. Fill the key and the columns
            /// without null helpers before adding it.
            /// </summary>
            public ArticlesRow NewArticlesRow() { return NewTypedRow(); }
            public void AddArticlesRow(ArticlesRow row) { Rows.Add(row); }
        }

        public class ArticlesRow : TypedRow
        {
            internal ArticlesRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Article { get { return Get<long>("Id_Article"); } set { Set("Id_Article", value); } }
            public long Id_Familia { get { return Get<long>("Id_Familia"); } set { Set("Id_Familia", value); } }
            public string Referencia { get { return Get<string>("Referencia"); } set { Set("Referencia", value); } }
            public string Descripcio { get { return Get<string>("Descripcio"); } set { Set("Descripcio", value); } }
            public string DescripcioPressupost { get { return Get<string>("DescripcioPressupost"); } set { Set("DescripcioPressupost", value); } }
            public short Id_TipusMaterial { get { return Get<short>("Id_TipusMaterial"); } set { Set("Id_TipusMaterial", value); } }
            public int Id_TipusCalcul { get { return Get<int>("Id_TipusCalcul"); } set { Set("Id_TipusCalcul", value); } }
            public int Id_Partida { get { return Get<int>("Id_Partida"); } set { Set("Id_Partida", value); } }
            public decimal Kg { get { return Get<decimal>("Kg"); } set { Set("Kg", value); } }
            public decimal RecarrecEnergetic { get { return Get<decimal>("RecarrecEnergetic"); } set { Set("RecarrecEnergetic", value); } }
            public decimal GruixVidre { get { return Get<decimal>("GruixVidre"); } set { Set("GruixVidre", value); } }
            public int NumFulles { get { return Get<int>("NumFulles"); } set { Set("NumFulles", value); } }
            public int Id_TipusIva { get { return Get<int>("Id_TipusIva"); } set { Set("Id_TipusIva", value); } }
            public long Id_UsuariEmpresa { get { return Get<long>("Id_UsuariEmpresa"); } set { Set("Id_UsuariEmpresa", value); } }
            public DateTime DataCreacio { get { return Get<DateTime>("DataCreacio"); } set { Set("DataCreacio", value); } }
            public string Imatge { get { return Get<string>("Imatge"); } set { Set("Imatge", value); } }
            public decimal Alt { get { return Get<decimal>("Alt"); } set { Set("Alt", value); } }
            public decimal Ample { get { return Get<decimal>("Ample"); } set { Set("Ample", value); } }
            public decimal Profunditat { get { return Get<decimal>("Profunditat"); } set { Set("Profunditat", value); } }

            /// <summary>
            /// Null helpers cover only DescripcioPressupost, Imatge, Alt and Ample. Columns such as
            /// Kg, Profunditat and DataCreacio cannot be tested or cleared through this class.
            /// </summary>
            public bool IsDescripcioPressupostNull() { return IsNull("DescripcioPressupost"); }
            public void SetDescripcioPressupostNull() { SetNull("DescripcioPressupost"); }
            public bool IsImatgeNull() { return IsNull("Imatge"); }
            public void SetImatgeNull() { SetNull("Imatge"); }
            public bool IsAltNull() { return IsNull("Alt"); }
            public void SetAltNull() { SetNull("Alt"); }
            public bool IsAmpleNull() { return IsNull("Ample"); }
            public void SetAmpleNull() { SetNull("Ample"); }
        }

        /// <summary>
        /// Keeps Id_Article as its key but replaces the family and partida ids with their names, so
        /// its rows do not map column for column onto Articles.
        /// </summary>
        public class LlistaArticlesDataTable : TypedTable<LlistaArticlesRow>
        {
            public LlistaArticlesDataTable() : base("LlistaArticles") { }

            protected override void Build()
            {
                Key<long>("Id_Article");
                Col<string>("Referencia");
                Col<string>("Descripcio");
                Col<string>("DescripcioPressupost");
                Col<string>("NomFamilia");
                Col<short>("Id_TipusMaterial");
                Col<int>("Id_TipusCalcul");
                Col<string>("NomPartida");
            }

            public LlistaArticlesRow NewLlistaArticlesRow() { return NewTypedRow(); }
            public void AddLlistaArticlesRow(LlistaArticlesRow row) { Rows.Add(row); }
        }

        public class LlistaArticlesRow : TypedRow
        {
            internal LlistaArticlesRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Article { get { return Get<long>("Id_Article"); } set { Set("Id_Article", value); } }
            public string Referencia { get { return Get<string>("Referencia"); } set { Set("Referencia", value); } }
            public string Descripcio { get { return Get<string>("Descripcio"); } set { Set("Descripcio", value); } }
            public string DescripcioPressupost { get { return Get<string>("DescripcioPressupost"); } set { Set("DescripcioPressupost", value); } }
            public string NomFamilia { get { return Get<string>("NomFamilia"); } set { Set("NomFamilia", value); } }
            public short Id_TipusMaterial { get { return Get<short>("Id_TipusMaterial"); } set { Set("Id_TipusMaterial", value); } }
            public int Id_TipusCalcul { get { return Get<int>("Id_TipusCalcul"); } set { Set("Id_TipusCalcul", value); } }
            public string NomPartida { get { return Get<string>("NomPartida"); } set { Set("NomPartida", value); } }

            /// <summary>
            /// Every text column except Referencia has a null pair. Id_Article, Referencia and the
            /// two type ids have none.
            /// </summary>
            public bool IsDescripcioNull() { return IsNull("Descripcio"); }
            public void SetDescripcioNull() { SetNull("Descripcio"); }
            public bool IsDescripcioPressupostNull() { return IsNull("DescripcioPressupost"); }
            public void SetDescripcioPressupostNull() { SetNull("DescripcioPressupost"); }
            public bool IsNomFamiliaNull() { return IsNull("NomFamilia"); }
            public void SetNomFamiliaNull() { SetNull("NomFamilia"); }
            public bool IsNomPartidaNull() { return IsNull("NomPartida"); }
            public void SetNomPartidaNull() { SetNull("NomPartida"); }
        }

        public class ArticlesProveidorsDataTable : TypedTable<ArticlesProveidorsRow>
        {
            /// <summary>
            /// ArticleProveidorSerieDataTable.InitRelations passes this table name to Other.
            /// Renaming it breaks that relation and both navigation helpers that use it.
            /// </summary>
            public ArticlesProveidorsDataTable() : base("ArticlesProveidors") { }

            protected override void Build()
            {
                // Id_ArticleProveidor is the key that ArticleProveidorSerie and
                // ArticlesProveidorsTarifes store to point back at a link row.
                Key<long>("Id_ArticleProveidor");
                Col<long>("Id_Article");
                Col<long>("Id_Proveidor");
                // Col returns the column, and its DefaultValue is set to false. A row from
                // NewArticlesProveidorsRow therefore reads PerDefecte as false until it is set,
                // rather than being empty.
                Col<bool>("PerDefecte").DefaultValue = false;
            }

            public ArticlesProveidorsRow NewArticlesProveidorsRow() { return NewTypedRow(); }
            public void AddArticlesProveidorsRow(ArticlesProveidorsRow row) { Rows.Add(row); }
        }

        public class ArticlesProveidorsRow : TypedRow
        {
            internal ArticlesProveidorsRow(DataRowBuilder rb) : base(rb) { }

            public long Id_ArticleProveidor { get { return Get<long>("Id_ArticleProveidor"); } set { Set("Id_ArticleProveidor", value); } }
            public long Id_Article { get { return Get<long>("Id_Article"); } set { Set("Id_Article", value); } }
            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } set { Set("Id_Proveidor", value); } }
            public bool PerDefecte { get { return Get<bool>("PerDefecte"); } set { Set("PerDefecte", value); } }

            /// <summary>
            /// Returns the ArticleProveidorSerie rows whose Id_ArticleProveidor equals this row's,
            /// through the relation declared in ArticleProveidorSerieDataTable.InitRelations. The
            /// relation name string must match that declaration exactly.
            /// </summary>
            public ArticleProveidorSerieRow[] GetArticleProveidorSerieRows() { return Children<ArticleProveidorSerieRow>("FK_ArticlesProveidors_ArticleProveidorSerie"); }
        }

        /// <summary>
        /// Holds only its key and Id_ArticleProveidor. No relation is declared for it, so its rows
        /// are matched to ArticlesProveidors rows by value.
        /// </summary>
        public class ArticlesProveidorsTarifesDataTable : TypedTable<ArticlesProveidorsTarifesRow>
        {
            public ArticlesProveidorsTarifesDataTable() : base("ArticlesProveidorsTarifes") { }

            protected override void Build()
            {
                Key<long>("Id_ArticleProveidorTarifa");
                Col<long>("Id_ArticleProveidor");
            }

            public ArticlesProveidorsTarifesRow NewArticlesProveidorsTarifesRow() { return NewTypedRow(); }
            public void AddArticlesProveidorsTarifesRow(ArticlesProveidorsTarifesRow row) { Rows.Add(row); }
        }

        public class ArticlesProveidorsTarifesRow : TypedRow
        {
            internal ArticlesProveidorsTarifesRow(DataRowBuilder rb) : base(rb) { }

            public long Id_ArticleProveidorTarifa { get { return Get<long>("Id_ArticleProveidorTarifa"); } set { Set("Id_ArticleProveidorTarifa", value); } }
            public long Id_ArticleProveidor { get { return Get<long>("Id_ArticleProveidor"); } set { Set("Id_ArticleProveidor", value); } }
        }

        public class ArticleProveidorSerieDataTable : TypedTable<ArticleProveidorSerieRow>
        {
            public ArticleProveidorSerieDataTable() : base("ArticleProveidorSerie") { }

            protected override void Build()
            {
                // Each row belongs to one ArticlesProveidors row through Id_ArticleProveidor. Rows
                // of ArticlesIncrementsPreus and ArticlesFinals point at this row's key.
                Key<long>("Id_ArticleProveidorSerie");
                Col<long>("Id_ArticleProveidor");
                Col<int>("Id_Serie");
                // Predeterminat starts as false on new rows, in the same way as PerDefecte in
                // ArticlesProveidors.
                Col<bool>("Predeterminat").DefaultValue = false;
                Col<string>("Imatge");
                Col<decimal>("AmpleMinim");
                Col<decimal>("AmpleMaxim");
                Col<decimal>("AltMinim");
                Col<decimal>("AltMaxim");
                // VidreMinim and VidreMaxim have no null helpers, while the Ample and Alt bounds,
                // both Descompte columns, MinimAFacturar and PreuCost each have one.
                Col<decimal>("VidreMinim");
                Col<decimal>("VidreMaxim");
                Col<decimal>("DescompteAlt");
                Col<decimal>("DescompteAmple");
                Col<decimal>("MinimAFacturar");
                // The cost column is named PreuCost here but PrecioCost in ArticlesTarifes.
                // Lookups by name must use each table's own spelling.
                Col<decimal>("PreuCost");
            }

            /// <summary>
            /// Relations are declared here, separately from Build, because they need columns from
            /// two tables.
            /// </summary>
            protected override void InitRelations()
            {
                // Links parent ArticlesProveidors.Id_ArticleProveidor to this table's
                // Id_ArticleProveidor. Other finds the parent by table name, so the relation
                // depends on a table named ArticlesProveidors being reachable from this dataset.
                Relation("FK_ArticlesProveidors_ArticleProveidorSerie", Other("ArticlesProveidors").Columns["Id_ArticleProveidor"], Columns["Id_ArticleProveidor"]);
            }

            public ArticleProveidorSerieRow NewArticleProveidorSerieRow() { return NewTypedRow(); }
            public void AddArticleProveidorSerieRow(ArticleProveidorSerieRow row) { Rows.Add(row); }
        }

        public class ArticleProveidorSerieRow : TypedRow
        {
            internal ArticleProveidorSerieRow(DataRowBuilder rb) : base(rb) { }

            public long Id_ArticleProveidorSerie { get { return Get<long>("Id_ArticleProveidorSerie"); } set { Set("Id_ArticleProveidorSerie", value); } }
            public long Id_ArticleProveidor { get { return Get<long>("Id_ArticleProveidor"); } set { Set("Id_ArticleProveidor", value); } }
            public int Id_Serie { get { return Get<int>("Id_Serie"); } set { Set("Id_Serie", value); } }
            public bool Predeterminat { get { return Get<bool>("Predeterminat"); } set { Set("Predeterminat", value); } }
            public string Imatge { get { return Get<string>("Imatge"); } set { Set("Imatge", value); } }
            public decimal AmpleMinim { get { return Get<decimal>("AmpleMinim"); } set { Set("AmpleMinim", value); } }
            public decimal AmpleMaxim { get { return Get<decimal>("AmpleMaxim"); } set { Set("AmpleMaxim", value); } }
            public decimal AltMinim { get { return Get<decimal>("AltMinim"); } set { Set("AltMinim", value); } }
            public decimal AltMaxim { get { return Get<decimal>("AltMaxim"); } set { Set("AltMaxim", value); } }
            public decimal VidreMinim { get { return Get<decimal>("VidreMinim"); } set { Set("VidreMinim", value); } }
            public decimal VidreMaxim { get { return Get<decimal>("VidreMaxim"); } set { Set("VidreMaxim", value); } }
            public decimal DescompteAlt { get { return Get<decimal>("DescompteAlt"); } set { Set("DescompteAlt", value); } }
            public decimal DescompteAmple { get { return Get<decimal>("DescompteAmple"); } set { Set("DescompteAmple", value); } }
            public decimal MinimAFacturar { get { return Get<decimal>("MinimAFacturar"); } set { Set("MinimAFacturar", value); } }
            public decimal PreuCost { get { return Get<decimal>("PreuCost"); } set { Set("PreuCost", value); } }

            public bool IsId_SerieNull() { return IsNull("Id_Serie"); }
            public void SetId_SerieNull() { SetNull("Id_Serie"); }
            public bool IsImatgeNull() { return IsNull("Imatge"); }
            public void SetImatgeNull() { SetNull("Imatge"); }
            public bool IsAmpleMinimNull() { return IsNull("AmpleMinim"); }
            public void SetAmpleMinimNull() { SetNull("AmpleMinim"); }
            public bool IsAmpleMaximNull() { return IsNull("AmpleMaxim"); }
            public void SetAmpleMaximNull() { SetNull("AmpleMaxim"); }
            public bool IsAltMinimNull() { return IsNull("AltMinim"); }
            public void SetAltMinimNull() { SetNull("AltMinim"); }
            public bool IsAltMaximNull() { return IsNull("AltMaxim"); }
            public void SetAltMaximNull() { SetNull("AltMaxim"); }
            public bool IsDescompteAltNull() { return IsNull("DescompteAlt"); }
            public void SetDescompteAltNull() { SetNull("DescompteAlt"); }
            public bool IsDescompteAmpleNull() { return IsNull("DescompteAmple"); }
            public void SetDescompteAmpleNull() { SetNull("DescompteAmple"); }
            public bool IsMinimAFacturarNull() { return IsNull("MinimAFacturar"); }
            public void SetMinimAFacturarNull() { SetNull("MinimAFacturar"); }
            public bool IsPreuCostNull() { return IsNull("PreuCost"); }
            public void SetPreuCostNull() { SetNull("PreuCost"); }

            /// <summary>
            /// Returns the ArticlesProveidors row whose Id_ArticleProveidor equals this row's,
            /// using the same relation name as GetArticleProveidorSerieRows.
            /// </summary>
            public ArticlesProveidorsRow ArticlesProveidorsRow { get { return Parent<ArticlesProveidorsRow>("FK_ArticlesProveidors_ArticleProveidorSerie"); } }
        }

        /// <summary>
        /// Rows point at an ArticleProveidorSerie row by Id_ArticleProveidorSerie, with no declared
        /// relation. TipusIncrement is an int and IncPto a decimal, and neither has a null helper.
        /// </summary>
        public class ArticlesIncrementsPreusDataTable : TypedTable<ArticlesIncrementsPreusRow>
        {
            public ArticlesIncrementsPreusDataTable() : base("ArticlesIncrementsPreus") { }

            protected override void Build()
            {
                Key<long>("Id_ArticleIncrementPreu");
                Col<long>("Id_ArticleProveidorSerie");
                Col<int>("TipusIncrement");
                Col<decimal>("IncPto");
            }

            public ArticlesIncrementsPreusRow NewArticlesIncrementsPreusRow() { return NewTypedRow(); }
            public void AddArticlesIncrementsPreusRow(ArticlesIncrementsPreusRow row) { Rows.Add(row); }
        }

        public class ArticlesIncrementsPreusRow : TypedRow
        {
            internal ArticlesIncrementsPreusRow(DataRowBuilder rb) : base(rb) { }

            public long Id_ArticleIncrementPreu { get { return Get<long>("Id_ArticleIncrementPreu"); } set { Set("Id_ArticleIncrementPreu", value); } }
            public long Id_ArticleProveidorSerie { get { return Get<long>("Id_ArticleProveidorSerie"); } set { Set("Id_ArticleProveidorSerie", value); } }
            public int TipusIncrement { get { return Get<int>("TipusIncrement"); } set { Set("TipusIncrement", value); } }
            public decimal IncPto { get { return Get<decimal>("IncPto"); } set { Set("IncPto", value); } }
        }

        /// <summary>
        /// Each row points at an ArticleProveidorSerie row by Id_ArticleProveidorSerie and may
        /// leave Id_GrupColors empty. ArticlesTarifesFinal, in the Preus part, pairs these keys
        /// with ArticlesTarifes keys.
        /// </summary>
        public class ArticlesFinalsDataTable : TypedTable<ArticlesFinalsRow>
        {
            public ArticlesFinalsDataTable() : base("ArticlesFinals") { }

            protected override void Build()
            {
                Key<long>("Id_ArticleFinal");
                Col<long>("Id_ArticleProveidorSerie");
                Col<int>("Id_GrupColors");
            }

            public ArticlesFinalsRow NewArticlesFinalsRow() { return NewTypedRow(); }
            public void AddArticlesFinalsRow(ArticlesFinalsRow row) { Rows.Add(row); }
        }

        public class ArticlesFinalsRow : TypedRow
        {
            internal ArticlesFinalsRow(DataRowBuilder rb) : base(rb) { }

            public long Id_ArticleFinal { get { return Get<long>("Id_ArticleFinal"); } set { Set("Id_ArticleFinal", value); } }
            public long Id_ArticleProveidorSerie { get { return Get<long>("Id_ArticleProveidorSerie"); } set { Set("Id_ArticleProveidorSerie", value); } }
            public int Id_GrupColors { get { return Get<int>("Id_GrupColors"); } set { Set("Id_GrupColors", value); } }

            /// <summary>
            /// Id_GrupColors is the only column in this table with a null helper.
            /// </summary>
            public bool IsId_GrupColorsNull() { return IsNull("Id_GrupColors"); }
            public void SetId_GrupColorsNull() { SetNull("Id_GrupColors"); }
        }
    }
}
