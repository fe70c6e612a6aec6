/*
 * Shows the sales documents of one kind in a Telerik grid and opens them in the document editor.
 * The constructor stores the kind, hides Afegir for orders and loads the grid, and Refrescar loads
 * it again. Each load creates a gestor, fills its DataSet, copies the view rows into a list and
 * disposes the gestor before binding. Editing passes the selected row's id, numbering and number
 * to the editor. Adding passes -1 with the numbering picked in a dialog.
 */
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.Documents.Venda;
using Telerik.Windows.Controls;
using TelleZo.Editors.Documents;

namespace TelleZo.Llistats.Documents
{
    /// <summary>
    /// The list of the sales documents of one kind: 1 quotes, 2 orders (accepted quotes), 3
    /// delivery notes, 4 invoices. A double-click or Editar opens the document in its editor;
    /// Afegir picks the numbering and number of a new one and opens it.
    /// </summary>
    public partial class DocumentsLlistat : UserControl
    {
        public RadPaneGroup RadPaneGroup;

        /// <summary>
        /// Fixed at construction; every load, dialog and editor uses this number as the
        /// Document.TipusDocument value.
        /// </summary>
        private readonly int _tipusDocument;

        public DocumentsLlistat(Document.TipusDocument tipusDocument)
            : this((int)tipusDocument)
        { }

        public DocumentsLlistat(int tipusDocument)
        {
            InitializeComponent();
            _tipusDocument = tipusDocument;
            // Orders are made by accepting a quote, not added here.
            if (_tipusDocument == (int)Document.TipusDocument.Comanda_Venda) BtnAfegir.Visibility = Visibility.Collapsed;
            // Runs after InitializeComponent, so the grid and the count label already exist when
            // they are filled.
            CarregarDocuments();
        }

        /// <summary>Fills the grid with the documents of the kind, and the count below it.</summary>
        private void CarregarDocuments()
        {
            IList files;
            string peu;
            switch (_tipusDocument)
            {
                case (int)Document.TipusDocument.Albara_Venda:
                    using (AlbaraVenda gestor = new AlbaraVenda())
                    {
                        gestor.fillAlbarans();
                        // ToList builds the list while the gestor is still open, and the grid
                        // binds to that list rather than to the table.
                        files = gestor.DataSet.AlbaransVendaVista.ToList();
                    }
                    peu = TelleZo.Resources.Documents.DocumentsLlistat.FooterCountAlbara;
                    break;
                case (int)Document.TipusDocument.Factura_Venda:
                    using (FacturaVenda gestor = new FacturaVenda())
                    {
                        gestor.fillFactures();
                        files = gestor.DataSet.FacturesVendaVista.ToList();
                    }
                    peu = TelleZo.Resources.Documents.DocumentsLlistat.FooterCountFactura;
                    break;
                // Covers quotes, orders and any other number, which is listed like quotes.
                default:
                    bool comandes = _tipusDocument == (int)Document.TipusDocument.Comanda_Venda;
                    using (PressupostVenda gestor = new PressupostVenda())
                    {
                        gestor.fillPressupostos();
                        // For orders comandes is true, so only rows with an acceptance date are
                        // kept. For quotes it is false, so only rows without one are kept.
                        files = gestor.DataSet.PressupostosVendaVista.Where(p => p.IsDataAcceptacioNull() != comandes).ToList();
                    }
                    peu = comandes ? TelleZo.Resources.Documents.DocumentsLlistat.FooterCountComanda : TelleZo.Resources.Documents.DocumentsLlistat.FooterCountPressupost;
                    break;
            }
            RadGridDocuments.ItemsSource = files;
            // For example, 12 rows give the footer text followed by " 12".
            LbCount.Text = peu + " " + files.Count;
        }

        /// <summary>Opens the selected document in the editor of its kind.</summary>
        private void EditarSeleccionat()
        {
            // Nothing selected, or an item that is not a DataRow, leaves without opening anything.
            DataRow fila = RadGridDocuments.SelectedItem as DataRow;
            if (fila == null) return;
            // The casts need Id_Document as long, Id_Numeracio as int and NumeroDocument as
            // string.
            TelleZo.Editors.Documents.Documents editor = new TelleZo.Editors.Documents.Documents((long)fila["Id_Document"], _tipusDocument, (int)fila["Id_Numeracio"], (string)fila["NumeroDocument"]);
            editor.RadPaneGroup = RadPaneGroup;
            editor.EditarDocument();
        }

        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            SeleccioNumeracio seleccio = new SeleccioNumeracio(_tipusDocument);
            seleccio.Owner = Application.Current.MainWindow;
            seleccio.ShowDialog();
            // The editor opens only when the dialog reports FormResult, with -1 in place of an
            // existing document id.
            if (seleccio.FormResult)
            {
                TelleZo.Editors.Documents.Documents editor = new TelleZo.Editors.Documents.Documents(-1, _tipusDocument, seleccio.Id_Numeracio, seleccio.NumeroDocument);
                editor.RadPaneGroup = RadPaneGroup;
                editor.EditarDocument();
            }
            // Reached whether the dialog was accepted or not.
            seleccio.Dispose();
        }

        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            EditarSeleccionat();
        }

        private void RadGridDocuments_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            EditarSeleccionat();
        }

        private void BtnRefrescar_Click(object sender, RoutedEventArgs e)
        {
            CarregarDocuments();
        }

        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            // Export is handed to the shared LlistatBase instance together with this grid.
            LlistatBase.Instance.ExportToExcelAction(RadGridDocuments);
        }
    }
}
