/*
 * Runs the application's main window: a login panel first, then, once a user is accepted, a
 * workspace of docked list panes, a day calendar and a background update check. Pressing Enter in
 * the password box calls ComprovarPassword, applies the user's culture and picks a layout from
 * three permission codes. The full and read-only layouts then start the calendar, the reminder
 * timers and the update timer. On a fixed set of machine names, the login fields are filled from
 * and saved to a small file, with the password encrypted for the current Windows user. The setup
 * wizard is opened through a BackgroundWorker so the busy indicator can show first. Log-off
 * returns to the login panel and leaves only the Home pane.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;
using System.Resources;
using System.Globalization;
using System.Configuration;
using System.Timers;
using System.Text;
using System.Security.Cryptography;

using Telerik.Windows;
using Telerik.Windows.Data;
using Telerik.Windows.Controls.Docking;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Scheduler;

using TelleZo.Resources;
using TelleZo.Resources.idiomas;
using TelleZo.AppointmentsHelper;

using Sys.CoreGestor;
using Sys.CoreGestor.BLL;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.Entitats;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Auditoria;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL;
using Sys.CoreGestor.DAL._base;
using Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters;
using Sys.CoreGestor.DAL.Entitats.DSEntitatsTableAdapters;

using Sys.CoreControls;

using TelleZo.Llistats.Documents;
using TelleZo.Llistats.Articles;
using TelleZo.Llistats.Entitats;
using TelleZo.Editors.Entitats;
using TelleZo.Editors.Documents;
using TelleZo.Editors;
using TelleZo.Editors.Security;




namespace TelleZo
{
	public partial class Principal : Window
	{
        /// <summary>
        /// Both DispatcherTimers tick on the UI thread. InitializeAvisos sets their intervals and
        /// handlers each time a user logs in, so after a log-off and a new login the same instances
        /// run again.
        /// </summary>
        private DispatcherTimer _timerAvisos = new DispatcherTimer();
        private DispatcherTimer _timerSincronitzarCalendari = new DispatcherTimer();

        /// <summary>
        /// Unlike the DispatcherTimers, this timer raises Elapsed on a thread-pool thread, which is
        /// why OnTimedEvent goes through the Dispatcher for every control it touches.
        /// </summary>
        private System.Timers.Timer updateTimer;

        /// <summary>
        /// Set in Principal_Loaded when a newer version is being downloaded, so the rest of the
        /// loading is skipped while the window closes.
        /// </summary>
        private bool isClosing = false;

        #region Variables globals
        /// <summary>
        /// Set by BtAssistent_Click and read by both worker handlers to decide what to run; only
        /// "MimezoWizard" does any work.
        /// </summary>
        private string arguments;
        //Sessió
        private const int AUTO_LOGIN = 0; // Windows Auth = 1 else = 0;
        private enum ModeTreball { Production, Test, Deployment, Demo };
        private const ModeTreball MODE_TREBALL = ModeTreball.Production;

        //Assistent
        private Assistent a;

        #endregion

		/// <summary>
		/// Handlers are attached only outside the designer, so the design surface never runs the
		/// version check, the login logic or the worker.
		/// </summary>
		public Principal()
		{
			this.InitializeComponent();
            
            if (!SysUtils.IsDesignerTime())
            {
                this.Loaded += new RoutedEventHandler(Principal_Loaded);

                _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
                _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
            }
		}

        #region Backgroundworker
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();

        /// <summary>
        /// Runs on a worker thread. For the wizard it only waits half a second, which leaves the
        /// busy indicator on screen before the modal wizard opens in the completion handler.
        /// </summary>
        void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (arguments == "MimezoWizard")
            {
                Thread.Sleep(500);
            }
            else if (arguments == "")
            {
            }
        }

        /// <summary>
        /// Runs back on the UI thread, because RunWorkerAsync is called from it, so it may create
        /// and show windows.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (arguments == "MimezoWizard")
            {
                // The wizard starts on a sales quote with no client or document. The labels and
                // the continue button hidden below are not used from this entry point.
                a = new Assistent(null, Document.TipusDocument.Pressupost_Venda, 0, 0, null, null);
                a.RadPaneGroup = this.RadPaneGroup;
                a.BtnPressupost.ToolTip = idiomas.aceptar_y_crear_presupuesto;
                a.LbPresupuesto.Visibility = Visibility.Hidden;
                a.LbNumero.Visibility = Visibility.Hidden;
                a.LbClient.Visibility = Visibility.Hidden;
                a.BtnContinuar.Visibility = Visibility.Hidden;

                a.ShowInTaskbar = false;
                a.Owner = Application.Current.MainWindow;
                // The main window is disabled while the modal wizard is open and enabled again
                // once ShowDialog returns.
                Application.Current.MainWindow.IsEnabled = false;
                a.ShowDialog();
                Application.Current.MainWindow.IsEnabled = true;
                // The created quote opens in the document editor, as from the ribbon.
                if (a.NumPresupuestoCreado > 0)
                {
                    TelleZo.Editors.Documents.Documents EditDocument = new TelleZo.Editors.Documents.Documents(a.NumPresupuestoCreado, (int)Document.TipusDocument.Pressupost, a.Id_Numeracio, a.NumeroDocument);
                    EditDocument.RadPaneGroup = this.RadPaneGroup;
                    EditDocument.EditarDocument();
                }

                // The busy indicator set by BtAssistent_Click is cleared only here, after the
                // wizard has closed and any editor has opened.
                BusyIndicator.IsBusy = false;
                a.Dispose();
            }
        }
        #endregion

        #region Funcions de Sessió d'usuari
        /// <summary>
        /// Swaps back to the login panel. On the listed machines the saved login is loaded again;
        /// on any other machine the fields and both checkboxes are cleared.
        /// </summary>
        public void MimezoRibbonPrincipal_LogOff(object sender, EventArgs e)
        {
            Autenticacio.Visibility = Visibility.Visible;
            GridPrincipal.Visibility = Visibility.Hidden;

            if ((System.Environment.MachineName == "DEVPC-01") || (System.Environment.MachineName == "DRABEZA") || (System.Environment.MachineName == "DEVPC-02"))
                ObtenirCookie();
            else
            {
                TxtUsuari.Text = "";
                TxtPassword.Password = "";
                ChkUsuari.IsChecked = false;
                ChkPassword.IsChecked = false;
            }

            // Every open pane is dropped and only Home is put back, so list panes opened by the
            // previous user do not carry over.
            RadPaneGroup.Items.Clear();
            RadPaneGroup.Items.Add(Home);
            
            TxtUsuari.Focus();
        }

        /// <summary>
        /// If a newer version exists, the download starts and the window closes before any login UI
        /// is set up; isClosing keeps the rest of this handler from running.
        /// </summary>
        void Principal_Loaded(object sender, RoutedEventArgs e)
        {
            Demo.Visibility = Visibility.Hidden;
            
            //new version of mimezo
            if (VersionHelper.CheckForNewVersion())
            {
                this.isClosing = true;
                TelleZo.Resources.VersionHelper.DownloadNewVersion(this);
                this.Close();
            }

            Demo.Visibility = Visibility.Hidden;

            if (!this.isClosing)
            {
                // The ribbon gets the same pane group so that the documents it opens land next to
                // the ones opened from this window.
                MimezoRibbonPrincipal.RadPaneGroup = this.RadPaneGroup;
                Application.Current.MainWindow.WindowState = WindowState.Maximized;

                // The remember-user and remember-password checkboxes are shown, and the saved
                // login is loaded, only on these machine names.
                if ((System.Environment.MachineName == "DEVPC-01") || (System.Environment.MachineName == "DRABEZA") || (System.Environment.MachineName == "DEVPC-02"))
                {
                    this.ChkUsuari.Visibility = Visibility.Visible;
                    this.ChkPassword.Visibility = Visibility.Visible;
                    ObtenirCookie();
                }
                this.TxtUsuari.Focus();
            }
        }

        /// <summary>
        /// Enter in the user box moves to the password box; the login itself is started from there.
        /// </summary>
        private void TxtUsuari_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TxtPassword.Focus();
            }
        }
        
        /// <summary>
        /// Enter in the password box is the only way to log in here. On failure the message filled
        /// in by UserSession.Login is shown and the login panel stays.
        /// </summary>
        private void TxtPassword_KeyDown(object sender, KeyEventArgs e)
        {
                if (e.Key == Key.Enter)
                {
                    string message = string.Empty;

                    if (ComprovarPassword(TxtUsuari.Text, TxtPassword.Password, out message))
                    {
                        // The login is saved only after it succeeded and only on the listed
                        // machines. The checkboxes decide what is written, and unchecking both
                        // deletes the file.
                        if ((System.Environment.MachineName == "DEVPC-01") || (System.Environment.MachineName == "DRABEZA") || (System.Environment.MachineName == "DEVPC-02"))
                            GuardarCookie(TxtUsuari.Text, TxtPassword.Password, ChkUsuari.IsChecked.Value, ChkPassword.IsChecked.Value);

                        // The UI culture is taken from the user's row, or Spanish (es-ES) when it
                        // is null. It is set before any of the text below is built from idiomas.
                        if (!Sys.CoreGestor.BLL.Security.UserSession.instance().CurrentUserGestor.FilaUsuari.IsIdiomaAplicacioNull())
                        {
                            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Sys.CoreGestor.BLL.Security.UserSession.instance().CurrentUserGestor.FilaUsuari.IdiomaAplicacio);
                            WrapperIdiomas.ChangeCulture(Thread.CurrentThread.CurrentUICulture);
                        }
                        else
                        {
                            Thread.CurrentThread.CurrentUICulture = new CultureInfo("es-ES");
                            WrapperIdiomas.ChangeCulture(Thread.CurrentThread.CurrentUICulture);
                        }

                        // The permission codes are checked in order, and the first match wins:
                        // FullControl on the first opens everything, Write on the second shows
                        // only the lock dialog, and Read on the third opens the workspace without
                        // articles or suppliers. If none matches, the login panel stays visible.
                        if (Sys.CoreGestor.BLL.Security.UserSession.instance().UsuariHasPermisos("P000000001", Sys.CoreGestor.BLL.Security.Permiso.AccessLevel.FullControl))
                        {
                            Autenticacio.Visibility = Visibility.Hidden;
                            GridPrincipal.Visibility = Visibility.Visible;

                            BtArticles.IsEnabled = true;
                            BtProveidors.IsEnabled = true;

                            this.LbCompte.Text = idiomas.Principal_Version + " " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + " - " + idiomas.Principal_Cuenta + " " + Sys.CoreGestor.BLL.Security.UserSession.instance().CurrentUserGestor.FilaUsuari.NomUsuari;

                            // Calendar data is loaded before the timers start, so the first
                            // reminder tick already has appointments to check.
                            InitializeCalendar();
                            InitializeAvisos();
                            initializeUpdateTimer();

                            //log entrada al programa
                            using (Auditoria AuditoriaGestor = new Auditoria())
                            {
                                AuditoriaGestor.initializeConnections(CoreSettings.instance().ConnectionString);
                                // Records the start of the session with the program version and
                                // the login name, then saves it straight away.
                                AuditoriaGestor.CreateNewMainObject("Inici Sessió", "Versión: " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + " - Cuenta: " + UserSession.instance().CurrentUserGestor.FilaUsuari.Login);
                                AuditoriaGestor.Save();
                            }
                        }
                        else if (Sys.CoreGestor.BLL.Security.UserSession.instance().UsuariHasPermisos("P000000002", Sys.CoreGestor.BLL.Security.Permiso.AccessLevel.Write))
                        {
                           
                            // The lock dialog is built for the user's company and shown modally
                            // with the main window disabled; the workspace is not opened in this
                            // branch.
                            TelleZo.Editors.Security.Locked Bloqueo = new Editors.Security.Locked(UserSession.instance().CurrentUserGestor.FilaEmpresa.Id_Empresa);

                            Application.Current.MainWindow.IsEnabled = false;
                            Bloqueo.Owner = Application.Current.MainWindow;
                            Bloqueo.ShowInTaskbar = false;
                            Bloqueo.ShowDialog();
                            // Application.Current is checked before the main window is enabled
                            // again, since the application may be shutting down while the dialog
                            // was open.
                            if (Application.Current != null)
                                Application.Current.MainWindow.IsEnabled = true;

                            Bloqueo = null;
                        }
                    else if (Sys.CoreGestor.BLL.Security.UserSession.instance().UsuariHasPermisos("P000000003", Sys.CoreGestor.BLL.Security.Permiso.AccessLevel.Read))
                    {
                         Autenticacio.Visibility = Visibility.Hidden;
                            GridPrincipal.Visibility = Visibility.Visible;

                            // Same setup as the full-access branch, except that the articles and
                            // suppliers buttons are disabled.
                            BtArticles.IsEnabled = false;
                            BtProveidors.IsEnabled = false;

                            this.LbCompte.Text = idiomas.Principal_Version + " " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + " - " + idiomas.Principal_Cuenta + " " + Sys.CoreGestor.BLL.Security.UserSession.instance().CurrentUserGestor.FilaUsuari.NomUsuari;

                            InitializeCalendar();
                            InitializeAvisos();
                            initializeUpdateTimer();

                            //log entrada al programa
                            using (Auditoria AuditoriaGestor = new Auditoria())
                            {
                                AuditoriaGestor.initializeConnections(CoreSettings.instance().ConnectionString);
                                AuditoriaGestor.CreateNewMainObject("Inici Sessió", "Versión: " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + " - Cuenta: " + UserSession.instance().CurrentUserGestor.FilaUsuari.Login);
                                AuditoriaGestor.Save();
                            }
                        }
                       
                        // Runs after any successful login, whichever permission branch was taken
                        // or none.
                        RadPane.IsHidden = false;
                    }
                    else
                    {
                        MessageBox.Show(message, "Error Autenticación", MessageBoxButton.OK, MessageBoxImage.Exclamation, MessageBoxResult.OK);
                    }
                }
        }
        #endregion

        #region HOME: Funcions Panells

        /// <summary>
        /// BrowserBack is marked handled, so the key does nothing further in this window.
        /// </summary>
        private void Page_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.BrowserBack)
                e.Handled = true;
            // F11 (which the ribbon's full-screen button sends) drops or restores the window's border and
            // caption; the window is maximized again after the change so that, borderless, it covers the taskbar.
            else if (e.Key == Key.F11)
            {
                // Switching the style while maximized would keep the old size, so the window goes
                // through Normal and back to Maximized.
                WindowState = WindowState.Normal;
                WindowStyle = WindowStyle == WindowStyle.None ? WindowStyle.SingleBorderWindow : WindowStyle.None;
                WindowState = WindowState.Maximized;
            }
        }

        
        /// <summary>
        /// Each list button follows the same pattern. BuscarDocument looks up a pane by Name, and a
        /// result of zero or less makes a new fixed pane (no closing, floating or pinning). A
        /// positive result is the index of the existing pane, which is then selected. The list is
        /// built before the lookup, so it is created even when an existing pane is selected
        /// instead.
        /// </summary>
        private void BtArticles_Click(object sender, RoutedEventArgs e)
        {
            LlistatArticles pantalla = new LlistatArticles();

            int buscar = 0;
            buscar = Functions.BuscarDocument(RadPaneGroup, "Articles");
            if (buscar <= 0)
            {
                RadDocumentPane radPane = new RadDocumentPane();
                radPane.CanUserClose = false;
                radPane.CanFloat = false;
                radPane.CanUserPin = false;
                // The name is the key BuscarDocument searches for, so it must stay equal to the
                // string passed above.
                radPane.Name = "Articles";
                radPane.Header = idiomas.articulos;
                // The list gets the pane group so that editors it opens are added next to it.
                pantalla.RadPaneGroup = RadPaneGroup;
                radPane.Content = pantalla;
                RadPaneGroup.AddItem(radPane, DockPosition.Center);
            }
            else
            {
                ((RadTabControl)RadPaneGroup).SelectedItem = (RadPane)RadPaneGroup.Items[buscar];
            }
        }

        /// <summary>
        /// Same pattern as the articles pane, for sales quotes under the key "Presupuestos".
        /// </summary>
        private void BtPressupostos_Click(object sender, RoutedEventArgs e)
        {
            DocumentsLlistat pantalla = new DocumentsLlistat(Document.TipusDocument.Pressupost_Venda);

            int buscar = 0;
            buscar = Functions.BuscarDocument(RadPaneGroup, "Presupuestos");
            if (buscar <= 0)
            {
                RadDocumentPane radPane = new RadDocumentPane();
                radPane.CanUserClose = false;
                radPane.CanFloat = false;
                radPane.CanUserPin = false;
                radPane.Header = idiomas.presupuestos_venta;
                radPane.Name = "Presupuestos";
                radPane.Content = pantalla;
                pantalla.RadPaneGroup = RadPaneGroup;
                RadPaneGroup.AddItem(radPane, DockPosition.Center);
            }
            else
            {
                ((RadTabControl)RadPaneGroup).SelectedItem = (RadPane)RadPaneGroup.Items[buscar];
            }
        }

        /// <summary>
        /// Same pattern, for sales invoices under the key "Facturas".
        /// </summary>
        private void BtFactures_Click(object sender, RoutedEventArgs e)
        {
            DocumentsLlistat pantalla = new DocumentsLlistat(Document.TipusDocument.Factura_Venda);
            
            int buscar = 0;
            buscar = Functions.BuscarDocument(RadPaneGroup, "Facturas");
            if (buscar <= 0)
            {
                RadDocumentPane radPane = new RadDocumentPane();
                radPane.CanUserClose = false;
                radPane.CanFloat = false;
                radPane.CanUserPin = false;
                radPane.Header = idiomas.facturas_venta;
                radPane.Name = "Facturas";
                radPane.Content = pantalla;
                pantalla.RadPaneGroup = RadPaneGroup;
                RadPaneGroup.AddItem(radPane, DockPosition.Center);
            }
            else
            {
                ((RadTabControl)RadPaneGroup).SelectedItem = (RadPane)RadPaneGroup.Items[buscar];
            }
        }

        /// <summary>
        /// Same pattern, for sales delivery notes under the key "Albaranes".
        /// </summary>
        private void BtAlbarans_Click(object sender, RoutedEventArgs e)
        {
            DocumentsLlistat pantalla = new DocumentsLlistat(Document.TipusDocument.Albara_Venda);

            int buscar = 0;
            buscar = Functions.BuscarDocument(RadPaneGroup, "Albaranes");
            if (buscar <= 0)
            {
                RadDocumentPane radPane = new RadDocumentPane();
                radPane.CanUserClose = false;
                radPane.CanFloat = false;
                radPane.CanUserPin = false;
                radPane.Header = idiomas.albaranes_venta;
                radPane.Name = "Albaranes";
                radPane.Content = pantalla;
                pantalla.RadPaneGroup = RadPaneGroup;
                RadPaneGroup.AddItem(radPane, DockPosition.Center);
            }
            else
            {
                ((RadTabControl)RadPaneGroup).SelectedItem = (RadPane)RadPaneGroup.Items[buscar];
            }
        }

        /// <summary>
        /// Same pattern, for sales orders under the key "Pedidos".
        /// </summary>
        private void BtComandes_Click(object sender, RoutedEventArgs e)
        {
            DocumentsLlistat pantalla = new DocumentsLlistat(Document.TipusDocument.Comanda_Venda);

            int buscar = 0;
            buscar = Functions.BuscarDocument(RadPaneGroup, "Pedidos");
            if (buscar <= 0)
            {
                RadDocumentPane radPane = new RadDocumentPane();
                radPane.CanUserClose = false;
                radPane.CanFloat = false;
                radPane.CanUserPin = false;
                radPane.Header = idiomas.pedidos_venta;
                radPane.Name = "Pedidos";
                radPane.Content = pantalla;
                pantalla.RadPaneGroup = RadPaneGroup;
                RadPaneGroup.AddItem(radPane, DockPosition.Center);
            }
            else
            {
                ((RadTabControl)RadPaneGroup).SelectedItem = (RadPane)RadPaneGroup.Items[buscar];
            }
        }

        #endregion

        #region Funcions públiques

        /// <summary>
        /// Valida que la contrasenya introduïda sigui correcta
        /// </summary>
        /// <param name="User">Usuari</param>
        /// <param name="Password">Contrasenya de l'usuari</param>
        /// <param name="mensaje">Missatge d'error de la validació</param>
        public bool ComprovarPassword(string User, string Password, out string mensaje)
        {
            // The message starts empty and is filled by UserSession.Login only when it has
            // something to report.
            mensaje = string.Empty;
            bool Ok = UserSession.instance().Login(User, Password, ref mensaje);

            if (Ok)
                this.MimezoRibbonPrincipal.FillSecurity();

            return Ok;
        }

        #endregion

        /// <summary>
        /// Same pattern as the articles pane, for clients under the key "Clients".
        /// </summary>
        private void BtClients_Click(object sender, RoutedEventArgs e)
        {
            LlistatClients pantalla = new LlistatClients();

            int buscar = 0;
            buscar = Functions.BuscarDocument(RadPaneGroup, "Clients");
            if (buscar <= 0)
            {
                RadDocumentPane radPane = new RadDocumentPane();
                radPane.CanUserClose = false;
                radPane.CanFloat = false;
                radPane.CanUserPin = false;
                radPane.Name = "Clients";
                radPane.Header = idiomas.clientes;
                pantalla.RadPaneGroup = RadPaneGroup;
                radPane.Content = pantalla;
                RadPaneGroup.AddItem(radPane, DockPosition.Center);
            }
            else
            {
                ((RadTabControl)RadPaneGroup).SelectedItem = (RadPane)RadPaneGroup.Items[buscar];
            }
        }

        /// <summary>
        /// Same pattern, for suppliers under the key "Proveidors"; InicialitzarProveidors repeats
        /// this code exactly.
        /// </summary>
        private void BtProveidors_Click(object sender, RoutedEventArgs e)
        {
            LlistatProveidors pantalla = new LlistatProveidors();

            int buscar = 0;
            buscar = Functions.BuscarDocument(RadPaneGroup, "Proveidors");
            if (buscar <= 0)
            {
                RadDocumentPane radPane = new RadDocumentPane();
                radPane.CanUserClose = false;
                radPane.CanFloat = false;
                radPane.CanUserPin = false;
                radPane.Name = "Proveidors";
                radPane.Header = idiomas.proveedores;
                pantalla.RadPaneGroup = RadPaneGroup;
                radPane.Content = pantalla;
                RadPaneGroup.AddItem(radPane, DockPosition.Center);
            }
            else
            {
                ((RadTabControl)RadPaneGroup).SelectedItem = (RadPane)RadPaneGroup.Items[buscar];
            }
        }
           
        #region Agenda
        private void Calendari_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Opens the full agenda pane under the key "Agenda", based on the home page's day
            // scheduler.
            FunctionsMimezo.InicialitzarAgenda(RadPaneGroup, "Agenda", SchedulerDiari);
        }
        #endregion

        #region Assistent

        /// <summary>
        /// The IsBusy check stops a second click from starting the worker again while the wizard is
        /// still being prepared or shown.
        /// </summary>
        public void BtAssistent_Click(object sender, RoutedEventArgs e)
        {
            if (!_backgroundWorker.IsBusy)
            {
                arguments = "MimezoWizard";

                BusyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }
        #endregion


        #region Proveidors

        /// <summary>
        /// Opens or selects the suppliers pane exactly as BtProveidors_Click does.
        /// </summary>
        private void InicialitzarProveidors()
        {
            LlistatProveidors pantalla = new LlistatProveidors();

            int buscar = 0;
            buscar = Functions.BuscarDocument(RadPaneGroup, "Proveidors");
            if (buscar <= 0)
            {
                RadDocumentPane radPane = new RadDocumentPane();
                radPane.CanUserClose = false;
                radPane.CanFloat = false;
                radPane.CanUserPin = false;
                radPane.Name = "Proveidors";
                radPane.Header = idiomas.proveedores;
                pantalla.RadPaneGroup = RadPaneGroup;
                radPane.Content = pantalla;
                RadPaneGroup.AddItem(radPane, DockPosition.Center);
            }
            else
            {
                ((RadTabControl)RadPaneGroup).SelectedItem = (RadPane)RadPaneGroup.Items[buscar];
            }
        }
        #endregion


        #region Cookies
        /// <summary>
        /// Fills the login fields from the first line of Mimezo.txt, which GuardarCookie writes.
        /// For example "User=abc;Password=Q1" gives user "abc" (from after "User=" up to the first
        /// ";", a length of 8 - 5 = 3) and hands "Q1" to DesprotegirPassword. A missing part clears
        /// its field and its checkbox, and a missing file clears both.
        /// </summary>
        private void ObtenirCookie()
        {
            string CadenaSql;

            //workaround per tal de poder reconèixer bé el Cookies folder en xp i maquines x64
            Uri path = new Uri(Environment.GetFolderPath(Environment.SpecialFolder.Cookies) + @"\Mimezo.txt");
            // Falls back to the internet cache folder when the Cookies path comes back empty. On
            // version 5.1 (Windows XP) the file lives in Cookies under the user profile instead.
            if (path.AbsolutePath.Length == 0)
                path = new Uri(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache) + @"\Mimezo.txt");
            if ((Environment.OSVersion.Version.Major == 5) && (Environment.OSVersion.Version.Minor == 1))
                path = new Uri(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + @"\Cookies\Mimezo.txt");

            // AbsolutePath escapes spaces as %20, so they are put back before the path is used on
            // disk; GuardarCookie builds the same path in the same way.
            if (System.IO.File.Exists(path.AbsolutePath.Replace("%20", " ")))
            {
                using (StreamReader sr = new StreamReader(path.AbsolutePath.Replace("%20", " ")))
                {
                    CadenaSql = sr.ReadLine();
                }

                if (CadenaSql.Contains("User="))
                {
                    TxtUsuari.Text = CadenaSql.Substring(CadenaSql.IndexOf("User=") + 5, CadenaSql.IndexOf(";") - (CadenaSql.IndexOf("User=") + 5));
                    this.ChkUsuari.IsChecked = true;
                }
                else
                {
                    TxtUsuari.Text = "";
                    this.ChkUsuari.IsChecked = false;
                }
                if (CadenaSql.Contains("Password="))
                {
                    // Everything after "Password=" to the end of the line is the protected value,
                    // which is why GuardarCookie writes the password part last.
                    TxtPassword.Password = DesprotegirPassword(CadenaSql.Substring(CadenaSql.IndexOf("Password=") + 9, CadenaSql.Length - (CadenaSql.IndexOf("Password=") + 9)));
                    this.ChkPassword.IsChecked = true;
                }
                else
                {
                    TxtPassword.Password = "";
                    this.ChkPassword.IsChecked = false;
                }

            }
            else
            {
                TxtUsuari.Text = "";
                this.ChkUsuari.IsChecked = false;
                TxtPassword.Password = "";
                this.ChkPassword.IsChecked = false;
            }
        }

        /// <summary>
        /// Writes "User=&lt;user&gt;;" and/or "Password=&lt;protected&gt;" as a single line, in
        /// that order, which is the layout ObtenirCookie parses. With neither box checked, nothing
        /// is written and the file is deleted instead.
        /// </summary>
        private void GuardarCookie(string user, string password, bool saveUser, bool savePassword)
        {
            string Sql;

            Sql = "";

            if (saveUser)
                Sql += "User=" + user + ";";

            if (savePassword)
                Sql += "Password=" + ProtegirPassword(password);

            //workaround per tal de poder reconèixer bé el Cookies folder en xp i maquines x64
            Uri path = new Uri(Environment.GetFolderPath(Environment.SpecialFolder.Cookies) + @"\Mimezo.txt");
            if (path.AbsolutePath.Length == 0)
                path = new Uri(Environment.GetFolderPath(Environment.SpecialFolder.InternetCache) + @"\Mimezo.txt");
            if ((Environment.OSVersion.Version.Major == 5) && (Environment.OSVersion.Version.Minor == 1))
                path = new Uri(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + @"\Cookies\Mimezo.txt");

            if ((saveUser | savePassword))
            {
                using (StreamWriter sw = new StreamWriter(path.AbsolutePath.Replace("%20", " ")))
                {
                    sw.Write(Sql);
                }
            }

            if ((!saveUser && !savePassword))
            {

                // File.Delete does not throw when the file is already absent, so unchecking both
                // boxes before any save is harmless.
                System.IO.File.Delete(path.AbsolutePath.Replace("%20", " "));
            }
        }

        /// <summary>
        /// Encrypts with Windows DPAPI in CurrentUser scope, so only the same Windows account can
        /// decrypt it. The encrypted bytes are stored as Base64 so they fit on one text line.
        /// </summary>
        private static string ProtegirPassword(string password)
        {
            byte[] dades = ProtectedData.Protect(Encoding.UTF8.GetBytes(password), null, DataProtectionScope.CurrentUser);
            return Convert.ToBase64String(dades);
        }

        /// <summary>
        /// Reverses ProtegirPassword. If the value is not valid Base64 or cannot be decrypted for
        /// this Windows user, it is returned unchanged.
        /// </summary>
        private static string DesprotegirPassword(string valor)
        {
            try
            {
                byte[] dades = ProtectedData.Unprotect(Convert.FromBase64String(valor), null, DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(dades);
            }
            catch (FormatException)
            {
                return valor;
            }
            catch (CryptographicException)
            {
                return valor;
            }
        }
        #endregion



        /// <summary>
        /// Creates a new timer on each call. The interval comes from the "timeUpdate" app setting
        /// in seconds, e.g. "600" gives 600000 ms (10 minutes); with no setting it is 3600000 ms,
        /// one hour.
        /// </summary>
        private void initializeUpdateTimer()
        {
            updateTimer = new System.Timers.Timer();
            updateTimer.Elapsed += new ElapsedEventHandler(OnTimedEvent);

            if (ConfigurationManager.AppSettings["timeUpdate"] != null && ConfigurationManager.AppSettings["timeUpdate"].ToString().Length > 0)
                updateTimer.Interval = 1000 * Double.Parse(ConfigurationManager.AppSettings["timeUpdate"]);
            else
                updateTimer.Interval = 3600000;
            
            updateTimer.Enabled = true;
            updateTimer.Start();
        }

        /// <summary>
        /// Runs on a thread-pool thread; a new version only shows the notice and update button on
        /// the ribbon and does not close the window.
        /// </summary>
        private void OnTimedEvent(Object source, ElapsedEventArgs e)
        {
            // Once the update notice is shown, later ticks skip the version check. The label is read on
            // the UI thread, which owns it.
            if (!this.Dispatcher.Invoke(new Func<bool>(() => this.MimezoRibbonPrincipal.lbUpdate.IsVisible)))
            {
                //new version of mimezo
                if (VersionHelper.CheckForNewVersion())
                {
                    // BeginInvoke queues the ribbon change on the UI thread without blocking the
                    // timer thread.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            this.MimezoRibbonPrincipal.lbUpdate.Content = idiomas.newUpdate;
                            this.MimezoRibbonPrincipal.lbUpdate.Visibility = Visibility.Visible;
                            this.MimezoRibbonPrincipal.btnUpdate.Visibility = Visibility.Visible;
                        }
                    ), DispatcherPriority.Normal);
                }
            }
        }
        

        #region Calendari
        /// <summary>
        /// Categories are prepared before they are copied to the scheduler. Resource type 0 holds
        /// the reminders and type 1 the users. Each list is cleared first, so logging in again does
        /// not add duplicates.
        /// </summary>
        private void InitializeCalendar()
        {
            CategoryHelper.InitializeCategories();
            SchedulerDiari.ResourceTypes[0].Resources.Clear();
            SchedulerDiari.ResourceTypes[1].Resources.Clear();
            SchedulerDiari.ResourceTypes[0].Resources.AddRange(CalendarManager.getRemindersList());
            SchedulerDiari.ResourceTypes[1].Resources.AddRange(CalendarManager.getUsersList());
            SchedulerDiari.Categories.Clear();
            SchedulerDiari.Categories.AddRange(CategoryHelper.Categories);

            LoadCalendarData();            
        }

        private void LoadCalendarData()
        {
            // The scheduler's appointments are replaced with a fresh set each time, both at login
            // and on every sync tick.
            this.SchedulerDiari.AppointmentsSource = CalendarManager.GetAppointments();
        }

        #region Calendari data picker
        /// <summary>
        /// SelectedDate is nullable, so casting a cleared selection throws; the empty catch ignores
        /// it. Start and End are both set to the picked date.
        /// </summary>
        private void Calendari_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                SchedulerDiari.SelectedTimeSlot.Start = (DateTime)Calendari.SelectedDate;

                SchedulerDiari.SelectedTimeSlot.End = (DateTime)Calendari.SelectedDate;
            }
            catch { }
        }
        #endregion
        #region Contextual item click
        private void RadContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // One item per category of the scheduler, named after it; the items keep the menu's
            // DataContext, the appointment, as ContextMenuItemClick reads them.
            RadContextMenu menu = (RadContextMenu)sender;
            menu.Items.Clear();
            foreach (Category category in SchedulerDiari.Categories.OfType<Category>())
                menu.Items.Add(new MenuItem { Header = category.CategoryName });
        }

        /// <summary>
        /// The scheduler is passed by reference so CalendarManager can act on it directly when a
        /// category item is chosen.
        /// </summary>
        private void RadContextMenu_ItemClick(object sender, RadRoutedEventArgs e)
        {
            CalendarManager.ContextMenuItemClick(sender, e, ref SchedulerDiari);
        }
        #endregion
        #region Appointments changing and editing

        /// <summary>
        /// The scheduler's add, edit and delete events are all handed to CalendarManager, which
        /// handles storing the changes.
        /// </summary>
        private void SchedulerDiari_AppointmentAdded(object sender, AppointmentAddedEventArgs e)
        {
            CalendarManager.AppointmentAdded(sender, e);
        }

        private void SchedulerDiari_AppointmentEdited(object sender, AppointmentEditedEventArgs e)
        {
            CalendarManager.AppointmentEdited(sender, e);
        }

        private void SchedulerDiari_AppointmentDeleted(object sender, AppointmentDeletedEventArgs e)
        {
            CalendarManager.AppointmentDeleted(sender, e);
        }
        #endregion

        #region Appointment boxes
        /// <summary>
        /// Reminders are checked every minute and the calendar is reloaded every ten minutes. Each
        /// handler is removed before it is added, so calling this again after a new login does not
        /// attach it twice.
        /// </summary>
        private void InitializeAvisos()
        {
            _timerAvisos.Interval = TimeSpan.FromMinutes(1);
            _timerSincronitzarCalendari.Interval = TimeSpan.FromMinutes(10);

            _timerAvisos.Tick -= ShowPopup;
            _timerSincronitzarCalendari.Tick -= SincronitzaCalendari;
            _timerAvisos.Tick += ShowPopup;
            _timerSincronitzarCalendari.Tick += SincronitzaCalendari;

            _timerAvisos.Start();
            _timerSincronitzarCalendari.Start();
        }

        /// <summary>
        /// The timer is stopped while the popups are shown, so no tick arrives during that time.
        /// Starting it again restarts the one-minute wait from when the popups finish.
        /// </summary>
        private void ShowPopup(object sender, EventArgs e)
        {
            _timerAvisos.IsEnabled = false;

            CalendarPopUps.ShowPopUps(SchedulerDiari.Appointments);

            _timerAvisos.IsEnabled = true;
        }

        private void SincronitzaCalendari(object sender, EventArgs e)
        {
            this.LoadCalendarData();
        }
        #endregion
        #endregion

        #region ChkUsuari/ChkPassword
        /// <summary>
        /// Saving the password depends on saving the user. Unchecking the user box also unchecks
        /// and disables the password box, and checking it again only re-enables it.
        /// </summary>
        private void ChkUsuari_Click(object sender, RoutedEventArgs e)
        {
            if (!ChkUsuari.IsChecked.Value)
            {
                this.ChkPassword.IsChecked = false;
                this.ChkPassword.IsEnabled = false;
            }
            else
            {
                this.ChkPassword.IsEnabled = true;
            }
        }
        #endregion 

    }
}
