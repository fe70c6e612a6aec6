/*
 * Saves the open budget, order, delivery note or invoice, and runs the editor's line, print,
 * receipt, generate and load actions behind a busy indicator using a BackgroundWorker. The shared
 * string _arguments names the current mode and must be set before the worker starts, because both
 * DoWork and RunWorkerCompleted branch on it. In "Saving" mode DoWork replaces null retention and
 * discount fields with zero, computes the retention amount and calls the matching manager's Save.
 * When Save succeeds, it queues the screen updates onto the Dispatcher. Every other mode only
 * waits in DoWork; RunWorkerCompleted then calls that mode's method, shows the save message from
 * the shared _saved flag, and hides the busy indicator.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using System.Collections.Specialized;
using System.Data;
using Telerik.Windows.Controls;

using System.Threading;
using Sys.CoreGestor.BLL.Documents;

namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Interaction logic for Documents.xaml
    /// </summary>
    public partial class Documents : Grid
    {
		#region Mètodes

		/// <summary>
		/// Runs on a worker thread, so the Saving branch changes data rows directly but sends every
		/// change to buttons, headers or grids through Dispatcher.BeginInvoke. An exception thrown
		/// here ends DoWork and reaches RunWorkerCompleted as e.Error.
		/// </summary>
		private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Chooses the manager from TipusDocument: budgets and orders both go through
            // _gestorPressupost, delivery notes through _gestorAlbara and invoices through
            // _gestorFactura. If TipusDocument matches no case, nothing is saved and _saved keeps
            // its earlier value.
            if (_arguments == "Saving")
            {
                switch (TipusDocument)
                {
					case (int)Document.TipusDocument.Pressupost:
                        // Only the budget case fills a null ImportBaseModificat from ImportBase;
                        // the other cases use ImportBaseModificat as it stands when computing
                        // ImportRetencio.
                        if (_gestorPressupost.FilaDocument.IsImportBaseModificatNull())
                            _gestorPressupost.FilaDocument.ImportBaseModificat = _gestorPressupost.FilaDocument.ImportBase;
                        if (_gestorPressupost.FilaDocument.IsRetencioNull())
                            _gestorPressupost.FilaDocument.Retencio = 0;
                        if (_gestorPressupost.FilaDocument.IsDescompte1Null())
                            _gestorPressupost.FilaDocument.Descompte1 = 0;
                        if (_gestorPressupost.FilaDocument.IsDescompte2Null())
                            _gestorPressupost.FilaDocument.Descompte2 = 0;
                        if (_gestorPressupost.FilaDocument.IsDescompte3Null())
                            _gestorPressupost.FilaDocument.Descompte3 = 0;
                        if (_gestorPressupost.FilaDocument.IsDescompteANull())
                            _gestorPressupost.FilaDocument.DescompteA = 0;
						
            			// The retention amount is the plain product with no division by 100:
            			// Retencio 0.15 on an ImportBaseModificat of 1000 gives 150, while
            			// Retencio 15 would give 15000. The null checks above keep a null Retencio
            			// from reaching this line.
            			_gestorPressupost.FilaDocument.ImportRetencio = _gestorPressupost.FilaDocument.Retencio * _gestorPressupost.FilaDocument.ImportBaseModificat;
                        // The result goes into _saved, which RunWorkerCompleted reads afterwards
                        // to choose between the success and warning messages.
                        _saved = _gestorPressupost.Save();

                        if (_saved)
                        {
                            // BeginInvoke returns at once, so these updates run later on the UI
                            // thread and DoWork does not wait for them.
                            this.Dispatcher.BeginInvoke(new Action(delegate()
                            {
                                // Keeps the id held before the save, then reads the stored id from
                                // the saved row. Only when that earlier id was negative is the
                                // pane renamed, using the header, the header joined to
                                // _id_Document, and the header plus the document number.
                                long idDocument = Id_Document;
                                Id_Document = _gestorPressupost.FilaPressupost.Id_Document;
                                if (idDocument < 0)
                                    Functions.CambiarDocument(RadPaneGroup, TelleZo.Resources.idiomas.idiomas.Document_Header_Presupuesto, TelleZo.Resources.idiomas.idiomas.Document_Header_Presupuesto + _id_Document, TelleZo.Resources.idiomas.idiomas.Document_Header_Presupuesto + " " + _gestorPressupost.FilaDocument.NumeroDocument);
                                // After a successful save, adding is switched off and delete,
                                // print, generate and document actions are switched on.
                                BtAfegir.IsEnabled = false;
                                BtEliminar.IsEnabled = true;
                                BtImprimir.IsEnabled = true;
                                BtGenerar.IsEnabled = true;
                                BtDocument.IsEnabled = true;
                                DibuixosPressupost();
                                // Marks every row in the DataSet as Unchanged, so the edits just
                                // written no longer count as pending changes.
                                _gestorPressupost.DataSet.AcceptChanges();
                                
                                RefreshLiniesPressupost();
                            }), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                		break;
					// Orders use the budget manager and its FilaPressupost id. Unlike budgets,
					// they leave a null ImportBaseModificat as it is, rename the pane with the
					// order header and refresh the grid with RefreshLiniesComanda.
					case (int)Document.TipusDocument.Comanda:
                        if (_gestorPressupost.FilaDocument.IsRetencioNull())
                            _gestorPressupost.FilaDocument.Retencio = 0;
                        if (_gestorPressupost.FilaDocument.IsDescompte1Null())
                            _gestorPressupost.FilaDocument.Descompte1 = 0;
                        if (_gestorPressupost.FilaDocument.IsDescompte2Null())
                            _gestorPressupost.FilaDocument.Descompte2 = 0;
                        if (_gestorPressupost.FilaDocument.IsDescompte3Null())
                            _gestorPressupost.FilaDocument.Descompte3 = 0;
                        if (_gestorPressupost.FilaDocument.IsDescompteANull())
                            _gestorPressupost.FilaDocument.DescompteA = 0;
						
            			_gestorPressupost.FilaDocument.ImportRetencio = _gestorPressupost.FilaDocument.Retencio * _gestorPressupost.FilaDocument.ImportBaseModificat;
                        _saved = _gestorPressupost.Save();

                        if (_saved)
                        {
                            this.Dispatcher.BeginInvoke(new Action(delegate()
                            {
                                long idDocument = Id_Document;
                                Id_Document = _gestorPressupost.FilaPressupost.Id_Document;
                                if (idDocument < 0)
                                    Functions.CambiarDocument(RadPaneGroup, TelleZo.Resources.idiomas.idiomas.Document_Header_Pedido, TelleZo.Resources.idiomas.idiomas.Document_Header_Pedido + _id_Document, TelleZo.Resources.idiomas.idiomas.Document_Header_Pedido + " " + _gestorPressupost.FilaDocument.NumeroDocument);
                                BtAfegir.IsEnabled = false;
                                BtEliminar.IsEnabled = true;
                                BtImprimir.IsEnabled = true;
                                BtGenerar.IsEnabled = true;
                                BtDocument.IsEnabled = true;
                                DibuixosPressupost();
                                _gestorPressupost.DataSet.AcceptChanges();
                                
                                RefreshLiniesComanda();
                            }), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                        break;
					// Delivery notes follow the same steps through _gestorAlbara, take the id from
					// FilaAlbaran, and use DibuixosAlbara and RefreshLiniesAlbara.
					case (int)Document.TipusDocument.Albara:
                        if (_gestorAlbara.FilaDocument.IsRetencioNull())
                            _gestorAlbara.FilaDocument.Retencio = 0;
                        if (_gestorAlbara.FilaDocument.IsDescompte1Null())
                            _gestorAlbara.FilaDocument.Descompte1 = 0;
                        if (_gestorAlbara.FilaDocument.IsDescompte2Null())
                            _gestorAlbara.FilaDocument.Descompte2 = 0;
                        if (_gestorAlbara.FilaDocument.IsDescompte3Null())
                            _gestorAlbara.FilaDocument.Descompte3 = 0;
                        if (_gestorAlbara.FilaDocument.IsDescompteANull())
                            _gestorAlbara.FilaDocument.DescompteA = 0;
						
            			_gestorAlbara.FilaDocument.ImportRetencio = _gestorAlbara.FilaDocument.Retencio * _gestorAlbara.FilaDocument.ImportBaseModificat;
                        _saved = _gestorAlbara.Save();

                        if (_saved)
                        {
                            this.Dispatcher.BeginInvoke(new Action(delegate()
                            {
                                long idDocument = Id_Document;
                                Id_Document = _gestorAlbara.FilaAlbaran.Id_Document;
                                if (idDocument < 0)
                                    Functions.CambiarDocument(RadPaneGroup, TelleZo.Resources.idiomas.idiomas.Document_Header_Albaran, TelleZo.Resources.idiomas.idiomas.Document_Header_Albaran + _id_Document, TelleZo.Resources.idiomas.idiomas.Document_Header_Albaran + " " + _gestorAlbara.FilaDocument.NumeroDocument);
                                BtAfegir.IsEnabled = false;
                                BtEliminar.IsEnabled = true;
                                BtImprimir.IsEnabled = true;
                                BtGenerar.IsEnabled = true;
                                BtDocument.IsEnabled = true;
                                DibuixosAlbara();
                                _gestorAlbara.DataSet.AcceptChanges();
                                
                                RefreshLiniesAlbara();
                            }), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                        break;
                    case (int)Document.TipusDocument.Factura:
                        // Invoices call GenerarRebuts(null) before the null checks and before
                        // Save, so this runs even when the save later fails.
                        GenerarRebuts(null);
                        
                        if (_gestorFactura.FilaDocument.IsRetencioNull())
                            _gestorFactura.FilaDocument.Retencio = 0;
                        if (_gestorFactura.FilaDocument.IsDescompte1Null())
                            _gestorFactura.FilaDocument.Descompte1 = 0;
                        if (_gestorFactura.FilaDocument.IsDescompte2Null())
                            _gestorFactura.FilaDocument.Descompte2 = 0;
                        if (_gestorFactura.FilaDocument.IsDescompte3Null())
                            _gestorFactura.FilaDocument.Descompte3 = 0;
                        if (_gestorFactura.FilaDocument.IsDescompteANull())
                            _gestorFactura.FilaDocument.DescompteA = 0;
						
            			_gestorFactura.FilaDocument.ImportRetencio = _gestorFactura.FilaDocument.Retencio * _gestorFactura.FilaDocument.ImportBaseModificat;
                        _saved = _gestorFactura.Save();

                        if (_saved)
                        {
                            // Unlike the other types, the invoice update neither calls a drawing
                            // method nor AcceptChanges. It turns BtGenerar off, turns BtRebuts on
                            // and calls BloquejarFactura after refreshing the lines.
                            this.Dispatcher.BeginInvoke(new Action(delegate()
                            {
                                long idDocument = Id_Document;
                                Id_Document = _gestorFactura.FilaFactura.Id_Document;
                                if (idDocument < 0)
                                    Functions.CambiarDocument(RadPaneGroup, TelleZo.Resources.idiomas.idiomas.Document_Header_Factura, TelleZo.Resources.idiomas.idiomas.Document_Header_Factura + _id_Document, TelleZo.Resources.idiomas.idiomas.Document_Header_Factura + " " + _gestorFactura.FilaDocument.NumeroDocument);
                                BtAfegir.IsEnabled = false;
                                BtEliminar.IsEnabled = true;
                                BtImprimir.IsEnabled = true;
                                BtGenerar.IsEnabled = false;
                                BtDocument.IsEnabled = true;
                                BtRebuts.IsEnabled = true;
                                
                                RefreshLiniesFactura();
                                BloquejarFactura();
								
                            }), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                        break;
                }
            }

            // Modes other than Saving do no work on this thread and only pause it for 500 ms. The
            // real action runs afterwards in RunWorkerCompleted, so the busy indicator stays
            // visible for at least that time.
            if (_arguments == "Generating")
            {
                System.Threading.Thread.Sleep(500);
            }

            // The mode strings are all different, so each run matches at most one of these tests
            // and sleeps once.
            if (_arguments == "AddingModelPressupost" || _arguments == "AddingModelAlbara" || _arguments == "AddingModelFactura")
            {
                System.Threading.Thread.Sleep(500);
            }
            else
            if (_arguments == "AddingMaterialPressupost" || _arguments == "AddingMaterialAlbara" || _arguments == "AddingMaterialFactura")
            {
                System.Threading.Thread.Sleep(500);
            }

            if (_arguments == "EditingModelPressupost" || _arguments == "EditingModelAlbara" || _arguments == "EditingModelFactura")
            {
                System.Threading.Thread.Sleep(500);
            }
            else
            if (_arguments == "EditingMaterialPressupost" || _arguments == "EditingMaterialAlbara" || _arguments == "EditingMaterialFactura")
            {
                System.Threading.Thread.Sleep(500);
            }

            if (_arguments == "PrintingDocument")
                System.Threading.Thread.Sleep(500);
            if (_arguments == "Payments")
                System.Threading.Thread.Sleep(500);
			
			if (_arguments == "LoadDocument")
                System.Threading.Thread.Sleep(500);
        }

        /// <summary>
        /// BackgroundWorker raises this handler on the thread that called RunWorkerAsync. When the
        /// worker is started from a button click, that is the UI thread, so the controls can be
        /// used here directly.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            if (_arguments == "Saving")
            {

                // Success needs both a true _saved and no exception from DoWork. Otherwise the
                // warning text depends on whether TreeFacturas has items.
                if (_saved == true && e.Error == null)
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_5, TelleZo.Resources.idiomas.idiomas.mb_informacion, MessageBoxButton.OK, MessageBoxImage.Information);
                else
                {
                    if (TreeFacturas.HasItems == false)
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_6, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Warning);
                    else
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_33, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }

            // Each mode calls exactly one method on the UI thread. Saving matches none of these
            // branches and only gets the message above.
            if (_arguments == "AddingModelPressupost")
            {
                AfegirModelPressupost();
            }
            else if (_arguments == "AddingMaterialPressupost")
            {
                AfegirMaterialPressupost();

            }
            else if (_arguments == "AddingModelAlbara")
            {
                AfegirModelAlbara();
            }
                else if (_arguments == "AddingMaterialAlbara")
            {
                AfegirMaterialAlbara();
            }
            else if (_arguments == "AddingModelFactura")
            {
                AfegirModelFactura();
            }
                else if (_arguments == "AddingMaterialFactura")
            {
                AfegirMaterialFactura();
            }
            else if (_arguments == "EditingModelPressupost")
            {
                EditLinePressupost();
            }
            else if (_arguments == "EditingMaterialPressupost")
            {
                EditMatPressupost();
            }
            else if (_arguments == "EditingModelAlbara")
            {
                EditLineAlbara();
            }
            else if (_arguments == "EditingMaterialAlbara")
            {
                EditMatAlbara();
            }
            else if (_arguments == "EditingModelFactura")
            {
                EditLineFactura();
            }
            else if (_arguments == "EditingMaterialFactura")
            {
                EditMatFactura();
            }
            else if (_arguments == "PrintingDocument")
            {
                ImprimirDocument();
            }
            else if (_arguments == "Payments")
            {
                ViewRebuts();
            }
            else if (_arguments == "Generating")
            {
                GenerateDocument();
            }
			else if (_arguments == "LoadDocument")
            {
                // Opens the related document in a new Documents editor built from the related id,
                // type, numbering and number. It shares this editor's RadPaneGroup, has delete
                // enabled and goes straight into EditarDocument. The new instance is kept in
                // _frmDocument.
                _frmDocument = new Documents(_idDocumentRelacionat,_tipusDocumentRelacionat,_idNumeracioRelacionat,_numeroDocumentRelacionat);
                _frmDocument.RadPaneGroup = RadPaneGroup;
                _frmDocument.BtEliminar.IsEnabled = true;
                _frmDocument.EditarDocument();
            }
            // Reached after every mode, including a failed save, so the indicator turned on by the
            // click handler is cleared once the worker finishes.
            busyIndicator.IsBusy = false;
        }
		
		/// <summary>
		/// Runs whenever the grid's rows change. Copy, delete, recalculate and discount are enabled
		/// only when the grid has rows and at least one is selected, and DocumentTancat then runs
		/// after each change.
		/// </summary>
		private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BtCopiarMaterial.IsEnabled = BtEliminarMaterial.IsEnabled = BtRecalcular.IsEnabled = BtAplicarDescuento.IsEnabled = RadGridLinies.Items.Count > 0 && RadGridLinies.SelectedItems.Count > 0;
            DocumentTancat();
        }

        private void BtAfegir_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidDocument())
            {
                // A click while the worker is still running is ignored without any message,
                // because calling RunWorkerAsync on a busy BackgroundWorker throws
                // InvalidOperationException.
                if (!_backgroundWorker.IsBusy)
                {
                    // The mode must be stored before RunWorkerAsync, because DoWork reads
                    // _arguments as soon as it starts.
                    _arguments = "Saving";
                    busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.guardando_documento + " " + NumeroDocument + "...";
                    busyIndicator.IsBusy = true;
                    _backgroundWorker.RunWorkerAsync();
                }
            }
            else
            {
                // A missing client shows only the client message. Once a client is chosen, payment
                // and VAT are checked separately, so both warnings can appear one after the other.
                // If all three are filled but IsValidDocument still fails, no message is shown.
                if (searchingControlClients.txtNoms.Text == string.Empty || searchingControlClients.SelectedItem == null)
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_30, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Warning);
                else
                {
                    if (searchingControlPagament.txtNoms.Text == string.Empty || searchingControlPagament.SelectedItem == null)
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_31, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Warning);
                    if (searchingControlIva.txtNoms.Text == string.Empty || searchingControlIva.SelectedItem == null)
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_32, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }
		
        #endregion Events
    }
}
