/*
 * Displays a message window whose title text, icon, buttons and height depend on a TipusMissatge
 * value, and disables its owner window while it is open. Warning, error and information messages
 * offer accept and cancel, which set DialogResult; the application-error and query kinds hide
 * those and show a send button instead. That button composes a plain-text mail from the message
 * kind, the user's typed text and either the stored application error or environment and session
 * details, sends it over SMTP, then closes. Accept, cancel, send and the Unloaded handler each
 * re-enable the owner.
 */
using System;

using System.Windows;
using System.Windows.Controls;

using System.Windows.Input;
using CoreGestor = Sys.CoreGestor;
using Microsoft.VisualBasic;

namespace TelleZo.Controls
{
    /// <summary>
    /// Logica de interaccion para Notificacio.xaml
    /// </summary>
    public partial class Notificacio : Window, IDisposable
    {
        /// <summary>
        /// Kept so the send handler can choose the subject and body for the message kind.
        /// </summary>
        private TipusMissatge _tipus;

        private Boolean disposed;

        /// <summary>
        /// Detail text appended to the mail body for application errors; empty by default.
        /// </summary>
        private string _errorAplicacio = "";

        /// <summary>
        /// owner must not be null: it is dereferenced right after being assigned.
        /// </summary>
        public Notificacio(TipusMissatge Tipus, string Missatge, string TitolFinestra, Window owner, string errorAplicacio = "")
        {
            InitializeComponent();

            this.Owner = owner;

            // Stays disabled until accept, cancel, send or unloading re-enables it.
            Owner.IsEnabled = false;

            this.Title = TitolFinestra;

            _errorAplicacio = errorAplicacio;

            DescripcioError.Text = Missatge;

            _tipus = Tipus;

            // Warning, error and information share one layout: both description rows are collapsed
            // to zero height and the window is pinned at 182 by equal min, max and height; only
            // the title and the visible icon differ.
            if (Tipus == TipusMissatge.Advertencia)
            {
                TitolError.Text = TelleZo.Resources.idiomas.idiomas.atencion;
                this.TextDesc.Height = new GridLength(0);
                this.QuadreDesc.Height = new GridLength(0);
                this.MaxHeight = 182;
                this.MinHeight = 182;
                this.Height = 182;
                this.ImAdv.Visibility = Visibility.Visible;
                this.ImError.Visibility = Visibility.Hidden;
                this.ImInfo.Visibility = Visibility.Hidden;
                this.ImHelp.Visibility = Visibility.Hidden;
            }
            else if (Tipus == TipusMissatge.Error)
            {
                TitolError.Text = TelleZo.Resources.idiomas.idiomas.error;
                this.TextDesc.Height = new GridLength(0);
                this.QuadreDesc.Height = new GridLength(0);
                this.MaxHeight = 182;
                this.MinHeight = 182;
                this.Height = 182;
                this.ImAdv.Visibility = Visibility.Hidden;
                this.ImError.Visibility = Visibility.Visible;
                this.ImInfo.Visibility = Visibility.Hidden;
                this.ImHelp.Visibility = Visibility.Hidden;

            }
            else if (Tipus == TipusMissatge.Informacio)
            {
                TitolError.Text = TelleZo.Resources.idiomas.idiomas.informacion;
                this.TextDesc.Height = new GridLength(0);
                this.QuadreDesc.Height = new GridLength(0);
                this.MaxHeight = 182;
                this.MinHeight = 182;
                this.Height = 182;
                this.ImAdv.Visibility = Visibility.Hidden;
                this.ImError.Visibility = Visibility.Hidden;
                this.ImInfo.Visibility = Visibility.Visible;
                this.ImHelp.Visibility = Visibility.Hidden;
            }
            else if (Tipus == TipusMissatge.ErrorAplicacio)
            {
                // Application errors keep the description rows and the height from the markup, and
                // swap accept and cancel for the send button.
                TitolError.Text = TelleZo.Resources.idiomas.idiomas.error_aplicacion;
                this.ImAdv.Visibility = Visibility.Hidden;
                this.ImError.Visibility = Visibility.Visible;
                this.ImInfo.Visibility = Visibility.Hidden;
                this.ImHelp.Visibility = Visibility.Hidden;
                this.BtAcceptar.Visibility = Visibility.Hidden;
                this.BtCancelar.Visibility = Visibility.Hidden;
                this.BtEnviarMail.Visibility = Visibility.Visible;
            }
            else if (Tipus == TipusMissatge.Consulta)
            {
                // Queries collapse only TextDesc, keep QuadreDesc and fix the height at 300.
                TitolError.Text = TelleZo.Resources.idiomas.idiomas.servicio_de_ayuda__consulta_de_brasalor_soft;
                this.TextDesc.Height = new GridLength(0);
                this.MaxHeight = 300;
                this.MinHeight = 300;
                this.Height = 300;
                this.ImAdv.Visibility = Visibility.Hidden;
                this.ImError.Visibility = Visibility.Hidden;
                this.ImInfo.Visibility = Visibility.Hidden;
                this.ImHelp.Visibility = Visibility.Visible;
                this.BtAcceptar.Visibility = Visibility.Hidden;
                this.BtCancelar.Visibility = Visibility.Hidden;
                this.BtEnviarMail.Visibility = Visibility.Visible;
            }


        }

