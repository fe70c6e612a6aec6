/*
 * Shows the complex articles in a paged Telerik grid and lets the user add, edit, delete, search
 * and export them. A BackgroundWorker, steered by the arguments string, either fills the list
 * manager's DataSet ("Loading") or deletes the selected article through a second manager
 * ("Deleting"). Its completion handler, on the UI thread, copies the non-deleted rows into a fresh
 * typed DataSet and binds the grid to it, or hands off to Search when there is filter text. Adding
 * and editing run on their own STA threads: each disables the main window, shows the Assistent
 * wizard modally, saves on a good close and queues a rebind back on the UI thread. Search filters
 * the same DataSet in memory against every grid column whose UniqueName is a table column.
 */
using System.Data;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

using TelleZo.Llistats;
using TelleZo.Llistats.Articles;
using Telerik.Windows.Controls;
using BLL = Sys.CoreGestor.BLL;
using DAL = Sys.CoreGestor.DAL;

// Llista dels articles
namespace TelleZo.Llistats.Articles
{
    public partial class LlistatArticlesComplex : UserControl
    {
        /// <summary>
        /// Set by the hosting code; passed on to the wizard and used by BtSortir_Click to close
        /// this document.
        /// </summary>
        public RadPaneGroup RadPaneGroup;

        /// <summary>
        /// Its DataSet is the single source that loads, searches and rebinds read; the grid is only
        /// ever bound to copies of its rows.
        /// </summary>
        private BLL.Articles.ArticleComplex gestorArticlesComplex = new BLL.Articles.ArticleComplex(); // Gestor dels articles

        /// <summary>
        /// Runs only the "Loading" and "Deleting" jobs; every start is guarded by IsBusy because
        /// RunWorkerAsync throws if a run is already in progress.
        /// </summary>
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Written by the delete job on the worker thread and read in RunWorkerCompleted to decide
        /// whether the grid is rebound.
        /// </summary>
        private bool _saved = false;
        private bool _loadArticles = true;

        /// <summary>
        /// Job selector read by DoWork and RunWorkerCompleted, set on the UI thread before each
        /// start; values used are "Loading", "Deleting", "Adding" and "Editing".
        /// </summary>
        private string arguments;


        /// <summary>
        /// Separate manager used only for deleting, so the delete and any RejectChanges touch its
        /// own DataSet and not the listed rows.
        /// </summary>
        BLL.Articles.ArticleComplex _gestorAux = new BLL.Articles.ArticleComplex();


        /// <summary>
        /// Selected grid row, set by the edit and delete handlers before starting work that reads
        /// it on another thread; only its Id_ArticleComplex and ReferenciaArticle are used.
        /// </summary>
        private DAL.FamiliesArticles.DSArticlesComplex.ArticlesComplexRow RowArticleComplex;

        private Assistent assistent;
        /// <summary>
        /// Handed to the wizard by ref, so if the wizard replaces the DataSet, Save receives the
        /// replacement.
        /// </summary>
        private DAL.FamiliesArticles.DSArticlesComplex _dsArticlesComplex;
        public LlistatArticlesComplex()
        {
            InitializeComponent();

            // Inicialitza les columnes de la llista
            InicialitzarArticles();

            RadGridArticlesComplex.IsReadOnly = true;

            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);

            // Keeps Edit and Delete enabled only while the grid shows at least one row.
            RadGridArticlesComplex.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);

