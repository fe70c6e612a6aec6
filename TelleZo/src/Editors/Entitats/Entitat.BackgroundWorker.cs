/*
 * Runs an entity editor's saving, deleting and document-opening work on a background worker, then
 * finishes it on the UI thread. DoWork picks its branch from the _arguments string ("Saving",
 * "Deleting" or "Editing") and the entity kind in _tipusentitat: client, supplier, sales rep or
 * bank. DoWork runs off the UI thread, so every tab, button or dialog change it makes is queued
 * through Dispatcher.BeginInvoke. The _saved flag set by DoWork is read by RunWorkerCompleted to
 * choose the result message and to decide whether to close the host window. RunWorkerCompleted
 * also opens the selected document in the "Editing" case and clears the busy indicator.
 */
#region Using

using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using TelleZo.Properties;
using Telerik.Windows.Data;
using TelleZo.Resources.idiomas;
using TelleZo.Editors.Documents;

using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Documents.Compra;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL;
using Sys.CoreGestor.DAL.FamiliesArticles;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.BLL.Documents;


#endregion

namespace TelleZo.Editors.Entitats
{
    public partial class Entitat : Grid
    {
        #region BackgroundWorker

        /// <summary>
        /// Worker body. _arguments and _tipusentitat must be set before the worker starts, because
        /// it reads them directly. Unknown argument or kind values fall through every branch and do
        /// nothing.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Each entity's own Save result goes into _saved. After a save, RunWorkerCompleted
            // shows a success or error message based on this flag and closes the window only on
            // success.
            if (_arguments == "Saving")
            {
                switch (_tipusentitat)
                {
                    case (int)FunctionsMimezo.TipusEntitat.Client:
                        // For clients, the follow-up steps need a successful save and a row that
                        // is still attached to its table. The other kinds check only the save
                        // result.
                        _saved = _gestorClients.Save();

                        if (_saved && _gestorClients.FilaClient.RowState != DataRowState.Detached)
                        {
                            // A negative _id marks a record that was new before this save. Only
                            // then is the shared counter advanced, so saving an existing record
                            // never uses up a number. With no client numbering series (the code
                            // was set to "1"), there is no counter to advance.
                            if (_id < 0 && _gestorNumeracions.FilaNumeracio != null)
                            {
                                long Contador = 1;
                                // The pattern matches the trailing run of digits, up to the whole
                                // code's length. For "00099" (length 5) the match is "00099",
                                // which parses to 99, so Contador becomes 100. If the code ends in
                                // a non-digit, the match is empty and long.Parse throws a
                                // FormatException.
                                System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("([0-9]{0," + _gestorNumeracions.FilaNumeracio.Numeracio.Length + "})$");
                                Contador = (long.Parse(re.Match(_gestorNumeracions.FilaNumeracio.Numeracio).Value) + 1);
                                string StrNumeracio = string.Empty;
                                // Left-pads with zeros so the new code keeps the old length. For
                                // "00099", 5 - 3 = 2 zeros gives "00100". For "99", the counter
                                // 100 is longer than the code, so no zeros are added and the code
                                // grows to "100".
                                while (StrNumeracio.Length < _gestorNumeracions.FilaNumeracio.Numeracio.Length - Contador.ToString().Length)
                                    StrNumeracio += "0";

                                _gestorNumeracions.FilaNumeracio.Numeracio = StrNumeracio + Contador.ToString();

                                // The numbering row is saved only after the entity save has
                                // succeeded. A failed entity save therefore leaves the counter as
                                // it was.
                                _gestorNumeracions.Save();
                            }
                            // Id takes the id of the row that was just saved, so later operations
                            // on this editor address the stored record.
                            Id = _gestorClients.FilaClient.Id_Client;
                            // The tab is renamed from the generic "Client" key to one that carries
                            // the id, with a title built from the fiscal name. Delete is enabled
                            // because the record now exists. This is queued to the dispatcher
                            // because controls cannot be touched from the worker thread.
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Functions.CanviarNomPestanya(this.RadPaneGroup, "Client", "Client" + _gestorClients.FilaClient.Id_Client, "Cliente " + _gestorClients.FilaEntitat.NomFiscal);
                                BtEliminar.IsEnabled = true;
                            }), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                        break;
                    // The supplier save follows the same numbering logic as the client save,
                    // without the row-state check.
                    case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                        _saved = _gestorProveidors.Save();
                        if (_saved)
                        {
                            // This uses the same trailing-digit increment and zero padding as the
                            // client case, so "00099" becomes "00100".
                            if (_id < 0 && _gestorNumeracions.FilaNumeracio != null)
                            {
                                long Contador = 1;
                                System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("([0-9]{0," + _gestorNumeracions.FilaNumeracio.Numeracio.Length + "})$");
                                Contador = (long.Parse(re.Match(_gestorNumeracions.FilaNumeracio.Numeracio).Value) + 1);
                                string StrNumeracio = string.Empty;
                                while (StrNumeracio.Length < _gestorNumeracions.FilaNumeracio.Numeracio.Length - Contador.ToString().Length)
                                    StrNumeracio += "0";

                                _gestorNumeracions.FilaNumeracio.Numeracio = StrNumeracio + Contador.ToString();
                                _gestorNumeracions.Save();
                            }
                            Id = _gestorProveidors.FilaProveidor.Id_Proveidor;
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Functions.CanviarNomPestanya(this.RadPaneGroup, "Proveidor", "Proveidor" + _gestorProveidors.FilaProveidor.Id_Proveidor, "Proveedor " + _gestorProveidors.FilaEntitat.NomFiscal);
                                BtEliminar.IsEnabled = true;
                            }), System.Windows.Threading.DispatcherPriority.Normal);
                            // A second queued call refreshes the supplier group colours. It has
                            // the same priority as the rename and is queued after it, so it runs
                            // after the rename.
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                RefreshProveidorsGrupsColors(true);
                            }), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                        break;

                    // Sales reps and banks have no numbering series to advance. Success only sets
                    // Id and updates the tab and the delete button.
                    case (int)FunctionsMimezo.TipusEntitat.Comercial:
                        _saved = _gestorComercials.Save();
                        if (_saved)
                        {
                            Id = _gestorComercials.FilaComercial.Id_Comercial;

                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Functions.CanviarNomPestanya(this.RadPaneGroup, "Comercial", "Comercial" + _gestorComercials.FilaComercial.Id_Comercial, "Comercial " + _gestorComercials.FilaEntitat.NomFiscal);
                                BtEliminar.IsEnabled = true;
                            }), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                        break;

                    // The bank branch mirrors the sales rep branch, with bank-specific ids and tab
                    // names.
                    case (int)FunctionsMimezo.TipusEntitat.Banc:
                        _saved = _gestorBancs.Save();
                        if (_saved)
                        {
                            Id = _gestorBancs.FilaBanc.Id_Banc;
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Functions.CanviarNomPestanya(this.RadPaneGroup, "Banc", "Banc" + _gestorBancs.FilaBanc.Id_Banc, "Banco " + _gestorBancs.FilaEntitat.NomFiscal);
                                BtEliminar.IsEnabled = true;
                            }), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                        break;
                }
            }
            // Clients, suppliers and sales reps are deleted only when no document or link still
            // refers to them. Banks are deleted directly, and the save result alone decides
            // whether the deletion succeeded.
            if (_arguments == "Deleting")
            {
                switch (_tipusentitat)
                {
                    case (int)FunctionsMimezo.TipusEntitat.Client:
                        // The client's delivery notes, invoices and quotes are loaded by client
                        // id, and each into its own lookup object.
                        AlbaraVenda gestorAlbarans = new AlbaraVenda();
                        gestorAlbarans.fillAlbaransClient(_gestorClients.FilaClient.Id_Client);

                        FacturaVenda gestorFactures = new FacturaVenda();
                        gestorFactures.fillFacturesClient(_gestorClients.FilaClient.Id_Client);

                        PressupostVenda gestorPressupostos = new PressupostVenda();
                        gestorPressupostos.fillPressupostosClient(_gestorClients.FilaClient.Id_Client);

                        // Counts the rows that are not marked deleted and whose Id_Client matches.
                        // The three lookups are summed, so a single reference in any of them
                        // blocks the deletion.
                        int NRegistres = gestorAlbarans.DataSet.AlbaransVendaVista.Cast<DSDocuments.AlbaransVendaVistaRow>().Where(rowAlb => rowAlb.RowState != DataRowState.Deleted && rowAlb.Id_Client == _gestorClients.FilaClient.Id_Client).Count();
                        NRegistres += gestorPressupostos.DataSet.PressupostosVendaVista.Cast<DSDocuments.PressupostosVendaVistaRow>().Where(rowPre => rowPre.RowState != DataRowState.Deleted && rowPre.Id_Client == _gestorClients.FilaClient.Id_Client).Count();
                        NRegistres += gestorFactures.DataSet.FacturesVendaVista.Cast<DSDocuments.FacturesVendaVistaRow>().Where(rowFac => rowFac.RowState != DataRowState.Deleted && rowFac.Id_Client == _gestorClients.FilaClient.Id_Client).Count();

                        // With no references, Delete only marks the row, and Save pushes the
                        // change. If that save fails, a warning dialog combining resource strings
                        // and the fiscal name is queued.
                        if (NRegistres == 0)
                        {
                            _gestorClients.FilaClient.Delete();
                            _saved = _gestorClients.Save();
                            if (!_saved)
                                Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Controls.Notificacio notificacio = new Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia, idiomas.mb_entitat_1 + _gestorClients.FilaEntitat.NomFiscal.ToString() + idiomas.mb_se_esta_utilizando_en_la_aplicacion, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");

                                    notificacio.ShowDialog();
                                    notificacio.Dispose();
                                }), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                        else
                        {
                            // When documents still refer to the client, nothing is deleted and a
                            // warning is queued instead.
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Controls.Notificacio notificacio = new Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia, idiomas.mb_entitat_2, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");

                                notificacio.ShowDialog();
                                notificacio.Dispose();
                            }), System.Windows.Threading.DispatcherPriority.Normal); ;
                        }

                        // The lookups are disposed on both paths. The queued dialogs read only
                        // _gestorClients, not these objects.
                        gestorAlbarans.Dispose();
                        gestorFactures.Dispose();
                        gestorPressupostos.Dispose();
                        break;
                    case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                        // The supplier lookups load all article-supplier links and all purchase
                        // notes, orders and invoices without a supplier filter. The Id_Proveidor
                        // comparison in the counts below does the filtering.
                        Article gestorArticles = new Article();
                        gestorArticles.fillAllArticlesProveidorsSeries();

                        AlbaraCompra gestorAlbaransProveidor = new AlbaraCompra();
                        gestorAlbaransProveidor.fillAlbarans();

                        ComandaCompra gestorComandesProveidor = new ComandaCompra();
                        gestorComandesProveidor.fillComandes();

                        FacturaCompra gestorFacturesProveidor = new FacturaCompra();
                        gestorFacturesProveidor.fillFactures();

                        // The supplier deletion is blocked if any article is linked to the
                        // supplier or any purchase document names it.
                        int NRegistres2 = gestorArticles.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>().Where(rowPro => rowPro.RowState != DataRowState.Deleted && rowPro.Id_Proveidor == _gestorProveidors.FilaProveidor.Id_Proveidor).Count();
                        NRegistres2 += gestorAlbaransProveidor.DataSet.AlbaransCompraVista.Cast<DSDocuments.AlbaransCompraVistaRow>().Where(rowAlb => rowAlb.RowState != DataRowState.Deleted && rowAlb.Id_Proveidor == _gestorProveidors.FilaProveidor.Id_Proveidor).Count();
                        NRegistres2 += gestorComandesProveidor.DataSet.ComandesCompraVista.Cast<DSDocuments.ComandesCompraVistaRow>().Where(rowCom => rowCom.RowState != DataRowState.Deleted && rowCom.Id_Proveidor == _gestorProveidors.FilaProveidor.Id_Proveidor).Count();
                        NRegistres2 += gestorFacturesProveidor.DataSet.FacturesCompraVista.Cast<DSDocuments.FacturesCompraVistaRow>().Where(rowFac => rowFac.RowState != DataRowState.Deleted && rowFac.Id_Proveidor == _gestorProveidors.FilaProveidor.Id_Proveidor).Count();

                        // The delete-or-warn pattern is the same as for clients, with
                        // supplier-specific warning strings.
                        if (NRegistres2 == 0)
                        {
                            _gestorProveidors.FilaProveidor.Delete();
                            _saved = _gestorProveidors.Save();
                            if (!_saved)
                                Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Controls.Notificacio notificacio = new Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia, idiomas.mb_entitat_3 + _gestorProveidors.FilaEntitat.NomFiscal.ToString() + idiomas.mb_se_esta_utilizando_en_la_aplicacion, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");

                                    notificacio.ShowDialog();
                                    notificacio.Dispose();
                                }), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                        else
                        {
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Controls.Notificacio notificacio = new Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia, idiomas.mb_el_proveedor + _gestorProveidors.FilaEntitat.NomFiscal.ToString() + idiomas.mb_no_se_puede_eliminar_porque_se_esta_utilizando_en_la_aplicacion, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");

                                notificacio.ShowDialog();
                                notificacio.Dispose();
                            }), System.Windows.Threading.DispatcherPriority.Normal);
                        }

                        // The four supplier lookups are released whether or not the deletion
                        // happened.
                        gestorArticles.Dispose();
                        gestorAlbaransProveidor.Dispose();
                        gestorComandesProveidor.Dispose();
                        gestorFacturesProveidor.Dispose();
                        break;
                    case (int)FunctionsMimezo.TipusEntitat.Comercial:
                        // The sales rep lookups are filled by the rep's id. The counts below
                        // therefore take every non-deleted row without comparing ids again.
                        AlbaraVenda gestorAlbaransComercials = new AlbaraVenda();
                        gestorAlbaransComercials.fillAlbaransComercial(_gestorComercials.FilaComercial.Id_Comercial);

                        FacturaVenda gestorFacturesComercials = new FacturaVenda();
                        gestorFacturesComercials.fillFacturesComercial(_gestorComercials.FilaComercial.Id_Comercial);

                        PressupostVenda gestorPressupostoComercials = new PressupostVenda();
                        gestorPressupostoComercials.fillPressupostosComercial(_gestorComercials.FilaComercial.Id_Comercial);

                        int NRegistres3 = gestorAlbaransComercials.DataSet.AlbaransVendaVista.Cast<DSDocuments.AlbaransVendaVistaRow>().Where(rowAlb => rowAlb.RowState != DataRowState.Deleted).Count();
                        NRegistres3 += gestorPressupostoComercials.DataSet.PressupostosVendaVista.Cast<DSDocuments.PressupostosVendaVistaRow>().Where(rowPre => rowPre.RowState != DataRowState.Deleted).Count();
                        NRegistres3 += gestorFacturesComercials.DataSet.FacturesVendaVista.Cast<DSDocuments.FacturesVendaVistaRow>().Where(rowFac => rowFac.RowState != DataRowState.Deleted).Count();

                        // The sales rep is deleted only when the three counts add to zero.
                        // Otherwise a warning naming the rep is queued.
                        if (NRegistres3 == 0)
                        {
                            _gestorComercials.FilaComercial.Delete();
                            _saved = _gestorComercials.Save();
                            if (!_saved)
                                Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Controls.Notificacio notificacio = new Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia, idiomas.mb_entitat_4 + _gestorComercials.FilaEntitat.NomFiscal.ToString() + idiomas.mb_se_esta_utilizando_en_la_aplicacion, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");

                                    notificacio.ShowDialog();
                                    notificacio.Dispose();
                                }), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                        else
                        {
                            Dispatcher.BeginInvoke(new Action(() =>
                            {

                                Controls.Notificacio notificacio = new Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia, idiomas.mb_el_comercial + _gestorComercials.FilaEntitat.NomFiscal.ToString() + idiomas.mb_no_se_puede_eliminar_porque_se_esta_utilizando_en_la_aplicacion, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");

                                notificacio.ShowDialog();
                                notificacio.Dispose();
                            }), System.Windows.Threading.DispatcherPriority.Normal);
                        }

                        // The sales rep lookups are disposed on both paths.
                        gestorAlbaransComercials.Dispose();
                        gestorFacturesComercials.Dispose();
                        gestorPressupostoComercials.Dispose();

                        break;
                    // No reference count is made for banks. Any refusal must come from Save, which
                    // then triggers the in-use warning.
                    case (int)FunctionsMimezo.TipusEntitat.Banc:

                        _gestorBancs.FilaBanc.Delete();
                        _saved = _gestorBancs.Save();
                        if (!_saved)
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Controls.Notificacio notificacio = new Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia, idiomas.mb_entitat_5 + (_gestorBancs).FilaEntitat.NomFiscal.ToString() + idiomas.mb_se_esta_utilizando_en_la_aplicacion, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");

                                notificacio.ShowDialog();
                                notificacio.Dispose();
                            }), System.Windows.Threading.DispatcherPriority.Normal);

                        break;
                }
            }
            // In the editing case, the worker only waits half a second. The document itself is
            // opened in RunWorkerCompleted, on the UI thread.
            if (_arguments == "Editing")
            {
                System.Threading.Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Completion handler, which handles the second half of the job after DoWork returns. It
        /// reads the same _arguments value, plus the _saved flag that DoWork produced.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // The address list is refreshed first. Then a success or error message is chosen by
            // entity kind and by _saved.
            if (_arguments == "Saving")
            {
                RefreshDireccions();
                switch (_tipusentitat)
                {
                    case (int)FunctionsMimezo.TipusEntitat.Client:
                        if (_saved)
                            MessageBox.Show(idiomas.mb_entitat_6, idiomas.mb_informacion, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        else
                            MessageBox.Show(idiomas.mb_entitat_7, idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        break;
                    case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                        if (_saved)
                            MessageBox.Show(idiomas.mb_entitat_8, idiomas.mb_informacion, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        else
                            MessageBox.Show(idiomas.mb_entitat_9, idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        break;
                    case (int)FunctionsMimezo.TipusEntitat.Comercial:
                        if (_saved)
                            MessageBox.Show(idiomas.mb_entitat_10, idiomas.mb_informacion, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        else
                            MessageBox.Show(idiomas.mb_entitat_11, idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        break;
                    case (int)FunctionsMimezo.TipusEntitat.Banc:
                        if (_saved)
                            MessageBox.Show(idiomas.mb_entitat_12, idiomas.mb_informacion, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        else
                            MessageBox.Show(idiomas.mb_entitat_13, idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        break;
                }
                // The host window is closed after the message only when the save succeeded, so a
                // failed save leaves the form open to be corrected.
                if (containerWindow != null && _saved)
                    containerWindow.Close();
            }
            else if (_arguments == "Editing")
            {
                // _tipusDocument chooses which stored row (_rowPressupost, _rowComanda, _rowAlbara
                // or _rowFactura) supplies the id, numbering and number. Each case passes a type
                // code to the editor: 1 for quotes, 2 for orders, 3 for delivery notes and 4 for
                // invoices.
                switch (_tipusDocument)
                {
                    case (int)Document.TipusDocument.Pressupost:
                        // The document number and id are kept in fields before the editor is
                        // created and opened with the current pane group.
                        _numeroDocument = _rowPressupost.NumeroDocument;
                        _idDocument = _rowPressupost.Id_Document;
                        _Document = new Editors.Documents.Documents(_rowPressupost.Id_Document, 1, _rowPressupost.Id_Numeracio, _rowPressupost.NumeroDocument);
                        _Document.RadPaneGroup = RadPaneGroup;
                        _Document.EditarDocument();
                        break;
                    case (int)Document.TipusDocument.Comanda:
                        // The order case follows the same steps as the quote case, with type code
                        // 2.
                        _numeroDocument = _rowComanda.NumeroDocument;
                        _idDocument = _rowComanda.Id_Document;
                        _Document = new Editors.Documents.Documents(_rowComanda.Id_Document, 2, _rowComanda.Id_Numeracio, _rowComanda.NumeroDocument);
                        _Document.RadPaneGroup = RadPaneGroup;
                        _Document.EditarDocument();
                        break;
                    case (int)Document.TipusDocument.Albara:
                        // The delivery note case uses type code 3.
                        _numeroDocument = _rowAlbara.NumeroDocument;
                        _idDocument = _rowAlbara.Id_Document;
                        _Document = new Editors.Documents.Documents(_rowAlbara.Id_Document, 3, _rowAlbara.Id_Numeracio, _rowAlbara.NumeroDocument);
                        _Document.RadPaneGroup = RadPaneGroup;
                        _Document.EditarDocument();
                        break;
                    case (int)Document.TipusDocument.Factura:
                        // The invoice case uses type code 4.
                        _numeroDocument = _rowFactura.NumeroDocument;
                        _idDocument = _rowFactura.Id_Document;
                        _Document = new Editors.Documents.Documents(_rowFactura.Id_Document, 4, _rowFactura.Id_Numeracio, _rowFactura.NumeroDocument);
                        _Document.RadPaneGroup = RadPaneGroup;
                        _Document.EditarDocument();
                        break;
                }
            }
            // The busy indicator is cleared for every argument, including "Deleting", which has no
            // other completion step here.
            busyIndicator.IsBusy = false;
        }

        #endregion BackgroundWorker
    }
}
