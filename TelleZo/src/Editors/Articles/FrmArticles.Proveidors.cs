/*
 * Manages the supplier rows of the article being edited: it lists them in a grid, adds and edits
 * them through modal dialogs, and deletes them after checking for links to other data. All three
 * handlers work on the ArticlesProveidors table of the shared _gestorArticles data set, and each
 * rebinds the grid through RefreshArticlesProveidors after a change. Editing and deleting also
 * move the PerDefecte flag between rows so that the article keeps a default supplier.
 */
using TelleZo.Resources.idiomas;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.DAL.Documents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace TelleZo.Editors.Articles
{
    public partial class FrmArticles : Grid, IDisposable
    {
        /// <summary>
        /// Rebinds the supplier grid to the article's supplier rows. Add passes true so the columns
        /// are rebuilt, while edit and delete pass false and keep the current columns.
        /// </summary>
        public void RefreshArticlesProveidors(bool loadcolumns)
        {
            if (loadcolumns) InicialitzarColumnes();
            // Rows marked Deleted stay in the table until changes are accepted, and reading their
            // fields throws. The filter keeps them out of the grid. The query is deferred, so it
            // runs when the grid enumerates it.
            IQueryable<DSFamiliesArticles.ArticlesProveidorsRow> data = _gestorArticles.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>().Where(artprov => artprov.RowState != DataRowState.Deleted).AsQueryable();
            RadGridProveidors.DataContext = data;
            RadGridProveidors.ItemsSource = data;
        }

        /// <summary>
        /// Adds a supplier row through a modal dialog. A material type must be selected first;
        /// otherwise a warning is shown and nothing is created.
        /// </summary>
        private void BtAfegirProveidor_Click(object sender, RoutedEventArgs e)
        {
            if (CmbTipusMaterial.SelectedItem != null)
            {
                DSFamiliesArticles.ArticlesProveidorsRow myNewRow;
                // The new row is created with the table's schema but is not added to the table in
                // this method; it is handed to the dialog with the article id already set.
                myNewRow = _gestorArticles.DataSet.ArticlesProveidors.NewArticlesProveidorsRow();
                myNewRow.Id_Article = _gestorArticles.FilaArticle.Id_Article;
                // The last argument is true only when the article's material type is Model. The
                // second argument is false here and true in the edit dialog.
                ArticlesProveidors2 frm = new ArticlesProveidors2(myNewRow, false, _gestorArticles, (_gestorArticles.FilaArticle.Id_TipusMaterial == (int)Article.TipusMaterial.Model));
                // The main window is disabled while the dialog is open and enabled again once
                // ShowDialog returns, whatever the outcome.
                Application.Current.MainWindow.IsEnabled = false;
                frm.Owner = Application.Current.MainWindow;
                frm.ShowInTaskbar = false;
                frm.ShowDialog();
                Application.Current.MainWindow.IsEnabled = true;
                if (frm.FormResult)
                {
                    RefreshArticlesProveidors(true);
                    // A new supplier affects pricing. Calculation type Taula refreshes the price
                    // tables and every other type refreshes the per-supplier prices.
                    if (_gestorArticles.FilaArticle.Id_TipusCalcul == (int)Article.TipoCalculo.Taula) RefreshTaules(false); else RefreshArticlesTarifes(false);
                }
                // The dialog is disposed whether or not the user confirmed.
                frm.Dispose();
            }
            else MessageBox.Show(idiomas.mb_FrmArticles_18, idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// Edits the selected supplier row in place through a modal dialog, then repairs the
        /// default flag. Nothing happens when the grid is empty or has no selection.
        /// </summary>
        private void BtEditarProveidor_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridProveidors.Items.Count > 0 && (RadGridProveidors.SelectedItem != null))
            {
                // The grid is bound to supplier rows, so the selected item casts to that row type.
                DSFamiliesArticles.ArticlesProveidorsRow artProvEdit = (DSFamiliesArticles.ArticlesProveidorsRow)RadGridProveidors.SelectedItem;
                if (artProvEdit != null)
                {
                    if (CmbTipusMaterial.SelectedItem != null)
                    {
                        ArticlesProveidors frm = new ArticlesProveidors(artProvEdit, true, _gestorArticles);
                        Application.Current.MainWindow.IsEnabled = false;
                        frm.Owner = Application.Current.MainWindow;
                        frm.ShowInTaskbar = false;
                        frm.ShowDialog();
                        Application.Current.MainWindow.IsEnabled = true;
                        if (frm.FormResult)
                        {
                            // The edited row's PerDefecte value after the dialog decides which
                            // repair runs.
                            if (artProvEdit.PerDefecte == true)
                            {
                               DSFamiliesArticles.ArticlesProveidorsRow[] Rows;
                               // When the edited row is now the default, one other default row of
                               // the same article loses the flag. For example, article 12 edited
                               // on supplier 5 builds "Id_Article = 12 AND Id_Proveidor <> 5 AND
                               // PerDefecte = 1". Only Rows[0] is cleared, so if several other
                               // rows matched, the rest keep the flag.
                               Rows = (DSFamiliesArticles.ArticlesProveidorsRow[])_gestorArticles.DataSet.ArticlesProveidors.Select("Id_Article = " + artProvEdit.Id_Article + " AND Id_Proveidor <> " + artProvEdit.Id_Proveidor + " AND PerDefecte = 1");
                               if (Rows.Count() > 0) Rows[0].PerDefecte = false;
                            }
                            else
                            {
                                DSFamiliesArticles.ArticlesProveidorsRow[] Rows;
                                Rows = (DSFamiliesArticles.ArticlesProveidorsRow[])_gestorArticles.DataSet.ArticlesProveidors.Select("Id_Article = " + artProvEdit.Id_Article + " AND Id_Proveidor <> " + artProvEdit.Id_Proveidor + " AND PerDefecte = 1");
                                // When the edited row is not the default and no other row is, the
                                // edited row is made the default again, so clearing the flag in
                                // the dialog cannot leave the article without one.
                                if (Rows.Count() == 0) artProvEdit.PerDefecte = true;
                            }
                            RefreshArticlesProveidors(false);
                        }
                        frm.Dispose();
                    }
                    else MessageBox.Show(idiomas.mb_FrmArticles_19);
                }
                else MessageBox.Show(idiomas.mb_FrmArticles_20, idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Deletes the selected supplier row after confirmation. It refuses with a message when the
        /// supplier is linked to document lines for this article, to a tariff row or to a serial
        /// row.
        /// </summary>
        private void BtEliminarProveidor_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridProveidors.Items.Count > 0 && (RadGridProveidors.SelectedItem != null))
            {
                if (MessageBox.Show(idiomas.mb_FrmArticles_21, idiomas.mb_confirmacion, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    DSFamiliesArticles.ArticlesProveidorsRow rowEdit = (DSFamiliesArticles.ArticlesProveidorsRow)RadGridProveidors.SelectedItem;
                    //Cal assegurar que aquest proveïdor no es a cap pressupost
                    PressupostVenda gPress = new PressupostVenda();
                    // Lines are loaded by supplier only. The count below also filters by the
                    // current article id and skips deleted rows, and runs only if the load reports
                    // Loaded.
                    gPress.fillPressupostosLiniesByProveidor(rowEdit.Id_Proveidor);
                    // Accumulates matches from the three document sources. Any non-zero total
                    // blocks the deletion.
                    int numAsoc = 0;
                    if (gPress.Loaded)
                    {
                        numAsoc = gPress.DataSet.PressupostosVendaLinies.Cast<DSDocuments.PressupostosVendaLiniesRow>().Where(rowLinia => rowLinia.RowState != DataRowState.Deleted && rowLinia.Id_Article == _gestorArticles.FilaArticle.Id_Article && rowLinia.Id_Proveidor == rowEdit.Id_Proveidor).Count();
                    }
                    //Cal assegurar que aquest proveïdor no es a cap albara
                    AlbaraVenda gAlb = new AlbaraVenda();
                    gAlb.fillAlbaransLiniesByProveidor(rowEdit.Id_Proveidor);
                    if (gAlb.Loaded)
                    {
                        numAsoc += gAlb.DataSet.AlbaransVendaLinies.Cast<DSDocuments.AlbaransVendaLiniesRow>().Where(rowLinia => rowLinia.RowState != DataRowState.Deleted && rowLinia.Id_Article == _gestorArticles.FilaArticle.Id_Article && rowLinia.Id_Proveidor == rowEdit.Id_Proveidor).Count();
                    }
                    //Cal assegurar que aquest proveïdor no es a cap factura
                    FacturaVenda gFac = new FacturaVenda();
                    gFac.fillFacturesLiniesByProveidor(rowEdit.Id_Proveidor);
                    if (gFac.Loaded)
                        numAsoc += gFac.DataSet.FacturesVendaLinies.Cast<DSDocuments.FacturesVendaLiniesRow>().Where(rowLinia => rowLinia.RowState != DataRowState.Deleted && rowLinia.Id_Article == _gestorArticles.FilaArticle.Id_Article && rowLinia.Id_Proveidor == rowEdit.Id_Proveidor).Count();
                    if (numAsoc == 0)
                    {
                        // The Count checks only skip the queries when a table is empty. Every path
                        // that reaches a deletion runs the same steps: move the default flag if
                        // needed, then delete.
                        if (_gestorArticles.DataSet.ArticlesTarifes.Count > 0)
                        {
        	                // Tariff rows are matched on Id_Proveidor alone, within this article's
        	                // data set.
        	                IQueryable<DSFamiliesArticles.ArticlesTarifesRow> ArticleProveidorTarifa = _gestorArticles.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>().Where(arttarif => arttarif.RowState != DataRowState.Deleted && arttarif.Id_Proveidor == rowEdit.Id_Proveidor).AsQueryable();
	                        if (ArticleProveidorTarifa.Count() == 0)
	                        {
                                if (_gestorArticles.DataSet.ArticleProveidorSerie.Count > 0)
                                {
                                    // Serial rows are matched on the supplier row's own
                                    // Id_ArticleProveidor, not on the supplier id.
                                    IQueryable<DSFamiliesArticles.ArticleProveidorSerieRow> ArticlesProveidorSerie = _gestorArticles.DataSet.ArticleProveidorSerie.Cast<DSFamiliesArticles.ArticleProveidorSerieRow>().Where(artser => artser.RowState != DataRowState.Deleted && artser.Id_ArticleProveidor == rowEdit.Id_ArticleProveidor).AsQueryable();
                                    if (ArticlesProveidorSerie.Count() == 0)
                                    {
                                        if (rowEdit.PerDefecte == true)
                                        {
                                            DSFamiliesArticles.ArticlesProveidorsRow[] Rows;
                                            // When the default supplier is being removed, the
                                            // first other row of the article without the flag
                                            // becomes the default. If the article has no other
                                            // supplier, no row is promoted.
                                            Rows = (DSFamiliesArticles.ArticlesProveidorsRow[])_gestorArticles.DataSet.ArticlesProveidors.Select("Id_Article = " + rowEdit.Id_Article + " AND Id_Proveidor <> " + rowEdit.Id_Proveidor + " AND PerDefecte = 0");
                                            if (Rows.Count() > 0) Rows[0].PerDefecte = true;
                                        }
                                        // Delete marks the row as Deleted, or removes it outright
                                        // if it was added and never accepted. Either way the
                                        // refresh filter hides it.
                                        rowEdit.Delete();
                                    }
                                    else MessageBox.Show(idiomas.mb_FrmArticles_22 + Environment.NewLine + idiomas.mb_FrmArticles_23, idiomas.mb_confirmacion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                                }
                                else
                                {
                                    if (rowEdit.PerDefecte == true)
                                    {
                                        DSFamiliesArticles.ArticlesProveidorsRow[] Rows;
                                        Rows = (DSFamiliesArticles.ArticlesProveidorsRow[])_gestorArticles.DataSet.ArticlesProveidors.Select("Id_Article = " + rowEdit.Id_Article + " AND Id_Proveidor <> " + rowEdit.Id_Proveidor + " AND PerDefecte = 0");
                                        if (Rows.Count() > 0) Rows[0].PerDefecte = true;
                                    }
                                    rowEdit.Delete();
                                }
	                        }
	                        else MessageBox.Show(idiomas.mb_FrmArticles_24 + Environment.NewLine + idiomas.mb_FrmArticles_25, idiomas.mb_confirmacion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                        else
                        {
                            // Same serial check as above for the case where the article has no
                            // tariff rows at all.
                            if (_gestorArticles.DataSet.ArticleProveidorSerie.Count > 0)
                            {
                                IQueryable<DSFamiliesArticles.ArticleProveidorSerieRow> ArticlesProveidorSerie = _gestorArticles.DataSet.ArticleProveidorSerie.Cast<DSFamiliesArticles.ArticleProveidorSerieRow>().Where(artser => artser.RowState != DataRowState.Deleted && artser.Id_ArticleProveidor == rowEdit.Id_ArticleProveidor).AsQueryable();
                                if (ArticlesProveidorSerie.Count() == 0)
                                {
                                    if (rowEdit.PerDefecte==true)
                                    {
                                        DSFamiliesArticles.ArticlesProveidorsRow[] Rows;
                                        Rows = (DSFamiliesArticles.ArticlesProveidorsRow[])_gestorArticles.DataSet.ArticlesProveidors.Select("Id_Article = " + rowEdit.Id_Article + " AND Id_Proveidor <> " + rowEdit.Id_Proveidor + " AND PerDefecte = 0");
	                                    if (Rows.Count() > 0) Rows[0].PerDefecte = true;
                                    }
                                    rowEdit.Delete();
                                }
                                else MessageBox.Show(idiomas.mb_FrmArticles_26 + Environment.NewLine + idiomas.mb_FrmArticles_27, idiomas.mb_confirmacion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            }
                            else
                            {
                                // Neither tariff nor serial rows exist, so only the document check
                                // guards this deletion.
                                if (rowEdit.PerDefecte == true)
                                {
                                    DSFamiliesArticles.ArticlesProveidorsRow[] Rows;
                                    Rows = (DSFamiliesArticles.ArticlesProveidorsRow[])_gestorArticles.DataSet.ArticlesProveidors.Select("Id_Article = " + rowEdit.Id_Article + " AND Id_Proveidor <> " + rowEdit.Id_Proveidor + " AND PerDefecte = 0");
                                    if (Rows.Count() > 0) Rows[0].PerDefecte = true;
                                }
                                rowEdit.Delete();
                            }
                        }
                    }
                    else MessageBox.Show(idiomas.mb_FrmArticles_35 + Environment.NewLine + idiomas.mb_FrmArticles_36, idiomas.mb_confirmacion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    // Runs whether or not a row was deleted, so the grid also reflects a default
                    // flag moved to another row.
                    RefreshArticlesProveidors(false);
                }
            }
        }

    }
}
