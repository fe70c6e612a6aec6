/*
 * Handles the article editor's grid events for supplier series, suppliers and price tables, all
 * working on the shared `_gestorArticles` dataset. Double-clicking a series opens a modal dialog
 * seeded with the article's model dimensions. If the dialog is accepted, the edited values are
 * copied onto the matching dataset row and the default flag is adjusted against the article's
 * other default series. Supplier grid handlers set which rows can expand and which buttons are
 * enabled. Price-table handlers reload a remembered table or rebind the grid to a fresh copy
 * holding only the rows that are not deleted.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Win32;
using System.IO.IsolatedStorage;
using System.Windows.Controls;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.XMLClasses;
using TelleZo.Desing;
using System.Xml;
using System.Security.Cryptography;
using Sys.CoreGestor.BLL.Articles;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls;
using Telerik.Windows;
using System.Collections.Specialized;
using Telerik.Windows.Data;
using Telerik.Windows.Controls.Docking;

namespace TelleZo.Editors.Articles
{
    /// <summary>
    /// Interaction logic for FrmArticles.xaml
    /// </summary>
    public partial class FrmArticles : Grid
    {
        #region EVENTS GRID SERIES

        private void RadGridSeries_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // `sender` is the series grid that raised the event; its selected item is cast to a
            // series row.
            GridViewDataControl gridView = (GridViewDataControl)sender;
            DSFamiliesArticles.ArticleProveidorSerieRow rowEditing = (DSFamiliesArticles.ArticleProveidorSerieRow)gridView.SelectedItem;
            // The selection is null when nothing is selected, so a double-click on an empty
            // selection does nothing.
            if (rowEditing != null)
            {
                // Width and height stay 0 when the article has no image XML; otherwise they come
                // from the deserialized `Modelo` dimensions.
                decimal b = 0;
                decimal h = 0;
                if (!_gestorArticles.FilaArticle.IsImatgeNull())
                {
                    XmlDocument xmldoc = new XmlDocument();
                    // `Imatge` holds XML text. `LoadXml` throws if that text is not well-formed.
                    xmldoc.LoadXml(_gestorArticles.FilaArticle.Imatge.ToString());
                    Modelo model = (Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(Modelo), xmldoc.DocumentElement);
                    // `X` feeds the width (`b`) and `Y` the height (`h`), both converted with
                    // `Convert.ToDecimal`.
                    b = Convert.ToDecimal(model.Dimensiones.X);
                    h = Convert.ToDecimal(model.Dimensiones.Y);
                }

                // The flag passed is true only for material type Model, the same condition that later
                // decides whether discounts, glass limits and the default flag are copied back.
                ArticlesProveidorsSeries articlesProveidorsSeries = new ArticlesProveidorsSeries(rowEditing, true,
                                                                                                 _gestorArticles.FilaArticle.Id_TipusMaterial == (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Model
                                                                                                 , (Sys.CoreGestor.BLL.Articles.Article.TipoCalculo)_gestorArticles.FilaArticle.Id_TipusCalcul, b, h);
                // The main window is disabled while the modal dialog is open and re-enabled below,
                // after the dialog is disposed.
                Application.Current.MainWindow.IsEnabled = false;
                articlesProveidorsSeries.Owner = Application.Current.MainWindow;
                articlesProveidorsSeries.ShowInTaskbar = false;
                articlesProveidorsSeries.ShowDialog();
                // `FormResult` is true when the dialog was accepted. Otherwise the dataset is left
                // untouched and the code only disposes the dialog, re-enables the window and
                // refreshes.
                if (articlesProveidorsSeries.FormResult)
                {

                    // per poder comprobar que que només hi hagi un predeterminat s'han de buscar i fer menys predeterminat a la fila que 
                    // hagi tingut l'opció de predeterminat activada i ser nomé una fila no esborrada i que sigui la mateixa família ja que poden haver
                    // varisos registres de la mateixa serie
                    // per a temas de obtenir el preu també es filta pel mateix article ja que la serie pot estar duplicada en varis articles del mateix proveidor
                    // tant els rows com les consutles s'han de llançar amb el Cast per a poder poder treballar amb el Any i no donar error al convertir a Oracle

                    var query = _gestorArticles.DataSet.ArticleProveidorSerie.Cast<DSFamiliesArticles.ArticleProveidorSerieRow>().Where(r => r.RowState != System.Data.DataRowState.Deleted)
                        .Join(_gestorArticles.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>().Where(r => r.RowState != System.Data.DataRowState.Deleted)
                              ,(rowSerie => rowSerie.Id_ArticleProveidor)
                              ,(rowProv => rowProv.Id_ArticleProveidor)
                              , (rowSerie, rowProv) => new { rowSerie, rowProv }
                              ).Where(a => a.rowSerie.RowState != System.Data.DataRowState.Deleted
                                     && a.rowProv.RowState != System.Data.DataRowState.Deleted
                                     && a.rowProv.Id_Article == _gestorArticles.FilaArticle.Id_Article
                                     && a.rowSerie.Predeterminat == true
                                     && a.rowSerie.Id_Serie != rowEditing.Id_Serie)
                        .Select(a => a.rowSerie).AsQueryable<DSFamiliesArticles.ArticleProveidorSerieRow>();

                    // The query finds other default series of the same article with a different
                    // `Id_Serie`. Example: series A is default and B is edited and marked default,
                    // so A is cleared. If B is not default and no other default exists, B becomes
                    // default.
                    if (rowEditing.Predeterminat)
                    {
                        if (query.Count() > 0) 
                        {
                            // Only the first matching row is cleared, even when the query returns
                            // several.
                            query.Where(t => t.RowState != System.Data.DataRowState.Deleted).First().Predeterminat = false;
                        }
                    }
                    else
                    {
                        if (query.Count() == 0)
                        {
                            rowEditing.Predeterminat = true;
                        }
                    }


                    // Each copy locates the row again by `Id_ArticleProveidorSerie` among rows
                    // that are not deleted. `First` throws if no such row is left.
                    _gestorArticles.DataSet.ArticleProveidorSerie.Where(t => t.RowState != System.Data.DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).First().AltMaxim = rowEditing.AltMaxim;

                    _gestorArticles.DataSet.ArticleProveidorSerie.Where(t => t.RowState != System.Data.DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).First().AltMinim = rowEditing.AltMinim;

                    _gestorArticles.DataSet.ArticleProveidorSerie.Where(t => t.RowState != System.Data.DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).First().AmpleMaxim = rowEditing.AmpleMaxim;

                    _gestorArticles.DataSet.ArticleProveidorSerie.Where(t => t.RowState != System.Data.DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).First().AmpleMinim = rowEditing.AmpleMinim;

                    // A null minimum-to-invoice on the edited row leaves the stored value
                    // unchanged.
                    if (!rowEditing.IsMinimAFacturarNull())
                        _gestorArticles.DataSet.ArticleProveidorSerie.Where(t => t.RowState != System.Data.DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).First().MinimAFacturar = rowEditing.MinimAFacturar;

                    // The dialog's model XML is stored as `OuterXml`. A null model sets the stored
                    // image to null.
                    if (articlesProveidorsSeries.XmlModel != null)
                        _gestorArticles.DataSet.ArticleProveidorSerie.Where(t => t.RowState != System.Data.DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).First().Imatge = articlesProveidorsSeries.XmlModel.OuterXml;
                    else
                        _gestorArticles.DataSet.ArticleProveidorSerie.Where(t => t.RowState != System.Data.DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).First().SetImatgeNull();

                    // Discounts, glass limits and the default flag are written back only for
                    // material type Model; for other types the default decided above stays only on the
                    // edited row.
                    if (_gestorArticles.FilaArticle.Id_TipusMaterial == (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Model)
                    {
                        // These copies use `rowEditing` after any default change made above, so
                        // the stored `Predeterminat` matches the adjusted value.
                        _gestorArticles.DataSet.ArticleProveidorSerie.Where(t => t.RowState != System.Data.DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).First().DescompteAlt = rowEditing.DescompteAlt;
                        _gestorArticles.DataSet.ArticleProveidorSerie.Where(t => t.RowState != System.Data.DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).First().DescompteAmple = rowEditing.DescompteAmple;
                        _gestorArticles.DataSet.ArticleProveidorSerie.Where(t => t.RowState != System.Data.DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).First().Predeterminat = rowEditing.Predeterminat;

                        _gestorArticles.DataSet.ArticleProveidorSerie.Where(t => t.RowState != System.Data.DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).First().VidreMaxim = rowEditing.VidreMaxim;
                        _gestorArticles.DataSet.ArticleProveidorSerie.Where(t => t.RowState != System.Data.DataRowState.Deleted && t.Id_ArticleProveidorSerie == rowEditing.Id_ArticleProveidorSerie).First().VidreMinim = rowEditing.VidreMinim;
                    }
                }
                // The dialog is disposed whether or not it was accepted.
                articlesProveidorsSeries.Dispose();

                Application.Current.MainWindow.IsEnabled = true;
                // Called with false after every dialog, accepted or not.
                RefreshArticlesProveidors(false);
            }
        }


        #endregion EVENTS GRID SERIES

        #region EVENTS GRID PROVEIDORS

        private void RadGridProveidors_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click reuses the edit button handler, passing null event arguments.
            BtEditarProveidor_Click(sender, null);
        }

        private void RadGridProveidors_RowLoaded(object sender, RowLoadedEventArgs e)
        {
            // `RowLoaded` can fire for rows that are not data rows. The `as` casts yield null
            // there and skip them.
            GridViewRow row = e.Row as GridViewRow;
            DSFamiliesArticles.ArticleProveidorSerieRow[] rowSeries;
            DSFamiliesArticles.ArticlesProveidorsRow rowProv = e.DataElement as DSFamiliesArticles.ArticlesProveidorsRow;
            if (row != null && rowProv != null)
            {
                rowSeries = rowProv.GetArticleProveidorSerieRows();
                // The expand arrow shows only when the supplier has at least one child series row.
                row.IsExpandable = rowSeries.Length != 0;
            }
        }

        private void RadGridProveidors_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // The edit and delete buttons are enabled exactly while a supplier is selected.
            bool b = RadGridProveidors.SelectedItem != null;
            BtEditarProveidor.IsEnabled = b;
            BtEliminarProveidor.IsEnabled = b;
        }

        #endregion EVENTS GRID PROVEIDORS

        #region EVENTS GRID TAULES

        private void ItemsTaules_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Deleting a price table is allowed only while the grid has at least one item.
            BtEliminarTaulaPreu.IsEnabled = RadGridTablas.Items.Count > 0;
        }

        public void RefreshArticlesTaulesPreus()
        {

            // A reload happens only when a table row is remembered and its `Id_GrupColorBase` is
            // null. The table and tariff ids are stored in fields before `CarregarTaulaPreus` is
            // called.
            if ((this._rowTable != null) && (this._rowTable.IsId_GrupColorBaseNull()))
            {
                this._loadedId_Taula = this._rowTable.Id_Taula;
                this._loadedId_Tarifa = _rowTable.Id_Tarifa;
                this.CarregarTaulaPreus();
            }
        }

        private void RefreshTaules(bool loadcolumns)
        {
            // With `loadcolumns` true, the columns are rebuilt before the data is bound.
            if (loadcolumns) InicialitzarColumnes();

            // Takes a snapshot of the table rows that are not deleted, so deleted rows never reach
            // the grid.
            DSFamiliesArticles.TaulesRow[] temps = _gestorArticles.DataSet.Taules
                .Cast<DSFamiliesArticles.TaulesRow>().Where(taula => taula.RowState !=
                    System.Data.DataRowState.Deleted).ToArray();

            // `Merge` copies the rows into a new dataset, so edits made in the grid land in this
            // copy, not in `_gestorArticles.DataSet`.
            using (DSFamiliesArticles ds = new DSFamiliesArticles())
            {
                ds.Merge(temps);

                // The `DataContext` and `ItemsSource` both point at the copied dataset, which the
                // `using` block disposes once binding is done.
                RadGridTablas.DataContext = ds;
                RadGridTablas.ItemsSource = ds.Taules;
            }
        }

        #endregion EVENTS GRID TAULES
    }
}
