/*
 * Shows the article families in a Telerik grid, filters them by free text and opens editor dialogs
 * to add or edit a family. Loading and deleting both run on one BackgroundWorker. The click
 * handlers set _arguments, and for a delete also _rowFamilies, then start the worker; DoWork acts
 * on them and the completion handler rebinds the grid on the UI thread. The worker's IsBusy check
 * lets only one run happen at a time. Searching never reloads data: Search filters the rows
 * already cached in _gestorFamilies and binds a copy of the matches.
 */
namespace TelleZo.Llistats
{
    using System;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Data;

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
    using System.Windows.Media.Animation;

    using Sys.CoreGestor.BLL.Articles;
    using Sys.CoreGestor.BLL.Families;
    using Sys.CoreGestor.DAL.FamiliesArticles;
    using System.Linq;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text.RegularExpressions;
    using Microsoft.Win32;
    using Sys.CoreControls;
    using Controls;
    using System.ComponentModel;
    using System.Collections.Specialized;

    /// <summary>
    /// Interaction logic for FamiliesLlistat.xaml
    /// </summary>
    public partial class FamiliesLlistat : UserControl
    {
        #region Grid

        #region Variables

        /// <summary>
        /// Given to Functions.TancarDocument when the user closes this list.
        /// </summary>
        public RadPaneGroup RadPaneGroup;
        /// <summary>
        /// Cached family list that Search filters; the worker refills it after each load and after
        /// each successful delete.
        /// </summary>
        private Familia _gestorFamilies = new Familia();
        private bool _loaded = false;
        /// <summary>
        /// One worker serves both loading and deleting, so a request made while it is busy is
        /// dropped.
        /// </summary>
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Set only by the delete branch of DoWork; the completion handler reads it to decide
        /// whether to rebind after a delete.
        /// </summary>
        private bool _saved = false;
        /// <summary>
        /// Row the user chose for deletion, captured on the UI thread and read by DoWork on the
        /// worker thread.
        /// </summary>
        private DSFamiliesArticles.LlistaFamiliesRow _rowFamilies;
        /// <summary>
        /// Mode flag for the worker, either "Loading" or "Deleting". It is set before
        /// RunWorkerAsync and read again on completion.
        /// </summary>
        private string _arguments;
        #endregion Variables

        #region Constructor

        public FamiliesLlistat()
        {
            InitializeComponent();

            // In the designer none of the handlers are wired, so no data is loaded.
            if (!SysUtils.IsDesignerTime())
            {
                _gestorFamilies.SenseHerencia = true;
                _gestorFamilies.SenseDetall = true;
                this.Loaded += LlistatFamilies_Loaded;           
                _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
                _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
                // Keeps the edit and delete buttons in step with whether the grid has any rows.
                RadGridFamilias.Items.CollectionChanged += new NotifyCollectionChangedEventHandler(Items_CollectionChanged);
            }
        }

        #endregion Constructor

        #region Events

        /// <summary>
        /// true reloads the data asynchronously through the worker; false only refilters the cached
        /// rows, synchronously.
        /// </summary>
        private void InitFamilies(bool refreshData)
        {
            if (refreshData)
                RefreshFamilias();
            else
                Search();            
        }

        private void LlistatFamilies_Loaded(object sender, RoutedEventArgs e)
        {
            InitFamilies(true);
        }

        #endregion Events

        #region Methods

        private void RefreshFamilias()
        {
            // If the worker is busy the reload is skipped without notice, and the grid shows
            // whatever the current run binds.
            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Loading";
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_familias;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }

