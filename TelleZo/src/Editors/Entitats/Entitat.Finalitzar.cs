/*
 * Drives the closing and loading stages of an entity editor that handles clients, suppliers, sales
 * agents and banks, each through its own manager object and typed data rows. The Finalitzar
 * methods run when editing ends: if a manager's dataset or the shared address row has pending
 * edits, they ask the user whether to save, then validate and save, or roll back. The Carregar
 * methods prepare a new or existing record for editing. For new clients and suppliers they build a
 * starting code from the matching numbering series, fill each lookup control from its own
 * manager's dataset, default the date for new records and show the stored picture or a default
 * icon. The Loaded handler repeats the document refresh and payment-day display on every load
 * after the first, using the _carregat flag.
 */
using TelleZo.Resources.idiomas;
using System;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.BLL.Comercials;
using Sys.CoreGestor.BLL.Bancs;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.BLL.FormesPagaments;
using Sys.CoreGestor.BLL.TipusClients;
using Sys.CoreGestor.BLL.Idiomes;
using Sys.CoreGestor.BLL.TipusIva;
using Sys.CoreGestor.BLL.TipusComercials;
using Sys.CoreGestor.BLL.Entitats;
using Microsoft.Win32;
using System.Runtime;
using System.ComponentModel.Design;
using TelleZo.Reports;
using Telerik.Windows.Controls;
using Sys.CoreGestor.DAL.FormesPagaments;
using Sys.CoreGestor.BLL.StoredFiles;
using Sys.CoreGestor.DAL.StoredFiles;
using Sys.CoreGestor.DAL.Tarifes;
using Sys.CoreGestor.BLL.FactoryObjects;
using Sys.CoreGestor.DAL.Numeracions;
using Sys.CoreGestor.BLL.Numeracions;
using Telerik.Windows.Data;
using TelleZo.Controls;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Sys.CoreGestor.BLL.FormesPagaments;
using Sys.CoreGestor.BLL.Entitats;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.BLL.Publicitat;

namespace TelleZo.Editors.Entitats
{
    using Idioma = global::Sys.CoreGestor.BLL.Idiomes.Idioma;
    using Publicitat = global::Sys.CoreGestor.BLL.Publicitat.Publicitat;
    using TipusIva = global::Sys.CoreGestor.BLL.TipusIva.TipusIva;
    public partial class Entitat : Grid
    {
        #region BANC

        /// <summary>
        /// Binds the bank fields and shows how many files are stored for the bank. Identity, name,
        /// trade name and image bind to the shared entity row, while only the bank code binds to
        /// the bank-specific row, so edits land in two different rows of the bank manager.
        /// </summary>
        private void InicialitzarDataContextBanc()
        {    
            // The StoredFile manager is used only to count files for this bank id and object type,
            // and the using block disposes it once the count is read.
            using (StoredFile storedfile = new StoredFile())
            {
                storedfile.fillStoredFiles(_gestorBancs.FilaBanc.Id_Banc, StoredFile.eTipoObjeto.Banc);
                // The button text changes only for two or more files, for example 3 files gives
                // "(3)"; with zero or one file whatever text the button already had is left in
                // place.
                if (storedfile.Count > 1)
                    BtNumDocument.Text = "(" + storedfile.Count.ToString() + ")";
            }
            TxtDNIBanc.DataContext = _gestorBancs.FilaEntitat;
            TxtNomBanc.DataContext = _gestorBancs.FilaEntitat;
            ImatgeBanc.DataContext = _gestorBancs.FilaEntitat;
            TxtCodiBanc.DataContext = _gestorBancs.FilaBanc;
            TxtNomComercialBanc.DataContext = _gestorBancs.FilaEntitat;
        }

        #endregion

