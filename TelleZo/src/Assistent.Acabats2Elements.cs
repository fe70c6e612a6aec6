/*
 * Builds the list of finishing materials (Acabats) offered by searchingControlAcabats2, with the
 * ones that match the current provider and series placed ahead of the rest. For a simple article
 * the provider and series come from the document line, and for a complex article they come from
 * the complex article row. Each is turned into a list of article ids through the
 * ArticlesProveidors and ArticleProveidorSerie tables of _auxAcabats2. The matching rows are
 * merged into a new DSFamiliesArticles first, followed by every other finishing article, and the
 * grid is then rebound to _acabatsItems.
 */
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.DAL;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticlesTableAdapters;
using TelleZo.Controls;
using Media = System.Windows.Media;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Data;
using Telerik.Windows.Controls;

using Sys.CoreGestor.DAL.Documents;

namespace TelleZo
{
    /// <summary>
    /// Lógica de interacción para Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {
        private void InitAcabados2Elements()
        {
            // Both id lists start empty, so when no provider or series is set, no article counts
            // as a match and acabAnt ends up empty.
            long? IdProveidor = null;
            List<long> idsProveidors = new List<long>();
            // Finishing materials (Acabats) are loaded only when the table is empty, so they are
            // read from the database once per instance.
            if (_auxAcabats2.DataSet.Articles.Rows.Count == 0)
                _auxAcabats2.fillArticlesByTipusMaterial((int)Article.TipusMaterial.Acabats);

            int? IdSerie = null;
            List<long> idsSeries = new List<long>();
            // The unboxing casts below need the Id_Proveidor column to hold a long and the
            // Id_Serie column to hold an int.
            if (!_IsArticleComplex){
                if (_lineaDocument != null && !Functions.IsEmptyOrNull(_lineaDocument["Id_Proveidor"]))
                {
                    IdProveidor = (long)_lineaDocument["Id_Proveidor"];
                    // Collects the ids of every article linked to this provider through an
                    // ArticlesProveidors row that is not deleted.
                    idsProveidors = _auxAcabats2.DataSet.ArticlesProveidors.Where(art => art.RowState != DataRowState.Deleted && art.Id_Proveidor == IdProveidor.Value).Select(art => art.Id_Article).ToList();

                }
                if (_lineaDocument != null && !Functions.IsEmptyOrNull(_lineaDocument["Id_Serie"]))
                {
                    IdSerie = (int)_lineaDocument["Id_Serie"];
                    // Joins each provider link to its series links and keeps only articles in
                    // series IdSerie that are also in idsProveidors, so idsSeries is always a
                    // subset of idsProveidors. For example, provider articles {1,2,3} with series
                    // links on articles 2 and 5 give {2}. An article linked more than once can
                    // appear twice, which Contains ignores.
                    idsSeries = _auxAcabats2.DataSet.ArticlesProveidors.Join(_auxAcabats2.DataSet.ArticleProveidorSerie, art => art.Id_ArticleProveidor, arts => arts.Id_ArticleProveidor, (art, arts) => new { art, arts })
                            .Where(a => a.art.RowState != DataRowState.Deleted && a.arts.RowState != DataRowState.Deleted && a.arts.Id_Serie == IdSerie && idsProveidors.Contains(a.art.Id_Article)).Select(a => a.art.Id_Article).ToList();
                }
            }
            else
            {
                if (_rowArticleComplex != null && !_rowArticleComplex.IsId_ProveidorNull())
                {
                    IdProveidor = _rowArticleComplex.Id_Proveidor;
                    idsProveidors = _auxAcabats2.DataSet.ArticlesProveidors.Where(art => art.RowState != DataRowState.Deleted && art.Id_Proveidor == IdProveidor.Value).Select(art => art.Id_Article).ToList();

                }
                if (_rowArticleComplex != null && !_rowArticleComplex.IsId_SerieNull())
                {
                    IdSerie = _rowArticleComplex.Id_Serie;
                    idsSeries = _auxAcabats2.DataSet.ArticlesProveidors.Join(_auxAcabats2.DataSet.ArticleProveidorSerie, art => art.Id_ArticleProveidor, arts => arts.Id_ArticleProveidor, (art, arts) => new { art, arts })
                            .Where(a => a.art.RowState != DataRowState.Deleted && a.arts.RowState != DataRowState.Deleted && a.arts.Id_Serie == IdSerie && idsProveidors.Contains(a.art.Id_Article)).Select(a => a.art.Id_Article).ToList();
                }
            }

            DSFamiliesArticles rows = new DSFamiliesArticles();

            List<long> acabAnt = new List<long>();

            // busquem els que cumpleixin estar a la llista
            acabAnt = _auxAcabats2.DataSet.Articles.Where(art => art.RowState != DataRowState.Deleted
                                                            && art.Id_TipusMaterial == (int)Article.TipusMaterial.Acabats
                                                            && idsProveidors.Contains(art.Id_Article)
                                                            && idsSeries.Contains(art.Id_Article)).Select(art => art.Id_Article).ToList();

            // Fetches the row objects for the matching ids, so they are merged into rows before
            // the remaining finishes.
            DSFamiliesArticles.ArticlesRow[] rowsAnt = _auxAcabats2.DataSet.Articles.Where(art => art.RowState != DataRowState.Deleted
                                                            && art.Id_TipusMaterial == (int)Article.TipusMaterial.Acabats
                                                            && acabAnt.Contains(art.Id_Article)).ToArray();
            // Skips the merge when there is no match, which is always the case without a provider
            // and a series.
            if (rowsAnt.Length > 0)
            {
                rows.Merge(rowsAnt);
            }

            // hem d'afegir tots els acabats en cas que no hi estiguin
            DSFamiliesArticles.ArticlesRow[] rowsAdd = _auxAcabats2.DataSet.Articles.Where(art => art.RowState != DataRowState.Deleted
                                                            && art.Id_TipusMaterial == (int)Article.TipusMaterial.Acabats
                                                            && !acabAnt.Contains(art.Id_Article)).ToArray();
            // The result holds every Acabats row, deleted rows excepted, that is not in acabAnt.
            // When acabAnt is empty, that is all finishing materials.
            if (rowsAdd.Length > 0)
            {
                rows.Merge(rowsAdd);
            }

          

            // The dataset is assigned before ReBinding so that the control refreshes from the
            // newly built rows.
            searchingControlAcabats2.BrowseDataSet = rows;
            searchingControlAcabats2.ReBinding();

            // The grid is bound to _acabatsItems, which is separate from the rows built above.
            RadGridAcabat.DataContext = _acabatsItems;
            RadGridAcabat.ItemsSource = _acabatsItems;
            RadGridAcabat.Rebind();
           

        }
    }
}
