/*
 * Modal client picker: it loads every client into a search control, and ShowForSelect blocks until
 * the window closes, then returns the chosen id. Accepting with a selection stores that id, while
 * cancelling leaves it at 0. The add button opens a new-client editor, reloads the list and
 * selects the new client.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.DAL.Entitats;
using TelleZo.Editors.Entitats;

namespace TelleZo
{
    /// <summary>
    /// Interaction logic for SeleccionarClient.xaml
    /// </summary>
    public partial class SeleccionarClient : Window
    {
        /// <summary>
        /// Holds both the data set and the current row that LoadClients hands to the search
        /// control.
        /// </summary>
        Sys.CoreGestor.BLL.Clients.Client gestorClient = new Sys.CoreGestor.BLL.Clients.Client();

        DSEntitats ds = new DSEntitats();

        /// <summary>
        /// Stays 0 when the window is cancelled, closed, or accepted with nothing selected.
        /// </summary>
        private long _idCliente = 0;

        public SeleccionarClient()
        {
            InitializeComponent();
            LoadClients();
        }

        public long ShowForSelect()
        {
            this.ShowDialog();
            return this._idCliente;
        }

        private void LoadClients()
        {
            // Must fill before the control is rebound, or it would show stale data.
            gestorClient.fillAllClients();
            this.searchingControlClient.RowBinding = this.gestorClient.FilaClient;
            this.searchingControlClient.BrowseDataSet = this.gestorClient.DataSet;
            this.searchingControlClient.ReBinding();
        }
        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (!Functions.IsEmptyOrNull(this.searchingControlClient.SelectedItem))
                this._idCliente = long.Parse(this.searchingControlClient.SelectedItem.ToString());
            this.Close();
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void BtAfegir_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // EstaCarregat gates the editor, so nothing opens if the entity failed to load.
                Entitat Entitat = new Entitat(-1, -1, (int)FunctionsMimezo.TipusEntitat.Client);
                if (Entitat.EstaCarregat)
                {
                    Window finestraP = this;
                    finestraP.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    long Id = Entitat.NovaEntitat(ref Entitat, ref finestraP);
                    // A positive id means a client was created; the list is reloaded so it
                    // includes the client before it is selected.
                    if (Id > 0)
                    {
                        LoadClients();
                        this.searchingControlClient.SelectedItem = Id;
                    }
                    LoadClients();
                }
            }
            catch
            {
            }
        }
    }
}
