/*
 * Edits the selected bank of the entity open in the editor. It opens a CrearBanc dialog on the
 * selected row and, if the dialog reports success, reconciles the default-bank flag among the
 * entity's banks. It then copies the edited values into the matching row of the manager's dataset
 * and refreshes the grid. The manager used (_gestorClients, _gestorProveidors, _gestorComercials
 * or _gestorBancs) is chosen by _tipusentitat. The main window is disabled while the modal dialog
 * is open and re-enabled afterwards.
 */
using System;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.DAL.Entitats;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using DataRow = System.Data.DataRow;


namespace TelleZo.Editors.Entitats
{
  public partial class Entitat
  {
    /// <summary>
    /// Click handler for the modify button on the banks grid. The four cases follow the same path
    /// and differ only in which manager they read and write and which fields they copy. Any change
    /// to the default rule or the field list has to be made in each case. If _tipusentitat matches
    /// none of the four types, nothing happens.
    /// </summary>
    private void RadBancs_BtModificar_Click(object sender, RoutedEventArgs e)
    {
      // With no selected row the click is ignored, so no dialog opens.
      if (RadGridBancs.SelectedItem != null)
      {
        // The selected grid item is treated as a typed bank row. The same object is passed to the
        // dialog and later used as the source of the copied values.
        var _editingBanc = (DSEntitats.BancsEntitatsRow)RadGridBancs.SelectedItem;
        if (_editingBanc != null)
        {
          // _tipusentitat picks the manager whose FilaEntitat and DataSet are used below. Each
          // case passes it on to CrearBanc.
          switch (_tipusentitat)
          {
            // Customer entity: works against _gestorClients.
            case (int)FunctionsMimezo.TipusEntitat.Client:
              // The second argument true is passed to the dialog together with the row being
              // edited and the entity type.
              var frmBanc = new CrearBanc(_editingBanc, true, _tipusentitat);
              // Owning the dialog by the main window keeps it on top of that window. Hiding it
              // from the taskbar leaves a single taskbar entry.
              frmBanc.Owner = Application.Current.MainWindow;
              frmBanc.ShowInTaskbar = false;
              // The main window is disabled before the modal call. The re-enable step further down
              // must run on both the accepted and the cancelled path.
              Application.Current.MainWindow.IsEnabled = false;
              // ShowDialog blocks until the dialog closes. FormResult is read only after it
              // returns.
              frmBanc.ShowDialog();

              // Only an accepted dialog changes the dataset. On cancel, the flow goes straight to
              // re-enabling the main window.
              if (frmBanc.FormResult)
              {
                // With one bank or fewer, the else branch makes the edited bank the default.
                if (_gestorClients.FilaEntitat.GetBancsEntitatsRows().Count() > 1)
                {
                  // Collects the other banks of this entity that are not deleted and are marked as
                  // default, excluding the edited one by Id_BancEntitat.
                  DSEntitats.BancsEntitatsRow[] res = _gestorClients.FilaEntitat.GetBancsEntitatsRows().Where(
                    banc =>
                    banc.RowState != DataRowState.Deleted && banc.PerDefecte && banc.Id_BancEntitat != _editingBanc.Id_BancEntitat).ToArray();
                  // Exactly one other default: the user's choice decides. Example: banks A
                  // (default), B and C; B is edited and ticked as default, so res holds A and A is
                  // cleared, leaving B as the only default. If B is left unticked, A stays the
                  // default.
                  if (res != null && res.Count() == 1)
                  {
                    // If the edited bank is not marked default, the other default bank is left as
                    // it is.
                    if (_editingBanc.PerDefecte)
                      res[0].PerDefecte = false;
                  }
                  else
                  {
                    // No other default, or more than one: the edited bank is forced to default.
                    // Example: A is the only default and is edited with default unticked; res is
                    // empty, so A is set back to default.
                    _editingBanc.PerDefecte = true;
                  }
                }
                else
                  _editingBanc.PerDefecte = true;

                // posem les dades del formulari del banc al del banc editat
                _gestorClients.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).PerDefecte = _editingBanc.PerDefecte;
                // From here on, each optional field is copied only when the edited row holds a
                // value. A field left null in the edited row does not clear the value already
                // stored in the target row. Every copy looks the target row up again with
                // FindById_BancEntitat.
                if (!_editingBanc.IsNumeroCompteNull())
                  _gestorClients.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).NumeroCompte = _editingBanc.NumeroCompte;
                if (!_editingBanc.IsBancNomComercialNull())
                  _gestorClients.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).BancNomComercial = _editingBanc.BancNomComercial;
                if (!_editingBanc.IsCPNull())
                  _gestorClients.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).CP = _editingBanc.CP;
                if (!_editingBanc.IsDCNull())
                  _gestorClients.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).DC = _editingBanc.DC;
                if (!_editingBanc.IsDomiciliNull())
                  _gestorClients.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Domicili = _editingBanc.Domicili;
                if (!_editingBanc.IsFaxNull())
                  _gestorClients.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Fax = _editingBanc.Fax;
                if (!_editingBanc.IsOficinaNull())
                  _gestorClients.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Oficina = _editingBanc.Oficina;
                if (!_editingBanc.IsPoblacioNull())
                  _gestorClients.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Poblacio = _editingBanc.Poblacio;
                if (!_editingBanc.IsProvinciaNull())
                  _gestorClients.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Provincia = _editingBanc.Provincia;
                if (!_editingBanc.IsSWIFTNull())
                  _gestorClients.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).SWIFT = _editingBanc.SWIFT;
                if (!_editingBanc.IsTelefonNull())
                  _gestorClients.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Telefon = _editingBanc.Telefon;
                if (!_editingBanc.IsIBANNull())
                  _gestorClients.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).IBAN = _editingBanc.IBAN;

                // Reloads the banks shown in the grid so the new values and default flags appear.
                RefreshBancs();
              }

              // Clears the dialog reference and re-enables the main window on both the accepted
              // and the cancelled path.
              frmBanc = null;
              Application.Current.MainWindow.IsEnabled = true;
              break;
            // Supplier entity: the same flow as the customer case, on _gestorProveidors.
            case (int)FunctionsMimezo.TipusEntitat.Proveidor:
              var frmBanc2 = new CrearBanc(_editingBanc, true, _tipusentitat);
              frmBanc2.Owner = Application.Current.MainWindow;
              frmBanc2.ShowInTaskbar = false;
              Application.Current.MainWindow.IsEnabled = false;
              frmBanc2.ShowDialog();

              // The default-flag reconciliation and the field copy below match the customer case.
              if (frmBanc2.FormResult)
              {
                // Counts this supplier's bank rows from FilaEntitat; with one or fewer, the edited
                // bank becomes the default.
                if (_gestorProveidors.FilaEntitat.GetBancsEntitatsRows().Count() > 1)
                {
                  // Other non-deleted default banks of the supplier, excluding the edited row.
                  DSEntitats.BancsEntitatsRow[] res = _gestorProveidors.FilaEntitat.GetBancsEntitatsRows().Where(
                    banc =>
                    banc.RowState != DataRowState.Deleted && banc.PerDefecte && banc.Id_BancEntitat != _editingBanc.Id_BancEntitat).ToArray();
                  // Exactly one other default is cleared only when the edited bank is ticked as
                  // default. Otherwise the edited bank is forced to default.
                  if (res != null && res.Count() == 1)
                  {
                    if (_editingBanc.PerDefecte)
                      res[0].PerDefecte = false;
                  }
                  else
                  {
                    _editingBanc.PerDefecte = true;
                  }
                }
                else
                  _editingBanc.PerDefecte = true;

                // posem les dades del formulari del banc al del banc editat
                _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).PerDefecte = _editingBanc.PerDefecte;
                // Unlike the customer case, BancCodi, BancNomFiscal and Clau are copied without a
                // null check.
                _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).BancCodi = _editingBanc.BancCodi;
                _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).BancNomFiscal = _editingBanc.BancNomFiscal;
                _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Clau = _editingBanc.Clau;
                // The remaining fields are copied only when they are not null, as in the customer
                // case.
                if (!_editingBanc.IsNumeroCompteNull())
                  _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).NumeroCompte = _editingBanc.NumeroCompte;
                if (!_editingBanc.IsBancNomComercialNull())
                  _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).BancNomComercial = _editingBanc.BancNomComercial;
                if (!_editingBanc.IsCPNull())
                  _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).CP = _editingBanc.CP;
                if (!_editingBanc.IsDCNull())
                  _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).DC = _editingBanc.DC;
                if (!_editingBanc.IsDomiciliNull())
                  _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Domicili = _editingBanc.Domicili;
                if (!_editingBanc.IsFaxNull())
                  _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Fax = _editingBanc.Fax;
                if (!_editingBanc.IsOficinaNull())
                  _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Oficina = _editingBanc.Oficina;
                if (!_editingBanc.IsPoblacioNull())
                  _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Poblacio = _editingBanc.Poblacio;
                if (!_editingBanc.IsProvinciaNull())
                  _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Provincia = _editingBanc.Provincia;
                if (!_editingBanc.IsSWIFTNull())
                  _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).SWIFT = _editingBanc.SWIFT;
                if (!_editingBanc.IsTelefonNull())
                  _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Telefon = _editingBanc.Telefon;
                if (!_editingBanc.IsIBANNull())
                  _gestorProveidors.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).IBAN = _editingBanc.IBAN;

                // Refreshes the grid after the supplier's rows are updated.
                RefreshBancs();
              }

              frmBanc2 = null;
              // Runs after both accepted and cancelled dialogs.
              Application.Current.MainWindow.IsEnabled = true;
              break;
            // Commercial entity: the same flow on _gestorComercials.
            case (int)FunctionsMimezo.TipusEntitat.Comercial:
              var frmBanc3 = new CrearBanc(_editingBanc, true, _tipusentitat);
              frmBanc3.Owner = Application.Current.MainWindow;
              frmBanc3.ShowInTaskbar = false;
              Application.Current.MainWindow.IsEnabled = false;
              frmBanc3.ShowDialog();

              // All dataset changes depend on the dialog being accepted.
              if (frmBanc3.FormResult)
              {
                // The default rule matches the other cases, applied to this commercial's bank
                // rows.
                if (_gestorComercials.FilaEntitat.GetBancsEntitatsRows().Count() > 1)
                {
                  DSEntitats.BancsEntitatsRow[] res = _gestorComercials.FilaEntitat.GetBancsEntitatsRows().Where(
                    banc =>
                    banc.RowState != DataRowState.Deleted && banc.PerDefecte && banc.Id_BancEntitat != _editingBanc.Id_BancEntitat).ToArray();
                  if (res != null && res.Count() == 1)
                  {
                    if (_editingBanc.PerDefecte)
                      res[0].PerDefecte = false;
                  }
                  else
                  {
                    _editingBanc.PerDefecte = true;
                  }
                }
                else
                  _editingBanc.PerDefecte = true;

                // posem les dades del formulari del banc al del banc editat
                _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).BancCodi = _editingBanc.BancCodi;
                // BancNomFiscal and Clau are copied unconditionally, like BancCodi just above, as
                // in the supplier case.
                _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).BancNomFiscal = _editingBanc.BancNomFiscal;
                _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Clau = _editingBanc.Clau;
                if (!_editingBanc.IsNumeroCompteNull())
                  _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).NumeroCompte = _editingBanc.NumeroCompte;
                // PerDefecte is written here instead of first. The order does not matter, because
                // the flag was already settled before any copy.
                _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).PerDefecte = _editingBanc.PerDefecte;
                if (!_editingBanc.IsBancNomComercialNull())
                  _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).BancNomComercial = _editingBanc.BancNomComercial;
                if (!_editingBanc.IsCPNull())
                  _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).CP = _editingBanc.CP;
                if (!_editingBanc.IsDCNull())
                  _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).DC = _editingBanc.DC;
                if (!_editingBanc.IsDomiciliNull())
                  _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Domicili = _editingBanc.Domicili;
                if (!_editingBanc.IsFaxNull())
                  _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Fax = _editingBanc.Fax;
                if (!_editingBanc.IsOficinaNull())
                  _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Oficina = _editingBanc.Oficina;
                if (!_editingBanc.IsPoblacioNull())
                  _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Poblacio = _editingBanc.Poblacio;
                if (!_editingBanc.IsProvinciaNull())
                  _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Provincia = _editingBanc.Provincia;
                if (!_editingBanc.IsSWIFTNull())
                  _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).SWIFT = _editingBanc.SWIFT;
                if (!_editingBanc.IsTelefonNull())
                  _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Telefon = _editingBanc.Telefon;
                if (!_editingBanc.IsIBANNull())
                  _gestorComercials.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).IBAN = _editingBanc.IBAN;
                
                // Refreshes the grid so the commercial's edited bank and defaults are shown.
                RefreshBancs();
              }
              frmBanc3 = null;
              // Re-enables the main window that was disabled before the dialog opened.
              Application.Current.MainWindow.IsEnabled = true;
              break;
            // Bank-type entity: the same flow on _gestorBancs.
            case (int)FunctionsMimezo.TipusEntitat.Banc:
              var frmBanc4 = new CrearBanc(_editingBanc, true, _tipusentitat);
              frmBanc4.Owner = Application.Current.MainWindow;
              frmBanc4.ShowInTaskbar = false;
              Application.Current.MainWindow.IsEnabled = false;
              frmBanc4.ShowDialog();

              if (frmBanc4.FormResult)
              {
                // Counts the bank rows of the entity held by _gestorBancs; with one or fewer, the
                // edited bank becomes the default.
                if (_gestorBancs.FilaEntitat.GetBancsEntitatsRows().Count() > 1)
                {
                  // Other non-deleted default banks, excluding the edited row by its id.
                  DSEntitats.BancsEntitatsRow[] res = _gestorBancs.FilaEntitat.GetBancsEntitatsRows().Where(
                    banc =>
                    banc.RowState != DataRowState.Deleted && banc.PerDefecte && banc.Id_BancEntitat != _editingBanc.Id_BancEntitat).ToArray();
                  if (res != null && res.Count() == 1)
                  {
                    if (_editingBanc.PerDefecte)
                      res[0].PerDefecte = false;
                  }
                  else
                  {
                    _editingBanc.PerDefecte = true;
                  }
                }
                else
                  _editingBanc.PerDefecte = true;

                // posem les dades del formulari del banc al del banc editat
                _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).BancCodi = _editingBanc.BancCodi;
                // BancNomFiscal and Clau are copied without null checks, together with BancCodi
                // just above.
                _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).BancNomFiscal = _editingBanc.BancNomFiscal;
                _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Clau = _editingBanc.Clau;
                if (!_editingBanc.IsNumeroCompteNull())
                  _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).NumeroCompte = _editingBanc.NumeroCompte;
                // The default flag settled earlier is written to the dataset row here.
                _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).PerDefecte = _editingBanc.PerDefecte;
                if (!_editingBanc.IsBancNomComercialNull())
                  _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).BancNomComercial = _editingBanc.BancNomComercial;
                if (!_editingBanc.IsCPNull())
                  _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).CP = _editingBanc.CP;
                if (!_editingBanc.IsDCNull())
                  _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).DC = _editingBanc.DC;
                if (!_editingBanc.IsDomiciliNull())
                  _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Domicili = _editingBanc.Domicili;
                if (!_editingBanc.IsFaxNull())
                  _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Fax = _editingBanc.Fax;
                if (!_editingBanc.IsOficinaNull())
                  _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Oficina = _editingBanc.Oficina;
                if (!_editingBanc.IsPoblacioNull())
                  _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Poblacio = _editingBanc.Poblacio;
                if (!_editingBanc.IsProvinciaNull())
                  _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Provincia = _editingBanc.Provincia;
                if (!_editingBanc.IsSWIFTNull())
                  _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).SWIFT = _editingBanc.SWIFT;
                if (!_editingBanc.IsTelefonNull())
                  _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).Telefon = _editingBanc.Telefon;
                if (!_editingBanc.IsIBANNull())
                  _gestorBancs.DataSet.BancsEntitats.FindById_BancEntitat(_editingBanc.Id_BancEntitat).IBAN = _editingBanc.IBAN;


                // Refreshes the grid after the bank entity's rows change.
                RefreshBancs();
              }
              frmBanc4 = null;
              // Re-enables the main window on both outcomes of the dialog.
              Application.Current.MainWindow.IsEnabled = true;
              break;
          }
        }
      }
    }
  }
}
