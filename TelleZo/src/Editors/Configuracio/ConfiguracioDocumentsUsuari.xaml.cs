/*
 * A window where the signed-in user picks an output mode for each of four document kinds: quotes
 * (pressupost), orders (comanda), delivery notes (albara) and invoices (factura). The constructor
 * reads each stored choice from the session's user row, or falls back to Pdf when the column is
 * null, then preselects it in that kind's combo box. Accept writes all four selections back to the
 * row and saves. Cancel closes the window without writing anything.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.BLL.Documents;

namespace TelleZo.Editors.Configuracio
{
    /// <summary>
    /// Interaction logic for ConfiguracioDocumentsUsuari.xaml
    /// </summary>
    public partial class ConfiguracioDocumentsUsuari : Window
    {
        /// <summary>
        /// Starting choices, read once in the constructor and used only to preselect the combo
        /// boxes; Accept reads the combos, not these fields.
        /// </summary>
        Document.ImpressioPressupost _impressioPressupost;
        Document.ImpressioComanda _impressioComanda;
        Document.ImpressioAlbara _impressioAlbara;
        Document.ImpressioFactura _impressioFactura;

        public ConfiguracioDocumentsUsuari()
        {
            InitializeComponent();

            // The stored value is an int column that may be null; the stored number is cast
            // straight to the enum, and null falls back to Pdf.
            if (!UserSession.instance().CurrentUserGestor.FilaUsuari.IsImpressioPressupostNull())
                _impressioPressupost = (Document.ImpressioPressupost)UserSession.instance().CurrentUserGestor.FilaUsuari.ImpressioPressupost;
            else
                _impressioPressupost = Document.ImpressioPressupost.Pdf;

            if (!UserSession.instance().CurrentUserGestor.FilaUsuari.IsImpressioComandaNull())
                _impressioComanda = (Document.ImpressioComanda)UserSession.instance().CurrentUserGestor.FilaUsuari.ImpressioComanda;
            else
                _impressioComanda = Document.ImpressioComanda.Pdf;

            if (!UserSession.instance().CurrentUserGestor.FilaUsuari.IsImpressioAlbaraNull())
                _impressioAlbara = (Document.ImpressioAlbara)UserSession.instance().CurrentUserGestor.FilaUsuari.ImpressioAlbara;
            else
                _impressioAlbara = Document.ImpressioAlbara.Pdf;

            if (!UserSession.instance().CurrentUserGestor.FilaUsuari.IsImpressioFacturaNull())
                _impressioFactura = (Document.ImpressioFactura)UserSession.instance().CurrentUserGestor.FilaUsuari.ImpressioFactura;
            else
                _impressioFactura = Document.ImpressioFactura.Pdf;

            // The combo's value is each item's Impressio property, shown by Nom; the int assigned
            // to SelectedValue is matched against those values, and if none matches, no item is
            // selected.
            CmbPressupost.ItemsSource = Document.getListConfigPressupost();
            CmbPressupost.SelectedValuePath = "Impressio";
            CmbPressupost.DisplayMemberPath = "Nom";
            CmbPressupost.SelectedValue = (int)_impressioPressupost;

            CmbComanda.ItemsSource = Document.getListConfigPedido();
            CmbComanda.SelectedValuePath = "Impressio";
            CmbComanda.DisplayMemberPath = "Nom";
            CmbComanda.SelectedValue = (int)_impressioComanda;

            CmbAlbara.ItemsSource = Document.getListConfigAlbara();
            CmbAlbara.SelectedValuePath = "Impressio";
            CmbAlbara.DisplayMemberPath = "Nom";
            CmbAlbara.SelectedValue = (int)_impressioAlbara;

            CmbFactura.ItemsSource = Document.getListConfigFactura();
            CmbFactura.SelectedValuePath = "Impressio";
            CmbFactura.DisplayMemberPath = "Nom";
            CmbFactura.SelectedValue = (int)_impressioFactura;
        }

        /// <summary>
        /// DragMove must run while the left button is down, which holds inside this handler, so the
        /// window can be moved by dragging it.
        /// </summary>
        private void ConfiguracioDocumentsUsuari_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            // All four fields are set before the single Save call, so one save writes every
            // choice.
            UserSession.instance().CurrentUserGestor.FilaUsuari.ImpressioFactura = (int)CmbFactura.SelectedValue;
            UserSession.instance().CurrentUserGestor.FilaUsuari.ImpressioAlbara = (int)CmbAlbara.SelectedValue;
            UserSession.instance().CurrentUserGestor.FilaUsuari.ImpressioComanda = (int)CmbComanda.SelectedValue;
            UserSession.instance().CurrentUserGestor.FilaUsuari.ImpressioPressupost = (int)CmbPressupost.SelectedValue;
            UserSession.instance().CurrentUserGestor.Save();
            this.Close();
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            // The user row is left untouched, so the stored settings stay as they were.
            this.Close();
        }
    }
}
