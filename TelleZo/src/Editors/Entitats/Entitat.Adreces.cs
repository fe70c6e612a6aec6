/*
 * Removes a bank account from the entity being edited and adds new addresses to it, working on the
 * typed DSEntitats rows of whichever manager matches _tipusentitat (clients, suppliers, sales
 * agents or banks). Both handlers only change rows in that in-memory data set; nothing here saves
 * it. Each keeps the PerDefecte flag consistent: deleting the default bank passes the flag to the
 * last remaining bank, and adding an address settles which address is the default. Each handler
 * ends by calling RefreshBancs or RefreshDireccions so the grid shows the edited rows.
 */
using System.Data;
using System.Linq;
using Telerik.Windows.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelleZo.Resources.idiomas;
using Sys.CoreGestor.BLL.Clients;

namespace TelleZo.Editors.Entitats
{
    /// <summary>
    /// Lógica de interacción para Entitat.xaml
    /// </summary>
    public partial class Entitat : Grid
    {
        #region Segona Solapa

        

        //Botó per a eliminar un Banc de la llista de bancs de l'entitat
        private void RadBancs_BtEliminar_Click(object sender, RoutedEventArgs e)
        {
            // Remembers whether the removed account was the default. The flag has to be read
            // before Delete, because reading a field of a deleted row that was already saved
            // throws DeletedRowInaccessibleException.
            bool perDefecte = false;
            // The grid's items are BancsEntitats rows, so the selected item is cast straight to
            // that type. With nothing selected it is null: the switch is skipped, but the grid is
            // still refreshed below.
            Sys.CoreGestor.DAL.Entitats.DSEntitats.BancsEntitatsRow linia = (Sys.CoreGestor.DAL.Entitats.DSEntitats.BancsEntitatsRow)RadGridBancs.SelectedItem;
            if (linia != null)
            {
                // Each entity type has its own manager and data set, so the same steps are
                // repeated once per type against a different manager.
                switch (this._tipusentitat)
                {
                    case (int)FunctionsMimezo.TipusEntitat.Client: //Si es Client
                        {
                            perDefecte = linia.PerDefecte;
                            // Looks up the receipts that use this bank account. The account is
                            // deleted only when Loaded is false; otherwise the warning below is
                            // shown and the row stays.
                            Sys.CoreGestor.BLL.Documents.Rebuts.Rebut gestorRebut = new Sys.CoreGestor.BLL.Documents.Rebuts.Rebut();
                            gestorRebut.fillRebutsByBancEntitat(linia.Id_BancEntitat);
                            if (!gestorRebut.Loaded)
                            {
                                // Delete only marks a saved row as Deleted, or detaches a row that
                                // was never saved. That is why the later query filters out rows
                                // whose RowState is Deleted.
                                _gestorClients.DataSet.BancsEntitats.FindById_BancEntitat(linia.Id_BancEntitat).Delete();
                                if (_gestorClients.FilaEntitat.GetBancsEntitatsRows().Length != 0)
                                {
                                    // If the removed account was the default, the flag moves to
                                    // the last bank that is not deleted, so the entity still has a
                                    // default account. Example: with banks X, Y (default) and Z,
                                    // deleting Y makes Z the default. Deleting a non-default
                                    // account leaves the flags as they are.
                                    if (perDefecte)
                                        _gestorClients.FilaEntitat.GetBancsEntitatsRows().Where(banc => banc.RowState != DataRowState.Deleted).Last().PerDefecte = perDefecte;
                                }
                            }
                            else
                            {
                                //No es pot eliminar el banc
                                Controls.Notificacio notificacio = new Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia, idiomas.mb_entitat_40 + linia.BancNomFiscal + idiomas.mb_entitat_41, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                                // Shown as a modal dialog over the main window, with the bank's
                                // fiscal name placed between the two resource strings. The dialog
                                // is disposed once it closes.
                                notificacio.ShowDialog();
                                notificacio.Dispose();
                            }
                            // Disposed in both branches, after either the delete or the warning.
                            gestorRebut.Dispose();
                        } break;
                    // Same receipt check and default hand-over as for clients, applied to the
                    // supplier manager's data set.
                    case (int)FunctionsMimezo.TipusEntitat.Proveidor: //Si es proveidor
                        {
                            perDefecte = linia.PerDefecte;
                            Sys.CoreGestor.BLL.Documents.Rebuts.Rebut gestorRebut = new Sys.CoreGestor.BLL.Documents.Rebuts.Rebut();
                            gestorRebut.fillRebutsByBancEntitat(linia.Id_BancEntitat);
                            if (!gestorRebut.Loaded)
                            {
                                _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(linia.Id_BancEntitat).Delete();
                                if (_gestorProveidors.FilaEntitat.GetBancsEntitatsRows().Length != 0)
                                {
                                    if (perDefecte)
                                        _gestorProveidors.FilaEntitat.GetBancsEntitatsRows().Where(banc => banc.RowState != DataRowState.Deleted).Last().PerDefecte = perDefecte;
                                }
                            }
                            else
                            {
                                //No es pot eliminar el banc
                                Controls.Notificacio notificacio = new Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia, idiomas.mb_entitat_40 + linia.BancNomFiscal + idiomas.mb_entitat_41, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                                notificacio.ShowDialog();
                                notificacio.Dispose();
                            }
                            gestorRebut.Dispose();
                        } break;
                    // Sales agents have no receipt check, so the account is deleted at once. The
                    // default flag then moves to the last bank that is not deleted, as in the
                    // other branches.
                    case (int)FunctionsMimezo.TipusEntitat.Comercial: //Si es comercial
                        perDefecte = linia.PerDefecte;
                        _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(linia.Id_BancEntitat).Delete();
                        if (_gestorComercials.FilaEntitat.GetBancsEntitatsRows().Length != 0)
                        {
                            if (perDefecte)
                                _gestorComercials.FilaEntitat.GetBancsEntitatsRows().Where(banc => banc.RowState != DataRowState.Deleted).Last().PerDefecte = perDefecte;
                        }
                        break;
                    // Bank entities follow the same direct path as sales agents, using the bank
                    // manager's data set.
                    case (int)FunctionsMimezo.TipusEntitat.Banc: //Si es banc
                        perDefecte = linia.PerDefecte;
                        _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(linia.Id_BancEntitat).Delete();
                        if (_gestorBancs.FilaEntitat.GetBancsEntitatsRows().Length != 0)
                        {
                            if (perDefecte)
                                _gestorBancs.FilaEntitat.GetBancsEntitatsRows().Where(banc => banc.RowState != DataRowState.Deleted).Last().PerDefecte = perDefecte;
                        }
                        break;
                }
                
            }

            // Runs even when nothing was selected or the deletion was refused, so the grid always
            // matches the current rows.
            RefreshBancs();
        }