        /// <summary>
        /// When _carregat is false on entry, the switch is skipped and the flag is then set, so the
        /// refresh below runs only on later Loaded events, for example when the editor is shown
        /// again. Entity types other than client and supplier do nothing here.
        /// </summary>
        private void Entitat_Loaded(object sender, RoutedEventArgs e)
        {
            if (_carregat)
            {

                switch (_tipusentitat)
                {
                    case (int)FactoryObjectsEntitats.TipusInterlocutor.CLIENT:
                        RefreshDocumentsClient();
                        if (_gestorClients.Loaded)
                        {
                            // Each payment day is copied only when its column is not null, because
                            // the typed row getter cannot return a null column; for a null day the
                            // numeric control keeps its current value.
                            if (!_gestorClients.FilaClient.IsDiaPago1Null()) TxtDiaPago1Client.Value = _gestorClients.FilaClient.DiaPago1;
                            if (!_gestorClients.FilaClient.IsDiaPago2Null()) TxtDiaPago2Client.Value = _gestorClients.FilaClient.DiaPago2;
                            if (!_gestorClients.FilaClient.IsDiaPago3Null()) TxtDiaPago3Client.Value = _gestorClients.FilaClient.DiaPago3;
                        }
                        break;
                    case (int)FactoryObjectsEntitats.TipusInterlocutor.PROVEEDOR:
                        RefreshDocumentsProveidor();
                        if (_gestorProveidors.Loaded)
                        {
                            // Same per-day null check as the client branch, applied to the
                            // supplier row and the supplier's three payment-day controls.
                            if (!_gestorProveidors.FilaProveidor.IsDiaPago1Null()) TxtDiaPago1Proveidor.Value = _gestorProveidors.FilaProveidor.DiaPago1;
                            if (!_gestorProveidors.FilaProveidor.IsDiaPago2Null()) TxtDiaPago2Proveidor.Value = _gestorProveidors.FilaProveidor.DiaPago2;
                            if (!_gestorProveidors.FilaProveidor.IsDiaPago3Null()) TxtDiaPago3Proveidor.Value = _gestorProveidors.FilaProveidor.DiaPago3;
                        }
                        break;
                }
            }
            _carregat = true;
        }      

