/*
 * A WPF user control that shows colour groups in a Telerik grid and lets the user add, edit,
 * delete, search and export them. One BackgroundWorker does two jobs, chosen by the _arguments
 * field ("Loading" or "Deleting"), which is set on the UI thread just before RunWorkerAsync.
 * DoWork refills the shared _gestorGrupColors dataset on the worker thread. RunWorkerCompleted
 * then rebuilds the grid through RefreshGrupColors. After a load, the grid is bound to a fresh
 * copy of the non-deleted rows, not to the loaded table, so search filtering never alters the
 * loaded data. Each launch is skipped while the worker is already busy.
 */
using TelleZo.Resources;
using TelleZo.Resources.idiomas;
using Sys.CoreGestor.BLL.GrupColors;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Entitats;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace TelleZo.Llistats.Colors
{
    /// <summary>
    /// Interaction logic for LlistatGrupColors.xaml
    /// </summary>
    public partial class LlistatGrupColors : UserControl
    {
        #region Variables

        /// <summary>
        /// Not assigned in this class; BtSortir_Click passes it to Functions.TancarDocument to
        /// close the pane.
        /// </summary>
        public RadPaneGroup RadPaneGroup;
        /// <summary>
        /// Filled on the worker thread in DoWork and read on the UI thread by RefreshGrupColors and
        /// Search once the worker has completed.
        /// </summary>
        GrupColors _gestorGrupColors = new GrupColors();
        /// <summary>
        /// Written by a delete in DoWork and read in RunWorkerCompleted to decide whether the grid
        /// is refreshed.
        /// </summary>
        bool _saved = false;
        BackgroundWorker _backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Set by BtnEliminar_Click before the worker starts; DoWork reads its Id_GrupColors to
        /// find the group to delete.
        /// </summary>
        DSGrupColors.GrupColorsRow _rowGrupColors;
        /// <summary>
        /// Job selector shared between the UI thread and DoWork; it must be set before
        /// RunWorkerAsync, and RunWorkerCompleted reads it again.
        /// </summary>
        string _arguments;

        #endregion


        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="LlistatGrupColors"/> class.
        /// </summary>
        public LlistatGrupColors()
        {
            InitializeComponent();
            // Columns are built before ItemsSource is set, because AutoGenerateColumns is turned
            // off there and only those two columns show.
            InicialitzarGrupColors();
            RadGridGrupColors.DataContext = _gestorGrupColors;
            // This first binding is to the live table; the Loaded handler removes it before the
            // worker fills that table.
            RadGridGrupColors.ItemsSource = _gestorGrupColors.DataSet.GrupColors;

            // Crear back workers
            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);

            // Keeps the Edit and Delete buttons in step with how many rows the grid shows.
            RadGridGrupColors.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);
            // The first load is deferred to Loaded, which WPF can raise again whenever the control
            // re-enters the visual tree, so it reloads each time.
            Loaded += LlistatGrupColors_Loaded;            
        }
        #endregion

        #region Events BackWorker
        /// <summary>
        /// Backgrounds the worker_ do work.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs"/> instance containing the event data.</param>
        void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_arguments == "Loading")
            {
                Thread.Sleep(1000);
                // Runs on the worker thread; the grid is then bound either to nothing or to a
                // copied table, never to the one being filled.
                _gestorGrupColors.fillAllGrupColors();
            }
            else if (_arguments == "Deleting")
            { 
                // A temporary supplier gestor is filled with the links to this group, only to
                // count them.
                Proveidor _gestorProveidor = new Proveidor();
                _gestorProveidor.fillGrupColors(_rowGrupColors.Id_GrupColors);
                // Counts the non-deleted ProveidorsGrupsColors rows that point at this group; any
                // such row blocks the delete.
                int count = (from rowColor in _gestorProveidor.DataSet.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>()
                             where rowColor.RowState != System.Data.DataRowState.Deleted && (rowColor.Id_GrupColors == _rowGrupColors.Id_GrupColors)
                             select rowColor).Count();
                if (count == 0)
                {
                    // A separate GrupColors gestor is filled for this one Id, marks its
                    // FilaGrupColors row deleted and saves it; the shared _gestorGrupColors is
                    // only reloaded after a successful save.
                    GrupColors _gestorEsborrar = new GrupColors();
                    _gestorEsborrar.fillGrupColors(_rowGrupColors.Id_GrupColors);
                    _gestorEsborrar.FilaGrupColors.Delete();
                    _saved = _gestorEsborrar.Save();
                    if (_saved)
                    {
                        _gestorGrupColors.fillAllGrupColors();
                    }
                    else
                    {
                        // The warning is a window, so it is sent to the UI thread through the
                        // Dispatcher; BeginInvoke does not wait for it to close.
                        Dispatcher.BeginInvoke(new Action(delegate
                        {
                            Controls.Notificacio _missatge = new Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia, idiomas.mb_llistatgrupcolors_1, idiomas.mb_llistatcolors_4, Application.Current.MainWindow, "");
                            _missatge.ShowDialog();
                            _missatge.Dispose();
                        }));
                    }
                    _gestorEsborrar.Dispose();
                }
                else
                {
                    // Shown when the group is still linked to a supplier; nothing is deleted or
                    // saved in this case.
                    Dispatcher.BeginInvoke(new Action(delegate
                    {
                        Controls.Notificacio _missatge = new Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia, idiomas.mb_llistatgrupcolors_2, idiomas.mb_llistatcolors_4, Application.Current.MainWindow, "");
                        _missatge.ShowDialog();
                        _missatge.Dispose();
                    }));
                }
                _gestorProveidor.Dispose();
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork ends; an exception thrown in DoWork arrives here as
        /// e.Error and is shown instead of refreshing.
        /// </summary>
        void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            else if (_arguments == "Loading" || (_arguments == "Deleting" && _saved))
            { 
                // Refreshes after a load, or after a delete only when _saved is true.
                RefreshGrupColors();
            }
            // The busy indicator is cleared on every path, including errors.
            busyIndicator.IsBusy = false;
        }
        #endregion

        #region Events

        void LlistatGrupColors_Loaded(object sender, RoutedEventArgs e)
        {
            //Executem worker
            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Loading";
                busyIndicator.BusyContent = idiomas.cargando_grupo_de_colores;
                busyIndicator.IsBusy = true;
                // Unbinds the live table so the grid does not track the table while the worker
                // thread fills it.
                if (RadGridGrupColors.ItemsSource == _gestorGrupColors.DataSet.GrupColors)
                    RadGridGrupColors.ItemsSource = null;
                _backgroundWorker.RunWorkerAsync();
            }
        }

        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Both buttons are enabled only while the grid holds at least one row; for example, a
            // search with no hits disables them.
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridGrupColors.Items.Count > 0;
        }

        #endregion

        #region Botons
        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // Opens the editor with id -1; while it is modal, the main window is disabled and
            // re-enabled afterwards.
            Editors.Colors.GrupColors _newGrupColors = new Editors.Colors.GrupColors(-1);
            Application.Current.MainWindow.IsEnabled = false;
            _newGrupColors.Owner = Application.Current.MainWindow;

            _newGrupColors.ShowInTaskbar = false;
            _newGrupColors.ShowDialog();
            Application.Current.MainWindow.IsEnabled = true;
            // A true FormResult triggers a reload, but only if the worker is idle; otherwise the
            // grid keeps its old rows.
            if (_newGrupColors.FormResult)
            {
                //Executem worker
                if (!_backgroundWorker.IsBusy)
                {
                    _arguments = "Loading";
                    busyIndicator.BusyContent = idiomas.cargando_grupo_de_colores;
                    busyIndicator.IsBusy = true;
                    _backgroundWorker.RunWorkerAsync();
                }
            }
            _newGrupColors.Dispose();
        }

        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridGrupColors.SelectedItem != null)
            {
                DSGrupColors.GrupColorsRow _rowGrupColor = (DSGrupColors.GrupColorsRow)RadGridGrupColors.SelectedItem;
                // This local hides the _gestorGrupColors field; here it is the editor window for
                // the selected row's Id, not the dataset holder.
                Editors.Colors.GrupColors _gestorGrupColors = new Editors.Colors.GrupColors(_rowGrupColor.Id_GrupColors);

                Application.Current.MainWindow.IsEnabled = false;
                _gestorGrupColors.Owner = Application.Current.MainWindow;

                _gestorGrupColors.ShowInTaskbar = false;
                _gestorGrupColors.ShowDialog();
                Application.Current.MainWindow.IsEnabled = true;
                if (_gestorGrupColors.FormResult)
                {
                    //Executem worker
                    if (!_backgroundWorker.IsBusy)
                    {
                        _arguments = "Loading";
                        busyIndicator.BusyContent = idiomas.cargando_grupo_de_colores;
                        busyIndicator.IsBusy = true;
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
                _gestorGrupColors.Dispose();
            }
        }

        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridGrupColors.SelectedItem != null)
            {
                // Stored in a field because DoWork needs the row on the worker thread.
                _rowGrupColors = (DSGrupColors.GrupColorsRow)RadGridGrupColors.SelectedItem;
                // Asks for confirmation, naming the group, with the second text on a new line
                // after a CR LF pair.
                if (MessageBox.Show(idiomas.mb_llistatgrupcolors_3 + _rowGrupColors.Nom + "?" + Strings.Chr(13) + Strings.Chr(10) + idiomas.mb_el_proceso_no_se_puede_revertir, idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    //Esborrem GrupColors si no esta associat a cap proveidor
                    //Executem worker
                    if (!_backgroundWorker.IsBusy)
                    {
                        // If the worker is busy, the confirmed delete is silently skipped.
                        _arguments = "Deleting";
                        busyIndicator.BusyContent = idiomas.cargando_grupo_de_colores;
                        busyIndicator.IsBusy = true;
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        private void RadGridGrupColors_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click behaves exactly like the Edit button, acting on the selected row.
            BtnEditar_Click(sender, e);
        }
        #endregion

        #region Search
        /// <summary>
        /// Filters the loaded rows by the search text and binds a copy holding only the matches; an
        /// empty loaded table leaves the grid as it is.
        /// </summary>
        private void Search()
        {
            if (_gestorGrupColors.DataSet.GrupColors.Rows.Count > 0)
            {
                // The first query only counts matches, and the second repeats it to collect them,
                // so HasColumnsMatches runs twice per row when there are hits.
                int result = (from row in _gestorGrupColors.DataSet.GrupColors.Cast<DSGrupColors.GrupColorsRow>()
                              where row.RowState != System.Data.DataRowState.Deleted && HasColumnsMatches(row)
                              select row).Count();
                if (result > 0)
                {
                    DSGrupColors.GrupColorsRow[] searchResult = (from row in _gestorGrupColors.DataSet.GrupColors.Cast<DSGrupColors.GrupColorsRow>()
                                                                 where row.RowState != System.Data.DataRowState.Deleted && HasColumnsMatches(row)
                                                                 select row).ToArray();

                    using (DSGrupColors _dsGrupColors = new DSGrupColors())
                    {
                        // Merge copies the matched rows into a fresh dataset, so the loaded table
                        // stays whole for later searches.
                        _dsGrupColors.Merge(searchResult);
                        RadGridGrupColors.DataContext = _dsGrupColors;
                        RadGridGrupColors.ItemsSource = _dsGrupColors.GrupColors;
                        RadGridGrupColors.Rebind();
                    }
                }
                else
                {
                    // With no matches the grid is unbound and shows nothing.
                    RadGridGrupColors.DataContext = null;
                    RadGridGrupColors.ItemsSource = null;
                    RadGridGrupColors.Rebind();
                }
            }
        }

        /// <summary>
        /// Clears the search box and reloads every group from the store; with the text empty,
        /// RefreshGrupColors then binds all non-deleted rows.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            txtSearchText.Text = "";
            //Executem worker
            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Loading";
                busyIndicator.BusyContent = idiomas.cargando_grupo_de_colores;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }
        #endregion

        #region Exportar
        /// <summary>
        /// Handles the Click event of the BtnExportar control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            int _size = radDataPager1.PageSize;
            // Setting PageSize to 0 lifts paging so that the export gets every row rather than
            // only the current page; the earlier size is restored afterwards.
            radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(RadGridGrupColors);
            radDataPager1.PageSize = _size;
        }
        #endregion

        #region Sortir

        /// <summary>
        /// Handles the Click event of the BtSortir control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            // Closes this pane by passing the pane group, the name "LlistatGrupColors" and "Home"
            // to Functions.TancarDocument.
            Functions.TancarDocument(RadPaneGroup, "LlistatGrupColors", "Home");
        }
        #endregion

        #region KeysEvents
        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // A key is blocked unless Helpers accepts it as either a valid key or a valid letter
            // key.
            if (!Helpers.IsValidKey(e) && (!Helpers.IsValidLetterKey(e)))
                e.Handled = true;
        }

        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Searching on every key release rebuilds the filter from the full loaded table each
            // time.
            Search();
        }
        #endregion

        #region Methods
        private void RefreshGrupColors()
        {
            // A non-empty search box makes each reload apply the current filter again instead of
            // showing all rows.
            if (txtSearchText.Text.Length > 0)
                Search();
            else
            {
                DSGrupColors.GrupColorsRow[] searchResult = (from grupcolor in _gestorGrupColors.DataSet.GrupColors.Cast<DSGrupColors.GrupColorsRow>()
                                                             where (grupcolor.RowState != System.Data.DataRowState.Deleted)
                                                             select grupcolor).ToArray();
                using (DSGrupColors _dsGrupColors = new DSGrupColors())
                {
                    _dsGrupColors.Merge(searchResult);
                    RadGridGrupColors.DataContext = _dsGrupColors;
                    RadGridGrupColors.ItemsSource = _dsGrupColors.GrupColors;
                    RadGridGrupColors.Rebind();
                }
            }
        }
        private void InicialitzarGrupColors()
        {
            // Clearing the columns and turning off auto-generation leaves the grid with only the
            // two columns added below.
            RadGridGrupColors.Columns.Clear();
            RadGridGrupColors.AutoGenerateColumns = false;

            GridViewDataColumn _dataColumnidGrupColors = new GridViewDataColumn();
            _dataColumnidGrupColors.Header = idiomas.id_grupcolors;
            // UniqueName must equal the DataTable column name, because HasColumnsMatches uses it
            // to read the row's value.
            _dataColumnidGrupColors.UniqueName = "Id_GrupColors";
            _dataColumnidGrupColors.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Id_GrupColors]"));
            _dataColumnidGrupColors.IsReadOnly = true;
            _dataColumnidGrupColors.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            // Hidden columns are still searched: the text "12" matches a group whose Id_GrupColors
            // is 12 even though that column is not shown.
            _dataColumnidGrupColors.IsVisible = false;

            GridViewDataColumn _dataColumnNomGrupColors = new GridViewDataColumn();
            _dataColumnNomGrupColors.Header = idiomas.Nombre;
            _dataColumnNomGrupColors.UniqueName = "Nom";
            _dataColumnNomGrupColors.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            _dataColumnNomGrupColors.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Nom]"));
          
            RadGridGrupColors.Columns.Add(_dataColumnidGrupColors);
            RadGridGrupColors.Columns.Add(_dataColumnNomGrupColors);
           
        }

        private bool HasColumnsMatches(System.Data.DataRow row)
        {
            bool result = false;
            // Blank or whitespace-only text matches every row.
            if (txtSearchText.Text.Trim().Length == 0)
                return true;
            else
            {
                // The search text is used as a regular expression, matched without regard to
                // case: "ver" matches a Nom of "Verd".
                Regex r;
                try
                {
                    r = new Regex(txtSearchText.Text.Trim(), RegexOptions.IgnoreCase);
                }
                catch (ArgumentException)
                {
                    // Any ArgumentException from the Regex constructor makes every row fail to
                    // match, so typing "(" alone empties the grid.
                    return false;
                }
                foreach (Telerik.Windows.Controls.GridViewColumn dataColumn in RadGridGrupColors.Columns)
                {
                    // Columns without a UniqueName, or whose name is not a table column, are
                    // skipped.
                    if (dataColumn.UniqueName != null && dataColumn.UniqueName.Length > 0)
                    {
                        if (row.Table.Columns.Contains(dataColumn.UniqueName))
                        {
                            // The value is upper-cased before matching, which the IgnoreCase
                            // option makes harmless: "Verd" becomes "VERD" and still matches.
                            if (r.IsMatch(row[dataColumn.UniqueName].ToString().ToUpper()))
                            {
                                result = true;
                                // One matching column is enough, so the loop stops at the first
                                // hit.
                                break;
                            }
                        }
                    }
                }
                return result;
            }
        }
        #endregion
    }
}