        /// <summary>
        /// Tipus del missatge
        /// </summary>
        public enum TipusMissatge
        {
            /// <summary>
            /// The numeric values are explicit; a value outside these five matches no constructor
            /// branch and leaves the markup layout unchanged.
            /// </summary>
            Advertencia = 0,
            Error = 1,
            Informacio = 2,
            ErrorAplicacio = 3,
            Consulta = 4
        }
        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            Owner.IsEnabled = true;
            // The owner is re-enabled before DialogResult true reports acceptance to the caller.
            this.DialogResult = true;
            this.Close();
        }
        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            Owner.IsEnabled = true;
            this.DialogResult = false;
            this.Close();
        }

        private void BtEnviarMail_Click(object sender, RoutedEventArgs e)
        {
            // Recipient and sender are fixed; only an SmtpException while setting the sender is
            // caught and shown, and other exceptions propagate.
            System.Net.Mail.MailMessage mailMessageObj = new System.Net.Mail.MailMessage();
            mailMessageObj.To.Add("soporte@support.example");

            try
            {
                mailMessageObj.From = new System.Net.Mail.MailAddress("mimezo@support.example", "Mimezo", System.Text.Encoding.Unicode);
            }
            catch(System.Net.Mail.SmtpException ex)
            {
                MessageBox.Show(ex.Message);
            }

            // Only these two kinds show the send button, so they are the only ones given a subject
            // and body here.
            if (_tipus == TipusMissatge.ErrorAplicacio)
                mailMessageObj.Subject = "Error Mimezo";
            else if (_tipus == TipusMissatge.Consulta)
                mailMessageObj.Subject = "Consulta Mimezo";

            mailMessageObj.SubjectEncoding = System.Text.Encoding.UTF8;
            if (_tipus == TipusMissatge.ErrorAplicacio)
            {
                // When DescripcioError has text, the body is the user comment from
                // DescripcioUsuari followed by a blank line and the stored error; when it is
                // empty, only the stored error is sent.
                if (this.DescripcioError.Text.Length > 0)
                    mailMessageObj.Body = "Comentari usuari:" + Constants.vbCrLf + this.DescripcioUsuari.Text + Constants.vbCrLf + Constants.vbCrLf + _errorAplicacio;
                else
                    mailMessageObj.Body = _errorAplicacio;
            }
            else if (_tipus == TipusMissatge.Consulta)
            {
                if (this.DescripcioError.Text.Length > 0)
                {

                    // Reads the browser version value from the local machine registry; OpenSubKey
                    // returns null when the key is missing, which makes this line throw.
                    string IEVersion = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Internet Explorer").GetValue("Version").ToString();

                    // Sections are separated by CR LF and blank lines: the query text, the current
                    // date and time, the assembly version, the OS version, the browser version,
                    // then company and user names from the current UserSession.
                    mailMessageObj.Body = "Consulta Usuari: " + this.DescripcioUsuari.Text + Constants.vbCrLf + Constants.vbCrLf +

                    DateTime.Now.ToShortDateString() + " a les " + System.DateTime.Now.ToShortTimeString() + Constants.vbCrLf + Constants.vbCrLf +

                    "Mimezo Versió: " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + Constants.vbCrLf + Constants.vbCrLf +

                    "Windows Versió: " + Environment.OSVersion.ToString() + Constants.vbCrLf + Constants.vbCrLf +

                    "IE Versió: " + IEVersion + Constants.vbCrLf + Constants.vbCrLf +

                    "Empresa: " + Sys.CoreGestor.BLL.Security.UserSession.instance().CurrentUserGestor.FilaEmpresa.NomEmpresa +
                    Constants.vbCrLf + "Usuari: " + Sys.CoreGestor.BLL.Security.UserSession.instance().CurrentUserGestor.FilaUsuari.NomUsuari;
                }
            }

            // Subject and body are both encoded as UTF-8 and sent as plain text, not HTML.
            mailMessageObj.BodyEncoding = System.Text.Encoding.UTF8;
            mailMessageObj.IsBodyHtml = false;
            // The client uses port 587 with SSL on; the credential assignment and Send each catch
            // only SmtpException and show its message, so a failed send still falls through to
            // closing the window.
            System.Net.Mail.SmtpClient emailClient = new System.Net.Mail.SmtpClient();

            try
            {
                emailClient.Credentials = new System.Net.NetworkCredential("<smtp-user>", "<smtp-password>");
            }
            catch(System.Net.Mail.SmtpException ex)
            {
                MessageBox.Show(ex.Message);
            }
            emailClient.Port = 587;
            emailClient.Host = "smtp.gmail.com";
            emailClient.EnableSsl = true;

            try
            {
                emailClient.Send(mailMessageObj);
            }
            catch (System.Net.Mail.SmtpException ex)
            {
                MessageBox.Show(ex.Message);
            }

            // Closes without setting DialogResult, so a ShowDialog caller gets false after a send.
            Owner.IsEnabled = true;
            this.Close();
        }

        #region "Events finestra"
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets any left-button press on the window drag it; DragMove needs the button held
            // down, which holds inside this handler.
            DragMove();
        }
        private void Notificacio_Unloaded(object sender, RoutedEventArgs e)
        {
            // Re-enables the owner however the window was closed, covering paths that skip the
            // button handlers.
            Owner.IsEnabled = true;
        }
        #endregion

        #region"Dispose objects"
        /// <summary>
        /// Control de dispose del gestor
        /// </summary>
        public void Dispose()
        {
            // Runs the managed cleanup, then requests a garbage collection.
            Dispose(true);
            GC.Collect();
        }

        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {

                    // Detaches the three click handlers from their buttons; the disposed flag
                    // keeps a repeat call from doing it twice.
                    this.BtAcceptar.Click -= new RoutedEventHandler(BtAcceptar_Click);
                    this.BtCancelar.Click -= new RoutedEventHandler(BtCancelar_Click);
                    this.BtEnviarMail.Click -= new RoutedEventHandler(BtEnviarMail_Click);
                }

                // Note disposing has been done.
                this.disposed = true;

            }
        }
        #endregion'Dispose objects'

    }
}
