/*
 * Builds an editor panel for one entity record and picks what it loads and which tabs it shows
 * from a category code passed to the constructor. The parameterised constructor wires the Loaded
 * handler and the background worker callbacks, then stores the id and category. It then sets up
 * searching, runs the initialiser for that category and removes from TabEntitats the tabs that
 * category does not use. The parameterless constructor only builds the visual tree, so it attaches
 * no handlers and keeps every field at its default.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Windows.Media.Effects;

using Sys.CoreControls;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.BLL.Comercials;
using Sys.CoreGestor.BLL.Bancs;
using Sys.GestorCore.Search;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.BLL.GrupColors;
using Sys.CoreGestor.BLL.Numeracions;

namespace TelleZo.Editors.Entitats
{
    /// <summary>
    /// Interaction logic for Entitat.xaml
    /// </summary>
    public partial class Entitat : Grid
    {
        /// <summary>
        /// Backs EstaCarregat; the constructors never set it, unlike _carregat, which the
        /// parameterised constructor sets to true at its end.
        /// </summary>
        private bool _loaded = false;
        /// <summary>
        /// -1 marks no record; the parameterised constructor passes its Id_Entitat argument
        /// straight to the initialisers and does not store it in this field itself.
        /// </summary>
        private long _id_Entitat = -1;
        private long _id = -1;
        private String _nom = "";
        private bool _carregat = false;
        private bool _imatgeModificada = false;
        /// <summary>
        /// Holds a SearchCategories value cast to Int32; the constructor's switch compares it
        /// against those casts, and the default 0 reaches that switch only if a caller passes it.
        /// </summary>
        private Int32 _tipusentitat = 0;

        /// <summary>
        /// Its DoWork and RunWorkerCompleted handlers are attached only by the parameterised
        /// constructor.
        /// </summary>
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();
        private Boolean _saved = false;
        /// <summary>
        /// These business-layer objects are created per editor by field initialisers, which run
        /// before either constructor body, so they exist even in designer mode.
        /// </summary>
        private Sys.CoreGestor.BLL.Clients.Client _gestorClients = new Sys.CoreGestor.BLL.Clients.Client();
        private Sys.CoreGestor.BLL.Proveidors.Proveidor _gestorProveidors = new Sys.CoreGestor.BLL.Proveidors.Proveidor();
        private Sys.CoreGestor.BLL.Comercials.Comercial _gestorComercials = new Sys.CoreGestor.BLL.Comercials.Comercial();
        private Sys.CoreGestor.BLL.Bancs.Banc _gestorBancs = new Sys.CoreGestor.BLL.Bancs.Banc();
        private Sys.CoreGestor.BLL.Colors.color _gestorColores = new Sys.CoreGestor.BLL.Colors.color();
        private Sys.CoreGestor.BLL.GrupColors.GrupColors _gestorGrupColors = new Sys.CoreGestor.BLL.GrupColors.GrupColors();
        private Sys.CoreGestor.BLL.Numeracions.Numeracio _gestorNumeracions = new Sys.CoreGestor.BLL.Numeracions.Numeracio();

        /// <summary>
        /// Both rows start null and the constructors do not assign them.
        /// </summary>
        private DSEntitats.EntitatDireccioRow _filaDireccio = null;
        private DSEntitats.LlistaProveidorsGrupsColorsRow _rowEdit = null;

        private Window containerWindow = null;

        #region propietats
        public bool EstaCarregat
        {
            get { return _loaded; }
            set { _loaded = value; }
        }
        public Int64 Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        public Int64 Id_Entitat
        {
            get
            {
                return _id_Entitat;
            }
            set
            {
                _id_Entitat = value;
            }
        }
        public string Nom
        {
            get
            {
                return _nom;
            }
            set
            {
                _nom = value;
            }
        }
        public Int32 TipusEntitat
        {
            get
            {
                return _tipusentitat;
            }
            set
            {
                _tipusentitat = value;
            }
        }
        #endregion

        #region constructors
        public Entitat()
        {
            InitializeComponent();

            // The return is the last statement anyway, so in designer mode and at run time this
            // constructor does the same work: only InitializeComponent.
            if (SysUtils.IsDesignerTime()) return;
        }
        public Entitat(Int64 Id, Int64 Id_Entitat, Int32 Tipus_Entitat) 
        {
            InitializeComponent();

            // In the designer, returning here leaves no handlers attached, loads no data and keeps
            // every tab from the XAML.
            if (SysUtils.IsDesignerTime()) return;

            this.Loaded += new RoutedEventHandler(Entitat_Loaded);

            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);

            // _id and _tipusentitat are set before InicialitzarSearching and the initialisers run,
            // so any member called below sees them.
            _id = Id;
            _tipusentitat = Tipus_Entitat;

            InicialitzarSearching();

            // A category that matches no case runs no initialiser and removes no tabs, but
            // _carregat still becomes true below.
            switch (_tipusentitat)
            {
                // A client keeps the budget, order, invoice, delivery note and receipt tabs plus
                // DadesClient; it loads addresses and payment methods after the client data.
                case (Int32)SearchCategories.Client:
                    // Inicialitzaciï¿½ de les dades del client.
                    InicialitzarClient(Id, Id_Entitat);

                    // Inicialitzaciï¿½ de les adreces
                    RefreshDireccions();

                    // Inicialitzaciï¿½ de les formes de pagament
                    RefreshBancs();


                    // Eliminem les opcions de proveï¿½dor
                    this.TabEntitats.Items.Remove(this.TabGrupsColors);
                    this.TabEntitats.Items.Remove(this.DadesProveidor);
                    this.TabEntitats.Items.Remove(this.DadesComercial);
                    this.TabEntitats.Items.Remove(this.DadesBanc);
                    this.TabEntitats.Items.Remove(this.Google);
                    break;

                // A supplier keeps TabGrupsColors and DadesProveidor and loads addresses and
                // payment methods, but it loses every sales document and receipt tab.
                case (Int32)SearchCategories.Proveidor:
                    // Inicialitzaciï¿½ de les dades del proveidor
                    InicialitzarProveidor(Id, Id_Entitat);

                    // Inicialitzaciï¿½ de les adreces
                    RefreshDireccions();

                    // Inicialitzaciï¿½ de les formes de pagament
                    RefreshBancs();

                    // Eliminem les opcions de client
                    this.TabEntitats.Items.Remove(this.TabPressupostos);
                    this.TabEntitats.Items.Remove(this.TabComandes);
                    this.TabEntitats.Items.Remove(this.TabFactures);
                    this.TabEntitats.Items.Remove(this.TabFacturesPagades);
                    this.TabEntitats.Items.Remove(this.TabAlbarans);
                    this.TabEntitats.Items.Remove(this.DadesClient);
                    this.TabEntitats.Items.Remove(this.DadesComercial);
                    this.TabEntitats.Items.Remove(this.DadesBanc);
                    this.TabEntitats.Items.Remove(this.TabRebutsPendents);
                    this.TabEntitats.Items.Remove(this.TabRebutsPagats);
                    this.TabEntitats.Items.Remove(this.Google);
                    break;
                // A sales agent gets neither RefreshDireccions nor RefreshBancs here; of the data
                // tabs it keeps DadesComercial and, since it is not removed, DadesDireccions.
                case (Int32)SearchCategories.Comercial:
                    // Inicialitzaciï¿½ de les dades del comercial
                    InicialitzarComercial(Id, Id_Entitat);

                    this.TabEntitats.Items.Remove(this.TabPressupostos);
                    this.TabEntitats.Items.Remove(this.TabComandes);
                    this.TabEntitats.Items.Remove(this.TabFactures);
                    this.TabEntitats.Items.Remove(this.TabFacturesPagades);
                    this.TabEntitats.Items.Remove(this.TabAlbarans);
                    this.TabEntitats.Items.Remove(this.TabGrupsColors);
                    this.TabEntitats.Items.Remove(this.DadesProveidor);
                    this.TabEntitats.Items.Remove(this.DadesClient);
                    this.TabEntitats.Items.Remove(this.DadesBanc);
                    this.TabEntitats.Items.Remove(this.TabRebutsPendents);
                    this.TabEntitats.Items.Remove(this.TabRebutsPagats);
                    this.TabEntitats.Items.Remove(this.Google);
                    break;
                // This is the only case that removes DadesDireccions, leaving DadesBanc as the
                // main data tab.
                case (Int32)SearchCategories.Formesdepagament:
                    // Inicialitzaciï¿½ de les formes de pagament
                    InicialitzarBanc(Id, Id_Entitat);

                    this.TabEntitats.Items.Remove(this.DadesDireccions);
                    this.TabEntitats.Items.Remove(this.TabPressupostos);
                    this.TabEntitats.Items.Remove(this.TabComandes);
                    this.TabEntitats.Items.Remove(this.TabFactures);
                    this.TabEntitats.Items.Remove(this.TabFacturesPagades);
                    this.TabEntitats.Items.Remove(this.TabAlbarans);
                    this.TabEntitats.Items.Remove(this.TabGrupsColors);
                    this.TabEntitats.Items.Remove(this.Google);
                    this.TabEntitats.Items.Remove(this.DadesProveidor);
                    this.TabEntitats.Items.Remove(this.DadesComercial);
                    this.TabEntitats.Items.Remove(this.DadesClient);
                    this.TabEntitats.Items.Remove(this.TabRebutsPendents);
                    this.TabEntitats.Items.Remove(this.TabRebutsPagats);
                    this.TabEntitats.Items.Remove(this.Google);
                    break;
            }

            // Set only after the category setup above has finished; it is separate from the
            // _loaded flag exposed by EstaCarregat.
            _carregat = true;
        }
        #endregion
    }
}
