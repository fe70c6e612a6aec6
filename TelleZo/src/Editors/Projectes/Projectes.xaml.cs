/*
 * Builds a WPF editor panel for one project. It loads or creates the project row through a
 * Projecte business object, binds the name, description and dates, and lists the project's
 * Pressupost, Comanda, Albara, Factura and Rebut rows in grids with summed footers. Saving runs on
 * a BackgroundWorker whose handlers read the shared _arguments string. Delete and close act on the
 * same business object and then call Functions.TancarDocument on RadPaneGroup. Opening a listed
 * document or a Rebut dialog copies the selected row's keys into fields, starts a short thread and
 * posts the real work back to the dispatcher.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreGestor.DAL.Projectes;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;
using TelleZo.Layout;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.BLL.StoredFiles;
using Sys.CoreGestor.Common.Utility;

namespace TelleZo.Editors.Projectes
{
    /// <summary>
    /// Lógica de interacción para Projectes.xaml
    /// </summary>
    public partial class Projectes : Grid
    {
        /// <summary>
        /// Wraps _loaded. InicialitzarProjecte sets it to say whether a project row was obtained,
        /// and reads it straight away to choose between binding the form and showing the error box.
        /// Because it is public, the code that built the panel can also read it after the
        /// constructor returns.
        /// </summary>
        public bool EstaCarregat
        {
            get { return _loaded; }
            set { _loaded = value; }
        }
        #region Declaraciones
        /// <summary>
        /// Row taken from _gestorProjectes once loading succeeds. It stays null when loading fails.
        /// It is only read in EditarProjecte, to put the project name into the tab header.
        /// </summary>
        private DSProjectes.ProjectesRow _editorProjecteRow = null;
        private bool _loaded = false;
        /// <summary>
        /// Id passed to the constructor, where -1 asks for a new project. It is used for the
        /// attachment lookup and for the pane name "Projecte" + id. BtSortir uses its sign to
        /// choose between that name and plain "Projecte".
        /// </summary>
        private int _idProjecte = 0;
        /// <summary>
        /// Holds the last document editor built by NewDocument. Each new Editar request replaces
        /// it.
        /// </summary>
        private TelleZo.Editors.Documents.Documents FrmDocument;
        /// <summary>
        /// _idDocument, _tipusDocument, _idNumeracio and _numeroDocument carry the selected row's
        /// keys from the Editar methods to NewDocument, which reads them later on the dispatcher.
        /// _idDocument alone is also the key ViewRebuts loads.
        /// </summary>
        private long _idDocument = 0;
        private int _tipusDocument = 0;
        private int _idNumeracio = 0;
        private string _numeroDocument;
        /// <summary>
        /// Names the pending action: "Saving", "Editing" or "Payments". Only "Saving" changes what
        /// the worker handlers do. It must be set before RunWorkerAsync so that DoWork and
        /// RunWorkerCompleted see the same value.
        /// </summary>
        private string _arguments;
        /// <summary>
        /// Runs _gestorProjectes.Save off the UI thread. Every start is guarded by IsBusy, because
        /// RunWorkerAsync on a busy BackgroundWorker throws InvalidOperationException.
        /// </summary>
        BackgroundWorker _backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// The single business object behind the form. The text boxes are bound to its
        /// FilaProjecte, the date pickers write to that row, and Save, Delete and HasChanges all
        /// act on its DataSet.
        /// </summary>
        private Sys.CoreGestor.BLL.Projectes.Projecte _gestorProjectes = new Sys.CoreGestor.BLL.Projectes.Projecte();
        /// <summary>
        /// Counts Unloaded events. Only the event that brings it to exactly 2 can show the save
        /// prompt; every later Unloaded leaves it above 2 and does nothing.
        /// </summary>
        private int _count = 0;
        /// <summary>
        /// Stays false until Loaded fires and is never reset. The date-picker handlers read it to
        /// tell the selection raised by the initial binding apart from a user change.
        /// </summary>
        private bool _carregat = false;
        /// <summary>
        /// Written by DoWork on the worker thread and read in RunWorkerCompleted, which runs only
        /// after DoWork has returned. It starts true.
        /// </summary>
        private bool _saved = true;
        /// <summary>
        /// Dock group that holds this panel's tab. It must be set before NouProjecte, delete or
        /// close use it. EditarProjecte sets it on the panel it places.
        /// </summary>
        public RadPaneGroup RadPaneGroup;
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent has to run first, because InicialitzarProjecte sets DataContext and
        /// ItemsSource on controls named in the XAML. The worker handlers are attached once per
        /// instance, so every later save reuses them.
        /// </summary>
        public Projectes(int Id_Projecte)
        {
            InitializeComponent();
            InicialitzarProjecte(Id_Projecte);
            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
            this.Unloaded += Projectes_Unloaded;
            this.Loaded += Projectes_Loaded;
        }
        #endregion

        #region [Procedimientos]

        /// <summary>
        /// Picks the load path from the id. For -1, CreateNewMainObject's result becomes
        /// EstaCarregat and the new row is kept. Any other id goes through fillProjecte, and the
        /// gestor's Loaded flag is checked. Example: an id that fillProjecte cannot load shows
        /// mb_projectes_1, leaves EstaCarregat false, and then the final branch shows mb_error as
        /// well, so the user sees two boxes and no bindings are made.
        /// </summary>
        private void InicialitzarProjecte(int Id_Projecte)
        {
            this._idProjecte = Id_Projecte;
            // Inicializar el gestor segun venga Id_Proyecto
            if (Id_Projecte == -1)
            {
                // A new project skips the Loaded check; success depends only on the value
                // CreateNewMainObject returns.
                EstaCarregat = _gestorProjectes.CreateNewMainObject();
                this._editorProjecteRow = _gestorProjectes.FilaProjecte;
            }
            else
            {
                _gestorProjectes.fillProjecte(Id_Projecte);
                // Comprobar si el objeto state ha obtenido los datos necesarios para el formulario, si no, está vacío, ajá
                if (_gestorProjectes.Loaded == false)
                {
                    System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_projectes_1);
                    this.EstaCarregat = false;
                }
                else
                {
                    // The row is kept only on success, so _editorProjecteRow stays null for a
                    // project that could not be read.
                    this._editorProjecteRow = _gestorProjectes.FilaProjecte;
                    this.EstaCarregat = true;
                }
            } // Fin else
            // Si he cargado el projecte
            if (this.EstaCarregat)
            {
                // Bindings, lookups and grids are filled only for a loaded row. Everything in
                // InicialitzarDataContextProjecte dereferences FilaProjecte.
                InicialitzarDataContextProjecte();
            }
            else
            {
                this.Unloaded -= Projectes_Unloaded;
                this.Loaded -= Projectes_Loaded;
                System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_error);
            }
        }

        /// <summary>
        /// Opens the gate for the date pickers. From here on every SelectionChanged with a value is
        /// written to the project row.
        /// </summary>
        void Projectes_Loaded(object sender, RoutedEventArgs e)
        {
            this._carregat = true;
        }

        /// <summary>
        /// Offers to save unsaved edits when the panel is unloaded, but only on the second Unloaded
        /// event. Trace: the first Unloaded sets _count to 1 and returns; the second sets it to 2
        /// and runs the check; a third makes 3 and is ignored. A No answer, an invalid name or a
        /// busy worker all end the handler without saving.
        /// </summary>
        void Projectes_Unloaded(object sender, RoutedEventArgs e)
        {
            // Para evitar un error de concurrencia debemos de contar dos cargas, control de número yuju.
            this._count++;
            if (this._count == 2)
            {
                // HasChanges covers the whole DataSet, so any modified table raises the prompt,
                // not only the project row.
                if (_gestorProjectes.DataSet.HasChanges())
                {
                    // Si la fila ha omitido la confirmacion no nos interesa pedir guardar cambios, ¿Hay cambios? ¿es la fila que digo? ¿No está confirmada? ¡Guardando!
                    DSProjectes.ProjectesRow projecte = (DSProjectes.ProjectesRow)((DSProjectes)_gestorProjectes.DataSet).Projectes.Rows[0];
                    // The name in the prompt comes from the first row of the Projectes table
                    // rather than from FilaProjecte. The prompt is a Yes/No box, and only Yes
                    // continues.
                    if (System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_projectes_4 + projecte.Nom + TelleZo.Resources.idiomas.idiomas.mb_quieres_guardar_los_cambios,
                    TelleZo.Resources.idiomas.idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                    {
                        // IsValidForm pushes the name field into the row first, so its validation
                        // result is current.
                        if (IsValidForm())
                        {
                            // He entrado en un nuevo método, compruebo que el hilo no esté aún procesando la orden
                            if (!_backgroundWorker.IsBusy)
                            {
                                // Sets the argument before starting, so DoWork calls Save and the
                                // completion handler shows the result message.
                                _arguments = "Saving";
                                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.guardando_proyecto + " " + projecte.Nom + "...";
                                busyIndicator.IsBusy = true;
                                _backgroundWorker.RunWorkerAsync();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Crear_el_data_context_de_todo_lo_necesario
        /// </summary>
        /// <remarks></remarks>
        private void InicialitzarDataContextProjecte()
        {
            // Fills the form after the project row is known. It shows the attachment count, binds
            // the four project fields, gives every combo column its lookup list, and then builds
            // the grids and their footers in that order. The attachment badge is written only when
            // there is at least one file; with none, the text from the XAML stays.
            using (var editorArxiu = new StoredFile())
            {
                // Inicializar los ficheros adjuntos
                editorArxiu.fillStoredFiles(this._idProjecte, StoredFile.eTipoObjeto.Proyecto);
                if (editorArxiu.Count > 0)
                    BtNumDocument.Text = "(" + editorArxiu.Count.ToString() + ")";
            }
            // Each of the four editors binds to the gestor's current row, which for a new project
            // is the row CreateNewMainObject produced.
            TxtNom.DataContext = _gestorProjectes.FilaProjecte;
            TxtDescripcio.DataContext = _gestorProjectes.FilaProjecte;
            TxtDataInici.DataContext = _gestorProjectes.FilaProjecte;
            TxtDataFinal.DataContext = _gestorProjectes.FilaProjecte;
            #region [Cargar comboBoxes]
            // A second Projecte instance, separate from _gestorProjectes, loads every project. Its
            // Projectes table becomes the item list of the five project combo columns, so editing
            // this form never touches that list.
            using (var editorProjecte = new Sys.CoreGestor.BLL.Projectes.Projecte())
            {
                editorProjecte.fillAllProjectes();
                PresProjecte.ItemsSource = ((DSProjectes)editorProjecte.DataSet).Projectes;
                PedProjecte.ItemsSource = ((DSProjectes)editorProjecte.DataSet).Projectes;
                AlbProjecte.ItemsSource = ((DSProjectes)editorProjecte.DataSet).Projectes;
                FacProjecte.ItemsSource = ((DSProjectes)editorProjecte.DataSet).Projectes;
                FacProjectePagada.ItemsSource = ((DSProjectes)editorProjecte.DataSet).Projectes;
            }
            // One Tarifes table serves five columns. Each shows Nom and stores Id_Tarifa, so the
            // value written back is the tariff id.
            using (var editorTarifa = new Sys.CoreGestor.BLL.Tarifes.Tarifa())
            {
                editorTarifa.fillAllTarifes();
                PresId_Tarifa.ItemsSource = editorTarifa.DataSet.Tarifes;
                PresId_Tarifa.DisplayMemberPath = "Nom";
                PresId_Tarifa.SelectedValueMemberPath = "Id_Tarifa";
                PedId_Tarifa.ItemsSource = editorTarifa.DataSet.Tarifes;
                PedId_Tarifa.DisplayMemberPath = "Nom";
                PedId_Tarifa.SelectedValueMemberPath = "Id_Tarifa";
                AlbId_Tarifa.ItemsSource = editorTarifa.DataSet.Tarifes;
                AlbId_Tarifa.DisplayMemberPath = "Nom";
                AlbId_Tarifa.SelectedValueMemberPath = "Id_Tarifa";
                FacId_Tarifa.ItemsSource = editorTarifa.DataSet.Tarifes;
                FacId_Tarifa.DisplayMemberPath = "Nom";
                FacId_Tarifa.SelectedValueMemberPath = "Id_Tarifa";
                FacId_TarifaPagada.ItemsSource = editorTarifa.DataSet.Tarifes;
                FacId_TarifaPagada.DisplayMemberPath = "Nom";
                FacId_TarifaPagada.SelectedValueMemberPath = "Id_Tarifa";
            }
            // Same pattern for payment forms: NomFormaPagament is displayed and Id_FormaPagament
            // is stored, across five columns.
            using (var editorFormesPagaments = new Sys.CoreGestor.BLL.FormesPagaments.FormaPagament())
            {
                editorFormesPagaments.fillAllFormesPagaments();
                PresId_FormaPagament.ItemsSource = editorFormesPagaments.DataSet.FormesPagaments;
                PresId_FormaPagament.DisplayMemberPath = "NomFormaPagament";
                PresId_FormaPagament.SelectedValueMemberPath = "Id_FormaPagament";
                PedId_FormaPagament.ItemsSource = editorFormesPagaments.DataSet.FormesPagaments;
                PedId_FormaPagament.DisplayMemberPath = "NomFormaPagament";
                PedId_FormaPagament.SelectedValueMemberPath = "Id_FormaPagament";
                AlbId_FormaPagament.ItemsSource = editorFormesPagaments.DataSet.FormesPagaments;
                AlbId_FormaPagament.DisplayMemberPath = "NomFormaPagament";
                AlbId_FormaPagament.SelectedValueMemberPath = "Id_FormaPagament";
                FacId_FormaPagament.ItemsSource = editorFormesPagaments.DataSet.FormesPagaments;
                FacId_FormaPagament.DisplayMemberPath = "NomFormaPagament";
                FacId_FormaPagament.SelectedValueMemberPath = "Id_FormaPagament";
                FacId_FormaPagamentPagada.ItemsSource = editorFormesPagaments.DataSet.FormesPagaments;
                FacId_FormaPagamentPagada.DisplayMemberPath = "NomFormaPagament";
                FacId_FormaPagamentPagada.SelectedValueMemberPath = "Id_FormaPagament";
            }
            // getListEstatFactura is called once per column, so the pending and paid Factura grids
            // do not share one list instance. Each shows Nom and stores EstatFactura.
            FacEstatFactura.ItemsSource = Sys.CoreGestor.BLL.Documents.Document.getListEstatFactura();
            FacEstatFactura.DisplayMemberPath = "Nom";
            FacEstatFactura.SelectedValueMemberPath = "EstatFactura";
            FacEstatFacturaPagada.ItemsSource = Sys.CoreGestor.BLL.Documents.Document.getListEstatFactura();
            FacEstatFacturaPagada.DisplayMemberPath = "Nom";
            FacEstatFacturaPagada.SelectedValueMemberPath = "EstatFactura";
            #endregion
            // The grids are filled before the footers are configured. ViewRebuts repeats the
            // Factura and footer steps after a payment change.
            InicialitzarPressupostosComandes();
            InicialitzarAlbarans();
            InicialitzarFactures();
            InicialitzarFooters();
        }

        /// <summary>
        /// One query by project fills both the Pressupost and the Comanda grids. Rows with no
        /// DataAcceptacio go to RadGridPresupuestos and accepted ones go to RadGridPedidos.
        /// Example: three non-deleted rows, one with an acceptance date, give two Pressupost rows
        /// and one Comanda row. When the query returns nothing, neither grid is given a new source.
        /// </summary>
        private void InicialitzarPressupostosComandes()
        {
            using (var editorPressupost = new PressupostVenda())
            {
                editorPressupost.FillPressupostosByProjecte(this._gestorProjectes.FilaProjecte.Id_Projecte);
                if (editorPressupost.DataSet.PressupostosVendaVista.Count > 0)
                {
                    // Each subset is merged into a fresh DSDocuments, so each grid gets its own
                    // table. EnforceConstraints is turned off so that the subset is not checked
                    // against the typed dataset's keys and relations.
                    var vistes = editorPressupost.DataSet.PressupostosVendaVista.Cast<DSDocuments.PressupostosVendaVistaRow>().Where(pres => pres.RowState != DataRowState.Deleted && pres.IsDataAcceptacioNull()).ToArray();
                    var ds = new DSDocuments();
                    ds.EnforceConstraints = false;
                    ds.Merge(vistes);
                    // Both DataContext and ItemsSource point at the new copy. Bindings that use
                    // either one see the same filtered rows.
                    RadGridPresupuestos.DataContext = ds;
                    RadGridPresupuestos.ItemsSource = ds.PressupostosVendaVista;
                    // The complementary filter: only rows that do have DataAcceptacio, which this
                    // panel lists as Comandes.
                    vistes = editorPressupost.DataSet.PressupostosVendaVista.Cast<DSDocuments.PressupostosVendaVistaRow>().Where(com => com.RowState != DataRowState.Deleted && !com.IsDataAcceptacioNull()).ToArray();
                    ds = new DSDocuments();
                    ds.EnforceConstraints = false;
                    ds.Merge(vistes);
                    RadGridPedidos.DataContext = ds;
                    RadGridPedidos.ItemsSource = ds.PressupostosVendaVista;
                    ds.Dispose();
                }
            }
        }
        /// <summary>
        /// Lists the project's Albara rows that have no DataEntrega. Rows with a delivery date are
        /// not shown anywhere in this panel. Deleted rows are skipped, and an empty query leaves
        /// the grid as it was.
        /// </summary>
        private void InicialitzarAlbarans()
        {
            using (var editorAlbara = new AlbaraVenda())
            {
                editorAlbara.FillAlbaransByProjecte(this._gestorProjectes.FilaProjecte.Id_Projecte);
                if (editorAlbara.DataSet.AlbaransVendaVista.Count > 0)
                {
                    var vistes = editorAlbara.DataSet.AlbaransVendaVista.Cast<DSDocuments.AlbaransVendaVistaRow>().Where(albara => albara.RowState != DataRowState.Deleted && albara.IsDataEntregaNull()).ToArray();
                    // The copy is built inside a using block, and the grid keeps the table it was
                    // given as its source.
                    using (var ds = new DSDocuments())
                    {
                        ds.EnforceConstraints = false;
                        ds.Merge(vistes);
                        RadGridAlbarans.DataContext = ds;
                        RadGridAlbarans.ItemsSource = ds.AlbaransVendaVista;
                    }
                }
            }
        }
        /// <summary>
        /// Splits the project's Factura rows by EstatFactura, with Pagada in RadGridFacturesPagades
        /// and everything else in RadGridFactures. It then splits the Rebut rows loaded with them
        /// on EstatRebut: 2 goes to RadGridRebutsPagats, any other value to RadGridRebutsPendents.
        /// Both Rebut grids get a child level of payments. The Rebut grids are only refreshed when
        /// the project has at least one Factura row.
        /// </summary>
        private void InicialitzarFactures()
        {
            using (var editorFactura = new FacturaVenda())
            {
                editorFactura.FillFacturesByProjecte(this._gestorProjectes.FilaProjecte.Id_Projecte);
                if (editorFactura.DataSet.FacturesVendaVista.Count > 0)
                {
                    // Facturas pendientes
                    var vistes = editorFactura.DataSet.FacturesVendaVista.Cast<DSDocuments.FacturesVendaVistaRow>().Where(factura => factura.RowState != DataRowState.Deleted && factura.EstatFactura != (int)Constant.EnumAccions.EstatFactura.Pagada).ToArray();
                    // A Factura in ParcialmentPagada or Cap state falls here, because the only
                    // test is inequality with Pagada.
                    var ds = new DSDocuments();
                    ds.EnforceConstraints = false;
                    ds.Merge(vistes);
                    RadGridFactures.DataContext = ds;
                    RadGridFactures.ItemsSource = ds.FacturesVendaVista;
                    // Facturas pagadas
                    vistes = editorFactura.DataSet.FacturesVendaVista.Cast<DSDocuments.FacturesVendaVistaRow>().Where(factura => factura.RowState != DataRowState.Deleted && factura.EstatFactura == (int)Constant.EnumAccions.EstatFactura.Pagada).ToArray();
                    ds = new DSDocuments();
                    ds.EnforceConstraints = false;
                    ds.Merge(vistes);
                    RadGridFacturesPagades.DataContext = ds;
                    RadGridFacturesPagades.ItemsSource = ds.FacturesVendaVista;
                    ds.Dispose();
                    // Recibos pendientes
                    var vistesRebuts = editorFactura.DataSet.RebutsVista.Cast<DSDocuments.RebutsVistaRow>().Where(rebut => rebut.RowState != DataRowState.Deleted && rebut.EstatRebut != 2).ToArray();
                    using (var dsRebuts = new DSDocuments())
                    {
                        dsRebuts.EnforceConstraints = false;
                        dsRebuts.Merge(vistesRebuts);
                        RadGridRebutsPendents.DataContext = dsRebuts;
                        RadGridRebutsPendents.ItemsSource = dsRebuts.RebutsVista;
                    }
                    // Links each Rebut row to its RebutsPagaments rows by matching Id_Rebut on
                    // both sides. The child rows come from the full payments table view, and the
                    // relation picks out each Rebut's own rows.
                    var relationRebuts = new TableRelation();
                    relationRebuts.FieldNames.Add(new FieldDescriptorNamePair("Id_Rebut", "Id_Rebut"));
                    var pendentRelation = new GridViewTableDefinition { DataSource = editorFactura.DataSet.RebutsPagaments.DefaultView, Relation = relationRebuts };
                    // The old child definitions are cleared first, so a refresh after the Rebut
                    // dialog does not stack a second child level.
                    this.RadGridRebutsPendents.TableDefinition.ChildTableDefinitions.Clear();
                    this.RadGridRebutsPendents.TableDefinition.ChildTableDefinitions.Add(pendentRelation);
                    //Estando en database en vez de CLR nos ponemos en el grid
                    this.RadGridRebutsPendents.DataLoading += new EventHandler<GridViewDataLoadingEventArgs>(this.RadGridRebutsPendents_DataLoading);
                    // Recibos pagados
                    var vistesRebutsPagats = editorFactura.DataSet.RebutsVista.Cast<DSDocuments.RebutsVistaRow>().Where(rebut => rebut.RowState != DataRowState.Deleted && rebut.EstatRebut == 2).ToArray();
                    using (var dsRebuts = new DSDocuments())
                    {
                        dsRebuts.EnforceConstraints = false;
                        dsRebuts.Merge(vistesRebutsPagats);
                        RadGridRebutsPagats.DataContext = dsRebuts;
                        RadGridRebutsPagats.ItemsSource = dsRebuts.RebutsVista;
                    }
                    // The same definition object, with the same relation, is reused for the paid
                    // grid, so both grids show payments the same way.
                    this.RadGridRebutsPagats.TableDefinition.ChildTableDefinitions.Clear();
                    this.RadGridRebutsPagats.TableDefinition.ChildTableDefinitions.Add(pendentRelation);
                    //Estando en database en vez de CLR nos ponemos en el grid
                    this.RadGridRebutsPagats.DataLoading += new EventHandler<GridViewDataLoadingEventArgs>(this.RadGridRebutsPendents_DataLoading);
                }
            }
        }
        /// <summary>
        /// Cargar el footer de los gridviews
        /// </summary>
        /// <remarks></remarks>
        private void InicialitzarFooters()
        {
            // Count
            CountPressupostos.Caption = TelleZo.Resources.Documents.DocumentsLlistat.FooterCountPressupost;
            // Both Factura grids share the Factura count caption and both Rebut grids share the
            // Rebut caption. Only the grid contents differ.
            CountAlbarans.Caption = TelleZo.Resources.Documents.DocumentsLlistat.FooterCountAlbara;
            CountPedidos.Caption = TelleZo.Resources.Documents.DocumentsLlistat.FooterCountComanda;
            CountFactures.Caption = TelleZo.Resources.Documents.DocumentsLlistat.FooterCountFactura;
            CountFacturesPagades.Caption = TelleZo.Resources.Documents.DocumentsLlistat.FooterCountFactura;
            CountRebuts.Caption = TelleZo.Resources.Documents.DocumentsLlistat.FooterCountRebuts;
            CountRebutsPagats.Caption = TelleZo.Resources.Documents.DocumentsLlistat.FooterCountRebuts;
            // Import base
            SumFunction sumImportBase = new SumFunction();
            // One SumFunction per source field is built and then added to every column that shows
            // that field. ResultFormatString "{0:c}" formats the total as currency in the current
            // culture. Clear before Add keeps one aggregate per column when this method runs again
            // after the Rebut dialog.
            sumImportBase.SourceFieldType = typeof(decimal);
            sumImportBase.ResultFormatString = "{0:c}";
            // The base-amount footers sum ImportBaseModificat, and the columns below show that sum
            // in their footer.
            sumImportBase.SourceField = "ImportBaseModificat";
            // Pressupostos venta
            PresImportBase.FooterTextAlignment = System.Windows.TextAlignment.Right;
            PresImportBase.AggregateFunctions.Clear();
            PresImportBase.AggregateFunctions.Add(sumImportBase);
            // Comandes venta
            PedImportBase.FooterTextAlignment = System.Windows.TextAlignment.Right;
            PedImportBase.AggregateFunctions.Clear();
            PedImportBase.AggregateFunctions.Add(sumImportBase);
            // Albarans venta
            AlbImportBase.FooterTextAlignment = System.Windows.TextAlignment.Right;
            AlbImportBase.AggregateFunctions.Clear();
            AlbImportBase.AggregateFunctions.Add(sumImportBase);
            // Factures venta
            FacImportBase.FooterTextAlignment = System.Windows.TextAlignment.Right;
            FacImportBase.AggregateFunctions.Clear();
            FacImportBase.AggregateFunctions.Add(sumImportBase);
            FacImportBasePagada.FooterTextAlignment = System.Windows.TextAlignment.Right;
            FacImportBasePagada.AggregateFunctions.Clear();
            FacImportBasePagada.AggregateFunctions.Add(sumImportBase);
            // Import IVA
            SumFunction sumImportIva = new SumFunction();
            sumImportIva.SourceFieldType = typeof(decimal);
            sumImportIva.ResultFormatString = "{0:c}";
            // Same scheme for the IVA amount, applied to the five document columns.
            sumImportIva.SourceField = "ImportIva";
            // Pressupostos venta
            PresImportIva.FooterTextAlignment = System.Windows.TextAlignment.Right;
            PresImportIva.AggregateFunctions.Clear();
            PresImportIva.AggregateFunctions.Add(sumImportIva);
            // Comandes venta
            PedImportIva.FooterTextAlignment = System.Windows.TextAlignment.Right;
            PedImportIva.AggregateFunctions.Clear();
            PedImportIva.AggregateFunctions.Add(sumImportIva);
            // Albarans venta
            AlbImportIva.FooterTextAlignment = System.Windows.TextAlignment.Right;
            AlbImportIva.AggregateFunctions.Clear();
            AlbImportIva.AggregateFunctions.Add(sumImportIva);
            // Factures venta
            FacImportIva.FooterTextAlignment = System.Windows.TextAlignment.Right;
            FacImportIva.AggregateFunctions.Clear();
            FacImportIva.AggregateFunctions.Add(sumImportIva);
            FacImportIvaPagada.FooterTextAlignment = System.Windows.TextAlignment.Right;
            FacImportIvaPagada.AggregateFunctions.Clear();
            FacImportIvaPagada.AggregateFunctions.Add(sumImportIva);
            // Import RETENCIO
            SumFunction sumImportRetencio = new SumFunction();
            sumImportRetencio.SourceFieldType = typeof(decimal);
            sumImportRetencio.ResultFormatString = "{0:c}";
            // Same scheme for the retention amount.
            sumImportRetencio.SourceField = "ImportRetencio";
            // Pressupostos venta
            PresRetencio.FooterTextAlignment = System.Windows.TextAlignment.Right;
            PresRetencio.AggregateFunctions.Clear();
            PresRetencio.AggregateFunctions.Add(sumImportRetencio);
            // Comandes venta
            PedRetencio.FooterTextAlignment = System.Windows.TextAlignment.Right;
            PedRetencio.AggregateFunctions.Clear();
            PedRetencio.AggregateFunctions.Add(sumImportRetencio);
            // Albarans venta
            AlbRetencio.FooterTextAlignment = System.Windows.TextAlignment.Right;
            AlbRetencio.AggregateFunctions.Clear();
            AlbRetencio.AggregateFunctions.Add(sumImportRetencio);
            // Factures venta
            FacRetencio.FooterTextAlignment = System.Windows.TextAlignment.Right;
            FacRetencio.AggregateFunctions.Clear();
            FacRetencio.AggregateFunctions.Add(sumImportRetencio);
            FacRetencioPagada.FooterTextAlignment = System.Windows.TextAlignment.Right;
            FacRetencioPagada.AggregateFunctions.Clear();
            FacRetencioPagada.AggregateFunctions.Add(sumImportRetencio);
            // Import TOTAL
            SumFunction sumImportTotal = new SumFunction();

            sumImportTotal.SourceFieldType = typeof(decimal);
            sumImportTotal.ResultFormatString = "{0:c}";
            // The Import total is shared by the five document columns and by the two Rebut grids.
            // Example: pending Rebut rows of 30 and 70 show 100 in the ImportPendent footer.
            sumImportTotal.SourceField = "Import";
            // Pressupostos venta
            PresImport.FooterTextAlignment = System.Windows.TextAlignment.Right;
            PresImport.AggregateFunctions.Clear();
            PresImport.AggregateFunctions.Add(sumImportTotal);
            // Comandes venta
            PedImport.FooterTextAlignment = System.Windows.TextAlignment.Right;
            PedImport.AggregateFunctions.Clear();
            PedImport.AggregateFunctions.Add(sumImportTotal);
            // Albarans venta
            AlbImport.FooterTextAlignment = System.Windows.TextAlignment.Right;
            AlbImport.AggregateFunctions.Clear();
            AlbImport.AggregateFunctions.Add(sumImportTotal);
            // Factures venta
            FacImport.FooterTextAlignment = System.Windows.TextAlignment.Right;
            FacImport.AggregateFunctions.Clear();
            FacImport.AggregateFunctions.Add(sumImportTotal);
            FacImportPagada.FooterTextAlignment = System.Windows.TextAlignment.Right;
            FacImportPagada.AggregateFunctions.Clear();
            FacImportPagada.AggregateFunctions.Add(sumImportTotal);
            // Rebuts venta
            // Pendents
            ImportPendent.FooterTextAlignment = System.Windows.TextAlignment.Right;
            // The Rebut footers are set up even when InicialitzarFactures found no Factura rows
            // and left those grids unfilled.
            ImportPendent.AggregateFunctions.Clear();
            ImportPendent.AggregateFunctions.Add(sumImportTotal);
            // Pagats
            ImportPagat.FooterTextAlignment = System.Windows.TextAlignment.Right;
            ImportPagat.AggregateFunctions.Clear();
            ImportPagat.AggregateFunctions.Add(sumImportTotal);

        }

        /// <summary>
        ///             Controlar_el_pintado_del_grid_con_los_recibos_de_venta
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void RadGridRebutsPendents_DataLoading(object sender, GridViewDataLoadingEventArgs e)
        {
            // Handles DataLoading for the Rebut grids, which is also raised for the child grid
            // under each expanded row. Only a grid with a ParentRow is changed, so the top-level
            // grid keeps its XAML columns. The child grid is made read-only, its columns are not
            // generated, and four are added: two hidden ids, the payment date shown as dd/MM/yyyy,
            // and the amount as currency.
            GridViewDataControl surrogateRoot = (GridViewDataControl)sender;
            if (surrogateRoot.ParentRow != null)
            {
                // Se hace ReadOnly ya que todo debería ir el automático, igual que con el padre.
                surrogateRoot.IsReadOnly = true;
                // The group panel is hidden and AutoGenerateColumns is turned off, so the child
                // grid shows only the columns added below.
                surrogateRoot.ShowGroupPanel = false;
                surrogateRoot.AutoGenerateColumns = false;
                GridViewDataColumn columnIdRebutPagament = new GridViewDataColumn();
                TextBlock contentIdRebutPagament = new TextBlock();
                contentIdRebutPagament.TextWrapping = TextWrapping.Wrap;
                contentIdRebutPagament.TextAlignment = TextAlignment.Center;
                contentIdRebutPagament.Text = "Id_RebutPagament";
                columnIdRebutPagament.Header = contentIdRebutPagament;
                columnIdRebutPagament.UniqueName = "Id_RebutPagament";
                columnIdRebutPagament.Width = 30;
                // The child rows come from a DataView, so each item is a DataRowView and the
                // bracket path reads the column through its string indexer. OneWay binding is
                // used, as the grid is read-only.
                columnIdRebutPagament.DataMemberBinding = new System.Windows.Data.Binding("[Id_RebutPagament]") { Mode = System.Windows.Data.BindingMode.OneWay };
                columnIdRebutPagament.IsVisible = false;
                columnIdRebutPagament.IsFilterable = false;
                surrogateRoot.Columns.Add(columnIdRebutPagament);
                GridViewDataColumn columnIdRebut = new GridViewDataColumn();
                TextBlock contentIdRebut = new TextBlock();
                contentIdRebut.TextWrapping = TextWrapping.Wrap;
                contentIdRebut.TextAlignment = TextAlignment.Center;
                contentIdRebut.Text = "Id_Rebut";
                columnIdRebut.Header = contentIdRebut;
                columnIdRebut.UniqueName = "Id_Rebut";
                columnIdRebut.Width = 30;
                columnIdRebut.DataMemberBinding = new System.Windows.Data.Binding("[Id_Rebut]") { Mode = System.Windows.Data.BindingMode.OneWay };
                columnIdRebut.IsVisible = false;
                columnIdRebut.IsFilterable = false;
                surrogateRoot.Columns.Add(columnIdRebut);
                GridViewDateColumn columnDataPagament = new GridViewDateColumn();
                TextBlock contentDataPagament = new TextBlock();
                contentDataPagament.Text = "Fecha Pago";
                columnDataPagament.Header = contentDataPagament;
                columnDataPagament.UniqueName = "DataPagament";
                columnDataPagament.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[DataPagament]"));
                columnDataPagament.TextAlignment = TextAlignment.Right;
                columnDataPagament.Width = 100;
                columnDataPagament.IsFilterable = false;
                // DataFormatString fixes the day/month/year layout whatever the current culture
                // is.
                columnDataPagament.DataFormatString = "dd/MM/yyyy";
                surrogateRoot.Columns.Add(columnDataPagament);
                GridViewMaskedTextBoxColumn columnImportPagament = new GridViewMaskedTextBoxColumn();
                columnImportPagament.Header = TelleZo.Resources.idiomas.idiomas.importe;
                columnImportPagament.UniqueName = "Import";
                // The amount uses the numeric mask "c" and the "{0:c}" format, so it is shown with
                // the currency symbol and cannot be edited.
                columnImportPagament.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Import]"));
                columnImportPagament.MaskType = MaskType.Numeric;
                columnImportPagament.Mask = "c";
                columnImportPagament.DataFormatString = "{0:c}";
                columnImportPagament.TextAlignment = TextAlignment.Right;
                columnImportPagament.IsReadOnly = true;
                surrogateRoot.Columns.Add(columnImportPagament);
                // Any header cells already in the visual tree are set to wrap their text.
                foreach (GridViewHeaderCell header in surrogateRoot.ChildrenOfType<GridViewHeaderCell>())
                {
                    header.Column.TextWrapping = TextWrapping.Wrap;
                }
            }
        }

        /// <summary>
        /// Comprobar_validez
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        private bool IsValidForm()
        {
            // Checks only the project name. UpdateSource forces TxtNom's text into the row now,
            // instead of waiting for the TextBox's usual lost-focus update, so the binding's
            // validation runs at once. HasError then tells whether that push failed validation.
            // Other fields are not checked here.
            bool valido = true;
            // Comprobar en tiempo real las validaciones
            TxtNom.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            valido = !TxtNom.GetBindingExpression(TextBox.TextProperty).HasError;
            return valido;
        }

        /// <summary>
        /// Guardar_al_acontecer_este
        /// </summary>
        /// <remarks></remarks>
        private void BtAfegir_Click(object sender, RoutedEventArgs e)
        {
            // Guardar
            if (IsValidForm())
            {
                // He entrado en un nuevo método, compruebo que el hilo no esté aún procesando la orden
                if (!_backgroundWorker.IsBusy)
                {
                    _arguments = "Saving";
                    busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.guardando_proyecto + " " + _gestorProjectes.FilaProjecte.Nom + "...";
                    busyIndicator.IsBusy = true;
                    _backgroundWorker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Guardar_en_hilo_secundario
        /// </summary>
        /// <remarks></remarks>
        void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread. Only "Saving" does any work, and its result is stored
            // for the completion handler.
            if (_arguments == "Saving")
            {
                _saved = _gestorProjectes.Save();
            }
        }

        /// <summary>
        /// acabar_el_guardado
        /// </summary>
        /// <remarks></remarks>
        void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // RunWorkerCompleted is marshalled back to the UI thread, so the message boxes and the
            // busy indicator can be touched here. A successful save shows mb_projectes_2 and a
            // failed one shows mb_projectes_3. The busy indicator is cleared whatever _arguments
            // holds.
            if (_arguments == "Saving")
            {
                if (_saved)
                    System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_projectes_2, TelleZo.Resources.idiomas.idiomas.mb_informacion, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                else
                    System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_projectes_3, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Eliminar_documento
        /// </summary>
        /// <remarks></remarks>
        private void BtEliminar_Click(object sender, RoutedEventArgs e)
        {
            // Starts false, so a No answer leaves the project and its tab untouched.
            bool eliminado = false;
            // Eliminar
            if (System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_projectes_5 + _gestorProjectes.FilaProjecte.Nom + "?" + Convert.ToChar(13) + Convert.ToChar(10) + TelleZo.Resources.idiomas.idiomas.mb_el_proceso_no_se_puede_revertir, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro,
            MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
            {
                // Delete only marks the row; nothing is removed from storage until Save runs. The
                // name is read first: a row still deleted after a failed save cannot be read.
                string nom = _gestorProjectes.FilaProjecte.Nom;
                _gestorProjectes.FilaProjecte.Delete();
                eliminado = _gestorProjectes.Save();
                // On success the tab named "Projecte" + _idProjecte goes to
                // Functions.TancarDocument. On failure the message uses the name saved before
                // Delete.
                if (eliminado)
                    Functions.TancarDocument(RadPaneGroup, "Projecte" + _idProjecte, "Projectes");
                else
                    System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_projectes_6 + nom + TelleZo.Resources.idiomas.idiomas.mb_projectes_7,
                        TelleZo.Resources.idiomas.idiomas.mb_eliminacion_cancelada, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Cerrar_documento
        /// </summary>
        /// <remarks></remarks>
        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            // Asks about unsaved changes the same way the second Unloaded event does. The save, if
            // any, only starts here. The code then goes on at once to the close call, without
            // waiting for RunWorkerCompleted. A No answer, an invalid name or a busy worker reach
            // the same close call with nothing saved.
            if (_gestorProjectes.DataSet.HasChanges())
            {
                // Si la fila ha omitido la confirmacion no nos interesa pedir guardar cambios, ¿Hay cambios? ¿es la fila que digo? ¿No está confirmada? ¡Guardando!
                DSProjectes.ProjectesRow projecte = (DSProjectes.ProjectesRow)((DSProjectes)_gestorProjectes.DataSet).Projectes.Rows[0];
                if (System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_projectes_4 + projecte.Nom + TelleZo.Resources.idiomas.idiomas.mb_quieres_guardar_los_cambios,
                TelleZo.Resources.idiomas.idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    // Guardar
                    if (IsValidForm())
                    {
                        // He entrado en un nuevo método, compruebo que el hilo no esté aún procesando la orden
                        if (!_backgroundWorker.IsBusy)
                        {
                            _arguments = "Saving";
                            busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.guardando_proyecto + " " + _gestorProjectes.FilaProjecte.Nom + "...";
                            busyIndicator.IsBusy = true;
                            _backgroundWorker.RunWorkerAsync();
                        }
                    }
                }
            }
            // The pane name matches the one it was opened under: EditarProjecte names it
            // "Projecte" + id, and NouProjecte names it plain "Projecte".
            if (this._idProjecte > 0)
                Functions.TancarDocument(RadPaneGroup, "Projecte" + _idProjecte, "Projectes");
            else
                Functions.TancarDocument(RadPaneGroup, "Projecte", "Projectes");
        }

        /// <summary>
        /// DateTimePicker_canvio
        /// </summary>
        /// <remarks></remarks>
        private void TxtDataFinal_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The first selection raised by binding, before Loaded and with nothing removed, is
            // ignored so opening the editor does not mark the row as changed. A cleared picker
            // leaves the row as it was.
            if ((_carregat || e.RemovedItems.Count > 0) && TxtDataFinal.SelectedValue.HasValue)
            {
                // DataFin takes the picked value directly. A null SelectedValue never reaches this
                // line.
                _gestorProjectes.FilaProjecte.DataFin = TxtDataFinal.SelectedValue.Value;
            }
        }

        /// <summary>
        /// DateTimePicker_canvio
        /// </summary>
        /// <remarks></remarks>
        private void TxtDataInici_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Same rule as the end-date picker, writing DataInici instead. Changes made before
            // Loaded that remove an earlier selection are still written.
            if ((_carregat || e.RemovedItems.Count > 0) && TxtDataInici.SelectedValue.HasValue)
            {
                _gestorProjectes.FilaProjecte.DataInici = TxtDataInici.SelectedValue.Value;
            }
        }

        /// <summary>
        /// Opens the selected Pressupost straight away on the UI thread, without the busy indicator
        /// or the thread hop that the edit button uses. It always reads RadGridPresupuestos,
        /// whatever control raised the event, and always passes the PressupostVenda type instead of
        /// the row's TipusDocument.
        /// </summary>
        private void RadGridDocuments_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (RadGridPresupuestos.Items.Count > 0 && RadGridPresupuestos.SelectedItem != null)
            {
                var filaPres = (DSDocuments.PressupostosVendaVistaRow)RadGridPresupuestos.SelectedItem;
                if (filaPres != null)
                {
                    TelleZo.Editors.Documents.Documents editorPressupost = new TelleZo.Editors.Documents.Documents(filaPres.Id_Document, (int)Sys.CoreGestor.BLL.Documents.Document.TipusDocument.PressupostVenda, filaPres.Id_Numeracio, filaPres.NumeroDocument);
                    editorPressupost.RadPaneGroup = this.RadPaneGroup;
                    editorPressupost.EditarDocument();
                }
            }
        }
        /// <summary>
        /// Same direct open for an Albara, with the type fixed to AlbaraVenda.
        /// </summary>
        private void RadGridAlbarans_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (RadGridAlbarans.Items.Count > 0 && RadGridAlbarans.SelectedItem != null)
            {
                var filaAlbara = (DSDocuments.AlbaransVendaVistaRow)RadGridAlbarans.SelectedItem;
                if (filaAlbara != null)
                {
                    TelleZo.Editors.Documents.Documents editorAlbara = new TelleZo.Editors.Documents.Documents(filaAlbara.Id_Document, (int)Sys.CoreGestor.BLL.Documents.Document.TipusDocument.AlbaraVenda, filaAlbara.Id_Numeracio, filaAlbara.NumeroDocument);
                    editorAlbara.RadPaneGroup = this.RadPaneGroup;
                    editorAlbara.EditarDocument();
                }
            }
        }
        /// <summary>
        /// RadGridPedidos holds the same PressupostosVendaVista rows as the Pressupost grid, so the
        /// type ComandaVenda is supplied here rather than read from the row.
        /// </summary>
        private void RadGridPedidos_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (RadGridPedidos.Items.Count > 0 && RadGridPedidos.SelectedItem != null)
            {
                var filaPres = (DSDocuments.PressupostosVendaVistaRow)RadGridPedidos.SelectedItem;
                if (filaPres != null)
                {
                    TelleZo.Editors.Documents.Documents editorComanda = new TelleZo.Editors.Documents.Documents(filaPres.Id_Document, (int)Sys.CoreGestor.BLL.Documents.Document.TipusDocument.ComandaVenda, filaPres.Id_Numeracio, filaPres.NumeroDocument);
                    editorComanda.RadPaneGroup = this.RadPaneGroup;
                    editorComanda.EditarDocument();
                }
            }
        }
        /// <summary>
        /// Reads the grid from sender, so one handler can serve both the pending and the paid
        /// Factura grids. The type is always FacturaVenda.
        /// </summary>
        private void RadGridFactures_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var grid = (RadGridView)sender;
            if (grid.Items.Count > 0 && grid.SelectedItem != null)
            {
                var filaFactura = (DSDocuments.FacturesVendaVistaRow)grid.SelectedItem;
                if (filaFactura != null)
                {
                    TelleZo.Editors.Documents.Documents editorFactura = new TelleZo.Editors.Documents.Documents(filaFactura.Id_Document, (int)Sys.CoreGestor.BLL.Documents.Document.TipusDocument.FacturaVenda, filaFactura.Id_Numeracio, filaFactura.NumeroDocument);
                    editorFactura.RadPaneGroup = this.RadPaneGroup;
                    editorFactura.EditarDocument();
                }
            }
        }
        /// <summary>
        /// Double-click reuses the edit-button path. MouseButtonEventArgs derives from
        /// RoutedEventArgs, so it can be passed straight on.
        /// </summary>
        private void RadGridRebutsPendents_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            BtnEditarRebutPendent_Click(sender, e);
        }
        private void RadGridRebutsPagats_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            BtnEditarRebutPagat_Click(sender, e);
        }
        /// <summary>
        /// The edit buttons go through the Editar methods, which show the busy indicator and open
        /// the editor through NewDocument.
        /// </summary>
        private void BtnEditarPressupost_Click(object sender, RoutedEventArgs e)
        {
            this.EditarPressupost();
        }
        private void BtnEditarComandes_Click(object sender, RoutedEventArgs e)
        {
            this.EditarComanda();
        }
        private void BtnEditarAlbara_Click(object sender, RoutedEventArgs e)
        {
            this.EditarAlbara();
        }
        private void BtnEditarFactures_Click(object sender, RoutedEventArgs e)
        {
            this.EditarFactura();
        }
        private void BtnEditarFacturesPagades_Click(object sender, RoutedEventArgs e)
        {
            this.EditarFacturesPagades();
        }

        #region Editar Rebuts
        /// <summary>
        /// Opens the Rebut dialog for the Factura behind the selected pending Rebut. Only
        /// _idDocument is passed on; ViewRebuts reads it when it runs. Nothing happens when no row
        /// is selected.
        /// </summary>
        private void BtnEditarRebutPendent_Click(object sender, RoutedEventArgs e)
        {
            var rebut = (DSDocuments.RebutsVistaRow)RadGridRebutsPendents.SelectedItem;
            if (rebut != null)
            {
                this._idDocument = rebut.Id_Document;
                // Cargar los recibos
                this._arguments = "Payments";
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_recibos;
                busyIndicator.IsBusy = true;
                // Lanzamos un subproceso que realice voluptuosamente este proceso
                var editor = new System.Threading.Thread(ViewRebuts);
                editor.Priority = ThreadPriority.Normal;
                editor.SetApartmentState(System.Threading.ApartmentState.STA);
                editor.IsBackground = true;
                editor.Start();
            }
        }
        /// <summary>
        /// Same as the pending handler, but it reads the selected row from RadGridRebutsPagats.
        /// </summary>
        private void BtnEditarRebutPagat_Click(object sender, RoutedEventArgs e)
        {
            var rebut = (DSDocuments.RebutsVistaRow)RadGridRebutsPagats.SelectedItem;
            if (rebut != null)
            {
                this._idDocument = rebut.Id_Document;
                // Cargar los recibos
                this._arguments = "Payments";
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_recibos;
                busyIndicator.IsBusy = true;
                // Lanzamos un subproceso que realice voluptuosamente este proceso
                var editor = new System.Threading.Thread(ViewRebuts);
                editor.Priority = ThreadPriority.Normal;
                editor.SetApartmentState(System.Threading.ApartmentState.STA);
                editor.IsBackground = true;
                editor.Start();
            }
        }
        #endregion

        #region Exportar contenido de grids
        /// <summary>
        /// Exportar contenido de grids
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void BtnExportarPressupost_Click(object sender, RoutedEventArgs e)
        {
            // Quitar la paginación
            int tamañoPag = radDataPagerPresupuestos.PageSize;
            // Setting PageSize to 0 turns off paging, so the grid holds every row while
            // ExportToExcelAction runs; the saved size is then put back. Example: with a page size
            // of 20 and 55 rows, the export gets all 55 and the pager returns to 20 afterwards.
            radDataPagerPresupuestos.PageSize = 0;
            // Exportar
            TelleZo.Llistats.LlistatBase.Instance.ExportToExcelAction(RadGridPresupuestos);
            // Volver a poner la paginación
            radDataPagerPresupuestos.PageSize = tamañoPag;
        }
        private void BtnExportarComandes_Click(object sender, RoutedEventArgs e)
        {
            // Quitar la paginación
            int tamañoPag = radDataPagerPedidos.PageSize;
            // Same unpage, export and restore sequence for the Comanda grid.
            radDataPagerPedidos.PageSize = 0;
            // Exportar
            TelleZo.Llistats.LlistatBase.Instance.ExportToExcelAction(RadGridPedidos);
            // Volver a poner la paginación
            radDataPagerPedidos.PageSize = tamañoPag;
        }
        private void BtnExportarAlbara_Click(object sender, RoutedEventArgs e)
        {
            // Quitar la paginación
            int tamañoPag = radDataPagerAlbarans.PageSize;
            // Same sequence for the Albara grid.
            radDataPagerAlbarans.PageSize = 0;
            // Exportar
            TelleZo.Llistats.LlistatBase.Instance.ExportToExcelAction(RadGridAlbarans);
            // Volver a poner la paginación
            radDataPagerAlbarans.PageSize = tamañoPag;
        }
        private void BtnExportarFactures_Click(object sender, RoutedEventArgs e)
        {
            // Quitar la paginación
            int tamañoPag = radDataPagerFactures.PageSize;
            // Same sequence for the pending Factura grid.
            radDataPagerFactures.PageSize = 0;
            // Exportar
            TelleZo.Llistats.LlistatBase.Instance.ExportToExcelAction(RadGridFactures);
            // Volver a poner la paginación
            radDataPagerFactures.PageSize = tamañoPag;
        }
        private void BtnExportarFacturesPagades_Click(object sender, RoutedEventArgs e)
        {
            // Quitar la paginación
            int tamañoPag = radDataPagerFacturesPagades.PageSize;
            // Same sequence for the paid Factura grid.
            radDataPagerFacturesPagades.PageSize = 0;
            // Exportar
            TelleZo.Llistats.LlistatBase.Instance.ExportToExcelAction(RadGridFacturesPagades);
            // Volver a poner la paginación
            radDataPagerFacturesPagades.PageSize = tamañoPag;
        }
        private void BtnExportarRebutPendent_Click(object sender, RoutedEventArgs e)
        {
            // Quitar la paginación
            int tamañoPag = radDataPagerRebutsPendents.PageSize;
            // Same sequence for the pending Rebut grid. Only the top-level rows are exported by
            // this call.
            radDataPagerRebutsPendents.PageSize = 0;
            // Exportar
            TelleZo.Llistats.LlistatBase.Instance.ExportToExcelAction(RadGridRebutsPendents);
            // Volver a poner la paginación
            radDataPagerRebutsPendents.PageSize = tamañoPag;
        }
        private void BtnExportarRebutPagat_Click(object sender, RoutedEventArgs e)
        {
            // Quitar la paginación
            int tamañoPag = radDataPagerRebutsPagat.PageSize;
            // Same sequence for the paid Rebut grid, using radDataPagerRebutsPagat.
            radDataPagerRebutsPagat.PageSize = 0;
            // Exportar
            TelleZo.Llistats.LlistatBase.Instance.ExportToExcelAction(RadGridRebutsPagats);
            // Volver a poner la paginación
            radDataPagerRebutsPagat.PageSize = tamañoPag;
        }
        #endregion

        /// <summary>
        /// Crear_el_editor_del_documento
        /// </summary>
        /// <remarks></remarks>
        private void NewDocument()
        {
            // The editor is built, loaded and shown on this control's dispatcher, which is the UI thread,
            // as the grids' double-clicks do; the fields are read there, so a second Editar call made
            // before this runs would change which document opens.
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                // The editor is built from the four fields the Editar method wrote. Its delete
                // button is enabled, and the busy indicator set by that Editar method is cleared
                // once EditarDocument returns.
                FrmDocument = new TelleZo.Editors.Documents.Documents(this._idDocument, this._tipusDocument, this._idNumeracio, this._numeroDocument);
                FrmDocument.RadPaneGroup = this.RadPaneGroup;
                FrmDocument.BtEliminar.IsEnabled = true;
                FrmDocument.EditarDocument();
                busyIndicator.IsBusy = false;
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Runs the Rebut dialog for the Factura with id _idDocument and keeps the main window
        /// disabled while it is open. If the dialog reports FormResult and changes, EstatFactura is
        /// recomputed from the payments that belong to this document's Rebut rows, saved, and the
        /// Factura grids and footers are rebuilt. If FormResult is false, pending edits to Rebuts
        /// and RebutsPagaments are rolled back. In every case the main window is re-enabled and the
        /// busy indicator cleared.
        /// </summary>
        private void ViewRebuts()
        {
            this.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                var gestorFactura = new Sys.CoreGestor.BLL.Documents.Venda.FacturaVenda();
                gestorFactura.fillDocument(_idDocument);
                var nouEditorRebut = new TelleZo.Editors.Documents.Rebuts(gestorFactura);
                System.Windows.Application.Current.MainWindow.IsEnabled = false;   //Finestra principal no és accessible
                nouEditorRebut.Owner = System.Windows.Application.Current.MainWindow;
                nouEditorRebut.ShowInTaskbar = false;
                nouEditorRebut.ShowDialog();
                if (nouEditorRebut.FormResult)
                {
                    if (nouEditorRebut.HasChanges)
                    {
                        var filesPagaments = gestorFactura.DataSet.RebutsPagaments.Cast<DSDocuments.RebutsPagamentsRow>().Where(rowPagament => rowPagament.RowState != DataRowState.Deleted);
                        // With no live payment rows left, the else branch below marks the Factura
                        // as Cap.
                        if (filesPagaments.Count() > 0)
                        {
                            var filesPagamentsRebut = filesPagaments.Where(rowPagament => rowPagament.RowState != DataRowState.Deleted).ToArray();
                            // Live Rebut rows are needed for the join. If either list is empty,
                            // the state becomes Cap.
                            var filesRebut = gestorFactura.DataSet.Rebuts.Cast<DSDocuments.RebutsRow>().Where(rowRebut => rowRebut.RowState != DataRowState.Deleted).ToArray();
                            if (filesPagamentsRebut.Length > 0 && filesRebut.Length > 0)
                            {
                                // Payments are matched to their Rebut by Id_Rebut, and only those
                                // whose Rebut belongs to the loaded document are kept. Payments
                                // attached to another document's Rebut are not counted.
                                var pagamentsRectificats = (from rowPagament in filesPagamentsRebut
                                                            join rowRebut in filesRebut
                                                            on rowPagament.Id_Rebut equals rowRebut.Id_Rebut
                                                            select new { rowPagament, rowRebut }).Where(a => a.rowPagament.RowState != DataRowState.Deleted && a.rowRebut.RowState != DataRowState.Deleted && a.rowRebut.Id_Document == gestorFactura.FilaDocument.Id_Document).Select(a => a.rowPagament);
                                // Example with a Factura Import of 100: payments of 40 and 60 sum
                                // to 100, which sets Pagada. A single 40 sets ParcialmentPagada,
                                // and 0 sets Cap. A negative total matches none of the branches
                                // and leaves EstatFactura as it was.
                                decimal importPagaments = pagamentsRectificats.Sum(pagament => pagament.Import);
                                if (importPagaments > 0)
                                {
                                    // Exact decimal equality with the document's Import; a total
                                    // above the Import also lands in ParcialmentPagada.
                                    if (importPagaments == gestorFactura.FilaDocument.Import)
                                    {
                                        // Factura pagada
                                        gestorFactura.FilaFactura.EstatFactura = (int)Constant.EnumAccions.EstatFactura.Pagada;
                                    }
                                    else
                                    {
                                        // Factura pagada parcialment
                                        gestorFactura.FilaFactura.EstatFactura = (int)Constant.EnumAccions.EstatFactura.ParcialmentPagada;
                                    }
                                }
                                else if (importPagaments == 0)
                                {
                                    // Factura pendent de pagament
                                    gestorFactura.FilaFactura.EstatFactura = (int)Constant.EnumAccions.EstatFactura.Cap;
                                }
                            }
                            else
                            {
                                // Factura pendent de pagament
                                gestorFactura.FilaFactura.EstatFactura = (int)Constant.EnumAccions.EstatFactura.Cap;
                            }
                        }
                        else
                        {
                            // Factura pendent de pagament (no hi ha recibos)
                            gestorFactura.FilaFactura.EstatFactura = (int)Constant.EnumAccions.EstatFactura.Cap;
                        }

                        // Por si nos quedamos en este editor
                        gestorFactura.Save();
                        // Rebuilds the Factura and Rebut grids from the database after the save,
                        // then re-applies the footers to the new sources.
                        InicialitzarFactures();
                        InicialitzarFooters();
                    }
                }
                else
                {
                    // Only the two Rebut tables are rolled back; the dialog's other changes to
                    // gestorFactura are discarded when it is disposed below.
                    gestorFactura.DataSet.Rebuts.RejectChanges();
                    gestorFactura.DataSet.RebutsPagaments.RejectChanges();
                }
                gestorFactura.Dispose();
                nouEditorRebut = null;
                // Re-enabling happens on every path, matching the disable done before ShowDialog.
                System.Windows.Application.Current.MainWindow.IsEnabled = true;   //Finestra principal torna a estar activa
                busyIndicator.IsBusy = false;
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Crear_un_nuevo_projecte_en_un_tab_del_grup
        /// </summary>
        /// <param name="Projecte"></param>
        /// <remarks></remarks>
        public void NouProjecte(Projectes Projecte)
        {
            // Adds the given panel as a docked pane named plain "Projecte", with a generic header.
            // The user cannot close, float or pin it, so it leaves only through the panel's own
            // buttons. This instance's RadPaneGroup must already be set.
            RadDocumentPane paginaProjecte = new RadDocumentPane();
            paginaProjecte.CanUserClose = false;
            paginaProjecte.CanFloat = false;
            paginaProjecte.CanUserPin = false;
            paginaProjecte.Header = TelleZo.Resources.idiomas.idiomas.proyecto;
            paginaProjecte.Name = "Projecte";
            paginaProjecte.Content = Projecte;
            RadPaneGroup.AddItem(paginaProjecte, Telerik.Windows.Controls.Docking.DockPosition.Left);
        }
        ///<summary>
        /// Editar_el_documento_seleccionado
        /// </summary>
        /// <param name="Projecte"></param>
        /// <param name="RadPaneGroup"></param>
        /// <param name="Id_Projecte"></param>
        /// <remarks></remarks>
        public void EditarProjecte(Projectes Projecte, RadPaneGroup RadPaneGroup, int Id_Projecte)
        {
            // Opens the project in a pane named "Projecte" + Id_Projecte, or selects the existing
            // one. A result of 0 or below from BuscarDocument counts as not found, and a positive
            // result is used as the index into Items. The header text takes Nom from the row
            // loaded by the instance this method is called on, not from the Projecte argument.
            int tabReferencia = 0;
            // The placed panel needs the group too, so its delete and close buttons can find their
            // pane.
            Projecte.RadPaneGroup = RadPaneGroup;
            // Tratar de que se edita el documento
            tabReferencia = Functions.BuscarDocument(RadPaneGroup, "Projecte" + Id_Projecte);
            if (tabReferencia <= 0) // No se ha encontrado el documento, así que lo creamos
            {
                RadDocumentPane paginaProjecte = new RadDocumentPane();
                paginaProjecte.CanUserClose = false;
                paginaProjecte.CanFloat = false;
                paginaProjecte.CanUserPin = false;
                paginaProjecte.Header = TelleZo.Resources.idiomas.idiomas.proyecto + " " + this._editorProjecteRow.Nom;
                paginaProjecte.Name = "Projecte" + Id_Projecte;
                paginaProjecte.Content = Projecte;
                RadPaneGroup.AddItem(paginaProjecte, Telerik.Windows.Controls.Docking.DockPosition.Left);
            }
            else
            {
                // An existing pane is brought to the front rather than opened a second time.
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[tabReferencia];
            }
        }

        /// <summary>
        /// Editar_el_pressupost_del_document
        /// </summary>
        /// <remarks></remarks>
        private void EditarPressupost()
        {
            // Recuperar la fila seleccionada
            // Comprobar que exista fila seleccionada y si ha seleccionado algo que no sea el footer r el columnFooter o la cabecera
            if (RadGridPresupuestos.Items.Count > 0 && RadGridPresupuestos.SelectedItem != null)
            {
                // Copies the selected row's keys into the shared fields, shows the busy indicator
                // and starts a thread that only queues NewDocument's work on the dispatcher. The
                // type comes from the row's own TipusDocument. A second request made before the
                // queued work runs overwrites the fields.
                var fila = (DSDocuments.PressupostosVendaVistaRow)RadGridPresupuestos.SelectedItem;
                // Comprobar que exista fila seleccionada y si ha comprobado una fila de datos o el footer
                if (fila != null)
                {
                    busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_documento + " " + fila.NumeroDocument + "...";
                    this._idDocument = fila.Id_Document;
                    this._tipusDocument = fila.TipusDocument;
                    this._idNumeracio = fila.Id_Numeracio;
                    this._numeroDocument = fila.NumeroDocument;
                    busyIndicator.IsBusy = true;
                    // Lanzamos un subproceso que realice voluptuosamente este proceso
                    this._arguments = "Editing";
                    var editor = new System.Threading.Thread(NewDocument);
                    editor.SetApartmentState(System.Threading.ApartmentState.STA);
                    editor.IsBackground = true;
                    editor.Start();
                }
            }
        }

        /// <summary>
        /// Editar_pedido_del_documento
        /// </summary>
        /// <remarks></remarks>
        private void EditarComanda()
        {
            // Recuperar la fila seleccionada
            // Comprobar que exista fila seleccionada y si ha seleccionado algo que no sea el footer r el columnFooter o la cabecera
            if (RadGridPedidos.Items.Count > 0 && RadGridPedidos.SelectedItem != null)
            {
                var fila = (DSDocuments.PressupostosVendaVistaRow)RadGridPedidos.SelectedItem;
                // Comprobar que exista fila seleccionada y si ha comprobado una fila de datos o el footer
                if (fila != null)
                {
                    busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_documento + " " + fila.NumeroDocument + "...";
                    this._idDocument = fila.Id_Document;
                    // Comanda rows share the PressupostosVendaVista row type, so the type is
                    // forced to ComandaVenda instead of taken from the row.
                    this._tipusDocument = (int)Sys.CoreGestor.BLL.Documents.Document.TipusDocument.ComandaVenda;
                    this._idNumeracio = fila.Id_Numeracio;
                    this._numeroDocument = fila.NumeroDocument;
                    busyIndicator.IsBusy = true;
                    // Lanzamos un subproceso que realice voluptuosamente este proceso
                    this._arguments = "Editing";
                    var editor = new System.Threading.Thread(NewDocument);
                    editor.SetApartmentState(System.Threading.ApartmentState.STA);
                    editor.IsBackground = true;
                    editor.Start();
                }
            }
        }

        /// <summary>
        /// Editar_albara_del_documento
        /// </summary>
        /// <remarks></remarks>
        private void EditarAlbara()
        {
            // Recuperar la fila seleccionada
            // Comprobar que exista fila seleccionada y si ha seleccionado ALGO
            if (RadGridAlbarans.Items.Count > 0 && RadGridAlbarans.SelectedItem != null)
            {
                // Same hand-off as the Pressupost case, for the selected Albara, with the type
                // read from the row.
                var fila = (DSDocuments.AlbaransVendaVistaRow)RadGridAlbarans.SelectedItem;
                // Comprobar que exista fila seleccionada y si ha comprobado una fila de datos o el footer
                if (fila != null)
                {
                    busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_documento + " " + fila.NumeroDocument + "...";
                    this._idDocument = fila.Id_Document;
                    this._tipusDocument = fila.TipusDocument;
                    this._idNumeracio = fila.Id_Numeracio;
                    this._numeroDocument = fila.NumeroDocument;
                    busyIndicator.IsBusy = true;
                    // Lanzamos un subproceso que realice voluptuosamente este proceso
                    this._arguments = "Editing";
                    var editor = new System.Threading.Thread(NewDocument);
                    editor.SetApartmentState(System.Threading.ApartmentState.STA);
                    editor.IsBackground = true;
                    editor.Start();
                }
            }
        }

        /// <summary>
        /// Editar_factura_pendent_del_document
        /// </summary>
        /// <remarks></remarks>
        private void EditarFactura()
        {
            // Recuperar la fila seleccionada
            // Comprobar que exista fila seleccionada y si ha seleccionado algo que no sea el footer r el columnFooter o la cabecera
            if (RadGridFactures.Items.Count > 0 && RadGridFactures.SelectedItem != null)
            {
                // Same hand-off for a pending Factura.
                var fila = (DSDocuments.FacturesVendaVistaRow)RadGridFactures.SelectedItem;
                // Comprobar que exista fila seleccionada y si ha comprobado una fila de datos o el footer
                if (fila != null)
                {
                    busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_documento + " " + fila.NumeroDocument + "...";
                    this._idDocument = fila.Id_Document;
                    this._tipusDocument = fila.TipusDocument;
                    this._idNumeracio = fila.Id_Numeracio;
                    this._numeroDocument = fila.NumeroDocument;
                    busyIndicator.IsBusy = true;
                    // Lanzamos un subproceso que realice voluptuosamente este proceso
                    this._arguments = "Editing";
                    var editor = new System.Threading.Thread(NewDocument);
                    editor.SetApartmentState(System.Threading.ApartmentState.STA);
                    editor.IsBackground = true;
                    editor.Start();
                }
            }
        }

        /// <summary>
        /// Editar_facturas_pagadas_del_document
        /// </summary>
        /// <remarks></remarks>
        private void EditarFacturesPagades()
        {
            // Recuperar la fila seleccionada
            // Comprobar que exista fila seleccionada y si ha seleccionado algo que no sea el footer r el columnFooter o la cabecera
            if (RadGridFacturesPagades.Items.Count > 0 && RadGridFacturesPagades.SelectedItem != null)
            {
                // Same hand-off for a paid Factura; the editor opened is the same as for pending
                // ones.
                var fila = (DSDocuments.FacturesVendaVistaRow)RadGridFacturesPagades.SelectedItem;
                // Comprobar que exista fila seleccionada y si ha comprobado una fila de datos o el footer
                if (fila != null)
                {
                    busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_documento + " " + fila.NumeroDocument + "...";
                    this._idDocument = fila.Id_Document;
                    this._tipusDocument = fila.TipusDocument;
                    this._idNumeracio = fila.Id_Numeracio;
                    this._numeroDocument = fila.NumeroDocument;
                    busyIndicator.IsBusy = true;
                    // Lanzamos un subproceso que realice voluptuosamente este proceso
                    this._arguments = "Editing";
                    var editor = new System.Threading.Thread(NewDocument);
                    editor.SetApartmentState(System.Threading.ApartmentState.STA);
                    editor.IsBackground = true;
                    editor.Start();
                }
            }
        }

        /// <summary>
        /// Botón que muestra el diálogo para adjuntar documentos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <remarks></remarks>
        private void BtDocument_Click(object sender, RoutedEventArgs e)
        {
            // Opens the attachment dialog for this project while the main window is disabled, then
            // recounts the files. Unlike the first load, a count of zero clears the badge, so
            // deleting the last file leaves no stale number. The id comes from
            // FilaProjecte.Id_Projecte rather than _idProjecte.
            var id = 0L;
            StoredFile.eTipoObjeto tipo = 0;
            id = _gestorProjectes.FilaProjecte.Id_Projecte;
            tipo = StoredFile.eTipoObjeto.Proyecto;
            // Lanzar el formulario para seleccionar los archivos
            TelleZo.Editors.StoredFiles.StoredFiles frm = new TelleZo.Editors.StoredFiles.StoredFiles(id, tipo);
            // ShowDialog blocks until the dialog closes, so the main window is re-enabled only
            // after the user has finished with the attachments.
            System.Windows.Application.Current.MainWindow.IsEnabled = false;   //Finestra principal no és accessible
            frm.Owner = System.Windows.Application.Current.MainWindow;
            frm.ShowDialog();
            System.Windows.Application.Current.MainWindow.IsEnabled = true;   //Finestra principal torna a estar activa
            frm = null;
            using (var editorFitxer = new StoredFile())
            {
                // Comprobar si hay ficheros adjuntos
                editorFitxer.fillStoredFiles(id, tipo);
                // The badge shows "(n)". Example: three files give "(3)", and none gives an empty
                // string.
                if (editorFitxer.Count > 0)
                    BtNumDocument.Text = "(" + editorFitxer.Count.ToString() + ")";
                else
                    BtNumDocument.Text = "";
            }
        }

        #endregion
    }
}
