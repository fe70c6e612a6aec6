/*
 * Code for the Documents editor that adds lines to Pressupost, Comanda, Albara and Factura
 * documents and sets which line-editing controls are usable for the current document type and its
 * closed or posted state. Each add method creates a new line row at the end of the matching
 * dataset table. It then opens a modal window over the disabled main window: Assistent for models,
 * MaterialDocument for materials. A good close refreshes drawings, lines and totals, and any other
 * close removes the provisional row. Every add method then calls DocumentTancat, re-enables the
 * main window and clears the busy indicator. TextDocument copies the company's configured default
 * text into the current document, and the receipts button starts the shared background worker.
 */
#region Usings

using TelleZo.Resources.idiomas;
using Sys.CoreControls;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.Empreses;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.DAL.Documents;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.ComponentModel;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Application = System.Windows.Application;
using CheckBox = System.Windows.Controls.CheckBox;
using MessageBox = System.Windows.MessageBox;
using DataRow = System.Data.DataRow;

#endregion

namespace TelleZo.Editors.Documents
{
    public partial class Documents
    {
        #region Fields

        #endregion

        #region Properties

        #endregion

        #region Functions

        /// <summary>
        /// Enables or disables the line buttons, discount boxes and the DtoLinea column for the
        /// current TipusDocument. Any TipusDocument value without a case leaves every control as it
        /// was.
        /// </summary>
        private void DocumentTancat()
        {
            // TipusDocument is an int, so each case casts the enum member to int before comparing.
            switch (TipusDocument)
            {
                case (int)Document.TipusDocument.Pressupost:         //Presupost Venda
                    // IsChecked is a bool?, so an indeterminate checkbox counts as closed: !null
                    // is null, and null == true is false, so the button is disabled. Unchecked
                    // (false) gives !false == true, which is true, so the button is enabled.
                    BtAfegirMaterial.IsEnabled = !ChkCerrado.IsChecked == true;
                    BtAfegirMat.IsEnabled = !ChkCerrado.IsChecked == true;
                    // Buttons that act on existing lines also need at least one selected row in
                    // RadGridLinies. An open document with zero selected lines still disables
                    // Modificar, Copiar, Eliminar and AplicarDescuento.
                    BtModificar.IsEnabled = !ChkCerrado.IsChecked == true && RadGridLinies.SelectedItems.Count > 0;
                    BtCopiarMaterial.IsEnabled = !ChkCerrado.IsChecked == true && RadGridLinies.SelectedItems.Count > 0;
                    BtEliminarMaterial.IsEnabled = !ChkCerrado.IsChecked == true && RadGridLinies.SelectedItems.Count > 0;
                    BtRecalcular.IsEnabled = !ChkCerrado.IsChecked == true;
                    BtAplicarDescuento.IsEnabled = !ChkCerrado.IsChecked == true && RadGridLinies.SelectedItems.Count > 0;
                    TxtImportBase.IsEnabled = !ChkCerrado.IsChecked == true;
                    TxtDescompte1.IsEnabled = !ChkCerrado.IsChecked == true;
                    TxtDescompte2.IsEnabled = !ChkCerrado.IsChecked == true;
                    TxtDescompte3.IsEnabled = !ChkCerrado.IsChecked == true;
                    TxtDescompteA.IsEnabled = !ChkCerrado.IsChecked == true;
                    // The line discount column is read-only when the checkbox is true or null,
                    // matching the indeterminate-as-closed rule used for the buttons above.
                    RadGridLinies.Columns["DtoLinea"].IsReadOnly = ChkCerrado.IsChecked != false;
                    break;
                // Comanda follows the same rules as Pressupost but reads ChkCerradoComanda instead
                // of ChkCerrado.
                case (int)Document.TipusDocument.Comanda:         //Comanda Venda
                    BtAfegirMaterial.IsEnabled = !ChkCerradoComanda.IsChecked == true;
                    BtAfegirMat.IsEnabled = !ChkCerradoComanda.IsChecked == true;
                    BtModificar.IsEnabled = !ChkCerradoComanda.IsChecked == true && RadGridLinies.SelectedItems.Count > 0;
                    BtCopiarMaterial.IsEnabled = !ChkCerradoComanda.IsChecked == true && RadGridLinies.SelectedItems.Count > 0;
                    BtEliminarMaterial.IsEnabled = !ChkCerradoComanda.IsChecked == true && RadGridLinies.SelectedItems.Count > 0;
                    BtRecalcular.IsEnabled = !ChkCerradoComanda.IsChecked == true;
                    BtAplicarDescuento.IsEnabled = !ChkCerradoComanda.IsChecked == true && RadGridLinies.SelectedItems.Count > 0;
                    TxtImportBase.IsEnabled = !ChkCerradoComanda.IsChecked == true;
                    TxtDescompte1.IsEnabled = !ChkCerradoComanda.IsChecked == true;
                    TxtDescompte2.IsEnabled = !ChkCerradoComanda.IsChecked == true;
                    TxtDescompte3.IsEnabled = !ChkCerradoComanda.IsChecked == true;
                    TxtDescompteA.IsEnabled = !ChkCerradoComanda.IsChecked == true;
                    RadGridLinies.Columns["DtoLinea"].IsReadOnly = ChkCerradoComanda.IsChecked != false;
                    break;
                // Albara has no closed flag here, so only the selection count matters. The
                // discount text boxes, TxtImportBase and the DtoLinea column keep whatever state
                // they already had.
                case (int)Document.TipusDocument.Albara:  //Albara Venda
                    BtAfegirMaterial.IsEnabled = true;
                    BtAfegirMat.IsEnabled = true;
                    BtModificar.IsEnabled = RadGridLinies.SelectedItems.Count > 0;
                    BtCopiarMaterial.IsEnabled = RadGridLinies.SelectedItems.Count > 0;
                    BtEliminarMaterial.IsEnabled = RadGridLinies.SelectedItems.Count > 0;
                    BtRecalcular.IsEnabled = true;
                    BtAplicarDescuento.IsEnabled = RadGridLinies.SelectedItems.Count > 0;
                    break;
                // Factura locks on ChkComptabilitzat rather than a closed checkbox. TxtImportBase
                // is not touched in this case.
                case (int)Document.TipusDocument.Factura:  //Factura Venda
                    BtAfegirMaterial.IsEnabled = !ChkComptabilitzat.IsChecked == true;
                    BtAfegirMat.IsEnabled = !ChkComptabilitzat.IsChecked == true;
                    BtModificar.IsEnabled = !ChkComptabilitzat.IsChecked == true && RadGridLinies.SelectedItems.Count > 0; 
                    BtCopiarMaterial.IsEnabled = !ChkComptabilitzat.IsChecked == true && RadGridLinies.SelectedItems.Count > 0;
                    BtEliminarMaterial.IsEnabled = !ChkComptabilitzat.IsChecked == true && RadGridLinies.SelectedItems.Count > 0;
                    BtRecalcular.IsEnabled = !ChkComptabilitzat.IsChecked == true;
                    BtAplicarDescuento.IsEnabled = !ChkComptabilitzat.IsChecked == true && RadGridLinies.SelectedItems.Count > 0;
                    TxtDescompte1.IsEnabled = !ChkComptabilitzat.IsChecked == true;
                    TxtDescompte2.IsEnabled = !ChkComptabilitzat.IsChecked == true;
                    TxtDescompte3.IsEnabled = !ChkComptabilitzat.IsChecked == true;
                    TxtDescompteA.IsEnabled = !ChkComptabilitzat.IsChecked == true;
                    RadGridLinies.Columns["DtoLinea"].IsReadOnly = ChkComptabilitzat.IsChecked != false;
                    break;
            }
        }