        //Per a qaue el DblClick faci obrir l'edició
        private void RadGridBancs_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Reuses the modify button's handler, so double-clicking a row edits the selected bank
            // account exactly as the button does.
            RadBancs_BtModificar_Click(sender, e);
        }

        #endregion

        #region Solapa Adreces
        /// <summary>
        ///  Botó afegir una nova adreça
        /// </summary>
        private void BtnAfegirAdreca_Click(object sender, RoutedEventArgs e)
        {
            // Each branch builds a detached address row, edits it in the CrearDireccio dialog, and
            // adds it to the EntitatDireccio table only if FormResult is true. If the dialog is
            // cancelled the row is never added and is simply dropped.
            switch (_tipusentitat)
            {
                case (int)FunctionsMimezo.TipusEntitat.Client://Client
                    // NewEntitatDireccioRow gives a row with the table's schema that is not yet in
                    // the table. An entity's first address starts marked as default, so the dialog
                    // opens with the flag already set.
                    Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatDireccioRow _editingAdrecaClient = _gestorClients.DataSet.EntitatDireccio.NewEntitatDireccioRow();
                    if (_gestorClients.FilaEntitat.GetEntitatDireccioRows().Length == 0) _editingAdrecaClient.PerDefecte = true;
                    else _editingAdrecaClient.PerDefecte = false;
                    _editingAdrecaClient.Id_Entitat = _gestorClients.FilaEntitat.Id_Entitat;
                    // Every address created through this button gets TipoAdress 2.
                    _editingAdrecaClient.TipoAdress = 2;

                    // The row is passed to the dialog, which fills in its fields. The second
                    // argument is false and the third is the entity type.
                    CrearDireccio crearDireccio = new CrearDireccio(_editingAdrecaClient, false, _tipusentitat);
                    crearDireccio.Owner = Application.Current.MainWindow;
                    crearDireccio.ShowInTaskbar = false;

                    // The main window is disabled while the modal dialog is open and re-enabled
                    // after it closes. Setting Owner keeps the dialog above the main window, and
                    // ShowInTaskbar false keeps it off the taskbar.
                    Application.Current.MainWindow.IsEnabled = false;
                    crearDireccio.ShowDialog();

                    if (crearDireccio.FormResult)
                    {
                        if (_gestorClients.FilaEntitat.GetEntitatDireccioRows().Count() > 0)
                        {
                            // Collects the entity's other live addresses that are marked default.
                            // Rows marked Deleted and any row with the new row's id are excluded,
                            // so only existing defaults are counted.
                            var direccions = _gestorClients.FilaEntitat.GetEntitatDireccioRows().Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatDireccioRow>().Where(direccio =>
                                direccio.RowState != DataRowState.Deleted
                                && direccio.Id_EntitatDireccio != _editingAdrecaClient.Id_EntitatDireccio
                                && direccio.PerDefecte).ToArray();

                            // If exactly one other default exists, it loses its flag only when the
                            // new address was marked default in the dialog. Example: with A as the
                            // default, adding C marked default leaves only C as default, while
                            // adding C unmarked keeps A. Any other count makes the new address the
                            // default.
                            if (direccions != null && direccions.Count() == 1)
                            {
                                if (_editingAdrecaClient.PerDefecte)
                                    direccions[0].PerDefecte = false;
                            }
                            else
                            {
                                _editingAdrecaClient.PerDefecte = true;
                            }
                        }
                        else
                        {
                            // The entity has no addresses yet, so the new one becomes the default
                            // even if it was unmarked in the dialog.
                            _editingAdrecaClient.PerDefecte = true;
                        }
                        // The row joins the table only after the default flags have been settled.
                        _gestorClients.DataSet.EntitatDireccio.AddEntitatDireccioRow(_editingAdrecaClient);
                    }

                    // Disposed and the main window re-enabled whether the dialog was confirmed or
                    // cancelled.
                    crearDireccio.Dispose();
                    Application.Current.MainWindow.IsEnabled = true;
                    break;
                // The supplier branch repeats the client steps against the supplier manager's data
                // set, with its own dialog instance.
                case (int)FunctionsMimezo.TipusEntitat.Proveidor://Proveidor
                    Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatDireccioRow _editingAdrecaProveidor = _gestorProveidors.DataSet.EntitatDireccio.NewEntitatDireccioRow();
                    if (_gestorProveidors.FilaEntitat.GetEntitatDireccioRows().Length == 0) _editingAdrecaProveidor.PerDefecte = true;
                    else _editingAdrecaProveidor.PerDefecte = false;
                    _editingAdrecaProveidor.Id_Entitat = _gestorProveidors.FilaEntitat.Id_Entitat;
                    _editingAdrecaProveidor.TipoAdress = 2;

                    CrearDireccio crearDireccioProveidor = new CrearDireccio(_editingAdrecaProveidor, false, _tipusentitat);
                    crearDireccioProveidor.Owner = Application.Current.MainWindow;
                    crearDireccioProveidor.ShowInTaskbar = false;

                    Application.Current.MainWindow.IsEnabled = false;
                    crearDireccioProveidor.ShowDialog();

                    if (crearDireccioProveidor.FormResult)
                    {
                        if (_gestorProveidors.FilaEntitat.GetEntitatDireccioRows().Count() > 0)
                        {
                            var direccions = _gestorProveidors.FilaEntitat.GetEntitatDireccioRows().Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatDireccioRow>().Where(direccio =>
                                direccio.RowState != DataRowState.Deleted
                                && direccio.Id_EntitatDireccio != _editingAdrecaProveidor.Id_EntitatDireccio
                                && direccio.PerDefecte).ToArray();

                            if (direccions != null && direccions.Count() == 1)
                            {
                                if (_editingAdrecaProveidor.PerDefecte)
                                    direccions[0].PerDefecte = false;
                            }
                            else
                            {
                                _editingAdrecaProveidor.PerDefecte = true;
                            }
                        }
                        else
                        {
                            _editingAdrecaProveidor.PerDefecte = true;
                        }
                        _gestorProveidors.DataSet.EntitatDireccio.AddEntitatDireccioRow(_editingAdrecaProveidor);
                    }

                    crearDireccioProveidor.Dispose();
                    Application.Current.MainWindow.IsEnabled = true;
                    break;

                // Same steps for a sales agent, using the sales agent manager's data set.
                case (int)FunctionsMimezo.TipusEntitat.Comercial://Comercial
                    Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatDireccioRow _editingAdrecaComercial = _gestorComercials.DataSet.EntitatDireccio.NewEntitatDireccioRow();
                    if (_gestorComercials.FilaEntitat.GetEntitatDireccioRows().Length == 0) _editingAdrecaComercial.PerDefecte = true;
                    else _editingAdrecaComercial.PerDefecte = false;
                    _editingAdrecaComercial.Id_Entitat = _gestorComercials.FilaEntitat.Id_Entitat;
                    _editingAdrecaComercial.TipoAdress = 2;

                    CrearDireccio crearDireccioComercial = new CrearDireccio(_editingAdrecaComercial, false, _tipusentitat);
                    crearDireccioComercial.Owner = Application.Current.MainWindow;
                    crearDireccioComercial.ShowInTaskbar = false;

                    Application.Current.MainWindow.IsEnabled = false;
                    crearDireccioComercial.ShowDialog();

                    if (crearDireccioComercial.FormResult)
                    {
                        if (_gestorComercials.FilaEntitat.GetEntitatDireccioRows().Count() > 0)
                        {
                            var direccions = _gestorComercials.FilaEntitat.GetEntitatDireccioRows().Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatDireccioRow>().Where(direccio =>
                                direccio.RowState != DataRowState.Deleted
                                && direccio.Id_EntitatDireccio != _editingAdrecaComercial.Id_EntitatDireccio
                                && direccio.PerDefecte).ToArray();

                            if (direccions != null && direccions.Count() == 1)
                            {
                                if (_editingAdrecaComercial.PerDefecte)
                                    direccions[0].PerDefecte = false;
                            }
                            else
                            {
                                _editingAdrecaComercial.PerDefecte = true;
                            }
                        }
                        else
                        {
                            _editingAdrecaComercial.PerDefecte = true;
                        }
                        _gestorComercials.DataSet.EntitatDireccio.AddEntitatDireccioRow(_editingAdrecaComercial);
                    }

                    crearDireccioComercial.Dispose();
                    Application.Current.MainWindow.IsEnabled = true;
                    break;

                // Same steps for a bank entity, using the bank manager's data set.
                case (int)FunctionsMimezo.TipusEntitat.Banc://Banc
                    Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatDireccioRow _editingAdrecaBanc = _gestorBancs.DataSet.EntitatDireccio.NewEntitatDireccioRow();
                    if (_gestorBancs.FilaEntitat.GetEntitatDireccioRows().Length == 0) _editingAdrecaBanc.PerDefecte = true;
                    else _editingAdrecaBanc.PerDefecte = false;
                    _editingAdrecaBanc.Id_Entitat = _gestorBancs.FilaEntitat.Id_Entitat;
                    _editingAdrecaBanc.TipoAdress = 2;

                    CrearDireccio crearDireccioBanc = new CrearDireccio(_editingAdrecaBanc, false, _tipusentitat);
                    crearDireccioBanc.Owner = Application.Current.MainWindow;
                    crearDireccioBanc.ShowInTaskbar = false;

                    Application.Current.MainWindow.IsEnabled = false;
                    crearDireccioBanc.ShowDialog();

                    if (crearDireccioBanc.FormResult)
                    {
                        if (_gestorBancs.FilaEntitat.GetEntitatDireccioRows().Count() > 0)
                        {
                            var direccions = _gestorBancs.FilaEntitat.GetEntitatDireccioRows().Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatDireccioRow>().Where(direccio =>
                                direccio.RowState != DataRowState.Deleted
                                && direccio.Id_EntitatDireccio != _editingAdrecaBanc.Id_EntitatDireccio
                                && direccio.PerDefecte).ToArray();

                            if (direccions != null && direccions.Count() == 1)
                            {
                                if (_editingAdrecaBanc.PerDefecte)
                                    direccions[0].PerDefecte = false;
                            }
                            else
                            {
                                _editingAdrecaBanc.PerDefecte = true;
                            }
                        }
                        else
                        {
                            _editingAdrecaBanc.PerDefecte = true;
                        }
                        _gestorBancs.DataSet.EntitatDireccio.AddEntitatDireccioRow(_editingAdrecaBanc);
                    }

                    crearDireccioBanc.Dispose();
                    Application.Current.MainWindow.IsEnabled = true;
                    break;
            }
         // Refreshed after every branch, including a cancelled dialog, which leaves the rows
         // unchanged.
         RefreshDireccions();
        }
        #endregion
    }
}
