/*
 * Shows the tariff list in a Telerik grid, with search, add, edit, delete, Excel export and close
 * actions. A BackgroundWorker does the slow data work in one of two modes, chosen by the
 * _arguments string: "Loading" refills the shared _gestorTarifes cache, and "Deleting" checks
 * whether _rowTarifes is still referenced and deletes it only if nothing uses it. When the worker
 * finishes, the grid is rebound from _gestorTarifes. Search and the unfiltered rebind both copy
 * the matching non-Cost rows into a fresh DSTarifes and bind the grid to that copy, so the cache
 * itself is never bound directly.
 */
using Sys.CoreGestor.DAL;
using TelleZo.Resources.idiomas;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using Sys.CoreGestor.DAL.Tarifes;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Entitats;
using Telerik.Windows.Controls;
using System.ComponentModel;
using System.Threading;
using System.Collections.Specialized;
using System.Data;
using System.Text.RegularExpressions;

namespace TelleZo.Llistats.Tarifes
{
    /// <summary>
    /// Interaction logic for LlistatTarifes.xaml
    /// </summary>
    public partial class LlistatTarifes : UserControl
    {
        /// <summary>
        /// Shared tariff cache. The worker fills it, and Search and the completion handler read it
        /// to build the grid's rows.
        /// </summary>
        private Sys.CoreGestor.BLL.Tarifes.Tarifa _gestorTarifes = new Sys.CoreGestor.BLL.Tarifes.Tarifa();
        
        /// <summary>
        /// Set by the Loaded event and by btnDelete_Click. btnDelete_Click re-runs the search only
        /// once this is true.
        /// </summary>
        private bool _loaded = false;
        /// <summary>
        /// Assigned by the hosting code and passed to Functions.TancarDocument when the list is
        /// closed.
        /// </summary>
        public RadPaneGroup RadPaneGroup;

        /// <summary>
        /// The row picked for deletion. BtnEliminar_Click sets it before starting the worker in
        /// "Deleting" mode, and DoWork reads it from the worker thread.
        /// </summary>
        private DSTarifes.TarifesRow _rowTarifes;
        
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Worker mode, either "Loading" or "Deleting". It is set on the UI thread just before
        /// RunWorkerAsync and read by both worker handlers.
        /// </summary>
        private String _arguments;
        /// <summary>
        /// Result of the last delete's Save. It is only written when a delete is actually
        /// attempted.
        /// </summary>
        private bool _saved = false;