        /// <summary>
        /// Loads the current user's company and, if a default text is configured for the document
        /// type, writes it both to the document row and to TxtText. The Empresa object is disposed
        /// by the using block once the text is copied.
        /// </summary>
        private void TextDocument()
        {
            using (Empresa emp = new Empresa(CoreSettings.instance().AdministrationConnectionString))
            {
                // The company id comes from the logged-in user's row, so the text depends on who
                // is signed in, not on the document's client.
                emp.fillEmpresa(UserSession.instance().CurrentUserGestor.FilaUsuari.Id_Empresa);
                switch (TipusDocument)
                {
                    case (int)Document.TipusDocument.Pressupost:     //Presupost
                        // When the configured text is null, neither the row nor TxtText is
                        // changed, so any existing document text stays.
                        if (!emp.FilaEmpresaConf.IsTextPressupostNull())
                        {
                            _gestorPressupost.FilaDocument.TexteDocument = emp.FilaEmpresaConf.TextPressupost;
                            TxtText.Text = emp.FilaEmpresaConf.TextPressupost;
                        }
                        break;
                    // The Comanda text is written through _gestorPressupost, the same manager used
                    // for Pressupost.
                    case (int)Document.TipusDocument.Comanda:     //Comanda
                        if (!emp.FilaEmpresaConf.IsTextComandaNull())
                        {
                            _gestorPressupost.FilaDocument.TexteDocument = emp.FilaEmpresaConf.TextComanda;
                            TxtText.Text = emp.FilaEmpresaConf.TextComanda;
                        }
                        break;
                    case (int)Document.TipusDocument.Albara:     //Albara
                        if (!emp.FilaEmpresaConf.IsTextAlbaraNull())
                        {
                            _gestorAlbara.FilaDocument.TexteDocument = emp.FilaEmpresaConf.TextAlbara;
                            TxtText.Text = emp.FilaEmpresaConf.TextAlbara;
                        }
                        break;
                    case (int)Document.TipusDocument.Factura:     //Factura
                        if (!emp.FilaEmpresaConf.IsTextFacturaNull())
                        {
                            _gestorFactura.FilaDocument.TexteDocument = emp.FilaEmpresaConf.TextFactura;
                            TxtText.Text = emp.FilaEmpresaConf.TextFactura;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Adds a Pressupost line through the Assistent window, keeping the new row only if the
        /// window reports a good close.
        /// </summary>
        private void AfegirModelPressupost()
        {
            int? idTarifa = null;
            long? idClient = null;
            // SelectedItem is unboxed, so it must hold a boxed int for the tariff and a boxed long
            // for the client. An empty selection leaves the id null for the dialog.
            if (searchingControlTarifa.SelectedItem != null) idTarifa = (int) searchingControlTarifa.SelectedItem;
            if (searchingControlClients.SelectedItem != null) idClient = (long)searchingControlClients.SelectedItem;
            DSDocuments.PressupostosVendaLiniesRow fila = _gestorPressupost.DataSet.PressupostosVendaLinies.NewPressupostosVendaLiniesRow();
            fila.Id_PressupostVenda = _gestorPressupost.FilaPressupost.Id_PressupostVenda;
            // The position is taken before the row is added, so it is one past the current row
            // count. For example, with 3 existing lines the new one gets Posicio 4. The value is
            // cast to short.
            fila.Posicio = (short)(_gestorPressupost.DataSet.PressupostosVendaLinies.Count + 1);
            fila.DescompteLinia = 0;

            // The row is in the table before the dialog opens. The Assistent receives the whole
            // dataset plus this line's id rather than the row itself.
            _gestorPressupost.DataSet.PressupostosVendaLinies.AddPressupostosVendaLiniesRow(fila);
            _asist = new Assistent(_gestorPressupost.DataSet, Document.TipusDocument.PressupostVenda, _gestorPressupost.FilaPressupost.Id_PressupostVenda, fila.Id_PressupostVendaLinia, idTarifa, idClient);
            // The main window is disabled and set as owner so the dialog stays on top. ShowDialog
            // blocks until the dialog closes.
            Application.Current.MainWindow.IsEnabled = false;
            _asist.Owner = Application.Current.MainWindow;
            _asist.ShowInTaskbar = false;
            _asist.ShowDialog();
            // The order is ModificarEstat, then drawings, then the grid, then totals.
            // RefreshTotalPressupost gets true on every add path in this file.
            if (_asist.GoodClosed)
            {
                ModificarEstat();
                DibuixosPressupost();
                RefreshLiniesPressupost();
                RefreshTotalPressupost(true);
            }
            else
            {
                // Removing the row on a cancelled or failed dialog keeps an empty line from
                // staying in the document.
                if (fila != null)  _gestorPressupost.DataSet.PressupostosVendaLinies.RemovePressupostosVendaLiniesRow(fila);
            }
            _asist.Dispose();
            // Runs on both outcomes so the selection-dependent buttons reflect the grid after the
            // add or the removal.
            DocumentTancat();
            Application.Current.MainWindow.IsEnabled = true;
            // The main window and busy indicator are restored whatever the dialog result was.
            busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Adds a Pressupost line through MaterialDocument instead of the Assistent, with the same
        /// keep-or-remove flow.
        /// </summary>
        private void AfegirMaterialPressupost()
        {
            // w only holds the main window for the Owner assignment.
            Window w = null;
            int? idTarifa = null;
            long? idClient = null;
            if (searchingControlTarifa.SelectedItem != null) idTarifa = (int)searchingControlTarifa.SelectedItem;
            if (searchingControlClients.SelectedItem != null) idClient = (long)searchingControlClients.SelectedItem;

            DSDocuments.PressupostosVendaLiniesRow fila = _gestorPressupost.DataSet.PressupostosVendaLinies.NewPressupostosVendaLiniesRow();
            fila.Id_PressupostVenda = _gestorPressupost.FilaPressupost.Id_PressupostVenda;
            fila.Posicio = (short)(_gestorPressupost.DataSet.PressupostosVendaLinies.Count + 1);
            // Unlike the model path, height and width start at 0 and quantity at 1 before the
            // material dialog opens.
            fila.Alt = 0;
            fila.Ample = 0;
            fila.Quantitat = 1;
            fila.DescompteLinia = 0;
            _gestorPressupost.DataSet.PressupostosVendaLinies.AddPressupostosVendaLiniesRow(fila);
            // MaterialDocument is given the row object directly, along with the tariff, the client
            // and two boolean flags.
            _mat = new MaterialDocument(fila, Document.TipusDocument.PressupostVenda, idTarifa, idClient, true, false);
            Application.Current.MainWindow.IsEnabled = false;
            w = Application.Current.MainWindow;
            _mat.Owner = w;
            _mat.ShowInTaskbar = false;
            _mat.ShowDialog();
            if (_mat.GoodClosed)
            {
                ModificarEstat();
                DibuixosPressupost();
                RefreshLiniesPressupost();
                RefreshTotalPressupost(true);
            }
            else
            {
                if (fila != null) _gestorPressupost.DataSet.PressupostosVendaLinies.RemovePressupostosVendaLiniesRow(fila);
            }
            _mat.Dispose();
            DocumentTancat();
            Application.Current.MainWindow.IsEnabled = true;
            busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Albara counterpart of AfegirModelPressupost, using _gestorAlbara, the
        /// AlbaransVendaLinies table and AlbaraVenta as the document type.
        /// </summary>
        private void AfegirModelAlbara()
        {
            int? idTarifa = null;
            long? idClient = null;
            if (searchingControlTarifa.SelectedItem != null) idTarifa = (int)searchingControlTarifa.SelectedItem;
            if (searchingControlClients.SelectedItem != null) idClient = (long)searchingControlClients.SelectedItem;
            // The line is tied to the open Albara through Id_AlbaranVenda taken from FilaAlbaran.
            DSDocuments.AlbaransVendaLiniesRow fila = _gestorAlbara.DataSet.AlbaransVendaLinies.NewAlbaransVendaLiniesRow();
            fila.Id_AlbaranVenda = _gestorAlbara.FilaAlbaran.Id_AlbaranVenda;
            fila.Posicio = (short)(_gestorAlbara.DataSet.AlbaransVendaLinies.Count + 1);
            fila.DescompteLinia = 0;

            _gestorAlbara.DataSet.AlbaransVendaLinies.AddAlbaransVendaLiniesRow(fila);
            _asist = new Assistent(_gestorAlbara.DataSet, Document.TipusDocument.AlbaraVenta, _gestorAlbara.FilaAlbaran.Id_AlbaranVenda, fila.Id_AlbaranVendaLinia, idTarifa, idClient);
            Application.Current.MainWindow.IsEnabled = false;
            _asist.Owner = Application.Current.MainWindow;
            _asist.ShowInTaskbar = false;
            _asist.ShowDialog();
            if (_asist.GoodClosed)
            {
                ModificarEstat();
                DibuixosAlbara();
                RefreshLiniesAlbara();
                RefreshTotalAlbara(true);
            }
            else
            {
                if (fila != null)  _gestorAlbara.DataSet.AlbaransVendaLinies.RemoveAlbaransVendaLiniesRow(fila);
            }
            _asist.Dispose();
            DocumentTancat();
            Application.Current.MainWindow.IsEnabled = true;
            busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Albara counterpart of AfegirMaterialPressupost, with the same defaults of 0 height, 0
        /// width and quantity 1.
        /// </summary>
        private void AfegirMaterialAlbara()
        {
            int? idTarifa = null;
            long? idClient = null;
            if (searchingControlTarifa.SelectedItem != null) idTarifa = (int)searchingControlTarifa.SelectedItem;
            if (searchingControlClients.SelectedItem != null) idClient = (long)searchingControlClients.SelectedItem;

            DSDocuments.AlbaransVendaLiniesRow fila = _gestorAlbara.DataSet.AlbaransVendaLinies.NewAlbaransVendaLiniesRow();
            fila.Id_AlbaranVenda = _gestorAlbara.FilaAlbaran.Id_AlbaranVenda;
            fila.Posicio = (short)(_gestorAlbara.DataSet.AlbaransVendaLinies.Count + 1);
            fila.Alt = 0;
            fila.Ample = 0;
            fila.Quantitat = 1;
            fila.DescompteLinia = 0;
            _gestorAlbara.DataSet.AlbaransVendaLinies.AddAlbaransVendaLiniesRow(fila);
            _mat = new MaterialDocument(fila, Document.TipusDocument.AlbaraVenta, idTarifa, idClient, true, false);
            Application.Current.MainWindow.IsEnabled = false;
            _mat.Owner = Application.Current.MainWindow;
            _mat.ShowInTaskbar = false;
            _mat.ShowDialog();
            // Here drawings are refreshed before ModificarEstat, the reverse of the Pressupost
            // paths.
            if (_mat.GoodClosed)
            {
                DibuixosAlbara();
                ModificarEstat();
                RefreshLiniesAlbara();
                RefreshTotalAlbara(true);
            }
            else
            {
                if (fila != null)  _gestorAlbara.DataSet.AlbaransVendaLinies.RemoveAlbaransVendaLiniesRow(fila);
            }
            _mat.Dispose();
            DocumentTancat();
            Application.Current.MainWindow.IsEnabled = true;
            busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Factura counterpart of the model path, using _gestorFactura, FacturesVendaLinies and
        /// FacturaVenda.
        /// </summary>
        private void AfegirModelFactura()
        {
            int? idTarifa = null;
            long? idClient = null;
            if (searchingControlTarifa.SelectedItem != null) idTarifa = (int)searchingControlTarifa.SelectedItem;
            if (searchingControlClients.SelectedItem != null) idClient = (long)searchingControlClients.SelectedItem;
            DSDocuments.FacturesVendaLiniesRow fila = _gestorFactura.DataSet.FacturesVendaLinies.NewFacturesVendaLiniesRow();
            fila.Id_FacturaVenda = _gestorFactura.FilaFactura.Id_FacturaVenda;
            fila.Posicio = (short)(_gestorFactura.DataSet.FacturesVendaLinies.Count + 1);
            fila.DescompteLinia = 0;

            _gestorFactura.DataSet.FacturesVendaLinies.AddFacturesVendaLiniesRow(fila);
            _asist = new Assistent(_gestorFactura.DataSet, Document.TipusDocument.FacturaVenda, _gestorFactura.FilaFactura.Id_FacturaVenda, fila.Id_FacturaVendaLinia, idTarifa, idClient);
            Application.Current.MainWindow.IsEnabled = false;
            _asist.Owner = Application.Current.MainWindow;
            _asist.ShowInTaskbar = false;
            _asist.ShowDialog();
            // As with Albara materials, a good close refreshes the drawings before calling
            // ModificarEstat.
            if (_asist.GoodClosed)
            {
                DibuixosFactura();
                ModificarEstat();
                RefreshLiniesFactura();
                RefreshTotalFactura(true);
            }
            else
            {
                if (fila != null)  _gestorFactura.DataSet.FacturesVendaLinies.RemoveFacturesVendaLiniesRow(fila);
            }
            _asist.Dispose();
            DocumentTancat();
            Application.Current.MainWindow.IsEnabled = true;
            busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Factura counterpart of the material path. The new line is linked through Id_FacturaVenda
        /// from FilaFactura.
        /// </summary>
        private void AfegirMaterialFactura()
        {
            int? idTarifa = null;
            long? idClient = null;
            if (searchingControlTarifa.SelectedItem != null) idTarifa = (int)searchingControlTarifa.SelectedItem;
            if (searchingControlClients.SelectedItem != null) idClient = (long)searchingControlClients.SelectedItem;

            DSDocuments.FacturesVendaLiniesRow fila = _gestorFactura.DataSet.FacturesVendaLinies.NewFacturesVendaLiniesRow();
            fila.Id_FacturaVenda = _gestorFactura.FilaFactura.Id_FacturaVenda;
            fila.Posicio = (short)(_gestorFactura.DataSet.FacturesVendaLinies.Count + 1);
            fila.Alt = 0;
            fila.Ample = 0;
            fila.Quantitat = 1;
            fila.DescompteLinia = 0;
            _gestorFactura.DataSet.FacturesVendaLinies.AddFacturesVendaLiniesRow(fila);
            _mat = new MaterialDocument(fila, Document.TipusDocument.FacturaVenda, idTarifa, idClient, true, false);
            Application.Current.MainWindow.IsEnabled = false;
            _mat.Owner = Application.Current.MainWindow;
            _mat.ShowInTaskbar = false;
            // DocumentTancat runs after this dialog, so the Factura controls end up locked again
            // if ChkComptabilitzat is checked or indeterminate.
            _mat.ShowDialog();
            if (_mat.GoodClosed)
            {
                DibuixosFactura();
                ModificarEstat();
                RefreshLiniesFactura();
                RefreshTotalFactura(true);
            }
            else
            {
                if (fila != null)  _gestorFactura.DataSet.FacturesVendaLinies.RemoveFacturesVendaLiniesRow(fila);
            }
            _mat.Dispose();
            DocumentTancat();
            Application.Current.MainWindow.IsEnabled = true;
            busyIndicator.IsBusy = false;
        }
        #endregion

        /// <summary>
        /// Starts the shared background worker for receipts unless it is already running. A click
        /// while it is busy is ignored.
        /// </summary>
        private void BtRebuts_Click(object sender, RoutedEventArgs e)
        {
            // RunWorkerAsync throws InvalidOperationException when the worker is already busy, so
            // this check guards against that.
            if (!_backgroundWorker.IsBusy)
            {
                // _arguments is set before the worker starts, so "Payments" is in place when the
                // background work begins.
                _arguments = "Payments";
                // The busy indicator shows the localized loading-receipts text while the worker
                // runs.
                busyIndicator.BusyContent = idiomas.cargando_recibos;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }
    }
}
