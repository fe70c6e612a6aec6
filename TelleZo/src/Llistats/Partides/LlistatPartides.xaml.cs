/*
 * Lists partidas in a Telerik grid with add, edit, delete, search and Excel export, keeping the
 * full table in memory in _gestorPartides. Loading and deleting run on a BackgroundWorker: a click
 * handler stores the mode in _arguments and shows the busy indicator before starting the worker,
 * and RunWorkerCompleted runs Search on the UI thread. Search copies the non-deleted rows that
 * match the search text into a fresh dataset and binds the grid to it. Keystrokes in the search
 * box only refilter the in-memory data, while add, edit and delete reload it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using Sys.CoreGestor.BLL.Partidas;
using TelleZo.Resources;
using TelleZo;
using PartidasDAL = Sys.CoreGestor.DAL.Partidas;
using TelleZo.Resources.idiomas;
using TelleZo.Llistats.Partides;
using TelleZo.Controls;
using System.ComponentModel;
namespace TelleZo.Llistats.Partides
{
    public partial class LlistatPartides : UserControl
    {
       /// <summary>
       /// Pane group handed to Functions.TancarDocument when the list is closed.
       /// </summary>
       public Telerik.Windows.Controls.RadPaneGroup RadPaneGroup;
        /// <summary>
        /// Full partidas table the grid is filtered from; refilled by the worker after a load or a
        /// successful delete.
        /// </summary>
        public Partida _gestorPartides = new Partida();
        /// <summary>
        /// Row chosen for deletion, set by BtnEliminar_Click before the worker starts, because
        /// DoWork reads it on the worker thread.
        /// </summary>
        private PartidasDAL.DSPartidas.PartidasRow RowPartides;
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Mode for the shared worker, either "Loading" or "Deleting"; it must be set before
        /// RunWorkerAsync because both worker handlers branch on it.
        /// </summary>
        private string _arguments;
        /// <summary>
        /// Result of the last delete's Save, written in DoWork and read in RunWorkerCompleted.
        /// </summary>
        private bool _saved = false;

        public LlistatPartides()
        {
            InitializeComponent();
            Loaded += LlistatPartides_Loaded;
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
            RadGridPartides.Items.CollectionChanged += Items_CollectionChanged;
            // Loaded calls InitPartides(true) again; if this first load is still running, the
            // IsBusy check skips that second request.
            InitPartides(true);
        }

        /// <summary>
        /// Runs on the worker thread, so UI work here has to go through the Dispatcher.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_arguments == "Loading")
            {
                System.Threading.Thread.Sleep(1000);
                _gestorPartides.fillAllPartidas();
            }
            else if (_arguments == "Deleting")
            {
                // The delete goes through a separate Partida, so the shared _gestorPartides is
                // only touched by a reload once Save succeeds.
                Partida gestor2 = new Partida();
                gestor2.fillPartida(RowPartides.Id_Partida);
                gestor2.FilaPartidas.Delete();
                _saved = gestor2.Save();
                if (_saved)
                    _gestorPartides.fillAllPartidas();
                else
                {
                    // On a failed save the warning is queued to the UI thread, and the list is
                    // left unchanged.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        Notificacio _notificacio = new Notificacio(Notificacio.TipusMissatge.Advertencia, idiomas.mb_llistatpartides_2, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, ""); ;
                        _notificacio.ShowDialog();
                        _notificacio.Dispose();
                    }));
                }
                gestor2.Dispose();
            }
        }

        /// <summary>
        /// Runs on the UI thread once DoWork ends; the busy indicator is cleared on every path,
        /// including errors and failed deletes.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            else if (_arguments == "Loading" || (_arguments == "Deleting" && _saved!=false))
            {
                if (!_gestorPartides.Loaded)
                    _gestorPartides.fillAllPartidas();
                Search();
            }
            busyIndicator.IsBusy = false;
        }
        /// <summary>
        /// true starts a background reload, false only refilters the rows already in memory; a
        /// reload asked for while the worker is busy is dropped, not queued.
        /// </summary>
        private void InitPartides(bool refreshData)
        {
            if (refreshData)
            {
                if (!_backgroundWorker.IsBusy)
                {
                    _arguments = "Loading";
                    busyIndicator.BusyContent = idiomas.cargando_partidas;
                    busyIndicator.IsBusy = true;
                    _backgroundWorker.RunWorkerAsync();
                }
            }
            else
                Search();
        }
        
        void LlistatPartides_Loaded(object sender, RoutedEventArgs e)
        {
            InitPartides(true);
        }

        /// <summary>
        /// Edit and delete stay enabled only while the grid shows at least one row.
        /// </summary>
        void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            BtnEditar.IsEnabled = 
            BtnEliminar.IsEnabled = RadGridPartides.Items.Count > 0;
        }


        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // -1 is the id given to the editor for a new partida.
            Editors.Partides.Partides _partides = new Editors.Partides.Partides(-1);
            // The main window is disabled while the modal editor is open and enabled again after
            // it closes; the list reloads only when the editor reports FormResult true.
            Application.Current.MainWindow.IsEnabled = false;
            _partides.Owner = Application.Current.MainWindow;
            _partides.ShowInTaskbar = false;
            _partides.ShowDialog();
            Application.Current.MainWindow.IsEnabled = true;
            if (_partides.FormResult)
                InitPartides(true);
            _partides = null;
        }

        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridPartides.SelectedItem != null)
            {
                // The grid is bound to the PartidasRow table built in Search, so the selected item
                // is cast to that row type.
                var _row = (PartidasDAL.DSPartidas.PartidasRow)RadGridPartides.SelectedItem;
                Editors.Partides.Partides _partides = new Editors.Partides.Partides(_row.Id_Partida);
                Application.Current.MainWindow.IsEnabled = false;
                _partides.Owner = Application.Current.MainWindow;
                _partides.ShowInTaskbar = false;
                _partides.ShowDialog();
                Application.Current.MainWindow.IsEnabled = true;
                if (_partides.FormResult)
                    InitPartides(true);
                _partides = null;
            }
        }

        /// <summary>
        /// A double-click with no row selected does nothing, because BtnEditar_Click checks the
        /// selection.
        /// </summary>
        private void RadGridPartides_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BtnEditar_Click(sender, e);
        }

        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridPartides.SelectedItem != null)
            {
                RowPartides = (PartidasDAL.DSPartidas.PartidasRow)RadGridPartides.SelectedItem;
                // The confirmation joins the row name and the warning with a CR LF pair (13, 10),
                // so they appear on two lines.
                if (MessageBox.Show(idiomas.mb_llistatpartides_1 + RowPartides.NomPartida + "?"
                    + Convert.ToChar(13) + Convert.ToChar(10) + idiomas.mb_el_proceso_no_se_puede_revertir,
                    idiomas.mb_eliminacion_registro,
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    // If the worker is still busy, a confirmed delete is silently skipped.
                    if (!_backgroundWorker.IsBusy)
                    {
                        _arguments = "Deleting";
                        busyIndicator.BusyContent = idiomas.eliminando_partida;
                        busyIndicator.IsBusy = true;
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }
        private void Search()
        {
           
            // When the source table has no rows, the grid is cleared.
            if (_gestorPartides.DataSet.Partidas.Rows.Count > 0)
            {

                // Both queries apply the same filter, so HasColumnsMatches runs twice for each
                // row: once to count and once to collect.
                int count = (from row in _gestorPartides.DataSet.Partidas.Cast<PartidasDAL.DSPartidas.PartidasRow>()
                            where (row.RowState != System.Data.DataRowState.Deleted)
                            && HasColumnsMatches(row)
                             select row).Count();
                if (count > 0)
                {
                    PartidasDAL.DSPartidas.PartidasRow[] rows =
                          (from row in _gestorPartides.DataSet.Partidas.Cast<PartidasDAL.DSPartidas.PartidasRow>()
                           where (row.RowState != System.Data.DataRowState.Deleted)
                           && HasColumnsMatches(row)
                           select row).ToArray();
                    // Merge copies the matching rows into a new DSPartidas, so the grid never
                    // binds to _gestorPartides.DataSet directly.
                    var _newDataSet = new PartidasDAL.DSPartidas();
                    _newDataSet.Merge(rows);
                    RadGridPartides.DataContext = _newDataSet;
                    RadGridPartides.ItemsSource = _newDataSet.Partidas;
                    RadGridPartides.Rebind();
                }
                else
                {
                    RadGridPartides.DataContext = null;
                    RadGridPartides.ItemsSource = null;
                    RadGridPartides.Rebind();
                }
            }
            else
            {
                RadGridPartides.DataContext = null;
                RadGridPartides.ItemsSource = null;
                RadGridPartides.Rebind();
            }
        }

        /// <summary>
        /// Clears the search text and refilters without reloading, so every non-deleted row shows
        /// again.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            txtSearchText.Text = "";
            InitPartides(false);
        }

        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            // The pager's page size is set to 0 during the export so it is not limited to the
            // current page, then restored.
            int iPageSize = radDataPager1.PageSize;
            radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(RadGridPartides);
            radDataPager1.PageSize = iPageSize;
        }

        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            Functions.TancarDocument(RadPaneGroup, "Partides", "Home");
        }

        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key that neither Helpers check accepts is marked handled, so it never reaches
            // the search box.
            if (!Helpers.IsValidKey(e) && !Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }

        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Each key release refilters the grid against the current text.
            InitPartides(false);
        }
        /// <summary>
        /// Blank or whitespace-only search text matches every row. Otherwise a row matches when any
        /// grid column with a non-empty UniqueName that also exists in the row's table has an
        /// upper-cased value matching the pattern. For example, text "mad" becomes "MAD" and
        /// matches a value "Madrid" read as "MADRID".
        /// </summary>
        private bool HasColumnsMatches(System.Data.DataRow row)
        {
            bool find = false;
            if (txtSearchText.Text.Trim().Length == 0)
            {
                return true;
            }
            else
            {
                // The trimmed, upper-cased search text is used as a regular expression pattern,
                // not as a literal, so characters such as '.', '*' or '(' act as pattern syntax.
                // Text that is not a valid pattern is matched as a literal instead.
                System.Text.RegularExpressions.Regex rgx = Functions.SearchRegex(txtSearchText.Text.Trim().ToUpper());

                foreach (Telerik.Windows.Controls.GridViewColumn column in RadGridPartides.Columns)
                {
                    if (column.UniqueName != null && column.UniqueName.Length > 0)
                    {
                            if (row.Table.Columns.Contains(column.UniqueName))
                            {
                                if (rgx.IsMatch(row[column.UniqueName].ToString().ToUpper()))
                                {
                                    find = true;
                                    // The first matching column is enough, so the remaining
                                    // columns are skipped.
                                    break;
                                }
                            }
                        
                    }
                }
                return find;
            }
        }
    }
}
