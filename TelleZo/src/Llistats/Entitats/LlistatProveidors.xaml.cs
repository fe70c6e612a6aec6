/*
 * Lists suppliers in a Telerik grid and lets the user search, add, edit, delete and export them.
 * Loading and deleting share one BackgroundWorker. The caller sets the mode string _arguments and
 * shows the busy indicator, DoWork fills or changes _gestorProveidors, and the completion handler
 * rebinds the grid from it: in full, or through Search when search text is present. A supplier is
 * deleted only when no article link, purchase delivery note, order or invoice refers to it.
 * Editing and adding open the shared entity editor in the pane group held in RadPaneGroup.
 */
using TelleZo.Controls;
using TelleZo.Editors.Entitats;
using TelleZo.Resources;
using TelleZo.Resources.idiomas;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Documents.Compra;
using Sys.CoreGestor.BLL.FormesPagaments;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Entitats;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using TelleZo.Layout;
using Telerik.Windows.Controls.GridView;

namespace TelleZo.Llistats.Entitats
{
    /// <summary>
    /// Lógica de interacción para LlistatProveidors.xaml
    /// </summary>
    public partial class LlistatProveidors : UserControl
    {
        /// <summary>
        /// Holds the full supplier list. The worker refills it and the UI thread reads it when
        /// binding and searching, so every grid view is built from this table.
        /// </summary>
        public Sys.CoreGestor.BLL.Proveidors.Proveidor _gestorProveidors = new Sys.CoreGestor.BLL.Proveidors.Proveidor();
        /// <summary>
        /// The row chosen in the grid by the edit or delete button; the delete work and the editor
        /// read its ids after the click that set it.
        /// </summary>
        private DSEntitats.ProveidorsVistaRow _rowProveidor=null;
        /// <summary>
        /// One worker serves both loading and deleting, so only one of them can run at a time.
        /// </summary>
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Mode read by the worker and its completion handler: "Loading", "Deleting", or "Editing",
        /// which the edit button sets without using the worker. DoWork and RunWorkerCompleted
        /// compare against these exact strings.
        /// </summary>
        private string _arguments;
        /// <summary>
        /// Result of the Save in a delete; the completion handler refreshes the grid after a delete
        /// only when it is true. It is assigned only on the path where the row was actually
        /// deleted.
        /// </summary>
        private bool _saved=false;
        /// <summary>
        /// The last editor opened by EditProveidor.
        /// </summary>
        private TelleZo.Editors.Entitats.Entitat entitat;
        /// <summary>
        /// Set by the code hosting this list; passed to the editors and to Functions.TancarDocument
        /// to find the open documents.
        /// </summary>
        public RadPaneGroup RadPaneGroup;

        /// <summary>
        /// Constructor del llistat de proveidors
        /// </summary>
        public LlistatProveidors()
        {
            // Columns are built before any data arrives, so the first bind after Loaded finds them
            // in place; InicialitzarProveidors needs the grid that InitializeComponent creates
            // from the XAML.
            InitializeComponent();
            InicialitzarProveidors();
            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
            // Keeps the edit and delete buttons in step with whether the grid shows any row,
            // including after a search that leaves it empty.
            RadGridProveidors.Items.CollectionChanged += Items_CollectionChanged;
            // The first load waits for Loaded instead of running in the constructor.
            this.Loaded += LlistatProveidors_Loaded;
        }

        /// <summary>
        /// Quan es carrega el document es mostren els proveidors
        /// </summary>
        private void LlistatProveidors_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control is shown anew. The IsBusy check skips
            // starting the worker while a load or delete is still running, since RunWorkerAsync
            // throws on a busy worker.
            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Loading";
                busyIndicator.BusyContent = idiomas.cargando_proveedores;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Quan canvia el contingut del grid s'activen o desactiven els botons
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // With no rows there is nothing to select, so both buttons are disabled; one or more
            // rows enables both.
            BtnEditar.IsEnabled =BtnEliminar.IsEnabled = RadGridProveidors.Items.Count > 0;
        }

