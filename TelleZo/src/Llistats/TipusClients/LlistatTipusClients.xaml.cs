/*
 * Lists client types in a Telerik grid, filtered by the search box, and lets the user add, edit,
 * delete, export and close the list. The shared TipusClient instance holds the cached data set;
 * InitTipusClients reloads it, then Search copies the rows that pass HasColumnsMatches into a new
 * data set bound to the grid. Add, edit and delete open modal editors or confirmations and reload
 * only when the change succeeded. Grid item changes toggle the edit and delete buttons.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Linq;
using Sys.CoreGestor.DAL.TipusClients;
using System.Data;
using System;
using System.Collections.Specialized;
using System.Text.RegularExpressions;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls;
using Sys.CoreGestor.BLL.TipusClients;

namespace TelleZo.Llistats.TipusClients
{
    /// <summary>
    /// Lógica de interacción para LlistatTipusClients.xaml
    /// </summary>
    public partial class LlistatTipusClients : UserControl
    {
        /// <summary>
        /// Pane group that hosts this list; BtSortir_Click passes it on when closing the document.
        /// </summary>
        public RadPaneGroup RadPaneGroup;
        /// <summary>
        /// Cached client-type data that Search filters; every reload refills it through
        /// fillAllTipusClient.
        /// </summary>
        private TipusClient _gestorTipusClients = new TipusClient();
        /// <summary>
        /// Set once the control has loaded, so btnDelete_Click reloads data only after the view is
        /// live.
        /// </summary>
        private bool _loaded = false;

        #region Constructores
        public LlistatTipusClients()
        {
            // Columns are built before the first load because HasColumnsMatches searches only the
            // grid columns that exist.
            InitializeComponent();
            //Inicializamos las columnas del grid
            InicialitzarSeries();
            //Cargamos datos
            InitTipusClients(true);
            // Subscribed after the first load, so the initial binding does not raise this handler.
            RadGridTipusClients.Items.CollectionChanged += Items_CollectionChanged;
            this.Loaded += LlistatTipusClients_Loaded;
        }
        #endregion

        #region Inicializaciones
        /// <summary>
        /// With refreshData false the cached rows are only filtered again; with true they are
        /// reloaded first.
        /// </summary>
        private void InitTipusClients(bool refreshData)
        {
            if (refreshData) _gestorTipusClients.fillAllTipusClient();
            Search();
        }
        #endregion

        #region Gestion Eventos
        private void LlistatTipusClients_Loaded(object sender, RoutedEventArgs e)
        {
            _loaded = true;
        }

        //Cada vez que cambien los datos del grid, activa o desactiva los botones de editar y eliminar
        void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Both buttons act on a selected row, so they stay disabled while the grid is empty.
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridTipusClients.Items.Count > 0;
        }
        #endregion

        #region Botones
        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // Id -1 opens the editor for a new record.
            TelleZo.Editors.TipusClients.TipusClients afegirTipusClients = new TelleZo.Editors.TipusClients.TipusClients(-1);
            // The main window is disabled while the modal editor is open and enabled again once
            // ShowDialog returns.
            Application.Current.MainWindow.IsEnabled = false;
            afegirTipusClients.Owner = Application.Current.MainWindow;
            afegirTipusClients.ShowInTaskbar = false;
            afegirTipusClients.ShowDialog();
            Application.Current.MainWindow.IsEnabled = true;

            // FormResult is true only when the editor saved, so a cancelled dialog skips the
            // reload.
            if (afegirTipusClients.FormResult)
                InitTipusClients(true);

            afegirTipusClients = null;
        }

        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens without a selection, which also covers a double click on an empty
            // grid.
            if (RadGridTipusClients.SelectedItem != null)
            {

                // Grid items are the typed rows of the bound data set, so the selected item casts
                // straight to a TipusClientsRow.
                DSTipusClients.TipusClientsRow registrSeleccionat = (DSTipusClients.TipusClientsRow)RadGridTipusClients.SelectedItem;
                TelleZo.Editors.TipusClients.TipusClients editarTipusClients = new TelleZo.Editors.TipusClients.TipusClients(registrSeleccionat.Id_TipusClient);
                Application.Current.MainWindow.IsEnabled = false;
                editarTipusClients.Owner = Application.Current.MainWindow;
                editarTipusClients.ShowInTaskbar = false;
                editarTipusClients.ShowDialog();
                Application.Current.MainWindow.IsEnabled = true;

                if (editarTipusClients.FormResult)
                    InitTipusClients(true);

                editarTipusClients = null;
            }
        }

        /// <summary>
        /// A double click reuses the edit path on the currently selected row.
        /// </summary>
        private void RadGridTipusClients_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BtnEditar_Click(sender, e);
        }
        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridTipusClients.SelectedItem != null)
            {
                DSTipusClients.TipusClientsRow registrSeleccionat = (DSTipusClients.TipusClientsRow)RadGridTipusClients.SelectedItem;
                if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_llistattipusclients_1 + registrSeleccionat.Nom + "?" + "\r\n" + TelleZo.Resources.idiomas.idiomas.mb_el_proceso_no_se_puede_revertir, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    // A separate TipusClient loads only the selected record, so the cached list is
                    // not touched until the reload after a successful delete.
                    TipusClient _gestor = new TipusClient();
                    _gestor.fillTipusClient(registrSeleccionat.Id_TipusClient);
                    _gestor.FilaTipusClient.Delete();
                    // Save reports whether the delete reached storage; on failure the list is left
                    // as it was and a warning is queued on the dispatcher.
                    bool borradoConfirmado = _gestor.Save();
                    if (borradoConfirmado)
                        InitTipusClients(true);
                    else
                    {
                        Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, () =>
                        {
                            Controls.Notificacio _control = new Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia, TelleZo.Resources.idiomas.idiomas.mb_llistattipusclients_2 + "\r\n" + TelleZo.Resources.idiomas.idiomas.mb_atencion, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                            _control.ShowDialog();
                            _control.Dispose();
                        });
                    }
                    // The temporary instance is released on both outcomes, after the warning is
                    // queued.
                    _gestor.Dispose();
                }
            }
        }

        /// <summary>
        /// If the cached table has no rows at all, the grid is cleared and rebound.
        /// </summary>
        void Search()
        {
            // Miro si hay alguna fila
            if (_gestorTipusClients.DataSet.TipusClients.Rows.Count > 0)
            {
                // Deleted rows are excluded, and the count decides whether there is anything to
                // bind at all.
                int displayedRowsCount = _gestorTipusClients.DataSet.TipusClients.Cast<DSTipusClients.TipusClientsRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).Count();
                if (displayedRowsCount > 0)
                {
                    DSTipusClients.TipusClientsRow[] queryResultRows = _gestorTipusClients.DataSet.TipusClients.Cast<DSTipusClients.TipusClientsRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).ToArray();
                    using (DSTipusClients dataSetToBind = new DSTipusClients())
                    {
                        // Only the matching rows are merged into a new data set, so the grid shows
                        // the filtered set and not the whole cache.
                        dataSetToBind.Merge(queryResultRows);
                        this.RadGridTipusClients.DataContext = dataSetToBind;
                        this.RadGridTipusClients.ItemsSource = dataSetToBind.TipusClients;
                        this.RadGridTipusClients.Rebind();
                    }
                }
                else
                {
                    // Rows exist but none match the search text, so the grid is emptied.
                    this.RadGridTipusClients.DataContext = null;
                    this.RadGridTipusClients.ItemsSource = null;
                    this.RadGridTipusClients.Rebind();
                }
            }
            else
            {
                this.RadGridTipusClients.DataContext = null;
                this.RadGridTipusClients.ItemsSource = null;
                this.RadGridTipusClients.Rebind();
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Clears the filter; the reload runs only once the control has loaded, and the flag is
            // set either way.
            txtSearchText.Text = "";
            if (_loaded) InitTipusClients(true);
            _loaded = true;
        }

        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            //Quitamos la paginación para poder exportar todas las filas
            int pageSize = radDataPager1.PageSize;
            // Page size 0 turns paging off so the export sees every row; with 20 rows per page it
            // goes 20 → 0 → export → 20.
            radDataPager1.PageSize = 0;

            LlistatBase.Instance.ExportToExcelAction(RadGridTipusClients);

            //Devolvemos el numero de filas por página
            radDataPager1.PageSize = pageSize;
        }
        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            // Closes the document registered under this name inside the hosting pane group.
            Functions.TancarDocument(RadPaneGroup, "TipusClients", "Home");
        }
        #endregion

        #region Eventos textbox
        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys rejected by both helper checks are marked handled and never reach the search
            // box.
            if (!TelleZo.Resources.Helpers.IsValidKey(e) && !TelleZo.Resources.Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }

        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Each key release reloads from the data source and refilters, so the grid follows the
            // search text as it is typed.
            InitTipusClients(true);
        }
        #endregion

        #region Asignaciones Series

        private void InicialitzarSeries()
        {
            // Columns are defined by hand here, so automatic generation is turned off.
            RadGridTipusClients.Columns.Clear();
            RadGridTipusClients.AutoGenerateColumns = false;

            GridViewDataColumn colIdTipusClients = new GridViewDataColumn();
            colIdTipusClients.Header = TelleZo.Resources.idiomas.idiomas.id_tipusclients;
            // UniqueName is the data column name that HasColumnsMatches uses to read the cell
            // value.
            colIdTipusClients.UniqueName = "Id_TipusClient";
            colIdTipusClients.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Id_TipusClient]"));
            colIdTipusClients.IsReadOnly = true;
            colIdTipusClients.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            // Hidden from view, yet still searched, so text such as 2 matches a row whose Id is
            // 12.
            colIdTipusClients.IsVisible = false;

            GridViewDataColumn colNombre = new GridViewDataColumn();
            colNombre.Header = TelleZo.Resources.idiomas.idiomas.Nombre;
            colNombre.UniqueName = "Nom";
            colNombre.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            colNombre.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Nom]"));

            this.RadGridTipusClients.Columns.Add(colIdTipusClients);
            this.RadGridTipusClients.Columns.Add(colNombre);
        }
        #endregion

        #region Filter

        private bool HasColumnsMatches(DataRow row)
        {
            // Stays false unless some grid column's cell value matches the pattern.
            bool flag = false;
            if (this.txtSearchText.Text.Trim().Length == 0)
            {
                // Empty or blank search text lets every row through.
                return true;
            }
            // The typed text is used as a regular expression, upper-cased like the cell values, so
            // the match ignores case; text that is not a valid pattern matches no row.
            Regex regex;
            try
            {
                regex = new Regex(this.txtSearchText.Text.Trim().ToUpper());
            }
            catch (ArgumentException)
            {
                return false;
            }
            foreach (Telerik.Windows.Controls.GridViewColumn column in this.RadGridTipusClients.Columns)
            {
                // Columns without a UniqueName, or whose name is not a column of the row's table,
                // are skipped.
                if ((column.UniqueName != null) && (column.UniqueName.Length > 0))
                {
                    if (row.Table.Columns.Contains(column.UniqueName))
                    {
                        // The first matching column is enough, e.g. text ab becomes AB and matches
                        // Nom Cabana read as CABANA.
                        if (regex.IsMatch(row[column.UniqueName].ToString().ToUpper()))
                        {
                            flag = true;
                            break;
                        }
                    }
                }
            }
            return flag;
        }
        #endregion
    }


}
