/*
 * Edits an existing address of the entity shown in this window. The grid's selected address row
 * goes to a modal CrearDireccio dialog. If the dialog reports success, the code settles which
 * address is the default and copies the edited values into the matching row of the data set held
 * by the gestor for the current entity type. _tipusentitat picks one of four gestors
 * (_gestorClients, _gestorProveidors, _gestorComercials or _gestorBancs), and each case runs the
 * same steps against its own gestor. The main window is disabled while the dialog is open and
 * re-enabled once it has been disposed. RefreshDireccions runs only after an accepted edit.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Sys.CoreGestor.DAL.Entitats;
using DataRow = System.Data.DataRow;
using DataRowState = System.Data.DataRowState;
using Sys.CoreGestor.BLL.Clients;

namespace TelleZo.Editors.Entitats
{
    /// <summary>
    /// Lógica de interacción para Entitat.xaml
    /// </summary>
    public partial class Entitat
    {
        #region Direccions
        /// <summary>
        /// Click handler for changing an address. It does nothing when the grid has no selection,
        /// and also when _tipusentitat matches none of the four case labels, because the switch has
        /// no default branch.
        /// </summary>
        private void BtnModificarAdreca_Click(object sender, RoutedEventArgs e)
        {
            // SelectedItem is null when no row is selected, so a click with nothing selected is
            // ignored and no dialog opens.
            if (RadGridDireccions.SelectedItem != null)
            {
                // The explicit cast throws InvalidCastException if the grid holds items of any
                // other type. After the dialog closes, the code reads the edited values back from
                // this same row object, and it uses this row's Id_EntitatDireccio to locate the
                // target row in the gestor's data set.
                var _editingDireccio = (DSEntitats.EntitatDireccioRow)RadGridDireccions.SelectedItem;
                if (_editingDireccio != null)
                    switch (_tipusentitat)
                    {
                        // Client case. The steps below are repeated almost line for line in the
                        // other three cases, which differ only in the gestor whose entity row and
                        // data set they touch. Any change made here has to be made in all four
                        // cases to keep them consistent.
                        case (int)FunctionsMimezo.TipusEntitat.Client:
                            // Passes the selected row, true and _tipusentitat to the dialog. Owner
                            // ties the dialog to the main window, and ShowInTaskbar false keeps it
                            // off the taskbar.
                            var _editingDireccio0 = new CrearDireccio(_editingDireccio, true, _tipusentitat)
                                                        {Owner = Application.Current.MainWindow, ShowInTaskbar = false};
                            // Disabling the main window before ShowDialog blocks input to it while
                            // the dialog is open. The matching re-enable comes after Dispose below
                            // and runs whether the edit is accepted or cancelled.
                            Application.Current.MainWindow.IsEnabled = false;
                            // ShowDialog blocks until the dialog closes, so FormResult below is
                            // read only after the user has finished with it.
                            _editingDireccio0.ShowDialog();
                            // FormResult is the dialog's own success flag. When it is false,
                            // nothing is written to the data set, no default flag changes and the
                            // grid is not refreshed.
                            if (_editingDireccio0.FormResult)
                            {
                                // Default-address rule. This count covers every address row of the
                                // entity, including rows in the Deleted state, while the filter
                                // below skips deleted rows. If the entity has no address rows at
                                // all, the else branch makes the edited address the default.
                                if (_gestorClients.FilaEntitat.GetEntitatDireccioRows().Count() > 0)
                                {
                                    // Collects the other live addresses currently flagged as
                                    // default. The edited address is excluded by comparing
                                    // Id_EntitatDireccio, so the result only holds competitors for
                                    // the default flag.
                                    var entitatDireccios =
                                        _gestorClients.FilaEntitat.GetEntitatDireccioRows().Where(
                                            direccio =>
                                            direccio.RowState != DataRowState.Deleted && direccio.PerDefecte &&
                                            direccio.Id_EntitatDireccio != _editingDireccio.Id_EntitatDireccio).ToArray();
                                    // Exactly one other default: that address keeps its flag
                                    // unless the edited address is now marked default, in which
                                    // case the edited one takes over. Example: editing A while B
                                    // is the default. If A.PerDefecte is true, B is cleared and A
                                    // becomes the only default. If it is false, B stays default
                                    // and A stays not default.
                                    if (entitatDireccios != null && entitatDireccios.Count() == 1)
                                    {
                                        if (_editingDireccio.PerDefecte)
                                            entitatDireccios[0].PerDefecte = false;
                                    }
                                    else
                                    {
                                        // Zero other defaults, or two or more: the edited address
                                        // is forced to default. With zero, this guarantees the
                                        // entity keeps a default even if the user unticked it.
                                        // With two or more, the other defaults are left as they
                                        // are.
                                        _editingDireccio.PerDefecte = true;
                                    }
                                }
                                else
                                    _editingDireccio.PerDefecte = true;
                                // Field copy into the row found by primary key in this gestor's
                                // data set. Each nullable field is copied only when the edited row
                                // has a value, so a field that is null there leaves the target's
                                // current value in place rather than clearing it. Every assignment
                                // repeats the FindById_EntitatDireccio lookup.
                                if (!_editingDireccio.IsComarcaNull())
                                    _gestorClients.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Comarca = _editingDireccio.Comarca;
                                if (!_editingDireccio.IsCoordGoogleNull())
                                    _gestorClients.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).CoordGoogle = _editingDireccio.CoordGoogle;
                                if (!_editingDireccio.IsCPNull())
                                    _gestorClients.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).CP = _editingDireccio.CP;
                                if (!_editingDireccio.IsDomiciliNull())
                                    _gestorClients.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Domicili = _editingDireccio.Domicili;
                                if (!_editingDireccio.IsEmailNull())
                                    _gestorClients.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Email = _editingDireccio.Email;
                                if (!_editingDireccio.IsFaxNull())
                                    _gestorClients.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Fax = _editingDireccio.Fax;
                                if (!_editingDireccio.IsMobilNull())
                                    _gestorClients.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Mobil = _editingDireccio.Mobil;
                                // PerDefecte is copied with no null check, and only after the
                                // default rule above. This order means the target receives
                                // whatever value that rule may have changed.
                                _gestorClients.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                    _editingDireccio.Id_EntitatDireccio).PerDefecte = _editingDireccio.PerDefecte;
                                if (!_editingDireccio.IsPoblacioNull())
                                    _gestorClients.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Poblacio = _editingDireccio.Poblacio;
                                if (!_editingDireccio.IsProvinciaNull())
                                    _gestorClients.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Provincia = _editingDireccio.Provincia;
                                if (!_editingDireccio.IsTelefono1Null())
                                    _gestorClients.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Telefono1 = _editingDireccio.Telefono1;
                                if (!_editingDireccio.IsTelefono2Null())
                                    _gestorClients.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Telefono2 = _editingDireccio.Telefono2;
                                // TipoAdress is also copied without a null check, like PerDefecte,
                                // so it always overwrites the target's value.
                                _gestorClients.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                    _editingDireccio.Id_EntitatDireccio).TipoAdress = _editingDireccio.TipoAdress;
                                // Refreshes only after every field has been written, so the grid
                                // shows the final values, including a default flag cleared on
                                // another address.
                                RefreshDireccions();
                            }
                            // The dialog is disposed on both the accepted and cancelled paths,
                            // after FormResult has been read.
                            _editingDireccio0.Dispose();
                            // Restores input to the main window that was disabled before
                            // ShowDialog.
                            Application.Current.MainWindow.IsEnabled = true;
                            break;
                        // Proveidor case. Same sequence as the Client case, but against
                        // _gestorProveidors.
                        case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                            // Same dialog arguments and window settings as in the Client case.
                            var _editingDireccio1 = new CrearDireccio(_editingDireccio, true, _tipusentitat)
                                                        {Owner = Application.Current.MainWindow, ShowInTaskbar = false};
                            // Blocks input to the main window until the re-enable after Dispose.
                            Application.Current.MainWindow.IsEnabled = false;
                            _editingDireccio1.ShowDialog();
                            // Nothing below runs when the dialog does not report success.
                            if (_editingDireccio1.FormResult)
                            {
                                // Same default-address rule, evaluated on the entity row held by
                                // _gestorProveidors. Deleted rows count here but are filtered out
                                // below.
                                if (_gestorProveidors.FilaEntitat.GetEntitatDireccioRows().Count() > 0)
                                {
                                    var entitatDireccios =
                                        _gestorProveidors.FilaEntitat.GetEntitatDireccioRows().Where(
                                            direccio =>
                                            direccio.RowState != DataRowState.Deleted && direccio.PerDefecte &&
                                            direccio.Id_EntitatDireccio != _editingDireccio.Id_EntitatDireccio).ToArray
                                            ();
                                    // One other default keeps its flag unless the edited address
                                    // claims it. Any other count forces the edited address to
                                    // default.
                                    if (entitatDireccios != null && entitatDireccios.Count() == 1)
                                    {
                                        if (_editingDireccio.PerDefecte)
                                            entitatDireccios[0].PerDefecte = false;
                                    }
                                    else
                                    {
                                        _editingDireccio.PerDefecte = true;
                                    }
                                }
                                else
                                    _editingDireccio.PerDefecte = true;
                                // Copies only the non-null fields into _gestorProveidors' data
                                // set, so null fields keep their existing values.
                                if (!_editingDireccio.IsComarcaNull())
                                    _gestorProveidors.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Comarca = _editingDireccio.Comarca;
                                if (!_editingDireccio.IsCoordGoogleNull())
                                    _gestorProveidors.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).CoordGoogle = _editingDireccio.CoordGoogle;
                                if (!_editingDireccio.IsCPNull())
                                    _gestorProveidors.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).CP = _editingDireccio.CP;
                                if (!_editingDireccio.IsDomiciliNull())
                                    _gestorProveidors.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Domicili = _editingDireccio.Domicili;
                                if (!_editingDireccio.IsEmailNull())
                                    _gestorProveidors.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Email = _editingDireccio.Email;
                                if (!_editingDireccio.IsFaxNull())
                                    _gestorProveidors.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Fax = _editingDireccio.Fax;
                                if (!_editingDireccio.IsMobilNull())
                                    _gestorProveidors.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Mobil = _editingDireccio.Mobil;
                                // Copied unconditionally, after the default rule has settled the
                                // value.
                                _gestorProveidors.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                    _editingDireccio.Id_EntitatDireccio).PerDefecte = _editingDireccio.PerDefecte;
                                if (!_editingDireccio.IsPoblacioNull())
                                    _gestorProveidors.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Poblacio = _editingDireccio.Poblacio;
                                if (!_editingDireccio.IsProvinciaNull())
                                    _gestorProveidors.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Provincia = _editingDireccio.Provincia;
                                if (!_editingDireccio.IsTelefono1Null())
                                    _gestorProveidors.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Telefono1 = _editingDireccio.Telefono1;
                                if (!_editingDireccio.IsTelefono2Null())
                                    _gestorProveidors.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Telefono2 = _editingDireccio.Telefono2;
                                // TipoAdress always overwrites the target value.
                                _gestorProveidors.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                    _editingDireccio.Id_EntitatDireccio).TipoAdress = _editingDireccio.TipoAdress;
                                // Refreshes the grid once all writes for this gestor are done.
                                RefreshDireccions();
                            }
                            // Disposes the dialog whether or not the edit was accepted.
                            _editingDireccio1.Dispose();
                            // Re-enables the main window to pair with the disable before
                            // ShowDialog.
                            Application.Current.MainWindow.IsEnabled = true;
                            break;
                        // Comercial case. Same sequence again, against _gestorComercials.
                        case (int)FunctionsMimezo.TipusEntitat.Comercial:
                            // Same dialog arguments and window settings as the other cases.
                            var _editingDireccio2 = new CrearDireccio(_editingDireccio, true, _tipusentitat)
                                                        {Owner = Application.Current.MainWindow, ShowInTaskbar = false};
                            // The main window stays disabled until after Dispose below.
                            Application.Current.MainWindow.IsEnabled = false;
                            _editingDireccio2.ShowDialog();
                            // A dialog without success leaves _gestorComercials' data untouched.
                            if (_editingDireccio2.FormResult)
                            {
                                // Default-address rule on the entity row held by
                                // _gestorComercials. Example: with no other live default, the
                                // edited address is forced to default.
                                if (_gestorComercials.FilaEntitat.GetEntitatDireccioRows().Count() > 0)
                                {
                                    var entitatDireccios =
                                        _gestorComercials.FilaEntitat.GetEntitatDireccioRows().Where(
                                            direccio =>
                                            direccio.RowState != DataRowState.Deleted && direccio.PerDefecte &&
                                            direccio.Id_EntitatDireccio != _editingDireccio.Id_EntitatDireccio).ToArray
                                            ();
                                    // A single other default is cleared only when the edited
                                    // address is marked default.
                                    if (entitatDireccios != null && entitatDireccios.Count() == 1)
                                    {
                                        if (_editingDireccio.PerDefecte)
                                            entitatDireccios[0].PerDefecte = false;
                                    }
                                    else
                                    {
                                        _editingDireccio.PerDefecte = true;
                                    }
                                }
                                else
                                    _editingDireccio.PerDefecte = true;
                                // Non-null fields are copied into _gestorComercials' data set,
                                // looked up by the edited row's id.
                                if (!_editingDireccio.IsComarcaNull())
                                    _gestorComercials.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Comarca = _editingDireccio.Comarca;
                                if (!_editingDireccio.IsCoordGoogleNull())
                                    _gestorComercials.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).CoordGoogle = _editingDireccio.CoordGoogle;
                                if (!_editingDireccio.IsCPNull())
                                    _gestorComercials.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).CP = _editingDireccio.CP;
                                if (!_editingDireccio.IsDomiciliNull())
                                    _gestorComercials.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Domicili = _editingDireccio.Domicili;
                                if (!_editingDireccio.IsEmailNull())
                                    _gestorComercials.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Email = _editingDireccio.Email;
                                if (!_editingDireccio.IsFaxNull())
                                    _gestorComercials.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Fax = _editingDireccio.Fax;
                                if (!_editingDireccio.IsMobilNull())
                                    _gestorComercials.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Mobil = _editingDireccio.Mobil;
                                // PerDefecte is written after the rule above, so it carries any
                                // forced or kept value.
                                _gestorComercials.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                    _editingDireccio.Id_EntitatDireccio).PerDefecte = _editingDireccio.PerDefecte;
                                if (!_editingDireccio.IsPoblacioNull())
                                    _gestorComercials.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Poblacio = _editingDireccio.Poblacio;
                                if (!_editingDireccio.IsProvinciaNull())
                                    _gestorComercials.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Provincia = _editingDireccio.Provincia;
                                if (!_editingDireccio.IsTelefono1Null())
                                    _gestorComercials.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Telefono1 = _editingDireccio.Telefono1;
                                if (!_editingDireccio.IsTelefono2Null())
                                    _gestorComercials.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Telefono2 = _editingDireccio.Telefono2;
                                // TipoAdress is copied with no null check.
                                _gestorComercials.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                    _editingDireccio.Id_EntitatDireccio).TipoAdress = _editingDireccio.TipoAdress;
                                // Refreshes the grid after all writes for this gestor are done.
                                RefreshDireccions();
                            }
                            // Disposed on both paths.
                            _editingDireccio2.Dispose();
                            // Pairs with the disable before ShowDialog.
                            Application.Current.MainWindow.IsEnabled = true;
                            break;
                        // Banc case. Same sequence again, against _gestorBancs.
                        case (int)FunctionsMimezo.TipusEntitat.Banc:
                            // Same dialog arguments and window settings as the other cases.
                            var _editingDireccio3 = new CrearDireccio(_editingDireccio, true, _tipusentitat)
                                                        {Owner = Application.Current.MainWindow, ShowInTaskbar = false};
                            // Input to the main window is blocked while the dialog is open.
                            Application.Current.MainWindow.IsEnabled = false;
                            _editingDireccio3.ShowDialog();
                            // Only an accepted dialog changes _gestorBancs' data or refreshes the
                            // grid.
                            if (_editingDireccio3.FormResult)
                            {
                                // Default-address rule on the entity row held by _gestorBancs. If
                                // there are no address rows at all, the edited address becomes the
                                // default.
                                if (_gestorBancs.FilaEntitat.GetEntitatDireccioRows().Count() > 0)
                                {
                                    var entitatDireccios =
                                        _gestorBancs.FilaEntitat.GetEntitatDireccioRows().Where(
                                            direccio =>
                                            direccio.RowState != DataRowState.Deleted && direccio.PerDefecte &&
                                            direccio.Id_EntitatDireccio != _editingDireccio.Id_EntitatDireccio).ToArray
                                            ();
                                    // With exactly one other default, the edited address takes the
                                    // flag only if it is marked default. Otherwise it is forced to
                                    // default.
                                    if (entitatDireccios != null && entitatDireccios.Count() == 1)
                                    {
                                        if (_editingDireccio.PerDefecte)
                                            entitatDireccios[0].PerDefecte = false;
                                    }
                                    else
                                    {
                                        _editingDireccio.PerDefecte = true;
                                    }
                                }
                                else
                                    _editingDireccio.PerDefecte = true;
                                // Copies the non-null fields into _gestorBancs' data set, leaving
                                // null fields unchanged.
                                if (!_editingDireccio.IsComarcaNull())
                                    _gestorBancs.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Comarca = _editingDireccio.Comarca;
                                if (!_editingDireccio.IsCoordGoogleNull())
                                    _gestorBancs.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).CoordGoogle = _editingDireccio.CoordGoogle;
                                if (!_editingDireccio.IsCPNull())
                                    _gestorBancs.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).CP = _editingDireccio.CP;
                                if (!_editingDireccio.IsDomiciliNull())
                                    _gestorBancs.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Domicili = _editingDireccio.Domicili;
                                if (!_editingDireccio.IsEmailNull())
                                    _gestorBancs.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Email = _editingDireccio.Email;
                                if (!_editingDireccio.IsFaxNull())
                                    _gestorBancs.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Fax = _editingDireccio.Fax;
                                if (!_editingDireccio.IsMobilNull())
                                    _gestorBancs.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Mobil = _editingDireccio.Mobil;
                                // PerDefecte is copied after the default rule, with no null check.
                                _gestorBancs.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                    _editingDireccio.Id_EntitatDireccio).PerDefecte = _editingDireccio.PerDefecte;
                                if (!_editingDireccio.IsPoblacioNull())
                                    _gestorBancs.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Poblacio = _editingDireccio.Poblacio;
                                if (!_editingDireccio.IsProvinciaNull())
                                    _gestorBancs.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Provincia = _editingDireccio.Provincia;
                                if (!_editingDireccio.IsTelefono1Null())
                                    _gestorBancs.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Telefono1 = _editingDireccio.Telefono1;
                                if (!_editingDireccio.IsTelefono2Null())
                                    _gestorBancs.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                        _editingDireccio.Id_EntitatDireccio).Telefono2 = _editingDireccio.Telefono2;
                                // TipoAdress always overwrites the target value.
                                _gestorBancs.DataSet.EntitatDireccio.FindById_EntitatDireccio(
                                    _editingDireccio.Id_EntitatDireccio).TipoAdress = _editingDireccio.TipoAdress;
                                // Refreshes the grid after the last write so it shows the saved
                                // values.
                                RefreshDireccions();
                            }
                            // Disposes the dialog after FormResult has been read.
                            _editingDireccio3.Dispose();
                            // Re-enables the main window for this case as well.
                            Application.Current.MainWindow.IsEnabled = true;
                            // The switch ends here. For a type outside the four cases, no dialog
                            // opens and the main window is never disabled.
                            break;
                    }
            }
        }
        #endregion Fi Direccions

    }
}