        public LlistatTarifes()
        {
            // Columns are built before the worker handlers are attached and before the first load
            // starts, so the first bind already has columns whose UniqueName values
            // HasColumnsMatches can look up.
            this.InitializeComponent();
            InicialitzarTarifes();
            this._backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            this._backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
            // Hooked before the first bind, so the Edit and Delete buttons follow the item count
            // from the start.
            this.RadGridTarifes.Items.CollectionChanged += new NotifyCollectionChangedEventHandler(Items_CollectionChanged);
            this.Loaded += new RoutedEventHandler(LlistatTarifes_Loaded);
            // Passing true starts an asynchronous load through RefreshTarifes rather than a
            // search.
            this.InitTarifes(true);
        }
        /// <summary>
        /// Runs on a worker thread, so any UI work here has to go through the Dispatcher. Any other
        /// _arguments value does nothing here.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_arguments == "Loading")
            {
                // Waits one second before filling the cache.
                Thread.Sleep(1000);
                _gestorTarifes.fillAllTarifes();
            }
            else if (_arguments == "Deleting")
            {
                // Every table that can point at a tariff is reloaded in full, each by its own
                // manager, so the reference count below sees current data rather than the shared
                // cache.
                Sys.CoreGestor.BLL.Documents.Venda.PressupostVenda gestorPressostos = new Sys.CoreGestor.BLL.Documents.Venda.PressupostVenda();
                gestorPressostos.fillPressupostos();

                Sys.CoreGestor.BLL.Documents.Venda.AlbaraVenda gestorAlbarans = new Sys.CoreGestor.BLL.Documents.Venda.AlbaraVenda();
                gestorAlbarans.fillAlbarans();

                Sys.CoreGestor.BLL.Documents.Venda.FacturaVenda gestorFactures = new Sys.CoreGestor.BLL.Documents.Venda.FacturaVenda();
                gestorFactures.fillFactures();

                Sys.CoreGestor.BLL.Tarifes.Tarifa gestorTarifes = new Sys.CoreGestor.BLL.Tarifes.Tarifa();
                gestorTarifes.fillAllTarifes();

                Sys.CoreGestor.BLL.Clients.Client gestorClients = new Sys.CoreGestor.BLL.Clients.Client();
                gestorClients.fillAllClients();

                // Adds up the live, non-deleted rows that reference the tariff:
                // PressupostosVendaVista, AlbaransVendaVista, FacturesVendaVista and ClientsVista
                // through Id_Tarifa, and child tariffs through Id_TarifaPare. For example, two
                // invoices plus one child tariff give numDocs = 3, so the tariff is kept and the
                // warning is shown.
                int numDocs = 0;
                numDocs += gestorPressostos.DataSet.PressupostosVendaVista.Cast<DSDocuments.PressupostosVendaVistaRow>()
                .Where(rowPre => rowPre.RowState != DataRowState.Deleted && !rowPre.IsId_TarifaNull() && rowPre.Id_Tarifa == _rowTarifes.Id_Tarifa).Count();

                numDocs += gestorAlbarans.DataSet.AlbaransVendaVista.Cast<DSDocuments.AlbaransVendaVistaRow>()
               .Where(rowAlb => rowAlb.RowState != DataRowState.Deleted && !rowAlb.IsId_TarifaNull() && rowAlb.Id_Tarifa == _rowTarifes.Id_Tarifa).Count();

                numDocs += gestorFactures.DataSet.FacturesVendaVista.Cast<DSDocuments.FacturesVendaVistaRow>()
               .Where(rowFac => rowFac.RowState != DataRowState.Deleted && !rowFac.IsId_TarifaNull() && rowFac.Id_Tarifa == _rowTarifes.Id_Tarifa).Count();

                numDocs += gestorTarifes.DataSet.Tarifes.Cast<DSTarifes.TarifesRow>()
               .Where(rowTar => rowTar.RowState != DataRowState.Deleted && !rowTar.IsId_TarifaPareNull() && rowTar.Id_TarifaPare == _rowTarifes.Id_Tarifa).Count();

                numDocs += gestorClients.DataSet.ClientsVista.Cast<DSEntitats.ClientsVistaRow>()
               .Where(rowCli => rowCli.RowState != DataRowState.Deleted && !rowCli.IsId_TarifaNull() && rowCli.Id_Tarifa == _rowTarifes.Id_Tarifa).Count();

                // A tariff is deleted only when nothing references it and it is not a Cost tariff.
                // Both other cases show the same warning.
                if (numDocs == 0 && !_rowTarifes.Cost)
                {
                    // The delete uses a separate manager loaded with just this one tariff, so the
                    // shared cache is not touched until the save succeeds.
                    Sys.CoreGestor.BLL.Tarifes.Tarifa gestorTarifa = new Sys.CoreGestor.BLL.Tarifes.Tarifa();
                    gestorTarifa.fillTarifa(_rowTarifes.Id_Tarifa);
                    gestorTarifa.FilaTarifa.Delete();
                    this._saved = gestorTarifa.Save();
                    if (_saved)
                    {
                        // After a successful save, the shared cache is refilled, and Search runs
                        // synchronously on the UI thread before RunWorkerCompleted rebinds the
                        // grid again.
                        _gestorTarifes.fillAllTarifes();
                        this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(Search));
                    }
                    else
                    {
                        // BeginInvoke queues the warning on the UI thread without blocking the
                        // worker, so the worker can finish and dispose its managers while the
                        // dialog is open.
                        this.Dispatcher.BeginInvoke(
                        new Action(delegate
                        {
                            TelleZo.Controls.Notificacio notificacio = new Controls.Notificacio(TelleZo.Controls.Notificacio.TipusMissatge.Advertencia,
                                                                   idiomas.mb_llistattarifes_1 + Microsoft.VisualBasic.Constants.vbCrLf +
                                                                    idiomas.mb_atencion, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                            notificacio.ShowDialog();
                            notificacio.Dispose();
                        }), System.Windows.Threading.DispatcherPriority.Normal);
                    }
                    gestorTarifa.Dispose();
                }
                else
                {
                    this.Dispatcher.BeginInvoke(
                    new Action(delegate
                    {
                        TelleZo.Controls.Notificacio notificacio = new Controls.Notificacio(TelleZo.Controls.Notificacio.TipusMissatge.Advertencia,
                                                                      idiomas.mb_llistattarifes_1 + Microsoft.VisualBasic.Constants.vbCrLf + idiomas.mb_atencion,
                                                                                                       idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                        notificacio.ShowDialog();
                        notificacio.Dispose();
                    }), System.Windows.Threading.DispatcherPriority.Normal);
                }
                // The five reference-count managers are disposed on every "Deleting" run, whether
                // or not the tariff was deleted.
                gestorPressostos.Dispose();
                gestorAlbarans.Dispose();
                gestorFactures.Dispose();
                gestorTarifes.Dispose();
                gestorClients.Dispose();
            }
        }
        /// <summary>
        /// Raised after DoWork returns. If DoWork threw, only the exception message is shown. The
        /// grid is rebound after any load, but after a delete only when the save succeeded.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            else if (this._arguments == "Loading" || (_arguments == "Deleting" && _saved))
            {
                // With search text present, the filtered Search is reused. Otherwise every
                // non-deleted, non-Cost row is shown.
                if (txtSearchText.Text.Length > 0)
                    Search();
                else
                {
                    // El datasource del RadGridView l'assignem nosaltres aixi no apareixeran
                    // els items de preus que exiteixen en el dataset (ItemsDePreus) (TarifesForaneData)(CostosForaneData)
                    DSTarifes.TarifesRow[] tarifes = _gestorTarifes.DataSet.Tarifes.Cast<DSTarifes.TarifesRow>()
                                                     .Where(tarifa => tarifa.RowState != DataRowState.Deleted && !tarifa.Cost).ToArray();
                   
                    using (DSTarifes dsTarifes = new DSTarifes())
                    {
                        // Only a subset of rows is merged into a new typed dataset, so constraint
                        // checking is turned off so that rows without their related rows can be
                        // merged.
                        dsTarifes.EnforceConstraints = false;
                        dsTarifes.Merge(tarifes);
                        this.RadGridTarifes.DataContext = dsTarifes;
                        this.RadGridTarifes.ItemsSource = dsTarifes.Tarifes;
                        this.RadGridTarifes.Rebind();
                    }
                }
            }
            // Reached on every completion, including errors, so the busy overlay is always
            // cleared.
            this.busyIndicator.IsBusy = false;
        }
        /// <summary>
        /// True reloads the data in the background. False only filters what is already cached, on
        /// the UI thread.
        /// </summary>
        private void InitTarifes(bool refreshData)
        {
            if(refreshData) this.RefreshTarifes(); 
            else this.Search();
        }
        private void RefreshTarifes()
        {
            // If the worker is already running, the request is dropped and no second load is
            // queued.
            if (!this._backgroundWorker.IsBusy)
            {
                this._arguments = "Loading";
                this.busyIndicator.BusyContent = idiomas.cargando_tarifas;
                this.busyIndicator.IsBusy = true;
                this._backgroundWorker.RunWorkerAsync();
            }
        }
        private void LlistatTarifes_Loaded(object sender, RoutedEventArgs e)
        {
            this._loaded = true;
        }
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Edit and Delete are enabled only while the grid shows at least one row. For example,
            // a search with no matches clears the grid and disables both buttons.
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridTarifes.Items.Count > 0;
        }
        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // The editor is opened with -1 when adding, and with an existing Id_Tarifa when
            // editing.
            TelleZo.Editors.Tarifes.Tarifes tarifa = new TelleZo.Editors.Tarifes.Tarifes(-1);
            // The main window is disabled for the whole time the modal editor is open and
            // re-enabled afterwards, whatever result the editor returns.
            Application.Current.MainWindow.IsEnabled = false;
            tarifa.Owner = Application.Current.MainWindow;
            tarifa.ShowInTaskbar = false;
            tarifa.ShowDialog();
            Application.Current.MainWindow.IsEnabled = true;
            // The list is reloaded only when the editor reports FormResult as true.
            if (tarifa.FormResult) this.RefreshTarifes();
            tarifa = null;
        }
        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            if (this.RadGridTarifes.SelectedItem != null)
            {
                DSTarifes.TarifesRow rowTarifas = (DSTarifes.TarifesRow)this.RadGridTarifes.SelectedItem;
                TelleZo.Editors.Tarifes.Tarifes tarifa = new TelleZo.Editors.Tarifes.Tarifes(rowTarifas.Id_Tarifa);
                Application.Current.MainWindow.IsEnabled = false;
                tarifa.Owner = Application.Current.MainWindow;
                tarifa.ShowInTaskbar = false;
                tarifa.ShowDialog();
                Application.Current.MainWindow.IsEnabled = true;
                if (tarifa.FormResult)
                {
                    // Same background reload as RefreshTarifes, and it is likewise skipped if the
                    // worker is busy.
                    if (!this._backgroundWorker.IsBusy)
                    {
                        this._arguments = "Loading";
                        this.busyIndicator.BusyContent = idiomas.cargando_tarifas;
                        this.busyIndicator.IsBusy = true;
                        this._backgroundWorker.RunWorkerAsync();
                    }
                }
                tarifa = null;
            }
        }
        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (this.RadGridTarifes.SelectedItem != null)
            {
                _rowTarifes = (DSTarifes.TarifesRow)this.RadGridTarifes.SelectedItem;
                // The default tariff can never be deleted from here. The user gets a warning
                // instead.
                if (!_rowTarifes.TarifaPerDefecte)
                {
                    if (MessageBox.Show(idiomas.mb_llistattarifes_2 + _rowTarifes.Nom + "?" + Microsoft.VisualBasic.Constants.vbCrLf + idiomas.mb_el_proceso_no_se_puede_revertir,
                                                                                                       idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    {
                        // If the user confirms while the worker is busy, nothing happens, and
                        // _rowTarifes still holds the chosen row.
                        if (!this._backgroundWorker.IsBusy)
                        {
                            this._arguments = "Deleting";
                            this.busyIndicator.BusyContent = idiomas.eliminando_tarifa;
                            this.busyIndicator.IsBusy = true;
                            this._backgroundWorker.RunWorkerAsync();
                        }
                    }
                }
                else
                {
                    TelleZo.Controls.Notificacio notificacio = new Controls.Notificacio(TelleZo.Controls.Notificacio.TipusMissatge.Advertencia,
                                                                  idiomas.mb_llistattarifes_3 + Microsoft.VisualBasic.Constants.vbCrLf +
                                                                                                idiomas.mb_atencion, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                    notificacio.ShowDialog();
                    notificacio.Dispose();
                }
            }
        }
        private void Search()
        {
            // With an empty cache nothing is changed, so the grid keeps whatever it was showing.
            if (this._gestorTarifes.DataSet.Tarifes.Rows.Count > 0)
            {
                // The filter runs twice: once to count the matches and once to collect them. The
                // regex is rebuilt for every row on each pass.
                int count = _gestorTarifes.DataSet.Tarifes.Cast<DSTarifes.TarifesRow>().Where(row => row.RowState != DataRowState.Deleted && !row.Cost && HasColumnsMatches(row)).Count();
                if (count > 0)
                {
                    DSTarifes.TarifesRow[] tarifes = _gestorTarifes.DataSet.Tarifes.Cast<DSTarifes.TarifesRow>().
                       Where(row => row.RowState != DataRowState.Deleted && !row.Cost && HasColumnsMatches(row)).ToArray<DSTarifes.TarifesRow>();
                    using (DSTarifes dsTarifes = new DSTarifes())
                    {
                        // As in the unfiltered path, this merge runs with constraints disabled.
                        dsTarifes.EnforceConstraints = false;
                        dsTarifes.Merge(tarifes);
                        this.RadGridTarifes.DataContext = dsTarifes;
                        this.RadGridTarifes.ItemsSource = dsTarifes.Tarifes;
                        this.RadGridTarifes.Rebind();
                    }
                }
                else
                {
                    // With no matches, the grid is unbound instead of bound to an empty table.
                    this.RadGridTarifes.DataContext = null;
                    this.RadGridTarifes.ItemsSource = null;
                    this.RadGridTarifes.Rebind();
                }
            }
        }
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the text makes HasColumnsMatches accept every row, so the follow-up search
            // shows the full non-Cost list.
            this.txtSearchText.Text = "";
            if (this._loaded) this.InitTarifes(false);
            _loaded = true;
        }
        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            // Per a que si l'usuasri te una busqueda escollida, exporti tots els resultats
            // de la mateixa independententment dels valors de la pagina actual i de la
            // paginacio entral.
            int bkPageSize = this.radDataPager1.PageSize;
            // Restoring the saved page size afterwards brings back the user's paging once the
            // export is done.
            this.radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(this.RadGridTarifes);
            this.radDataPager1.PageSize = bkPageSize;
        }
        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            Functions.TancarDocument(this.RadPaneGroup, "Tarifes", "Home");
        }
        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // A key is swallowed only when both helper checks reject it.
            if (!TelleZo.Resources.Helpers.IsValidKey(e) && !TelleZo.Resources.Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }
        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Every key release re-filters the cached rows on the UI thread. No reload happens.
            this.InitTarifes(false);
        }
        private void RadGridTarifes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking behaves exactly like Edit, so it does nothing without a selected
            // row.
            this.BtnEditar_Click(sender, e);
        }
        /// <summary>
        /// Builds the columns in code. Each UniqueName equals a DSTarifes column name, which
        /// HasColumnsMatches relies on. The order of the Add calls is the display order.
        /// </summary>
        void InicialitzarTarifes()
        {
            RadGridTarifes.Columns.Clear();
            RadGridTarifes.AutoGenerateColumns = false;

            GridViewDataColumn radGridViewDataColumn1 = new GridViewDataColumn();
            radGridViewDataColumn1.Header = idiomas.id_tarifa;
            radGridViewDataColumn1.UniqueName = "Id_Tarifa";
            radGridViewDataColumn1.SetBinding(TextBox.TextProperty, new Binding("[Id_Tarifa]"));
            radGridViewDataColumn1.IsReadOnly = true;
            radGridViewDataColumn1.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            // Hidden, but HasColumnsMatches still searches it because it loops over every grid
            // column.
            radGridViewDataColumn1.IsVisible = false;

            GridViewDataColumn radGridViewDataColumn2 = new GridViewDataColumn();
            radGridViewDataColumn2.Header = idiomas.Nombre;
            radGridViewDataColumn2.UniqueName = "Nom";
            radGridViewDataColumn2.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            radGridViewDataColumn2.SetBinding(TextBox.TextProperty, new Binding("[Nom]"));
              
            GridViewCheckBoxColumn radGridViewCheckBoxColumn = new GridViewCheckBoxColumn();
            radGridViewCheckBoxColumn.Header = idiomas.tarifa_por_defecto;
            radGridViewCheckBoxColumn.UniqueName = "TarifaPerDefecte";
            radGridViewCheckBoxColumn.Width = new GridViewLength(75, GridViewLengthUnitType.Star);
            radGridViewCheckBoxColumn.SetBinding(CheckBox.IsCheckedProperty, new Binding("[TarifaPerDefecte]"));

            GridViewComboBoxColumn radGridViewComboBoxColumn1 = new GridViewComboBoxColumn();
            radGridViewComboBoxColumn1.Header = idiomas.tarifa_padre;
            radGridViewComboBoxColumn1.UniqueName = "Id_TarifaPare";
            radGridViewComboBoxColumn1.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new Binding("[Id_TarifaPare]"));
            // The parent combo gets its own manager loaded with all tariffs, Cost ones included,
            // so any Id_TarifaPare can be shown by name.
            Sys.CoreGestor.BLL.Tarifes.Tarifa gestorTarifes1 = new Sys.CoreGestor.BLL.Tarifes.Tarifa();
            gestorTarifes1.fillAllTarifes();
            radGridViewComboBoxColumn1.ItemsSource = gestorTarifes1.DataSet.Tarifes;
            radGridViewComboBoxColumn1.DisplayMemberPath = "Nom";
            radGridViewComboBoxColumn1.SelectedValueMemberPath = "Id_Tarifa";

            GridViewDataColumn radGridViewDataColumn3 = new GridViewDataColumn();
            radGridViewDataColumn3.Header = idiomas.incremento__riesgo;
            radGridViewDataColumn3.UniqueName = "IncrementCost";
            radGridViewDataColumn3.Width = new GridViewLength(75, GridViewLengthUnitType.Star);
            radGridViewDataColumn3.SetBinding(TextBox.TextProperty, new Binding("[IncrementCost]"));
            // "{0:p}" shows the stored fraction as a percentage, so 0.15 is displayed as about 15
            // % in the current culture's format.
            radGridViewDataColumn3.DataFormatString = "{0:p}";

            GridViewDataColumn radGridViewDataColumn4 = new GridViewDataColumn();
            radGridViewDataColumn4.Header = idiomas.incremento;
            radGridViewDataColumn4.UniqueName = "IncrementVenta";
            radGridViewDataColumn4.Width = new GridViewLength(75, GridViewLengthUnitType.Star);
            radGridViewDataColumn4.SetBinding(TextBox.TextProperty, new Binding("[IncrementVenta]"));
            radGridViewDataColumn4.DataFormatString = "{0:p}";

            GridViewComboBoxColumn radGridViewComboBoxColumn2 = new GridViewComboBoxColumn();
            radGridViewComboBoxColumn2.Header = idiomas.tipo_incremento;
            radGridViewComboBoxColumn2.UniqueName = "Id_TipoCalculPreu";
            radGridViewComboBoxColumn2.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new Binding("[Id_TipoCalculPreu]"));
            // The increment-type combo maps the stored Id_TipoCalculPreu to the Texto of the
            // matching ValueInt entry.
            radGridViewComboBoxColumn2.ItemsSource = _gestorTarifes.getListTipoCalculPreu();
            radGridViewComboBoxColumn2.DisplayMemberPath = "Texto";
            radGridViewComboBoxColumn2.SelectedValueMemberPath = "ValueInt";
            radGridViewComboBoxColumn2.Width = new GridViewLength(100, GridViewLengthUnitType.Star);

            this.RadGridTarifes.Columns.Add(radGridViewDataColumn1);
            this.RadGridTarifes.Columns.Add(radGridViewDataColumn2);
            this.RadGridTarifes.Columns.Add(radGridViewCheckBoxColumn);
            this.RadGridTarifes.Columns.Add(radGridViewComboBoxColumn1);
            this.RadGridTarifes.Columns.Add(radGridViewDataColumn3);
            this.RadGridTarifes.Columns.Add(radGridViewDataColumn4);
            this.RadGridTarifes.Columns.Add(radGridViewComboBoxColumn2);
        }
        /// <summary>
        /// Returns true for blank or whitespace-only search text. Otherwise it returns true as soon
        /// as any grid column's value in this row matches. For example, " abc " becomes "ABC" and
        /// matches a Nom of "Tarifa abc" once that is upper-cased.
        /// </summary>
        private bool HasColumnsMatches(DataRow row)
        {
            bool found = false;
            if (txtSearchText.Text.Trim().Length == 0) return true;

            // The search text is used as a regular expression, so characters such as dots or
            // brackets act as pattern syntax rather than literal text. Text that is not a valid
            // pattern, such as an unbalanced bracket, is matched literally instead. Both sides are
            // upper-cased, so matching ignores case without needing RegexOptions.
            Regex regex = Functions.SearchRegex(txtSearchText.Text.Trim().ToUpper());
            foreach (var column in this.RadGridTarifes.Columns)
            {
                // Columns without a UniqueName, or whose name is not in the row's table, are
                // skipped instead of throwing on lookup.
                if (column.UniqueName != null && column.UniqueName.Length > 0)
                {
                    if (row.Table.Columns.Contains(column.UniqueName))
                    {
                        // Combo columns are matched on the stored value rather than the displayed
                        // text. Searching by a parent tariff's name will therefore not find its
                        // children; only the raw Id_TarifaPare or Id_TipoCalculPreu value is
                        // compared.
                        if (regex.IsMatch(row[column.UniqueName].ToString().ToUpper()))
                        {
                            found = true;
                            break;
                        }
                    }
                }
            }

            // Stays false only when no column matched.
            return found;
        }
    }
}
