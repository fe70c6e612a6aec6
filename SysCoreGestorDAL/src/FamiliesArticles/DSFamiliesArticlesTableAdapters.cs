/*
 * Loads the families and articles tables from the database through one adapter class per table.
 * Each adapter passes its table name to TableAdapterBase and adds fill methods that differ only in
 * a SQL condition and its arguments. Arguments bind by position: the first to @p0, the second to
 * @p1 and so on, so shared fragments such as DelProveidor and Queries.SeriesDeLArticle fix where a
 * caller must place its values. Filters that treat 0 or an empty string as no filter test the
 * parameter inside the SQL rather than building the text in C#. The count methods each return one
 * scalar that sums several subqueries.
 */
using System.Linq;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticlesTableAdapters
{
    // The fills of these adapters add to what the table already holds (rows with the same key are
    // refreshed): the business layer loads one article's details after another into one DataSet.

    public class FamiliesTableAdapter : TableAdapterBase<DSFamiliesArticles.FamiliesDataTable>
    {
        public FamiliesTableAdapter() : base("Families") { ClearBeforeFill = false; }

        public int FillByFamilia(DSFamiliesArticles.FamiliesDataTable dataTable, long Id_Familia)
        {
            return FillWhere(dataTable, "\"Id_Familia\" = @p0", Id_Familia);
        }

        /// <summary>How many articles and child families a family has.</summary>
        public object getCountsOfChilds(long Id_Familia)
        {
            // @p0 appears twice but is bound from one argument, and the result is the sum. For
            // example, 3 articles in the family and 2 child families give 5, while 0 means nothing
            // refers to the family.
            return Scalar("SELECT (SELECT count(*) FROM \"Articles\" WHERE \"Id_Familia\" = @p0) + " +
                "(SELECT count(*) FROM \"Families\" WHERE \"Id_FamiliaPare\" = @p0)", Id_Familia);
        }
    }

    public class FamiliesProveidoresTableAdapter : TableAdapterBase<DSFamiliesArticles.FamiliesProveidoresDataTable>
    {
        public FamiliesProveidoresTableAdapter() : base("FamiliesProveidores") { ClearBeforeFill = false; }

        public int FillByFamilia(DSFamiliesArticles.FamiliesProveidoresDataTable dataTable, long Id_Familia)
        {
            return FillWhere(dataTable, "\"Id_Familia\" = @p0", Id_Familia);
        }
    }

    public class FamiliesTarifasTableAdapter : TableAdapterBase<DSFamiliesArticles.FamiliesTarifasDataTable>
    {
        public FamiliesTarifasTableAdapter() : base("FamiliesTarifas") { ClearBeforeFill = false; }

        public int FillByFamilia(DSFamiliesArticles.FamiliesTarifasDataTable dataTable, long Id_Familia)
        {
            return FillWhere(dataTable, "\"Id_Familia\" = @p0", Id_Familia);
        }
    }

    public class FamiliesVistaTableAdapter : TableAdapterBase<DSFamiliesArticles.FamiliesVistaDataTable>
    {
        /// <summary>
        /// Neither this adapter nor LlistaFamiliesTableAdapter sets ClearBeforeFill, so both keep
        /// the base default, and neither adds a filtered fill of its own.
        /// </summary>
        public FamiliesVistaTableAdapter() : base("FamiliesVista") { }
    }

    public class LlistaFamiliesTableAdapter : TableAdapterBase<DSFamiliesArticles.LlistaFamiliesDataTable>
    {
        public LlistaFamiliesTableAdapter() : base("LlistaFamilies") { }
    }

    public class ArticlesTableAdapter : TableAdapterBase<DSFamiliesArticles.ArticlesDataTable>
    {
        /// <summary>
        /// The Articles columns that the drawing-free fills select, leaving out Imatge. A column
        /// added to Articles must be added here too, or FillByArticleSenseImatge, FillLlistaArticle
        /// and FillLlistaArticlesAmbPreu do not read it.
        /// </summary>
        private const string SenseImatge = "\"Id_Article\", \"Id_Familia\", \"Referencia\", \"Descripcio\", \"DescripcioPressupost\", \"Id_TipusMaterial\", " +
            "\"Id_TipusCalcul\", \"Id_Partida\", \"Kg\", \"RecarrecEnergetic\", \"GruixVidre\", \"NumFulles\", \"Id_TipusIva\", \"Id_UsuariEmpresa\", \"DataCreacio\", \"Alt\", \"Ample\", \"Profunditat\"";
        private const string DelProveidor = "SELECT ap.\"Id_Article\" FROM \"ArticlesProveidors\" ap WHERE ap.\"Id_Proveidor\" = @p1";
        private const string DelProveidorSerie = "SELECT ap.\"Id_Article\" FROM \"ArticlesProveidors\" ap JOIN \"ArticleProveidorSerie\" s " +
            "ON s.\"Id_ArticleProveidor\" = ap.\"Id_ArticleProveidor\" WHERE ap.\"Id_Proveidor\" = @p1 AND s.\"Id_Serie\" = @p2";
        /// <summary>
        /// SenseProveidor refers to the outer Articles table by its own name without an alias, so
        /// it works only inside a query whose FROM is that table under that name.
        /// </summary>
        private const string SenseProveidor = "NOT EXISTS (SELECT 1 FROM \"ArticlesProveidors\" x WHERE x.\"Id_Article\" = \"Articles\".\"Id_Article\")";

        public ArticlesTableAdapter() : base("Articles") { ClearBeforeFill = false; }

        public int FillByArticle(DSFamiliesArticles.ArticlesDataTable dataTable, long Id_Article)
        {
            return FillWhere(dataTable, "\"Id_Article\" = @p0", Id_Article);
        }

        /// <summary>The article without its drawing (Imatge stays null).</summary>
        public int FillByArticleSenseImatge(DSFamiliesArticles.ArticlesDataTable dataTable, long Id_Article)
        {
            // Same row as FillByArticle but selected through the SenseImatge column list.
            return FillQuery(dataTable, "SELECT " + SenseImatge + " FROM " + From + " WHERE \"Id_Article\" = @p0", Id_Article);
        }

        /// <summary>Every filter with a value (not 0, not empty) applies; text filters match a part.</summary>
        public int FillByCondicional(DSFamiliesArticles.ArticlesDataTable dataTable, long Id_Familia, string Referencia, string Descripcio, short Id_TipusMaterial, short Id_TipusCalcul,
            int Id_Partida, decimal Kg, decimal RecarrecEnergetic, decimal GruixVidre, int NumFulles, int Id_TipusIva, long Id_UsuariEmpresa)
        {
            // Each (@pN = 0 OR ...) pair turns a zero or empty argument into no filter inside the
            // database, so one statement covers every combination; a column cannot be searched for
            // the value 0 itself. Null text becomes empty before binding so the '' test holds.
            // Example: Id_Familia 0, Referencia ab and all else 0 gives every article whose
            // reference contains ab in any letter case.
            return FillWhere(dataTable,
                "(@p0 = 0 OR \"Id_Familia\" = @p0) AND (@p1 = '' OR \"Referencia\" ILIKE '%' || @p1 || '%') AND (@p2 = '' OR \"Descripcio\" ILIKE '%' || @p2 || '%') " +
                "AND (@p3 = 0 OR \"Id_TipusMaterial\" = @p3) AND (@p4 = 0 OR \"Id_TipusCalcul\" = @p4) AND (@p5 = 0 OR \"Id_Partida\" = @p5) AND (@p6 = 0 OR \"Kg\" = @p6) " +
                "AND (@p7 = 0 OR \"RecarrecEnergetic\" = @p7) AND (@p8 = 0 OR \"GruixVidre\" = @p8) AND (@p9 = 0 OR \"NumFulles\" = @p9) AND (@p10 = 0 OR \"Id_TipusIva\" = @p10) " +
                "AND (@p11 = 0 OR \"Id_UsuariEmpresa\" = @p11)",
                Id_Familia, Referencia ?? "", Descripcio ?? "", Id_TipusMaterial, (int)Id_TipusCalcul, Id_Partida, Kg, RecarrecEnergetic, GruixVidre, NumFulles, Id_TipusIva, Id_UsuariEmpresa);
        }

        public int FillByFamilia(DSFamiliesArticles.ArticlesDataTable dataTable, long Id_Familia)
        {
            return FillWhere(dataTable, "\"Id_Familia\" = @p0", Id_Familia);
        }

        public int FillByReferencia(DSFamiliesArticles.ArticlesDataTable dataTable, string Referencia)
        {
            // An exact equality, unlike the partial ILIKE match of FillByCondicional.
            return FillWhere(dataTable, "\"Referencia\" = @p0", Referencia);
        }

        public int FillByTipusMaterial(DSFamiliesArticles.ArticlesDataTable dataTable, int Id_TipusMaterial)
        {
            return FillWhere(dataTable, "\"Id_TipusMaterial\" = @p0", Id_TipusMaterial);
        }

        /// <summary>Articles of the material that the supplier gives or that have no supplier.</summary>
        public int FillByTipusMaterialNoProveidor(DSFamiliesArticles.ArticlesDataTable dataTable, int Id_TipusMaterial, long Id_Proveidor)
        {
            // An article of the material is kept when supplier @p1 has an ArticlesProveidors row
            // for it or when no supplier has any. Example: material 2 and supplier 7 give supplier
            // 7's articles of material 2 plus those with no supplier link, but not those linked
            // only to other suppliers.
            return FillWhere(dataTable, "\"Id_TipusMaterial\" = @p0 AND (\"Id_Article\" IN (" + DelProveidor + ") OR " + SenseProveidor + ")", Id_TipusMaterial, Id_Proveidor);
        }

        /// <summary>Articles of the material that the supplier gives in the series or that have no supplier.</summary>
        public int FillByTipusMaterialNoProveidorNoSerie(DSFamiliesArticles.ArticlesDataTable dataTable, int Id_TipusMaterial, long Id_Proveidor, int Id_Serie)
        {
            // As FillByTipusMaterialNoProveidor, but the supplier's link must also be tied to
            // series @p2 through ArticleProveidorSerie. Articles with no supplier at all still
            // pass whatever the series.
            return FillWhere(dataTable, "\"Id_TipusMaterial\" = @p0 AND (\"Id_Article\" IN (" + DelProveidorSerie + ") OR " + SenseProveidor + ")", Id_TipusMaterial, Id_Proveidor, Id_Serie);
        }

        public int FillByTipusMaterialProveidor(DSFamiliesArticles.ArticlesDataTable dataTable, int Id_TipusMaterial, long Id_Proveidor)
        {
            // Without the SenseProveidor branch, articles that have no supplier are left out.
            return FillWhere(dataTable, "\"Id_TipusMaterial\" = @p0 AND \"Id_Article\" IN (" + DelProveidor + ")", Id_TipusMaterial, Id_Proveidor);
        }

        public int FillByTipusMaterialProveidorSerie(DSFamiliesArticles.ArticlesDataTable dataTable, int Id_TipusMaterial, long Id_Proveidor, int Id_Serie)
        {
            return FillWhere(dataTable, "\"Id_TipusMaterial\" = @p0 AND \"Id_Article\" IN (" + DelProveidorSerie + ")", Id_TipusMaterial, Id_Proveidor, Id_Serie);
        }

        /// <summary>Every article without its drawing.</summary>
        public int FillLlistaArticle(DSFamiliesArticles.ArticlesDataTable dataTable)
        {
            return FillQuery(dataTable, "SELECT " + SenseImatge + " FROM " + From);
        }

        /// <summary>The articles that have a price: a price per tariff or a price table.</summary>
        public int FillLlistaArticlesAmbPreu(DSFamiliesArticles.ArticlesDataTable dataTable)
        {
            // An article is kept if it has at least one ArticlesTarifes row or one Taules row;
            // having both still lists it once, since IN only tests membership.
            return FillQuery(dataTable, "SELECT " + SenseImatge + " FROM " + From + " WHERE \"Id_Article\" IN (SELECT \"Id_Article\" FROM \"ArticlesTarifes\") " +
                "OR \"Id_Article\" IN (SELECT \"Id_Article\" FROM \"Taules\")");
        }

        /// <summary>How many document lines (and their components) and complex-article parts use the article.</summary>
        public object GetCountsOfChilds(long Id_Article)
        {
            string[] taules = { "PressupostosVendaLinies", "PressupostosVendaLiniesContent", "AlbaransVendaLinies", "AlbaransVendaLiniesContent",
                "FacturesVendaLinies", "FacturesVendaLiniesContent", "ArticlesComplexParts" };
            // Builds one SELECT of seven count subqueries joined by +, each matching @p0, so one
            // argument serves all of them, and adding a name to the array adds a term. Counts of
            // 2, 0, 1, 0, 0, 0, 0 give 3; 0 means nothing uses the article.
            return Scalar("SELECT " + string.Join(" + ", taules.Select(t => "(SELECT count(*) FROM \"" + t + "\" WHERE \"Id_Article\" = @p0)")), Id_Article);
        }
    }

    public class LlistaArticlesTableAdapter : TableAdapterBase<DSFamiliesArticles.LlistaArticlesDataTable>
    {
        public LlistaArticlesTableAdapter() : base("LlistaArticles") { }

        public int FillLlistaArticles(DSFamiliesArticles.LlistaArticlesDataTable dataTable)
        {
            // Loads the whole source, keeping the base ClearBeforeFill default since this adapter
            // does not set it.
            return Fill(dataTable);
        }
    }

    public class ArticlesProveidorsTableAdapter : TableAdapterBase<DSFamiliesArticles.ArticlesProveidorsDataTable>
    {
        public ArticlesProveidorsTableAdapter() : base("ArticlesProveidors") { ClearBeforeFill = false; }

        public int FillByArticle(DSFamiliesArticles.ArticlesProveidorsDataTable dataTable, long Id_Article)
        {
            return FillWhere(dataTable, "\"Id_Article\" = @p0", Id_Article);
        }

        public int FillByID(DSFamiliesArticles.ArticlesProveidorsDataTable dataTable, long Id_ArticleProveidor)
        {
            return FillWhere(dataTable, "\"Id_ArticleProveidor\" = @p0", Id_ArticleProveidor);
        }

        public int FillByProveidor(DSFamiliesArticles.ArticlesProveidorsDataTable dataTable, long Id_Proveidor)
        {
            return FillWhere(dataTable, "\"Id_Proveidor\" = @p0", Id_Proveidor);
        }

        public int FillByTipusMaterial(DSFamiliesArticles.ArticlesProveidorsDataTable dataTable, int Id_TipusMaterial)
        {
            // Supplier links are selected by their article's material through a subquery on
            // Articles.
            return FillWhere(dataTable, "\"Id_Article\" IN (SELECT \"Id_Article\" FROM \"Articles\" WHERE \"Id_TipusMaterial\" = @p0)", Id_TipusMaterial);
        }
    }

    public class ArticlesProveidorsTarifesTableAdapter : TableAdapterBase<DSFamiliesArticles.ArticlesProveidorsTarifesDataTable>
    {
        public ArticlesProveidorsTarifesTableAdapter() : base("ArticlesProveidorsTarifes") { ClearBeforeFill = false; }

        public int FillByArticle(DSFamiliesArticles.ArticlesProveidorsTarifesDataTable dataTable, long Id_Article)
        {
            // Rows here are matched by Id_ArticleProveidor, so an article's rows are reached
            // through its ArticlesProveidors keys.
            return FillWhere(dataTable, "\"Id_ArticleProveidor\" IN (SELECT \"Id_ArticleProveidor\" FROM \"ArticlesProveidors\" WHERE \"Id_Article\" = @p0)", Id_Article);
        }

        public int FillByArticleProveidor(DSFamiliesArticles.ArticlesProveidorsTarifesDataTable dataTable, long Id_ArticleProveidor)
        {
            return FillWhere(dataTable, "\"Id_ArticleProveidor\" = @p0", Id_ArticleProveidor);
        }

        public int FillByTipusMaterial(DSFamiliesArticles.ArticlesProveidorsTarifesDataTable dataTable, int Id_TipusMaterial)
        {
            return FillWhere(dataTable, "\"Id_ArticleProveidor\" IN (SELECT ap.\"Id_ArticleProveidor\" FROM \"ArticlesProveidors\" ap JOIN \"Articles\" a " +
                "ON a.\"Id_Article\" = ap.\"Id_Article\" WHERE a.\"Id_TipusMaterial\" = @p0)", Id_TipusMaterial);
        }
    }

    public class ArticleProveidorSerieTableAdapter : TableAdapterBase<DSFamiliesArticles.ArticleProveidorSerieDataTable>
    {
        public ArticleProveidorSerieTableAdapter() : base("ArticleProveidorSerie") { ClearBeforeFill = false; }

        public int FillByArticle(DSFamiliesArticles.ArticleProveidorSerieDataTable dataTable, long Id_Article)
        {
            // Same path as the supplier tariffs adapter: through the article's ArticlesProveidors
            // keys.
            return FillWhere(dataTable, "\"Id_ArticleProveidor\" IN (SELECT \"Id_ArticleProveidor\" FROM \"ArticlesProveidors\" WHERE \"Id_Article\" = @p0)", Id_Article);
        }

        public int FillByArticleProveidor(DSFamiliesArticles.ArticleProveidorSerieDataTable dataTable, long Id_ArticleProveidor)
        {
            return FillWhere(dataTable, "\"Id_ArticleProveidor\" = @p0", Id_ArticleProveidor);
        }

        /// <summary>
        /// Every filter with a value applies (Predeterminat when true, Referencia on the article's
        /// reference); a minimum filter keeps the series whose minimum is at most that value and a
        /// maximum filter those whose maximum is at least that value.
        /// </summary>
        public int FillByCondicional(DSFamiliesArticles.ArticleProveidorSerieDataTable dataTable, bool Predeterminat, string Referencia, float AmpleMinim, float AmpleMaxim,
            float AltMinim, float AltMaxim, float VidreMinim, float VidreMaxim, float DescompteAlt, float DescompteAmple, float PreuCost)
        {
            // NOT @p0 OR Predeterminat passes every row when the flag is false and only default
            // rows when it is true. Example: AmpleMinim 500 keeps series whose AmpleMinim is up to
            // 500, and AmpleMaxim 800 keeps those whose maximum reaches 800. Each float is cast to
            // decimal before binding. That cast keeps at most seven significant digits, so 0.1f
            // binds as 0.1, and NaN or infinity throw OverflowException.
            return FillWhere(dataTable,
                "(NOT @p0 OR \"Predeterminat\") AND (@p1 = '' OR \"Id_ArticleProveidor\" IN (SELECT ap.\"Id_ArticleProveidor\" FROM \"ArticlesProveidors\" ap " +
                "JOIN \"Articles\" a ON a.\"Id_Article\" = ap.\"Id_Article\" WHERE a.\"Referencia\" ILIKE '%' || @p1 || '%')) " +
                "AND (@p2 = 0 OR \"AmpleMinim\" <= @p2) AND (@p3 = 0 OR \"AmpleMaxim\" >= @p3) AND (@p4 = 0 OR \"AltMinim\" <= @p4) AND (@p5 = 0 OR \"AltMaxim\" >= @p5) " +
                "AND (@p6 = 0 OR \"VidreMinim\" <= @p6) AND (@p7 = 0 OR \"VidreMaxim\" >= @p7) AND (@p8 = 0 OR \"DescompteAlt\" = @p8) AND (@p9 = 0 OR \"DescompteAmple\" = @p9) " +
                "AND (@p10 = 0 OR \"PreuCost\" = @p10)",
                Predeterminat, Referencia ?? "", (decimal)AmpleMinim, (decimal)AmpleMaxim, (decimal)AltMinim, (decimal)AltMaxim, (decimal)VidreMinim, (decimal)VidreMaxim,
                (decimal)DescompteAlt, (decimal)DescompteAmple, (decimal)PreuCost);
        }

        public int FillByProveidorSerie(DSFamiliesArticles.ArticleProveidorSerieDataTable dataTable, long Id_Proveidor, int? Id_Serie)
        {
            // The supplier is @p0 and the series @p1, bound in that order although the text names
            // the series first.
            return FillWhere(dataTable, "\"Id_Serie\" = @p1 AND \"Id_ArticleProveidor\" IN (SELECT \"Id_ArticleProveidor\" FROM \"ArticlesProveidors\" WHERE \"Id_Proveidor\" = @p0)",
                Id_Proveidor, Id_Serie);
        }

        public int FillBySerie(DSFamiliesArticles.ArticleProveidorSerieDataTable dataTable, int Id_Serie)
        {
            return FillWhere(dataTable, "\"Id_Serie\" = @p0", Id_Serie);
        }

        public int FillByTipusMaterial(DSFamiliesArticles.ArticleProveidorSerieDataTable dataTable, int Id_TipusMaterial)
        {
            return FillWhere(dataTable, "\"Id_ArticleProveidor\" IN (SELECT ap.\"Id_ArticleProveidor\" FROM \"ArticlesProveidors\" ap JOIN \"Articles\" a " +
                "ON a.\"Id_Article\" = ap.\"Id_Article\" WHERE a.\"Id_TipusMaterial\" = @p0)", Id_TipusMaterial);
        }
    }

    public class ArticlesIncrementsPreusTableAdapter : TableAdapterBase<DSFamiliesArticles.ArticlesIncrementsPreusDataTable>
    {
        public ArticlesIncrementsPreusTableAdapter() : base("ArticlesIncrementsPreus") { ClearBeforeFill = false; }

        public int FillByArticle(DSFamiliesArticles.ArticlesIncrementsPreusDataTable dataTable, long Id_Article)
        {
            // Queries.SeriesDeLArticle reads Id_Article as @p0, so it must stay the first argument
            // here and in ArticlesFinalsTableAdapter.FillByArticle.
            return FillWhere(dataTable, "\"Id_ArticleProveidorSerie\" IN (" + Queries.SeriesDeLArticle + ")", Id_Article);
        }

        public int FillByArticleProveidorSerie(DSFamiliesArticles.ArticlesIncrementsPreusDataTable dataTable, long Id_ArticleProveidorSerie)
        {
            return FillWhere(dataTable, "\"Id_ArticleProveidorSerie\" = @p0", Id_ArticleProveidorSerie);
        }
    }

    public class ArticlesFinalsTableAdapter : TableAdapterBase<DSFamiliesArticles.ArticlesFinalsDataTable>
    {
        public ArticlesFinalsTableAdapter() : base("ArticlesFinals") { ClearBeforeFill = false; }

        public int FillByArticle(DSFamiliesArticles.ArticlesFinalsDataTable dataTable, long Id_Article)
        {
            return FillWhere(dataTable, "\"Id_ArticleProveidorSerie\" IN (" + Queries.SeriesDeLArticle + ")", Id_Article);
        }

        public int FillByArticleProveidorSerie(DSFamiliesArticles.ArticlesFinalsDataTable dataTable, long Id_ArticleProveidorSerie)
        {
            return FillWhere(dataTable, "\"Id_ArticleProveidorSerie\" = @p0", Id_ArticleProveidorSerie);
        }
    }

    public class ArticlesTarifesTableAdapter : TableAdapterBase<DSFamiliesArticles.ArticlesTarifesDataTable>
    {
        public ArticlesTarifesTableAdapter() : base("ArticlesTarifes") { ClearBeforeFill = false; }

        public int FillByArticle(DSFamiliesArticles.ArticlesTarifesDataTable dataTable, long Id_Article)
        {
            return FillWhere(dataTable, "\"Id_Article\" = @p0", Id_Article);
        }

        /// <summary>The article's price for the colour group and supplier, whatever the series.</summary>
        public int FillByParameters(DSFamiliesArticles.ArticlesTarifesDataTable dataTable, long Id_Article, int Id_GrupColors, long Id_Proveidor)
        {
            // Id_Serie is not tested, so one article, colour group and supplier can load several
            // rows, one per series plus any without a series.
            return FillWhere(dataTable, "\"Id_Article\" = @p0 AND \"Id_GrupColors\" = @p1 AND \"Id_Proveidor\" = @p2", Id_Article, Id_GrupColors, Id_Proveidor);
        }

        /// <summary>The article's price for the colour group, supplier and series (none: the price without series).</summary>
        public int FillByAllParameters(DSFamiliesArticles.ArticlesTarifesDataTable dataTable, long Id_Article, int Id_GrupColors, long Id_Proveidor, int? Id_Serie)
        {
            // A missing series needs IS NULL because an = comparison with null never matches in
            // SQL; the two branches also bind a different number of arguments.
            if (!Id_Serie.HasValue)
                return FillWhere(dataTable, "\"Id_Article\" = @p0 AND \"Id_GrupColors\" = @p1 AND \"Id_Proveidor\" = @p2 AND \"Id_Serie\" IS NULL", Id_Article, Id_GrupColors, Id_Proveidor);
            return FillWhere(dataTable, "\"Id_Article\" = @p0 AND \"Id_GrupColors\" = @p1 AND \"Id_Proveidor\" = @p2 AND \"Id_Serie\" = @p3", Id_Article, Id_GrupColors, Id_Proveidor, Id_Serie.Value);
        }

        public int FillByTipusMaterial(DSFamiliesArticles.ArticlesTarifesDataTable dataTable, int Id_TipusMaterial)
        {
            return FillWhere(dataTable, "\"Id_Article\" IN (SELECT \"Id_Article\" FROM \"Articles\" WHERE \"Id_TipusMaterial\" = @p0)", Id_TipusMaterial);
        }
    }

    public class ArticlesTarifesFinalTableAdapter : TableAdapterBase<DSFamiliesArticles.ArticlesTarifesFinalDataTable>
    {
        public ArticlesTarifesFinalTableAdapter() : base("ArticlesTarifesFinal") { ClearBeforeFill = false; }

        public int FillByArticle(DSFamiliesArticles.ArticlesTarifesFinalDataTable dataTable, long Id_Article)
        {
            // Final tariff rows are reached through the article's ArticlesTarifes keys.
            return FillWhere(dataTable, "\"Id_ArticleTarifa\" IN (SELECT \"Id_ArticleTarifa\" FROM \"ArticlesTarifes\" WHERE \"Id_Article\" = @p0)", Id_Article);
        }

        public int FillByArticleTarifa(DSFamiliesArticles.ArticlesTarifesFinalDataTable dataTable, long Id_ArticleTarifa)
        {
            return FillWhere(dataTable, "\"Id_ArticleTarifa\" = @p0", Id_ArticleTarifa);
        }
    }

    public class TaulesTableAdapter : TableAdapterBase<DSFamiliesArticles.TaulesDataTable>
    {
        public TaulesTableAdapter() : base("Taules") { ClearBeforeFill = false; }

        public int FillByArticle(DSFamiliesArticles.TaulesDataTable dataTable, long Id_Article)
        {
            return FillWhere(dataTable, "\"Id_Article\" = @p0", Id_Article);
        }

        /// <summary>The article's tables for the supplier; a colour group or series of 0 does not filter.</summary>
        public int FillByCondicional(DSFamiliesArticles.TaulesDataTable dataTable, long Id_Article, long Id_Proveidor, int Id_GrupColors, int Id_Serie)
        {
            // Article and supplier always filter, while colour group and series filter only when
            // they are non-zero. Example: Id_GrupColors 0 and Id_Serie 4 return the article's
            // tables for that supplier and series 4 in every colour group.
            return FillWhere(dataTable, "\"Id_Article\" = @p0 AND \"Id_Proveidor\" = @p1 AND (@p2 = 0 OR \"Id_GrupColors\" = @p2) AND (@p3 = 0 OR \"Id_Serie\" = @p3)",
                Id_Article, Id_Proveidor, Id_GrupColors, Id_Serie);
        }

        /// <summary>The table of the article for the colour group, supplier, series (none: the table without series) and tariff.</summary>
        public int FillByParameters(DSFamiliesArticles.TaulesDataTable dataTable, long Id_Article, int Id_GrupColors, long Id_Proveidor, int? Id_Serie, int Id_Tarifa)
        {
            // Same IS NULL split as ArticlesTarifesTableAdapter.FillByAllParameters. The tariff is
            // @p3 in the null branch and @p4 otherwise, so the two argument lists differ in
            // position.
            if (!Id_Serie.HasValue)
                return FillWhere(dataTable, "\"Id_Article\" = @p0 AND \"Id_GrupColors\" = @p1 AND \"Id_Proveidor\" = @p2 AND \"Id_Serie\" IS NULL AND \"Id_Tarifa\" = @p3",
                    Id_Article, Id_GrupColors, Id_Proveidor, (long)Id_Tarifa);
            return FillWhere(dataTable, "\"Id_Article\" = @p0 AND \"Id_GrupColors\" = @p1 AND \"Id_Proveidor\" = @p2 AND \"Id_Serie\" = @p3 AND \"Id_Tarifa\" = @p4",
                Id_Article, Id_GrupColors, Id_Proveidor, Id_Serie.Value, (long)Id_Tarifa);
        }

        public int FillByTipusMaterial(DSFamiliesArticles.TaulesDataTable dataTable, int Id_TipusMaterial)
        {
            return FillWhere(dataTable, "\"Id_Article\" IN (SELECT \"Id_Article\" FROM \"Articles\" WHERE \"Id_TipusMaterial\" = @p0)", Id_TipusMaterial);
        }
    }

    public class TaulesFilesTableAdapter : TableAdapterBase<DSFamiliesArticles.TaulesFilesDataTable>
    {
        public TaulesFilesTableAdapter() : base("TaulesFiles") { ClearBeforeFill = false; }

        public int FillByArticle(DSFamiliesArticles.TaulesFilesDataTable dataTable, long Id_Article)
        {
            // Rows of every table that belongs to the article, reached through Taules.Id_Article.
            return FillWhere(dataTable, "\"Id_Taula\" IN (SELECT \"Id_Taula\" FROM \"Taules\" WHERE \"Id_Article\" = @p0)", Id_Article);
        }

        public int FillByTaula(DSFamiliesArticles.TaulesFilesDataTable dataTable, int Id_Taula)
        {
            return FillWhere(dataTable, "\"Id_Taula\" = @p0", Id_Taula);
        }

        /// <summary>The row of the table for a height: the lowest row value that is not below it.</summary>
        public int FillByTaulaValor(DSFamiliesArticles.TaulesFilesDataTable dataTable, int Id_Taula, decimal Valor)
        {
            // Example: rows with Valor 1000, 1500 and 2000 and a height of 1200 give the 1500 row,
            // and exactly 1500 also gives 1500. Above 2000 the subquery yields null, and no row
            // loads. If several rows share the chosen value, all of them load.
            return FillWhere(dataTable, "\"Id_Taula\" = @p0 AND \"Valor\" = (SELECT min(\"Valor\") FROM \"TaulesFiles\" WHERE \"Id_Taula\" = @p0 AND \"Valor\" >= @p1)", Id_Taula, Valor);
        }
    }

    public class TaulesColumnesTableAdapter : TableAdapterBase<DSFamiliesArticles.TaulesColumnesDataTable>
    {
        public TaulesColumnesTableAdapter() : base("TaulesColumnes") { ClearBeforeFill = false; }

        public int FillByArticle(DSFamiliesArticles.TaulesColumnesDataTable dataTable, long Id_Article)
        {
            return FillWhere(dataTable, "\"Id_Taula\" IN (SELECT \"Id_Taula\" FROM \"Taules\" WHERE \"Id_Article\" = @p0)", Id_Article);
        }

        public int FillByTaula(DSFamiliesArticles.TaulesColumnesDataTable dataTable, int Id_Taula)
        {
            return FillWhere(dataTable, "\"Id_Taula\" = @p0", Id_Taula);
        }

        /// <summary>The column of the table for a width: the lowest column value that is not below it.</summary>
        public int FillByTaulaValor(DSFamiliesArticles.TaulesColumnesDataTable dataTable, int Id_Taula, decimal Valor)
        {
            // Same rule for width. With columns at 600 and 900, a width of 601 selects the 900
            // column.
            return FillWhere(dataTable, "\"Id_Taula\" = @p0 AND \"Valor\" = (SELECT min(\"Valor\") FROM \"TaulesColumnes\" WHERE \"Id_Taula\" = @p0 AND \"Valor\" >= @p1)", Id_Taula, Valor);
        }
    }

    public class TaulesValorsTarifesTableAdapter : TableAdapterBase<DSFamiliesArticles.TaulesValorsTarifesDataTable>
    {
        public TaulesValorsTarifesTableAdapter() : base("TaulesValorsTarifes") { ClearBeforeFill = false; }

        public int FillByArticle(DSFamiliesArticles.TaulesValorsTarifesDataTable dataTable, long Id_Article)
        {
            // Values reach the article through rows, then tables: TaulesFiles joined to Taules
            // gives the rows of the article's tables, and each value whose Id_Fila is among them
            // loads.
            return FillWhere(dataTable, "\"Id_Fila\" IN (SELECT f.\"Id_Fila\" FROM \"TaulesFiles\" f JOIN \"Taules\" t ON t.\"Id_Taula\" = f.\"Id_Taula\" WHERE t.\"Id_Article\" = @p0)", Id_Article);
        }

        public int FillByFilaColumna(DSFamiliesArticles.TaulesValorsTarifesDataTable dataTable, int Id_Fila, int Id_Columna)
        {
            // Both keys must match, so this loads the values where one row and one column cross; a
            // row key for a height can come from TaulesFilesTableAdapter.FillByTaulaValor.
            return FillWhere(dataTable, "\"Id_Fila\" = @p0 AND \"Id_Columna\" = @p1", Id_Fila, Id_Columna);
        }
    }

    /// <summary>
    /// SQL fragments shared by several adapters. The class is internal, so only this assembly sees
    /// them.
    /// </summary>
    internal static class Queries
    {
        /// <summary>The keys of the series of an article's suppliers (@p0: Id_Article).</summary>
        public const string SeriesDeLArticle = "SELECT s.\"Id_ArticleProveidorSerie\" FROM \"ArticleProveidorSerie\" s JOIN \"ArticlesProveidors\" ap " +
            "ON ap.\"Id_ArticleProveidor\" = s.\"Id_ArticleProveidor\" WHERE ap.\"Id_Article\" = @p0";
    }
}
