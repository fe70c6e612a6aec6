/*
 * Loads, creates and saves complex articles and their parts in one typed DataSet, with one table
 * adapter per table on the company database. Each fill method clears the DataSet first. It then
 * loads one article with its parts, every article with every part, or a list of articles alone.
 * CreateNewMainObject adds an empty article row. Save writes a DataSet in a fixed order: parts of
 * deleted articles are deleted, added articles are inserted one by one and their added parts
 * repointed, then the parts table and the remaining article changes are written.
 */
using System;
using System.Data;
using System.Linq;
using Sys.CoreControls;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.FamiliesArticles.DSArticlesComplexTableAdapters;

namespace Sys.CoreGestor.BLL.Articles
{
    /// <summary>
    /// Complex articles: an article drawn in the wizard with its parts. FilaArticleComplex is the
    /// current row after fillArticleComplex.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class ArticleComplex : CoreObject, IDisposable
    {
        private DSArticlesComplex _dsArticlesComplex = new DSArticlesComplex();
        private ArticlesComplexTableAdapter _taArticlesComplex = new ArticlesComplexTableAdapter();
        private ArticlesComplexPartsTableAdapter _taArticlesComplexParts = new ArticlesComplexPartsTableAdapter();
        private DSArticlesComplex.ArticlesComplexRow _filaArticleComplex = null;
        /// <summary>
        /// Set by the first Dispose, so a later call releases nothing again.
        /// </summary>
        private bool disposed = false;

        public ArticleComplex()
            : base()
        { }

        public ArticleComplex(string Conn)
            : base(Conn)
        { }

        public override void initializeConnections(string pConnectionString)
        {
            // Both adapters change together, and only for a valid string, so the two tables never
            // read from different databases.
            if (CoreSettings.IsValidConnectionString(pConnectionString))
            {
                _taArticlesComplex.Connection.ConnectionString = pConnectionString;
                _taArticlesComplexParts.Connection.ConnectionString = pConnectionString;
            }
        }

        public new DSArticlesComplex DataSet { get { return _dsArticlesComplex; } }

        protected override DataSet MainDataSet { get { return _dsArticlesComplex; } }

        public DSArticlesComplex.ArticlesComplexRow FilaArticleComplex { get { return _filaArticleComplex; } }

        public override bool Save()
        {
            return Save(_dsArticlesComplex);
        }

        /// <summary>
        /// New complex articles are written first so their parts get the stored key; the parts of a
        /// deleted complex article are deleted with it.
        /// </summary>
        public bool Save(DSArticlesComplex ds)
        {
            bool res = false;
            try
            {
                // ToArray takes a snapshot before any row changes state. The key of a deleted row
                // can only be read from its Original version.
                foreach (DSArticlesComplex.ArticlesComplexRow row in ds.ArticlesComplex.Where(a => a.RowState == DataRowState.Deleted).ToArray())
                {
                    long idDel = (long)row["Id_ArticleComplex", DataRowVersion.Original];
                    // Loads the deleted article's stored parts into the same DataSet, then marks
                    // deleted every part of that article not already deleted, so they are removed
                    // with it.
                    _taArticlesComplexParts.FillByArticleComplex(ds.ArticlesComplexParts, idDel);
                    foreach (DSArticlesComplex.ArticlesComplexPartsRow part in ds.ArticlesComplexParts.Where(p => p.RowState != DataRowState.Deleted && p.Id_ArticleComplex == idDel).ToArray()) part.Delete();
                }
                foreach (DSArticlesComplex.ArticlesComplexRow row in ds.ArticlesComplex.Where(a => a.RowState == DataRowState.Added).ToArray())
                {
                    // This is the key the added parts still hold in memory; after Update the row
                    // holds the stored key. For example, parts added under 5 are moved to 120 when
                    // the article is stored as 120.
                    long idAnt = row.Id_ArticleComplex;
                    _taArticlesComplex.Update(row);
                    foreach (DSArticlesComplex.ArticlesComplexPartsRow part in ds.ArticlesComplexParts.Where(p => p.RowState == DataRowState.Added && p.Id_ArticleComplex == idAnt).ToArray())
                        part.Id_ArticleComplex = row.Id_ArticleComplex;
                }
                // Parts are written first, so a deleted article's parts are removed before the
                // article they point at. The articles update then writes the deletions and any
                // modified rows.
                if (ds.ArticlesComplexParts.GetChanges() != null) _taArticlesComplexParts.Update(ds.ArticlesComplexParts);
                if (ds.ArticlesComplex.GetChanges() != null) _taArticlesComplex.Update(ds.ArticlesComplex);
                res = true;
            }
            catch (Exception e)
            {
                // A failure at any step is passed to putError and the save gives false.
                putError(e, "ArticleComplex.cs", "Save");
            }
            return res;
        }

        public override bool ClearDataSet()
        {
            if (_dsArticlesComplex == null) return false;
            _filaArticleComplex = null;
            _dsArticlesComplex.Clear();
            return true;
        }

        /// <summary>
        /// Leaves every column at its default; the new row becomes FilaArticleComplex and is
        /// written by Save.
        /// </summary>
        public override bool CreateNewMainObject()
        {
            bool res = false;
            try
            {
                _filaArticleComplex = _dsArticlesComplex.ArticlesComplex.NewArticlesComplexRow();
                _dsArticlesComplex.ArticlesComplex.AddArticlesComplexRow(_filaArticleComplex);
                res = true;
            }
            catch (Exception e)
            {
                putError(e, "ArticleComplex.cs", "CreateNewMainObject");
            }
            return res;
        }

        /// <summary>One complex article with its parts; Loaded when found.</summary>
        public void fillArticleComplex(long Id_ArticleComplex)
        {
            ClearDataSet();
            _taArticlesComplex.FillByArticleComplex(_dsArticlesComplex.ArticlesComplex, Id_ArticleComplex);
            // Parts are loaded only when exactly one article matches. Otherwise FilaArticleComplex
            // stays null from ClearDataSet.
            _loaded = _dsArticlesComplex.ArticlesComplex.Count == 1;
            if (_loaded)
            {
                _taArticlesComplexParts.FillByArticleComplex(_dsArticlesComplex.ArticlesComplexParts, Id_ArticleComplex);
                _filaArticleComplex = _dsArticlesComplex.ArticlesComplex[0];
            }
        }

        /// <summary>Every complex article and every part.</summary>
        public void fillAllArticlesComplex()
        {
            ClearDataSet();
            _taArticlesComplex.Fill(_dsArticlesComplex.ArticlesComplex);
            _taArticlesComplexParts.Fill(_dsArticlesComplex.ArticlesComplexParts);
            // Loaded depends only on the article count, not on the parts.
            _loaded = _dsArticlesComplex.ArticlesComplex.Count > 0;
        }

        /// <summary>
        /// Every complex article without drawings or parts, for the list. No article is Loaded, so
        /// the list's edit fills the chosen one with fillArticleComplex.
        /// </summary>
        public void fillLlistatArticlesComplex()
        {
            ClearDataSet();
            _taArticlesComplex.FillLlistat(_dsArticlesComplex.ArticlesComplex);
            _loaded = false;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Releases the DataSet and both adapters once. A call with disposing false releases
            // nothing but still marks the object disposed.
            if (!disposed && disposing)
            {
                _dsArticlesComplex.Dispose();
                _taArticlesComplex.Dispose();
                _taArticlesComplexParts.Dispose();
            }
            disposed = true;
        }
    }
}
