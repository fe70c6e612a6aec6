/*
 * Partial WPF Grid editor that can be built bare or for a given long Id. The Id constructor builds
 * the components, runs the searching and article setup for that Id, and only then subscribes to
 * unload, the two grids' item changes, the family selector's changes and the background worker's
 * events. Instance fields hold the load, save and exit flags, the loaded table and tariff ids, the
 * material and calculation type selections, and the Article and Auditoria objects created with
 * each form.
 */
#region

using TelleZo.Desing;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

#endregion

namespace TelleZo.Editors.Articles
{
    public partial class FrmArticles : System.Windows.Controls.Grid, System.IDisposable
    {
        #region Atributos

        bool _loaded = false;
        bool _imatgeModificada = false;
        bool _saved;
        // Set when leaving starts a save: the editor closes once that save has finished.
        bool _sortir;
        string _arguments;
        long _numeroArticle;
        string _nom;
        string _referencia;

        public Telerik.Windows.Controls.RadPaneGroup RadPaneGroup;

        BackgroundWorker _backgroundWorker = new BackgroundWorker();

        long _loadedId_Taula;
        long _loadedId_Tarifa;

        short _idTipusMaterial = -1;
        int _idTipusCalcul = -1;

        Sys.CoreGestor.BLL.Articles.Article _gestorArticles = new Sys.CoreGestor.BLL.Articles.Article();
        Sys.CoreGestor.BLL.Auditoria.Auditoria _gestorAuditoria = new Sys.CoreGestor.BLL.Auditoria.Auditoria();
        Assistent _asist;

        private short _count = 0;

        Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.TaulesRow _rowTable = null;
        Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesTarifesRow _rowArticleTarifa = null;

        bool disposed = false;

        #endregion

        #region Propiedades


        public long NumeroArticle { get { return _numeroArticle; } set { _numeroArticle = value; } }

        public string Nom { get { return _nom; } set { _nom = value; } }

        public string Referencia { get { return _referencia; } set { _referencia = value; } }

        /// <summary>
        /// EstaCarregat reads and writes the same _loaded flag, so outside callers can mark the
        /// form as loaded or not.
        /// </summary>
        public bool EstaCarregat { get { return _loaded; } set { _loaded = value; } }

        #endregion

        #region Constructores

        /// <summary>
        /// Builds only the XAML components: no handlers are attached and nothing is loaded, so none
        /// of the events wired in the Id constructor fire for this instance.
        /// </summary>
        public FrmArticles()
        {
            InitializeComponent();
        }

        public FrmArticles(long Id)
        {
            InitializeComponent();
            InicialitzarSearching();
            InicialitzarArticles(Id);
            this.Unloaded += Articles_Unloaded;

            // Handlers are attached after InicialitzarArticles returns, so grid or family selector
            // changes made during that initial load do not reach them.
            RadGridPreus.Items.CollectionChanged += ItemsPreus_CollectionChanged;
            RadGridTablaPrecios.Items.CollectionChanged += ItemsTaules_CollectionChanged;
            selectorFamilia.ValueChanged += selectorFamilia_ValueChanged;
            // The worker comes from a field initializer, so each Id-built form subscribes to its
            // own worker exactly once.
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;

        }

        #endregion

        #region Controls
        private TelleZo.Desing.Modelo _model;


        #endregion
    }
}