        /// <summary>
        /// Fil que fa possible la càrrega de proveïdors sense interromputir l'experiencia d'usuari
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a worker thread, so nothing here touches controls directly; the messages and
            // the document close below go through Dispatcher.BeginInvoke. "Loading" only refills
            // _gestorProveidors, and binding happens in the completion handler.
            if (_arguments == "Loading")
                _gestorProveidors.fillAllProveidors();
            else if (_arguments == "Deleting")
            {
                // A separate manager loads only the chosen supplier, so its row can be deleted and
                // saved without touching the list in _gestorProveidors. If it does not load,
                // nothing is deleted, no message is shown and _saved keeps its previous value.
                using (Proveidor proveidorTmp = new Proveidor())
                {
                    proveidorTmp.fillProveidor(_rowProveidor.Id_Proveidor);

                    if (proveidorTmp.Loaded)
                    {
                        //Preguntem si es pot esborrar (si no es fa servir a cap article o document)
                        Article gestorArticles = new Article();
                        // The article links are loaded for this supplier only, while the three
                        // document managers below load all their documents and are filtered by
                        // supplier id in the queries that follow.
                        gestorArticles.fillArticlesProveidors(_rowProveidor.Id_Proveidor);

                        AlbaraCompra gestorAlbarans = new AlbaraCompra();
                        gestorAlbarans.fillAlbarans();

                        ComandaCompra gestorComandes = new ComandaCompra();
                        gestorComandes.fillComandes();

                        FacturaCompra gestorFactures = new FacturaCompra();
                        gestorFactures.fillFactures();

                        // Counts every reference to the supplier, skipping rows marked deleted.
                        // For example, a supplier used by 2 articles and 1 purchase invoice gives
                        // 2 + 0 + 0 + 1 = 3, so it is not deleted and the in-use warning is shown.
                        int nroDeRelacions = (from rowPro in gestorArticles.DataSet.ArticlesProveidors.Cast<Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesProveidorsRow>()
                                              where rowPro.RowState != System.Data.DataRowState.Deleted && rowPro.Id_Proveidor == _rowProveidor.Id_Proveidor
                                              select rowPro).Count();

                        nroDeRelacions += (from rowAlb in gestorAlbarans.DataSet.AlbaransCompraVista.Cast<DSDocuments.AlbaransCompraVistaRow>()
                                           where rowAlb.RowState != System.Data.DataRowState.Deleted && rowAlb.Id_Proveidor == _rowProveidor.Id_Proveidor
                                           select rowAlb).Count();

                        nroDeRelacions += (from rowCom in gestorComandes.DataSet.ComandesCompraVista.Cast<DSDocuments.ComandesCompraVistaRow>()
                                           where rowCom.RowState != System.Data.DataRowState.Deleted && rowCom.Id_Proveidor == _rowProveidor.Id_Proveidor
                                           select rowCom).Count();

                        nroDeRelacions += (from rowFac in gestorFactures.DataSet.FacturesCompraVista.Cast<DSDocuments.FacturesCompraVistaRow>()
                                           where rowFac.RowState != System.Data.DataRowState.Deleted && rowFac.Id_Proveidor == _rowProveidor.Id_Proveidor
                                           select rowFac).Count();
                        // Only a supplier with no references at all is removed.
                        if (nroDeRelacions == 0)
                        {
                            // Delete only marks the row; Save writes the change, and its result
                            // decides whether the list is reloaded.
                            proveidorTmp.FilaProveidor.Delete();
                            _saved = proveidorTmp.Save();
                            if (_saved)
                            {
                                // The list is reloaded here, on the worker thread, so the
                                // completion handler can bind fresh data without another trip to
                                // the data layer.
                                _gestorProveidors.fillAllProveidors();
                                // Closes the editor document for this supplier, keyed "Proveidor"
                                // plus its id, in case it was open.
                                this.Dispatcher.BeginInvoke(
                                    new Action(() =>
                                    { Functions.TancarDocument(RadPaneGroup, "Proveidor" + _rowProveidor.Id_Proveidor, "Proveidors"); }),
                                        System.Windows.Threading.DispatcherPriority.Normal, null);
                            }
                            else
                            {
                                // A failed save shows a warning naming the supplier.
                                this.Dispatcher.BeginInvoke(
                                    new Action(() =>
                                    {
                                        Notificacio Msg = new Notificacio(Notificacio.TipusMissatge.Advertencia, idiomas.mb_llistatproveidors_1 + _rowProveidor.NomFiscal.ToString() + idiomas.mb_se_esta_utilizando_en_la_aplicacion,
                                            idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                                        Msg.ShowDialog();
                                        Msg.Dispose();
                                    }), System.Windows.Threading.DispatcherPriority.Normal, null);
                            }
                        }
                        else
                        {
                            // Shown when references exist; the supplier is kept.
                            this.Dispatcher.BeginInvoke(
                                     new Action(() =>
                                     {
                                         Notificacio Msg = new Notificacio(Notificacio.TipusMissatge.Advertencia, idiomas.mb_llistatproveidors_2, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                                         Msg.ShowDialog();
                                         Msg.Dispose();
                                     }), System.Windows.Threading.DispatcherPriority.Normal, null);
                        }
                        // The helper managers are created inside the loaded branch and disposed at
                        // its end.
                        gestorArticles.Dispose();
                        gestorAlbarans.Dispose();
                        gestorComandes.Dispose();
                        gestorFactures.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Es produeix quan el treball fet al Dowork en segon pla finalitza
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception from DoWork arrives here as e.Error and is shown as a plain message
            // box; the grid keeps its previous contents.
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            else if (_arguments == "Loading" || (_arguments == "Deleting" && _saved))
            {
                // With search text present, the filtered view is rebuilt from the new data instead
                // of the full list, so a reload or delete keeps the user's filter.
                if (txtSearchText.Text.Length > 0)
                    Search();
                else
                {
                    // Rows marked deleted are skipped. The rest are merged into a new DSEntitats,
                    // so the grid is bound to its own copy rather than to the manager's table that
                    // the worker refills.
                    var query = from pro in _gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>()
                                where pro.RowState != DataRowState.Deleted
                                select pro;

                    DataRow[] rows = query.ToArray<DataRow>();

                    DSEntitats ds = new DSEntitats();
                    ds.Merge(rows);

                    RadGridProveidors.DataContext = ds;
                    RadGridProveidors.ItemsSource = ds.ProveidorsVista;
                    RadGridProveidors.Rebind();
                }
            }
            // Cleared on every outcome, including errors and a refused delete.
            busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Shows the dialog "new supplier"
        /// </summary>
        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // The -1 id asks the editor for a new supplier; it is shown only when EstaCarregat
            // reports that it loaded.
            // Entities like the new one are offered first (GridLevenshtein): a chosen one becomes the
            // new supplier, "create new" gives -1 and a new entity; cancelling opens nothing.
            GridLevenshtein similars = new GridLevenshtein();
            // Owned by the main window, so the modal dialog stays above it.
            similars.Owner = Application.Current.MainWindow;
            similars.ShowDialog();
            if (!similars.GoodClosed) return;
            Entitat mant = new Entitat(-1, similars.Id_Entitat, (short)FunctionsMimezo.TipusEntitat.Proveidor);
            //Only if the dialog is loaded it shows
            if (mant.EstaCarregat)
            {
                // A new record has nothing to delete yet, so the editor's delete button is turned
                // off; the edit path turns it on.
                mant.BtEliminar.IsEnabled = false;
                mant.RadPaneGroup = this.RadPaneGroup;

                mant.NovaEntitat(mant);
            }
        }

        /// <summary>
        /// Shows the "Edit Supplier" dialog for the row select in the grid
        /// </summary>
        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            // Double-click also comes here, so with no row selected nothing happens.
            if ((object)RadGridProveidors.SelectedItem != null)
            {
                _rowProveidor = (DSEntitats.ProveidorsVistaRow)RadGridProveidors.SelectedItem;

                // The indicator stays on until EditProveidor's dispatched work has opened the
                // editor.
                busyIndicator.BusyContent = idiomas.cargando_proveedor + " " + _rowProveidor.NomFiscal + " ...";
                busyIndicator.IsBusy = true;

                _arguments = "Editing";
                // EditProveidor runs on its own STA thread, so the busy indicator can still draw
                // meanwhile. The editor is then built and shown through the Dispatcher in
                // EditProveidor.
                Thread threadEditProveidor = new Thread(new ThreadStart(EditProveidor));
                threadEditProveidor.SetApartmentState(ApartmentState.STA);
                threadEditProveidor.IsBackground = true;
                threadEditProveidor.Start();
            }
        }

        /// <summary>
        /// Removes the selected Supplier in the grid
        /// </summary>
        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            // With no row selected there is no prompt.
            if ((object)RadGridProveidors.SelectedItem != null)
            {
                _rowProveidor = (DSEntitats.ProveidorsVistaRow)RadGridProveidors.SelectedItem;

                // The question and the warning that the change is permanent are joined with a CR
                // LF line break. Only a Yes answer goes on.
                if (MessageBox.Show(idiomas.mb_llistatproveidors_3 + _rowProveidor.NomFiscal.ToString() + "?" + Strings.Chr(13) + Strings.Chr(10) + idiomas.mb_el_proceso_no_se_puede_revertir,
                    idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    // If the worker is already loading or deleting, the confirmed delete is
                    // dropped without a message.
                    if (!_backgroundWorker.IsBusy)
                    {
                        _arguments = "Deleting";
                        busyIndicator.BusyContent = idiomas.eliminando_proveedor;
                        busyIndicator.IsBusy = true;
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Filtra la llista de proveïdors en funció del text introduit
        /// </summary>
        private void Search()
        {   
            // With an empty supplier table the grid is left unchanged. Text typed before the first
            // load ends takes effect when the completion handler calls Search.
            if (_gestorProveidors.DataSet.ProveidorsVista.Rows.Count > 0)
            {
                // Filters in memory on the list already loaded; no data is fetched while typing.
                var query = from row in _gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>()
                            where row.RowState != System.Data.DataRowState.Deleted
                            && HasColumnsMatches(row) == true
                            select row;

                // When nothing matches, the grid is unbound entirely instead of being bound to an
                // empty copy.
                if (query.Count() > 0)
                {
                    DataRow[] rows = query.ToArray<DataRow>();

                    DSEntitats ds = new DSEntitats();
                    ds.Merge(rows);

                    RadGridProveidors.DataContext = ds;
                    RadGridProveidors.ItemsSource = ds.ProveidorsVista;
                    RadGridProveidors.Rebind();
                }
                else
                {
                    RadGridProveidors.DataContext = null;
                    RadGridProveidors.ItemsSource = null;
                    RadGridProveidors.Rebind();
                }
            }
        }

        ///<summary>
        ///Agafa tota la llista de proveidors
        ///</summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the text first makes the completion handler bind the full list rather than
            // call Search.
            txtSearchText.Text = "";
            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Loading";
                // The busy message reuses the articles-loading text.
                busyIndicator.BusyContent = idiomas.cargando_articulos;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Permet extreure la llista de proveidors a un excel
        /// </summary>
        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            // A page size of 0 turns paging off, so the export takes every row of the grid and not
            // only the current page; the old size is put back afterwards.
            int size = radDataPager1.PageSize;
            radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(RadGridProveidors);
            radDataPager1.PageSize = size;
        }

        /// <summary>
        /// Closes the document
        /// </summary>
        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            Functions.TancarDocument(RadPaneGroup, "Proveidors", "Home");
        }

        /// <summary>
        /// Executes de method "BtnEditar_Click"
        /// </summary>
        private void RadGridProveidors_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-click behaves like the edit button, including its check for a selected row.
            BtnEditar_Click(sender, e);
        }

        /// <summary>
        /// Valida que només s'escriguin lletres
        /// </summary>
        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // A key passes if either helper accepts it; otherwise it is marked handled, so the
            // text box does not receive it.
            if (!Helpers.IsValidKey(e) && !Helpers.IsValidLetterKey(e)) e.Handled = true;
        }

        /// <summary>
        /// Executa la funció Search quan es posa alguna lletra al buscador
        /// </summary>
        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Filters again on every key release, so each keystroke rescans the whole loaded list.
            Search();
        }

        /// <summary>
        /// Mètode que agafa l'objecte de tipus entitat i l'envia al document per editar
        /// </summary>
        private void EditProveidor()
        {
            // The editor is built and opened through the Dispatcher, on the UI thread. It reads
            // _rowProveidor, which a later click on the UI thread can overwrite.
            this.Dispatcher.BeginInvoke(
                                new Action(() =>
                                { 
                                    // Each edit creates a new editor object and keeps it in the
                                    // entitat field, replacing the previous reference.
                                    entitat = new TelleZo.Editors.Entitats.Entitat();
                                    entitat.Id = _rowProveidor.Id_Proveidor;
                                    entitat.Id_Entitat = _rowProveidor.Id_Entitat;
                                    entitat.TipusEntitat = (short)FunctionsMimezo.TipusEntitat.Proveidor;
                                    entitat.RadPaneGroup = this.RadPaneGroup;
                                    // Existing suppliers can be deleted from the editor, unlike on
                                    // the add path.
                                    entitat.BtEliminar.IsEnabled = true;
                                    entitat.EditarEntitat();
                                    // Cleared only after EditarEntitat returns, so the indicator
                                    // covers the editor's own loading.
                                    busyIndicator.IsBusy = false;
                                }), System.Windows.Threading.DispatcherPriority.Normal, null);
        }

        /// <summary>
        /// Mètode que inicialitza el grid dels proveïdors
        /// </summary>
        private void InicialitzarProveidors()
        {
            // Clearing the columns and turning off auto-generation means the grid shows only the
            // columns built here, in the order they are added below.
            RadGridProveidors.Columns.Clear();
            RadGridProveidors.AutoGenerateColumns = false;

            GridViewDataColumn colId_Entitat = new GridViewDataColumn();
            colId_Entitat.Header = idiomas.id_entitat;
            // Each UniqueName matches a data column name, because HasColumnsMatches uses it to
            // read the row; the "[...]" binding path reads the same column from the row by name.
            colId_Entitat.UniqueName = "Id_Entitat";
            colId_Entitat.TextAlignment = System.Windows.TextAlignment.Right;
            colId_Entitat.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Id_Entitat]"));
            // Hidden columns still take part in searching, since HasColumnsMatches walks every
            // column whether visible or not, so the ids are compared too.
            colId_Entitat.IsVisible = false;

            GridViewDataColumn colId_Proveidor = new GridViewDataColumn();
            colId_Proveidor.Header = idiomas.id_proveedor;
            colId_Proveidor.UniqueName = "Id_Proveidor";
            colId_Proveidor.TextAlignment = System.Windows.TextAlignment.Right;
            colId_Proveidor.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Id_Proveidor]"));
            colId_Proveidor.IsVisible = false;

            GridViewDataColumn CodiProveidor = new GridViewDataColumn();
            CodiProveidor.Header = idiomas.codigo_proveedor;
            CodiProveidor.UniqueName = "CodiProveidor";
            CodiProveidor.TextAlignment = System.Windows.TextAlignment.Right;
            CodiProveidor.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[CodiProveidor]"));

            GridViewDateColumn colDataAltaEntitat = new GridViewDateColumn();
            colDataAltaEntitat.Header = idiomas.fecha_alta;
            colDataAltaEntitat.UniqueName = "DataAltaEntitat";
            colDataAltaEntitat.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[DataAltaEntitat]"));
            // The format applies only to display; searching compares the ToString text of the raw
            // value, not this format.
            colDataAltaEntitat.DataFormatString = "dd/MM/yyyy";

            GridViewDataColumn colDni = new GridViewDataColumn();
            colDni.Header = idiomas.dni_nif_nie;
            colDni.UniqueName = "DNI";
            colDni.TextAlignment = System.Windows.TextAlignment.Right;
            colDni.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[DNI]"));

            GridViewDataColumn colNomFiscal = new GridViewDataColumn();
            colNomFiscal.Header = idiomas.nombre_fiscal;
            colNomFiscal.UniqueName = "NomFiscal";
            colNomFiscal.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[NomFiscal]"));

            GridViewDataColumn colNomComercial = new GridViewDataColumn();
            colNomComercial.Header = idiomas.nombre_comercial;
            colNomComercial.UniqueName = "NomComercial";
            colNomComercial.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[NomComercial]"));

            GridViewDataColumn colDomiciliHTML = new GridViewDataColumn();
            colDomiciliHTML.Header = idiomas.sitio_web;
            colDomiciliHTML.UniqueName = "sitewww";
            colDomiciliHTML.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Sitewww]"));

