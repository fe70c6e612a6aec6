/*
 * A WPF user control that lists series in a Telerik grid, filters them in memory by a search box,
 * and opens a modal editor to add or edit a series. Slow work runs on a single BackgroundWorker
 * whose mode is picked by the _arguments string: "Loading" fills _gestorSeries with every series,
 * and "Deleting" removes _rowSeries only if none of four lookups keyed by its Id_Serie reports
 * Loaded. The caller must set _arguments, and for deletes _rowSeries, before RunWorkerAsync, and
 * each start is skipped while the worker is busy. RunWorkerCompleted then rebuilds the grid
 * through Search, which keeps the rows whose grid columns match the search text.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using TelleZo.Controls;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Documents.Venda;
using Idiomas = TelleZo.Resources.idiomas.idiomas;
using Serie = Sys.CoreGestor.BLL.Series.Serie;
using DSSeries = Sys.CoreGestor.DAL.Series.DSSeries;
using SerieEditor = TelleZo.Editors.Series.Series;

namespace TelleZo.Llistats.Series
{
    public partial class LlistatSeries : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Handed to Functions.TancarDocument when the user closes the list.
        /// </summary>
        public RadPaneGroup RadPaneGroup;
        /// <summary>
        /// Row picked for edit or delete; it is set on the UI thread before the worker starts and
        /// read by the "Deleting" branch on the worker thread.
        /// </summary>
        private DSSeries.SeriesRow _rowSeries;
        /// <summary>
        /// Mode of the current worker run, "Loading" or "Deleting"; DoWork and RunWorkerCompleted
        /// both branch on it.
        /// </summary>
        private string _arguments;
        /// <summary>
        /// Holds the full series data set; Search filters a copy of it, so the grid never binds
        /// this data set directly.
        /// </summary>
        private Serie _gestorSeries = new Serie();
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Result of the last delete save, read by RunWorkerCompleted to decide whether to refresh
        /// the grid.
        /// </summary>
        private bool _saved = false;

        public LlistatSeries()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(LlistatSeries_Loaded);
            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
            RadGridSeries.Items.CollectionChanged += new NotifyCollectionChangedEventHandler(Items_CollectionChanged);
            // Columns must exist before any Search, because HasColumnsMatches walks the grid
            // columns to know which fields to test.
            InicialitzarSeries();
            // Starts a load at once; the Loaded handler calls RefreshSeries again, which does
            // nothing while this load is still running.
            InitSeries(true);
        }

        /// <summary>
        /// true reloads from the data source on the worker; false only re-filters the rows already
        /// loaded.
        /// </summary>
        private void InitSeries(bool refreshData)
        {
            if (refreshData)
                RefreshSeries();
            else
                Search();
        }

        private void RefreshSeries()
        {
            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Loading";
                busyIndicator.BusyContent = Idiomas.cargando_series;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }

        private void LlistatSeries_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshSeries();
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Edit and delete are enabled only while the grid shows at least one row, so clearing
            // the grid disables them.
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridSeries.Items.Count > 0;
        }

        /// <summary>
        /// Runs on a worker thread, so it touches no controls; the warning notices are queued to
        /// the UI thread through the Dispatcher.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_arguments == "Loading")
            {
                System.Threading.Thread.Sleep(1000);
                _gestorSeries.fillAllSeries();
            }
            else if (_arguments == "Deleting")
            {
                Article articles = new Article();
                articles.fillArticlesProveidorsSeries(_rowSeries.Id_Serie);
                AlbaraVenda albarans = new AlbaraVenda();
                albarans.fillAlbaransLiniesBySerie(_rowSeries.Id_Serie);
                FacturaVenda factures = new FacturaVenda();
                factures.fillFacturesLiniesBySerie(_rowSeries.Id_Serie);
                PressupostVenda pressupostos = new PressupostVenda();
                pressupostos.fillPressupostosLiniesBySerie(_rowSeries.Id_Serie);

                // Deletes only when none of the four lookups reports Loaded; otherwise nothing is
                // deleted and a warning is shown.
                if (!articles.Loaded && !albarans.Loaded && !factures.Loaded && !pressupostos.Loaded)
                {
                    Serie serie = new Serie();
                    serie.fillSerie(_rowSeries.Id_Serie);
                    // The row is marked deleted and then saved; on success the full list is
                    // reloaded here on the worker, so the completion handler only needs to
                    // re-filter.
                    serie.FilaSerie.Delete();
                    _saved = serie.Save();
                    if (_saved)
                    {
                        _gestorSeries.fillAllSeries();
                    }
                    else
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Notificacio notificacio = new Notificacio(Notificacio.TipusMissatge.Advertencia, Idiomas.mb_llistatseries_1, Idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                            notificacio.ShowDialog();
                            notificacio.Dispose();
                        }), DispatcherPriority.Normal);
                    }
                    serie.Dispose();
                }
                else
                {
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Notificacio notificacio = new Notificacio(Notificacio.TipusMissatge.Advertencia, Idiomas.mb_llistatseries_2, Idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                        notificacio.ShowDialog();
                        notificacio.Dispose();
                    }), DispatcherPriority.Normal);
                }

                articles.Dispose();
                albarans.Dispose();
                factures.Dispose();
                pressupostos.Dispose();
            }
        }

        /// <summary>
        /// Runs on the UI thread when the worker ends; an exception thrown in DoWork arrives here
        /// as e.Error and is shown as a message.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            else if (_arguments == "Loading" || (_arguments == "Deleting" && _saved))
            {
                // Loads the series here if the worker left them unloaded, so Search has data to
                // filter.
                if (!_gestorSeries.Loaded)
                    _gestorSeries.fillAllSeries();
                Search();
            }
            // The busy indicator is cleared in every case, including errors and failed deletes.
            busyIndicator.IsBusy = false;
        }

        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // -1 opens the editor for a new series; FormResult true afterwards starts a reload so
            // the new row appears.
            SerieEditor editor = new SerieEditor(-1);
            // The main window stays disabled while the modal editor is open and is enabled again
            // once it closes.
            Application.Current.MainWindow.IsEnabled = false;
            editor.Owner = Application.Current.MainWindow;
            editor.ShowInTaskbar = false;
            editor.ShowDialog();
            Application.Current.MainWindow.IsEnabled = true;
            if (editor.FormResult)
            {
                if (!_backgroundWorker.IsBusy)
                {
                    _arguments = "Loading";
                    busyIndicator.BusyContent = Idiomas.cargando_series;
                    busyIndicator.IsBusy = true;
                    _backgroundWorker.RunWorkerAsync();
                }
            }
            editor = null;
        }

        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing with no selection; the double-click handler relies on this as well.
            if (RadGridSeries.SelectedItem != null)
            {
                _rowSeries = (DSSeries.SeriesRow)RadGridSeries.SelectedItem;
                SerieEditor editor = new SerieEditor(_rowSeries.Id_Serie);
                Application.Current.MainWindow.IsEnabled = false;
                editor.Owner = Application.Current.MainWindow;
                editor.ShowInTaskbar = false;
                editor.ShowDialog();
                Application.Current.MainWindow.IsEnabled = true;
                if (editor.FormResult)
                {
                    if (!_backgroundWorker.IsBusy)
                    {
                        _arguments = "Loading";
                        busyIndicator.BusyContent = Idiomas.cargando_series;
                        busyIndicator.IsBusy = true;
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
                editor = null;
            }
        }

        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridSeries.SelectedItem != null)
            {
                _rowSeries = (DSSeries.SeriesRow)RadGridSeries.SelectedItem;
                // The prompt names the series by its Nom field.
                string message = Idiomas.mb_llistatseries_3 + _rowSeries.Nom + "?" + "\r\n" + Idiomas.mb_el_proceso_no_se_puede_revertir;
                if (MessageBox.Show(message, Idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    // If the worker is busy the confirmed delete is dropped without notice.
                    if (!_backgroundWorker.IsBusy)
                    {
                        _arguments = "Deleting";
                        busyIndicator.BusyContent = Idiomas.eliminando_serie;
                        busyIndicator.IsBusy = true;
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        private void RadGridSeries_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BtnEditar_Click(sender, e);
        }

        /// <summary>
        /// Binds the grid to a new DSSeries that holds only the matching rows, so filtering never
        /// changes the loaded data.
        /// </summary>
        private void Search()
        {
            DSSeries dataSet = _gestorSeries.DataSet;
            // With no rows loaded the grid is cleared.
            if (dataSet.Series.Rows.Count > 0)
            {
                // Rows marked deleted are skipped first, and the && stops before HasColumnsMatches
                // reads their fields, which a deleted DataRow does not allow.
                int count = dataSet.Series.Cast<DSSeries.SeriesRow>()
                    .Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row))
                    .Count();
                // With no matching rows the grid is emptied rather than bound to an empty data
                // set.
                if (count > 0)
                {
                    DSSeries.SeriesRow[] rows = dataSet.Series.Cast<DSSeries.SeriesRow>()
                        .Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row))
                        .ToArray();
                    DSSeries filtered = new DSSeries();
                    filtered.Merge(rows);
                    RadGridSeries.DataContext = filtered;
                    RadGridSeries.ItemsSource = filtered.Series;
                    RadGridSeries.Rebind();
                }
                else
                {
                    RadGridSeries.DataContext = null;
                    RadGridSeries.ItemsSource = null;
                    RadGridSeries.Rebind();
                }
            }
            else
            {
                RadGridSeries.DataContext = null;
                RadGridSeries.ItemsSource = null;
                RadGridSeries.Rebind();
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the text makes HasColumnsMatches accept every row, so all loaded series are
            // shown again without a reload.
            txtSearchText.Text = "";
            InitSeries(false);
        }

        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            // PageSize is set to 0 for the export and then put back, so the export is not limited
            // to the page on screen.
            int pageSize = radDataPager1.PageSize;
            radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(RadGridSeries);
            radDataPager1.PageSize = pageSize;
        }

        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            Functions.TancarDocument(RadPaneGroup, "Series", "Home");
        }

        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys that neither helper accepts are marked handled, so they never reach the search
            // box.
            if (!TelleZo.Resources.Helpers.IsValidKey(e) && !TelleZo.Resources.Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }

        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Re-filters on each key release using the data already loaded.
            InitSeries(false);
        }

        /// <summary>
        /// Each UniqueName equals a column name of the Series table; HasColumnsMatches uses it to
        /// find the field to test, and each binding reads that field by name.
        /// </summary>
        private void InicialitzarSeries()
        {
            RadGridSeries.Columns.Clear();
            RadGridSeries.AutoGenerateColumns = false;

            GridViewDataColumn columnId = new GridViewDataColumn();
            columnId.Header = Idiomas.id_serie;
            columnId.UniqueName = "Id_Serie";
            columnId.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding("[Id_Serie]"));
            columnId.IsReadOnly = true;
            columnId.Width = new GridViewLength(100d, GridViewLengthUnitType.Star);
            // The Id column is hidden but stays in the column list, so the search still matches
            // against Id_Serie.
            columnId.IsVisible = false;

            GridViewDataColumn columnNom = new GridViewDataColumn();
            columnNom.Header = Idiomas.Nombre;
            columnNom.UniqueName = "Nom";
            columnNom.Width = new GridViewLength(100d, GridViewLengthUnitType.Star);
            columnNom.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding("[Nom]"));

            GridViewDataColumn columnDescripcio = new GridViewDataColumn();
            columnDescripcio.Header = Idiomas.descripcion;
            columnDescripcio.UniqueName = "Descripcio";
            // Star widths are relative, so each description column gets twice the share of Nom.
            columnDescripcio.Width = new GridViewLength(200d, GridViewLengthUnitType.Star);
            columnDescripcio.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding("[Descripcio]"));

            GridViewDataColumn columnDescripcioPressupost = new GridViewDataColumn();
            columnDescripcioPressupost.Header = Idiomas.descripcion_presupuesto;
            columnDescripcioPressupost.UniqueName = "DescripcioPressupost";
            columnDescripcioPressupost.Width = new GridViewLength(200d, GridViewLengthUnitType.Star);
            columnDescripcioPressupost.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding("[DescripcioPressupost]"));

            RadGridSeries.Columns.Add(columnId);
            RadGridSeries.Columns.Add(columnNom);
            RadGridSeries.Columns.Add(columnDescripcio);
            RadGridSeries.Columns.Add(columnDescripcioPressupost);
        }

        /// <summary>
        /// Returns true when any grid column with a UniqueName that is also a column of the row's
        /// table matches the search text; blank or all-space text accepts every row.
        /// </summary>
        private bool HasColumnsMatches(DataRow row)
        {
            bool matches = false;
            if (txtSearchText.Text.Trim().Length == 0)
            {
                return true;
            }
            else
            {
                // The text is used as a regular expression, or as a literal when it is not a
                // valid pattern; both sides are upper-cased so matching ignores case, e.g. "fac"
                // finds "FACTURA".
                Regex regex = Functions.SearchRegex(txtSearchText.Text.Trim().ToUpper());
                foreach (GridViewColumn column in RadGridSeries.Columns)
                {
                    if (column.UniqueName != null && column.UniqueName.Length > 0)
                    {
                        if (row.Table.Columns.Contains(column.UniqueName))
                        {
                            // A DBNull field gives an empty string here; for example, the text "
                            // 12 " is trimmed to "12" and matches a row whose Id_Serie is 112.
                            if (regex.IsMatch(row[column.UniqueName].ToString().ToUpper()))
                            {
                                matches = true;
                                // The first matching column is enough, so the loop stops there.
                                break;
                            }
                        }
                    }
                }
                return matches;
            }
        }
    }
}
