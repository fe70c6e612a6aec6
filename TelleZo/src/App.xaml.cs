/*
 * Sets app-wide WPF behaviour: at startup every element's default language follows the UI culture,
 * and on exit the user session is logged off. Exceptions that reach the dispatcher are sorted by
 * message text into three outcomes: a detailed error dialog, an Internet-connection notice, or
 * silence. In all three cases the exception is marked handled. Refresh, back and forward
 * navigation is cancelled.
 */
using System;
using Sys.CoreGestor.BLL.Security;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Resources;

namespace TelleZo
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            // WPF elements default to en-US for binding formats whatever the thread culture is, so
            // this override makes dates and numbers follow the user's UI culture. It runs before
            // base.OnStartup so the override exists before any startup window builds its elements.
            FrameworkElement.LanguageProperty.OverrideMetadata(typeof(FrameworkElement),
            new FrameworkPropertyMetadata(System.Windows.Markup.XmlLanguage.GetLanguage(Thread.CurrentThread.CurrentUICulture.IetfLanguageTag)));

            base.OnStartup(e);
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            // Runs on every exit, however the application was closed.
            UserSession.instance().LogOff();
        }

        private void Application_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            // The first two fragments come from windows that are closing, and the last three from
            // timeouts and connection failures. Matching is on message text, so it only works when
            // messages arrive in this language.
            if (!e.Exception.Message.Contains("No se puede establecer la propiedad Owner en un elemento Window que se ha cerrado.")
                 && !e.Exception.Message.Contains("mientras un elemento Window se está cerrando")
                 && !e.Exception.Message.Contains("Valor de Timeout caducado")
                 && !e.Exception.Message.Contains("Conexión definida en la empresa es no válida")
                 && !e.Exception.Message.Contains("Error relacionado con la red"))
            {
                // Builds the report shown in the dialog's details, with blank CRLF lines between
                // sections: time, message, assembly version and OS version.
                string detalles = "Error generat el " + DateTime.Now.ToShortDateString() + " a les " + DateTime.Now.ToShortTimeString();
                detalles = detalles + (Strings.Chr(13) + Strings.Chr(10) + Strings.Chr(13) + Strings.Chr(10) + "Error: " + e.Exception.Message);
                detalles = detalles + (Strings.Chr(13) + Strings.Chr(10) + Strings.Chr(13) + Strings.Chr(10) + "Mimezo Versió: " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
                detalles = detalles + (Strings.Chr(13) + Strings.Chr(10) + Strings.Chr(13) + Strings.Chr(10) + "Windows Versió: " + Environment.OSVersion);
                // Errors raised before login (or after a failed one) have no loaded company, so
                // company and user are added only while a session is open.
                if (UserSession.instance().CurrentUserGestor != null && UserSession.instance().Logined)
                {
                    detalles = detalles + (Strings.Chr(13) + Strings.Chr(10) + Strings.Chr(13) + Strings.Chr(10) + "Empresa: " + UserSession.instance().CurrentUserGestor.FilaEmpresa.NomEmpresa);
                    detalles = detalles + (Strings.Chr(13) + Strings.Chr(10) + "Usuari: " + UserSession.instance().CurrentUserGestor.FilaUsuari.NomUsuari);
                }
                // The stack trace goes last, after the optional company and user lines.
                detalles = detalles + (Strings.Chr(13) + Strings.Chr(10) + Strings.Chr(13) + Strings.Chr(10) + e.Exception.StackTrace);
                // The dialog is owned by the main window and shown modally, then disposed once the
                // user closes it.
                TelleZo.Controls.Notificacio frm_notificacio = new TelleZo.Controls.Notificacio(TelleZo.Controls.Notificacio.TipusMissatge.ErrorAplicacio, "Ocurrio un error no controlado en la aplicación.", "Atención", App.Current.MainWindow, detalles);
                frm_notificacio.ShowDialog();
                frm_notificacio.Dispose();
            }
            else
            {
                // Of the filtered messages, the two window-closing ones are dropped silently and
                // only the three connectivity ones show a notice, with no details.
                if (!e.Exception.Message.Contains("No se puede establecer la propiedad Owner en un elemento Window que se ha cerrado.")
                  && !e.Exception.Message.Contains("mientras un elemento Window se está cerrando"))
                {
                    TelleZo.Controls.Notificacio frm_notificacio = new TelleZo.Controls.Notificacio(TelleZo.Controls.Notificacio.TipusMissatge.Informacio, "Su conexión a Internet parece tener algún problema.", "Atención", App.Current.MainWindow, "");
                    frm_notificacio.ShowDialog();
                    frm_notificacio.Dispose();
                }
            }
            // Set for every exception, including ignored ones, so the application keeps running
            // instead of terminating.
            e.Handled = true;
        }

        /// <summary>
        /// NavigationMode also has New, so only new navigations go ahead.
        /// </summary>
        private void Application_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            //don't allow refresh/back/frwd navigation
            if ((e.NavigationMode == NavigationMode.Refresh ||
                 e.NavigationMode == NavigationMode.Back) ||
                 e.NavigationMode == NavigationMode.Forward)
                e.Cancel = true;
        }
    }
}
