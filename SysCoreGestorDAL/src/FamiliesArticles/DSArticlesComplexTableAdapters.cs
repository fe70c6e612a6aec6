/*
 * Loads the ArticlesComplex and ArticlesComplexParts tables through TableAdapterBase. Each adapter
 * is bound by its constructor to one table name.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.FamiliesArticles.DSArticlesComplexTableAdapters
{
    public class ArticlesComplexTableAdapter : TableAdapterBase<DSArticlesComplex.ArticlesComplexDataTable>
    {
        public ArticlesComplexTableAdapter() : base("ArticlesComplex") { }

        public int FillByArticleComplex(DSArticlesComplex.ArticlesComplexDataTable dataTable, long Id_ArticleComplex)
        {
            // The id is bound as parameter @p0 instead of being pasted into the SQL. The parts
            // adapter uses the same condition, so one id loads a header and all of its parts.
            return FillWhere(dataTable, "\"Id_ArticleComplex\" = @p0", Id_ArticleComplex);
        }

        /// <summary>Every complex article without its drawing, for the list.</summary>
        public int FillLlistat(DSArticlesComplex.ArticlesComplexDataTable dataTable)
        {
            // With no WHERE clause, every row of From is read. Imatge is left out of the column
            // list, so rows loaded here do not carry it; use FillByArticleComplex when it is
            // needed.
            return FillQuery(dataTable, "SELECT \"Id_ArticleComplex\", \"Id_Article\", \"ReferenciaArticle\", \"Descripcio\", \"Alt\", \"Ample\", \"Id_Color\", \"Id_Proveidor\", \"Id_Serie\" FROM " + From);
        }
    }

    public class ArticlesComplexPartsTableAdapter : TableAdapterBase<DSArticlesComplex.ArticlesComplexPartsDataTable>
    {
        public ArticlesComplexPartsTableAdapter() : base("ArticlesComplexParts") { }

        public int FillByArticleComplex(DSArticlesComplex.ArticlesComplexPartsDataTable dataTable, long Id_ArticleComplex)
        {
            return FillWhere(dataTable, "\"Id_ArticleComplex\" = @p0", Id_ArticleComplex);
        }
    }
}
