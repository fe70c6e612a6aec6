/*
 * Shows the client list in a Telerik grid, filters it by free text, and lets the user add, edit,
 * delete and export clients. Loading and deleting share one BackgroundWorker, and the _arguments
 * string set just before RunWorkerAsync picks what it does. The completion handler then either
 * runs Search or binds the grid to a copy of the non-deleted rows held by _gestorClients. Deleting
 * passes the selected row to the worker through _rowClient and goes ahead only when the client has
 * no rows in the three document managers. Editing starts a separate STA thread that posts the
 * editor's construction to the dispatcher.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.BLL.TipusIva;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.Publicitat;
using Sys.CoreGestor.BLL.FormesPagaments;
using Sys.CoreGestor.BLL.Idiomes;
using TelleZo.Editors.Entitats;
using TelleZo.Resources;
using TelleZo.Resources.idiomas;
using Telerik.Windows.Controls;
using TelleZo.Layout;
using Telerik.Windows.Data;
using System.Data;
using Telerik.Windows.Controls.GridView;
using System.Text.RegularExpressions;
using TelleZo.Controls;

namespace TelleZo.Llistats.Entitats
{
    using Idioma = global::Sys.CoreGestor.BLL.Idiomes.Idioma;
    using Publicitat = global::Sys.CoreGestor.BLL.Publicitat.Publicitat;
    public partial class LlistatClients : UserControl
    {
        #region Variables

        /// <summary>
        /// Serves both the "Loading" and "Deleting" runs; every start is guarded by IsBusy because
        /// RunWorkerAsync throws while a run is still in progress.
        /// </summary>
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Assigned by the host; it is passed to TancarDocument and to the editors so they open and
        /// close panes in the same group.
        /// </summary>
        public RadPaneGroup RadPaneGroup;
        /// <summary>
        /// Holds the full client list. It is refilled on each load and after a successful delete,
        /// and both Search and the completion handler read from its ClientsVista table.
        /// </summary>
        private Client _gestorClients = new Client ();

        /// <summary>
        /// Set on the UI thread from the grid selection before editing or deleting; the worker and
        /// EditClient read Id_Client, Id_Entitat and NomFiscal from it.
        /// </summary>
        private DSEntitats.ClientsVistaRow _rowClient;
        /// <summary>
        /// Mode flag holding "Loading", "Deleting" or "Editing"; DoWork and RunWorkerCompleted
        /// branch on it, and neither has a branch for "Editing".
        /// </summary>
        private string _arguments;
        private Entitat entitat;
        /// <summary>
        /// Holds the result of cli.Save from the last delete; the completion handler refreshes the
        /// grid after a delete only when it is true.
        /// </summary>
        private Boolean _saved = false;

        #endregion
        #region Load
        /// <summary>
        /// Grid columns are built before any data loads, and InicialitzarClients fills its lookup
        /// tables synchronously here on the UI thread.
        /// </summary>
        public LlistatClients()
        {
            InitializeComponent();
            InicialitzarClients();

            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);

            // Every rebind changes Items, including a search with no matches, so Edit and Delete
            // stay disabled while the grid is empty.
            RadGridClients.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);

            this.Loaded += new RoutedEventHandler(LlistatClients_Loaded); 
        }

        void LlistatClients_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the control re-enters the visual tree; the guard skips
            // the load while a run is still in progress.
            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Loading";
                busyIndicator.BusyContent = idiomas.cargando_clientes;
                busyIndicator.IsBusy = true;
                
                _backgroundWorker.RunWorkerAsync();
            }
        }
        #endregion
        #region BackGround

        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridClients.Items.Count > 0;
        }

        /// <summary>
        /// Runs on the worker thread. Dialogs and pane closing are posted to the dispatcher instead
        /// of touching the UI directly.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Only refills the data; binding it to the grid happens in RunWorkerCompleted on the
            // UI thread.
            if (_arguments == "Loading") _gestorClients.fillAllClients();

            if (_arguments == "Deleting")
            {
                using (Client cli = new Client ())
                {
                    // Reloads the client by id to get a row that can be deleted. If it does not
                    // load, nothing else runs and _saved keeps its previous value.
                    cli.fillClient(_rowClient.Id_Client);
                    if (cli.Loaded)
                    {
                        AlbaraVenda gestorAlbarans = new AlbaraVenda();
                        gestorAlbarans.fillAlbaransClient(_rowClient.Id_Client);

                        FacturaVenda gestorFactures = new FacturaVenda();
                        gestorFactures.fillFacturesClient(_rowClient.Id_Client);

                        PressupostVenda gestorPressupostos = new PressupostVenda();
                        gestorPressupostos.fillPressupostosClient(_rowClient.Id_Client);

                        // Counts the client's rows in the three managers, skipping rows marked
                        // Deleted. For example, 2 + 0 + 1 gives 3, and the delete is refused with
                        // the mb_llistatclients_2 warning.
                        Int32 numDocuments = gestorAlbarans.DataSet.AlbaransVendaVista.Cast<DSDocuments.AlbaransVendaVistaRow>().Where(rowAlb => rowAlb.RowState != DataRowState.Deleted && rowAlb.Id_Client == _rowClient.Id_Client).Count();
                        numDocuments += gestorPressupostos.DataSet.PressupostosVendaVista.Cast<DSDocuments.PressupostosVendaVistaRow>().Where(rowPre => rowPre.RowState != DataRowState.Deleted && rowPre.Id_Client == _rowClient.Id_Client).Count();
                        numDocuments += gestorFactures.DataSet.FacturesVendaVista.Cast<DSDocuments.FacturesVendaVistaRow>().Where(rowFac => rowFac.RowState != DataRowState.Deleted && rowFac.Id_Client == _rowClient.Id_Client).Count();

                        if (numDocuments == 0)
                        {
                            // Delete only marks the row; Save writes it. A false result shows the
                            // warning that names the client's fiscal name.
                            cli.FilaClient.Delete();
                            _saved = cli.Save();

                            if (_saved)
                            {
                                // The list is refilled on the worker thread so that the completion
                                // handler binds a list without the deleted client.
                                _gestorClients.fillAllClients();
                                // Closes any open editor pane for this client, keyed "Client" plus
                                // its id, on the UI thread.
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, delegate ()
                                {
                                    Functions.TancarDocument(RadPaneGroup, "Client" + _rowClient.Id_Client, "Clients");
                                });
                            }
                            else
                            {
                                this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, delegate ()
                                {
                                    Notificacio notificacio = new Notificacio(Notificacio.TipusMissatge.Advertencia, idiomas.mb_llistatclients_1 + _rowClient.NomFiscal.ToString() + idiomas.mb_se_esta_utilizando_en_la_aplicacion, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                                    notificacio.ShowDialog();
                                    notificacio.Dispose();
                                });
                            }
                        }
                        else
                        {
                            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, delegate ()
                            {
                                Notificacio notificacio = new Notificacio(Notificacio.TipusMissatge.Advertencia, idiomas.mb_llistatclients_2, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                                notificacio.ShowDialog();
                                notificacio.Dispose();
                            });
                        }
                        // The three document managers are disposed by hand; cli is disposed by the
                        // using block.
                        gestorAlbarans.Dispose();
                        gestorFactures.Dispose();
                        gestorPressupostos.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. An error only shows its message; otherwise the grid is rebuilt
        /// after a load or a saved delete, and the busy indicator is cleared in every case.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            else if (_arguments == "Loading" || (_arguments == "Deleting" && _saved))
            {
                // Reapplies an active filter so a refresh keeps the user's search.
                if (this.txtSearchText.Text.Length > 0) Search();
                else
                {
                    // Merge copies the non-deleted rows into a new DSEntitats. The grid binds to
                    // that copy, not to _gestorClients' own table.
                    DSEntitats.ClientsVistaRow[] rows = _gestorClients.DataSet.ClientsVista.Cast<DSEntitats.ClientsVistaRow>().Where(cli => cli.RowState != DataRowState.Deleted).ToArray();
                    DSEntitats clients = new DSEntitats();
                    clients.Merge(rows);
                    RadGridClients.DataContext = clients;
                    RadGridClients.ItemsSource = clients.ClientsVista;
                    RadGridClients.Rebind();
                }
            }
            busyIndicator.IsBusy = false;
        }
        #endregion

        #region Button Events
        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // The editor is opened only when its constructor reports it loaded. Delete is disabled
            // in the editor because a new client has nothing to delete yet.
            // Entities like the new one are offered first (GridLevenshtein): a chosen one becomes the
            // new client, "create new" gives -1 and a new entity; cancelling opens nothing.
            GridLevenshtein similars = new GridLevenshtein();
            similars.Owner = Application.Current.MainWindow;
            similars.ShowDialog();
            if (!similars.GoodClosed) return;
            Entitat editorEntitat = new Entitat(-1, similars.Id_Entitat, (int)FunctionsMimezo.TipusEntitat.Client);
            if (editorEntitat.EstaCarregat)
            {
                editorEntitat.BtEliminar.IsEnabled = false;
                editorEntitat.RadPaneGroup = this.RadPaneGroup;
                editorEntitat.NovaEntitat(editorEntitat);
            }
        }

        /// <summary>
        /// Also called on a grid double-click; does nothing when no row is selected.
        /// </summary>
        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridClients.SelectedItem != null)
            {
                _rowClient = (DSEntitats.ClientsVistaRow)RadGridClients.SelectedItem;
                busyIndicator.BusyContent = idiomas.cargando_cliente + " " + _rowClient.NomFiscal + " ...";
                busyIndicator.IsBusy = true;
                // No branch in the worker handlers uses "Editing"; the value just replaces the
                // previous mode.
                _arguments = "Editing";
                // EditClient runs on its own STA thread and hands the editor construction to the
                // dispatcher, while the busy indicator keeps animating on the UI thread.
                System.Threading.Thread th1 = new System.Threading.Thread(new System.Threading.ThreadStart(EditClient));
                th1.SetApartmentState(System.Threading.ApartmentState.STA);
                th1.IsBackground = true;
                th1.Start();
            }
        }

        /// <summary>
        /// Asks for confirmation first. If the worker is busy, a confirmed delete is dropped
        /// without any message.
        /// </summary>
        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridClients .SelectedItem  != null)
            {
                _rowClient = (DSEntitats.ClientsVistaRow)RadGridClients.SelectedItem;
                // Characters 13 and 10 put a CR LF line break between the question and the "cannot
                // be undone" warning.
                if (MessageBox.Show(idiomas.mb_llistatclients_3 + _rowClient.NomFiscal.ToString() + "?" + Strings.Chr(13) + Strings.Chr(10) + idiomas.mb_el_proceso_no_se_puede_revertir, idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    if (!_backgroundWorker.IsBusy)
                    {
                        _arguments = "Deleting";
                        busyIndicator.BusyContent = idiomas.eliminando_cliente;
                        busyIndicator.IsBusy = true;
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Filters the full list with HasColumnsMatches into a new DSEntitats and binds the grid to
        /// it. With zero matches the grid is unbound, which empties it and disables Edit and
        /// Delete. If the list itself is empty, the grid is left as it is.
        /// </summary>
        private void Search()
        {
            if (_gestorClients.DataSet.ClientsVista.Rows.Count > 0)
            {
                // The same query runs twice: once here to count matches, and again to build the
                // array that is bound.
                Int32 val = _gestorClients.DataSet.ClientsVista.Cast<DSEntitats.ClientsVistaRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).Count();
                
                if (val > 0)
                {
                    var ress = _gestorClients.DataSet.ClientsVista.Cast<DSEntitats.ClientsVistaRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).ToArray();

                    DSEntitats clients = new DSEntitats();
                    clients.Merge(ress);
                    RadGridClients.DataContext = clients;
                    RadGridClients.ItemsSource = clients.ClientsVista;
                    RadGridClients.Rebind();
                }
                else
                {
                    RadGridClients.DataContext = null;
                    RadGridClients.ItemsSource = null;
                    RadGridClients.Rebind();
                }
            }
        }

        /// <summary>
        /// Clears the search text and reloads every client from the data layer; the reload is
        /// skipped while the worker is busy.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            txtSearchText.Text = "";
            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Loading";
                busyIndicator.BusyContent = idiomas.cargando_clientes;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Setting PageSize to 0 turns paging off so the export gets all rows instead of the
        /// current page; the old size is restored afterwards.
        /// </summary>
        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            int currentPageSize = radDataPager1.PageSize;
            radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(RadGridClients);
            radDataPager1.PageSize = currentPageSize;
        }

        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            // Closes this list's pane, which is keyed "Clients".
            Functions.TancarDocument(RadPaneGroup, "Clients", "Home");
        }

        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys rejected by both Helpers.IsValidKey and Helpers.IsValidLetterKey are marked
            // handled, so they never reach the text box.
            if (!Helpers.IsValidKey(e) && !Helpers.IsValidLetterKey(e)) e.Handled = true;
        }

        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
             // Refilters the whole list on the UI thread after every key release.
             Search();
        }

        private void RadGridClients_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BtnEditar_Click(sender, e);
        }

        #endregion

        /// <summary>
        /// Runs on the STA thread started by BtnEditar_Click. Building the editor, EditarEntitat
        /// and the busy reset are marshalled back to the UI thread's dispatcher.
        /// TipusEntitat 0 is the same value that BtnAfegir_Click passes for a new client.
        /// </summary>
        private void EditClient()
        {
            // The whole body is queued, so this thread returns at once and the editor is built on
            // the UI thread.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, delegate ()
            {
                entitat = new Entitat();
                entitat.Id = _rowClient.Id_Client;
                entitat.Id_Entitat = _rowClient.Id_Entitat;
                entitat.TipusEntitat = (int)FunctionsMimezo.TipusEntitat.Client;
                entitat.RadPaneGroup = RadPaneGroup;
                // Delete is enabled here because an existing client is being edited.
                entitat.BtEliminar.IsEnabled = true;
                entitat.EditarEntitat();
                // Runs after EditarEntitat returns, so the busy indicator stays up while the
                // editor loads.
                busyIndicator.IsBusy = false;
            });
        }

        /// <summary>
        /// Builds the grid columns in code. Each UniqueName must equal a ClientsVista column name
        /// because HasColumnsMatches reads row values by it. The lookup managers created here load
        /// their data synchronously.
        /// </summary>
        private void InicialitzarClients()
        {
            RadGridClients.Columns.Clear();
            RadGridClients.AutoGenerateColumns = false;

            GridViewDataColumn col = new GridViewDataColumn();
            col.Header = idiomas.id_entitat;
            col.UniqueName = "Id_Entitat";
            col.TextAlignment = TextAlignment.Right;
            // The "[Name]" path binds through the row's column indexer rather than a property.
            col.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Id_Entitat]"));
            // Hidden columns stay in Columns, so HasColumnsMatches still searches their ids.
            col.IsVisible = false;

            GridViewDataColumn Id_Client = new GridViewDataColumn();
            Id_Client.Header = idiomas.id_client;
            Id_Client.UniqueName = "Id_Client";
            Id_Client.TextAlignment = TextAlignment.Right;
            Id_Client.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Id_Client]"));
            Id_Client.IsVisible = false;

            GridViewDataColumn CodiClient = new GridViewDataColumn();
            CodiClient.Header = idiomas.codigo_cliente;
            CodiClient.UniqueName = "CodiClient";
            CodiClient.TextAlignment = TextAlignment.Right;
            CodiClient.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[CodiClient]"));

            GridViewDateColumn DataAlta = new GridViewDateColumn();
            DataAlta.Header = idiomas.fecha_alta;
            DataAlta.UniqueName = "DataAlta";
            DataAlta.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[DataAlta]"));
            // This pattern sets only how the date is displayed; search compares the value's own
            // ToString text instead.
            DataAlta.DataFormatString = "dd/MM/yyyy";

            GridViewDataColumn DNI = new GridViewDataColumn();
            DNI.Header = idiomas.dni_nif_nie;
            DNI.UniqueName = "DNI";
            DNI.TextAlignment = TextAlignment.Right;
            DNI.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[DNI]"));

            GridViewDataColumn NomFiscal = new GridViewDataColumn();
            NomFiscal.Header = idiomas.nombre_fiscal;
            NomFiscal.UniqueName = "NomFiscal";
            NomFiscal.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[NomFiscal]"));

            GridViewDataColumn NomComercial = new GridViewDataColumn();
            NomComercial.Header = idiomas.nombre_comercial;
            NomComercial.UniqueName = "NomComercial";
            NomComercial.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[NomComercial]"));
            
            GridViewDataColumn Domicili = new GridViewDataColumn();
            Domicili.Header = idiomas.direccion;
            Domicili.UniqueName = "Domicili";
            Domicili.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Domicili]"));

            GridViewDataColumn Observacions = new GridViewDataColumn();
            Observacions.Header = idiomas.observaciones;
            Observacions.UniqueName = "Observacions";
            Observacions.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Observacions]"));

            // All tariffs are loaded so the combo column can show a tariff's Nom for the row's
            // Id_Tarifa value.
            Tarifa tarifa = new Tarifa();
            tarifa.fillAllTarifes();
            GridViewComboBoxColumn Id_Tarifa = new GridViewComboBoxColumn();
            Id_Tarifa.Header = idiomas.tarifa;
            Id_Tarifa.UniqueName = "Id_Tarifa";
            Id_Tarifa.SetBinding(ComboBox.SelectedValueProperty, new System.Windows.Data.Binding("[Id_Tarifa]"));
            Id_Tarifa.ItemsSource = tarifa.DataSet.Tarifes;
            Id_Tarifa.DisplayMemberPath = "Nom";
            Id_Tarifa.SelectedValueMemberPath = "Id_Tarifa";

            TipusIva tipusIva = new TipusIva();
            tipusIva.fillAllTipusIva();
            GridViewComboBoxColumn Id_TipusIva = new GridViewComboBoxColumn();
            Id_TipusIva.Header = idiomas.impuesto;
            Id_TipusIva.UniqueName = "Id_TipusIva";
            Id_TipusIva.SetBinding(ComboBox.SelectedValueProperty, new System.Windows.Data.Binding("[Id_TipusIva]"));
            Id_TipusIva.ItemsSource = tipusIva.DataSet.TipusIva;
            Id_TipusIva.DisplayMemberPath = "Nom";
            Id_TipusIva.SelectedValueMemberPath = "Id_TipusIva";

            Idioma idioma = new Idioma();
            idioma.fillAllIdiomes();
            GridViewComboBoxColumn Id_Llenguatge = new GridViewComboBoxColumn();
            Id_Llenguatge.Header = idiomas.idioma;
            Id_Llenguatge.UniqueName = "Id_Llenguatge";
            Id_Llenguatge.SetBinding(ComboBox.SelectedValueProperty, new System.Windows.Data.Binding("[Id_Llenguatge]"));
            Id_Llenguatge.ItemsSource = idioma.DataSet.Idiomes;
            Id_Llenguatge.DisplayMemberPath = "Nom";
            // The row column is Id_Llenguatge, but the lookup's key is named Id_Idioma, so the
            // value member path differs from the bound column.
            Id_Llenguatge.SelectedValueMemberPath = "Id_Idioma";

            GridViewDataColumn TexteDocuments = new GridViewDataColumn();
            TexteDocuments.Header = idiomas.texto_documentos;
            TexteDocuments.UniqueName = "TexteDocuments";
            TexteDocuments.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[TexteDocuments]"));

            Publicitat publicitat = new Publicitat();
            publicitat.fillAllPublicitat();
            GridViewComboBoxColumn Id_Publicitat = new GridViewComboBoxColumn();
            Id_Publicitat.Header = idiomas.origen_publicitario;
            Id_Publicitat.UniqueName = "Id_Publicitat";
            Id_Publicitat.SetBinding(ComboBox.SelectedValueProperty, new System.Windows.Data.Binding("[Id_Publicitat]"));
            Id_Publicitat.ItemsSource = publicitat.DataSet.Publicitat;
            Id_Publicitat.DisplayMemberPath = "Nom";
            Id_Publicitat.SelectedValueMemberPath = "Id_Publicitat";

            FormaPagament forma = new FormaPagament();
            forma.fillAllFormesPagaments();
            GridViewComboBoxColumn Id_FormaPagament = new GridViewComboBoxColumn();
            Id_FormaPagament.Header = idiomas.forma_de_pago;
            Id_FormaPagament.UniqueName = "Id_FormaPagament";
            Id_FormaPagament.SetBinding(ComboBox.SelectedValueProperty, new System.Windows.Data.Binding("[Id_FormaPagament]"));
            Id_FormaPagament.ItemsSource = forma.DataSet.FormesPagaments;
            Id_FormaPagament.DisplayMemberPath = "NomFormaPagament";
            Id_FormaPagament.SelectedValueMemberPath = "Id_FormaPagament";

            // Shown as a percentage: the "p" format multiplies by 100, so 0.15 shows as 15 % in
            // the current culture's layout.
            GridViewMaskedTextBoxColumn Retencio = new GridViewMaskedTextBoxColumn();
            Retencio.Header = idiomas.retencion;
            Retencio.UniqueName = "Retencio";
            Retencio.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Retencio]"));
            Retencio.MaskType = Telerik.Windows.Controls.MaskType.Numeric;
            Retencio.Mask = "p";
            Retencio.DataFormatString = "{0:p}";

            // Columns display in the order they are added; the first two are hidden.
            this.RadGridClients.Columns.Add(col);
            this.RadGridClients.Columns.Add(Id_Client);
            this.RadGridClients.Columns.Add(CodiClient);
            this.RadGridClients.Columns.Add(DataAlta);
            this.RadGridClients.Columns.Add(DNI);
            this.RadGridClients.Columns.Add(NomFiscal);
            this.RadGridClients.Columns.Add(NomComercial);
            this.RadGridClients.Columns.Add(Domicili);
            this.RadGridClients.Columns.Add(Observacions);
            this.RadGridClients.Columns.Add(Id_Tarifa);
            this.RadGridClients.Columns.Add(Id_TipusIva);
            this.RadGridClients.Columns.Add(Id_Llenguatge);
            this.RadGridClients.Columns.Add(Id_Publicitat);
            this.RadGridClients.Columns.Add(Id_FormaPagament);
            this.RadGridClients.Columns.Add(Retencio);
        }

        /// <summary>
        /// Case-insensitive substring match of the search text against every grid column that
        /// exists in the row's table. Returns true on the first hit.
        /// </summary>
        private Boolean HasColumnsMatches(DataRow row)
        {
            Boolean match = false;
            // Empty or whitespace-only text matches every row.
            if (txtSearchText.Text.Trim().Length == 0) return true;

            // Escaping makes the text literal, so "a.b" matches only "A.B" and not "AXB". Both
            // sides are upper-cased to ignore case.
            Regex rx = new Regex(Regex.Escape(txtSearchText.Text.Trim().ToUpper()));
            foreach (Telerik.Windows.Controls.GridViewColumn col in RadGridClients.Columns)
            {
                if (col.UniqueName != null && col.UniqueName.Length > 0)
                {
                    if (row.Table.Columns.Contains(col.UniqueName))
                    {
                        // Compares raw values as strings. Combo columns therefore match on the
                        // stored id, not the displayed name: searching "3" matches a row whose
                        // Id_Tarifa is 3. Null values become empty strings.
                        if (rx.IsMatch(row[col.UniqueName].ToString().ToUpper()))
                        {
                            match = true;
                            break;
                        }
                    }
                }
            }
            // False when no searchable column holds the text.
            return match;
        }
    }
}
