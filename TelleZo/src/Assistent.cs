/*
 * A full-screen wizard window that can be opened in three modes, one per constructor: from an
 * article dataset, from a sales document, or from a complex-article dataset. Each constructor
 * fills the company data, pins the window to the primary screen size and calls
 * InitializeComponent. Outside designer time it then shrinks the layout for short screens, wires
 * the background worker, sets the mode flags, enables or disables inputs, runs the shared Init
 * sequence and finally loads the model for its mode. _IsLoading stays true for the whole
 * construction and is cleared last, so code reading it can tell that initialization is still
 * running.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.Empreses;
using Sys.CoreGestor.BLL.Families;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreControls;
using TelleZo.Controls;
using TelleZo.Desing;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace TelleZo
{
    /// <summary>
    /// Interaction logic for Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {
        #region  Members
        /// <summary>
        /// Its DoWork and RunWorkerCompleted handlers are attached only inside each constructor's
        /// non-designer branch, so at design time the worker has no handlers.
        /// </summary>
        BackgroundWorker _backgroundWorker = new BackgroundWorker();

        Sys.CoreGestor.BLL.GrupColors.GrupColors gestorGrupsColors = new Sys.CoreGestor.BLL.GrupColors.GrupColors();
        DSGrupColors dsGrupsColors = new DSGrupColors();

        Sys.CoreGestor.BLL.Colors.color gestorColores = new Sys.CoreGestor.BLL.Colors.color();
        DSColors dsColors = new DSColors();

        Proveidor gestorProveidors = new Proveidor();

        Serie gestorSeries = new Serie();
        Tarifa gestorTarifas = new Tarifa();
        /// <summary>
        /// Filled with the default tariff (fillByTarifaPerDefecte(false)) by the article and
        /// document constructors, kept apart from gestorTarifas, which holds the tariff chosen for
        /// the document or client.
        /// </summary>
        Tarifa gestorTarifasDefecte = new Tarifa();

        /// <summary>
        /// Bound to the administration connection string, and filled with the current user's
        /// company at the very start of every constructor, before any control exists.
        /// </summary>
        Empresa gestorEmpresa = new Empresa(CoreSettings.instance().AdministrationConnectionString);

        Serie gestorAuxSeries = new Serie();
        Sys.CoreGestor.BLL.Colors.color gestorAuxColores = new Sys.CoreGestor.BLL.Colors.color();

        DSFamiliesArticles dsArticleInternProc = new DSFamiliesArticles();
        #region PlantillaAssistent
        System.Drawing.Image _imagenModelo = null;
        System.Drawing.Image _imagenPoligono = null;
        #endregion
        Article gestorArticles = new Article();

        CalculPreuArticle _calculPreuAgent = new CalculPreuArticle();
        DSEntitats _DSChachingProviedors = new DSEntitats();
        bool _chachedProveidors = false;
        bool _addingVidre = false;
        bool _deletingVidre = false;
        #endregion

        #region Properties

        DSDocuments _dsDocument = new DSDocuments();
        DSFamiliesArticles _docArticlesIntern = new DSFamiliesArticles();

        /// <summary>
        /// Starts true and is set to false as the last step of each constructor.
        /// </summary>
        bool _IsLoading = true;

        /// <summary>
        /// Set from the document constructor's argument; when that is null it can still take the
        /// client's tariff, but only if that tariff actually loads.
        /// </summary>
        int? _Id_Tarifa = null;

        /// <summary>
        /// True only when the document constructor receives no dataset and builds a new empty one;
        /// the complex-article constructor sets it to false explicitly.
        /// </summary>
        bool _isCreatingPresupost = false;

        MaterialItem _itemAcabat = new MaterialItem();
        int zero = 0;
        /// <summary>
        /// One bindable list per material category (models, cover strips, glass, shutters, screens,
        /// finishes, assembly, transport, miscellaneous).
        /// </summary>
        BindingList<MaterialItem> _modelsItems = new BindingList<MaterialItem>();
        BindingList<MaterialItem> _tapajuntasItems = new BindingList<MaterialItem>();
        BindingList<MaterialItem> _cristalesItems = new BindingList<MaterialItem>();
        BindingList<MaterialItem> _persianasItems = new BindingList<MaterialItem>();
        BindingList<MaterialItem> _mosquiterasItems = new BindingList<MaterialItem>();
        BindingList<MaterialItem> _acabatsItems = new BindingList<MaterialItem>();
        BindingList<MaterialItem> _montatgesItems = new BindingList<MaterialItem>();
        BindingList<MaterialItem> _transporteItems = new BindingList<MaterialItem>();
        BindingList<MaterialItem> _varisItems = new BindingList<MaterialItem>();

        Article _auxVaris = new Article();
        Article _auxVaris2 = new Article();
        Article _auxPersiana = new Article();
        Article _auxPersiana2 = new Article();
        Article _auxVidres = new Article();
        Article _auxVidres2 = new Article();
        Article _auxTapajunts = new Article();
        Article _auxTapajunts2 = new Article();
        Article _auxMosquiteres = new Article();
        Article _auxMosquiteres2 = new Article();
        Article _auxAcabats = new Article();
        Article _auxAcabats2 = new Article();
        Article _auxMuntatges = new Article();
        Article _auxMuntatges2 = new Article();
        Article _auxTransports = new Article();

        decimal totalbase = 0;
        decimal Tventana = 0;

        long _NumPresupuestoCreado = 0;
        long _idProveidorAnt = 0;
        string _nomProveidorAnt = "";
        int _idSeriaAnt = 0;
        string _nomSerieAnt = "";

        int index = 0;

        #endregion

        /// <summary>
        /// Starts true and is cleared only at the end of the document constructor; the other two
        /// constructors leave it true.
        /// </summary>
        bool _firstLoaded = true;

        int _id_Numeracio = 0;
        string _numeroDocument = string.Empty;
        long? _Id_Client = null;

        /// <summary>
        /// True in the article constructor, false in the document and complex-article constructors.
        /// </summary>
        bool _IsArticle = true;
        DSFamiliesArticles _dsArticle = new DSFamiliesArticles();
        Article _Articles = new Article();

        /// <summary>
        /// Set to true only by the complex-article constructor.
        /// </summary>
        bool _IsArticleComplex = false;
        DSArticlesComplex _dsArticlesComplex = new DSArticlesComplex();
        ArticleComplex _gestorArticleComplex = new ArticleComplex();

        bool _goodClosed = false;
        bool _changedPrice = false;
        Modelo _model = new Modelo();
        bool disposed = false;

        /// <summary>
        /// Article mode: opened with an article dataset and an optional article id, which defaults
        /// to 0.
        /// </summary>
        public Assistent(DSFamiliesArticles dsArticles, long Id_Article = 0)
        {
            gestorEmpresa.fillEmpresa(UserSession.instance().CurrentUserGestor.FilaUsuari.Id_Empresa);

            // Setting Min, Max and the actual size to the same screen value keeps the window from
            // being resized.
            MaxWidth = SystemParameters.PrimaryScreenWidth;
            MinWidth = SystemParameters.PrimaryScreenWidth;
            Width = SystemParameters.PrimaryScreenWidth;
            MaxHeight = SystemParameters.PrimaryScreenHeight;
            MinHeight = SystemParameters.PrimaryScreenHeight;
            Height = SystemParameters.PrimaryScreenHeight;

            InitializeComponent();
            // At design time only the sizing and InitializeComponent run; no handlers, data or
            // loading.
            if (!SysUtils.IsDesignerTime())
            {
                // Short-screen layout, e.g. for a 600-pixel-high screen: Max/MinHeight 590, Height
                // 570, image 600/2-65 = 235 square, top row 250, bottom row 300.
                if (SystemParameters.PrimaryScreenHeight < 720)
                {
                    MaxHeight = SystemParameters.PrimaryScreenHeight - 10;
                    MinHeight = SystemParameters.PrimaryScreenHeight - 10;
                    Height = SystemParameters.PrimaryScreenHeight - 30;
                    Imatge.Height = SystemParameters.PrimaryScreenHeight / 2 - 65;
                    Imatge.Width = SystemParameters.PrimaryScreenHeight / 2 - 65;
                    Fila_dalt.Height = new GridLength(SystemParameters.PrimaryScreenHeight / 2 - 50);
                    Fila_baix.Height = new GridLength(SystemParameters.PrimaryScreenHeight / 2);
                }
                _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
                _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);

                _IsArticle = true;
                _IsLoading = true;
                // Quantity is disabled at start in every mode.
                TxtQuantitat.IsEnabled = false;

                // In this mode the grid handlers are attached before the Init and load calls
                // below, so any grid item changes those calls make also reach the handlers; the
                // other two constructors attach them only after loading.
                RadGridVidre.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RadGridVidreItems_CollectionChanged);
                RadGridTapajunts.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RadGridTapajuntsItems_CollectionChanged);

                // A null argument is replaced by an empty dataset so later code always has a
                // non-null _dsArticle.
                if (dsArticles != null) _dsArticle = dsArticles;
                else _dsArticle = new DSFamiliesArticles();

                _Id_Article = Id_Article;
                // In article mode family and all searching controls start disabled while the
                // model-type and opening-type combos are enabled.
                selectorFamilia.IsEnabled = false;
                searchingControlArticle.IsEnabled = false;
                searchingControlProveidor.IsEnabled = false;
                searchingControlSerie.IsEnabled = false;
                searchingControlColor.IsEnabled = false;
                cmbTipoModelo.IsEnabled = true;
                cmbTipoApertura.IsEnabled = true;
                chkNotIsArticle.IsChecked = false;
                TextModel.IsEnabled = false;

                gestorTarifasDefecte.fillByTarifaPerDefecte(false);

                // The Init calls run in this fixed order before any model data is loaded;
                // InitItemsElements(true) comes last.
                InitSearchingControls();
                InitTextBlocks();
                InicialitzarDesglos();
                InitTapajuntasTab();
                InitMarcosTab();
                InitHojasTab();
                InitPersianaTab();
                InitItemsElements(true);
                // Family ids below root id 0 are passed with an empty Article filter, so the model
                // data starts unfiltered by any article.
                List<long> llistaIds = Familia.getListFamiliesFills(0);
                Article modelFilter = new Article();
                InitDataArticleModel(0, llistaIds, modelFilter, false);
                // Loads the model for the article given above; the document mode calls
                // LoadDocumentModel instead.
                LoadArticleModel();

                _IsLoading = false;
            }
        }

        /// <summary>
        /// Document mode: every argument is optional, so a call with none opens a new, empty quote.
        /// </summary>
        public Assistent(DSDocuments dsDocument = null, Document.TipusDocument CurrentTipoDocument = Document.TipusDocument.Pressupostos, long Id_DocumentHeader = 0, long Id_DocumentLinea = 0, int? Id_Tarifa = null, long? Id_Client = null)
        {
            gestorEmpresa.fillEmpresa(UserSession.instance().CurrentUserGestor.FilaUsuari.Id_Empresa);

            MaxWidth = SystemParameters.PrimaryScreenWidth;
            MinWidth = SystemParameters.PrimaryScreenWidth;
            Width = SystemParameters.PrimaryScreenWidth;
            MaxHeight = SystemParameters.PrimaryScreenHeight;
            MinHeight = SystemParameters.PrimaryScreenHeight;
            Height = SystemParameters.PrimaryScreenHeight;

            InitializeComponent();
            if (!SysUtils.IsDesignerTime())
            {
                if (SystemParameters.PrimaryScreenHeight < 720)
                {
                    MaxHeight = SystemParameters.PrimaryScreenHeight - 10;
                    MinHeight = SystemParameters.PrimaryScreenHeight - 10;
                    Height = SystemParameters.PrimaryScreenHeight - 30;
                    Imatge.Height = SystemParameters.PrimaryScreenHeight / 2 - 65;
                    Imatge.Width = SystemParameters.PrimaryScreenHeight / 2 - 65;
                    Fila_dalt.Height = new GridLength(SystemParameters.PrimaryScreenHeight / 2 - 50);
                    Fila_baix.Height = new GridLength(SystemParameters.PrimaryScreenHeight / 2);
                }
                _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
                _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);

                // Tabs are reset with -1 before any document data is read in this mode.
                InitTabs(-1);
                _IsArticle = false;
                _CurrentTipoDocument = CurrentTipoDocument;
                _Id_DocumentHeader = Id_DocumentHeader;
                _Id_DocumentLinea = Id_DocumentLinea;

                // Both the document gestor and its property map are chosen from the document type,
                // so they always match the tables read below.
                _gestorBaseDocs = Document.getGestor(_CurrentTipoDocument);
                _mapProperties = Document.getPropertiesDefinition(_CurrentTipoDocument);

                if (dsDocument != null)
                {
                    _dsDocument = dsDocument;
                    if (CurrentTipoDocument == Document.TipusDocument.Pressupostos) _originaPrice = Convert.ToDouble(_dsDocument.PressupostosVendaLinies.Where(x => x.RowState != DataRowState.Deleted && x.IsImportLiniaNull() == false).Sum(x => x.ImportLinia));
                    else if (CurrentTipoDocument == Document.TipusDocument.Comandes) _originaPrice = Convert.ToDouble(_dsDocument.ComandesVendaLinies.Where(x => x.RowState != DataRowState.Deleted && x.IsImportLiniaNull() == false).Sum(x => x.ImportLinia));
                    else if (CurrentTipoDocument == Document.TipusDocument.Albarans) _originaPrice = Convert.ToDouble(_dsDocument.AlbaransVendaLinies.Where(x => x.RowState != DataRowState.Deleted && x.IsImportLiniaNull() == false).Sum(x => x.ImportLinia));
                    else if (CurrentTipoDocument == Document.TipusDocument.Factures) _originaPrice = Convert.ToDouble(_dsDocument.FacturesVendaLinies.Where(x => x.RowState != DataRowState.Deleted && x.IsImportLiniaNull() == false).Sum(x => x.ImportLinia));
                }
                else
                {
                    // No dataset means a new document is being created.
                    _dsDocument = new DSDocuments();
                    _isCreatingPresupost = true;
                }

                gestorTarifasDefecte.fillByTarifaPerDefecte(false);

                // An explicit tariff argument takes precedence over the client's tariff.
                _Id_Tarifa = Id_Tarifa;
                if (_Id_Tarifa.HasValue) {
                    gestorTarifas.fillTarifa(_Id_Tarifa.Value);
                }

                _Id_Client = Id_Client;
                if (_Id_Client.HasValue)
                {
                    // The client gestor lives only inside this using block; only the label text
                    // and tariff id survive it.
                    using (Client gestorClient = new Client())
                    {
                        gestorClient.fillClientSenseImatge(_Id_Client.Value);
                        // Shows the commercial name, falling back to the fiscal name when that is
                        // null.
                        if (!gestorClient.FilaEntitat.IsNomComercialNull()) LbClient.Text = gestorClient.FilaEntitat.NomComercial;
                        else LbClient.Text = gestorClient.FilaEntitat.NomFiscal;

                        // The client's tariff is used only when no tariff was passed, the client
                        // loaded and its Id_Tarifa is not null; _Id_Tarifa is set only if
                        // fillTarifa then reports Loaded.
                        if (!_Id_Tarifa.HasValue) if (gestorClient.Loaded) if (!gestorClient.FilaClient.IsId_TarifaNull()) {
                                    gestorTarifas.fillTarifa(gestorClient.FilaClient.Id_Tarifa);
                                    if (gestorTarifas.Loaded) _Id_Tarifa = gestorClient.FilaClient.Id_Tarifa;
                                }
                    }
                }

                // Only the family selector and the opening-type combo start enabled; every other
                // input and action starts disabled.
                selectorFamilia.IsEnabled = true;
                searchingControlArticle.IsEnabled = false;
                searchingControlProveidor.IsEnabled = false;
                searchingControlSerie.IsEnabled = false;
                searchingControlColor.IsEnabled = false;
                searchingControlModel.IsEnabled = false;
                cmbTipoModelo.IsEnabled = false;
                cmbTipoApertura.IsEnabled = true;
                txtNumFulles.IsEnabled = false;
                TxtAmple.IsEnabled = false;
                TxtAlt.IsEnabled = false;
                TxtQuantitat.IsEnabled = false;
                TxtUbicacio.IsEnabled = false;
                btnDropDownPropDetails.IsEnabled = false;
                btnLoadImage.IsEnabled = false;
                btnDeleteImage.IsEnabled = false;
                BtnContinuar.IsEnabled = false;
                // The quote button is disabled only when it is visible.
                if (BtnPressupost.Visibility == Visibility.Visible) BtnPressupost.IsEnabled = false;

                InitSearchingControls();
                InitArticles();

                InitTextBlocks();
                InicialitzarDesglos();
                InitTapajuntasTab();
                InitMarcosTab();
                InitHojasTab();
                InitPersianaTab();
                InitItemsElements(true);
                // Model data is initialized from the root families only for a new document (header
                // id 0).
                if (_Id_DocumentHeader == 0)
                {
                    List<long> llistaIds = Familia.getListFamiliesFills(0);
                    Article modelFilter = new Article();
                    InitDataArticleModel(0, llistaIds, modelFilter, false);
                }

                // Reads the number from the dsDocument argument, not _dsDocument; a null argument
                // or empty Documents table throws and the empty catch leaves the label as it was.
                if (LbPresupuesto.Visibility != Visibility.Hidden)
                {
                    try {
                        LbNumero.Text = dsDocument.Documents[0].NumeroDocument;
                    }
                    catch { }
                }

                // Loaded after all Init calls, so it works on the initialized tabs and lists.
                LoadDocumentModel();
                if (_CurrentTipoDocument == Document.TipusDocument.Pressupostos)
                {
                    // A quote whose header has a non-empty Tancat value equal to true hides the
                    // continue button.
                    if (_headerDocument != null && !Functions.IsEmptyOrNull(_headerDocument["Tancat"]) && (bool)_headerDocument["Tancat"])
                            BtContinuar.Visibility = Visibility.Hidden;
                }

                if (_Id_DocumentHeader != 0 && _CurrentTipoDocument == Document.TipusDocument.Factures)
                {
                    // An existing invoice whose first document row has an accounting date hides
                    // the continue button.
                    if (!_dsDocument.Documents[0].IsDataComptabilizatNull())
                        BtContinuar.Visibility = Visibility.Hidden;
                }

                // For any existing document the quote button is hidden.
                if (_Id_DocumentHeader != 0)
                    BtnPressupost.Visibility = Visibility.Hidden;

                // Grid handlers are attached only after loading, so items added by
                // LoadDocumentModel do not fire them.
                RadGridVidre.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RadGridVidreItems_CollectionChanged);
                RadGridTapajunts.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RadGridTapajuntsItems_CollectionChanged);

                _IsLoading = false;

                // Cleared only here, after _IsLoading, as the last step of document mode.
                _firstLoaded = false;
            }
        }

        /// <summary>
        /// Complex-article mode: the id selects the complex article, with -1 for a new one; the
        /// dataset is passed by reference.
        /// </summary>
        public Assistent(long Id_ArticleComplex, ref DSArticlesComplex dsArticlesComplex)
        {
            gestorEmpresa.fillEmpresa(UserSession.instance().CurrentUserGestor.FilaUsuari.Id_Empresa);

            MaxWidth = SystemParameters.PrimaryScreenWidth;
            MinWidth = SystemParameters.PrimaryScreenWidth;
            Width = SystemParameters.PrimaryScreenWidth;
            MaxHeight = SystemParameters.PrimaryScreenHeight;
            MinHeight = SystemParameters.PrimaryScreenHeight;
            Height = SystemParameters.PrimaryScreenHeight;

            InitializeComponent();
            if (!SysUtils.IsDesignerTime())
            {
                if (SystemParameters.PrimaryScreenHeight < 720)
                {
                    MaxHeight = SystemParameters.PrimaryScreenHeight - 10;
                    MinHeight = SystemParameters.PrimaryScreenHeight - 10;
                    Height = SystemParameters.PrimaryScreenHeight - 30;
                    Imatge.Height = SystemParameters.PrimaryScreenHeight / 2 - 65;
                    Imatge.Width = SystemParameters.PrimaryScreenHeight / 2 - 65;
                    Fila_dalt.Height = new GridLength(SystemParameters.PrimaryScreenHeight / 2 - 50);
                    Fila_baix.Height = new GridLength(SystemParameters.PrimaryScreenHeight / 2);
                }
                _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
                _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);

                _IsArticle = false;
                _isCreatingPresupost = false;
                _IsArticleComplex = true;
                _id_ArticleComplex = Id_ArticleComplex;

                // A non-null dataset is kept as _dsArticlesComplex; null is replaced by a new
                // empty one.
                if (dsArticlesComplex != null) _dsArticlesComplex = dsArticlesComplex;
                else _dsArticlesComplex = new DSArticlesComplex();

                selectorFamilia.IsEnabled = true;
                searchingControlArticle.IsEnabled = false;
                searchingControlProveidor.IsEnabled = false;
                searchingControlSerie.IsEnabled = false;
                searchingControlColor.IsEnabled = false;
                searchingControlModel.IsEnabled = false;
                cmbTipoModelo.IsEnabled = false;
                cmbTipoApertura.IsEnabled = true;
                txtNumFulles.IsEnabled = false;
                TxtQuantitat.IsEnabled = false;
                TxtUbicacio.IsEnabled = false;
                // The quote button is always hidden in this mode.
                BtPressupost.Visibility = Visibility.Hidden;

                InitSearchingControls();
                InitArticles();
                // InitColors runs only in this mode, and InitTextBlocks is not called here.
                InitColors();
                InicialitzarDesglos();
                InitTapajuntasTab();
                InitMarcosTab();
                InitHojasTab();
                InitPersianaTab();
                InitItemsElements(true);
                // For a new complex article (-1) tabs are reset and model data is initialized from
                // the root families.
                if (Id_ArticleComplex == -1)
                {
                    InitTabs(-1);
                    List<long> llistaIds = Familia.getListFamiliesFills(0);
                    Article modelFilter = new Article();
                    InitDataArticleModel(0, llistaIds, modelFilter, false);
                }
                // The quote label is hidden before loading.
                LbPresupuesto.Visibility = Visibility.Hidden;
                LoadArticleComplex();

                // As in document mode, the grid handlers are attached only after
                // LoadArticleComplex has run.
                RadGridVidre.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RadGridVidreItems_CollectionChanged);
                RadGridTapajunts.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(RadGridTapajuntsItems_CollectionChanged);

                _IsLoading = false;
            }
        }
    }
}
