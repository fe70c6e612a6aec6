/*
 * Handles the header, photo and bank-account buttons of an entity editor that serves four kinds of
 * entity, choosing at each click between the Client, Proveidor, Comercial and Banc gestor objects
 * by the shared _tipusentitat field. The document button opens a modal stored-files window for the
 * current entity and then recounts its files into the BtNumDocument label. The exit button closes
 * the editor pane only when the matching Finalitzar method returns true. The photo buttons change
 * both the on-screen Image control and the Imatge column of the gestor's FilaEntitat row, and they
 * raise _imatgeModificada. The add-bank button builds a detached BancsEntitats row, lets the
 * CrearBanc dialog fill it, settles which account is the default and only then adds it to the
 * gestor's DataSet.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using TelleZo.Editors.StoredFiles;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.StoredFiles;
using Sys.CoreGestor.DAL.Entitats;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using TelleZo.Resources.idiomas;
using Microsoft.Win32;
using System.Windows.Forms;

namespace TelleZo.Editors.Entitats
{
    /// <summary>
    /// Lógica de interacción para Entitat.xaml
    /// </summary>
    public partial class Entitat : System.Windows.Controls.Grid
    {
        #region CABECERA

        /// <summary>
        /// Opens the stored-files window for the entity being edited and, after it closes,
        /// refreshes the document counter beside the button. The id and the eTipoObjeto kind are
        /// passed together because, per the comments below, ids of different entity kinds can
        /// coincide, so the kind is what keeps their files apart.
        /// </summary>
        private void BtDocument_Click(object sender, RoutedEventArgs e)
        {
            // If _tipusentitat matches none of the cases, _idEnt stays 0 and _tipoEntidad keeps
            // its default value, and the window below is still opened with those values.
            long _idEnt = 0;
            Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto _tipoEntidad = default(Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto);
            switch (_tipusentitat)
            {
                case (int)FunctionsMimezo.TipusEntitat.Client:
                    _idEnt = _gestorClients.FilaClient.Id_Client;
                    //Añadimos en un tipo en concreto para diferenciar los archivos del resto de entidades donde los objetos tienen el mismo id!!
                    _tipoEntidad = StoredFile.eTipoObjeto.Cliente;
                    break;
                case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                    _idEnt = _gestorProveidors.FilaProveidor.Id_Proveidor;
                    //Añadimos en un tipo en concreto para diferenciar los archivos del resto de entidades donde los objetos tienen el mismo id!!
                    _tipoEntidad = StoredFile.eTipoObjeto.Proveidor;
                    break;
                case (int)FunctionsMimezo.TipusEntitat.Comercial:
                    _idEnt = _gestorComercials.FilaComercial.Id_Comercial;
                    //Añadimos en un tipo en concreto para diferenciar los archivos del resto de entidades donde los objetos tienen el mismo id!!
                    _tipoEntidad = StoredFile.eTipoObjeto.Comercial;
                    break;
                case (int)FunctionsMimezo.TipusEntitat.Banc:
                    _idEnt = _gestorBancs.FilaBanc.Id_Banc;
                    //Añadimos en un tipo en concreto para diferenciar los archivos del resto de entidades donde los objetos tienen el mismo id!!
                    _tipoEntidad = StoredFile.eTipoObjeto.Banco;
                    break;
            }

            // The window receives only the id and the kind; changes made inside it show up here
            // only through the recount after it closes.
            TelleZo.Editors.StoredFiles.StoredFiles _frmDocumentos = new TelleZo.Editors.StoredFiles.StoredFiles(_idEnt, _tipoEntidad);

            // The main window is disabled for the dialog's lifetime and re-enabled afterwards;
            // ShowDialog blocks until the user closes the window, so the recount below runs only
            // after that.
            System.Windows.Application.Current.MainWindow.IsEnabled = false;
            _frmDocumentos.Owner = System.Windows.Application.Current.MainWindow;
            _frmDocumentos.ShowDialog();
            System.Windows.Application.Current.MainWindow.IsEnabled = true;
            // Dispose is called once the dialog has returned, before the counter is refreshed.
            _frmDocumentos.Dispose();

            // A fresh StoredFile object is filled for the same id and kind, so the counter
            // reflects what is stored after the dialog; the using block disposes it when done.
            // With an unmatched _tipusentitat no case runs and the label keeps its old text.
            using (var StoredFilesBLL = new StoredFile())
            {
                switch (_tipusentitat)
                {
                    case (int)FunctionsMimezo.TipusEntitat.Client:
                        StoredFilesBLL.fillStoredFiles(_gestorClients.FilaClient.Id_Client, StoredFile.eTipoObjeto.Cliente);
                        // Example: three files give the text "(3)"; zero files clear the label to
                        // an empty string rather than showing "(0)".
                        if (StoredFilesBLL.Count > 0)
                            BtNumDocument.Text = "(" + StoredFilesBLL.Count.ToString() + ")";
                        else
                            BtNumDocument.Text = "";
                        break;

                    case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                        StoredFilesBLL.fillStoredFiles(_gestorProveidors.FilaProveidor.Id_Proveidor, StoredFile.eTipoObjeto.Proveidor);
                        if (StoredFilesBLL.Count > 0)
                            BtNumDocument.Text = "(" + StoredFilesBLL.Count.ToString() + ")";
                        else
                            BtNumDocument.Text = "";
                        break;

                    case (int)FunctionsMimezo.TipusEntitat.Comercial:
                        StoredFilesBLL.fillStoredFiles(_gestorComercials.FilaComercial.Id_Comercial, StoredFile.eTipoObjeto.Comercial);
                        if (StoredFilesBLL.Count > 0)
                            BtNumDocument.Text = "(" + StoredFilesBLL.Count.ToString() + ")";
                        else
                            BtNumDocument.Text = "";
                        break;

                    case (int)FunctionsMimezo.TipusEntitat.Banc:
                        // The bank id goes through Convert.ToInt64 here before reaching
                        // fillStoredFiles; the other cases pass their ids directly.
                        StoredFilesBLL.fillStoredFiles(Convert.ToInt64(_gestorBancs.FilaBanc.Id_Banc), StoredFile.eTipoObjeto.Banco);
                        if (StoredFilesBLL.Count > 0)
                            BtNumDocument.Text = "(" + StoredFilesBLL.Count.ToString() + ")";
                        else
                            BtNumDocument.Text = "";
                        break;
                }
            }
        }

        /// <summary>
        /// Asks the matching Finalitzar method whether the editor may close. On true it closes the
        /// pane; on false it keeps the editor open and shows a warning asking the user to check the
        /// form data. Nothing happens if _tipusentitat matches none of the cases.
        /// </summary>
        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            bool _exit = false;
            switch (_tipusentitat)
            {
                case (int)FunctionsMimezo.TipusEntitat.Client:
                    _exit = FinalitzarClient();
                    if (_exit)
                    {
                        // The pane name is the kind plus _id, so _id 42 gives "Client42". When _id
                        // is zero or negative, the bare name "Client" is used. The second argument
                        // is the group name ("Clients").
                        if (_id > 0)
                            Functions.TancarDocument(RadPaneGroup, "Client" + _id.ToString(), "Clients");
                        else
                            Functions.TancarDocument(RadPaneGroup, "Client", "Clients");
                    }
                    else
                        System.Windows.MessageBox.Show(idiomas.mb_entitat_36, idiomas.mb_revise_los_datos_del_formulario, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                    _exit = FinalitzarProveidor();
                    if (_exit)
                    {
                        if (_id > 0)
                            Functions.TancarDocument(RadPaneGroup, "Proveidor" + _id.ToString(), "Proveidors");
                        else
                            Functions.TancarDocument(RadPaneGroup, "Proveidor", "Proveidors");
                    }
                    else
                        System.Windows.MessageBox.Show(idiomas.mb_entitat_37, idiomas.mb_revise_los_datos_del_formulario, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Comercial:
                    _exit = FinalitzarComercial();
                    if (_exit)
                    {
                        if (_id > 0)
                            Functions.TancarDocument(RadPaneGroup, "Comercial" + _id.ToString(), "Comercials");
                        else
                            Functions.TancarDocument(RadPaneGroup, "Comercial", "Comercials");
                    }
                    else
                        System.Windows.MessageBox.Show(idiomas.mb_entitat_38, idiomas.mb_revise_los_datos_del_formulario, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Banc:
                    // Same pattern as the Client case, using "Banc" and "Bancs" and its own
                    // message text.
                    _exit = FinalitzarBanc();
                    if (_exit)
                    {
                        if (_id > 0)
                            Functions.TancarDocument(RadPaneGroup, "Banc" + _id.ToString(), "Bancs");
                        else
                            Functions.TancarDocument(RadPaneGroup, "Banc", "Bancs");
                    }
                    else
                        System.Windows.MessageBox.Show(idiomas.mb_entitat_39, idiomas.mb_revise_los_datos_del_formulario, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    break;

            }
        }

        #endregion CABECERA


        #region FOTO

        /// <summary>
        /// Evento que controla el boton de FOTO
        /// Carga la imagen de la entidad actual en DS y en el control de UI Image
        /// </summary>
        private void BtFoto_Click(object sender, RoutedEventArgs e)
        {
            // The dialog offers only .jpg and .png files; cancelling it leaves both the UI and the
            // row untouched.
            System.Windows.Forms.OpenFileDialog _dlg = new System.Windows.Forms.OpenFileDialog
            {
                Filter = "Arxivos de imagen (*.jpg;*.png)|*.jpg;*.png"
            };
            if (_dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The preview is built from the chosen file itself, while the value stored in the
                // row comes from ImageFunctions.ResizeImage(file, 500, 500), not from this preview
                // object.
                var _selectedImage = new BitmapImage(new Uri(_dlg.FileName));
                // If _tipusentitat matches no case, the picked file is loaded here but neither
                // shown nor stored.
                switch (_tipusentitat)
                {
                    case (int)FunctionsMimezo.TipusEntitat.Client:
                        ImatgeClient.Source = _selectedImage;
                        _gestorClients.FilaEntitat.Imatge = ImageFunctions.ResizeImage(_dlg.FileName, 500, 500);
                        // _imatgeModificada records that the current entity's image changed; every
                        // case of both photo handlers sets it together with the row change.
                        _imatgeModificada = true;
                        break;

                    case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                        ImatgeProveidor.Source = _selectedImage;
                        _gestorProveidors.FilaEntitat.Imatge = ImageFunctions.ResizeImage(_dlg.FileName, 500, 500);
                        _imatgeModificada = true;
                        break;

                    case (int)FunctionsMimezo.TipusEntitat.Comercial:
                        ImatgeComercial.Source = _selectedImage;
                        _gestorComercials.FilaEntitat.Imatge = ImageFunctions.ResizeImage(_dlg.FileName, 500, 500);
                        _imatgeModificada = true;
                        break;

                    case (int)FunctionsMimezo.TipusEntitat.Banc:
                        ImatgeBanc.Source = _selectedImage;
                        _gestorBancs.FilaEntitat.Imatge = ImageFunctions.ResizeImage(_dlg.FileName, 500, 500);
                        _imatgeModificada = true;
                        break;
                }
                
            }
        }

        /// <summary>
        /// Evento que controla el boton de ELIMINAR LA FOTO
        /// Elimina la imagen de la entidad actual en DS y en el control de UI Image
        /// </summary>
        private void BtEliminarFoto_Click(object sender, RoutedEventArgs e)
        {
            // Removal sets both the Image control source and the row's Imatge to null. It still
            // sets _imatgeModificada, so a removal counts as a change just as a new photo does.
            switch (_tipusentitat)
            {
                case (int)FunctionsMimezo.TipusEntitat.Client:
                    ImatgeClient.Source = null;
                    _gestorClients.FilaEntitat.Imatge = null;
                    _imatgeModificada = true;
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                    ImatgeProveidor.Source = null;
                    _gestorProveidors.FilaEntitat.Imatge = null;
                    _imatgeModificada = true;
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Comercial:
                    ImatgeComercial.Source = null;
                    _gestorComercials.FilaEntitat.Imatge = null;
                    _imatgeModificada = true;
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Banc:
                    ImatgeBanc.Source = null;
                    _gestorBancs.FilaEntitat.Imatge = null;
                    _imatgeModificada = true;
                    break;
            }
        }

        #endregion FOTO

        #region CLIENT

        private void CmbTarifa_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
        }

        #endregion  CLIENT

        #region BANCS

        /// <summary>
        /// Adds a bank account to the current entity's BancsEntitats table through the CrearBanc
        /// dialog, keeping one account marked PerDefecte where it can. The four cases run the same
        /// steps, each against its own gestor.
        /// </summary>
        private void RadBancs_BtAfegir_Click(object sender, RoutedEventArgs e)
        {
            switch (_tipusentitat)
            {
                case (int)FunctionsMimezo.TipusEntitat.Client:
                    // NewBancsEntitatsRow only creates a row with the table's schema; it is not
                    // part of the table until AddBancsEntitatsRow runs, so a cancelled dialog
                    // leaves the DataSet unchanged.
                    var _newRow = _gestorClients.DataSet.BancsEntitats.NewBancsEntitatsRow();
                    // The first account of an entity starts as the default, and later ones start
                    // as non-default. This check counts every child row returned, while the check
                    // after the dialog looks only at non-deleted defaults.
                    if (_gestorClients.FilaEntitat.GetBancsEntitatsRows().Length == 0)
                        _newRow.PerDefecte = true;
                    else
                        _newRow.PerDefecte = false;

                    _newRow.Id_Entitat = _gestorClients.FilaEntitat.Id_Entitat;
                    // The same _newRow object is read again after the dialog returns, so whatever
                    // CrearBanc sets on it, including PerDefecte, is what gets added.
                    var _windowBankAccount = new CrearBanc(_newRow, false, _tipusentitat);
                    _windowBankAccount.Owner = System.Windows.Application.Current.MainWindow;
                    _windowBankAccount.ShowInTaskbar = false;
                    // The main window is disabled while the modal dialog is open and re-enabled
                    // after it returns, whether or not the dialog was accepted.
                    System.Windows.Application.Current.MainWindow.IsEnabled = false;
                    _windowBankAccount.ShowDialog();
                    // Only an accepted dialog (FormResult true) adds the row; otherwise the
                    // detached row is simply dropped.
                    if (_windowBankAccount.FormResult)
                    {
                        // The default is settled before the new row is added, so the query below
                        // sees only the existing accounts and never the new one.
                        if (_gestorClients.FilaEntitat.GetBancsEntitatsRows().Count() > 0)
                        {
                            // Rows in the Deleted state are skipped, so a removed account does not
                            // count as the current default.
                            DSEntitats.BancsEntitatsRow[] _banc = _gestorClients.FilaEntitat.GetBancsEntitatsRows().Where(banc => banc.RowState != DataRowState.Deleted && banc.PerDefecte).ToArray();
                            // With exactly one existing default, a new row marked as default takes
                            // over and the old default is cleared. With zero or several existing
                            // defaults, the new row is forced to be the default. Example: with
                            // accounts A (default) and B, a new account C ticked as default makes
                            // C the default and clears A. If the only default had been deleted, C
                            // becomes the default even when unticked.
                            if (_banc != null && _banc.Count() == 1)
                            {
                                if (_newRow.PerDefecte)
                                    _banc[0].PerDefecte = false;
                            }
                            else
                                _newRow.PerDefecte = true;
                        }
                        else
                            _newRow.PerDefecte = true;

                        // The row joins the table only after its PerDefecte value is final, and
                        // RefreshBancs is called only when a row was actually added.
                        _gestorClients.DataSet.BancsEntitats.AddBancsEntitatsRow(_newRow);
                        RefreshBancs();
                    }

                    // ShowDialog has already returned, so the dialog is closed by this point;
                    // clearing the reference only drops the local variable.
                    _windowBankAccount = null;
                    System.Windows.Application.Current.MainWindow.IsEnabled = true;
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                    // Proveidor case: the same steps as the Client case, run against
                    // _gestorProveidors; the Cast call below yields the same typed rows.
                    var _newRow1 = _gestorProveidors.DataSet.BancsEntitats.NewBancsEntitatsRow();
                    if (_gestorProveidors.FilaEntitat.GetBancsEntitatsRows().Length == 0)
                        _newRow1.PerDefecte = true;
                    else
                        _newRow1.PerDefecte = false;
                    _newRow1.Id_Entitat = _gestorProveidors.FilaEntitat.Id_Entitat;
                    var _windowBankAccount1 = new CrearBanc(_newRow1, false, _tipusentitat);
                    _windowBankAccount1.Owner = System.Windows.Application.Current.MainWindow;
                    _windowBankAccount1.ShowInTaskbar = false;
                    System.Windows.Application.Current.MainWindow.IsEnabled = false;
                    _windowBankAccount1.ShowDialog();
                    if (_windowBankAccount1.FormResult)
                    {
                        if (_gestorProveidors.FilaEntitat.GetBancsEntitatsRows().Count() > 0)
                        {
                            DSEntitats.BancsEntitatsRow[] _banc = _gestorProveidors.FilaEntitat.GetBancsEntitatsRows().Cast<DSEntitats.BancsEntitatsRow>().Where(banc => banc.RowState != DataRowState.Deleted && banc.PerDefecte).ToArray();
                            if (_banc != null && _banc.Count() == 1)
                            {
                                if (_newRow1.PerDefecte)
                                    _banc[0].PerDefecte = false;
                            }
                            else
                                _newRow1.PerDefecte = true;
                        }
                        else
                            _newRow1.PerDefecte = true;

                        _gestorProveidors.DataSet.BancsEntitats.AddBancsEntitatsRow(_newRow1);
                        RefreshBancs();
                    }

                    _windowBankAccount1 = null;
                    System.Windows.Application.Current.MainWindow.IsEnabled = true;
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Comercial:
                    // Comercial case: the same steps as the Client case, run against
                    // _gestorComercials.
                    var _newRow2 = _gestorComercials.DataSet.BancsEntitats.NewBancsEntitatsRow();
                    if (_gestorComercials.FilaEntitat.GetBancsEntitatsRows().Length == 0)
                        _newRow2.PerDefecte = true;
                    else
                        _newRow2.PerDefecte = false;

                    _newRow2.Id_Entitat = _gestorComercials.FilaEntitat.Id_Entitat;
                    var _windowBankAccount2 = new CrearBanc(_newRow2, false, _tipusentitat);
                    _windowBankAccount2.Owner = System.Windows.Application.Current.MainWindow;
                    _windowBankAccount2.ShowInTaskbar = false;
                    System.Windows.Application.Current.MainWindow.IsEnabled = false;
                    _windowBankAccount2.ShowDialog();
                    if (_windowBankAccount2.FormResult)
                    {
                        if (_gestorComercials.FilaEntitat.GetBancsEntitatsRows().Count() > 0)
                        {
                            DSEntitats.BancsEntitatsRow[] _banc = _gestorComercials.FilaEntitat.GetBancsEntitatsRows().Cast<DSEntitats.BancsEntitatsRow>().Where(banc => banc.RowState != DataRowState.Deleted && banc.PerDefecte).ToArray();
                            if (_banc != null && _banc.Count() == 1)
                            {
                                if (_newRow2.PerDefecte)
                                    _banc[0].PerDefecte = false;
                            }
                            else
                                _newRow2.PerDefecte = true;
                        }
                        else
                            _newRow2.PerDefecte = true;

                        _gestorComercials.DataSet.BancsEntitats.AddBancsEntitatsRow(_newRow2);
                        RefreshBancs();
                    }

                    _windowBankAccount2 = null;
                    System.Windows.Application.Current.MainWindow.IsEnabled = true;
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Banc:
                    // Banc case: the same steps as the Client case, run against _gestorBancs.
                    var _newRow3 = _gestorBancs.DataSet.BancsEntitats.NewBancsEntitatsRow();
                    if (_gestorBancs.FilaEntitat.GetBancsEntitatsRows().Length == 0)
                        _newRow3.PerDefecte = true;
                    else
                        _newRow3.PerDefecte = false;

                    _newRow3.Id_Entitat = _gestorBancs.FilaEntitat.Id_Entitat;
                    var _windowBankAccount3 = new CrearBanc(_newRow3, false, _tipusentitat);
                    _windowBankAccount3.Owner = System.Windows.Application.Current.MainWindow;
                    _windowBankAccount3.ShowInTaskbar = false;
                    System.Windows.Application.Current.MainWindow.IsEnabled = false;
                    _windowBankAccount3.ShowDialog();
                    if (_windowBankAccount3.FormResult)
                    {
                        if (_gestorBancs.FilaEntitat.GetBancsEntitatsRows().Count() > 0)
                        {
                            DSEntitats.BancsEntitatsRow[] _banc = _gestorBancs.FilaEntitat.GetBancsEntitatsRows().Cast<DSEntitats.BancsEntitatsRow>().Where(banc => banc.RowState != DataRowState.Deleted && banc.PerDefecte).ToArray();
                            if (_banc != null && _banc.Count() == 1)
                            {
                                if (_newRow3.PerDefecte)
                                    _banc[0].PerDefecte = false;
                            }
                            else
                                _newRow3.PerDefecte = true;
                        }
                        else
                            _newRow3.PerDefecte = true;

                        _gestorBancs.DataSet.BancsEntitats.AddBancsEntitatsRow(_newRow3);
                        RefreshBancs();
                    }

                    _windowBankAccount3 = null;
                    System.Windows.Application.Current.MainWindow.IsEnabled = true;
                    break;
            }
        }

        #endregion BANCS
    }
}
