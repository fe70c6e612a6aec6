using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using TelleZo.Controls;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace TelleZo
{
    /// <summary>
    /// Interaction logic for Assistent.xaml
    /// </summary>
    public partial class Assistent
    {

        #region "Acabats

        /// <summary>
        /// Builds the finishing-article list for the search control, narrowed by the supplier and
        /// series of either the document line or the composite article, then binds the selected
        /// finishings to the grid.
        /// </summary>
        private void InitAcabadosElements()
        {
            // A null id means no filter on that field; a non-null id with an empty id list leaves
            // no article able to pass.
            long? IdProveidor = null;
            List<long> idsProveidors = new List<long>();

            // Only load if we don't already have data
            if (_auxAcabats.DataSet.Articles.Rows.Count == 0)
            {
                // Articles are loaded only when the table is empty, so reopening the assistant
                // reuses the rows already loaded, including any local changes to them.
                _auxAcabats.fillArticlesByTipusMaterial((int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Acabats);
            }

            int? IdSerie = null;
            List<long> idsSeries = new List<long>();

            // If the assistant is opened in a new line, then check if there are any ArticleProveidor associated
            if (!_IsArticleComplex)
            {
                if (_lineaDocument != null && !Functions.IsEmptyOrNull(_lineaDocument["Id_Proveidor"]))
                {
                    // The cast requires Id_Proveidor to hold a boxed long; another numeric type in
                    // the column would throw here.
                    IdProveidor = (long)_lineaDocument["Id_Proveidor"];
                    // Get the Articles that can be selected based on the ArticleProveidor selected previously by the Operator
                    idsProveidors = _auxAcabats.DataSet.ArticlesProveidors.Where(
                        art => art.RowState != DataRowState.Deleted && art.Id_Proveidor == IdProveidor.Value
                        ).Select(art => art.Id_Article).ToList();

                }
                if (_lineaDocument != null && !Functions.IsEmptyOrNull(_lineaDocument["Id_Serie"]))
                {
                    // The cast requires Id_Serie to hold a boxed int; unlike the supplier filter,
                    // this list only counts a supplier article that also has a non-deleted row for
                    // this series.
                    IdSerie = (int)_lineaDocument["Id_Serie"];
                    // Get the Articles that can be selected based on the ArticleProveidor selected previously by the Operator
                    idsSeries = (from art in _auxAcabats.DataSet.ArticlesProveidors
                                 join arts in _auxAcabats.DataSet.ArticleProveidorSerie on art.Id_ArticleProveidor equals arts.Id_ArticleProveidor
                                 where art.RowState != DataRowState.Deleted && arts.RowState != DataRowState.Deleted &&
                                      arts.Id_Serie == IdSerie.Value
                                 select art.Id_Article).ToList();

                }
            }
            else
            {
                // For a composite article the supplier and series come from its row instead of the
                // document line; the filtering rules are the same.
                if (_rowArticleComplex != null && !_rowArticleComplex.IsId_ProveidorNull())
                {
                    IdProveidor = _rowArticleComplex.Id_Proveidor;
                    // Get the Articles that can be selected based on the ArticleProveidor selected previously by the Operator
                    idsProveidors = _auxAcabats.DataSet.ArticlesProveidors.Where(
                        art => art.RowState != DataRowState.Deleted && art.Id_Proveidor == IdProveidor.Value
                        ).Select(art => art.Id_Article).ToList();

                }
                if (_rowArticleComplex != null && !_rowArticleComplex.IsId_SerieNull())
                {
                    IdSerie = _rowArticleComplex.Id_Serie;
                    // Get the Articles that can be selected based on the ArticleProveidor selected previously by the Operator
                    idsSeries = (from art in _auxAcabats.DataSet.ArticlesProveidors
                                 join arts in _auxAcabats.DataSet.ArticleProveidorSerie on art.Id_ArticleProveidor equals arts.Id_ArticleProveidor
                                 where art.RowState != DataRowState.Deleted && arts.RowState != DataRowState.Deleted &&
                                      arts.Id_Serie == IdSerie.Value
                                 select art.Id_Article).ToList();

                }

            }

            // Create the dataset
            DSFamiliesArticles dsArticle = new DSFamiliesArticles();
            // Then fille the dataset with the values of the provider
            var tmpArticles = _auxAcabats.DataSet.Articles.Cast<DSFamiliesArticles.ArticlesRow>().Where(art =>
                                                                                                      art.RowState != DataRowState.Deleted &&
                                                                                                      art.Id_TipusMaterial == (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Acabats &&
                                                                                                      ((IdProveidor == null || idsProveidors.Contains(art.Id_Article)) &&
                                                                                                      (IdSerie == null || idsSeries.Contains(art.Id_Article)))).ToArray();

            // Merge is skipped when nothing matched, so the search control gets an empty dataset
            // rather than a merge of an empty row array.
            if (tmpArticles.Length > 0)
            {
                dsArticle.Merge(tmpArticles);
            }

            //Set the values to the GridView
            searchingControlAcabats.BrowseDataSet = dsArticle;
            searchingControlAcabats.ReBinding();

            // DataContext and ItemsSource both point at the same collection, so the grid edits the
            // chosen finishings in place.
            RadGridAcabat.DataContext = _acabatsItems;
            RadGridAcabat.ItemsSource = _acabatsItems;
            RadGridAcabat.Rebind();
        }

        #endregion
    }
}