        private void Entitat_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Returns false only when the user chose to save and either validation failed or Save
        /// reported failure. It returns true when nothing changed, when the client row is marked
        /// deleted, or when the user declined and the edits were rolled back. A modified address
        /// row alone is enough to trigger the prompt.
        /// </summary>
        private bool FinalitzarClient()
        {
            bool retorn = true;           

            if ((_gestorClients.DataSet.HasChanges() || (_filaDireccio.RowState == DataRowState.Modified)) &&  _gestorClients.FilaClient.RowState != DataRowState.Deleted)
            {
                // The message is built from a localized prefix, the client id and a localized
                // question, for example prefix + "15" + question.
                MessageBoxResult result = MessageBox.Show(idiomas.mb_entitat_22 + _gestorClients.FilaClient.Id_Client.ToString() + idiomas.mb_quieres_guardar_los_cambios, idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                if (result == MessageBoxResult.Yes)
                {
                    if (IsValidClient())                  
                        retorn = _gestorClients.Save();                                        
                    else                    
                        retorn = false;
                    
                    // The Yes branch returns here, so the address-row rollback below is reached
                    // only when the user answered No.
                    return retorn;
                }
                else
                {
                    // Rolls back every pending change in the client dataset, not just the current
                    // client row.
                    _gestorClients.DataSet.RejectChanges();
                }
                // The address row is rolled back only for records that already have a database id.
                // For a new record (Id of 0 or less) its edits are left in place.
                if (Id > 0)
                    _filaDireccio.RejectChanges();
            }
            return retorn;
        }

        /// <summary>
        /// Follows the same prompt, validate and save or roll back flow as the client version, but
        /// uses supplier rows and messages. Unlike the client version it has no early return.
        /// </summary>
        private bool FinalitzarProveidor()
        {
            bool retorn = true;

            // A supplier row marked deleted skips the prompt entirely, so pending changes on a row
            // being removed are neither saved nor rolled back here.
            if ((_gestorProveidors.DataSet.HasChanges() || (_filaDireccio.RowState == DataRowState.Modified)) && _gestorProveidors.FilaProveidor.RowState != DataRowState.Deleted)
            {
                MessageBoxResult result = MessageBox.Show(idiomas.mb_entitat_23 + _gestorProveidors.FilaProveidor.Id_Proveidor.ToString() + idiomas.mb_quieres_guardar_los_cambios, idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                if (result == MessageBoxResult.Yes)
                {
                    if (IsValidProveidor())
                        retorn = _gestorProveidors.Save();
                    else
                        retorn = false;
                }
                else
                {
                    _gestorProveidors.DataSet.RejectChanges();
                    // Extra state checks mean RejectChanges is called only on an address row that
                    // belongs to a table and actually has changes.
                    if (Id > 0 && _filaDireccio.RowState != DataRowState.Detached && _filaDireccio.RowState != DataRowState.Unchanged)
                        _filaDireccio.RejectChanges();
                }
            }
            return retorn;
        }

        /// <summary>
        /// Same flow as the supplier version, using sales-agent rows and messages, with the address
        /// row rolled back only when the record already has an id.
        /// </summary>
        private bool FinalitzarComercial()
        {
            bool retorn = true;

            if ((_gestorComercials.DataSet.HasChanges() || (_filaDireccio.RowState == DataRowState.Modified)) && _gestorComercials.FilaComercial.RowState != DataRowState.Deleted)
            {
                MessageBoxResult result = MessageBox.Show(idiomas.mb_entitat_24 + _gestorComercials.FilaComercial.Id_Comercial.ToString() + idiomas.mb_quieres_guardar_los_cambios, idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                if (result == MessageBoxResult.Yes)
                {
                    if (IsValidComercial())
                        retorn = _gestorComercials.Save();
                    else
                        retorn = false;
                }
                else
                {
                    _gestorComercials.DataSet.RejectChanges();
                    if (Id > 0)
                        _filaDireccio.RejectChanges();
                }
            }
            return retorn;
        }

        /// <summary>
        /// Banks only look at the bank dataset; the shared address row is not part of the change
        /// test.
        /// </summary>
        private bool FinalitzarBanc()
        {
            bool retorn = true;

            if (_gestorBancs.DataSet.HasChanges() && _gestorBancs.FilaBanc.RowState != DataRowState.Deleted)
            {
                MessageBoxResult result = MessageBox.Show(idiomas.mb_entitat_25 + _gestorBancs.FilaBanc.Id_Banc.ToString() + idiomas.mb_quieres_guardar_los_cambios, idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                if (result == MessageBoxResult.Yes)
                {
                    if (IsValidBanc())
                        retorn = _gestorBancs.Save();
                    else
                        retorn = false;
                }
                else
                {
                    // On No, the bank dataset is rolled back only when the record already has an
                    // id, so a new bank keeps its unsaved edits in memory.
                    if (Id > 0)
                        _gestorBancs.DataSet.RejectChanges();
                }
            }
            return retorn;
        }

        /// <summary>
        /// Loads a client for editing. It seeds a code for a new client, fills each lookup control,
        /// sets today's date for new records, and shows the stored picture or a default icon.
        /// </summary>
        private void CarregarClient()
        {
            #region NUMERACIONS

            // Numbering runs only when _id is exactly -1. The later date default uses _id < 1, so
            // the two checks cover different ranges of ids.
            if (_id == -1)
            {
                _gestorNumeracions.fillAllNumeracions();
                // Only non-deleted numbering rows whose document type is CLIENT count; when there
                // are none, the else branch sets the code to "1".
                if (_gestorNumeracions.DataSet.Numeracions.Where(t => t.RowState != DataRowState.Deleted && t.TipusDocument == (int)FactoryObjectsDocuments.TipusDocument.CLIENT).Count() > 0)
                {
                    DSNumeracions.NumeracionsRow[] rows = _gestorNumeracions.DataSet.Numeracions.Where(rownum => rownum.RowState != DataRowState.Deleted && rownum.TipusDocument == (int)FactoryObjectsDocuments.TipusDocument.CLIENT).ToArray();

                    // When several client series exist, the first matching row in dataset order is
                    // the one loaded.
                    if (rows.Length > 0)
                        _gestorNumeracions.fillNumeracio(rows[0].Id_Numeracio);

                    if (_gestorNumeracions.Loaded)
                    {
                        // The code joins the optional letters, the optional numeric prefix and the
                        // current counter value. For example, letters "CL", prefix "00" and
                        // counter 7 give "CL007"; with both optional parts null it is just "7".
                        string numero = (!_gestorNumeracions.FilaNumeracio.IsLletresNull()) ? _gestorNumeracions.FilaNumeracio.Lletres : string.Empty;
                        numero = (!_gestorNumeracions.FilaNumeracio.IsNumerosNull()) ? numero + _gestorNumeracions.FilaNumeracio.Numeros : numero;
                        numero = numero + _gestorNumeracions.FilaNumeracio.Numeracio;

                        // The generated code is written only when CodiClient returns a non-null
                        // value, so the check guards the assignment.
                        if (_gestorClients.FilaClient.CodiClient != null)
                            _gestorClients.FilaClient.CodiClient = numero;
                    }

                }
                else
                {
                    _gestorClients.FilaClient.CodiClient = "1";
                }
            }

            #endregion

            #region OMPLIR CONTROLS

            // Clients are offered only non-cost tariffs (Cost == false). The matching rows are
            // merged into a fresh DSTarifes so the control browses a filtered copy. If no such
            // tariff exists, the control's owner, row and data source are not set.
            using (Tarifa gestortarifes = new Tarifa())
            {
                gestortarifes.fillAllTarifes();
                if (gestortarifes.DataSet.Tarifes.Where(t => t.RowState != DataRowState.Deleted && t.Cost == false).Count() > 0)
                {
                    var rows = gestortarifes.DataSet.Tarifes.Where(rowtarifa => rowtarifa.RowState != DataRowState.Deleted && rowtarifa.Cost == false).ToArray();
                    DSTarifes filtradotarifas = new DSTarifes();
                    filtradotarifas.Merge(rows);

                    // Every lookup control is set up in the same order: owner window, the row
                    // whose field it edits, the dataset to browse, then ReBinding once the other
                    // three are assigned.
                    searchingControlTarifaClient.Owner = Application.Current.MainWindow;
                    searchingControlTarifaClient.RowBinding = _gestorClients.FilaClient;
                    searchingControlTarifaClient.BrowseDataSet = filtradotarifas;
                    searchingControlTarifaClient.ReBinding();

                    
                }
            }
            using (FormaPagament gestorformapagament = new FormaPagament())
            {
                gestorformapagament.fillAllFormesPagaments();
                searchingControlPagamentClient.Owner = Application.Current.MainWindow;
                searchingControlPagamentClient.RowBinding = _gestorClients.FilaClient;
                searchingControlPagamentClient.BrowseDataSet = gestorformapagament.DataSet;
                searchingControlPagamentClient.ReBinding();
            }

            // The agent list comes from the editor's own manager field rather than a disposable
            // local one. Both agent controls browse that same dataset.
            _gestorComercials.fillAllComercials();
            searchingControlComercial1Client.Owner = Application.Current.MainWindow;
            searchingControlComercial1Client.RowBinding = _gestorClients.FilaClient;            
            searchingControlComercial1Client.BrowseDataSet = _gestorComercials.DataSet;
            searchingControlComercial1Client.ReBinding();

            searchingControlComercial2Client.Owner = Application.Current.MainWindow;
            searchingControlComercial2Client.RowBinding = _gestorClients.FilaClient;            
            searchingControlComercial2Client.BrowseDataSet = _gestorComercials.DataSet;
            searchingControlComercial2Client.ReBinding();

            

            using (TipusClient gestortipus = new TipusClient())
            {
                gestortipus.fillAllTipusClient();
                searchingControlTipusClient.Owner = Application.Current.MainWindow;
                searchingControlTipusClient.RowBinding = _gestorClients.FilaClient;
                searchingControlTipusClient.BrowseDataSet = gestortipus.DataSet;
                searchingControlTipusClient.ReBinding();
            }

            using (TipusIva gestortipusiva = new TipusIva())
            {
                gestortipusiva.fillAllTipusIva();
                searchingControlIvaClient.Owner = Application.Current.MainWindow;
                searchingControlIvaClient.RowBinding = _gestorClients.FilaClient;
                searchingControlIvaClient.BrowseDataSet = gestortipusiva.DataSet;
                searchingControlIvaClient.ReBinding();
            }

            using (Publicitat gestorpublicitat = new Publicitat())
            {
                gestorpublicitat.fillAllPublicitat();
                searchingControlPublicitatClient.Owner = Application.Current.MainWindow;
                searchingControlPublicitatClient.RowBinding = _gestorClients.FilaClient;
                searchingControlPublicitatClient.BrowseDataSet = gestorpublicitat.DataSet;
                searchingControlPublicitatClient.ReBinding();
            }

            using (Idioma gestoridioma = new Idioma())
            {
                gestoridioma.fillAllIdiomes();
                searchingControlIdiomaClient.Owner = Application.Current.MainWindow;
                searchingControlIdiomaClient.RowBinding = _gestorClients.FilaClient;
                searchingControlIdiomaClient.BrowseDataSet = gestoridioma.DataSet;
                searchingControlIdiomaClient.ReBinding();
            }

            // Any id below 1 counts as a new client here and gets today's date; existing clients
            // keep their bound date.
            if (_id < 1)
            {
                TxtDataClient.SelectedDate = DateTime.Today;
            }

            #endregion

            #region IMATGE

            // The stored picture bytes are converted to an image source. When the column is null,
            // the bundled person icon loaded by relative path is shown instead.
            if (!_gestorClients.FilaEntitat.IsImatgeNull())
            {
                ImatgeClient.Source = Functions.Bytes2Image(_gestorClients.FilaEntitat.Imatge);
            }
            else
            {
                ImatgeClient.Source = new BitmapImage(new Uri(@".\Icons\Clients\Person.png", UriKind.RelativeOrAbsolute));
            }
            #endregion

        }

        /// <summary>
        /// Prepares a sales agent: fills the agent-type lookup, dates new records (id below 1) with
        /// today, and shows the stored picture or the default person icon. No code numbering is
        /// done for agents.
        /// </summary>
        private void CarregarComercial()
        {
            using (TipusComercial gestortipus = new TipusComercial())
            {
                gestortipus.fillAllTipusComercials();
                searchingControlTipusComercial.Owner = Application.Current.MainWindow;
                searchingControlTipusComercial.RowBinding = _gestorComercials.FilaComercial;
                searchingControlTipusComercial.BrowseDataSet = gestortipus.DataSet;
                searchingControlTipusComercial.ReBinding();
            }

            if (_id < 1)
            {
                TxtDataAltaComercial.SelectedDate = DateTime.Today;
            }

            if (!_gestorComercials.FilaEntitat.IsImatgeNull())
            {
                ImatgeComercial.Source = Functions.Bytes2Image(_gestorComercials.FilaEntitat.Imatge);
            }
            else
            {
                ImatgeComercial.Source = new BitmapImage(new Uri(@".\Icons\Clients\Person.png", UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// Loads a supplier in the same order as the client version: numbering, lookups, date,
        /// image. It then sets up the colour-group grid.
        /// </summary>
        private void CarregarProveidor()
        {
            #region NUMERACIO

            if (_id == -1)
            {
                _gestorNumeracions.fillAllNumeracions();
                // Only non-deleted numbering rows of type PROVEIDOR are used; when there are none,
                // the supplier code becomes "1".
                if (_gestorNumeracions.DataSet.Numeracions.Where(t => t.RowState != DataRowState.Deleted && t.TipusDocument == (int)FactoryObjectsDocuments.TipusDocument.PROVEIDOR).Count() > 0)
                {
                    DSNumeracions.NumeracionsRow[] rows = _gestorNumeracions.DataSet.Numeracions.Where(rownum => rownum.RowState != DataRowState.Deleted && rownum.TipusDocument == (int)FactoryObjectsDocuments.TipusDocument.PROVEIDOR).ToArray();

                    if (rows.Length > 0)
                        _gestorNumeracions.fillNumeracio(rows[0].Id_Numeracio);

                    if (_gestorNumeracions.Loaded)
                    {
                        string numero = (!_gestorNumeracions.FilaNumeracio.IsLletresNull()) ? _gestorNumeracions.FilaNumeracio.Lletres : string.Empty;
                        numero = (!_gestorNumeracions.FilaNumeracio.IsNumerosNull()) ? numero + _gestorNumeracions.FilaNumeracio.Numeros : numero;
                        numero = numero + _gestorNumeracions.FilaNumeracio.Numeracio;

                        // Unlike the client branch, the generated code is written only when the
                        // supplier code is still null, so a code that is already set is kept.
                        if (_gestorProveidors.FilaProveidor.IsCodiProveidorNull())
                            _gestorProveidors.FilaProveidor.CodiProveidor = numero;
                    }
                }
                else
                {
                    _gestorProveidors.FilaProveidor.CodiProveidor = "1";
                }
            }
            #endregion

            #region CONTROLS

            // Suppliers are offered only cost tariffs (Cost == true), the opposite filter to
            // clients. Here the filtered DSTarifes sits in a using block that ends after
            // ReBinding.
            using (Tarifa gestortarifes = new Tarifa())
            {
                gestortarifes.fillAllTarifes();
                if (gestortarifes.DataSet.Tarifes.Where(t => t.RowState != DataRowState.Deleted && t.Cost == true).Count() > 0)
                {
                    var rows = gestortarifes.DataSet.Tarifes.Where(rowtarifa => rowtarifa.RowState != DataRowState.Deleted && rowtarifa.Cost == true).ToArray();
                    using (DSTarifes filtradotarifas = new DSTarifes())
                    {
                        filtradotarifas.Merge(rows); ;
                        searchingControlTarifaProveidor.Owner = Application.Current.MainWindow;
                        searchingControlTarifaProveidor.RowBinding = _gestorProveidors.FilaProveidor;
                        searchingControlTarifaProveidor.BrowseDataSet = filtradotarifas;
                        searchingControlTarifaProveidor.ReBinding();
                    }
                }
            }
            using (FormaPagament gestorformapagament = new FormaPagament())
            {
                gestorformapagament.fillAllFormesPagaments();
                searchingControlPagamentProveidor.Owner = Application.Current.MainWindow;
                searchingControlPagamentProveidor.RowBinding = _gestorProveidors.FilaProveidor;
                searchingControlPagamentProveidor.BrowseDataSet = gestorformapagament.DataSet;
                searchingControlPagamentProveidor.ReBinding();
            }

            // The VAT-type lookup is filled from a fresh TipusIva manager, and that manager is
            // disposed as soon as the control is bound.
            using (TipusIva gestortipusiva = new TipusIva())
            {
                gestortipusiva.fillAllTipusIva();
                searchingControlIvaProveidor.Owner = Application.Current.MainWindow;
                searchingControlIvaProveidor.RowBinding = _gestorProveidors.FilaProveidor;
                searchingControlIvaProveidor.BrowseDataSet = gestortipusiva.DataSet;
                searchingControlIvaProveidor.ReBinding();
            }

            RefreshProveidorsGrupsColors(false);

            // Ids below 1 are treated as new suppliers and given today's date.
            if (_id < 1)
            {
                TxtDataProveidor.SelectedDate = DateTime.Today;
            }
            // Uses the stored supplier picture, or the same default person icon used for clients
            // and agents.
            if (!_gestorProveidors.FilaEntitat.IsImatgeNull())
            {
                ImatgeProveidor.Source = Functions.Bytes2Image(_gestorProveidors.FilaEntitat.Imatge);
            }
            else
            {
                ImatgeProveidor.Source = new BitmapImage(new Uri(@".\Icons\Clients\Person.png", UriKind.RelativeOrAbsolute));
            }

            // The group-colour relation is created before the grid's DataLoading handler is
            // attached, so the handler is not yet attached while the relation is being built.
            CrearRelacioGrupColors();
            RadGridGrupColors.DataLoading += RadGridGrupColors_DataLoading;

            #endregion
        }
    }
}
