/*
 * Runs the finishing steps of the sales document editor: editing an invoice line in a modal
 * material dialog, closing a document of each kind, deleting a document's stored files, and
 * showing the selected budget line. EditMatFactura opens MaterialDocument for _editingRowFactura
 * and, when it closes well, copies the row's non-null fields into the invoice dataset and
 * refreshes lines and totals. The four Finalitzar methods share one flow: offer to save pending
 * changes, call EliminarDocuments for a negative _id_Document when the user declines, then release
 * the lock in Id_UsuariBloqueig by setting it to -1 and saving. They rely on the shared fields
 * _saved, _id_Document and is_deleting. SelectionChangedPresspost fills the detail labels and
 * draws the line's model preview into Imatge.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.DAL.Documents;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

using TelleZo.Controls;
using TelleZo.Desing;

using Sys.CoreGestor.BLL.Security;



namespace TelleZo.Editors.Documents
{
    public partial class Documents : System.Windows.Controls.Grid
    {
        /// <summary>
        /// Reads the tariff and client pickers, shows the material dialog modally, and writes
        /// accepted edits back. busyIndicator is cleared at the end whether or not the dialog
        /// closed well, and the main window is enabled again on that same path.
        /// </summary>
        private void EditMatFactura()
        {
            // Stays null when no tariff is picked. A picked item is unboxed straight to int, so
            // SelectedItem must hold a boxed int or the cast throws.
            int? imtocarifa = null;
            if(searchingControlTarifa.SelectedItem != null)
                imtocarifa = (int)searchingControlTarifa.SelectedItem;
            // Same pattern for the client, except the selected item must be a boxed long.
            long? idclient = null;
            if (searchingControlClients.SelectedItem != null)
                idclient = (long)searchingControlClients.SelectedItem;
            // The ternary turns the nullable IsChecked into a plain bool, so an indeterminate
            // check box (null) counts as false.
            _mat = new MaterialDocument(_editingRowFactura, Document.TipusDocument.FACTURA, imtocarifa, idclient, false, ChkComptabilitzat.IsChecked == true ? true : false);
            // The main window stays disabled while ShowDialog blocks. Owner ties the dialog to
            // that window and ShowInTaskbar keeps it off the taskbar.
            System.Windows.Application.Current.MainWindow.IsEnabled = false;
            _mat.Owner = System.Windows.Application.Current.MainWindow;
            _mat.ShowInTaskbar = false;
            _mat.ShowDialog();

            // Edits reach the dataset only when the dialog reports GoodClosed; otherwise the
            // invoice table is left untouched. Each field is copied only when it is non-null in
            // the edited row, so a value that is null there leaves the dataset's value as it was.
            // Every copy looks the line up again by Id_FacturaVendaLinia. If no row has that id,
            // the typed FindBy returns null and the assignment throws.
            if (_mat.GoodClosed)
            {
                this.ModificarEstat();
                if (!_editingRowFactura.IsAltNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Alt = _editingRowFactura.Alt;
                if (!_editingRowFactura.IsAmpleNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Ample = _editingRowFactura.Ample;
                if (!_editingRowFactura.IsDescompteNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Descompte = _editingRowFactura.Descompte;
                if (!_editingRowFactura.IsDescripcioNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Descripcio = _editingRowFactura.Descripcio;
                if (!_editingRowFactura.IsId_ArticleNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Id_Article = _editingRowFactura.Id_Article;
                if (!_editingRowFactura.IsId_ColorNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Id_Color = _editingRowFactura.Id_Color;
                if (!_editingRowFactura.IsId_ProveidorNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Id_Proveidor = _editingRowFactura.Id_Proveidor;
                if (!_editingRowFactura.IsId_SerieNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Id_Serie = _editingRowFactura.Id_Serie;
                if (!_editingRowFactura.IsImagenSourceNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImagenSource = _editingRowFactura.ImagenSource;
                if (!_editingRowFactura.IsImatgeNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Imatge = _editingRowFactura.Imatge;
                if (!_editingRowFactura.IsImportCostOriginalNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportCostOriginal = _editingRowFactura.ImportCostOriginal;
                if (!_editingRowFactura.IsImportDescompteNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportDescompte = _editingRowFactura.ImportDescompte;
                if (!_editingRowFactura.IsImportIvaNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportIva = _editingRowFactura.ImportIva;
                if (!_editingRowFactura.IsImportLiniaNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportLinia = _editingRowFactura.ImportLinia;
                if (!_editingRowFactura.IsImportModelNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportModel = _editingRowFactura.ImportModel;
                if (!_editingRowFactura.IsImportModelOriginalNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportModelOriginal = _editingRowFactura.ImportModelOriginal;
                if (!_editingRowFactura.IsImportUnitariNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportUnitari = _editingRowFactura.ImportUnitari;
                if (!_editingRowFactura.IsImportUnitariOriginalNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ImportUnitariOriginal = _editingRowFactura.ImportUnitariOriginal;
                if (!_editingRowFactura.IsIvaPercentatgeNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).IvaPercentatge = _editingRowFactura.IvaPercentatge;
                if (!_editingRowFactura.IsPosicioNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Posicio = _editingRowFactura.Posicio;
                if (!_editingRowFactura.IsQuantitatNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Quantitat = _editingRowFactura.Quantitat;
                if (!_editingRowFactura.IsReferenciaArticleNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).ReferenciaArticle = _editingRowFactura.ReferenciaArticle;
                if (!_editingRowFactura.IsUbicacioNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Ubicacio = _editingRowFactura.Ubicacio;
                if (!_editingRowFactura.IsWizardNull())
                    _gestorFactura.DataSet.FacturesVendaLinies.FindById_FacturaVendaLinia(_editingRowFactura.Id_FacturaVendaLinia).Wizard = _editingRowFactura.Wizard;
                // The lines grid is refreshed first, then the totals are recalculated, passing the
                // dialog's ChangedPrice flag.
                this.RefreshLiniesFactura();
                this.RefreshTotalFactura(_mat.ChangedPrice);

            }

            // ChangedPrice is read above, before this Dispose. The dialog must not be used after
            // this line.
            _mat.Dispose();
            System.Windows.Application.Current.MainWindow.IsEnabled = true;

            busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Deletes every stored file attached to the current document, chosen by TipusDocument, and
        /// clears the shown document number. If TipusDocument matches none of the cases, the
        /// StoredFile object is created and disposed with nothing loaded or saved.
        /// </summary>
        private void EliminarDocuments()
        {
            long idDoc = 0;
            // This initial value is overwritten in every case. It only gives the variable a
            // definite value.
            Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto tipoObjeto = Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto.PRESSUPOSTVENDA;
            using (Sys.CoreGestor.BLL.StoredFiles.StoredFile ficheroAsociado = new Sys.CoreGestor.BLL.StoredFiles.StoredFile())
            {
                // The id and stored-file object type must match, because fillStoredFiles loads
                // rows by that pair.
                switch (TipusDocument)
                {
                    case (int)Document.TipusDocument.Pressupost:
                        idDoc = _gestorPressupost.FilaPressupost.Id_PressupostVenda;
                        tipoObjeto = Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto.PRESSUPOSTVENDA;
                        ficheroAsociado.fillStoredFiles(idDoc, tipoObjeto);
                        // Save is reached only when at least one stored file was loaded, so a
                        // document without files costs no write.
                        if (ficheroAsociado.Count > 0)
                        {
                            // The rows are copied into an array before deleting. Delete on a row
                            // in Added state removes it from the table, which would change the
                            // collection while it is being enumerated. Rows already marked Deleted
                            // are filtered out.
                            Sys.CoreGestor.DAL.StoredFiles.DSStoredFiles.StoredFilesRow[] rows = ficheroAsociado.DataSet.StoredFiles.Cast<Sys.CoreGestor.DAL.StoredFiles.DSStoredFiles.StoredFilesRow>().Where(rowFile => rowFile.RowState != DataRowState.Deleted).ToArray();
                            foreach (Sys.CoreGestor.DAL.StoredFiles.DSStoredFiles.StoredFilesRow row in rows)
                                row.Delete();

                            ficheroAsociado.Save();
                        }
                        // The document number box is emptied after the files are gone, even when
                        // there were none.
                        BtNumDocument.Text = "";
                        break;
                    // Orders read the id from _gestorPressupost.FilaPressupost and use the
                    // PRESSUPOSTVENDA type, so this branch does the same work as the budget
                    // branch.
                    case (int)Document.TipusDocument.Comanda:
                        idDoc = _gestorPressupost.FilaPressupost.Id_PressupostVenda;
                        tipoObjeto = Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto.PRESSUPOSTVENDA;
                        ficheroAsociado.fillStoredFiles(idDoc, tipoObjeto);
                        if (ficheroAsociado.Count > 0)
                        {
                            Sys.CoreGestor.DAL.StoredFiles.DSStoredFiles.StoredFilesRow[] rows = ficheroAsociado.DataSet.StoredFiles.Cast<Sys.CoreGestor.DAL.StoredFiles.DSStoredFiles.StoredFilesRow>().Where(rowFile => rowFile.RowState != DataRowState.Deleted).ToArray();
                            foreach (Sys.CoreGestor.DAL.StoredFiles.DSStoredFiles.StoredFilesRow row in rows)
                                row.Delete();

                            ficheroAsociado.Save();
                        }
                        BtNumDocument.Text = "";
                        break;
                    // Delivery notes take their id from _gestorAlbara and use the ALBARANVENDA
                    // object type.
                    case (int)Document.TipusDocument.Albara:
                        idDoc = _gestorAlbara.FilaAlbaran.Id_AlbaranVenda;
                        tipoObjeto = Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto.ALBARANVENDA;
                        ficheroAsociado.fillStoredFiles(idDoc, tipoObjeto);
                        if (ficheroAsociado.Count > 0)
                        {
                            Sys.CoreGestor.DAL.StoredFiles.DSStoredFiles.StoredFilesRow[] rows = ficheroAsociado.DataSet.StoredFiles.Cast<Sys.CoreGestor.DAL.StoredFiles.DSStoredFiles.StoredFilesRow>().Where(rowFile => rowFile.RowState != DataRowState.Deleted).ToArray();
                            foreach (Sys.CoreGestor.DAL.StoredFiles.DSStoredFiles.StoredFilesRow row in rows)
                                row.Delete();

                            ficheroAsociado.Save();
                        }
                        BtNumDocument.Text = "";
                        break;
                    // Invoices take their id from _gestorFactura and use the FACTURAVENDA object
                    // type.
                    case (int)Document.TipusDocument.Factura:
                        idDoc = _gestorFactura.FilaFactura.Id_FacturaVenda;
                        tipoObjeto = Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto.FACTURAVENDA;
                        ficheroAsociado.fillStoredFiles(idDoc, tipoObjeto);
                        if (ficheroAsociado.Count > 0)
                        {
                            Sys.CoreGestor.DAL.StoredFiles.DSStoredFiles.StoredFilesRow[] rows = ficheroAsociado.DataSet.StoredFiles.Cast<Sys.CoreGestor.DAL.StoredFiles.DSStoredFiles.StoredFilesRow>().Where(rowFile => rowFile.RowState != DataRowState.Deleted).ToArray();
                            foreach (Sys.CoreGestor.DAL.StoredFiles.DSStoredFiles.StoredFilesRow row in rows)
                                row.Delete();

                            ficheroAsociado.Save();
                        }
                        BtNumDocument.Text = "";
                        break;
                }
            }
        }

        /// <summary>
        /// Closes a budget in two phases. The first phase offers to save unsaved changes. The
        /// second always runs and releases the user lock. With _id_Document equal to 0, neither
        /// EliminarDocuments nor a lock release happens.
        /// </summary>
        private void FinalitzarPressupost()
        {
           
            // Once _saved is true the prompt is skipped, so a document saved earlier is not asked
            // about again.
            if (_gestorPressupost.DataSet.HasChanges() && !_saved)
            {
                // The message joins a localized prefix, the document number and a localized
                // question. Yes and No are the only answers.
                MessageBoxResult result = MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_26 + _gestorPressupost.FilaDocument.NumeroDocument.ToString() + TelleZo.Resources.idiomas.idiomas.mb_quieres_guardar_los_cambios, TelleZo.Resources.idiomas.idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (result == MessageBoxResult.Yes)
                {
                    // The lock is cleared before Save, so one save writes both the user's edits
                    // and the release.
                    _gestorPressupost.FilaDocument.Id_UsuariBloqueig = -1;
                    _saved = _gestorPressupost.Save();

                    if (_saved)
                    {
                        // After a successful save, adding is disabled and deleting, printing,
                        // generating and the document button are enabled.
                        BtAfegir.IsEnabled = false;
                        BtEliminar.IsEnabled = true;
                        BtImprimir.IsEnabled = true;
                        BtGenerar.IsEnabled = true;
                        BtDocument.IsEnabled = true;
                    }
                }
                else
                {
                    // Declining on a document whose _id_Document is negative removes its stored
                    // files. A positive id keeps them, and its changes are rejected in the second
                    // phase.
                    if (_id_Document < 0)
                        EliminarDocuments();
                }
            }
            // With a logged-in user, the lock is released only when no deletion is running and the
            // lock holder is that user. Without a user row, it is released for any positive id.
            if (UserSession.instance().CurrentUserGestor.FilaUsuari != null)
            {
                if (!is_deleting)
                {
                    if (_gestorPressupost.FilaDocument.Id_UsuariBloqueig == UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa)
                    {
                        if (_id_Document > 0)
                        {
                            // RejectChanges runs first and drops any edits the user declined, so
                            // this Save writes only the cleared lock. For example, answering No
                            // with _id_Document 12 while holding the lock rejects, sets -1 and
                            // saves. Answering Yes already set the lock to -1, so the owner check
                            // fails unless the user's own id is -1, and nothing is saved twice.
                            _gestorPressupost.DataSet.RejectChanges();
                            _gestorPressupost.FilaDocument.Id_UsuariBloqueig = -1;
                            _gestorPressupost.Save();
                        }
                    }
                }
            }
            else
            {
                // The same release without an owner check, used when no user row is available.
                if (_id_Document > 0)
                {
                    _gestorPressupost.DataSet.RejectChanges();
                    _gestorPressupost.FilaDocument.Id_UsuariBloqueig = -1;
                    _gestorPressupost.Save();
                }
            }
        }

        /// <summary>
        /// Same two phases as FinalitzarPressupost and also works on _gestorPressupost. Only the
        /// localized prompt prefix differs.
        /// </summary>
        private void FinalitzarComanda()
        {
            if (_gestorPressupost.DataSet.HasChanges() && !_saved)
            {
                MessageBoxResult result = MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_27 + _gestorPressupost.FilaDocument.NumeroDocument.ToString() + TelleZo.Resources.idiomas.idiomas.mb_quieres_guardar_los_cambios, TelleZo.Resources.idiomas.idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (result == MessageBoxResult.Yes)
                {
                    _gestorPressupost.FilaDocument.Id_UsuariBloqueig = -1;
                    _saved = _gestorPressupost.Save();

                    if (_saved)
                    {
                        BtAfegir.IsEnabled = false;
                        BtEliminar.IsEnabled = true;
                        BtImprimir.IsEnabled = true;
                        BtGenerar.IsEnabled = true;
                        BtDocument.IsEnabled = true;
                    }
                }
                else
                {
                    if (_id_Document < 0)
                        EliminarDocuments();
                }
            }
            if (UserSession.instance().CurrentUserGestor.FilaUsuari != null)
            {
                if (!is_deleting)
                {
                    if (_gestorPressupost.FilaDocument.Id_UsuariBloqueig == UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa)
                    {
                        if (_id_Document > 0)
                        {
                            _gestorPressupost.DataSet.RejectChanges();
                            _gestorPressupost.FilaDocument.Id_UsuariBloqueig = -1;
                            _gestorPressupost.Save();
                        }
                    }
                }
            }
            else
            {
                if (_id_Document > 0)
                {
                    _gestorPressupost.DataSet.RejectChanges();
                    _gestorPressupost.FilaDocument.Id_UsuariBloqueig = -1;
                    _gestorPressupost.Save();
                }
            }
        }

        /// <summary>
        /// Same two phases as FinalitzarPressupost, applied to _gestorAlbara and its document row.
        /// </summary>
        private void FinalitzarAlbara()
        {
            if (_gestorAlbara.DataSet.HasChanges() && !_saved)
            {
                MessageBoxResult result = MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_28 + this._gestorAlbara.FilaDocument.NumeroDocument.ToString() + TelleZo.Resources.idiomas.idiomas.mb_quieres_guardar_los_cambios, TelleZo.Resources.idiomas.idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (result == MessageBoxResult.Yes)
                {
                    _gestorAlbara.FilaDocument.Id_UsuariBloqueig = -1;
                    _saved = _gestorAlbara.Save();

                    if (_saved)
                    {
                        BtAfegir.IsEnabled = false;
                        BtEliminar.IsEnabled = true;
                        BtImprimir.IsEnabled = true;
                        BtGenerar.IsEnabled = true;
                        BtDocument.IsEnabled = true;
                    }
                }
                else
                {
                    if (_id_Document < 0)
                        EliminarDocuments();
                }
            }
            if (UserSession.instance().CurrentUserGestor.FilaUsuari != null)
            {
                if (!is_deleting)
                {
                    if (_gestorAlbara.FilaDocument.Id_UsuariBloqueig == UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa)
                    {
                        if (_id_Document > 0)
                        {
                            _gestorAlbara.DataSet.RejectChanges();
                            _gestorAlbara.FilaDocument.Id_UsuariBloqueig = -1;
                            _gestorAlbara.Save();
                        }
                    }
                }
            }
            else
            {
                if (_id_Document > 0)
                {
                    _gestorAlbara.DataSet.RejectChanges();
                    _gestorAlbara.FilaDocument.Id_UsuariBloqueig = -1;
                    _gestorAlbara.Save();
                }
            }
        }

        /// <summary>
        /// Same two phases as FinalitzarPressupost, applied to _gestorFactura. One difference
        /// follows after a successful save.
        /// </summary>
        private void FinalitzarFactura()
        {
            if (_gestorFactura.DataSet.HasChanges() && !_saved)
            {
                MessageBoxResult result = MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_29 + _gestorFactura.FilaDocument.NumeroDocument.ToString() + TelleZo.Resources.idiomas.idiomas.mb_quieres_guardar_los_cambios, TelleZo.Resources.idiomas.idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (result == MessageBoxResult.Yes)
                {
                    _gestorFactura.FilaDocument.Id_UsuariBloqueig = -1;
                    _saved = _gestorFactura.Save();

                    if (_saved)
                    {
                        BtAfegir.IsEnabled = false;
                        BtEliminar.IsEnabled = true;
                        BtImprimir.IsEnabled = true;
                        // Unlike the other document kinds, a saved invoice leaves BtGenerar
                        // disabled.
                        BtGenerar.IsEnabled = false;
                        BtDocument.IsEnabled = true;
                    }
                }
                else
                {
                    if (_id_Document < 0)
                        EliminarDocuments();
                }
            }
            if (UserSession.instance().CurrentUserGestor.FilaUsuari != null)
            {
                if (!is_deleting)
                {
                    if (_gestorFactura.FilaDocument.Id_UsuariBloqueig == UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa)
                    {
                        if (_id_Document > 0)
                        {
                            _gestorFactura.DataSet.RejectChanges();
                            _gestorFactura.FilaDocument.Id_UsuariBloqueig = -1;
                            _gestorFactura.Save();
                        }
                    }
                }
            }
            else
            {
                if (_id_Document > 0)
                {
                    _gestorFactura.DataSet.RejectChanges();
                    _gestorFactura.FilaDocument.Id_UsuariBloqueig = -1;
                    _gestorFactura.Save();
                }
            }
        }


        /// <summary>
        /// Shows the selected budget line in the detail panel and preview, or resets both when
        /// nothing is selected. The selected item is cast directly, so any item that is not a
        /// PressupostosVendaLiniesRow throws InvalidCastException.
        /// </summary>
        private void SelectionChangedPresspost()
        {
            Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaLiniesRow row = (DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.SelectedItem;
            if (row != null)
            {
                // _idLinia tracks the shown line; -1 is set below when there is no selection.
                this._idLinia = row.Id_PressupostVendaLinia;
                if (!row.IsDescripcioNull()) TxtDescripcion.Text = row.Descripcio;
                // The unit price is shown after the line discount, treated as a fraction. For
                // example, ImportUnitari 50 with DescompteLinia 0.2 gives 50 × 0.8 = 40, formatted
                // as currency. DescompteLinia itself is not null-checked here.
                if (!row.IsImportUnitariNull()) LbPrecioUt.Text = TelleZo.Resources.idiomas.idiomas.precio_unitario + ": " + (row.ImportUnitari * (1 - row.DescompteLinia)).ToString("c");
                // The "f0" format shows the quantity with no decimal places.
                if (!row.IsQuantitatNull()) LbCantidad.Text = TelleZo.Resources.idiomas.idiomas.cantidad + ": " + row.Quantitat.ToString("f0");
                // The guard checks quantity and unit price, but the text shown is ImportLinia,
                // which is not null-checked.
                if (!row.IsQuantitatNull() && !row.IsImportUnitariNull()) LbTotal.Text = TelleZo.Resources.idiomas.idiomas.total_concepto + ": " + row.ImportLinia.ToString("c");
                // Any failure while parsing, deserializing or painting is swallowed by the empty
                // catch, and the preview keeps whatever it showed before.
                try
                {

                    // When the line has no Imatge, this default Modelo is what gets measured and
                    // painted.
                    Modelo mod = new Modelo();

                    if (!row.IsImatgeNull())
                    {
                        System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
                        // Imatge holds XML text. Its root element is deserialized into a Modelo.
                        xml.LoadXml(row.Imatge.ToString());
                        mod = (Modelo)Sys.CoreGestor.XMLClasses.XMLSerialization.DeSerializateClassFromXml(typeof(Modelo), xml.DocumentElement);
                    }

                    double w, h;
                    double scaleW = 1, scaleH = 1;

                    w = mod.Dimensiones.X;
                    h = mod.Dimensiones.Y;

                    // A model that contains an Imagen polygon is sized by its image dimensions
                    // instead of its overall dimensions.
                    if (mod.ContainsTipo(TipoPoligono.Imagen))
                    {
                        w = mod.DimensionesImagen.X;
                        h = mod.DimensionesImagen.Y;
                    }



                    // One scale is taken from the longer side and applied to both axes, keeping
                    // the aspect ratio. For example, w 200 and h 400 with Imatge.Height 100 gives
                    // scaleH = 4, and scaleW becomes 4 too. When w equals h, the width branch is
                    // used.
                    if (h > w)
                    {
                        scaleH = h / this.Imatge.Height;
                        scaleW = scaleH;
                    }
                    else
                    {
                        scaleW = w / this.Imatge.Width;
                        scaleH = scaleW;
                    }

                    mod.ScalaX = scaleW;
                    mod.ScalaY = scaleH;

                    // The painter receives the Imatge panel by reference and draws the scaled
                    // model into it.
                    ModelPainting painter = new ModelPainting(ref Imatge, mod);
                    painter.PaintModel();
                }
                catch
                {
                }
            }
            else
            {
                this._idLinia = -1;
                TxtDescripcion.Text = "";
                // Zero is shown in the same currency and whole-number formats used for a selected
                // line.
                LbPrecioUt.Text = TelleZo.Resources.idiomas.idiomas.precio_unitario + ": " + int.Parse("0").ToString("c");
                LbCantidad.Text = TelleZo.Resources.idiomas.idiomas.cantidad + ": " + int.Parse("0").ToString("f0");
                LbTotal.Text = TelleZo.Resources.idiomas.idiomas.total_concepto + ": " + int.Parse("0").ToString("c");
                // The previous drawing is removed so no stale preview stays visible after
                // deselection.
                Imatge.Children.Clear();
            }

        }


    }
}
