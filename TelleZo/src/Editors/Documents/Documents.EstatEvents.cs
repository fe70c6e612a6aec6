/*
 * Event handlers for a document editor that keep status checkboxes, date pickers and the invoice
 * status combo in step with the data rows held by _gestorPressupost (quotes and orders),
 * _gestorAlbara (delivery notes) and _gestorFactura (invoices). A checkbox handler enables its
 * paired picker and, once _carregat is true, either stamps today's date into the row or nulls that
 * column. A picker handler copies a newly chosen date into the row only when it replaces an
 * earlier one. Choosing an invoice status rewrites the receipt and payment rows in the invoice's
 * DataSet. Setting or clearing the accounting date runs BloquejarFactura, which locks or unlocks
 * most of the invoice controls.
 */
using Sys.CoreGestor.BLL.Clients;
using System.Data;
using System.Data.Odbc;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Sys.CoreGestor.DAL.Tarifes;
using System;
using System.Linq;
using Telerik.Windows.Controls.Docking;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.Scheduler;
using Sys.CoreGestor.DAL.Projectes;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.Common.Utility;

namespace TelleZo.Editors.Documents
{
    public partial class Documents : Grid
    {
        #region Pressupostos i comandes
        #region Events
        /// <summary>
        /// Tests for both true and false, so it handles unchecking as well as checking. The picker
        /// follows the box at any time, but the row is only changed when _carregat is true. An
        /// indeterminate (null) state disables the picker and runs neither branch.
        /// </summary>
        private void ChkEntrega_Checked(object sender, RoutedEventArgs e)
        {
            ModificarEstat();
            DataEntrega.IsEnabled = ChkEntrega.IsChecked == true;

            // The picker is set as well as the row, so the screen shows the date just stored. If
            // setting the picker raises DataEntrega_SelectionChanged, that handler writes the same
            // date again, so the row ends the same either way.
            if (_carregat && ChkEntrega.IsChecked == true)
            {
                DataEntrega.SelectedDate = DateTime.Today;
                _gestorPressupost.FilaPressupost.DataEntrega = DateTime.Today;
            }
            else if (_carregat && ChkEntrega.IsChecked == false)
            {
                // Unchecking clears the stored date. The picker keeps its last date but is
                // disabled.
                _gestorPressupost.FilaPressupost.SetDataEntregaNull();
            }
        }

        /// <summary>
        /// Same pattern as ChkEntrega_Checked, applied to the cancellation date column.
        /// </summary>
        private void ChkCancelat_Checked(object sender, RoutedEventArgs e)
        {
            ModificarEstat();
            DataCancelat.IsEnabled = ChkCancelat.IsChecked == true;

            if (_carregat && ChkCancelat.IsChecked == true)
            {
                DataCancelat.SelectedDate = DateTime.Today;
                _gestorPressupost.FilaPressupost.DataCancelacio = DateTime.Today;
            }
            else if (_carregat && ChkCancelat.IsChecked == false)
            {
                _gestorPressupost.FilaPressupost.SetDataCancelacioNull();
            }
        }