            GridViewDataColumn colObservacions = new GridViewDataColumn();
            colObservacions.Header = idiomas.observaciones;
            colObservacions.UniqueName = "Observacions";
            colObservacions.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Observacions]"));

            // Payment forms are loaded synchronously here, inside the constructor, before the grid
            // is shown.
            FormaPagament gestorFormesPagaments = new FormaPagament();
            gestorFormesPagaments.fillAllFormesPagaments();

            GridViewComboBoxColumn colFormesPagaments = new GridViewComboBoxColumn();
            colFormesPagaments.Header = idiomas.forma_de_pago;
            colFormesPagaments.UniqueName = "Id_FormaPagament";
            colFormesPagaments.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new System.Windows.Data.Binding("[Id_FormaPagament]"));
            // The combo column shows NomFormaPagament for each row's Id_FormaPagament; searching
            // on this column compares the id, not the displayed name.
            colFormesPagaments.ItemsSource = gestorFormesPagaments.DataSet.FormesPagaments;
            colFormesPagaments.DisplayMemberPath = "NomFormaPagament";
            colFormesPagaments.SelectedValueMemberPath = "Id_FormaPagament";

            RadGridProveidors.Columns.Add(colId_Entitat);
            RadGridProveidors.Columns.Add(colId_Proveidor);
            RadGridProveidors.Columns.Add(CodiProveidor);
            RadGridProveidors.Columns.Add(colDataAltaEntitat);
            RadGridProveidors.Columns.Add(colDni);
            RadGridProveidors.Columns.Add(colNomFiscal);
            RadGridProveidors.Columns.Add(colNomComercial);
            RadGridProveidors.Columns.Add(colDomiciliHTML);
            RadGridProveidors.Columns.Add(colObservacions);
            RadGridProveidors.Columns.Add(colFormesPagaments);
        }

        /// <summary>
        /// Mira que les files dels proveïdors del grid contenen el text introduit
        /// </summary>
        private bool HasColumnsMatches(DataRow row)
        {
            bool hasMatch = false;
            // Blank or whitespace-only text matches every row.
            if (txtSearchText.Text.Trim().Length == 0)
                return true;
            else
            {
                // Escaping makes the text match literally, so characters such as "." or "(" act as
                // plain characters. Upper-casing both sides makes the match case-insensitive:
                // "ana" becomes "ANA", which matches "MARIANA S.L." from NomFiscal "Mariana S.L.".
                Regex rx = new Regex(Regex.Escape(txtSearchText.Text.Trim().ToUpper()));
                foreach (Telerik.Windows.Controls.GridViewColumn column in RadGridProveidors.Columns)
                {
                    // Columns with no UniqueName, or whose name is not a column of the table, are
                    // skipped; the first matching column ends the loop.
                    if (column.UniqueName != null && column.UniqueName.Length > 0)
                    {
                        if (row.Table.Columns.Contains(column.UniqueName))
                            if (rx.IsMatch(row[column.UniqueName].ToString().ToUpper()))
                            { hasMatch = true; break; }
                    }
                }
                return hasMatch;
            }
        }
    }
}
