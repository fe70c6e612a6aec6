/*
 * Handles the document editor's buttons, load and selection events, branching each time on the
 * document type: Pressupost, Comanda, Albara or Factura. Pressupost and Comanda both go through
 * _gestorPressupost, while Albara and Factura use _gestorAlbara and _gestorFactura. Longer work
 * shows busyIndicator first. Recalculation posts its work back to the Dispatcher from a background
 * thread, and adding a line hands a task name in _arguments to _backgroundWorker. Shared flags
 * _carregat, _saved, _tancat and _loadcount decide which handlers act, and panes are closed
 * through Functions.TancarDocument with headers built from idiomas text plus the document id.
 */
#region using

using System;
using System.Windows;
using System.Windows.Controls;
using TelleZo.Resources.idiomas;
using Sys.CoreGestor.BLL.Security;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Scheduler;
using Sys.CoreGestor.BLL.Documents;

#endregion

namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Lógica de interacción para Documents.xaml
    /// </summary>
    public partial class Documents
    {
        #region Private Functions

        /// <summary>
        /// Acts only when the current type is Comanda; for any other type nothing happens and
        /// busyIndicator is left as it is. After a Yes/No question, both answers queue their UI
        /// work through Dispatcher.BeginInvoke, and both clear busyIndicator.IsBusy at the end.
        /// </summary>
        private void DeGenerateDocument()
        {
            // Controlar
            if (_tipusDocument == (int)Document.TipusDocument.Comanda)
            {
                // The question text is two idiomas resources joined by a line break.
                MessageBoxResult r = MessageBox.Show(idiomas.mb_documents_17 + Environment.NewLine + idiomas.mb_documents_18, idiomas.mb_atencion, MessageBoxButton.YesNo, MessageBoxImage.Asterisk);
                if (r == MessageBoxResult.Yes)
                {
                    // On Yes, the acceptance checkboxes and date are cleared, the row's acceptance
                    // date is nulled, the document is unlocked and the gestor is saved, in that
                    // order, so Save persists the reverted state.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        ModificarEstat();
                        ChkAcceptatComanda.IsChecked = false;
                        ChkAcceptat.IsChecked = false;
                        DataAcceptat.SelectedDate = null;

                        // Clears the stored acceptance date on the row itself, matching
                        // DataAcceptat being emptied on screen.
                        _gestorPressupost.FilaPressupost.SetDataAcceptacioNull();
                        // -1 is the "no lock" value: Documents_Loaded only treats
                        // Id_UsuariBloqueig values above -1 as a lock held by someone.
                        _gestorPressupost.FilaDocument.Id_UsuariBloqueig = -1;

                        // _saved records the outcome of Save, and only a successful save goes on
                        // to reopen the document.
                        _saved = _gestorPressupost.Save();

                        if (_saved)
                        {
                            // Button states match those Documents_Loaded sets for an already
                            // stored document, except that BtGenerar is enabled here
                            // unconditionally.
                            BtAfegir.IsEnabled = false;
                            BtEliminar.IsEnabled = true;
                            BtImprimir.IsEnabled = true;
                            BtGenerar.IsEnabled = true;
                            BtDocument.IsEnabled = true;

                            // Posem el text del boto a 'generar pedido'
                            BtGenerarText.Text = idiomas.generar_pedido;
                            // Set before the new editor is built so that the constructor below
                            // receives this type together with the same id, numbering and number.
                            _tipusDocument = 1;

                            MessageBox.Show(idiomas.mb_documents_19, idiomas.mb_documents_20, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                            // A fresh editor is opened in the same RadPaneGroup for the same
                            // document, and EditarDocument is called on it before the old pane is
                            // closed.
                            Documents d = new Documents(_id_Document, _tipusDocument, _id_Numeracio, _numeroDocument);
                            d.RadPaneGroup = RadPaneGroup;
                            d.EditarDocument();

                            // Passes the Pedido header and the Presupuesto header for this
                            // Id_Document to Functions.TancarDocument.
                            Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Pedido + Id_Document, idiomas.Document_Header_Presupuesto + Id_Document);

                        }
                        else MessageBox.Show(idiomas.mb_documents_21 + Environment.NewLine + idiomas.mb_documents_22, idiomas.mb_error, MessageBoxButton.OK, MessageBoxImage.Error);

                        // Ocultar Busy Indicator
                        busyIndicator.IsBusy = false;
                    }), System.Windows.Threading.DispatcherPriority.Normal);
                }
                else
                {
                    // Ocultar Busy Indicator
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // On No, the Comanda acceptance box is ticked again, so the screen keeps
                        // showing the document as accepted.
                        ChkAcceptatComanda.IsChecked = true;
                        busyIndicator.IsBusy = false;
                    }), System.Windows.Threading.DispatcherPriority.Normal);
                }
            }
        }

        /// <summary>
        /// Exit button. A valid document runs its type's Finalitzar method and then closes its
        /// pane. An invalid one asks whether to leave anyway: Yes closes the panes without
        /// finalizing, and No leaves the editor open with nothing changed.
        /// </summary>
        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            
            if (IsValidDocument())
            {
                switch (_tipusDocument)
                {
                    case (int)Document.TipusDocument.Pressupost:
                        FinalitzarPressupost();
                        // The header gets the id only when the document has one. For example, with
                        // _id_Document 15 the header is Document_Header_Presupuesto followed by
                        // "15", while 0 or less uses the bare header. The second argument is a
                        // fixed literal for each type.
                        if (_id_Document > 0) Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Presupuesto + _id_Document, "Presupuestos");
                        else Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Presupuesto, "Presupuestos");
                        break;
                    case (int)Document.TipusDocument.Comanda:
                        FinalitzarComanda();
                        // A Comanda closes two panes: the Presupuesto header and then the Pedido
                        // header, each with or without the id.
                        if (_id_Document > 0) Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Presupuesto + _id_Document, "Presupuestos");
                        else Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Presupuesto, "Presupuestos");
                            
                        if (_id_Document > 0) Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Pedido + _id_Document, "Pedidos");
                        else Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Pedido, "Pedidos");
                        break;
                    case (int)Document.TipusDocument.Albara:
                        FinalitzarAlbara();
                        if (_id_Document > 0) Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Albaran + _id_Document, "Albaranes");
                        else Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Albaran, "Albaranes");
                        break;
                    case (int)Document.TipusDocument.Factura:
                        FinalitzarFactura();
                        if (_id_Document > 0) Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Factura + _id_Document, "Facturas");
                        else Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Factura, "Facturas");
                        break;
                }
            }
            else
            {
                // This branch never calls a Finalitzar method, so leaving through Yes skips the
                // finalizing done in the valid branch.
                MessageBoxResult r = MessageBox.Show(idiomas.mb_documento_salir_con_errores, idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (r == MessageBoxResult.Yes)
                {
                    // Tancar document
                    switch (_tipusDocument)
                    {
                        case (int)Document.TipusDocument.Pressupost:
                            // Tests the Id_Document property, while the valid branch tests the
                            // _id_Document field; both branches append _id_Document to the header.
                            if (Id_Document > 0) Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Presupuesto + _id_Document, "Presupuestos");
                            else Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Presupuesto, "Presupuestos");
                            break;
                        case (int)Document.TipusDocument.Comanda:
                            if (Id_Document > 0) Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Presupuesto + _id_Document, "Presupuestos");
                            else Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Presupuesto, "Presupuestos");

                            if (Id_Document > 0) Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Pedido + _id_Document, "Pedidos");
                            else Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Pedido, "Pedidos");
                            break;
                        case (int)Document.TipusDocument.Albara:
                            if (Id_Document > 0) Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Albaran + _id_Document, "Albaranes");
                            else Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Albaran, "Albaranes");
                            break;
                        case (int)Document.TipusDocument.Factura:
                            if (Id_Document > 0) Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Factura + _id_Document, "Facturas");
                            else Functions.TancarDocument(RadPaneGroup, idiomas.Document_Header_Factura, "Facturas");
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// _changinTariff is set to false so the Recalcular call made from this button receives
        /// false. The busy text includes the document number.
        /// </summary>
        private void BtRecalcular_Click(object sender, RoutedEventArgs e)
        {
            _changinTariff = false;

            busyIndicator.BusyContent = idiomas.recalculando_documento + " " + _numeroDocument + "...";
            busyIndicator.IsBusy = true;
            // The task name is recorded in _arguments before the thread starts.
            _arguments = "Calculating";
            // The thread is marked background so it does not keep the process alive. It is also
            // set to STA before Start, because the apartment state cannot be set once the thread
            // is running.
            var thread = new System.Threading.Thread(Recalculate);
            thread.SetApartmentState(System.Threading.ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Runs on the background thread, but its whole body is posted to the Dispatcher. The
        /// recalculation and the refresh therefore run on the UI thread, and the thread ends as
        /// soon as the post is made.
        /// </summary>
        void Recalculate()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                // Marks the document as modified before the closed check, so this happens even
                // when the recalculation is refused.
                ModificarEstat();
                // When _tancat is true, nothing is recalculated and a message is shown instead.
                if (!_tancat)
                {
                    switch (TipusDocument)
                    {
                        // For each type, the lines are recalculated first and the base is
                        // refreshed afterwards with true. Pressupost and Comanda share the
                        // Pressupost routines.
                        case (int)Document.TipusDocument.Pressupost:
                            RecalcularPressupost(_changinTariff);
                            RefreshBasePressupost(true);
                            break;
                        case (int)Document.TipusDocument.Comanda:
                            RecalcularPressupost(_changinTariff);
                            RefreshBasePressupost(true);
                            break;
                        case (int)Document.TipusDocument.Albara:
                            RecalcularAlbara(_changinTariff);
                            RefreshBaseAlbara(true);
                            break;
                        case (int)Document.TipusDocument.Factura:
                            RecalcularFactura(_changinTariff);
                            RefreshBaseFactura(true);
                            break;
                    }
                }
                else
                    MessageBox.Show(idiomas.mb_documents_23, idiomas.mb_documents_24, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                // Cleared on both paths, which ends the busy state that BtRecalcular_Click turned
                // on.
                busyIndicator.IsBusy = false;
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// _loadcount cycles 1, 2, 1, 2 across Loaded events. For example, first load 0→1 runs the
        /// body, the second goes 1→2 and is skipped once _carregat is true, and the third resets
        /// 2→0→1 and runs again. The body also runs whenever _carregat is still false.
        /// </summary>
        private void Documents_Loaded(object sender, RoutedEventArgs e)
        {
            if (_loadcount >= 2) _loadcount = 0;
            _loadcount++;

            if (_loadcount == 1 || !_carregat)
            {
                // _carregat is set true just before the check below, so that check always passes
                // and only the outer condition decides whether the body runs.
                _carregat = true;

                if (_carregat)
                {               
                    switch (TipusDocument)
                    {
                        case (int)Document.TipusDocument.Pressupost:
                            // A lock value above -1 that differs from the current user's
                            // Id_UsuariEmpresa means another user holds the document. The user is
                            // told who when that user can be loaded. The whole control is then
                            // disabled, and the last pane in RadPaneGroup is made closable so the
                            // pane can still be shut.
                            if (_gestorPressupost != null && _gestorPressupost.FilaDocument.Id_UsuariBloqueig > -1 && _gestorPressupost.FilaDocument.Id_UsuariBloqueig != UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa)
                            {
                                // Usuari is disposable, and the using block releases it once the
                                // name has been read.
                                using (var userbloqueig = new Usuari())
                                {
                                    userbloqueig.fillUsuari(_gestorPressupost.FilaDocument.Id_UsuariBloqueig);
                                    if (userbloqueig.Loaded)
                                        MessageBox.Show(idiomas.mb_el_documento_esta_siendo_utilizado_por + userbloqueig.FilaUsuari.NomUsuari + ".", idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Warning);
                                    else
                                        MessageBox.Show(idiomas.mb_el_documento_esta_siendo_utilizado, idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Warning);
                                    IsEnabled = false;
                                    ((RadDocumentPane)RadPaneGroup.Items[RadPaneGroup.Items.Count - 1]).CanUserClose = true;
                                }
                            }

                            // Totals are refreshed with false whether or not the document is
                            // locked.
                            RefreshTotalPressupost(false);
                            break;
                        case (int)Document.TipusDocument.Comanda:
                            // Same lock check as for Pressupost, on the shared _gestorPressupost.
                            if (_gestorPressupost != null && _gestorPressupost.FilaDocument.Id_UsuariBloqueig > -1 && _gestorPressupost.FilaDocument.Id_UsuariBloqueig != UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa)
                            {
                                using (var userbloqueig = new Usuari())
                                {
                                    userbloqueig.fillUsuari(_gestorPressupost.FilaDocument.Id_UsuariBloqueig);
                                    if (userbloqueig.Loaded)
                                        MessageBox.Show(idiomas.mb_el_documento_esta_siendo_utilizado_por + userbloqueig.FilaUsuari.NomUsuari + ".", idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Warning);
                                    else
                                        MessageBox.Show(idiomas.mb_el_documento_esta_siendo_utilizado, idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Warning);
                                    IsEnabled = false;
                                    ((RadDocumentPane)RadPaneGroup.Items[RadPaneGroup.Items.Count - 1]).CanUserClose = true;
                                }
                            }

                            RefreshTotalPressupost(false);
                            break;
                        case (int)Document.TipusDocument.Albara:
                            // Same lock check, reading the lock from the Albara gestor.
                            if (_gestorAlbara != null && _gestorAlbara.FilaDocument.Id_UsuariBloqueig > -1 && _gestorAlbara.FilaDocument.Id_UsuariBloqueig != UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa)
                            {
                                using (var userbloqueig = new Usuari())
                                {
                                    userbloqueig.fillUsuari(_gestorAlbara.FilaDocument.Id_UsuariBloqueig);
                                    if (userbloqueig.Loaded)
                                        MessageBox.Show(idiomas.mb_el_documento_esta_siendo_utilizado_por + userbloqueig.FilaUsuari.NomUsuari + ".", idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Warning);
                                    else
                                        MessageBox.Show(idiomas.mb_el_documento_esta_siendo_utilizado, idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Warning);
                                    IsEnabled = false;
                                    ((RadDocumentPane)RadPaneGroup.Items[RadPaneGroup.Items.Count - 1]).CanUserClose = true;
                                }
                            }

                            RefreshTotalAlbara(false);
                            break;
                        case (int)Document.TipusDocument.Factura:
                            // Same lock check, reading the lock from the Factura gestor.
                            if (_gestorFactura != null && _gestorFactura.FilaDocument.Id_UsuariBloqueig > -1 && _gestorFactura.FilaDocument.Id_UsuariBloqueig != UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa)
                            {
                                using (var userbloqueig = new Usuari())
                                {
                                    userbloqueig.fillUsuari(_gestorFactura.FilaDocument.Id_UsuariBloqueig);
                                    if (userbloqueig.Loaded)
                                        MessageBox.Show(idiomas.mb_el_documento_esta_siendo_utilizado_por + userbloqueig.FilaUsuari.NomUsuari + ".", idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Warning);
                                    else
                                        MessageBox.Show(idiomas.mb_el_documento_esta_siendo_utilizado, idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Warning);
                                    IsEnabled = false;
                                    ((RadDocumentPane)RadPaneGroup.Items[RadPaneGroup.Items.Count - 1]).CanUserClose = true;
                                }
                            }

                            RefreshTotalFactura(false);
                            break;
                    }

                    // A positive id means a stored document. It counts as saved, BtAfegir is
                    // disabled, and the delete, print and document buttons are enabled.
                    if (_id_Document > 0)
                    {
                        _saved = true;
                        BtAfegir.IsEnabled = false;
                        BtEliminar.IsEnabled = true;
                        BtImprimir.IsEnabled = true;

                        // Only a Factura keeps BtGenerar disabled; every other type can generate.
                        if (TipusDocument == (int)Document.TipusDocument.Factura)
                            BtGenerar.IsEnabled = false;
                        else
                            BtGenerar.IsEnabled = true;

                        BtDocument.IsEnabled = true;                        

                        // DocumentTancat runs after the buttons are enabled, so it has the final
                        // say on their state.
                        DocumentTancat();

                        // Si estem carregant una factura l'hem de bloquejar en modalitat lectura
                        if (_tipusDocument == (int)Document.TipusDocument.Factura) BloquejarFactura();
                    }
                }               
            }
        }

        private void Documents_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        private void TxtDataDocument_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marks the document modified on every date selection once loaded, including the first
            // selection that the check below ignores.
            if (_carregat) ModificarEstat();
            // RemovedItems being empty means this is the first selection and not a user change.
            // A cleared date (null SelectedValue) is not written to the row.
            if (_carregat && e.RemovedItems.Count > 0 && TxtDataDocument.SelectedValue.HasValue)
            {
                // The chosen date is written to the row of the gestor for this type; Pressupost
                // and Comanda both write to _gestorPressupost.
                switch (TipusDocument)
                {
                    case (int)Document.TipusDocument.Pressupost:
                        _gestorPressupost.FilaDocument.DataDocument = TxtDataDocument.SelectedValue.Value;
                        break;
                    case (int)Document.TipusDocument.Comanda:
                        _gestorPressupost.FilaDocument.DataDocument = TxtDataDocument.SelectedValue.Value;

                        break;
                    case (int)Document.TipusDocument.Albara:
                        _gestorAlbara.FilaDocument.DataDocument = TxtDataDocument.SelectedValue.Value;
                        break;
                    case (int)Document.TipusDocument.Factura:
                        _gestorFactura.FilaDocument.DataDocument = TxtDataDocument.SelectedValue.Value;
                        break;
                }
            }
        }

        /// <summary>
        /// Adding a line runs in _backgroundWorker, and _arguments tells it which add routine to
        /// use, with Comanda using the Pressupost one. While the worker is busy, a click starts
        /// nothing; calling RunWorkerAsync again on a busy BackgroundWorker would throw
        /// InvalidOperationException.
        /// </summary>
        private void BtAfegirMaterial_Click(object sender, RoutedEventArgs e)
        {
            switch (TipusDocument)
            {
                case (int)Document.TipusDocument.Pressupost:
                    if (!_backgroundWorker.IsBusy)
                    {
                        busyIndicator.BusyContent = idiomas.agregando_linea;
                        busyIndicator.IsBusy = true;
                        _arguments = "AddingModelPressupost";
                        _backgroundWorker.RunWorkerAsync();
                    }
                    break;
                case (int)Document.TipusDocument.Comanda:
                    if (!_backgroundWorker.IsBusy)
                    {
                        busyIndicator.BusyContent = idiomas.agregando_linea;
                        busyIndicator.IsBusy = true;
                        _arguments = "AddingModelPressupost";
                        _backgroundWorker.RunWorkerAsync();
                    }
                    break;
                case (int)Document.TipusDocument.Albara:
                    if (!_backgroundWorker.IsBusy)
                    {
                        busyIndicator.BusyContent = idiomas.agregando_linea;
                        busyIndicator.IsBusy = true;
                        _arguments = "AddingModelAlbara";
                        _backgroundWorker.RunWorkerAsync();
                    }
                    break;
                case (int)Document.TipusDocument.Factura:
                    if (!_backgroundWorker.IsBusy)
                    {
                        busyIndicator.BusyContent = idiomas.agregando_linea;
                        busyIndicator.IsBusy = true;
                        _arguments = "AddingModelFactura";
                        _backgroundWorker.RunWorkerAsync();
                    }
                    break;
            }

            // Runs right after the worker is started, not when it finishes, so it reflects the
            // grid selection at the moment of the click.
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
        /// After confirmation, and only with at least one grid row selected, the steps run in this
        /// order: delete the line, mark the document modified, reload the lines, renumber them,
        /// recompute totals with true, and refresh the selection state.
        /// </summary>
        private void BtEliminarMaterial_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult r = MessageBox.Show(idiomas.mb_documents_25, idiomas.mb_eliminar_registro, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (r == MessageBoxResult.Yes)
            {
                switch (TipusDocument)
                {
                    case (int)Document.TipusDocument.Pressupost:
                        if (RadGridLinies.SelectedItems.Count > 0)
                        {
                            EliminarLiniaPressupost();
                            ModificarEstat();
                            RefreshLiniesPressupost();
                            ReorderLiniesPressupost();
                            RefreshTotalPressupost(true);
                            SelectionChangedPresspost();
                        }
                        break;
                    case (int)Document.TipusDocument.Comanda:
                        // Comanda runs the Pressupost routines, including
                        // SelectionChangedPresspost.
                        if (RadGridLinies.SelectedItems.Count > 0)
                        {
                            EliminarLiniaPressupost();
                            ModificarEstat();
                            RefreshLiniesPressupost();
                            ReorderLiniesPressupost();
                            RefreshTotalPressupost(true);
                            SelectionChangedPresspost();
                        }
                        break;
                    case (int)Document.TipusDocument.Albara:
                        if (RadGridLinies.SelectedItems.Count > 0)
                        {
                            EliminarLiniaAlbara();
                            ModificarEstat();
                            RefreshLiniesAlbara();
                            ReorderLiniesAlbara();
                            RefreshTotalAlbara(true);
                            SelectionChangedAlbara();
                        }
                        break;
                    case (int)Document.TipusDocument.Factura:
                        if (RadGridLinies.SelectedItems.Count > 0)
                        {
                            EliminarLiniaFactura();
                            ModificarEstat();
                            RefreshLiniesFactura();
                            ReorderLiniesFactura();
                            RefreshTotalFactura(true);
                            SelectionChangedFactura();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Each type's selection routine runs first. The copy, delete and discount buttons are then
        /// disabled when nothing is selected; otherwise DocumentTancat decides their state.
        /// </summary>
        private void RadGridLinies_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            switch (TipusDocument)
            {
                case (int)Document.TipusDocument.Pressupost:
                    SelectionChangedPresspost();
                    break;
                case (int)Document.TipusDocument.Comanda:
                    // Comanda has its own selection routine here, unlike the other Comanda paths
                    // in this file.
                    SelectionChangedComanda();
                    break;
                case (int)Document.TipusDocument.Albara:
                    SelectionChangedAlbara();
                    break;
                case (int)Document.TipusDocument.Factura:
                    SelectionChangedFactura();
                    break;
            }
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
    }
}