        /// <summary>
        /// A first date put into an empty picker has no removed item and is ignored here. In that
        /// case the checkbox handler has already written today's date to the row.
        /// </summary>
        private void DataEnviat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_carregat && e.RemovedItems.Count > 0 && DataEnviat.SelectedValue.HasValue)
            {
                ModificarEstat();
                // Reaching here means a previous value existed and was replaced by a date; a
                // cleared picker leaves the row as it was.
                _gestorPressupost.FilaPressupost.DataEnviament = (DateTime)DataEnviat.SelectedValue;
            }
        }

        /// <summary>
        /// Same rule as DataEnviat_SelectionChanged, applied to the acceptance date.
        /// </summary>
        private void DataAcceptat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_carregat && e.RemovedItems.Count > 0 && DataAcceptat.SelectedValue.HasValue)
            {
                ModificarEstat();
                _gestorPressupost.FilaPressupost.DataAcceptacio = (DateTime)DataAcceptat.SelectedValue;
            }
        }

        /// <summary>
        /// Shares the DataEntrega column with DataEntregaComanda_SelectionChanged, so either picker
        /// can overwrite the other's date.
        /// </summary>
        private void DataEntrega_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_carregat && e.RemovedItems.Count > 0 && DataEntrega.SelectedValue.HasValue)
            {
                ModificarEstat();
                _gestorPressupost.FilaPressupost.DataEntrega = (DateTime)DataEntrega.SelectedValue;
            }
        }

        /// <summary>
        /// Shares the DataCancelacio column with the order's cancellation picker.
        /// </summary>
        private void DataCancelat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_carregat && e.RemovedItems.Count > 0 && DataCancelat.SelectedValue.HasValue)
            {
                ModificarEstat();
                _gestorPressupost.FilaPressupost.DataCancelacio = (DateTime)DataCancelat.SelectedValue;
            }
        }

        /// <summary>
        /// Uses Click rather than Checked, so it runs only on a user click and writes the row
        /// without the _carregat guard. _tancat is updated before DocumentTancat is called.
        /// </summary>
        private void ChkCerrado_Click(object sender, RoutedEventArgs e)
        {
            // An indeterminate state counts as not closed, both for the field and for the row.
            _tancat = ChkCerrado.IsChecked == true;
            _gestorPressupost.FilaPressupost.Tancat = ChkCerrado.IsChecked == true;

            ModificarEstat();
            DocumentTancat();
        }

        /// <summary>
        /// Twin of ChkCerrado_Click for the order view. Both write the same Tancat column and the
        /// same _tancat field.
        /// </summary>
        private void ChkCerradoComanda_Click(object sender, RoutedEventArgs e)
        {
            _tancat = ChkCerradoComanda.IsChecked == true;
            _gestorPressupost.FilaPressupost.Tancat = ChkCerradoComanda.IsChecked == true;

            ModificarEstat();
            DocumentTancat();
        }

        /// <summary>
        /// Changes no row value here; it only calls ModificarEstat.
        /// </summary>
        private void ChkUrgent_Click(object sender, RoutedEventArgs e)
        {
            ModificarEstat();
        }

        /// <summary>
        /// Same check, enable and stamp pattern as ChkEntrega_Checked, for the confirmation date.
        /// </summary>
        private void ChkConfirmacio_Checked(object sender, RoutedEventArgs e)
        {
            ModificarEstat();
            DataConfirmat.IsEnabled = ChkConfirmacio.IsChecked == true;

            if (_carregat && ChkConfirmacio.IsChecked == true)
            {
                DataConfirmat.SelectedDate = DateTime.Today;
                _gestorPressupost.FilaPressupost.DataConfirmacio = DateTime.Today;
            }
            else if (_carregat && ChkConfirmacio.IsChecked == false)
            {
                _gestorPressupost.FilaPressupost.SetDataConfirmacioNull();
            }
        }

        /// <summary>
        /// Same pattern, writing the DataCompres column of the quote/order row.
        /// </summary>
        private void ChkCompra_Checked(object sender, RoutedEventArgs e)
        {
            ModificarEstat();
            DataCompra.IsEnabled = ChkCompra.IsChecked == true;

            if (_carregat && ChkCompra.IsChecked == true)
            {
                DataCompra.SelectedDate = DateTime.Today;
                _gestorPressupost.FilaPressupost.DataCompres = DateTime.Today;
            }
            else if (_carregat && ChkCompra.IsChecked == false)
            {
                _gestorPressupost.FilaPressupost.SetDataCompresNull();
            }
        }

        /// <summary>
        /// Order-view twin of ChkEntrega_Checked. It writes the same DataEntrega column of
        /// FilaPressupost.
        /// </summary>
        private void ChkEntregaComanda_Checked(object sender, RoutedEventArgs e)
        {
            ModificarEstat();
            DataEntregaComanda.IsEnabled = ChkEntregaComanda.IsChecked == true;

            if (_carregat && ChkEntregaComanda.IsChecked == true)
            {
                DataEntregaComanda.SelectedDate = DateTime.Today;
                _gestorPressupost.FilaPressupost.DataEntrega = DateTime.Today;
            }
            else if (_carregat && ChkEntregaComanda.IsChecked == false)
            {
                _gestorPressupost.FilaPressupost.SetDataEntregaNull();
            }
        }

        /// <summary>
        /// Order-view twin of ChkCancelat_Checked. It writes the same DataCancelacio column.
        /// </summary>
        private void ChkCancelatComanda_Checked(object sender, RoutedEventArgs e)
        {
            ModificarEstat();
            DataCancelatComanda.IsEnabled = ChkCancelatComanda.IsChecked == true;

            if (_carregat && ChkCancelatComanda.IsChecked == true)
            {
                DataCancelatComanda.SelectedDate = DateTime.Today;
                _gestorPressupost.FilaPressupost.DataCancelacio = DateTime.Today;
            }
            else if (_carregat && ChkCancelatComanda.IsChecked == false)
            {
                _gestorPressupost.FilaPressupost.SetDataCancelacioNull();
            }
        }

        /// <summary>
        /// Writes only when a previous date was replaced by a new one and the form is loaded.
        /// </summary>
        private void DataConfirmat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_carregat && e.RemovedItems.Count > 0 && DataConfirmat.SelectedValue.HasValue)
            {
                ModificarEstat();
                _gestorPressupost.FilaPressupost.DataConfirmacio = (DateTime)DataConfirmat.SelectedValue;
            }
        }

        /// <summary>
        /// Same guard as the other pickers, writing DataCompres.
        /// </summary>
        private void DataCompra_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_carregat && e.RemovedItems.Count > 0 && DataCompra.SelectedValue.HasValue)
            {
                ModificarEstat();
                _gestorPressupost.FilaPressupost.DataCompres = (DateTime)DataCompra.SelectedValue;
            }
        }

        /// <summary>
        /// Writes DataEntrega, which DataEntrega_SelectionChanged also writes.
        /// </summary>
        private void DataEntregaComanda_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_carregat && e.RemovedItems.Count > 0 && DataEntregaComanda.SelectedValue.HasValue)
            {
                ModificarEstat();
                _gestorPressupost.FilaPressupost.DataEntrega = (DateTime)DataEntregaComanda.SelectedValue;
            }
        }

        /// <summary>
        /// Writes DataCancelacio, which DataCancelat_SelectionChanged also writes.
        /// </summary>
        private void DataCancelatComanda_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_carregat && e.RemovedItems.Count > 0 && DataCancelatComanda.SelectedValue.HasValue)
            {
                ModificarEstat();
                _gestorPressupost.FilaPressupost.DataCancelacio = (DateTime)DataCancelatComanda.SelectedValue;
            }
        }
        #endregion
        #endregion

        #region Albarans
        #region Events
        /// <summary>
        /// Delivery-note version of the checkbox pattern. It works on _gestorAlbara.FilaAlbaran
        /// instead of the quote row.
        /// </summary>
        private void ChkEntregaAlbara_Checked(object sender, RoutedEventArgs e)
        {
            ModificarEstat();
            DataEntregaAlbara.IsEnabled = ChkEntregaAlbara.IsChecked == true;

            if (_carregat && ChkEntregaAlbara.IsChecked == true)
            {
                DataEntregaAlbara.SelectedDate = DateTime.Today;
                _gestorAlbara.FilaAlbaran.DataEntrega = DateTime.Today;
            }
            else if (_carregat && ChkEntregaAlbara.IsChecked == false)
            {
                _gestorAlbara.FilaAlbaran.SetDataEntregaNull();
            }
        }

        /// <summary>
        /// Guarded like the other pickers, so only a replacement date reaches FilaAlbaran.
        /// </summary>
        private void DataEntregaAlbara_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_carregat && e.RemovedItems.Count > 0 && DataEntregaAlbara.SelectedValue.HasValue)
            {
                ModificarEstat();
                _gestorAlbara.FilaAlbaran.DataEntrega = (DateTime)DataEntregaAlbara.SelectedValue;
            }
        }
        #endregion
        #endregion

        #region Factures
        #region Events
        /// <summary>
        /// Invoice version of the pattern, writing the DataFacturat column of FilaFactura.
        /// </summary>
        private void ChkFacturat_Checked(object sender, RoutedEventArgs e)
        {
            ModificarEstat();
            DataFacturat.IsEnabled = ChkFacturat.IsChecked == true;

            if (_carregat && ChkFacturat.IsChecked == true)
            {
                DataFacturat.SelectedDate = DateTime.Today;
                _gestorFactura.FilaFactura.DataFacturat = DateTime.Today;
            }
            else if (_carregat && ChkFacturat.IsChecked == false)
            {
                _gestorFactura.FilaFactura.SetDataFacturatNull();
            }
        }

        /// <summary>
        /// The accounting date lives on FilaDocument, not FilaFactura. BloquejarFactura runs after
        /// the column is set or nulled because it decides what to lock by reading that column.
        /// ModificarEstat is called last here, unlike most handlers.
        /// </summary>
        private void ChkComptabilitzat_Checked(object sender, RoutedEventArgs e)
        {
            DataComptabilitzat.IsEnabled = ChkComptabilitzat.IsChecked == true;

            if (_carregat && ChkComptabilitzat.IsChecked == true)
            {
                DataComptabilitzat.SelectedDate = DateTime.Today;
                _gestorFactura.FilaDocument.DataComptabilizat = DateTime.Today;
            }
            else if (_carregat && ChkComptabilitzat.IsChecked == false)
            {
                _gestorFactura.FilaDocument.SetDataComptabilizatNull();
            }

            // Also runs when _carregat is false, so the lock state always matches whatever
            // accounting date the row currently holds.
            BloquejarFactura();
            ModificarEstat();
        }

        private void DataFacturat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_carregat && e.RemovedItems.Count > 0 && DataFacturat.SelectedValue.HasValue)
            {
                ModificarEstat();
                _gestorFactura.FilaFactura.DataFacturat = (DateTime)DataFacturat.SelectedValue;
            }
        }

        /// <summary>
        /// The date is written before BloquejarFactura runs so that the lock reads the new value.
        /// </summary>
        private void DataComptabilitzat_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_carregat && e.RemovedItems.Count > 0 && DataComptabilitzat.SelectedValue.HasValue)
            {
                _gestorFactura.FilaDocument.DataComptabilizat = (DateTime)DataComptabilitzat.SelectedValue;
                BloquejarFactura();
                ModificarEstat();
            }
        }

        /// <summary>
        /// ModificarEstat runs on any user change, even when the new selection is null. In that
        /// case no rows are changed.
        /// </summary>
        private void CmbEstatFactura_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_carregat && e.RemovedItems.Count > 0)
            {
                ModificarEstat();

                if (CmbEstatFactura.SelectedValue != null)
                {
                    // SelectedValue is cast straight to int, so the combo's values must be the
                    // integer status codes.
                    _gestorFactura.FilaFactura.EstatFactura = (int)CmbEstatFactura.SelectedValue;

                    // Status Cap: each live receipt is set back to state 0, its paid date is
                    // cleared, and all its payment rows are deleted.
                    if (_gestorFactura.FilaFactura.EstatFactura == (int)Constant.EnumAccions.EstatFactura.Cap)
                    {
                        // The rows are copied into an array first, so deleting rows inside the
                        // loop does not change the sequence being iterated.
                        var rebuts = _gestorFactura.DataSet.Rebuts.Cast<DSDocuments.RebutsRow>().Where(rebut => rebut.RowState != DataRowState.Deleted).ToArray();

                        foreach (var rowRebut in rebuts)
                        {
                            _gestorFactura.DataSet.Rebuts.First(t => t.RowState != DataRowState.Deleted && t.Id_Rebut == rowRebut.Id_Rebut).EstatRebut = 0;
                            _gestorFactura.DataSet.Rebuts.First(t => t.RowState != DataRowState.Deleted && t.Id_Rebut == rowRebut.Id_Rebut).SetDataPagatNull();

                            var pagaments = _gestorFactura.DataSet.RebutsPagaments.Cast<DSDocuments.RebutsPagamentsRow>().Where(pagament => pagament.RowState != DataRowState.Deleted && pagament.Id_Rebut == rowRebut.Id_Rebut).ToArray();

                            foreach (var rowPagament in pagaments)
                            {
                                // Delete marks the row as Deleted (or removes it if it was newly
                                // added). Later lookups skip it through the RowState filter.
                                _gestorFactura.DataSet.RebutsPagaments.First(t => t.RowState != DataRowState.Deleted && t.Id_RebutPagament == rowPagament.Id_RebutPagament).Delete();
                            }
                        }
                    }
                    else if (_gestorFactura.FilaFactura.EstatFactura == (int)Constant.EnumAccions.EstatFactura.Pagada)
                    {
                        var rebuts = _gestorFactura.DataSet.Rebuts.Cast<DSDocuments.RebutsRow>().Where(rebut => rebut.RowState != DataRowState.Deleted).ToArray();

                        foreach (var rowRebut in rebuts)
                        {
                            _gestorFactura.DataSet.Rebuts.First(t => t.RowState != DataRowState.Deleted && t.Id_Rebut == rowRebut.Id_Rebut).EstatRebut = 2;
                            _gestorFactura.DataSet.Rebuts.First(t => t.RowState != DataRowState.Deleted && t.Id_Rebut == rowRebut.Id_Rebut).DataPagat = DateTime.Today;

                            // Adds up the imports of the receipt's existing, non-deleted payments
                            // before the new payment is created.
                            var pagament = _gestorFactura.DataSet.RebutsPagaments.Cast<DSDocuments.RebutsPagamentsRow>().Where(rowPagament => rowPagament.RowState != DataRowState.Deleted && rowPagament.Id_Rebut == rowRebut.Id_Rebut).Sum(pagament => pagament.Import);

                            // NewRebutsPagamentsRow only creates a detached row. It joins the
                            // table only through AddRebutsPagamentsRow below.
                            var fila = _gestorFactura.DataSet.RebutsPagaments.NewRebutsPagamentsRow();
                            fila.Id_Rebut = rowRebut.Id_Rebut;
                            fila.DataPagament = DateTime.Today;
                            // The new payment covers the receipt's own amount minus what is already
                            // paid. For example, a receipt of 100 with 30 paid adds a payment of 70.
                            fila.Import = rowRebut.Import - pagament;

                            // A receipt already fully paid, for example 100 with 100 paid, gives
                            // 0, and one overpaid to 120 gives -20. In both cases no payment row
                            // is added.
                            if (fila.Import > 0)
                                _gestorFactura.DataSet.RebutsPagaments.AddRebutsPagamentsRow(fila);
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        #region Mètodes privats
        /// <summary>
        /// The lock is driven only by whether FilaDocument has an accounting date. With a date,
        /// most header, client, tariff, line, invoice and discount controls are disabled, and line
        /// double-click editing is detached. Without one, the else branch enables its listed
        /// controls unconditionally, whatever their previous state.
        /// </summary>
        private void BloquejarFactura()
        {
            if (!_gestorFactura.FilaDocument.IsDataComptabilizatNull())
            {
                // These four buttons are set only in this branch.
                BtAfegir.IsEnabled = false;
                BtEliminar.IsEnabled = false;
                BtDocument.IsEnabled = false;
                BtGenerar.IsEnabled = false;

                TxtDomicili.IsEnabled = false;
                TxtCP.IsEnabled = false;
                TxtPoblacio.IsEnabled = false;
                TxtProvincia.IsEnabled = false;

                TxtTelefon.IsEnabled = false;
                TxtMobil.IsEnabled = false;
                TxtMail.IsEnabled = false;
                TxtDataDocument.IsEnabled = false;

                searchingControlProjectes.IsEnabled = false;
                searchingControlClients.IsEnabled = false;
                BtAfegirClient.IsEnabled = false;
                BtModificarClient.IsEnabled = false;

                searchingControlTarifa.IsEnabled = false;
                searchingControlPagament.IsEnabled = false;
                searchingControlIva.IsEnabled = false;
                TxtRetencio.IsEnabled = false;
                BtRebuts.IsEnabled = false;

                BtAfegirMaterial.IsEnabled = false;
                BtAfegirMat.IsEnabled = false;
                BtCopiarMaterial.IsEnabled = false;
                BtAplicarDescuento.IsEnabled = false;
                BtEliminarMaterial.IsEnabled = false;
                BtRecalcular.IsEnabled = false;

                TxtDescripcion.IsEnabled = false;
                BtModificar.IsEnabled = false;
                TxtImportBase.IsEnabled = false;

                searchingControlIdiomaFactura.IsEnabled = false;
                searchingControlPublicitatFactura.IsEnabled = false;
                TxtReferenciaFactura.IsEnabled = false;
                searchingControlComercial1Factura.IsEnabled = false;
                searchingControlComercial2Factura.IsEnabled = false;

                // The invoice date and status controls are locked too, so a posted invoice cannot
                // change its invoiced date or payment status from here.
                ChkFacturat.IsEnabled = false;
                DataFacturat.IsEnabled = false;
                CmbEstatFactura.IsEnabled = false;

                TxtObservacions.IsEnabled = false;
                TxtText.IsEnabled = false;

                TxtDescompte1.IsEnabled = false;
                TxtDescompte2.IsEnabled = false;
                TxtDescompte3.IsEnabled = false;
                TxtDescompteA.IsEnabled = false;

                // Removing a handler that is not attached does nothing, so calling this repeatedly
                // is harmless.
                RadGridLinies.MouseDoubleClick -= RadGridLinies_MouseDoubleClick;
            }
            else
            {
                TxtDomicili.IsEnabled = true;
                TxtCP.IsEnabled = true;
                TxtPoblacio.IsEnabled = true;
                TxtProvincia.IsEnabled = true;

                TxtTelefon.IsEnabled = true;
                TxtMobil.IsEnabled = true;
                TxtMail.IsEnabled = true;
                TxtDataDocument.IsEnabled = true;

                searchingControlProjectes.IsEnabled = true;
                searchingControlClients.IsEnabled = true;
                BtAfegirClient.IsEnabled = true;
                BtModificarClient.IsEnabled = true;

                searchingControlTarifa.IsEnabled = true;
                searchingControlPagament.IsEnabled = true;
                searchingControlIva.IsEnabled = true;
                TxtRetencio.IsEnabled = true;
                BtRebuts.IsEnabled = true;

                BtAfegirMaterial.IsEnabled = true;
                BtAfegirMat.IsEnabled = true;
                BtCopiarMaterial.IsEnabled = true;
                BtAplicarDescuento.IsEnabled = true;
                BtEliminarMaterial.IsEnabled = true;
                BtRecalcular.IsEnabled = true;

                TxtDescripcion.IsEnabled = true;
                BtModificar.IsEnabled = true;
                TxtImportBase.IsEnabled = true;

                searchingControlIdiomaFactura.IsEnabled = true;
                searchingControlPublicitatFactura.IsEnabled = true;
                TxtReferenciaFactura.IsEnabled = true;
                searchingControlComercial1Factura.IsEnabled = true;
                searchingControlComercial2Factura.IsEnabled = true;

                // These controls are enabled here regardless of ChkFacturat's checked state.
                ChkFacturat.IsEnabled = true;
                DataFacturat.IsEnabled = true;
                CmbEstatFactura.IsEnabled = true;

                TxtObservacions.IsEnabled = true;
                TxtText.IsEnabled = true;

                TxtDescompte1.IsEnabled = true;
                TxtDescompte2.IsEnabled = true;
                TxtDescompte3.IsEnabled = true;
                TxtDescompteA.IsEnabled = true;

                // The double-click handler is attached again so that lines can be edited once the
                // accounting date is cleared; it is taken off first so that it is never attached twice.
                RadGridLinies.MouseDoubleClick -= RadGridLinies_MouseDoubleClick;
                RadGridLinies.MouseDoubleClick += RadGridLinies_MouseDoubleClick;
            }
        }

        /// <summary>
        /// Returns true only when a client, a payment method and a VAT type are all selected.
        /// </summary>
        private bool IsValidDocument()
        {
            bool valid = true;

            // The initial true is overwritten here, so the result depends only on these three
            // selections. The && stops testing at the first missing one.
            valid = searchingControlClients.SelectedItem != null;
            valid = valid && searchingControlPagament.SelectedItem != null;
            valid = valid && searchingControlIva.SelectedItem != null;

            return valid;
        }
        #endregion
    }
}