        void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_arguments == "Loading")
            {
                // The fetch runs on the worker thread after a one-second pause, while the busy
                // indicator is shown.
                System.Threading.Thread.Sleep(1000);
                _gestorFamilies.fillLlistatFamilies();
            }
            else if (_arguments == "Deleting")
            {
                // Separate managers are loaded here, so the check below sees every article and
                // family and the cached _gestorFamilies list is not altered.
                Article gestorArticle = new Article();
                gestorArticle.fillLlistatArticles();
                Familia gestorFamilia = new Familia();
                gestorFamilia.SenseHerencia = true;
                gestorFamilia.fillAllFamilies();

                // Counts the articles that use this family and adds the families whose parent it
                // is. For example, 2 articles plus 1 child family gives 3, and the delete is
                // refused.
                int existFamilyRelated = (from rowFamilia in gestorArticle.DataSet.Articles.Cast<DSFamiliesArticles.ArticlesRow>()
                                               where rowFamilia.RowState != DataRowState.Deleted &&
                                               rowFamilia.Id_Familia == _rowFamilies.Id_Familia
                                               select rowFamilia).Count();

                // The null check must come first, because the typed Id_FamiliaPare accessor throws
                // on a DBNull value.
                existFamilyRelated += (from rowFam in gestorFamilia.DataSet.FamiliesVista.Cast<DSFamiliesArticles.FamiliesVistaRow>()
                                       where rowFam.RowState != DataRowState.Deleted &&
                                       !rowFam.IsId_FamiliaPareNull() &&
                                       rowFam.Id_FamiliaPare == _rowFamilies.Id_Familia
                                       select rowFam).Count();

                if (existFamilyRelated == 0)
                {
                    // Loads the single family row, marks it deleted and saves it. On success the
                    // list is reloaded here, so the completion handler can rebind it.
                    gestorFamilia.fillFamilia(_rowFamilies.Id_Familia);
                    gestorFamilia.FilaFamilia.Delete();
                    _saved = gestorFamilia.Save();

                    if (_saved)
                        _gestorFamilies.fillLlistatFamilies();

                    if (!_saved)
                    {
                        // DoWork runs off the UI thread, so the warning dialog is sent to the
                        // Dispatcher.
                        Dispatcher.BeginInvoke(() =>
                            {
                                Notificacio notificacio = new Notificacio(Notificacio.TipusMissatge.Advertencia, TelleZo.Resources.idiomas.idiomas.mb_familiesllistat_1, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                                notificacio.ShowDialog();
                                notificacio.Dispose();
                            }
                        );
                    }                
                }                
                else
                {
                    Dispatcher.BeginInvoke(() =>
                        {
                            Notificacio notificacio = new Notificacio(Notificacio.TipusMissatge.Advertencia, TelleZo.Resources.idiomas.idiomas.mb_familiesllistat_2, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                            notificacio.ShowDialog();
                            notificacio.Dispose();
                        }
                    );
                }

                // Both temporary managers are released whatever the outcome of the delete.
                gestorArticle.Dispose();
                gestorFamilia.Dispose();
            }
        }

        /// <summary>
        /// Runs on the UI thread once DoWork ends, including when DoWork threw.
        /// </summary>
        void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On an exception the grid is not rebound; only the error message is shown.
            if (e.Error != null)
            {
                busyIndicator.IsBusy = false;
                MessageBox.Show(e.Error.Message);
                return;
            }

            // && binds tighter than ||, so this reads "Loading" or ("Deleting" and saved). A
            // refused or failed delete leaves the grid as it was.
            if (_arguments == "Loading" || _arguments == "Deleting" && _saved)
            {
                // When search text is present the filter is applied again, so the search survives
                // a reload.
                if (txtSearchText.Text.Length > 0)
                    Search();
                else
                {
                    // Non-deleted rows are copied into a new DataSet, so the grid binds to a
                    // snapshot and not to the cached table.
                    DSFamiliesArticles.LlistaFamiliesRow[] rows = (from rowFamilia in _gestorFamilies.DataSet.LlistaFamilies.Cast<DSFamiliesArticles.LlistaFamiliesRow>()
                                         where rowFamilia.RowState != System.Data.DataRowState.Deleted
                                         select rowFamilia).ToArray<DSFamiliesArticles.LlistaFamiliesRow>();

                    DSFamiliesArticles dsNew = new DSFamiliesArticles();
                    dsNew.Merge(rows);

                    RadGridFamilias.DataContext = dsNew;
                    RadGridFamilias.ItemsSource = dsNew.LlistaFamilies;
                }                
            }
            busyIndicator.IsBusy = false;
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Both buttons are enabled only when the grid has at least one row.
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridFamilias.Items.Count > 0;
        }

        #endregion Methods

        #region Commands

        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            DSFamiliesArticles.LlistaFamiliesRow rowSelected = ((DSFamiliesArticles.LlistaFamiliesRow)RadGridFamilias.SelectedItem);

            TelleZo.Editors.Familias.Familia editor = new TelleZo.Editors.Familias.Familia(-1,-1);

            // The main window stays disabled while the modal editor is open. The list is reloaded
            // after the editor closes, whatever happened in it.
            Application.Current.MainWindow.IsEnabled = false;
            editor.Owner = Application.Current.MainWindow;
            editor.ShowInTaskbar = false;
            editor.ShowDialog();
            InitFamilies(true);

