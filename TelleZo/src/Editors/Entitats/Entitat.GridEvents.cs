/*
 * Event handlers for the entity editor, which edits a client, supplier, sales agent or bank
 * depending on _tipusentitat. Address edits go to the matching manager's DataSet. Double-clicks on
 * the sales-document grids store the chosen document in shared fields and start the background
 * worker. Payment-day and date controls write to the manager's current row only once _carregat is
 * true. Colour-group dialogs run modally with the main window disabled. Two NovaEntitat overloads
 * prepare a new editor, dropping the tabs that do not apply to the type: one docks it as a pane,
 * the other shows it in a modal window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Data.Common;
using System.Data;
using System.Windows.Threading;


using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.Documents;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace TelleZo.Editors.Entitats
{
    /// <summary>
    /// Interaction logic for Entitat.xaml
    /// </summary>
    public partial class Entitat : Grid
    {
        #region Gestió de esdeveniments
        /// <summary>
        /// Deletes the selected address from the DataSet of the manager for the current entity
        /// type. If that address was the default, another remaining address becomes the default. If
        /// no address rows are left, the type's address text boxes are cleared. RefreshDireccions
        /// runs afterwards in every case, including when nothing was selected.
        /// </summary>
        private void BtnEliminarAdreca_Click(object sender, RoutedEventArgs e)
        {
            bool perdefecte = false;
            // A null selection casts to null, so the switch is skipped and only the refresh below
            // runs.
            DSEntitats.EntitatDireccioRow rowDireccio = (DSEntitats.EntitatDireccioRow)RadGridDireccions.SelectedItem;
            if (rowDireccio != null)
            {
                // Each of the four branches repeats the same steps against its own manager
                // (_gestorClients, _gestorProveidors, _gestorComercials, _gestorBancs); any other
                // type value deletes nothing.
                switch (_tipusentitat)
                {
                    case (int)FunctionsMimezo.TipusEntitat.Client:
                        // PerDefecte is read before Delete, because the row's values can no longer
                        // be read normally once it is deleted.
                        perdefecte = rowDireccio.PerDefecte;
                        // The row is looked up by primary key in the manager's own table.
                        // DataRow.Delete marks a loaded row as deleted, or detaches a newly added
                        // one, so the change only reaches the database when that DataSet is saved.
                        _gestorClients.DataSet.EntitatDireccio.FindById_EntitatDireccio(rowDireccio.Id_EntitatDireccio).Delete();
                        // The count comes from the entity row's child address rows; a non-zero
                        // count keeps the address fields as they are.
                        if (_gestorClients.FilaEntitat.GetEntitatDireccioRows().Length != 0)
                        {
                            // Deleted rows are filtered out and the flag moves to the last
                            // remaining one. Example: with addresses A (default), B and C,
                            // deleting A leaves B and C, and C becomes the default.
                            if(perdefecte) _gestorClients.FilaEntitat.GetEntitatDireccioRows().Where(dir => dir.RowState != DataRowState.Deleted).Last().PerDefecte = perdefecte;
                        }
                        else
                        {
                            // No addresses remain, so the client address, postcode, town,
                            // province, email and phone fields are emptied.
                            TxtDireccioClient.Text = "";
                            TxtCPClient.Text = "";
                            TxtPoblacioClient.Text = "";
                            TxtProvinciaClient.Text = "";
                            TxtMailClient.Text = "";
                            TxtTelefonClient.Text = "";
                            TxtMobilClient.Text = "";
                            TxtFaxClient.Text = "";
                            TxtMailClient.Text = "";
                        }
                        break;

                    case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                        perdefecte = rowDireccio.PerDefecte;
                        _gestorProveidors.DataSet.EntitatDireccio.FindById_EntitatDireccio(rowDireccio.Id_EntitatDireccio).Delete();
                        if (_gestorProveidors.FilaEntitat.GetEntitatDireccioRows().Length != 0)
                        {
                            if (perdefecte) _gestorProveidors.FilaEntitat.GetEntitatDireccioRows().Where(dir => dir.RowState != DataRowState.Deleted).Last().PerDefecte = perdefecte;   
                        }else
                        {
                            // Same emptying of the address fields for a supplier.
                            TxtCPProveidor.Text = "";
                            TxtDireccioProveidor.Text = "";
                            TxtFaxProveidor.Text = "";
                            TxtMailProveidor.Text = "";
                            TxtMobilProveidor.Text = "";
                            TxtPoblacioProveidor.Text = "";
                            TxtProvinciaProveidor.Text = "";
                            TxtTelefonProveidor.Text = "";
                        }
                        break;

                    case (int)FunctionsMimezo.TipusEntitat.Comercial:
                        perdefecte = rowDireccio.PerDefecte;
                        _gestorComercials.DataSet.EntitatDireccio.FindById_EntitatDireccio(rowDireccio.Id_EntitatDireccio).Delete();
                        if (_gestorComercials.FilaEntitat.GetEntitatDireccioRows().Length != 0)
                        {
                            if (perdefecte) _gestorComercials.FilaEntitat.GetEntitatDireccioRows().Where(dir => dir.RowState != DataRowState.Deleted).Last().PerDefecte = perdefecte;  
                        }else
                        {
                            // Same emptying of the address fields for a sales agent.
                            TxtCPComercial.Text = "";
                            TxtDireccioComercial.Text = "";
                            TxtFaxComercial.Text = "";
                            TxtMailComercial.Text = "";
                            TxtMobilComercial.Text = "";
                            TxtPoblacioComercial.Text = "";
                            TxtProvinciaComercial.Text = "";
                            TxtTelefonComercial.Text = "";
                        }
                        break;

                    // The bank branch moves the default flag like the others but clears no text
                    // boxes when the last address goes.
                    case (int)FunctionsMimezo.TipusEntitat.Banc:
                        perdefecte = rowDireccio.PerDefecte;
                        _gestorBancs.DataSet.EntitatDireccio.FindById_EntitatDireccio(rowDireccio.Id_EntitatDireccio).Delete();
                        if (_gestorBancs.FilaEntitat.GetEntitatDireccioRows().Length != 0)
                        {
                            if (perdefecte) _gestorBancs.FilaEntitat.GetEntitatDireccioRows().Where(dir => dir.RowState != DataRowState.Deleted).Last().PerDefecte = perdefecte;   
                        }
                        break;
                }
            }
            RefreshDireccions();
        }

        /// <summary>
        /// Double-clicking an address opens it for editing through the modify button's handler.
        /// MouseButtonEventArgs is a RoutedEventArgs, so it can be passed straight on.
        /// </summary>
        private void RadGridDireccions_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BtnModificarAdreca_Click(sender, e);
        }

        /// <summary>
        /// Runs each time the map area gets focus. It reads the current type's address fields,
        /// strips accents and sends the map control to a Google Maps search for that address.
        /// </summary>
        private void Google_GotFocus(object sender, RoutedEventArgs e)
        {
            string Direccio = string.Empty;
            string CP = string.Empty;
            string Poblacio = string.Empty;
            string Provincia = string.Empty;

            // For Banc, and any unlisted type, all four values stay empty.
            switch (_tipusentitat)
            {
                case (int)FunctionsMimezo.TipusEntitat.Client:
                    Direccio = TxtDireccioClient.Text;
                    CP = TxtCPClient.Text;
                    Poblacio = TxtPoblacioClient.Text;
                    Provincia = TxtProvinciaClient.Text;
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                    Direccio = TxtDireccioProveidor.Text;
                    CP = TxtCPProveidor.Text;
                    Poblacio = TxtPoblacioProveidor.Text;
                    Provincia = TxtProvinciaProveidor.Text;
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Comercial:
                    Direccio = TxtDireccioComercial.Text;
                    CP = TxtCPComercial.Text;
                    Poblacio = TxtPoblacioComercial.Text;
                    Provincia = TxtProvinciaComercial.Text;
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Banc:
                    break;
            }
            // Accents are removed from every part before the parts are concatenated into the query
            // string.
            Direccio = Functions.EliminarAccents(Direccio);
            CP = Functions.EliminarAccents(CP);
            Poblacio = Functions.EliminarAccents(Poblacio);
            Provincia = Functions.EliminarAccents(Provincia);

            // Address, postcode and town are joined with "+-+" and used for both the q and hq
            // parameters. Example: parts D, C and P give "D+-+C+-+P". Provincia is cleaned above
            // but is not part of the URL.
            Uri _Url = new Uri("http://maps.google.es/maps?f=q&source=s_q&hl=es&geocode=&q=" + Direccio + "+-+" + CP + "+-+" + Poblacio + "&sll=42.121655,2.96382&sspn=0.007242,0.019205&ie=UTF8&hq=" + Direccio + "+-+" + CP + "+-+" + Poblacio + "&ll=42.120445,2.971029&spn=0.014484,0.038409&z=15", UriKind.RelativeOrAbsolute);
            // Maps.Navigate loads the search in the embedded browser control.
            Maps.Navigate(_Url);
        }

        /// <summary>
        /// Opens the selected quote. Its id, numbering and number are copied into shared fields,
        /// _tipusDocument is set to 1 and _arguments to "Editing", then the background worker
        /// starts while the busy indicator shows the document number.
        /// </summary>
        private void RadGridDocuments_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (RadGridPresupuestos.Items.Count > 0 && RadGridPresupuestos.SelectedItem != null)
            {
                // The grid's item is cast to the quotes view row type; a selected item of another
                // type would throw here.
                _rowPressupost = (DSDocuments.PressupostosVendaVistaRow)RadGridPresupuestos.SelectedItem;
                if (_rowPressupost != null)
                {
                    this.busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_documento + " " + _rowPressupost.NumeroDocument + "...";
                    _idDocument = _rowPressupost.Id_Document;
                    // Document type codes used by these handlers: 1 quotes, 2 orders, 3 delivery
                    // notes, 4 invoices.
                    _tipusDocument = 1;
                    _idNumeracio = _rowPressupost.Id_Numeracio;
                    _numeroDocument = _rowPressupost.NumeroDocument;

                    // The fields above are assigned before this check. A double-click while the
                    // worker is running still overwrites them, but does not start another run.
                    if (!this._backgroundWorker.IsBusy)
                    {
                        this.busyIndicator.IsBusy = true;
                        _arguments = "Editing";
                        this._backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the selected delivery note through the same shared fields and worker, with
        /// _tipusDocument 3.
        /// </summary>
        private void RadGridAlbarans_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (RadGridAlbarans.Items.Count > 0 && RadGridAlbarans.SelectedItem != null)
            {
                _rowAlbara = (DSDocuments.AlbaransVendaVistaRow)RadGridAlbarans.SelectedItem;
                if (_rowAlbara != null)
                {
                    this.busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_documento + " " + _rowAlbara.NumeroDocument + "...";
                    _idDocument = _rowAlbara.Id_Document;
                    _tipusDocument = 3;
                    _idNumeracio = _rowAlbara.Id_Numeracio;
                    _numeroDocument = _rowAlbara.NumeroDocument;

                    if (!this._backgroundWorker.IsBusy)
                    {
                        this.busyIndicator.IsBusy = true;
                        _arguments = "Editing";
                        this._backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the selected order through the same shared fields and worker, with _tipusDocument
        /// 2. It reads the order grid's item as a quotes view row and keeps it in _rowComanda.
        /// </summary>
        private void RadGridPedidos_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (RadGridPedidos.Items.Count > 0 && RadGridPedidos.SelectedItem != null)
            {
                _rowComanda = (DSDocuments.PressupostosVendaVistaRow)RadGridPedidos.SelectedItem;
                if (_rowComanda != null)
                {
                    this.busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_documento + " " + _rowComanda.NumeroDocument + "...";
                    _idDocument = _rowComanda.Id_Document;
                    _tipusDocument = 2;
                    _idNumeracio = _rowComanda.Id_Numeracio;
                    _numeroDocument = _rowComanda.NumeroDocument;

                    if (!this._backgroundWorker.IsBusy)
                    {
                        this.busyIndicator.IsBusy = true;
                        _arguments = "Editing";
                        this._backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the selected unpaid invoice through the same shared fields and worker, with
        /// _tipusDocument 4.
        /// </summary>
        private void RadGridFactures_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (RadGridFactures.Items.Count > 0 && RadGridFactures.SelectedItem != null)
            {
                _rowFactura = (DSDocuments.LlistaFacturesRow)RadGridFactures.SelectedItem;
                if (_rowFactura != null)
                {
                    this.busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_documento + " " + _rowFactura.NumeroDocument + "...";
                    _idDocument = _rowFactura.Id_Document;
                    _tipusDocument = 4;
                    _idNumeracio = _rowFactura.Id_Numeracio;
                    _numeroDocument = _rowFactura.NumeroDocument;

                    if (!this._backgroundWorker.IsBusy)
                    {
                        this.busyIndicator.IsBusy = true;
                        _arguments = "Editing";
                        this._backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Same as the invoice handler, but reads the paid-invoices grid. The row goes into the
        /// same _rowFactura field and the type code is also 4.
        /// </summary>
        private void RadGridFacturesPagades_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (RadGridFacturesPagades.Items.Count > 0 && RadGridFacturesPagades.SelectedItem != null)
            {
                _rowFactura = (DSDocuments.LlistaFacturesRow)RadGridFacturesPagades.SelectedItem;
                if (_rowFactura != null)
                {
                    this.busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_documento + " " + _rowFactura.NumeroDocument + "...";
                    _idDocument = _rowFactura.Id_Document;
                    _tipusDocument = 4;
                    _idNumeracio = _rowFactura.Id_Numeracio;
                    _numeroDocument = _rowFactura.NumeroDocument;

                    if (!this._backgroundWorker.IsBusy)
                    {
                        this.busyIndicator.IsBusy = true;
                        _arguments = "Editing";
                        this._backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Double-clicking a pending receipt reuses the edit button's handler.
        /// </summary>
        private void RadGridRebutsPendents_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BtnEditarRebutPendent_Click(sender,e);
        }

        /// <summary>
        /// Double-clicking a paid receipt reuses the paid-receipt edit handler.
        /// </summary>
        private void RadGridRebutsPagats_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BtnEditarRebutPagat_Click(sender, e);
        }

        /// <summary>
        /// Writes the client's first payment day to FilaClient. The value must be present, loading
        /// must be finished (_carregat), and it must differ from the stored value, so no new value
        /// is written on load or when the value is unchanged.
        /// </summary>
        private void TxtDiaPago1Client_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            // The double is cast to short, which truncates toward zero: a value of 15.7 is stored
            // as 15.
            if (_carregat && TxtDiaPago1Client.Value.HasValue && _gestorClients.FilaClient.DiaPago1 != (short)TxtDiaPago1Client.Value.Value) _gestorClients.FilaClient.DiaPago1 = (short)TxtDiaPago1Client.Value.Value;
        }

        /// <summary>
        /// Same rule for the client's second payment day.
        /// </summary>
        private void TxtDiaPago2Client_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (_carregat && TxtDiaPago2Client.Value.HasValue && _gestorClients.FilaClient.DiaPago2 != (short)TxtDiaPago2Client.Value.Value) _gestorClients.FilaClient.DiaPago2 = (short)TxtDiaPago2Client.Value.Value;
        }

        /// <summary>
        /// Same rule for the client's third payment day.
        /// </summary>
        private void TxtDiaPago3Client_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (_carregat && TxtDiaPago3Client.Value.HasValue && _gestorClients.FilaClient.DiaPago3 != (short)TxtDiaPago3Client.Value.Value) _gestorClients.FilaClient.DiaPago3 = (short)TxtDiaPago3Client.Value.Value;
        }

        /// <summary>
        /// Same rule as the client handlers, applied to FilaProveidor for the supplier's first
        /// payment day.
        /// </summary>
        private void TxtDiaPago1Proveidor_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (_carregat && TxtDiaPago1Proveidor.Value.HasValue && _gestorProveidors.FilaProveidor.DiaPago1 != (short)TxtDiaPago1Proveidor.Value.Value) _gestorProveidors.FilaProveidor.DiaPago1 = (short)TxtDiaPago1Proveidor.Value.Value;
        }

        /// <summary>
        /// Supplier's second payment day, same rule.
        /// </summary>
        private void TxtDiaPago2Proveidor_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (_carregat && TxtDiaPago2Proveidor.Value.HasValue && _gestorProveidors.FilaProveidor.DiaPago2 != (short)TxtDiaPago2Proveidor.Value.Value) _gestorProveidors.FilaProveidor.DiaPago2 = (short)TxtDiaPago2Proveidor.Value.Value;
        }

        /// <summary>
        /// Supplier's third payment day, same rule.
        /// </summary>
        private void TxtDiaPago3Proveidor_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (_carregat && TxtDiaPago3Proveidor.Value.HasValue && _gestorProveidors.FilaProveidor.DiaPago3 != (short)TxtDiaPago3Proveidor.Value.Value) _gestorProveidors.FilaProveidor.DiaPago3 = (short)TxtDiaPago3Proveidor.Value.Value;
        }

        /// <summary>
        /// Copies a newly picked registration date into the client row once loading is finished.
        /// </summary>
        private void TxtDataClient_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // RemovedItems is empty when nothing was selected before, so a first pick on an empty
            // picker is not written by this handler.
            if (_carregat && e.RemovedItems.Count > 0)
            {
                if (TxtDataClient.SelectedValue.HasValue) _gestorClients.FilaClient.DataAlta = TxtDataClient.SelectedValue.Value;
            }
        }

        /// <summary>
        /// Keeps the block date picker in step with the blocked checkbox, and updates the row only
        /// after loading.
        /// </summary>
        private void ChkBloquejatClient_Click(object sender, RoutedEventArgs e)
        {
            // The date picker is enabled only while the box is checked; a null (indeterminate)
            // state counts as unchecked.
            TxtDataBloqueigClient.IsEnabled = ChkBloquejatClient.IsChecked == true;
            // Checking the box stamps today's date both on the picker and on
            // FilaClient.DataBloqueig.
            if (_carregat && ChkBloquejatClient.IsChecked == true)
            {
                TxtDataBloqueigClient.SelectedDate = System.DateTime.Today;
                _gestorClients.FilaClient.DataBloqueig = System.DateTime.Today;

            }
            else if (_carregat && ChkBloquejatClient.IsChecked == false)
            {
                // Unchecking clears the flag and sets the block date to DBNull, so a blocked
                // client never keeps an old date.
                _gestorClients.FilaClient.Bloquejat = false;
                _gestorClients.FilaClient.SetDataBloqueigNull();
            }
        }

        /// <summary>
        /// Copies a changed block date into the client row, with the same loading and RemovedItems
        /// conditions as the registration date.
        /// </summary>
        private void TxtDataBloqueigClient_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (_carregat && e.RemovedItems.Count > 0)
            {
                if (TxtDataBloqueigClient.SelectedValue.HasValue) _gestorClients.FilaClient.DataBloqueig = TxtDataBloqueigClient.SelectedValue.Value;
            }
        }

        /// <summary>
        /// Copies a changed registration date into the sales agent row, under the same conditions.
        /// </summary>
        private void TxtDataAltaComercial_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (_carregat && e.RemovedItems.Count > 0)
            {
                if (TxtDataAltaComercial.SelectedValue.HasValue) _gestorComercials.FilaComercial.DataAlta = TxtDataAltaComercial.SelectedValue.Value;
            }
        }

        /// <summary>
        /// Copies a changed registration date into the supplier row, under the same conditions.
        /// </summary>
        private void TxtDataProveidor_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if (_carregat && e.RemovedItems.Count > 0)
            {
                if (TxtDataProveidor.SelectedValue.HasValue) _gestorProveidors.FilaProveidor.DataAlta = TxtDataProveidor.SelectedValue.Value;
            }
        }

        /// <summary>
        /// Opens the colour-group dialog over the supplier manager, then rebuilds and refreshes the
        /// colour-group grid when it closes.
        /// </summary>
        private void BtAfegirGrupColors_Click(object sender, RoutedEventArgs e)
        {
            // The manager is passed by ref, so the dialog works on the same DataSet this editor
            // uses.
            ProveidorsGrupsColors wPGC = new ProveidorsGrupsColors(ref _gestorProveidors);

            // The main window is disabled while the dialog is open and re-enabled when ShowDialog
            // returns.
            Application.Current.MainWindow.IsEnabled = false;
            wPGC.Owner = Application.Current.MainWindow;

            wPGC.ShowDialog();

            // The grid is reinitialised and refreshed only after the dialog has closed, so it
            // reflects whatever the dialog changed.
            Application.Current.MainWindow.IsEnabled = true;
            InicialitzarRadGridGrupColors();
            RefreshProveidorsGrupsColors(false);
            // The dialog is disposed only after the grid has been rebuilt.
            wPGC.Dispose();
        }

        /// <summary>
        /// Edits the selected colour group in a modal editor. Afterwards the colour combo, grid
        /// columns and grid relation are rebuilt before the list is refreshed, so all of them show
        /// the edited data.
        /// </summary>
        private void BtnEditarGrupColors_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected the handler does nothing; no dialog opens.
            if (!Functions.IsEmptyOrNull(RadGridGrupColors.SelectedItem))
            {
                DSEntitats.LlistaProveidorsGrupsColorsRow rowColors = (DSEntitats.LlistaProveidorsGrupsColorsRow)RadGridGrupColors.SelectedItem;

                // The editor receives the supplier manager and the selected group's id.
                ProveidorsGrupsColorsEditor wPGC = new ProveidorsGrupsColorsEditor(_gestorProveidors, rowColors.Id_ProveidorsGrupsColors);

                Application.Current.MainWindow.IsEnabled = false;
                wPGC.ShowInTaskbar = false;
                wPGC.Owner = Application.Current.MainWindow;
                wPGC.ShowDialog();
                Application.Current.MainWindow.IsEnabled = true;

                EmplenarComboColors();
                InicialitzarRadGridGrupColors();
                CrearRelacioGrupColors();

                RefreshProveidorsGrupsColors(false);
                wPGC.Dispose();
            }
        }

        /// <summary>
        /// The edit handler ignores its event arguments, which is why null can be passed here.
        /// </summary>
        private void RadGridGrupColors_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BtnEditarGrupColors_Click(sender, null);
        }

        /// <summary>
        /// Changing the colour filter reloads the supplier colour-group list.
        /// </summary>
        private void CmbColors_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            RefreshProveidorsGrupsColors(false);
        }

        /// <summary>
        /// Clears the colour filter.
        /// </summary>
        private void BtnDeleteFilter_Click(object sender, RoutedEventArgs e)
        {
            // Setting SelectedIndex to -1 deselects the combo. That raises SelectionChanged, and
            // CmbColors_SelectionChanged refreshes the list without a colour.
            CmbColors.SelectedIndex = -1;
        }

        #endregion


        #region Afegir Entitat
        /// <summary>
        /// Hosts the given editor in a new document pane docked at the centre of RadPaneGroup. It
        /// sets the pane title and Nom for the type, and removes from the editor's tab control the
        /// tabs that type does not use.
        /// </summary>
        public void NovaEntitat(Entitat Entitat)
        {
            // The pane cannot be closed, floated or pinned by the user.
            RadDocumentPane pan = new RadDocumentPane();
            pan.CanUserClose = false;
            pan.CanFloat = false;
            pan.CanUserPin = false;
            // The type is read from this instance's _tipusentitat, while the tabs are removed from
            // the Entitat passed in.
            switch (_tipusentitat)
            {
                case (int)FunctionsMimezo.TipusEntitat.Client:
                    pan.Header = TelleZo.Resources.idiomas.idiomas.nuevo_cliente;
                    pan.Name = "Client";
                    Entitat.Nom = "Client";
                    // A client keeps its document, receipt, client data and address tabs, but not
                    // the colour groups, the other types' data tabs or the map.
                    Entitat.TabEntitats.Items.Remove(Entitat.TabGrupsColors);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesProveidor);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesComercial);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesBanc);
                    Entitat.TabEntitats.Items.Remove(Entitat.Google);
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                    pan.Header = TelleZo.Resources.idiomas.idiomas.nuevo_proveedor;
                    pan.Name = "Proveidor";
                    Entitat.Nom = "Proveidor";
                    // A supplier loses every sales-document and receipt tab, the client, sales
                    // agent and bank data tabs, and the map, and keeps its colour groups.
                    Entitat.TabEntitats.Items.Remove(Entitat.TabPressupostos);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabComandes);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabFactures);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabFacturesPagades);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabAlbarans);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesClient);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesComercial);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesBanc);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabRebutsPendents);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabRebutsPagats);
                    Entitat.TabEntitats.Items.Remove(Entitat.Google);
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Comercial:
                    pan.Header = TelleZo.Resources.idiomas.idiomas.nuevo_comercial;
                    pan.Name = "Comercial";
                    Entitat.Nom = "Comercial";
                    // A sales agent keeps none of the document, receipt, colour-group, map or
                    // other-type tabs.
                    Entitat.TabEntitats.Items.Remove(Entitat.TabPressupostos);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabComandes);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabFactures);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabFacturesPagades);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabAlbarans);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabGrupsColors);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesProveidor);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesClient);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesBanc);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabRebutsPendents);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabRebutsPagats);
                    Entitat.TabEntitats.Items.Remove(Entitat.Google);
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Banc:
                    pan.Header = TelleZo.Resources.idiomas.idiomas.nuevo_banco;
                    pan.Name = "Banc";
                    Entitat.Nom = "Banc";
                    // A bank also loses the DadesBancs and address tabs. The map tab removed is
                    // the one on this instance.
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesBancs);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesDireccions);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabPressupostos);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabComandes);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabFactures);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabFacturesPagades);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabAlbarans);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabGrupsColors);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesProveidor);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesComercial);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesClient);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabRebutsPendents);
                    Entitat.TabEntitats.Items.Remove(Entitat.TabRebutsPagats);
                    Entitat.TabEntitats.Items.Remove(Google);
                    break;
            }

            // The pane is filled only after the tabs are removed, so it is docked already set up
            // for the type.
            pan.Content = Entitat;
            // AddItem with DockPosition.Center adds the pane to the centre of the pane group.
            RadPaneGroup.AddItem(pan, Telerik.Windows.Controls.Docking.DockPosition.Center);
        }

        /// <summary>
        /// Shows the given editor modally in its own fixed-size tool window, owned by wParent,
        /// after removing the data tabs that do not apply to the type. This overload keeps the
        /// document tabs and the map. It returns once the window closes.
        /// </summary>
        public long NovaEntitat(ref Entitat Entitat, ref Window wParent)
        {
            // The exit button is hidden while the editor runs in this window.
            BtSortir.Visibility = Visibility.Hidden;
            switch (_tipusentitat)
            {
                case (int)FunctionsMimezo.TipusEntitat.Client:
                    Entitat.Nom = "Client";
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesProveidor);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesComercial);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesBanc);
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                    Entitat.Nom = "Proveidor";
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesClient);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesComercial);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesBanc);
                    break;

                // Sales agents also lose the address and DadesBancs tabs here; banks below lose
                // DadesBancs but keep addresses.
                case (int)FunctionsMimezo.TipusEntitat.Comercial:
                    Entitat.Nom = "Comercial";
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesClient);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesProveidor);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesDireccions);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesBancs);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesBanc);
                    break;

                case (int)FunctionsMimezo.TipusEntitat.Banc:
                    Entitat.Nom = "Banc";
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesClient);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesProveidor);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesComercial);
                    Entitat.TabEntitats.Items.Remove(Entitat.DadesBancs);
                    break;
            }

            // The window cannot be resized and is 1048 by 668 units; the editor itself becomes its
            // content.
            containerWindow = new Window();
            containerWindow.WindowStyle = System.Windows.WindowStyle.ToolWindow;
            containerWindow.ResizeMode = System.Windows.ResizeMode.NoResize;
            containerWindow.Width = 1048;
            containerWindow.Height = 668;
            containerWindow.Content = Entitat;
            containerWindow.Owner = wParent;
            // The main window stays disabled for as long as ShowDialog blocks, and is re-enabled
            // right after it returns.
            Application.Current.MainWindow.IsEnabled = false;

            containerWindow.ShowDialog();

            Application.Current.MainWindow.IsEnabled = true;
            // The containerWindow field refers to the window only while it is shown.
            containerWindow = null;

            // The id is read after ShowDialog returns, from the client manager's current row, so
            // it is whatever that row holds when the window closes.
            return _gestorClients.FilaClient.Id_Client;
        }

        #endregion
    }
}
