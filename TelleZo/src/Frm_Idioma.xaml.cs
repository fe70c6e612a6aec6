/*
 * Lets the current user choose the application's interface language. The constructor fills the
 * selector with the languages returned by the language manager and preselects the language stored
 * on the session user's row, or "es-ES" when none is stored. Saving applies the choice to the
 * current thread and the resource wrapper, then writes it to the user row and persists it.
 * Cancelling closes without changing anything.
 */
using System.Globalization;
using System.Threading;
using System.Windows;

namespace TelleZo
{
    /// <summary>
    /// Interaction logic for Frm_Idioma.xaml
    /// </summary>
    public partial class Frm_Idioma : Window
    {
        public Frm_Idioma()
        {
            InitializeComponent();

            // The manager is disposed when this block ends, after its data set has been handed to
            // the selector.
            using (Sys.CoreGestor.BLL.Idiomes.Idioma gestorIdioma = new Sys.CoreGestor.BLL.Idiomes.Idioma())
            {
                searchingControlIdioma.Owner = Application.Current.MainWindow;
                searchingControlIdioma.BrowseDataSet = gestorIdioma.getIdiomesAplicacio();
                searchingControlIdioma.ReBinding();
                if (!Sys.CoreGestor.BLL.Security.UserSession.instance().CurrentUserGestor.FilaUsuari.IsIdiomaAplicacioNull()) searchingControlIdioma.SelectedItem = Sys.CoreGestor.BLL.Security.UserSession.instance().CurrentUserGestor.FilaUsuari.IdiomaAplicacio;
                else searchingControlIdioma.SelectedItem = "es-ES";
            }

        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // CultureInfo throws if the selected name is not a recognised culture, and that
            // happens before anything is stored.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(searchingControlIdioma.SelectedItem.ToString());

            TelleZo.Resources.idiomas.WrapperIdiomas.ChangeCulture(Thread.CurrentThread.CurrentUICulture);

            // Storing the choice on the user row and then calling Save is what makes the
            // constructor preselect it the next time.
            Sys.CoreGestor.BLL.Security.UserSession.instance().CurrentUserGestor.FilaUsuari.IdiomaAplicacio = searchingControlIdioma.SelectedItem.ToString();

            Sys.CoreGestor.BLL.Security.UserSession.instance().CurrentUserGestor.Save();

            Close();

        }

        private void BtnCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
