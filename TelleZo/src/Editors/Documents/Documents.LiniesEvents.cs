/*
 * Event handlers for a sales document editor that serves four document kinds (Pressupost, Comanda,
 * Albara, Factura), chosen at run time by TipusDocument. Comanda reuses the Pressupost line rows
 * and _gestorPressupost, while Albara and Factura each have their own manager and typed rows.
 * Longer jobs such as loading, adding or editing a line are handed to _backgroundWorker: the
 * handler sets busyIndicator, stores a job key in the shared _arguments field and starts the
 * worker. Recalculation and document generation instead run on a new STA background thread. Most
 * edits end in ValueChanged, which calls ModificarEstat and then the type-specific total and base
 * refresh methods.
 */
#region references

using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using TelleZo;
using TelleZo.Controls;

using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters;
using Sys.CoreGestor.BLL.Documents;
#endregion

namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Interaction logic for Documents.xaml
    /// </summary>
    public partial class Documents : Grid
    {
        #region EventsLinies

        /// <summary>
        /// Runs when a grid cell leaves edit mode, and acts only on the line-discount column. For
        /// each document kind it caches the current row in the matching _editingRow field, writes
        /// the new discount and recomputes the line amount. Document kinds not listed in the switch
        /// do nothing here.
        /// </summary>
        private void RadGridLinies_CellEditEnded(object sender, Telerik.Windows.Controls.GridViewCellEditEndedEventArgs e)
        {
            // Column match is by the column's Name, so renaming the column in XAML silently
            // disables this recalculation.
            if (e.Cell.Column.Name == "ColDtoLinea")
            {
                switch (TipusDocument)
                {
                    // The discount is written three times: to the grid item, to the row found by
                    // id in the manager's DataSet, and to the cached editing row. The amount is
                    // then computed from the cached row, so the discount must be assigned before
                    // the amount.
                    case (int)Document.TipusDocument.Pressupost: _editingRowPressupost = (DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.CurrentCell.ParentRow.Item;
                        // A cleared editor (null Value) leaves the line untouched. decimal.Parse
                        // uses the current culture, so text that does not parse throws.
                        if (((Telerik.Windows.Controls.RadMaskedTextBox)e.EditingElement).Value != null)
                        {
                            ((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.CurrentCell.ParentRow.Item).DescompteLinia = decimal.Parse(((Telerik.Windows.Controls.RadMaskedTextBox)e.EditingElement).Value.ToString());
                            _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).DescompteLinia = decimal.Parse(((Telerik.Windows.Controls.RadMaskedTextBox)e.EditingElement).Value.ToString());
                            _editingRowPressupost.DescompteLinia = decimal.Parse(((Telerik.Windows.Controls.RadMaskedTextBox)e.EditingElement).Value.ToString());

                            // Line amount = unit price × (1 − discount) × quantity, rounded to 2
                            // decimals, so the discount is a fraction. Example: 10.00 × (1 − 0.15)
                            // × 3 = 25.50.
                            _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).ImportLinia = Math.Round(_editingRowPressupost.ImportUnitari * (1 - _editingRowPressupost.DescompteLinia) * _editingRowPressupost.Quantitat, 2);
                            ((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.CurrentCell.ParentRow.Item).ImportLinia = Math.Round(_editingRowPressupost.ImportUnitari * (1 - _editingRowPressupost.DescompteLinia) * _editingRowPressupost.Quantitat, 2);
                            // Refreshes totals with the modified-price flag set but does not
                            // refresh the base.
                            ValueChanged(false, true);
                        }
                        break;
                    // Comanda lines are PressupostosVendaLinies rows, so this case repeats the
                    // Pressupost steps against _gestorPressupost.
                    case (int)Document.TipusDocument.Comanda: _editingRowPressupost = (DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.CurrentCell.ParentRow.Item;
                        if (((Telerik.Windows.Controls.RadMaskedTextBox)e.EditingElement).Value != null)
                        {
                            ((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.CurrentCell.ParentRow.Item).DescompteLinia = decimal.Parse(((Telerik.Windows.Controls.RadMaskedTextBox)e.EditingElement).Value.ToString());
                            _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).DescompteLinia = decimal.Parse(((Telerik.Windows.Controls.RadMaskedTextBox)e.EditingElement).Value.ToString());
                            _editingRowPressupost.DescompteLinia = decimal.Parse(((Telerik.Windows.Controls.RadMaskedTextBox)e.EditingElement).Value.ToString());

                            _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(_editingRowPressupost.Id_PressupostVendaLinia).ImportLinia = Math.Round(_editingRowPressupost.ImportUnitari * (1 - _editingRowPressupost.DescompteLinia) * _editingRowPressupost.Quantitat, 2);
                            ((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.CurrentCell.ParentRow.Item).ImportLinia = Math.Round(_editingRowPressupost.ImportUnitari * (1 - _editingRowPressupost.DescompteLinia) * _editingRowPressupost.Quantitat, 2);
                            ValueChanged(false, true);
                        }
                        break;
                    // Same steps for Albara, using AlbaransVendaLinies and _gestorAlbara, with the
                    // row looked up by Id_AlbaranVendaLinia.
                    case (int)Document.TipusDocument.Albara: _editingRowAlbara = (DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.CurrentCell.ParentRow.Item;
                        if (((Telerik.Windows.Controls.RadMaskedTextBox)e.EditingElement).Value != null)
                        {
                            ((DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.CurrentCell.ParentRow.Item).DescompteLinia = decimal.Parse(((Telerik.Windows.Controls.RadMaskedTextBox)e.EditingElement).Value.ToString());
                            _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).DescompteLinia = decimal.Parse(((Telerik.Windows.Controls.RadMaskedTextBox)e.EditingElement).Value.ToString());
                            _editingRowAlbara.DescompteLinia = decimal.Parse(((Telerik.Windows.Controls.RadMaskedTextBox)e.EditingElement).Value.ToString());

                            _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(_editingRowAlbara.Id_AlbaranVendaLinia).ImportLinia = Math.Round(_editingRowAlbara.ImportUnitari * (1 - _editingRowAlbara.DescompteLinia) * _editingRowAlbara.Quantitat, 2);
                            ((DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.CurrentCell.ParentRow.Item).ImportLinia = Math.Round(_editingRowAlbara.ImportUnitari * (1 - _editingRowAlbara.DescompteLinia) * _editingRowAlbara.Quantitat, 2);
                            ValueChanged(false, true);
                        }
                        break;
                    // Same steps for Factura, using FacturesVendaLinies and _gestorFactura, with
                    // the row looked up by Id_FacturaVendaLinia.
                    case (int)Document.TipusDocument.Factura: _editingRowFactura = (DSDocuments.FacturesVendaLiniesRow)RadGridLinies.CurrentCell.ParentRow.Item;
                        if (((Telerik.Windows.Controls.RadMaskedTextBox)e.EditingElement).Value != null)
                        {
                            ((DSDocuments.FacturesVendaLiniesRow)RadGridLinies.CurrentCell.ParentRow.Item).DescompteLinia = decimal.Parse(((Telerik.Windows.Controls.RadMaskedTextBox)e.EditingElement).Value.ToString());
                            _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).DescompteLinia = decimal.Parse(((Telerik.Windows.Controls.RadMaskedTextBox)e.EditingElement).Value.ToString());
                            _editingRowFactura.DescompteLinia = decimal.Parse(((Telerik.Windows.Controls.RadMaskedTextBox)e.EditingElement).Value.ToString());

                            _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportLinia = Math.Round(_editingRowFactura.ImportUnitari * (1 - _editingRowFactura.DescompteLinia) * _editingRowFactura.Quantitat, 2);
                            ((DSDocuments.FacturesVendaLiniesRow)RadGridLinies.CurrentCell.ParentRow.Item).ImportLinia = Math.Round(_editingRowFactura.ImportUnitari * (1 - _editingRowFactura.DescompteLinia) * _editingRowFactura.Quantitat, 2);
                            ValueChanged(false, true);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Commits any pending edit and then rebinds, so the grid redraws amounts recomputed in
        /// CellEditEnded from the underlying rows.
        /// </summary>
        private void RadGridLinies_RowEditEnded(object sender, Telerik.Windows.Controls.GridViewRowEditEndedEventArgs e)
        {
            RadGridLinies.CommitEdit();
            RadGridLinies.Rebind();
        }

        /// <summary>
        /// Opens the selected line for editing by queuing a background job. The job key depends on
        /// the document kind and on whether the line has an article id: lines with Id_Article get
        /// an "EditingModel…" key, and lines without one get an "EditingMaterial…" key.
        /// BtModificar_Click also calls this handler, with a null event argument, which is never
        /// read.
        /// </summary>
        private void RadGridLinies_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            //Mostraríem el detall de la línia
            switch (TipusDocument)
            {
                // Does nothing when no line is selected.
                case (int)Document.TipusDocument.Pressupost: if (!Functions.IsEmptyOrNull(RadGridLinies.SelectedItem))
                    {
                        _editingRowPressupost = (DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.SelectedItem;

                        // A non-null Id_Article selects the model editor; otherwise the line is
                        // treated as free material.
                        if (!_editingRowPressupost.IsId_ArticleNull())
                        {
                            // If the worker is already running, the request is dropped without
                            // notice and nothing is queued.
                            if (!_backgroundWorker.IsBusy)
                            {
                                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_linea;
                                busyIndicator.IsBusy = true;
                                // _arguments is the only thing that tells the worker which job to
                                // run, so it must be set before RunWorkerAsync.
                                _arguments = "EditingModelPressupost";
                                _backgroundWorker.RunWorkerAsync();
                            }
                        }
                        else
                        {
                            if (!_backgroundWorker.IsBusy)
                            {
                                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_linea;
                                busyIndicator.IsBusy = true;
                                _arguments = "EditingMaterialPressupost";
                                _backgroundWorker.RunWorkerAsync();
                            }
                        }
                    }
                    break;
                // Comanda uses the same Pressupost row type and the same Pressupost job keys.
                case (int)Document.TipusDocument.Comanda: if (!Functions.IsEmptyOrNull(RadGridLinies.SelectedItem))
                    {
                        _editingRowPressupost = (DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.SelectedItem;

                        if (!_editingRowPressupost.IsId_ArticleNull())
                        {
                            if (!_backgroundWorker.IsBusy)
                            {
                                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_linea;
                                busyIndicator.IsBusy = true;
                                _arguments = "EditingModelPressupost";
                                _backgroundWorker.RunWorkerAsync();
                            }
                        }
                        else
                        {
                            if (!_backgroundWorker.IsBusy)
                            {
                                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_linea;
                                busyIndicator.IsBusy = true;
                                _arguments = "EditingMaterialPressupost";
                                _backgroundWorker.RunWorkerAsync();
                            }
                        }
                    }
                    break;
                // Albara lines use the Albara-specific job keys and cache the row in
                // _editingRowAlbara.
                case (int)Document.TipusDocument.Albara: if (!Functions.IsEmptyOrNull(RadGridLinies.SelectedItem))
                    {
                        _editingRowAlbara = (DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.SelectedItem;

                        if (!_editingRowAlbara.IsId_ArticleNull())
                        {
                            if (!_backgroundWorker.IsBusy)
                            {
                                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_linea;
                                busyIndicator.IsBusy = true;
                                _arguments = "EditingModelAlbara";
                                _backgroundWorker.RunWorkerAsync();
                            }
                        }
                        else
                        {
                            if (!_backgroundWorker.IsBusy)
                            {
                                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_linea;
                                busyIndicator.IsBusy = true;
                                _arguments = "EditingMaterialAlbara";
                                _backgroundWorker.RunWorkerAsync();
                            }
                        }
                    }
                    break;
                // Factura lines use the Factura-specific job keys and cache the row in
                // _editingRowFactura.
                case (int)Document.TipusDocument.Factura: if (!Functions.IsEmptyOrNull(RadGridLinies.SelectedItem))
                    {
                        _editingRowFactura = (DSDocuments.FacturesVendaLiniesRow)RadGridLinies.SelectedItem;

                        if (!_editingRowFactura.IsId_ArticleNull())
                        {
                            if (!_backgroundWorker.IsBusy)
                            {
                                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_linea;
                                busyIndicator.IsBusy = true;
                                _arguments = "EditingModelFactura";
                                _backgroundWorker.RunWorkerAsync();
                            }
                        }
                        else
                        {
                            if (!_backgroundWorker.IsBusy)
                            {
                                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_linea;
                                busyIndicator.IsBusy = true;
                                _arguments = "EditingMaterialFactura";
                                _backgroundWorker.RunWorkerAsync();
                            }
                        }
                    }
                    break;
            }
            // Runs after the job has been queued, not after it finishes. With no selection the
            // copy, delete and discount buttons are disabled; otherwise DocumentTancat decides.
            if (RadGridLinies.SelectedItem == null)
            {
                BtCopiarMaterial.IsEnabled = false;
                BtEliminarMaterial.IsEnabled = false;
                BtAplicarDescuento.IsEnabled = false;
            }
            else
            {
                DocumentTancat();
            }
        }
        #endregion

        /// <summary>
        /// A VAT lookup change refreshes totals without the base or modified-price flags.
        /// </summary>
        private void searchingControlIva_ValueChanged(SearchingControl sender, EventArgs e)
        {
            ValueChanged(false, false);
        }

        /// <summary>
        /// A payment-method change refreshes totals and, for Factura and Factura_d_abonament only,
        /// rebuilds the receipts.
        /// </summary>
        private void searchingControlPagament_ValueChanged(SearchingControl sender, EventArgs e)
        {
            ValueChanged(false, false);
            if (_tipusDocument == (int)Document.TipusDocument.Factura || _tipusDocument == (int)Document.TipusDocument.Factura_d_abonament)
            {
                // The main window stays disabled while receipts are removed and regenerated.
                Application.Current.MainWindow.IsEnabled = false;
                // Receipts are removed first, and the removed list is passed to GenerarRebuts, so
                // these two calls must stay in this order.
                List<DSDocuments.RebutsPagamentsRow> rebutsOLD = EliminarRebuts();
                GenerarRebuts(rebutsOLD);
                Application.Current.MainWindow.IsEnabled = true;
            }
        }

        /// <summary>
        /// Ignored while _carregat is false.
        /// </summary>
        private void TxtImportBase_ValueChanged(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            if (_carregat) ValueChanged(false, false);
        }

        private void BtModificar_Click(object sender, RoutedEventArgs e)
        {
            // Reuses the double-click path for the currently selected line.
            RadGridLinies_MouseDoubleClick(RadGridLinies, null);
        }

        /// <summary>
        /// Reloads client data for the client id already stored in the current document row and
        /// fills the client fields from it. The Client instance is disposed when the using block
        /// ends.
        /// </summary>
        private void searchingControlClients_ValueChanged(SearchingControl sender, EventArgs e)
        {
            using (Client client = new Client())
            {
                switch (TipusDocument)
                {
                    // The id comes from FilaPressupost, not from the control, so the row must
                    // already hold the selection.
                    case (int)Document.TipusDocument.Pressupost: client.fillClientSenseImatge(_gestorPressupost.FilaPressupost.Id_Client);
                        EmplenarClientPressupost(client, false);
                        // The base refresh is skipped while modifClient is true.
                        // BtModificarClient_Click sets that flag around its own call to this
                        // handler.
                        if (!modifClient) RefreshBasePressupost(true);
                        break;
                    case (int)Document.TipusDocument.Comanda: client.fillClientSenseImatge(_gestorPressupost.FilaPressupost.Id_Client);
                        EmplenarClientComanda(client, false);
                        if (!modifClient) RefreshBasePressupost(true);
                        break;
                    case (int)Document.TipusDocument.Albara: client.fillClientSenseImatge(_gestorAlbara.FilaAlbaran.Id_Client);
                        EmplenarClientAlbara(client, false);
                        if (!modifClient) RefreshBaseAlbara(true);
                        break;
                    case (int)Document.TipusDocument.Factura: client.fillClientSenseImatge(_gestorFactura.FilaFactura.Id_Client);
                        EmplenarClientFactura(client, false);
                        if (!modifClient) RefreshBaseFactura(true);
                        break;
                }
            }
        }

        /// <summary>
        /// Marks a tariff change in progress, shows the busy indicator with the document number and
        /// runs Recalculate on a separate thread.
        /// </summary>
        private void searchingControlTarifa_ValueChanged(SearchingControl sender, EventArgs e)
        {
            _changinTariff = true;
            busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.recalculando_documento + " " + _numeroDocument + "...";
            busyIndicator.IsBusy = true;
            _arguments = "Calculating";
            Thread PreLoadProcess = new Thread(Recalculate);
            // WPF requires STA for threads that create UI objects. IsBackground lets the process
            // exit without waiting for this thread.
            PreLoadProcess.SetApartmentState(ApartmentState.STA);
            PreLoadProcess.IsBackground = true;
            PreLoadProcess.Start();
        }

        /// <summary>
        /// Queues an add-line job for the current document kind. Comanda shares the Pressupost key.
        /// When the worker is busy, the click has no effect.
        /// </summary>
        private void BtAfegirMat_Click(object sender, RoutedEventArgs e)
        {
            switch (TipusDocument)
            {
                case (int)Document.TipusDocument.Pressupost:
                    if (!_backgroundWorker.IsBusy)
                    {
                        busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.agregando_linea;
                        busyIndicator.IsBusy = true;
                        _arguments = "AddingMaterialPressupost";
                        _backgroundWorker.RunWorkerAsync();
                    }
                    break;
                case (int)Document.TipusDocument.Comanda:
                    if (!_backgroundWorker.IsBusy)
                    {
                        busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.agregando_linea;
                        busyIndicator.IsBusy = true;
                        _arguments = "AddingMaterialPressupost";
                        _backgroundWorker.RunWorkerAsync();
                    }
                    break;
                case (int)Document.TipusDocument.Albara:
                    if (!_backgroundWorker.IsBusy)
                    {
                        busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.agregando_linea;
                        busyIndicator.IsBusy = true;
                        _arguments = "AddingMaterialAlbara";
                        _backgroundWorker.RunWorkerAsync();
                    }
                    break;
                case (int)Document.TipusDocument.Factura:
                    if (!_backgroundWorker.IsBusy)
                    {
                        busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.agregando_linea;
                        busyIndicator.IsBusy = true;
                        _arguments = "AddingMaterialFactura";
                        _backgroundWorker.RunWorkerAsync();
                    }
                    break;
            }
            // Button state is updated right away, from the selection as it is before the add job
            // completes.
            if (RadGridLinies.SelectedItem == null)
            {
                BtCopiarMaterial.IsEnabled = false;
                BtEliminarMaterial.IsEnabled = false;
                BtAplicarDescuento.IsEnabled = false;
            }
            else
            {
                DocumentTancat();
            }
        }

        /// <summary>
        /// After loading, any key press in these text fields only calls ModificarEstat, with no
        /// recalculation.
        /// </summary>
        private void Txt_Text_KeyDown(object sender, KeyEventArgs e)
        {
            if (_carregat) ModificarEstat();
        }

        /// <summary>
        /// KeyDown fires before the key changes the text, so the recalculation is queued at
        /// Background priority and runs after the pending input is handled.
        /// </summary>
        private void Txt_KeyDown(object sender, KeyEventArgs e)
        {
            if (_carregat) Dispatcher.BeginInvoke(new Action(() => ValueChanged(false, true)), DispatcherPriority.Background);
        }

        /// <summary>
        /// Header discount changes refresh both totals and base (ValueChanged(true, true)). The
        /// same applies to the other discount fields below.
        /// </summary>
        private void TxtDescompte1_KeyUp(object sender, KeyEventArgs e)
        {
            if (_carregat) ValueChanged(true, true);
        }

        private void TxtDescompte2_KeyUp(object sender, KeyEventArgs e)
        {
            if (_carregat) ValueChanged(true, true);
        }

        private void TxtDescompte3_KeyUp(object sender, KeyEventArgs e)
        {
            if (_carregat) ValueChanged(true, true);
        }

        private void TxtDescompteA_KeyUp(object sender, KeyEventArgs e)
        {
            if (_carregat) ValueChanged(true, true);
        }

        /// <summary>
        /// Withholding changes refresh totals only, with both flags false.
        /// </summary>
        private void TxtRetencio_KeyUp(object sender, KeyEventArgs e)
        {
            if (_carregat) ValueChanged(false, false);
        }

        /// <summary>
        /// A change in any other lookup control, once loaded, only calls ModificarEstat.
        /// </summary>
        private void searchingControl_ValueChanged(SearchingControl sender, EventArgs e)
        {
            if (_carregat) ModificarEstat();
        }

        /// <summary>
        /// Copies the current line for the active document kind and refreshes totals with the
        /// modified-price flag set.
        /// </summary>
        private void BtCopiarMaterial_Click(object sender, RoutedEventArgs e)
        {
            switch (TipusDocument)
            {
                case (int)Document.TipusDocument.Pressupost:
                    CopiarLiniaPressupost();
                    RefreshTotalPressupost(true);
                    break;
                case (int)Document.TipusDocument.Comanda:
                    CopiarLiniaPressupost();
                    RefreshTotalPressupost(true);
                    break;
                case (int)Document.TipusDocument.Albara:
                    CopiarLiniaAlbara();
                    RefreshTotalAlbara(true);
                    break;
                case (int)Document.TipusDocument.Factura:
                    CopiarLiniaFactura();
                    RefreshTotalFactura(true);
                    break;
            }

            // Unlike the add and edit paths, this sets the three line buttons directly from the
            // selection instead of calling DocumentTancat.
            if (RadGridLinies.SelectedItem == null)
            {
                BtCopiarMaterial.IsEnabled = false;
                BtEliminarMaterial.IsEnabled = false;
                BtAplicarDescuento.IsEnabled = false;
            }
            else
            {
                BtCopiarMaterial.IsEnabled = true;
                BtEliminarMaterial.IsEnabled = true;
                BtAplicarDescuento.IsEnabled = true;
            }
        }

        /// <summary>
        /// Applies a discount through the type-specific method. Comanda uses the Pressupost
        /// version.
        /// </summary>
        private void BtAplicarDescuento_Click(object sender, RoutedEventArgs e)
        {
            switch (TipusDocument)
            {
                case (int)Document.TipusDocument.Pressupost:
                    AplicarDescomptePressupost();
                    break;
                case (int)Document.TipusDocument.Comanda:
                    AplicarDescomptePressupost();
                    break;
                case (int)Document.TipusDocument.Albara:
                    AplicarDescompteAlbara();
                    break;
                case (int)Document.TipusDocument.Factura:
                    AplicarDescompteFactura();
                    break;
            }
        }

        /// <summary>
        /// Opens the client dialog in create mode (id −1) as a modal child of the main window. On a
        /// good close, it binds the new client to the current document and refreshes its data.
        /// </summary>
        private void BtAfegirClient_Click(object sender, RoutedEventArgs e)
        {
            CrearClient crearClient = new CrearClient(-1);
            crearClient.Owner = Application.Current.MainWindow;
            crearClient.ShowInTaskbar = false;
            // The main window is disabled for the whole dialog and is re-enabled whether or not
            // the dialog closed well.
            Application.Current.MainWindow.IsEnabled = false;
            crearClient.ShowDialog();
            if (crearClient.GoodClosed)
            {
                ModificarEstat();
                using (Client client = new Client())
                {
                    // Reloads all clients so the new one is in the lookup's data before it is
                    // selected.
                    client.fillAllClients();
                    searchingControlClients.Owner = Application.Current.MainWindow;

                    switch (TipusDocument)
                    {
                        // The lookup is rebound to the row of the active document, and that row's
                        // Id_Client is set to the new client.
                        case (int)Document.TipusDocument.Pressupost: searchingControlClients.RowBinding = _gestorPressupost.FilaPressupost;
                            _gestorPressupost.FilaPressupost.Id_Client = crearClient.Id_Client;
                            break;
                        case (int)Document.TipusDocument.Comanda: searchingControlClients.RowBinding = _gestorPressupost.FilaPressupost;
                            _gestorPressupost.FilaPressupost.Id_Client = crearClient.Id_Client;
                            break;
                        case (int)Document.TipusDocument.Albara: searchingControlClients.RowBinding = _gestorAlbara.FilaAlbaran;
                            _gestorAlbara.FilaAlbaran.Id_Client = crearClient.Id_Client;
                            break;
                        case (int)Document.TipusDocument.Factura: searchingControlClients.RowBinding = _gestorFactura.FilaFactura;
                            _gestorFactura.FilaFactura.Id_Client = crearClient.Id_Client;
                            break;
                    }

                    // Order matters: set the data, rebind, then select. Selecting before the
                    // rebind could target a list that does not yet hold the new id.
                    searchingControlClients.BrowseDataSet = client.DataSet;
                    searchingControlClients.ReBinding();
                    searchingControlClients.SelectedItem = crearClient.Id_Client;
                    // Calls the value-changed handler directly to fill the client fields and
                    // refresh the base.
                    searchingControlClients_ValueChanged(searchingControlClients, e);
                }
            }
            Application.Current.MainWindow.IsEnabled = true;
            // The dialog is disposed on both paths.
            crearClient.Dispose();
        }

        /// <summary>
        /// Edits the selected client and then reloads it into the document. Nothing happens when no
        /// client is selected.
        /// </summary>
        private void BtModificarClient_Click(object sender, RoutedEventArgs e)
        {
            if (searchingControlClients.SelectedItem != null)
            {
                // SelectedItem is unboxed as long, so the lookup must hold a long id here.
                CrearClient crearClient = new CrearClient((long)searchingControlClients.SelectedItem);
                crearClient.Owner = Application.Current.MainWindow;
                crearClient.ShowInTaskbar = false;
                Application.Current.MainWindow.IsEnabled = false;
                crearClient.ShowDialog();
                if (crearClient.GoodClosed)
                {
                    // modifClient makes searchingControlClients_ValueChanged skip the base
                    // refresh. It is reset after the call so later selections refresh normally.
                    modifClient = true;
                    ModificarEstat();
                    using (Client client = new Client())
                    {
                        client.fillAllClients();

                        // Same rebinding as in BtAfegirClient_Click, except that Owner is set
                        // inside each case.
                        switch (TipusDocument)
                        {
                            case (int)Document.TipusDocument.Pressupost: searchingControlClients.Owner = Application.Current.MainWindow;
                                searchingControlClients.RowBinding = _gestorPressupost.FilaPressupost;
                                _gestorPressupost.FilaPressupost.Id_Client = crearClient.Id_Client;
                                break;
                            case (int)Document.TipusDocument.Comanda: searchingControlClients.Owner = Application.Current.MainWindow;
                                searchingControlClients.RowBinding = _gestorPressupost.FilaPressupost;
                                _gestorPressupost.FilaPressupost.Id_Client = crearClient.Id_Client;
                                break;
                            case (int)Document.TipusDocument.Albara: searchingControlClients.Owner = Application.Current.MainWindow;
                                searchingControlClients.RowBinding = _gestorAlbara.FilaAlbaran;
                                _gestorAlbara.FilaAlbaran.Id_Client = crearClient.Id_Client;
                                break;
                            case (int)Document.TipusDocument.Factura: searchingControlClients.Owner = Application.Current.MainWindow;
                                searchingControlClients.RowBinding = _gestorFactura.FilaFactura;
                                _gestorFactura.FilaFactura.Id_Client = crearClient.Id_Client;
                                break;
                        }

                        searchingControlClients.BrowseDataSet = client.DataSet;
                        searchingControlClients.ReBinding();
                        searchingControlClients.SelectedItem = crearClient.Id_Client;
                        searchingControlClients_ValueChanged(searchingControlClients, e);
                    }
                    modifClient = false;
                }
                Application.Current.MainWindow.IsEnabled = true;
                crearClient.Dispose();
            }
        }

        #region Métodos

        /// <summary>
        /// Central recalculation: ModificarEstat, then the type's total refresh, then optionally
        /// its base refresh. Example: ValueChanged(true, true) on an Albara runs
        /// RefreshTotalAlbara(true) and then RefreshBaseAlbara(true). Document kinds outside the
        /// switch only get ModificarEstat.
        /// </summary>
        private void ValueChanged(bool refrescaBase, bool refrescaPreuModificat)
        {
            ModificarEstat();
            switch (TipusDocument)
            {
                case (int)Document.TipusDocument.Pressupost: RefreshTotalPressupost(refrescaPreuModificat);
                    if (refrescaBase) RefreshBasePressupost(refrescaPreuModificat);
                    break;
                case (int)Document.TipusDocument.Comanda: RefreshTotalPressupost(refrescaPreuModificat);
                    if (refrescaBase) RefreshBasePressupost(refrescaPreuModificat);
                    break;
                case (int)Document.TipusDocument.Albara: RefreshTotalAlbara(refrescaPreuModificat);
                    if (refrescaBase) RefreshBaseAlbara(refrescaPreuModificat);
                    break;
                case (int)Document.TipusDocument.Factura: RefreshTotalFactura(refrescaPreuModificat);
                    if (refrescaBase) RefreshBaseFactura(refrescaPreuModificat);
                    break;
            }
        }

        /// <summary>
        /// The send-date picker is enabled only while the box is checked. An indeterminate (null)
        /// state also disables it.
        /// </summary>
        private void ChkEnviat_Checked(object sender, RoutedEventArgs e)
        {
            ModificarEstat();
            DataEnviat.IsEnabled = (ChkEnviat.IsChecked == true) ? true : false;

            // The row is changed only after loading. Checking sets today's date on both the picker
            // and FilaPressupost, while unchecking sets the row's DataEnviament to null and leaves
            // the picker's date as it is. The row is always the one in _gestorPressupost.
            if ((_carregat) && (ChkEnviat.IsChecked == true))
            {
                DataEnviat.SelectedDate = DateTime.Today;
                _gestorPressupost.FilaPressupost.DataEnviament = DateTime.Today;
            }
            else if ((_carregat) && (ChkEnviat.IsChecked == false))
            {
                _gestorPressupost.FilaPressupost.SetDataEnviamentNull();
            }
        }

        /// <summary>
        /// Checking runs GenerateDocument and unchecking runs DeGenerateDocument, each on its own
        /// STA background thread with the same busy message and "Generating" key. An indeterminate
        /// (null) state starts nothing.
        /// </summary>
        private void ChkAcceptat_Checked(object sender, RoutedEventArgs e)
        {
            if (ChkAcceptat.IsChecked == true)
            {
                _arguments = "Generating";
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.generando_documento;
                busyIndicator.IsBusy = true;
                Thread PreLoadProcess = new Thread(GenerateDocument);
                PreLoadProcess.SetApartmentState(ApartmentState.STA);
                PreLoadProcess.IsBackground = true;
                PreLoadProcess.Start();
            }
            else if (ChkAcceptat.IsChecked == false)
            {
                _arguments = "Generating";
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.generando_documento;
                busyIndicator.IsBusy = true;
                Thread PreLoadProcess = new Thread(DeGenerateDocument);
                PreLoadProcess.SetApartmentState(ApartmentState.STA);
                PreLoadProcess.IsBackground = true;
                PreLoadProcess.Start();
            }
        }
        #endregion
    }
}
