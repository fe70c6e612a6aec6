/*
 * Releases the document editor's resources and detaches its UI event wiring. It also moves the
 * selected document line up or down in the lines grid. Dispose follows the usual pattern: the
 * public method calls the protected overload with true and suppresses finalization. The overload
 * does the cleanup once, guarded by the disposed flag: it disposes the managers, worker and
 * helpers, clears bindings and unsubscribes handlers. The two order handlers swap the Posicio
 * values of the selected line and its neighbour in the dataset table of the manager that matches
 * _tipusDocument. They then refresh the lines, reselect by index and call ModificarEstat.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using TelleZo.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreControls;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.DAL.Documents;
using Window = System.Windows.Window;

namespace TelleZo.Editors.Documents
{
    public partial class Documents : Grid
    {
        #region Dispose
        
        /// <summary>
        /// Public entry point; calling it more than once is harmless because the overload checks
        /// the disposed flag before doing any work.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Tells the runtime that cleanup has already run, so any finalizer need not run for
            // this instance.
            GC.SuppressFinalize(this);     
        }
 
        /// <summary>
        /// A disposing value of true means the call came from Dispose; with false only the disposed
        /// flag is set. Derived classes that override this should call the base version so this
        /// cleanup still happens.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // On a second call this guard skips all the cleanup below, so nothing is disposed or
            // unsubscribed twice.
            if (!disposed)
            {
                if (disposing)
                {
                    // Each owned object is disposed only if it was assigned; the null checks skip
                    // helpers that were never created.
                    if (_backgroundWorker != null)
                        _backgroundWorker.Dispose();
                    if (_gestorAlbara != null)
                        _gestorAlbara.Dispose();
                    if (_gestorAux != null)
                        _gestorAux.Dispose();
                    if (_gestorFactura != null)
                        _gestorFactura.Dispose();
                    if (_gestorPressupost != null)
                        _gestorPressupost.Dispose();
                    if (_asist != null)
                        _asist.Dispose();
                    if (_report != null)
                        _report.Dispose();
                    // The editing rows are not disposed; clearing these fields only drops this
                    // control's references to them.
                    if (_editingRowPressupost != null)
                        _editingRowPressupost = null;
                    if (_editingRowAlbara != null)
                        _editingRowAlbara = null;
                    if (_editingRowFactura != null)
                        _editingRowFactura = null;
                    if (_mat != null)
                        _mat.Dispose();
                    if (_frmDocument != null)
                        _frmDocument.Dispose();

					// Removes every child element from the Imatge panel so the control stops
					// holding them.
					this.Imatge.Children.Clear();
                    // Limpia la información de enlace de datos
					BindingOperations.ClearBinding(TxtBaseOriginal, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtCP, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtDescompte1, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtDescompte2, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtDescompte3, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtDescompteA, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtDescripcion, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtDomicili, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtImportBase, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtMail, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtMobil, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtObservacions, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtPoblacio, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtProvincia, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtReferencia, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtReferenciaAlbara, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtReferenciaComanda, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtReferenciaFactura, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtRetencio, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtTelefon, TextBlock.TextProperty);
					BindingOperations.ClearBinding(TxtText, TextBlock.TextProperty);
                    // The combo box's binding sits on SelectedValue rather than Text, so it is
                    // cleared with a different property than the text blocks above.
                    BindingOperations.ClearBinding(CmbEstatFactura, ComboBox.SelectedValueProperty);
                    // Removing a delegate with -= that was never attached does nothing, so this
                    // list can name every handler even if some were never wired. Most text boxes
                    // share Txt_Text_KeyDown on their KeyUp event; the discount and retention
                    // boxes have their own handlers.
                    TxtCP.KeyUp -= Txt_Text_KeyDown;
                    TxtDescompte1.KeyUp -= TxtDescompte1_KeyUp;
                    TxtDescompte2.KeyUp -= TxtDescompte2_KeyUp;
                    TxtDescompte3.KeyUp -= TxtDescompte3_KeyUp;
                    TxtDescompteA.KeyUp -= TxtDescompteA_KeyUp;
                    TxtDescripcion.KeyUp -= Txt_Text_KeyDown;
                    TxtDomicili.KeyUp -= Txt_Text_KeyDown; 
                    TxtMail.KeyUp -= Txt_Text_KeyDown;
                    TxtMobil.KeyUp -= Txt_Text_KeyDown;
                    TxtObservacions.KeyUp -= Txt_Text_KeyDown;
                    TxtPoblacio.KeyUp -= Txt_Text_KeyDown;
                    TxtProvincia.KeyUp -= Txt_Text_KeyDown;
                    TxtReferencia.KeyUp -= Txt_Text_KeyDown;
					TxtReferenciaAlbara.KeyUp -= Txt_Text_KeyDown;
					TxtReferenciaComanda.KeyUp -= Txt_Text_KeyDown;
					TxtReferenciaFactura.KeyUp -= Txt_Text_KeyDown;
                    TxtRetencio.KeyUp -= TxtRetencio_KeyUp;
                    TxtTelefon.KeyUp -= Txt_Text_KeyDown;
                    TxtText.KeyUp -= Txt_Text_KeyDown;
                    // Detaches selection and double-click handling from the lines grid that the
                    // order buttons below also work on.
                    RadGridLinies.SelectionChanged -= RadGridLinies_SelectionChanged;
                    RadGridLinies.MouseDoubleClick -= RadGridLinies_MouseDoubleClick;
                    // Several search controls for the different document types share
                    // searchingControl_ValueChanged. The clients, IVA, payment and rate controls
                    // have their own handlers.
                    searchingControlClients.ValueChanged -= searchingControlClients_ValueChanged;
                    searchingControlIva.ValueChanged -= searchingControlIva_ValueChanged;
                    searchingControlPagament.ValueChanged -= searchingControlPagament_ValueChanged;
                    searchingControlTarifa.ValueChanged -= searchingControlTarifa_ValueChanged;
                    searchingControlComercial1.ValueChanged -= searchingControl_ValueChanged;
					searchingControlComercial1Albara.ValueChanged -= searchingControl_ValueChanged;
					searchingControlComercial1Comanda.ValueChanged -= searchingControl_ValueChanged;
					searchingControlComercial1Factura.ValueChanged -= searchingControl_ValueChanged;
                    searchingControlComercial2.ValueChanged -= searchingControl_ValueChanged;
					searchingControlComercial2Albara.ValueChanged -= searchingControl_ValueChanged;
					searchingControlComercial2Comanda.ValueChanged -= searchingControl_ValueChanged;
					searchingControlComercial2Factura.ValueChanged -= searchingControl_ValueChanged;
                    searchingControlIdioma.ValueChanged -= searchingControl_ValueChanged;
					searchingControlIdiomaAlbara.ValueChanged -= searchingControl_ValueChanged;
					searchingControlIdiomaComanda.ValueChanged -= searchingControl_ValueChanged;
					searchingControlIdiomaFactura.ValueChanged -= searchingControl_ValueChanged;
                    searchingControlProjectes.ValueChanged -= searchingControl_ValueChanged;
					searchingControlPublicitat.ValueChanged -= searchingControl_ValueChanged;
					searchingControlPublicitatAlbara.ValueChanged -= searchingControl_ValueChanged;
					searchingControlPublicitatComanda.ValueChanged -= searchingControl_ValueChanged;
					searchingControlPublicitatFactura.ValueChanged -= searchingControl_ValueChanged;
					// The check boxes raise these handlers on Click, although most handler names
					// end in _Checked.
					ChkEnviat.Click -= ChkEnviat_Checked;
					ChkAcceptat.Click -= ChkAcceptat_Checked;
					ChkCancelat.Click -= ChkCancelat_Checked;
					ChkCancelatComanda.Click -= ChkCancelatComanda_Checked;
					ChkCerrado.Click -= ChkCerrado_Click;
					ChkCerradoComanda.Click -= ChkCerradoComanda_Click;
					ChkCompra.Click -= ChkCompra_Checked;
					ChkComptabilitzat.Click -= ChkComptabilitzat_Checked;
					ChkConfirmacio.Click -= ChkConfirmacio_Checked;
					ChkEntrega.Click -= ChkEntrega_Checked;
					ChkEntregaAlbara.Click -= ChkEntregaAlbara_Checked;
					ChkEntregaComanda.Click -= ChkEntregaComanda_Checked;
					ChkEnviat.Click -= ChkEnviat_Checked;
					ChkFacturat.Click -= ChkFacturat_Checked;
					ChkUrgent.Click -= ChkUrgent_Click;
					// Date pickers for the state dates; each one is detached from its own
					// SelectionChanged handler.
					DataEnviat.SelectionChanged -= DataEnviat_SelectionChanged;
					DataAcceptat.SelectionChanged -= DataAcceptat_SelectionChanged;
					DataCancelat.SelectionChanged -= DataCancelat_SelectionChanged;
					DataCancelatComanda.SelectionChanged -= DataCancelatComanda_SelectionChanged;
					DataCompra.SelectionChanged -= DataCompra_SelectionChanged;
					DataComptabilitzat.SelectionChanged -= DataComptabilitzat_SelectionChanged;
					DataConfirmat.SelectionChanged -= DataConfirmat_SelectionChanged;
					DataEntrega.SelectionChanged -= DataEntrega_SelectionChanged;
					DataEntregaAlbara.SelectionChanged -= DataEntregaAlbara_SelectionChanged;
					DataEntregaComanda.SelectionChanged -= DataEntregaComanda_SelectionChanged;
					DataEnviat.SelectionChanged -= DataEnviat_SelectionChanged;
					// Button handlers; BtAfegirMaterial is detached from two different handlers,
					// and each removal is a no-op if that handler was not attached.
					BtAfegirMaterial.Click -= BtAfegir_Click;
					BtAfegirClient.Click -= BtAfegirClient_Click;
					BtAfegirMat.Click -= BtAfegirMat_Click;
					BtAfegirMaterial.Click -= BtAfegirMaterial_Click;
					BtCopiarMaterial.Click -= BtCopiarMaterial_Click;
					BtDocument.Click -= BtDocument_Click;
					BtEliminar.Click -= BtEliminar_Click;
					BtEliminarMaterial.Click -= BtEliminarMaterial_Click;
					BtGenerar.Click -= BtGenerar_Click;
					BtImprimir.Click -= BtImprimir_Click;
					BtModificar.Click -= BtModificar_Click;
					BtModificarClient.Click -= BtModificarClient_Click;
					BtRebuts.Click -= BtRebuts_Click;
					BtRecalcular.Click -= BtRecalcular_Click;
					BtSortir.Click -= BtSortir_Click;
                    // Tree items each had item_MouseDoubleClick attached one by one, so each
                    // tree's current items are walked. The foreach casts every item to
                    // RadTreeViewItem, and an item of another type would throw
                    // InvalidCastException.
                    foreach(RadTreeViewItem z in TreeAlbaranes.Items)
                    {
                        z.MouseDoubleClick -= item_MouseDoubleClick;
                    }
                    foreach (RadTreeViewItem x in TreeFacturas.Items)
                    {
                        x.MouseDoubleClick -= item_MouseDoubleClick;
                    }
                    foreach (RadTreeViewItem c in TreePedidos.Items)
                    {
                        c.MouseDoubleClick -= item_MouseDoubleClick;
                    }
                    // Detaches the worker's work and completion callbacks so it can no longer call
                    // back into this control.
                    _backgroundWorker.DoWork -= _backgroundWorker_DoWork;
                    _backgroundWorker.RunWorkerCompleted -= _backgroundWorker_RunWorkerCompleted;
                }
                
            }
            // Set outside the outer check, so both Dispose(true) and Dispose(false) mark the
            // instance as disposed.
            disposed = true;
        }
        #endregion
        
        #region Events

        /// <summary>
        /// Moves the selected line one place up by swapping its Posicio with the line above.
        /// Nothing happens when no line is selected or the selected line is already first.
        /// </summary>
        private void BtOrderUp_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridLinies.SelectedItem != null)
            {
                // Index 0 is the top row, which has no line above it to swap with.
                if (RadGridLinies.Items.IndexOf(RadGridLinies.SelectedItem) != 0)
                {
                    int actual = RadGridLinies.Items.IndexOf(RadGridLinies.SelectedItem);
                    // For example, a selection at index 3 gives anterior 2; if their Posicio
                    // values are 4 and 3, the selected line gets 3 and the other line gets 4.
                    int anterior = actual - 1;
                    // Posicio is a short, so both saved positions are held as short.
                    short aaux = 0;
                    short aposic =0;

                    // If _tipusDocument matches none of the cases, no positions change, but the
                    // selection still moves and ModificarEstat still runs.
                    switch (_tipusDocument)
                    {
                        case (int)Document.TipusDocument.Pressupostos:
                            // Both values are read before either is written, so the swap does not
                            // lose one of them.
                            aaux = ((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.Items[actual]).Posicio;
                            aposic = ((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.Items[anterior]).Posicio;
                            // The grid item's Id is used to find the row again in the manager's
                            // dataset table, and Posicio is written there, so the change lands in
                            // the table the manager holds.
                            _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.Items[actual]).Id_PressupostVendaLinia).Posicio = aposic;
                            _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.Items[anterior]).Id_PressupostVendaLinia).Posicio = aaux;
							
                            // Runs only after both positions are written, so the refresh sees the
                            // complete swap.
                            RefreshLiniesPressupost();
                            break;
                        // Delivery notes use the albarà manager, its line table and its Id column,
                        // with the same swap steps.
                        case (int)Document.TipusDocument.Albarans:
                            aaux = ((DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.Items[actual]).Posicio;
                            aposic = ((DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.Items[anterior]).Posicio;
                            _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(((DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.Items[actual]).Id_AlbaranVendaLinia).Posicio = aposic;
                            _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(((DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.Items[anterior]).Id_AlbaranVendaLinia).Posicio = aaux;
                            RefreshLiniesAlbara();
                            break;
                        // Invoices follow the same steps on the factura manager's line table.
                        case (int)Document.TipusDocument.Factures:
                            aaux = ((DSDocuments.FacturesVendaLiniesRow)RadGridLinies.Items[actual]).Posicio;
                            aposic = ((DSDocuments.FacturesVendaLiniesRow)RadGridLinies.Items[anterior]).Posicio;
                            _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(((DSDocuments.FacturesVendaLiniesRow)RadGridLinies.Items[actual]).Id_FacturaVendaLinia).Posicio = aposic;
                            _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(((DSDocuments.FacturesVendaLiniesRow)RadGridLinies.Items[anterior]).Id_FacturaVendaLinia).Posicio = aaux;
                            RefreshLiniesFactura();
                            break;
                        // Orders use the same row type, table and manager as budgets, but refresh
                        // through RefreshLiniesComanda.
                        case (int)Document.TipusDocument.Comandes:
                            aaux = ((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.Items[actual]).Posicio;
                            aposic = ((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.Items[anterior]).Posicio;
                            _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.Items[actual]).Id_PressupostVendaLinia).Posicio = aposic;
                            _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.Items[anterior]).Id_PressupostVendaLinia).Posicio = aaux;
                            RefreshLiniesComanda();
                            break;
                    }

                    // Selection is set by index, not by row object, so it follows the moved line
                    // only when the refreshed grid orders lines by Posicio.
                    RadGridLinies.SelectedItem = RadGridLinies.Items[anterior];
                    // Reached only when the selection was valid and not already at the top, so
                    // clicks that change nothing do not call ModificarEstat.
                    ModificarEstat();
                }
            }
        }


        
        /// <summary>
        /// Mirror of BtOrderUp_Click: swaps the selected line's Posicio with the line below.
        /// Nothing happens when no line is selected or the selected line is already last.
        /// </summary>
        private void BtOrderDown_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridLinies.SelectedItem != null)
            {
                // Count - 1 is the bottom row; with five lines that is index 4, which has nothing
                // below it.
                if (RadGridLinies.Items.IndexOf(RadGridLinies.SelectedItem) != RadGridLinies.Items.Count - 1)
                {

                    int actual = RadGridLinies.Items.IndexOf(RadGridLinies.SelectedItem);
                    // For example, a selection at index 2 of 5 gives posterior 3; the two lines'
                    // Posicio values are exchanged in the manager's table.
                    int posterior = actual + 1;
                    short aaux = 0;
                    short aposic = 0;

                    // Uses the same type-to-manager mapping as the up handler, with orders again
                    // going through the budget manager and table.
                    switch (_tipusDocument)
                    {
                        case (int)Document.TipusDocument.Pressupostos:
                            // Both positions are captured first, then written crosswise to the
                            // rows found by Id.
                            aaux = ((DSDocuments.PressupostosVendaLiniesRow) RadGridLinies.Items[actual]).Posicio;
                            aposic = ((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.Items[posterior]).Posicio;
                            _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.Items[actual]).Id_PressupostVendaLinia).Posicio = aposic;
                            _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.Items[posterior]).Id_PressupostVendaLinia).Posicio = aaux;
                            // Refresh follows both writes so the grid shows the swapped positions
                            // together.
                            RefreshLiniesPressupost();
                            break;
                        // Delivery notes swap positions in the albarà manager's line table.
                        case (int)Document.TipusDocument.Albarans:
                            aaux = ((DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.Items[actual]).Posicio;
                            aposic = ((DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.Items[posterior]).Posicio;
                            _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(((DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.Items[actual]).Id_AlbaranVendaLinia).Posicio = aposic;
                            _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(((DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.Items[posterior]).Id_AlbaranVendaLinia).Posicio = aaux;
                            RefreshLiniesAlbara();
                            break;
                        // Invoices swap positions in the factura manager's line table.
                        case (int)Document.TipusDocument.Factures:
                            aaux = ((DSDocuments.FacturesVendaLiniesRow) RadGridLinies.Items[actual]).Posicio;
                            aposic = ((DSDocuments.FacturesVendaLiniesRow)RadGridLinies.Items[posterior]).Posicio;
                            _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(((DSDocuments.FacturesVendaLiniesRow)RadGridLinies.Items[actual]).Id_FacturaVendaLinia).Posicio = aposic;
                            _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(((DSDocuments.FacturesVendaLiniesRow)RadGridLinies.Items[posterior]).Id_FacturaVendaLinia).Posicio = aaux;
                            RefreshLiniesFactura();
                            break;
                        // Orders read and write budget line rows and refresh with
                        // RefreshLiniesComanda, as in the up handler.
                        case (int)Document.TipusDocument.Comandes:
                            aaux = ((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.Items[actual]).Posicio;
                            aposic = ((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.Items[posterior]).Posicio;
                            _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.Items[actual]).Id_PressupostVendaLinia).Posicio = aposic;
                            _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(((DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.Items[posterior]).Id_PressupostVendaLinia).Posicio = aaux;
                            RefreshLiniesComanda();
                            break;
                    }

                    // Selects the item now at posterior, which is the moved line when the
                    // refreshed grid orders lines by Posicio.
                    RadGridLinies.SelectedItem = RadGridLinies.Items[posterior];
                    // Called only after a move was attempted, the same as in the up handler.
                    ModificarEstat();
                    
                }
            }
        }




        #endregion

    }

}
