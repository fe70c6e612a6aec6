/*
 * Handles the delete, attached-files, print and generate buttons of a document editor whose kind
 * is chosen by TipusDocument: Pressupost, Comanda, Albara or Factura. Deletion refuses to remove a
 * Pressupost, Comanda or Albara while any later document line still points at one of its lines,
 * and refuses a Factura whose DataComptabilizat is set. A successful delete and save closes the
 * editor's tab. Comanda shares _gestorPressupost with Pressupost, so both branches act on the same
 * row and stored-file type. Print hands off to _backgroundWorker, while Generate runs
 * GenerateDocument on its own STA thread, which routes every change to the editor back through the
 * Dispatcher and opens a new editor for the resulting document.
 */
using Microsoft.VisualBasic;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.DAL;
using Sys.CoreGestor.DAL.Documents;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreGestor.BLL.Documents;

namespace TelleZo.Editors.Documents
{
    public partial class Documents : Grid
    {
        /// <summary>
        /// Deletes the open document after the user confirms, with a guard for each type. Each
        /// branch first checks for dependent records, then marks the header row deleted and saves
        /// it through the manager that loaded it. After a failed save or a blocked delete, the
        /// editor stays open and an error box is shown. Answering No does nothing.
        /// </summary>
        private void BtEliminar_Click(object sender, RoutedEventArgs e)
        {
            switch (TipusDocument)
            {
                //Pressupost
                case (int)Document.TipusDocument.Pressupost:                        
                    // Strings.Chr(13) + Strings.Chr(10) puts the cannot-be-undone warning on its
                    // own line, below the question that carries the document number.
                    if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_7 + _gestorPressupost.FilaDocument.NumeroDocument + "?" + Strings.Chr(13) + Strings.Chr(10) + TelleZo.Resources.idiomas.idiomas.mb_el_proceso_no_se_puede_revertir, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                    {                           
                        // These two managers serve only to look up lines that reference this
                        // Pressupost. They are disposed after either outcome of the check.
                        AlbaraVenda gestorAlbara = new AlbaraVenda();
                        FacturaVenda gestorFactura = new FacturaVenda();
                        // Sums, over all Pressupost lines, the Albara and Factura lines that point
                        // at them, and any nonzero total blocks the delete. For example, three
                        // lines where one was copied once into an Albara give 1, so the "cannot
                        // delete" box is shown instead.
                        int contLinies = 0;
                        // ToArray snapshots only the lines not marked Deleted, so lines already
                        // removed in the editor are not checked.
                        foreach (DSDocuments.PressupostosVendaLiniesRow rowLinPres in _gestorPressupost.DataSet.PressupostosVendaLinies.Cast<DSDocuments.PressupostosVendaLiniesRow>().Where(linia => linia.RowState != DataRowState.Deleted).ToArray())
                        {
                            // The same manager is refilled for each line. The Where below filters
                            // again by this line's id, so rows fetched for an earlier line are not
                            // counted for this one.
                            gestorAlbara.fillDocumentByLiniaPressupost(rowLinPres.Id_PressupostVendaLinia);
                            // Albara lines are matched through Id_ComandaVendaLinia against the
                            // Pressupost line's id. Rows where that column is null, or that are
                            // marked Deleted, are skipped.
                            contLinies += gestorAlbara.DataSet.AlbaransVendaLinies.Cast<DSDocuments.AlbaransVendaLiniesRow>().Where(rowLin => rowLin.RowState != DataRowState.Deleted && !rowLin.IsId_ComandaVendaLiniaNull() && rowLin.Id_ComandaVendaLinia == rowLinPres.Id_PressupostVendaLinia).Count();
                            
                            // Factura lines are matched the same way, through
                            // Id_PressupostosVendaLinia.
                            gestorFactura.fillDocumentByLiniaPressupost(rowLinPres.Id_PressupostVendaLinia);
                            contLinies += gestorFactura.DataSet.FacturesVendaLinies.Cast<DSDocuments.FacturesVendaLiniesRow>().Where(rowLin => rowLin.RowState != DataRowState.Deleted && !rowLin.IsId_PressupostosVendaLiniaNull() && rowLin.Id_PressupostosVendaLinia == rowLinPres.Id_PressupostVendaLinia).Count();
                        }
                        if (contLinies == 0)
                        {
                            // Delete only marks the row. Save writes it, and its result stays in
                            // _saved for the rest of the editor.
                            _gestorPressupost.FilaPressupost.Delete();
                            _saved = _gestorPressupost.Save();
                            if (_saved == true)
                            {
                                // Tabs under both the Presupuesto and the Pedido header with this
                                // id are closed, one call for each pane group name.
                                Functions.TancarDocument(RadPaneGroup, TelleZo.Resources.idiomas.idiomas.Document_Header_Presupuesto + _id_Document.ToString(), "Presupuestos");
                                Functions.TancarDocument(RadPaneGroup, TelleZo.Resources.idiomas.idiomas.Document_Header_Pedido + _id_Document.ToString(), "Pedidos");
                            }
                            else
                            {
                                MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documentsllistat_5, TelleZo.Resources.idiomas.idiomas.mb_error, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                        else
                        {
                            // Reached when contLinies is above zero; nothing has been marked
                            // deleted at this point.
                            MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documentsllistat_6, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, MessageBoxButton.OK, MessageBoxImage.Error);
                        }                            
                        gestorAlbara.Dispose();
                        gestorFactura.Dispose();
                    }
                    break;
                //Comanda
                case (int)Document.TipusDocument.Comanda:
                    // Comanda is held in _gestorPressupost just like Pressupost. This branch
                    // repeats the same line checks and delete, but with its own confirmation and
                    // message texts.
                    if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_8 + _gestorPressupost.FilaDocument.NumeroDocument + "?" + Strings.Chr(13) + Strings.Chr(10) + TelleZo.Resources.idiomas.idiomas.mb_el_proceso_no_se_puede_revertir, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                    {
                        AlbaraVenda gestorAlbara = new AlbaraVenda();
                        FacturaVenda gestorFactura = new FacturaVenda();
                        int contLinies = 0;
                        foreach (DSDocuments.PressupostosVendaLiniesRow rowLinPres in _gestorPressupost.DataSet.PressupostosVendaLinies.Cast<DSDocuments.PressupostosVendaLiniesRow>().Where(linia => linia.RowState != DataRowState.Deleted).ToArray())
                        {
                            gestorAlbara.fillDocumentByLiniaPressupost(rowLinPres.Id_PressupostVendaLinia);
                            contLinies += gestorAlbara.DataSet.AlbaransVendaLinies.Cast<DSDocuments.AlbaransVendaLiniesRow>().Where(rowLin => rowLin.RowState != DataRowState.Deleted && !rowLin.IsId_ComandaVendaLiniaNull() && rowLin.Id_ComandaVendaLinia == rowLinPres.Id_PressupostVendaLinia).Count();
                            gestorFactura.fillDocumentByLiniaPressupost(rowLinPres.Id_PressupostVendaLinia);
                            contLinies += gestorFactura.DataSet.FacturesVendaLinies.Cast<DSDocuments.FacturesVendaLiniesRow>().Where(rowLin => rowLin.RowState != DataRowState.Deleted && !rowLin.IsId_PressupostosVendaLiniaNull() && rowLin.Id_PressupostosVendaLinia == rowLinPres.Id_PressupostVendaLinia).Count();
                        }
                        // Same rule as for Pressupost: a single linked Albara or Factura line
                        // anywhere blocks the delete.
                        if (contLinies == 0)
                        {
                            _gestorPressupost.FilaPressupost.Delete();
                            _saved = _gestorPressupost.Save();
                            if (_saved == true)
                            {
                                Functions.TancarDocument(RadPaneGroup, TelleZo.Resources.idiomas.idiomas.Document_Header_Presupuesto + _id_Document.ToString(), "Presupuestos");
                                Functions.TancarDocument(RadPaneGroup, TelleZo.Resources.idiomas.idiomas.Document_Header_Pedido + _id_Document.ToString(), "Pedidos");
                            }
                            else
                            {
                                // The save-failure and blocked-delete texts differ from the
                                // Pressupost branch; the flow does not.
                                MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documentsllistat_9, TelleZo.Resources.idiomas.idiomas.mb_error, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                        else
                        {
                            MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documentsllistat_10, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, MessageBoxButton.OK, MessageBoxImage.Error);
                        }                           
                        gestorAlbara.Dispose();
                        gestorFactura.Dispose();
                    }
                    break;
                //Albara
                case (int)Document.TipusDocument.Albara:
                    // Albara confirmation, built from _gestorAlbara's document number.
                    if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_9 + _gestorAlbara.FilaDocument.NumeroDocument + "?" + Strings.Chr(13) + Strings.Chr(10) + TelleZo.Resources.idiomas.idiomas.mb_el_proceso_no_se_puede_revertir, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                    {
                        // The using block disposes the Factura manager when the check and delete
                        // finish, including when an exception leaves the block.
                        using (FacturaVenda gestorFactura = new FacturaVenda())
                        {
                            int contLinies = 0;
                            // Each non-deleted Albara line is checked against Factura lines linked
                            // through Id_AlbaranVendaLinia. Only Factura lines are looked up here.
                            foreach (DSDocuments.AlbaransVendaLiniesRow rowLinPres in _gestorAlbara.DataSet.AlbaransVendaLinies.Cast<DSDocuments.AlbaransVendaLiniesRow>().Where(linia => linia.RowState != DataRowState.Deleted).ToArray())
                            {
                                gestorFactura.fillDocumentByLiniaAlbara(rowLinPres.Id_AlbaranVendaLinia);
                                contLinies += gestorFactura.DataSet.FacturesVendaLinies.Cast<DSDocuments.FacturesVendaLiniesRow>().Where(rowLin => rowLin.RowState != DataRowState.Deleted && !rowLin.IsId_AlbaranVendaLiniaNull() && rowLin.Id_AlbaranVendaLinia == rowLinPres.Id_AlbaranVendaLinia).Count();
                            }
                            if (contLinies == 0)
                            {
                                // Marks FilaAlbaran deleted and saves through _gestorAlbara. On
                                // success only the Albaranes tab for this id is closed.
                                _gestorAlbara.FilaAlbaran.Delete();
                                _saved = _gestorAlbara.Save();
                                if (_saved == true)
                                {
                                    Functions.TancarDocument(RadPaneGroup, TelleZo.Resources.idiomas.idiomas.Document_Header_Albaran + _id_Document.ToString(), "Albaranes");
                                }
                                else
                                {
                                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documentsllistat_13, TelleZo.Resources.idiomas.idiomas.mb_error, MessageBoxButton.OK, MessageBoxImage.Error);
                                }
                            }
                            else
                            {
                                MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documentsllistat_14, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, MessageBoxButton.OK, MessageBoxImage.Error);
                            }                               
                        }
                    }
                    break;
                //Factura
                case (int)Document.TipusDocument.Factura:
                    if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_10 + _gestorFactura.FilaDocument.NumeroDocument + "?" + Strings.Chr(13) + Strings.Chr(10) + TelleZo.Resources.idiomas.idiomas.mb_el_proceso_no_se_puede_revertir, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                    {
                        // Factura has no check on dependent lines. The only guard is that
                        // DataComptabilizat is still null; otherwise the mb_documentsllistat_18
                        // error is shown and nothing is marked.
                        if (_gestorFactura.FilaDocument.IsDataComptabilizatNull())
                        {
                            _gestorFactura.FilaFactura.Delete();
                            _saved = _gestorFactura.Save();
                            if (_saved == true)
                            {
                                Functions.TancarDocument(RadPaneGroup, TelleZo.Resources.idiomas.idiomas.Document_Header_Factura + _id_Document.ToString(), "Facturas");
                            }
                            else
                            {
                                MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documentsllistat_17, TelleZo.Resources.idiomas.idiomas.mb_error, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                        else
                        {
                            MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documentsllistat_18, TelleZo.Resources.idiomas.idiomas.mb_error, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    break;
            }
        }        

        /// <summary>
        /// Opens the stored-files dialog for the current document, then refreshes the file count
        /// shown on BtNumDocument.
        /// </summary>
        private void BtDocument_Click(object sender, RoutedEventArgs e)
        {
            // If TipusDocument matches no case, id_document stays 0 and tipoObjeto keeps the
            // enum's default value.
            long id_document = 0;
            Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto tipoObjeto =  new Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto();
            switch (TipusDocument)
            {
                case (int)Document.TipusDocument.Pressupost:
                    id_document = _gestorPressupost.FilaPressupost.Id_PressupostVenda;
                    tipoObjeto = Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto.PRESSUPOSTO_VENDA;
                    break;
                // Comanda uses the Pressupost id and PRESSUPOSTO_VENDA, because its row lives in
                // _gestorPressupost.
                case (int)Document.TipusDocument.Comanda:
                    id_document = _gestorPressupost.FilaPressupost.Id_PressupostVenda;
                    tipoObjeto = Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto.PRESSUPOSTO_VENDA;
                    break;
                case (int)Document.TipusDocument.Albara:
                    id_document = _gestorAlbara.FilaAlbaran.Id_AlbaranVenda;
                    tipoObjeto = Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto.ALBARA_VENDA;
                    break;
                case (int)Document.TipusDocument.Factura:
                    id_document = _gestorFactura.FilaFactura.Id_FacturaVenda;
                    tipoObjeto = Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto.FACTURA_VENDA;
                    break;
            }
            using (TelleZo.Editors.StoredFiles.StoredFiles sf = new TelleZo.Editors.StoredFiles.StoredFiles(id_document, tipoObjeto))
            {
                // The main window is disabled while the modal dialog is open and enabled again
                // once ShowDialog returns. Setting Owner keeps the dialog above the main window.
                Application.Current.MainWindow.IsEnabled = false;
                sf.Owner = Application.Current.MainWindow;
                sf.ShowInTaskbar = false;
                sf.ShowDialog();
                Application.Current.MainWindow.IsEnabled = true;
            }  
            // The count is read again after the dialog closes, so files added or removed there
            // show on the button.
            using (Sys.CoreGestor.BLL.StoredFiles.StoredFile sfile = new Sys.CoreGestor.BLL.StoredFiles.StoredFile())
            {
                switch (TipusDocument)
                {
                    case (int)Document.TipusDocument.Pressupost:
                        sfile.fillStoredFiles(_gestorPressupost.FilaPressupost.Id_PressupostVenda, Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto.PRESSUPOSTO_VENDA);
                        // Three stored files give the text "(3)"; none gives an empty text.
                        if (sfile.Count > 0)
                            BtNumDocument.Text = "(" + sfile.Count.ToString() + ")";
                        else BtNumDocument.Text = "";
                        break;
                    case (int)Document.TipusDocument.Comanda:
                        sfile.fillStoredFiles(_gestorPressupost.FilaPressupost.Id_PressupostVenda, Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto.PRESSUPOSTO_VENDA);
                        if (sfile.Count > 0)
                            BtNumDocument.Text = "(" + sfile.Count.ToString() + ")";
                        else BtNumDocument.Text = "";
                        break;
                    case (int)Document.TipusDocument.Albara:
                        sfile.fillStoredFiles(_gestorAlbara.FilaAlbaran.Id_AlbaranVenda, Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto.ALBARA_VENDA);
                        if (sfile.Count > 0)
                            BtNumDocument.Text = "(" + sfile.Count.ToString() + ")";
                        else BtNumDocument.Text = "";
                        break;
                    case (int)Document.TipusDocument.Factura:
                        sfile.fillStoredFiles(_gestorFactura.FilaFactura.Id_FacturaVenda, Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto.FACTURA_VENDA);
                        if (sfile.Count > 0)
                            BtNumDocument.Text = "(" + sfile.Count.ToString() + ")";
                        else BtNumDocument.Text = "";
                        break;
                }
            }    
        }
       
        private void BtImprimir_Click(object sender, RoutedEventArgs e)
        {
            // Printing needs an item selected in searchingControlIva. Without one, a warning is
            // shown and nothing starts.
            if (searchingControlIva.SelectedItem != null)
            {
                // A click while _backgroundWorker is busy is ignored without a message.
                if (!_backgroundWorker.IsBusy)
                {
                    busyIndicator.IsBusy = true;
                    busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_vista_impresion;

                    // _arguments is set before RunWorkerAsync, so it already holds
                    // "PrintingDocument" when the worker starts.
                    _arguments = "PrintingDocument";
                    busyIndicator.IsBusy = true;
                    _backgroundWorker.RunWorkerAsync();
                }
            }
            else MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_11, TelleZo.Resources.idiomas.idiomas.mb_error_al_imprimir, MessageBoxButton.OK, MessageBoxImage.Warning);            
        }

        /// <summary>
        /// Shows the busy indicator and runs GenerateDocument on a new thread. The click handler
        /// returns at once, and the UI keeps running while the first question in GenerateDocument
        /// waits for an answer.
        /// </summary>
        private void BtGenerar_Click(object sender, RoutedEventArgs e)
        {
            _arguments = "Generating";
            busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.generando_documento;
            busyIndicator.IsBusy = true;
            System.Threading.Thread thread = new System.Threading.Thread(new System.Threading.ThreadStart(GenerateDocument));
            // The thread is STA because GenerateDocument shows a MessageBox from it. IsBackground
            // lets the process exit without waiting for the thread.
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs on the thread started by BtGenerar_Click. For Pressupost it asks whether to accept
        /// the document; for any other type it opens the GenerarDocument dialog. Work on controls
        /// and managers is queued with Dispatcher.BeginInvoke because they belong to the UI thread,
        /// and each queued action ends by clearing busyIndicator.
        /// </summary>
        private void GenerateDocument()
        {
            if(_tipusDocument == (int)Document.TipusDocument.Pressupost)
            {
                // This question is shown on the worker thread and blocks only that thread.
                if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_12 + System.Environment.NewLine + TelleZo.Resources.idiomas.idiomas.mb_documents_13, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.YesNo, MessageBoxImage.Information) == MessageBoxResult.Yes)
                {
                    // The acceptance is queued to the UI thread. BeginInvoke returns at once and
                    // the worker thread then ends.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // Accepting stamps today's date on ChkAcceptat's companion picker and on
                        // the row's DataAcceptacio, sets Id_UsuariBloqueig to -1 and Tancat to
                        // true, then writes all of it in one Save.
                        ModificarEstat();
                        ChkAcceptat.IsChecked = true;
                        DataAcceptat.SelectedDate = System.DateTime.Today;
                        _gestorPressupost.FilaPressupost.DataAcceptacio = System.DateTime.Today;
                        _gestorPressupost.FilaDocument.Id_UsuariBloqueig = -1;
                        _gestorPressupost.FilaPressupost.Tancat = true;
                        _saved = _gestorPressupost.Save();
                        if (_saved == true)
                        {
                            // A quote accepted before it was ever saved gets its key here; its tab
                            // still has the bare header.
                            long idPressupost = Id_Document;
                            // idPressupost keeps the id from before the save, and Id_Document then
                            // takes the id the saved row holds.
                            Id_Document = _gestorPressupost.FilaPressupost.Id_Document;
                            // After acceptance BtAfegir is turned off and the other buttons on.
                            BtAfegir.IsEnabled = false;
                            BtEliminar.IsEnabled = true;
                            BtImprimir.IsEnabled = true;
                            BtGenerar.IsEnabled = true;
                            BtDocument.IsEnabled = true;
                            BtGenerarText.Text = "Generar Documento";
                            // _tipusDocument becomes 2 before the new editor is constructed from
                            // it. The next editor is therefore built with type 2 and the same id,
                            // numbering and number.
                            _tipusDocument = 2;
                            MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_14, TelleZo.Resources.idiomas.idiomas.mb_generar, MessageBoxButton.OK, MessageBoxImage.Information);
                            Documents documentsVenda = new Documents(_id_Document, _tipusDocument, _id_Numeracio, _numeroDocument);
                            documentsVenda.RadPaneGroup = RadPaneGroup;                                
                            documentsVenda.EditarDocument(); // Primero guardar y luego carga datos
                            // The old tab is found by its header. With idPressupost 0 the bare
                            // Presupuesto header is used; with, say, 12, Id_Document is appended
                            // to it. The group name is "Pedido" followed by Id_Document.
                            Functions.TancarDocument(RadPaneGroup, TelleZo.Resources.idiomas.idiomas.Document_Header_Presupuesto + (idPressupost > 0 ? Id_Document.ToString() : ""), "Pedido" + Id_Document);
                        }
                        else
                        {
                            // On a failed save the editor keeps the accepted state set above; only
                            // busyIndicator is cleared.
                            MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_15 + System.Environment.NewLine + TelleZo.Resources.idiomas.idiomas.mb_documents_16, TelleZo.Resources.idiomas.idiomas.mb_error, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        busyIndicator.IsBusy = false;
                    }));
                }
                else
                {
                    // Declining clears ChkAcceptat, empties DataAcceptat and nulls DataAcceptacio,
                    // without saving anything.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ModificarEstat();
                        ChkAcceptat.IsChecked = false;
                        DataAcceptat.SelectedDate = null;
                        _gestorPressupost.FilaPressupost.SetDataAcceptacioNull();
                        busyIndicator.IsBusy = false;
                    }));
                }
            }
            else
            {
                // For other types the GenerarDocument dialog is shown modally on the UI thread,
                // with the main window disabled while it is open.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    GenerarDocument generarDocument = new GenerarDocument(_tipusDocument, _id_Document);
                    Application.Current.MainWindow.IsEnabled = false;
                    generarDocument.Owner = Application.Current.MainWindow;
                    generarDocument.ShowInTaskbar = false;
                    generarDocument.ShowDialog();
                    Application.Current.MainWindow.IsEnabled = true;
                    // When FormResult is true, the dialog supplies the new document's type,
                    // number, numbering id and id, which are used to build an editor for it.
                    if ((generarDocument.FormResult))
                    {
                        int Id_TipusDocument = generarDocument.Id_TipusDocumentNou;
                        string NumeroDocument = generarDocument.NumeroDocument;
                        int Id_Numeracio = generarDocument.Id_Numeracio;
                        long Id_DocumentNou = generarDocument.Id_DocumentNou;
                        Documents documentsVenda = new Documents(Id_DocumentNou, Id_TipusDocument, Id_Numeracio, NumeroDocument);
                        documentsVenda.RadPaneGroup = RadPaneGroup;
                        // The current tab is closed only for Comanda and Albara; a Factura tab
                        // stays open. With Id_Document 0 the header is used without an id.
                        if (_tipusDocument == (int)Document.TipusDocument.Comanda)
                        {
                            if (Id_Document > 0)
                                Functions.TancarDocument(RadPaneGroup, TelleZo.Resources.idiomas.idiomas.Document_Header_Pedido + _id_Document, "Pedidos");
                            else Functions.TancarDocument(RadPaneGroup, TelleZo.Resources.idiomas.idiomas.Document_Header_Pedido, "Pedidos");
                        }
                        else if(_tipusDocument == (int)Document.TipusDocument.Albara)
                        {
                            if (Id_Document > 0)
                                Functions.TancarDocument(RadPaneGroup, TelleZo.Resources.idiomas.idiomas.Document_Header_Albaran + _id_Document, "Albaranes");
                            else Functions.TancarDocument(RadPaneGroup, TelleZo.Resources.idiomas.idiomas.Document_Header_Albaran, "Albaranes");
                        }
                        // The new editor loads its data only after the old tab has been closed.
                        documentsVenda.EditarDocument();
                    }
                    // The dialog is disposed and the busy indicator cleared whether or not a
                    // document was generated.
                    generarDocument.Dispose();
                    busyIndicator.IsBusy = false;
                }));
            }            
        }
    }        
}
