/*
 * Manages the current article's price tables: adding, editing, deleting and showing their history,
 * and loading each table's values. Adding needs at least one non-deleted supplier row for the
 * article and at least one tariff marked as cost. The new row is pre-filled with the first such
 * tariff, edited in a modal dialog, and checked against existing tables before it is added. Excel
 * import runs on its own STA thread, while loading and deleting run on the shared
 * _backgroundWorker, with _arguments set to a label before each start. _loadedId_Taula and
 * _loadedId_Tarifa pass the current table and tariff from these handlers to that background work,
 * and _rowTable holds the selected table row.
 */
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Tarifes;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
namespace TelleZo.Editors.Articles
{
    public partial class FrmArticles : Grid, IDisposable
    {
        #region Methods

        private void BtAfegirTaulaPreu_Click(object sender, RoutedEventArgs e)
        {
             // Only supplier rows of the article being edited count, and rows marked deleted are
             // skipped; with none, the add stops and warning 31 is shown.
             var provs = _gestorArticles.DataSet.ArticlesProveidors.Where(proveidor => proveidor.RowState != DataRowState.Deleted && proveidor.Id_Article == _gestorArticles.FilaArticle.Id_Article).AsQueryable();
             if (provs.Count() > 0)
             {
                 // NewTaulesRow gives a detached row, so cancelling the dialog or hitting a
                 // duplicate leaves the Taules table unchanged; it only joins the table at
                 // AddTaulesRow below.
                 DSFamiliesArticles.TaulesRow rowEditing = _gestorArticles.DataSet.Taules.NewTaulesRow();
                 rowEditing.PreuNet = false;
                 rowEditing.Id_Article = _gestorArticles.FilaArticle.Id_Article;

                 using (Tarifa gestorTarifas = new Tarifa())
                 {
                     gestorTarifas.fillAllTarifes();
                     // The row filter keeps only tariffs whose Cost column is true; the first row
                     // it returns becomes the default tariff, and with none the add stops with
                     // warning 30.
                     var tarifasCost = gestorTarifas.DataSet.Tarifes.Select("Cost = true").Cast<DSTarifes.TarifesRow>().ToArray();
                     if (tarifasCost.Count() > 0)
                     {
                         rowEditing.Id_Tarifa = tarifasCost[0].Id_Tarifa;
                         ArticlesTaulesPreus newPreu = new ArticlesTaulesPreus(_gestorArticles, rowEditing, false, _gestorAuditoria);
                         // The main window is disabled for as long as the modal dialog is open and
                         // enabled again once ShowDialog returns, whatever the result.
                         Application.Current.MainWindow.IsEnabled = false;
                         newPreu.Owner = Application.Current.MainWindow;
                         newPreu.ShowInTaskbar = false;
                         newPreu.ShowDialog();
                         Application.Current.MainWindow.IsEnabled = true;
                         if (newPreu.FormResult)
                         {
                             // Nullable copies of series and colour group choose which of the four
                             // duplicate queries runs, since a null column must be tested with the
                             // Is…Null methods rather than compared.
                             Nullable<int> idcolSerie, idcolColor;
                             idcolSerie = null;
                             if (!rowEditing.IsId_SerieNull())
                                 idcolSerie = rowEditing.Id_Serie;
                             idcolColor = null;
                             if (!rowEditing.IsId_GrupColorsNull())
                                 idcolColor = rowEditing.Id_GrupColors;

                             bool exist = false;
                             // A table counts as a duplicate only if it matches on supplier and on
                             // both series and colour group, with null matching only null.
                             // Example: series 5 and no colour group matches an existing row with
                             // series 5 and a null colour group, but not one with series 5 and
                             // colour group 2.
                             if (!idcolSerie.HasValue && !idcolColor.HasValue)
                                 exist = _gestorArticles.DataSet.Taules.Where(t => t.RowState != DataRowState.Deleted && t.Id_Proveidor == rowEditing.Id_Proveidor && t.IsId_SerieNull() && t.IsId_GrupColorsNull()).Count() > 0;
                             else if (idcolSerie.HasValue && !idcolColor.HasValue)
                                 exist = _gestorArticles.DataSet.Taules.Where(t => t.RowState != DataRowState.Deleted && t.Id_Proveidor == rowEditing.Id_Proveidor && !t.IsId_SerieNull() && t.Id_Serie == idcolSerie.Value && t.IsId_GrupColorsNull()).Count() > 0;
                             else if (!idcolSerie.HasValue && idcolColor.HasValue)
                                 exist = _gestorArticles.DataSet.Taules.Where(t => t.RowState != DataRowState.Deleted && t.Id_Proveidor == rowEditing.Id_Proveidor && t.IsId_SerieNull() && !t.IsId_GrupColorsNull() && t.Id_GrupColors == idcolColor.Value).Count() > 0;
                             else if (idcolSerie.HasValue && idcolColor.HasValue)
                                 exist = _gestorArticles.DataSet.Taules.Where(t => t.RowState != DataRowState.Deleted && t.Id_Proveidor == rowEditing.Id_Proveidor && !t.IsId_SerieNull() && t.Id_Serie == idcolSerie.Value && !t.IsId_GrupColorsNull() && t.Id_GrupColors == idcolColor.Value).Count() > 0;
                             if (!exist)
                             {
                                 // Only a unique row is added; a duplicate shows warnings 28 and
                                 // 29, but the refresh below still runs.
                                 _gestorArticles.DataSet.Taules.AddTaulesRow(rowEditing);
                                 // With no base colour group, the values come from the Excel file
                                 // chosen in the dialog, so an import is started on a background
                                 // thread while the busy indicator is shown.
                                 if (rowEditing.IsId_GrupColorBaseNull())
                                 {
                                     busyIndicator.IsBusy = true;
                                     busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.importando_excel;
                                     // ImportExcel reads these two fields rather than taking them
                                     // as parameters, so they must be set before Start; only the
                                     // file path travels as the thread argument.
                                     _loadedId_Taula = rowEditing.Id_Taula;
                                     _loadedId_Tarifa = rowEditing.Id_Tarifa;
                                     Thread threadPlay = new Thread(ImportExcel);
                                     threadPlay.SetApartmentState(ApartmentState.STA);
                                     threadPlay.IsBackground = true;
                                     threadPlay.Start(newPreu.RutaExcel);
                                 }
                             }
                             else
                                 MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_28 + Environment.NewLine + TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_29, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Warning);
                             RefreshTaules(true);
                             // Removing the handler before adding it keeps
                             // RadGridTablas_DataLoading attached exactly once, however many
                             // tables are added.
                             RadGridTablas.DataLoading -= new EventHandler<GridViewDataLoadingEventArgs>(RadGridTablas_DataLoading);
                             RadGridTablas.DataLoading += new EventHandler<GridViewDataLoadingEventArgs>(RadGridTablas_DataLoading);
                             if (rowEditing.IsId_GrupColorBaseNull())
                             {
                                 // Set again after the refresh, this time with the tariff chosen
                                 // in the dialog rather than the default cost tariff from above.
                                 _loadedId_Taula = rowEditing.Id_Taula;
                                 _loadedId_Tarifa = newPreu.Id_Tarifa;
                             }
                         }
                         // The dialog is disposed whether or not it was accepted; any import
                         // already holds its file path as the thread argument.
                         newPreu.Dispose();
                     }
                     else
                         MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_30, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Warning);
                 }
             }
             else
                 MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_31, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Warning);
        }
        /// <summary>
        /// Passes the selected row itself to the dialog in edit mode; on acceptance Diferencial and
        /// Dto are copied onto the first non-deleted row with the same Id_Taula, skipping whichever
        /// is null.
        /// </summary>
        private void BtEditarTaulaPreu_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridTablas.SelectedItem != null)
            {
                DSFamiliesArticles.TaulesRow rowEditing = (DSFamiliesArticles.TaulesRow)RadGridTablas.SelectedItem;
                ArticlesTaulesPreus newPreu = new ArticlesTaulesPreus(_gestorArticles, rowEditing, true, _gestorAuditoria);
                Application.Current.MainWindow.IsEnabled = false;
                newPreu.Owner = Application.Current.MainWindow;
                newPreu.ShowInTaskbar = false;
                newPreu.ShowDialog();
                if (newPreu.FormResult)
                {
                    if (!rowEditing.IsDiferencialNull())
                        _gestorArticles.DataSet.Taules.Where(t => t.RowState != DataRowState.Deleted && t.Id_Taula == rowEditing.Id_Taula).First().Diferencial = rowEditing.Diferencial;
                    if (!rowEditing.IsDtoNull())
                        _gestorArticles.DataSet.Taules.Where(t => t.RowState != DataRowState.Deleted && t.Id_Taula == rowEditing.Id_Taula).First().Dto = rowEditing.Dto;
                }
                // Unlike the add path, the main window is enabled again only after the result has
                // been applied.
                Application.Current.MainWindow.IsEnabled = true;
                newPreu.Dispose();
                RefreshTaules(false);
                // Both the refresh and the reload run even when the dialog was cancelled.
                CarregarTaulaPreus();
            }
        }
        /// <summary>
        /// Deletion runs on the background worker, which takes the row from _rowTable; a click
        /// while the worker is busy or with nothing selected does nothing.
        /// </summary>
        private void BtEliminarTaulaPreu_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridTablas.SelectedItem != null)
            {
                if (!_backgroundWorker.IsBusy)
                {
                    _rowTable = (DSFamiliesArticles.TaulesRow)RadGridTablas.SelectedItem;

                    busyIndicator.IsBusy = true;
                    _arguments = "Deleting Taules";
                    busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_39;
                    _backgroundWorker.RunWorkerAsync();
                }
            }
        }
        private void BtHistorialTaulaPreus_Click(object sender, RoutedEventArgs e)
        {
            // Opens the history filtered by the "Increment Taula" label and the article id; the
            // using block disposes the window after the modal dialog closes.
            using (ArticlesHistorial hWindow = new ArticlesHistorial("Increment Taula", _gestorArticles.FilaArticle.Id_Article, _gestorAuditoria))
            {
                hWindow.Owner = Application.Current.MainWindow;
                Application.Current.MainWindow.IsEnabled = false;
                hWindow.ShowDialog();
                Application.Current.MainWindow.IsEnabled = true;
            }
        }
        private void RadGridTablas_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks are ignored while the busy indicator shows, so a table cannot be
            // edited during an import or load; the event args go through as null.
            if (!busyIndicator.IsBusy)
                BtEditarTaulaPreu_Click(sender, null);
            
        }
        private void RadGridTablas_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // SelectedItem can be null when the selection is cleared, so _rowTable may become null
            // here.
            _rowTable = (DSFamiliesArticles.TaulesRow)RadGridTablas.SelectedItem;
            // -1 marks that no table or tariff is loaded; the price grid's source, items and
            // columns are cleared before RefreshArticlesTaulesPreus rebuilds it.
            _loadedId_Taula = -1;
            _loadedId_Tarifa = -1;
            RadGridTablaPrecios.ItemsSource = null;
            RadGridTablaPrecios.Items.Clear();
            RadGridTablaPrecios.Columns.Clear();
            RefreshArticlesTaulesPreus();
            BtEditarTaulaPreu.IsEnabled = true;
        }
        private void CarregarTaulaPreus()
        {
            // When the worker is already busy the load is skipped silently rather than queued.
            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Loading Table";
                busyIndicator.IsBusy = true;
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_tabla_de_precios;
                _backgroundWorker.RunWorkerAsync();
            }
        }
       
        /// <summary>
        /// Runs on the import thread; the busy indicator belongs to the UI thread, so it is turned
        /// off through the Dispatcher once ImportarExcel returns.
        /// </summary>
        private void ImportExcel(Object path)
        {
            // The loaded table and tariff ids are cast to int for ImportarExcel.
            ImportToExcel.ImportarExcel((string)path, _gestorArticles, (int)_loadedId_Taula, (int)_loadedId_Tarifa);
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                busyIndicator.IsBusy = false;
            })
                           , System.Windows.Threading.DispatcherPriority.Normal, null);

        }
        /// <summary>
        /// Deletes a table's cells, rows and columns, leaving the table row itself untouched. The
        /// queries are turned into arrays first so that deleting rows does not disturb the
        /// enumeration.
        /// </summary>
        private void EliminarPreus(long id_Taula)
        {
            DSFamiliesArticles.TaulesFilesRow[] rowsTaulesFilas = (from taulafila in _gestorArticles.DataSet.TaulesFiles.Cast<DSFamiliesArticles.TaulesFilesRow>()
                                                                   where taulafila.RowState != DataRowState.Deleted
                                                                     && taulafila.Id_Taula == id_Taula
                                                                   select taulafila).ToArray();

            DSFamiliesArticles.TaulesColumnesRow[] rowsTaulesColumnes = (from taulacolumna in _gestorArticles.DataSet.TaulesColumnes.Cast<DSFamiliesArticles.TaulesColumnesRow>()
                                                                         where taulacolumna.RowState != DataRowState.Deleted
                                                                           && taulacolumna.Id_Taula == id_Taula
                                                                         select taulacolumna).ToArray();

            foreach (DSFamiliesArticles.TaulesFilesRow rowFila in rowsTaulesFilas)
            {
                foreach (DSFamiliesArticles.TaulesColumnesRow rowCol in rowsTaulesColumnes)
                {
                    // Cell values are looked up for each row and column pair; a table with 3 rows
                    // and 4 columns runs 12 queries.
                    DSFamiliesArticles.TaulesValorsTarifesRow[] rowsTaulesValors = (from taulavalor in _gestorArticles.DataSet.TaulesValorsTarifes.Cast<DSFamiliesArticles.TaulesValorsTarifesRow>()
                                                                                    where taulavalor.RowState != DataRowState.Deleted
                                                                                      && taulavalor.Id_Fila == rowFila.Id_Fila
                                                                                      && taulavalor.Id_Columna == rowCol.Id_Columna
                                                                                    select taulavalor).ToArray();
                    foreach (DSFamiliesArticles.TaulesValorsTarifesRow rowValor in rowsTaulesValors)
                    {
                        // Skips a value already marked deleted, since calling Delete on it again
                        // would throw.
                        if (rowValor.RowState != DataRowState.Deleted)
                            rowValor.Delete();
                    }
                }
                // Each row is deleted only after all its cells, and the columns only after every
                // row is done.
                rowFila.Delete();
            }
            foreach (DSFamiliesArticles.TaulesColumnesRow rowCol in rowsTaulesColumnes)
                rowCol.Delete();
        }
        #endregion

        #region IDisposable Support
        public void Dispose()
        {
            // Dispose(true) does the cleanup; SuppressFinalize then stops the finalizer from
            // running for this instance.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
