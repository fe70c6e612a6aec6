/*
 * Edits a single sales document of one of four kinds (pressupost, comanda, albarà or factura),
 * chosen by an integer type code. The four-argument constructor stores the document id, type,
 * numbering and number in fields, gives the search controls their owner window and then switches
 * on the type. Each branch sets the header text, runs that kind's initialiser and removes the tabs
 * of the other three kinds. An id above -1 is treated as an existing document and -1 as a new one.
 * Lifecycle, background-worker and grid-item handlers are attached last. InicialitzarPressupost
 * creates or loads a pressupost, locks it for the current user and binds it only when loading
 * succeeded.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreControls;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.DAL.Documents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.Security;
using Telerik.Windows.Data;
using Sys.CoreGestor.Common;
using System.Windows.Media.Effects;
using TelleZo.Controls;
using TelleZo.Reports.Documents;
using TipusDocumentATrobar = Sys.CoreGestor.BLL.Documents.Document.TipusDocument;

namespace TelleZo.Editors.Documents
{
    public partial class Documents : Grid
    {

        private const int midaCanvasDibuix = 200;
        private const int midaNewCanvas = 260;
        private const int midaMarge = 30;

        Assistent _asist;
        ReportDocument _report;

        /// <summary>
        /// The type-specific line rows are kept as separate fields, one per document kind.
        /// </summary>
        DSDocuments.PressupostosVendaLiniesRow _editingRowPressupost;
        DSDocuments.AlbaransVendaLiniesRow _editingRowAlbara;
        DSDocuments.FacturesVendaLiniesRow _editingRowFactura;
        MaterialDocument _mat; 

        /// <summary>
        ///     Gestors
        /// </summary>
        private PressupostVenda _gestorPressupost = new PressupostVenda();
        private AlbaraVenda _gestorAlbara = new AlbaraVenda();
        private FacturaVenda _gestorFactura = new FacturaVenda();       

        Documents _frmDocument;

        private long _idDocumentRelacionat;
        private int _idNumeracioRelacionat;
        private int _tipusDocumentRelacionat;
        private string _numeroDocumentRelacionat;

        private long _id_Document;
        /// <summary>
        /// The setter only changes the stored value; nothing is reloaded when it is set after
        /// construction.
        /// </summary>
        public long Id_Document
        {
            get { return _id_Document; }
            set { _id_Document = value; }
        }
        private long _idLinia;
        private string _numeroDocument;
        public string NumeroDocument
        {
            get { return _numeroDocument; }
            set { _numeroDocument = value; }
        }
        private int _id_Numeracio;
        public int Id_Numeracio
        {
            get { return _id_Numeracio; }
            set { _id_Numeracio = value; }
        }
        private int _tipusDocument;
        public int TipusDocument
        {
            get { return _tipusDocument; }
            set { _tipusDocument = value; }
        }

        public RadPaneGroup RadPaneGroup;

        /// <summary>
        /// Set by the type initialiser: true only when the document was created or loaded
        /// successfully, and it gates the DataContext binding.
        /// </summary>
        private bool _loaded = false;
        private bool is_deleting = false;
        private bool modifClient = false;
        private bool _carregat = false;
        private Int16 _loadcount = 0;
        long i = 0;
        long j = 0;
        /// <summary>
        /// Starts as true, so a freshly opened form counts as having nothing to save.
        /// </summary>
        private bool _saved = true;
        /// <summary>
        /// Its DoWork and RunWorkerCompleted handlers are attached at the end of the four-argument
        /// constructor.
        /// </summary>
        private System.ComponentModel.BackgroundWorker _backgroundWorker = new System.ComponentModel.BackgroundWorker();
        private bool _tancat = false;
        private bool _changinTariff = false;

        FacturaVenda _gestorAux = new FacturaVenda();

        private string _arguments = null;

        private bool disposed = false;

        /// <summary>
        ///     Constructor del documento
        /// </summary>
        public Documents()
        {
            // Only builds the XAML tree: no fields are set, no document is loaded and no handlers
            // are attached.
            InitializeComponent();
        }

        public Documents(long Id_Document, int TipusDocument, int Id_Numeracio, string NumeroDocument)
        {
            InitializeComponent();
            // In the designer the constructor stops here, so no data access runs and no event
            // handlers are wired.
            if (SysUtils.IsDesignerTime()) return;


            // The fields are assigned before the switch because the initialisers read them back,
            // for example InicialitzarPressupost uses this.Id_Numeracio and this.NumeroDocument
            // when creating a new pressupost.
            this._id_Document = Id_Document;
            this._tipusDocument = TipusDocument;
            this._id_Numeracio = Id_Numeracio;
            this._numeroDocument = NumeroDocument;

            // Gives every search control on the form the application main window as its Owner
            // before any type-specific setup runs.
            InicialitzarSearching();

            // An unknown type code falls to default: no gestor is initialised and no tabs are
            // removed.
            switch(this._tipusDocument)
            {
                case (int)TipusDocumentATrobar.Pressupost:
                    this.LbDatos.Text = TelleZo.Resources.idiomas.idiomas.datos_presupuesto;
                    InicialitzarPressupost(this._id_Document, this._tipusDocument);
                    // IsChecked is a nullable bool, so the negation is lifted: unchecked (false)
                    // gives true and enables the button, while checked (true) or indeterminate
                    // (null) gives false or null, neither equal to true, and disables it.
                    BtGenerar.IsEnabled = !ChkAcceptat.IsChecked == true ? true : false;
                    BtGenerarText.Text = TelleZo.Resources.idiomas.idiomas.generar_pedido;
                    // A pressupost keeps only its own general and status tabs; the other branches
                    // remove the remaining kinds' tabs in the same way.
                    Tab.Items.Remove(TabGeneralComanda);
                    Tab.Items.Remove(TabEstatsComanda);
                    Tab.Items.Remove(TabGeneralAlbara);
                    Tab.Items.Remove(TabEstatsAlbara);
                    Tab.Items.Remove(TabGeneralFactura);
                    Tab.Items.Remove(TabEstatsFactura);
                    break;
                case (int)TipusDocumentATrobar.Comanda:
                    this.LbDatos.Text = TelleZo.Resources.idiomas.idiomas.datos_pedido;
                    InicialitzarComanda(this._id_Document, this._tipusDocument);
                    Tab.Items.Remove(TabGeneralPressupost);
                    Tab.Items.Remove(TabEstatsPressupost);
                    Tab.Items.Remove(TabGeneralAlbara);
                    Tab.Items.Remove(TabEstatsAlbara);
                    Tab.Items.Remove(TabGeneralFactura);
                    Tab.Items.Remove(TabEstatsFactura);
                    break;
                case (int)TipusDocumentATrobar.Albara:
                    this.LbDatos.Text = TelleZo.Resources.idiomas.idiomas.datos_albaran;
                    InicialitzarAlbara(this._id_Document, this._tipusDocument);
                    Tab.Items.Remove(TabGeneralPressupost);
                    Tab.Items.Remove(TabEstatsPressupost);
                    Tab.Items.Remove(TabGeneralComanda);
                    Tab.Items.Remove(TabEstatsComanda);
                    Tab.Items.Remove(TabGeneralFactura);
                    Tab.Items.Remove(TabEstatsFactura);
                    break;
                case (int)TipusDocumentATrobar.Factura:
                    this.LbDatos.Text = TelleZo.Resources.idiomas.idiomas.datos_factura;
                    InicialitzarFactura(this._id_Document, this._tipusDocument);
                    // Invoices start with Generar disabled, but for an existing document the block
                    // below sets it again.
                    BtGenerar.IsEnabled = false;
                    Tab.Items.Remove(TabGeneralPressupost);
                    Tab.Items.Remove(TabEstatsPressupost);
                    Tab.Items.Remove(TabGeneralComanda);
                    Tab.Items.Remove(TabEstatsComanda);
                    Tab.Items.Remove(TabGeneralAlbara);
                    Tab.Items.Remove(TabEstatsAlbara);
                    break;
                default:
                    break;
            }

            // Ids below -1 take neither branch, leaving the buttons as the switch and the XAML
            // left them.
            if (this._id_Document > -1)
            {
                BtAfegir.IsEnabled = false;
                BtEliminar.IsEnabled = true;
                BtImprimir.IsEnabled = true;
                // This runs after the switch, so for any existing document it replaces the
                // BtGenerar value set there, including the acceptance-based value for pressupostos
                // and the false for factures.
                BtGenerar.IsEnabled =  true;
                BtDocument.IsEnabled = true;
                // Called only for documents that already exist; a new document goes to
                // TextDocument instead.
                DocumentTancat();
            }
            else if (this._id_Document == -1)
            {
                TextDocument();
            }

            // The handlers are attached only after the type initialisation above has run.
            this.Unloaded += new RoutedEventHandler(Documents_Unloaded);
            this.Loaded += new RoutedEventHandler(Documents_Loaded);


            _backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
            // Subscribes to changes in the line grid's item collection, so adding or removing
            // lines raises Items_CollectionChanged.
            RadGridLinies.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);
        }

        /// <summary>
        ///     Configuració de l'entorn de treball
        /// </summary>
        private void InicialitzarSearching()
        {
            this.searchingControlClients.Owner = Application.Current.MainWindow;
            this.searchingControlComercial1.Owner = Application.Current.MainWindow;
            this.searchingControlComercial1Albara.Owner = Application.Current.MainWindow;
            this.searchingControlComercial1Comanda.Owner = Application.Current.MainWindow;
            this.searchingControlComercial1Factura.Owner = Application.Current.MainWindow;
            this.searchingControlComercial2.Owner = Application.Current.MainWindow;
            this.searchingControlComercial2Albara.Owner = Application.Current.MainWindow;
            this.searchingControlComercial2Comanda.Owner = Application.Current.MainWindow;
            this.searchingControlComercial2Factura.Owner = Application.Current.MainWindow;
            this.searchingControlIdioma.Owner = Application.Current.MainWindow;
            this.searchingControlIdiomaAlbara.Owner = Application.Current.MainWindow;
            this.searchingControlIdiomaComanda.Owner = Application.Current.MainWindow;
            this.searchingControlIdiomaFactura.Owner = Application.Current.MainWindow;
            this.searchingControlIva.Owner = Application.Current.MainWindow;
            this.searchingControlPagament.Owner = Application.Current.MainWindow;
            this.searchingControlProjectes.Owner = Application.Current.MainWindow;
            this.searchingControlPublicitat.Owner = Application.Current.MainWindow;
            this.searchingControlPublicitatAlbara.Owner = Application.Current.MainWindow;
            this.searchingControlPublicitatComanda.Owner = Application.Current.MainWindow;
            this.searchingControlPublicitatFactura.Owner = Application.Current.MainWindow;
            this.searchingControlTarifa.Owner = Application.Current.MainWindow;            
        }

        /// <summary>
        ///     Inicialitzem el gestor del document per poder pintar la DataGrid amb les dades del document.
        ///     En el cas de que s'estigui creant un document nou es crea un pressupost nou.
        /// </summary>
        /// <param name="Id_Pressupost">Id del pressupost a buscar</param>
        /// <param name="TipusDocument"> Tipus de document a buscar, pressupost, comanda, factura o albaran</param>
        private void InicialitzarPressupost(long Id_Pressupost, int TipusDocument)
        {
            // -1 is the marker for a new document. The new pressupost is created for the current
            // user's company-user id with the numbering and number given to the constructor, and
            // _loaded takes the result of that creation.
            if (Id_Pressupost == -1)
            {
                _loaded = _gestorPressupost.CreateNewPressupost(UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa, this.Id_Numeracio, this.NumeroDocument);
            }
            else
            {
                // Any other id loads that existing pressupost; success is read back from
                // _gestorPressupost.Loaded rather than from a return value.
                _gestorPressupost.fillPressupostByDocument(Id_Pressupost);

                //Bloquegem el document
                if (_gestorPressupost.Loaded)
                {
                    // The document is claimed only when no lock is recorded (null or -1). For
                    // example, a document with Id_UsuariBloqueig -1 gets the current user's id and
                    // is saved at once. If another user already holds the lock, nothing is changed
                    // and the load still counts as successful.
                    if (_gestorPressupost.FilaDocument.IsId_UsuariBloqueigNull() || _gestorPressupost.FilaDocument.Id_UsuariBloqueig == -1)
                    {
                        _gestorPressupost.FilaDocument.Id_UsuariBloqueig = UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa;
                        _gestorPressupost.InitSave();
                    }
                }

                // A failed load shows a message box and leaves _loaded false, so the DataContext
                // is never bound to an unloaded gestor.
                if (!_gestorPressupost.Loaded)
                {
                    System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_1);
                    _loaded = false;
                }
                else
                {
                    _loaded = true;
                }
            }
            // Binding happens for both a newly created and a successfully loaded pressupost.
            if(_loaded)
            {
                InicialitzarDataContextPressupost();
            }
            else
            {
                this.Unloaded -= new RoutedEventHandler(Documents_Unloaded);
                this.Loaded -= new RoutedEventHandler(Documents_Loaded);
            }
        }
    }
}