            // The first load waits for Loaded so that busyIndicator and the grid exist when the
            // worker finishes.
            this.Loaded += new RoutedEventHandler(LlistatArticlesComplex_Loaded);
        }

        void LlistatArticlesComplex_Loaded(object sender, RoutedEventArgs e)
        {
            // If a job is already running, no new load starts; NewArticleComplex also calls this
            // with null event args, which are not read.
            if (!this._backgroundWorker.IsBusy)
            {
                arguments = "Loading";
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_articulos;
                busyIndicator.IsBusy = true;
                this._backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on a pool thread, so it may touch only the managers and no controls; UI work is
        /// marshalled through the Dispatcher.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (arguments == "Loading")
                gestorArticlesComplex.fillLlistatArticlesComplex();

            if (arguments == "Deleting")
            {
                // Loads the article into the auxiliary manager by the id of the row chosen in
                // BtnEliminar_Click, marks it deleted and saves.
                _gestorAux.fillArticleComplex(RowArticleComplex.Id_ArticleComplex);
                _gestorAux.FilaArticleComplex.Delete();
                _saved = _gestorAux.Save();

                if (!_saved)
                {
                    // BeginInvoke does not wait, so RejectChanges below may run before the warning
                    // window appears.
                    this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate
                    {
                        Controls.Notificacio notificacio = new Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia, TelleZo.Resources.idiomas.idiomas.mb_llistatarticles_1,
                       TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, Application.Current.MainWindow);
                        notificacio.ShowDialog();
                        notificacio.Dispose();
                    }
                       ));

                    // Undoes the Delete() above so the auxiliary DataSet keeps no pending deletion
                    // after a failed save.
                    _gestorAux.DataSet.RejectChanges();
                }
                else
                    gestorArticlesComplex.fillLlistatArticlesComplex();
            }
        }

        /// <summary>
        /// Runs on the UI thread because the worker was started from it; busyIndicator is cleared
        /// on every path, including errors.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A DoWork exception ends up here; the message is shown and the grid keeps its
            // previous binding.
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            else if (arguments == "Loading" || arguments == "Deleting" && _saved)
            {
                // With filter text present, Search both filters and binds the freshly filled rows,
                // so the branch below is skipped.
                if (txtSearchText.Text.Length > 0)
                    this.Search();

                else
                {

                    // Rows marked Deleted stay in the table until changes are accepted, so they
                    // are filtered out before binding.
                    var rows = from art
                                   in gestorArticlesComplex.DataSet.ArticlesComplex.Cast<DAL.FamiliesArticles.DSArticlesComplex.ArticlesComplexRow>()
                               where art.RowState != DataRowState.Deleted
                               select art;
                    DAL.FamiliesArticles.DSArticlesComplex Listado = new DAL.FamiliesArticles.DSArticlesComplex();
                    // Switched off before Merge so the copied subset is not checked against the
                    // typed DataSet's constraints while merging.
                    Listado.EnforceConstraints = false;
                    Listado.Merge(rows.ToArray());
                    RadGridArticlesComplex.DataContext = Listado;
                    RadGridArticlesComplex.ItemsSource = Listado.ArticlesComplex;
                    RadGridArticlesComplex.Rebind();


                }
            }
            busyIndicator.IsBusy = false;
        }


        /// <summary>
        /// Runs on its own STA thread started by BtnAfegir_Click; ShowDialog blocks that thread,
        /// not the UI thread, until the wizard closes.
        /// </summary>
        private void NewArticleComplex()
        {

            // The wizard receives the manager's own DataSet, so its changes land there and are
            // what Save writes.
            _dsArticlesComplex = gestorArticlesComplex.DataSet;

            Window owner = null;
            IntPtr ownerHandle = IntPtr.Zero;
            //Asistent del artículo
            assistent = new Assistent(-1, ref _dsArticlesComplex); // ArticlesComplex
            assistent.RadPaneGroup = this.RadPaneGroup;

            // ELIMINAR LOS BOTONES DE ACCIÓN AL ACCEDER DESDE AQUÍ
            assistent.BtnPressupost.IsEnabled = false;
            assistent.LbPresupuesto.Visibility = Visibility.Hidden;
            assistent.LbNumero.Visibility = Visibility.Hidden;
            assistent.LbClient.Visibility = Visibility.Hidden;

            // The main window belongs to the UI thread, so it is disabled through its dispatcher.
            // Invoke waits for the delegate, and the owner is set through its window handle
            // because the wizard lives on another thread.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate
            {
                Application.Current.MainWindow.IsEnabled = false;
                owner = Application.Current.MainWindow;
                ownerHandle = new System.Windows.Interop.WindowInteropHelper(owner).Handle;
            }
               ));

            // The owner must be set before ShowDialog; it is set by handle because the main window
            // belongs to the UI thread.
            new System.Windows.Interop.WindowInteropHelper(assistent).Owner = ownerHandle;
            assistent.ShowInTaskbar = false;
            assistent.ShowDialog();
            // When the wizard is not closed well nothing is saved, but the list below is still
            // refilled and rebound.
            if (assistent.GoodClosed)
            {
                gestorArticlesComplex.Save(_dsArticlesComplex);
            }

            assistent.Dispose();

            // Grid and main window belong to the UI thread, so the refill, rebind and re-enabling
            // of the main window are queued there.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate
            {

                gestorArticlesComplex.fillAllArticlesComplex();
                var rows = from art
                               in gestorArticlesComplex.DataSet.ArticlesComplex.Cast<DAL.FamiliesArticles.DSArticlesComplex.ArticlesComplexRow>()
                           where art.RowState != DataRowState.Deleted
                           select art;
                DAL.FamiliesArticles.DSArticlesComplex Listado = new DAL.FamiliesArticles.DSArticlesComplex();
                Listado.EnforceConstraints = false;
                Listado.Merge(rows.ToArray());
                RadGridArticlesComplex.DataContext = Listado;
                RadGridArticlesComplex.ItemsSource = Listado.ArticlesComplex;
                RadGridArticlesComplex.Rebind();
                Application.Current.MainWindow.IsEnabled = true;
                busyIndicator.IsBusy = false;


            }
               ));
            //Refrescar tota la llista
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate
            {
                LlistatArticlesComplex_Loaded(this, null);
            }
               ));
        }

        /// <summary>
        /// Runs on its own STA thread started by BtnEditar_Click, mirroring NewArticleComplex but
        /// for an existing article.
        /// </summary>
        private void LoadArticleComplex()
        {

            // The single article is fetched only when the manager is not already Loaded; otherwise
            // the wizard works on the rows already in memory.
            if (!this.gestorArticlesComplex.Loaded)
                gestorArticlesComplex.fillArticleComplex(RowArticleComplex.Id_ArticleComplex);

            _dsArticlesComplex = gestorArticlesComplex.DataSet;
            Window owner = null;
            IntPtr ownerHandle = IntPtr.Zero;
            // RowArticleComplex belongs to the bound copy, so only its id is taken from it; the
            // wizard edits gestorArticlesComplex.DataSet.
            assistent = new Assistent(RowArticleComplex.Id_ArticleComplex, ref _dsArticlesComplex); // ArticlesComplex
            assistent.RadPaneGroup = this.RadPaneGroup;

            // ELIMINAR LOS BOTONES DE ACCIÓN AL ACCEDER DESDE AQUÍ
            assistent.BtnPressupost.IsEnabled = false;
            assistent.LbPresupuesto.Visibility = Visibility.Hidden;
            assistent.LbNumero.Visibility = Visibility.Hidden;
            assistent.LbClient.Visibility = Visibility.Hidden;

            assistent.ShowInTaskbar = false;
            // Same disable as in NewArticleComplex. Unlike that method, no Loading
            // run follows the rebind, so a search filter is not reapplied after an edit.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate
            {
                Application.Current.MainWindow.IsEnabled = false;
                owner = Application.Current.MainWindow;
                ownerHandle = new System.Windows.Interop.WindowInteropHelper(owner).Handle;
            }
               ));

            // Owner is assigned before ShowDialog, as in NewArticleComplex.
            new System.Windows.Interop.WindowInteropHelper(assistent).Owner = ownerHandle;
            assistent.ShowDialog();
            if (assistent.GoodClosed)
            {
                gestorArticlesComplex.Save(_dsArticlesComplex);
            }

            assistent.Dispose();

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate
            {

                gestorArticlesComplex.fillAllArticlesComplex();
                var rows = from art
                               in gestorArticlesComplex.DataSet.ArticlesComplex.Cast<DAL.FamiliesArticles.DSArticlesComplex.ArticlesComplexRow>()
                           where art.RowState != DataRowState.Deleted
                           select art;
                DAL.FamiliesArticles.DSArticlesComplex Listado = new DAL.FamiliesArticles.DSArticlesComplex();
                Listado.EnforceConstraints = false;
                Listado.Merge(rows.ToArray());
                RadGridArticlesComplex.DataContext = Listado;
                RadGridArticlesComplex.ItemsSource = Listado.ArticlesComplex;
                RadGridArticlesComplex.Rebind();
                Application.Current.MainWindow.IsEnabled = true;
                busyIndicator.IsBusy = false;
            }
               ));

        }


        #region Funcions dels Controls ########################################################################

        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // With zero items, for example after Search finds nothing, both buttons are disabled.
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridArticlesComplex.Items.Count > 0;
        }

        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.creando_articulo;
            busyIndicator.IsBusy = true;
            arguments = "Adding";
            // WPF windows need an STA thread; IsBackground keeps the thread from holding the
            // process open at exit.
            Thread proces = new Thread(new ThreadStart(this.NewArticleComplex));
            proces.SetApartmentState(ApartmentState.STA);
            proces.IsBackground = true;
            proces.Start();
            _loadArticles = true;
        }

        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            // Without a selection nothing happens; a double-click on the grid also comes here.
            if (RadGridArticlesComplex.SelectedItem != null)
            {
                RowArticleComplex = (DAL.FamiliesArticles.DSArticlesComplex.ArticlesComplexRow)RadGridArticlesComplex.SelectedItem;
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_articulo
                                             + " " + RowArticleComplex.ReferenciaArticle + "...";
                busyIndicator.IsBusy = true;
                arguments = "Editing";
                Thread proces = new Thread(new ThreadStart(this.LoadArticleComplex));
                proces.SetApartmentState(ApartmentState.STA);
                proces.IsBackground = true;
                proces.Start();
            }
        }

        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridArticlesComplex.SelectedItem != null)
            {
                RowArticleComplex = (DAL.FamiliesArticles.DSArticlesComplex.ArticlesComplexRow)RadGridArticlesComplex.SelectedItem;
                // The question, the article reference and the irreversible-action warning are
                // joined with a line break between them.
                if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_llistatarticles_3 + RowArticleComplex.ReferenciaArticle + "?" +
                    Strings.Chr(13) + Strings.Chr(10) + TelleZo.Resources.idiomas.idiomas.mb_el_proceso_no_se_puede_revertir,
                    TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Exclamation)
                    == MessageBoxResult.Yes)
                {
                    // If a job is already running, the confirmed deletion is dropped without a
                    // message.
                    if (!this._backgroundWorker.IsBusy)
                    {
                        // Eliminar l'article
                        arguments = "Deleting";
                        busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.eliminando_articulo;
                        _loadArticles = true;
                        busyIndicator.IsBusy = true;
                        this._backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        #endregion


        /// <summary>
        /// Filters gestorArticlesComplex.DataSet in memory on the UI thread; it fetches nothing.
        /// </summary>
        private void Search()
        {
            // With an empty table it returns at once and leaves the current grid binding as it is.
            if (gestorArticlesComplex.DataSet.ArticlesComplex.Rows.Count > 0)
            {
                // The matching is run once to count and again to copy, so HasColumnsMatches is
                // evaluated twice per row when there are matches.
                int count = (from row in gestorArticlesComplex.DataSet.ArticlesComplex.Cast<DAL.FamiliesArticles.DSArticlesComplex.ArticlesComplexRow>()
                             where row.RowState != DataRowState.Deleted && HasColumnsMatches(row)
                             select row).Count();

                if (count > 0)
                {

                    var rows = from row in gestorArticlesComplex.DataSet.ArticlesComplex.Cast<DAL.FamiliesArticles.DSArticlesComplex.ArticlesComplexRow>()
                               where row.RowState != DataRowState.Deleted && HasColumnsMatches(row)
                               select row;

                    DAL.FamiliesArticles.DSArticlesComplex Listado = new DAL.FamiliesArticles.DSArticlesComplex();
                    Listado.EnforceConstraints = false;
                    Listado.Merge(rows.ToArray());
                    RadGridArticlesComplex.DataContext = Listado;
                    RadGridArticlesComplex.ItemsSource = Listado.ArticlesComplex;
                    RadGridArticlesComplex.Rebind();
                }
                else
                {
                    // No matches unbinds the grid entirely instead of binding an empty copy.
                    RadGridArticlesComplex.DataContext = null;
                    RadGridArticlesComplex.ItemsSource = null;
                    RadGridArticlesComplex.Rebind();
                }
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The text is cleared first so that RunWorkerCompleted takes the unfiltered branch; if
            // a job is already running, only the text is cleared and the grid stays filtered.
            txtSearchText.Text = "";
            if (!this._backgroundWorker.IsBusy)
            {
                arguments = "Loading";
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_grupo_de_colores;
                busyIndicator.IsBusy = true;
                this._backgroundWorker.RunWorkerAsync();
            }
        }

        #region Altres #######################################################################

        // Exportar els articles a Excel
        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            // Treure la paginació
            int pageSize = this.radDataPager1.PageSize;
            // With page size 0 the pager shows every row, so the export is not limited to the
            // current page.
            this.radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(this.RadGridArticlesComplex);
            // Restaurar la paginació un cop exportats els articles
            this.radDataPager1.PageSize = pageSize;
        }

        private void RadGridArticlesComplex_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            BtnEditar_Click(sender, e);
        }

        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            // Closes the document named "ArticlesComplex" in RadPaneGroup, passing "Home" as well.
            Functions.TancarDocument(RadPaneGroup, "ArticlesComplex", "Home");
        }

        // Controla que només s'entrin caràcters alfanumèrics i "."
        private void Text_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // A key is blocked only when neither helper accepts it.
            if ((!TelleZo.Resources.Helpers.IsValidKey(e)) && (!TelleZo.Resources.Helpers.IsValidLetterKey(e)))
                e.Handled = true;
        }


        private void Text_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Every key release, including keys blocked in Text_KeyDown, reruns the full in-memory
            // search.
            Search();
        }


        #endregion

        #region Funcions Troncals ##############################################################
        /// <summary>
        /// Called from the constructor before any data is loaded; the supplier and series lookups
        /// are filled here synchronously on the UI thread.
        /// </summary>
        private void InicialitzarArticles()
        {

            this.RadGridArticlesComplex.Columns.Clear();
            this.RadGridArticlesComplex.AutoGenerateColumns = false;

            Telerik.Windows.Controls.GridViewDataColumn columnaId = new Telerik.Windows.Controls.GridViewDataColumn();
            columnaId.Header = TelleZo.Resources.idiomas.idiomas.id_articlecomplex;
            // Each UniqueName is also the DataTable column that HasColumnsMatches reads, so a
            // column is searchable only while the two names agree.
            columnaId.UniqueName = "Id_ArticleComplex";
            // The "[name]" path indexes the bound row by column name.
            columnaId.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Id_ArticleComplex]"));
            columnaId.Width = 5;
            columnaId.IsReadOnly = true;
            // Hidden, but still part of Columns, so the article id is matched by searches.
            columnaId.IsVisible = false;

            Telerik.Windows.Controls.GridViewDataColumn columnaCodi = new Telerik.Windows.Controls.GridViewDataColumn();
            columnaCodi.Header = TelleZo.Resources.idiomas.idiomas.referencia;
            columnaCodi.UniqueName = "ReferenciaArticle";
            columnaCodi.Width = 100;
            columnaCodi.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[ReferenciaArticle]"));

            Telerik.Windows.Controls.GridViewDataColumn columnaDescripcio = new Telerik.Windows.Controls.GridViewDataColumn();
            columnaDescripcio.Header = TelleZo.Resources.idiomas.idiomas.descripcion;
            columnaDescripcio.UniqueName = "Descripcio";
            columnaDescripcio.Width = 200;
            columnaDescripcio.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Descripcio]"));

            Sys.CoreGestor.BLL.Proveidors.Proveidor gestor = new Sys.CoreGestor.BLL.Proveidors.Proveidor();
            gestor.fillAllProveidors();
            Telerik.Windows.Controls.GridViewComboBoxColumn columnaProveidor = new Telerik.Windows.Controls.GridViewComboBoxColumn();
            columnaProveidor.Header = TelleZo.Resources.idiomas.idiomas.proveedor;
            columnaProveidor.UniqueName = "Id_Proveidor";
            // The cell holds the supplier id and shows NomFiscal from ProveidorsVista; searches
            // match the raw id, so "5" matches a row with Id_Proveidor 15, not supplier names.
            columnaProveidor.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new System.Windows.Data.Binding("[Id_Proveidor]"));
            columnaProveidor.ItemsSource = gestor.DataSet.ProveidorsVista;
            columnaProveidor.DisplayMemberPath = "NomFiscal";
            columnaProveidor.SelectedValueMemberPath = "Id_Proveidor";

            Sys.CoreGestor.BLL.Series.Serie gestorSeries = new Sys.CoreGestor.BLL.Series.Serie();
            gestorSeries.fillAllSeries();
            Telerik.Windows.Controls.GridViewComboBoxColumn columnaSerie = new Telerik.Windows.Controls.GridViewComboBoxColumn();
            columnaSerie.Header = TelleZo.Resources.idiomas.idiomas.serie;
            columnaSerie.UniqueName = "Id_Serie";
            // Same pattern as the supplier column: it stores Id_Serie, shows the series Nom, and
            // searches see only the id.
            columnaSerie.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new System.Windows.Data.Binding("[Id_Serie]"));
            columnaSerie.ItemsSource = gestorSeries.DataSet.Series;
            columnaSerie.DisplayMemberPath = "Nom";
            columnaSerie.SelectedValueMemberPath = "Id_Serie";



            this.RadGridArticlesComplex.Columns.Add(columnaId);
            this.RadGridArticlesComplex.Columns.Add(columnaCodi);
            this.RadGridArticlesComplex.Columns.Add(columnaDescripcio);
            this.RadGridArticlesComplex.Columns.Add(columnaProveidor);
            this.RadGridArticlesComplex.Columns.Add(columnaSerie);

        }


        /// <summary>
        /// Returns true for blank or whitespace-only search text, so every non-deleted row then
        /// passes Search.
        /// </summary>
        private bool HasColumnsMatches(DataRow row)
        {
            bool result = false;
            if (this.txtSearchText.Text.Trim().Length == 0)
                return true;
            // The trimmed text is used as a regular expression (as a literal when it is not a
            // valid one). Upper-casing both sides makes the match case-insensitive, so "ab" matches
            // "xABy".
            System.Text.RegularExpressions.Regex reg =
                Functions.SearchRegex(this.txtSearchText.Text.Trim().ToUpper());
            // Columns are tried in grid order; the first one whose value matches ends the loop.
            foreach (Telerik.Windows.Controls.GridViewColumn column in this.RadGridArticlesComplex.Columns)
            {
                // Columns without a UniqueName, or whose UniqueName is not a table column, are
                // skipped and cannot match.
                if (column.UniqueName != null && column.UniqueName.Length > 0)
                {
                    if (row.Table.Columns.Contains(column.UniqueName))
                    {
                        // A DBNull value turns into an empty string here, so the pattern is
                        // matched against "".
                        if (reg.IsMatch(row[column.UniqueName].ToString().ToUpper()))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        #endregion


    }
}