            Application.Current.MainWindow.IsEnabled = true;
            editor = null;
        }

        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens when the grid is empty or no row is selected.
            if (RadGridFamilias.Items.Count > 0 && RadGridFamilias.SelectedItem != null)
            {
                DSFamiliesArticles.LlistaFamiliesRow _row = (DSFamiliesArticles.LlistaFamiliesRow)RadGridFamilias.SelectedItem;
                if (_row != null)
                {
                    TelleZo.Editors.Familias.Familia editor = new TelleZo.Editors.Familias.Familia(_row.Id_Familia,-1);

                    Application.Current.MainWindow.IsEnabled = false;
                    editor.Owner = Application.Current.MainWindow;
                    editor.ShowInTaskbar = false;
                    editor.ShowDialog();
                    InitFamilies(true);

                    Application.Current.MainWindow.IsEnabled = true;
                    editor = null;
                }
                else
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_no_hay_elemento_seleccionado);
            }            
        }

        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridFamilias.Items.Count > 0 && RadGridFamilias.SelectedItem != null)
            {
                if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_esta_seguro_que_quiere_eliminar_este_elemento, TelleZo.Resources.idiomas.idiomas.mb_confirmacion, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // If the worker is already running, the confirmed delete is dropped without
                    // notice.
                    if (!_backgroundWorker.IsBusy)
                    {
                        // The row is captured before the worker starts, because DoWork reads
                        // _rowFamilies.
                        _rowFamilies = (DSFamiliesArticles.LlistaFamiliesRow)RadGridFamilias.SelectedItem;
                        busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.eliminando_familia;
                        busyIndicator.IsBusy = true;
                        _arguments = "Deleting";
                        _backgroundWorker.RunWorkerAsync();
                    }                    
                }
            }
        }

        private void Search()
        {
            // With an empty cache the grid binding is left unchanged.
            if (_gestorFamilies.DataSet.LlistaFamilies.Rows.Count > 0)
            {
                // The same filter runs twice, once to count and once to build the array. With no
                // match the grid is cleared instead of merging an empty array.
                int existFams = (from row in _gestorFamilies.DataSet.LlistaFamilies.Cast<DSFamiliesArticles.LlistaFamiliesRow>()
                                               where row.RowState != System.Data.DataRowState.Deleted &&
                                               HasColumnsMatches(row)
                                               select row).Count();
                
                if (existFams > 0)
                {
                    DSFamiliesArticles.LlistaFamiliesRow[] rows = (from row in _gestorFamilies.DataSet.LlistaFamilies.Cast<DSFamiliesArticles.LlistaFamiliesRow>()
                                              where row.RowState != System.Data.DataRowState.Deleted &&
                                              HasColumnsMatches(row)
                                              select row).ToArray<DSFamiliesArticles.LlistaFamiliesRow>();

                    DSFamiliesArticles dsNew = new DSFamiliesArticles();
                    dsNew.Merge(rows);

                    RadGridFamilias.DataContext = dsNew;
                    RadGridFamilias.ItemsSource = dsNew.LlistaFamilies;
                    RadGridFamilias.Rebind();
                }
                else
                {
                    // No row matches, so the grid is emptied.
                    RadGridFamilias.DataContext = null;
                    RadGridFamilias.ItemsSource = null;
                    RadGridFamilias.Rebind();
                }
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // With empty text HasColumnsMatches accepts every row, so all non-deleted cached rows
            // are shown again.
            txtSearchText.Text = "";
            InitFamilies(false);
        }

        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            // Paging is switched off by setting PageSize to 0 during the export, so it covers
            // every row and not only the current page. The old size is restored afterwards.
            int pageSizeCopy = radDataPager1.PageSize;
            radDataPager1.PageSize = 0;              
            LlistatBase.Instance.ExportToExcelAction(RadGridFamilias);
            radDataPager1.PageSize = pageSizeCopy;
        }

        private void RadGridFamilias_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // BtnEditar_Click does not read its event args, so passing null is harmless.
            BtnEditar_Click(sender, null);
        }

        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            Functions.TancarDocument(RadPaneGroup, "Familias", "Home");
        }

        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys that are neither valid keys nor letter keys are swallowed before they reach the
            // text box.
            if (!TelleZo.Resources.Helpers.IsValidKey(e) && !TelleZo.Resources.Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }

        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Each key release refilters the cached rows and does not reload data.
            InitFamilies(false);
        }
        #endregion Commands

        #region Functions

        /// <summary>
        /// Case-insensitive substring match over the grid's columns. The search text is trimmed,
        /// uppercased and escaped, so regex symbols match literally. Only columns whose UniqueName
        /// is also a column of the table are checked. For example, "a.b" matches "XA.BY" but not
        /// "AXB".
        /// </summary>
        private bool HasColumnsMatches(DataRow row)
        {            
            bool existMatch = false;

            // Blank search text accepts every row.
            if (txtSearchText.Text.Trim().Length == 0)
                return true;            

            Regex regexCheck = new Regex(Regex.Escape(txtSearchText.Text.Trim().ToUpper()));

            foreach (Telerik.Windows.Controls.GridViewColumn column in RadGridFamilias.Columns)
            {
                if (column.UniqueName != null && column.UniqueName.Length > 0)
                {
                    if (row.Table.Columns.Contains(column.UniqueName))
                    {
                        if (regexCheck.IsMatch(row[column.UniqueName].ToString().ToUpper()))
                        {
                            existMatch = true;
                            break;
                        }
                    }
                }
            }         

            return existMatch;
        }

        #endregion Functions

        #endregion Grid   
    }
}
