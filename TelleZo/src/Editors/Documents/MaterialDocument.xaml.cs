/*
 * Hosts a WPF dialog for editing one material line of a document, held as a DataRow that the
 * caller passes in. The constructor opens an edit on that row and loads the user's company, the
 * document manager for the given document type, the default tariff and, if one is given, a
 * specific tariff. It then binds the input controls to the row and fills the article search
 * control with a filtered copy of the article list. The supplier, series and colour search
 * controls start disabled, and further setup is left to the Loaded handler. XmlModel re-serializes
 * the current model every time it is read.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Controls;
using System.Linq;
using System.Xml;
using Telerik.Windows.Controls;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Data.SqlClient;
using System.Data.Common;

using Sys.CoreControls;
using Sys.CoreGestor.XMLClasses;
using Sys.CoreGestor.BLL;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.BLL.GrupColors;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.BLL.Empreses;
using Sys.CoreGestor.BLL.Families;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL;

namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Lógica de interacción para MaterialDocument.xaml
    /// </summary>
    public partial class MaterialDocument: Window, IDisposable
    {
        #region Atributos

        GrupColors _gestorGrupsColors = new GrupColors();
        DSGrupColors _dsGrupsColors = new DSGrupColors();
        color _gestorColores = new color();
        DSColors _dsColors = new DSColors();
        Proveidor _gestorProveidors = new Proveidor();
        Tarifa _gestorTarifas = new Tarifa();
        Tarifa _gestorTarifasDefecte = new Tarifa(); 
        Serie _gestorSeries = new Serie();
        Empresa gestorEmpresa = new Empresa(CoreSettings.instance().AdministrationConnectionString);
        Article _gestorArticles = new Article();
        CalculPreuArticle _calculPreuAgent = new CalculPreuArticle();
        
        /// <summary>
        /// Document.getGestor in the constructor uses this type to choose which document manager it
        /// returns.
        /// </summary>
        Document.TipusDocument _tipusDocument;
        Document _gestorBaseDocs;

        DataRow _lineaDocument;

        /// <summary>
        /// Starts true, and the constructor sets it true again at its start and false only as its
        /// last step, so it marks the whole construction phase.
        /// </summary>
        bool _IsLoading=true;
        bool _IsArticle = false;

        System.Drawing.Image _imagenModelo = null;
        PreuArticle preu;

        long? _id_Client = null;
        long _id_Article;
        int? _id_Tarifa=null;
        long? _id_Proveidor = null;
        int? _id_Color = null;
        int? _id_GrupColors = null;
        int? _id_Serie = null;
        /// <summary>
        /// Both start at zero rather than null, so they have a value before any size is entered.
        /// </summary>
        decimal? _alt = default(Decimal);
        decimal? _ample = default(Decimal);

        bool _new = true;
        int zero = 0;
        bool _goodClosed = false;
        bool _changedPrice = false;
        double originalPrice = 0;
        decimal originalQuantity = 0;

        TelleZo.Desing.Modelo _model = new TelleZo.Desing.Modelo();
        XmlNode _xmlModel = null;
        bool disposed = false;
        #endregion

        #region Propietats

        /// <summary>
        /// Si s'ha acceptat el document
        /// </summary>
        public bool GoodClosed
        {
            get { return _goodClosed; }
        }

        public bool ChangedPrice
        {
            get { return _changedPrice; }
        }

        /// <summary>
        /// El model feta per l'usuari
        /// </summary>
        public Desing.Modelo Model
        {
            get { return _model; }
            set { _model = value; }
        }

        /// <summary>
        /// L'informació del model en format xml
        /// </summary>
        public XmlNode XmlModel
        {
            get
            {
                // When _model is null, the getter returns whatever _xmlModel last held instead of
                // clearing it. For example, after one read, setting Model to null still returns
                // the earlier XML, and with no earlier read it returns null.
                if (_model != null)
                {
                    _xmlModel = XMLSerialization.SerializateClassToMemory(_model);
                }
                return _xmlModel;
            }
        }

        #endregion

        /// <summary>
        /// El constructor de la finestra 
        /// </summary>
        /// <param name="LineaRow">Element d'on saldran les dades a mostrar o on s'actualitzaran les dades</param>
        /// <param name="Id_Tarifa">El id de tarifa per l'article</param>
        /// <param name="Id_Client">El client que està fent el document</param>
        /// <param name="nou">Si es una línea nova o no</param>
        public MaterialDocument(DataRow LineaRow, Document.TipusDocument tipo, int? Id_Tarifa = null, long? Id_Client = null, bool nou = false,bool tancat=false)
        {

            // Must run first, because every later step uses controls declared in the XAML.
            InitializeComponent();
            
            _IsLoading = true;
            _tipusDocument = tipo;
            _lineaDocument = LineaRow;
            // A closed document keeps the line visible in the controls but hides the accept
            // button.
            if (tancat) BtAcceptar.Visibility = Visibility.Hidden;
            // Standard DataRow editing, so changes made through the bound controls are pending on
            // the row until the edit is ended or cancelled.
            _lineaDocument.BeginEdit();
            _id_Client = Id_Client;

            _new = nou;
            gestorEmpresa.fillEmpresa(UserSession.instance().CurrentUserGestor.FilaUsuari.Id_Empresa);
            _gestorBaseDocs = Document.getGestor(_tipusDocument);

            // The default tariff is always loaded, while _gestorTarifas is filled only when a
            // tariff id is passed.
            _gestorTarifasDefecte.fillByTarifaPerDefecte(false);
            _id_Tarifa = Id_Tarifa;
            if (_id_Tarifa != null)
            {
                _gestorTarifas.fillTarifa(_id_Tarifa.Value);
            }

            InicialitzarSearching();

            InitializeDataContext();

            // SenseHerencia is true only around this fill and is reset to false straight after, so
            // later calls on _gestorArticles run with it false.
            _gestorArticles.SenseHerencia = true;
            _gestorArticles.fillLlistatArticlesAmbPreu();
            _gestorArticles.SenseHerencia = false;

            // Keeps only article rows not marked Deleted, so the search list offers only rows that
            // are still present.
            DataRow[] resultados = (from x in ((DSFamiliesArticles)((Sys.CoreGestor.BLL.CoreObject)_gestorArticles).DataSet).Articles.Cast<DSFamiliesArticles.ArticlesRow>() where x.RowState != DataRowState.Deleted select x).ToArray();
            
            using (DSFamiliesArticles dsArticlesFiltrados = new DSFamiliesArticles())
            {
                // Constraints are off so that merging article rows without the rows they relate to
                // does not raise constraint errors.
                dsArticlesFiltrados.EnforceConstraints = false;
                dsArticlesFiltrados.Merge(resultados);
                                
                // Owner and RowBinding are set before BrowseDataSet, and ReBinding runs last so
                // the control binds with all three in place. The dataset is disposed when the
                // using block exits, although BrowseDataSet still refers to it.
                searchingControlArticle.Owner = this;
                searchingControlArticle.RowBinding = _lineaDocument;
                searchingControlArticle.BrowseDataSet = dsArticlesFiltrados;
                searchingControlArticle.ReBinding();
                searchingControlArticle.IsEnabled = true;
            }

            // Desabilitemos estos a la espera de cargar los datos.
            searchingControlProveidor.IsEnabled = false;
            searchingControlSerie.IsEnabled = false;
            searchingControlColor.IsEnabled = false;

            List<long> _ids = Familia.getListFamiliesFills(0);
         
            // Moves the remaining setup to after the window has loaded, which is why the three
            // search controls above stay disabled until then.
            Loaded += new RoutedEventHandler(MaterialDocument_Loaded);
            _IsLoading = false;
        }

        /// <summary>
        /// Inicialitza els datacontext dels diferents objectes
        /// </summary>
        private void InitializeDataContext()
        {
            // The combo's DataContext is the article's FilaArticle row, while its items are the
            // calculation types for materials. It shows Nom, uses Id_TipusCalcul as the value, and
            // starts on the first type.
            CmbTipusCalcul.DataContext = _gestorArticles.FilaArticle;
            CmbTipusCalcul.DisplayMemberPath = "Nom";
            CmbTipusCalcul.SelectedValuePath = "Id_TipusCalcul";
            CmbTipusCalcul.ItemsSource = _gestorArticles.getListTipusCalculs(Article.TipusMaterial.Material);
            CmbTipusCalcul.IsEnabled = true;
            CmbTipusCalcul.SelectedIndex = 0;

           
                   
            TxtDescripcio.DataContext = _lineaDocument;

            TxtAlt.DataContext = _lineaDocument;
            // The IsNull checks keep DBNull out of the numeric controls, so an empty Alt or Ample
            // leaves the control's value as it is.
            if (!_lineaDocument.IsNull("Alt"))TxtAlt.Value =_lineaDocument["Alt"];
            TxtAmple.DataContext = _lineaDocument;
            if (!_lineaDocument.IsNull("Ample")) TxtAmple.Value = _lineaDocument["Ample"];
            TxtQuantitat.DataContext = _lineaDocument;
            TxtPreu.DataContext = _lineaDocument;
            TxtUbicacio.DataContext = _lineaDocument;

        }

        /// <summary>
        /// Sets all four search controls' Owner to this window, and the constructor calls it before
        /// the data contexts are set up.
        /// </summary>
        private void InicialitzarSearching()
        {
            searchingControlArticle.Owner = this;
            searchingControlColor.Owner = this;
            searchingControlProveidor.Owner = this;
            searchingControlSerie.Owner = this;
        }
    }
}
