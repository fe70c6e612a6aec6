/*
 * Copies a client's data into the invoice being edited, keeps the invoice's receipts (Rebuts) in
 * step with its amount, loads the client picker, and deletes selected budget or delivery-note
 * lines. EmplenarClientFactura writes each client value to two places: the invoice or document row
 * held by _gestorFactura, and the matching searching control or text box, so the row and the
 * screen show the same data. GenerarRebuts uses EliminarRebuts when the receipts must be rebuilt.
 * It copies the existing payments out first and then attaches them to the new receipts. The
 * line-deletion methods act on _gestorPressupost or _gestorAlbara, depending on the kind of
 * document shown in RadGridLinies.
 */
using TelleZo.Controls;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Comercials;
using Sys.CoreGestor.BLL.FormesPagaments;
using Sys.CoreGestor.BLL.Idiomes;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.BLL.TipusIva;
using Sys.CoreGestor.DAL.Entitats;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.BLL.Articles;
using System.Windows;
using Sys.CoreGestor.DAL.Documents;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace TelleZo.Editors.Documents
{
    using Idioma = global::Sys.CoreGestor.BLL.Idiomes.Idioma;
    using TipusIva = global::Sys.CoreGestor.BLL.TipusIva.TipusIva;
    /// <summary>
    /// Lógica de interacción para Documents.xaml
    /// </summary>
    public partial class Documents : Grid
    {
        #region Mètodes Privats

        /// <summary>
        /// Emplena les dades de la factura amb les dades d'un client.
        /// </summary>
        /// <param name="gestorClient">Gestor del client.</param>
        private void EmplenarClientFactura(Client gestorClient, bool _loading)
        {
            // The method does nothing unless the client manager actually loaded a client. In that
            // case neither ModificarEstat nor any field copy runs.
            if (gestorClient.Loaded)
            {
                // Runs once for each loaded client, before any field is copied, whatever the value
                // of _loading.
                ModificarEstat();
                DSEntitats.EntitatDireccioRow direccioPerDefecte = null;

                // NomFiscal is always copied. DNI and NomComercial are copied only when the client
                // has them; otherwise the invoice keeps whatever value it already held.
                _gestorFactura.FilaFactura.NomFiscal = gestorClient.FilaEntitat.NomFiscal;
                if (!gestorClient.FilaEntitat.IsDNINull()) _gestorFactura.FilaFactura.DNI = gestorClient.FilaEntitat.DNI;
                if (!gestorClient.FilaEntitat.IsNomComercialNull()) _gestorFactura.FilaFactura.NomComercial = gestorClient.FilaEntitat.NomComercial;
                // When the client has no address rows at all, the invoice's address fields and
                // their text boxes are left exactly as they were.
                if (gestorClient.FilaEntitat.GetEntitatDireccioRows().Length > 0)
                {
                    // When the client has addresses but none is flagged PerDefecte the first one
                    // is used.
                    direccioPerDefecte = gestorClient.FilaEntitat.GetEntitatDireccioRows().Where(direccion => direccion.PerDefecte).FirstOrDefault() ?? gestorClient.FilaEntitat.GetEntitatDireccioRows().First();
                    // Each address field follows the same rule. A non-null value goes to both the
                    // invoice row and the text box. A null value only blanks the text box and
                    // leaves the invoice row's previous value in place.
                    if (!direccioPerDefecte.IsDomiciliNull())
                    {
                        _gestorFactura.FilaFactura.Domicili = direccioPerDefecte.Domicili;
                        TxtDomicili.Text = direccioPerDefecte.Domicili;
                    }
                    else TxtDomicili.Text = "";
                    if (!direccioPerDefecte.IsCPNull())
                    {
                        _gestorFactura.FilaFactura.CP = direccioPerDefecte.CP;
                        TxtCP.Text = direccioPerDefecte.CP;
                    }
                    else TxtCP.Text = "";
                    if (!direccioPerDefecte.IsPoblacioNull())
                    {
                        _gestorFactura.FilaFactura.Poblacio = direccioPerDefecte.Poblacio;
                        TxtPoblacio.Text = direccioPerDefecte.Poblacio;
                    }
                    else TxtPoblacio.Text = "";
                    if (!direccioPerDefecte.IsProvinciaNull())
                    {
                        _gestorFactura.FilaFactura.Provincia = direccioPerDefecte.Provincia;
                        TxtProvincia.Text = direccioPerDefecte.Provincia;
                    }
                    else TxtProvincia.Text = "";
                    if (!direccioPerDefecte.IsTelefono1Null())
                    {
                        _gestorFactura.FilaFactura.Telefono1 = direccioPerDefecte.Telefono1;
                        TxtTelefon.Text = direccioPerDefecte.Telefono1;
                    }
                    else TxtTelefon.Text = "";
                    if (!direccioPerDefecte.IsMobilNull())
                    {
                        _gestorFactura.FilaFactura.Mobil = direccioPerDefecte.Mobil;
                        TxtMobil.Text = direccioPerDefecte.Mobil;
                    }
                    else TxtMobil.Text = "";
                    if (!direccioPerDefecte.IsEmailNull())
                    {
                        _gestorFactura.FilaFactura.Email = direccioPerDefecte.Email;
                        TxtMail.Text = direccioPerDefecte.Email;
                    }
                    else TxtMail.Text = "";
                }

                // When _loading is true, only the name and address above are applied. Tariff, VAT
                // type, payment method, language, advertising, sales agents, retention and
                // discounts keep their current values.
                if (!_loading)
                {

                    if (!gestorClient.FilaClient.IsId_TarifaNull())
                    {
                        using (Tarifa gestorTarifa = new Tarifa())
                        {
                            gestorTarifa.fillTarifa(gestorClient.FilaClient.Id_Tarifa);
                            if (gestorTarifa.Loaded)
                            {
                                // Computed before the tariff is written, so it compares the
                                // control's old selection with the client's tariff. For example,
                                // with 3 selected and a client tariff of 5 it is true, but with 5
                                // already selected it is false and no recalculation runs.
                                var haCambiado = searchingControlTarifa.SelectedItem == null || ((int)searchingControlTarifa.SelectedItem) != gestorTarifa.FilaTarifa.Id_Tarifa;
                                // The id is written both to the invoice row and to the row the
                                // control is bound to. This happens even when nothing changed, so
                                // the two rows stay aligned.
                                _gestorFactura.FilaFactura.Id_Tarifa = gestorTarifa.FilaTarifa.Id_Tarifa;
                                ((DSDocuments.FacturesVendaRow)searchingControlTarifa.RowBinding).Id_Tarifa = gestorTarifa.FilaTarifa.Id_Tarifa;
                                searchingControlTarifa.txtNoms.Text = gestorTarifa.FilaTarifa.Nom;
                                // The invoice row already holds the new Id_Tarifa at this point,
                                // and RecalcularFactura(true) runs only when the tariff really
                                // changed.
                                if (haCambiado)
                                {
                                    searchingControlTarifa.SelectedItem = gestorTarifa.FilaTarifa.Id_Tarifa;
                                    RecalcularFactura(true);
                                }
                            }
                            else
                            {
                                // The client points to a tariff that could not be loaded. The
                                // control is cleared, but the invoice row keeps its previous
                                // Id_Tarifa.
                                searchingControlTarifa.SelectedItem = null;
                                searchingControlTarifa.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        searchingControlTarifa.SelectedItem = null;
                        searchingControlTarifa.txtNoms.Text = string.Empty;
                    }
                    if (!gestorClient.FilaClient.IsId_TipusIvaNull())
                    {
                        using (TipusIva gestorTipusIva = new TipusIva())
                        {
                            gestorTipusIva.fillTipusIva(gestorClient.FilaClient.Id_TipusIva);
                            if (gestorTipusIva.Loaded)
                            {
                                // A VAT type is used directly when it has no end date or its
                                // FechaFin is today or later. For example, a type ending yesterday
                                // falls to the successor search below.
                                if (gestorTipusIva.FilaTipusIva.IsFechaFinNull() || gestorTipusIva.FilaTipusIva.FechaFin >= DateTime.Today)
                                {
                                    _gestorFactura.FilaFactura.Id_TipusIva = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                    ((DSDocuments.FacturesVendaRow)searchingControlIva.RowBinding).Id_TipusIva = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                    searchingControlIva.SelectedItem = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                    searchingControlIva.txtNoms.Text = gestorTipusIva.FilaTipusIva.Nom;
                                }
                                else
                                {
                                    // Follows successors until it reaches a type with no end date
                                    // or one still valid today, or until no successor loads. For
                                    // example, if A and its successor B have both expired and B's
                                    // successor C has no FechaFin, C is used.
                                    while (gestorTipusIva.Loaded && !gestorTipusIva.FilaTipusIva.IsFechaFinNull() && gestorTipusIva.FilaTipusIva.FechaFin < DateTime.Today)
                                    {
                                        gestorTipusIva.fillTipuIvaBySucesor(gestorTipusIva.FilaTipusIva.Id_TipusIva);
                                    }
                                    if (gestorTipusIva.Loaded)
                                    {
                                        _gestorFactura.FilaFactura.Id_TipusIva = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                        ((DSDocuments.FacturesVendaRow)searchingControlIva.RowBinding).Id_TipusIva = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                        searchingControlIva.SelectedItem = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                        searchingControlIva.txtNoms.Text = gestorTipusIva.FilaTipusIva.Nom;
                                    }
                                    else
                                    {
                                        // The successor chain ended without a valid type. The
                                        // control is cleared, and the invoice's Id_TipusIva is not
                                        // changed.
                                        searchingControlIva.SelectedItem = null;
                                        searchingControlIva.txtNoms.Text = string.Empty;
                                    }
                                }
                            }
                            else
                            {
                                searchingControlIva.SelectedItem = null;
                                searchingControlIva.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        searchingControlIva.SelectedItem = null;
                        searchingControlIva.txtNoms.Text = string.Empty;
                    }
                    // Payment method follows the same pattern as the tariff, but with no change
                    // check and no recalculation.
                    if (!gestorClient.FilaClient.IsId_FormaPagamentNull())
                    {
                        using (FormaPagament gestorPagament = new FormaPagament())
                        {
                            gestorPagament.fillFormaPagament(gestorClient.FilaClient.Id_FormaPagament);
                            if (gestorPagament.Loaded)
                            {
                                _gestorFactura.FilaFactura.Id_FormaPagament = gestorPagament.FilaFormaPagament.Id_FormaPagament;
                                ((DSDocuments.FacturesVendaRow)searchingControlPagament.RowBinding).Id_FormaPagament = gestorPagament.FilaFormaPagament.Id_FormaPagament;
                                searchingControlPagament.SelectedItem = gestorPagament.FilaFormaPagament.Id_FormaPagament;
                                searchingControlPagament.txtNoms.Text = gestorPagament.FilaFormaPagament.NomFormaPagament;
                            }
                            else
                            {
                                searchingControlPagament.SelectedItem = null;
                                searchingControlPagament.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        searchingControlPagament.SelectedItem = null;
                        searchingControlPagament.txtNoms.Text = string.Empty;
                    }
                    if (!gestorClient.FilaClient.IsId_LlenguatgeNull())
                    {
                        using (Idioma gestorIdioma = new Idioma())
                        {
                            // Language and advertising go on FilaDocument rather than FilaFactura,
                            // so their controls are bound to a DocumentsRow instead of a
                            // FacturesVendaRow.
                            gestorIdioma.fillIdioma(gestorClient.FilaClient.Id_Llenguatge);
                            if (gestorIdioma.Loaded)
                            {
                                _gestorFactura.FilaDocument.Id_Idioma = gestorIdioma.FilaIdioma.Id_Idioma;
                                ((DSDocuments.DocumentsRow)searchingControlIdiomaFactura.RowBinding).Id_Idioma = gestorIdioma.FilaIdioma.Id_Idioma;
                                searchingControlIdiomaFactura.SelectedItem = gestorIdioma.FilaIdioma.Id_Idioma;
                                searchingControlIdiomaFactura.txtNoms.Text = gestorIdioma.FilaIdioma.Nom;
                            }
                            else
                            {
                                searchingControlIdiomaFactura.SelectedItem = null;
                                searchingControlIdiomaFactura.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        searchingControlIdiomaFactura.SelectedItem = null;
                        searchingControlIdiomaFactura.txtNoms.Text = string.Empty;
                    }

                    if (!gestorClient.FilaClient.IsId_PublicitatNull())
                    {
                        using (Sys.CoreGestor.BLL.Publicitat.Publicitat gestorPublicitat = new Sys.CoreGestor.BLL.Publicitat.Publicitat())
                        {
                            gestorPublicitat.fillPublicitat(gestorClient.FilaClient.Id_Publicitat);
                            if (gestorPublicitat.Loaded)
                            {
                                _gestorFactura.FilaDocument.Id_Publicitat = gestorPublicitat.FilaPublicitat.Id_Publicitat;
                                ((DSDocuments.DocumentsRow)searchingControlPublicitatFactura.RowBinding).Id_Publicitat = gestorPublicitat.FilaPublicitat.Id_Publicitat;
                                searchingControlPublicitatFactura.SelectedItem = gestorPublicitat.FilaPublicitat.Id_Publicitat;
                                searchingControlPublicitatFactura.txtNoms.Text = gestorPublicitat.FilaPublicitat.Nom;
                            }
                            else
                            {
                                searchingControlPublicitatFactura.SelectedItem = null;
                                searchingControlPublicitatFactura.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        searchingControlPublicitatFactura.SelectedItem = null;
                        searchingControlPublicitatFactura.txtNoms.Text = string.Empty;
                    }
                    if (!gestorClient.FilaClient.IsId_Comercial1Null())
                    {
                        using (Comercial gestorComercial = new Comercial())
                        {
                            gestorComercial.fillComercial(gestorClient.FilaClient.Id_Comercial1);
                            if (gestorComercial.Loaded)
                            {
                                // The invoice stores the sales agent's Id_Comercial. The control,
                                // however, is given the agent's entity id and NomFiscal, so its
                                // SelectedItem is an Id_Entitat, not an Id_Comercial.
                                _gestorFactura.FilaFactura.Id_Comercial1 = gestorComercial.FilaComercial.Id_Comercial;
                                ((DSDocuments.FacturesVendaRow)searchingControlComercial1Factura.RowBinding).Id_Comercial1 = gestorComercial.FilaComercial.Id_Comercial;
                                searchingControlComercial1Factura.SelectedItem = gestorComercial.FilaEntitat.Id_Entitat;
                                searchingControlComercial1Factura.txtNoms.Text = gestorComercial.FilaEntitat.NomFiscal;
                            }
                            else
                            {
                                searchingControlComercial1Factura.SelectedItem = null;
                                searchingControlComercial1Factura.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        searchingControlComercial1Factura.SelectedItem = null;
                        searchingControlComercial1Factura.txtNoms.Text = string.Empty;
                    }

                    if (!gestorClient.FilaClient.IsId_Comercial2Null())
                    {
                        using (Comercial gestorComercial = new Comercial())
                        {
                            // A separate Comercial instance is used for the second agent. The same
                            // split applies: Id_Comercial goes on the invoice, and Id_Entitat plus
                            // NomFiscal go on the control.
                            gestorComercial.fillComercial(gestorClient.FilaClient.Id_Comercial2);
                            if (gestorComercial.Loaded)
                            {
                                _gestorFactura.FilaFactura.Id_Comercial2 = gestorComercial.FilaComercial.Id_Comercial;
                                ((DSDocuments.FacturesVendaRow)searchingControlComercial2Factura.RowBinding).Id_Comercial2 = gestorComercial.FilaComercial.Id_Comercial;
                                searchingControlComercial2Factura.SelectedItem = gestorComercial.FilaEntitat.Id_Entitat;
                                searchingControlComercial2Factura.txtNoms.Text = gestorComercial.FilaEntitat.NomFiscal;
                            }
                            else
                            {
                                searchingControlComercial2Factura.SelectedItem = null;
                                searchingControlComercial2Factura.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        searchingControlComercial2Factura.SelectedItem = null;
                        searchingControlComercial2Factura.txtNoms.Text = string.Empty;
                    }

                    // Retention is always overwritten when not loading: it takes the client's
                    // value, or 0 on both the box and the row when the client has none.
                    if (!gestorClient.FilaClient.IsRetencioNull())
                    {
                        TxtRetencio.Value = gestorClient.FilaClient.Retencio;
                        _gestorFactura.FilaDocument.Retencio = gestorClient.FilaClient.Retencio;
                    }
                    else
                    {
                        TxtRetencio.Value = 0;
                        _gestorFactura.FilaDocument.Retencio = 0M;
                    }
                    // When modifClient is true, a client discount that has a value does not
                    // replace the current one, but a null client discount still resets it to 0.
                    // For example, with modifClient set and a client DescompteComercial1 of 5, the
                    // current Descompte1 stays; with a null value it becomes 0.
                    if (!gestorClient.FilaClient.IsDescompteComercial1Null())
                    {
                        if (!modifClient)
                        {
                            TxtDescompte1.Value = gestorClient.FilaClient.DescompteComercial1;
                            _gestorFactura.FilaDocument.Descompte1 = gestorClient.FilaClient.DescompteComercial1;
                        }
                    }
                    else
                    {
                        TxtDescompte1.Value = 0;
                        _gestorFactura.FilaDocument.Descompte1 = 0M;
                    }

                    if (!gestorClient.FilaClient.IsDescompteComercial2Null())
                    {
                        if (!modifClient)
                        {
                            TxtDescompte2.Value = gestorClient.FilaClient.DescompteComercial2;
                            _gestorFactura.FilaDocument.Descompte2 = gestorClient.FilaClient.DescompteComercial2;
                        }
                    }
                    else
                    {
                        TxtDescompte2.Value = 0;
                        _gestorFactura.FilaDocument.Descompte2 = 0M;
                    }

                    if (!gestorClient.FilaClient.IsDescompteComercial3Null())
                    {
                        if (!modifClient)
                        {
                            TxtDescompte3.Value = gestorClient.FilaClient.DescompteComercial3;
                            _gestorFactura.FilaDocument.Descompte3 = gestorClient.FilaClient.DescompteComercial3;
                        }
                    }
                    else
                    {
                        TxtDescompte3.Value = 0;
                        _gestorFactura.FilaDocument.Descompte3 = 0M;
                    }

                    if (!gestorClient.FilaClient.IsDescomptePPNull())
                    {
                        if (!modifClient)
                        {
                            // The client's DescomptePP is stored in the document's DescompteA
                            // field.
                            TxtDescompteA.Value = gestorClient.FilaClient.DescomptePP;
                            _gestorFactura.FilaDocument.DescompteA = gestorClient.FilaClient.DescomptePP;
                        }
                    }
                    else
                    {
                        TxtDescompteA.Value = 0;
                        _gestorFactura.FilaDocument.DescompteA = 0M;
                    }
                }
            }
        }
        /// <summary>
        /// Elimina els rebuts/venciments de la factura en edició.
        /// </summary>
        /// <returns>Retorna una llista de pagaments pertanyents als rebuts eliminats.</returns>
        List<DSDocuments.RebutsPagamentsRow> EliminarRebuts()
        {
            // Every receipt in the dataset that is not already deleted is removed, not only those
            // of the current document, along with its payments. Each payment is first copied into
            // a new detached row so it can be re-added later.
            List<DSDocuments.RebutsPagamentsRow> pagaments = new List<DSDocuments.RebutsPagamentsRow>();
            // ToArray takes a snapshot before deleting. Delete changes row states, and for newly
            // added rows it removes them from the table, which would break a live enumeration.
            foreach (var rowRebut in _gestorFactura.DataSet.Rebuts.Cast<DSDocuments.RebutsRow>().Where(rowRebut=>rowRebut.RowState != System.Data.DataRowState.Deleted).ToArray())
            {
                foreach (var rowPagament in _gestorFactura.DataSet.RebutsPagaments.Cast<DSDocuments.RebutsPagamentsRow>().Where(rowPagament => rowPagament.RowState != System.Data.DataRowState.Deleted && rowPagament.Id_Rebut == rowRebut.Id_Rebut).ToArray())
                {
                    DSDocuments.RebutsPagamentsRow pagament = _gestorFactura.DataSet.RebutsPagaments.NewRebutsPagamentsRow();
                    // Copying ItemArray also copies the old Id_Rebut. GenerarRebuts must overwrite
                    // it before the row is added back.
                    pagament.ItemArray = rowPagament.ItemArray;
                    pagaments.Add(pagament);
                    // Each payment is deleted before the receipt it belongs to.
                    rowPagament.Delete();
                }
                rowRebut.Delete();
            }
            return pagaments;
        }
        /// <summary>
        /// Genera els nous rebuts, verificant que s'hagin de modificar perquè hagi canviat l'import de la factura
        /// i si és així, genera tants rebuts com corresponguin.
        /// </summary>
        void GenerarRebuts(List<DSDocuments.RebutsPagamentsRow> pagaments = null)
        {
            // Counts and sums only the live receipts of the current document.
            var numRebuts = _gestorFactura.DataSet.Rebuts.Cast<DSDocuments.RebutsRow>().Where(rowRebuts => rowRebuts.RowState != System.Data.DataRowState.Deleted && rowRebuts.Id_Document == _gestorFactura.FilaDocument.Id_Document).Count();
            var importRebuts = _gestorFactura.DataSet.Rebuts.Cast<DSDocuments.RebutsRow>().Where(rowRebuts => rowRebuts.RowState != System.Data.DataRowState.Deleted && rowRebuts.Id_Document == _gestorFactura.FilaDocument.Id_Document).Sum(rebut => rebut.Import);
            if (numRebuts == 0)
            {
                // A document with no receipts gets them created from its payment method and the
                // selected client. The cast to long requires a client to be selected in
                // searchingControlClients.
                _gestorFactura.AddRebutsToDocument(_gestorFactura.FilaDocument.Id_Document, _gestorFactura.FilaFactura.Id_FormaPagament, (long)searchingControlClients.SelectedItem);
            }
            else if (importRebuts - decimal.Round(_gestorFactura.FilaDocument.Import,2) > 0.01M || importRebuts - decimal.Round(_gestorFactura.FilaDocument.Import, 2) < -0.01M)
            {
                // The receipts are rebuilt only when their total differs from the document Import,
                // rounded to 2 decimals, by more than 0.01. For example, receipts of 100.00
                // against an Import of 100.004 are kept, while an Import of 100.50 gives -0.50 and
                // triggers a rebuild. This branch replaces any payments passed in with those taken
                // from the deleted receipts.
                pagaments = EliminarRebuts();
                _gestorFactura.AddRebutsToDocument(_gestorFactura.FilaDocument.Id_Document, _gestorFactura.FilaFactura.Id_FormaPagament, (long)searchingControlClients.SelectedItem);
            }
            // Payments passed in by the caller are re-added even when no rebuild happened, that
            // is, when receipts were first created or stayed within the tolerance.
            if (pagaments != null && pagaments.Count > 0)
            {
                foreach (DSDocuments.RebutsPagamentsRow pagament in pagaments)
                {
                    // Every saved payment is attached to the first live receipt of the document.
                    // This relies on AddRebutsToDocument having left at least one such receipt.
                    pagament.Id_Rebut = _gestorFactura.DataSet.Rebuts.FirstOrDefault(g => (g.RowState != System.Data.DataRowState.Deleted) && g.Id_Document == _gestorFactura.FilaDocument.Id_Document).Id_Rebut;
                    _gestorFactura.DataSet.RebutsPagaments.AddRebutsPagamentsRow(pagament);
                }
            }
        }



        /// <summary>
        /// Loads every client and binds the client picker to that dataset. Owner, RowBinding and
        /// BrowseDataSet are all set before ReBinding so the control rebinds against the complete
        /// set.
        /// </summary>
        private void LoadClients()
        {
            using (Client gestorClient = new Client())
            {
                gestorClient.fillAllClients();
                searchingControlClients.Owner = Application.Current.MainWindow;
                searchingControlClients.RowBinding = gestorClient.FilaClient;
                searchingControlClients.BrowseDataSet = gestorClient.DataSet;
                searchingControlClients.ReBinding();
            }
        }
        /// <summary>
        /// For each row selected in RadGridLinies, the line's content rows are deleted first, then
        /// the budget line itself, located by its id in _gestorPressupost's dataset. The selected
        /// items must be PressupostosVendaLiniesRow, or the cast fails.
        /// </summary>
        private void EliminarLiniaPressupost()
        {
            for (int i = 0; i < RadGridLinies.SelectedItems.Count; i++)
            {
                DSDocuments.PressupostosVendaLiniesRow Linia = (DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.SelectedItems[i];
                DSDocuments.PressupostosVendaLiniesContentRow[] contents = _gestorPressupost.DataSet.PressupostosVendaLiniesContent.Cast<DSDocuments.PressupostosVendaLiniesContentRow>().Where(rowContent => rowContent.RowState != System.Data.DataRowState.Deleted && rowContent.Id_PressupostVendaLinia == Linia.Id_PressupostVendaLinia).ToArray();
                foreach (var content in contents) content.Delete();
                _gestorPressupost.DataSet.PressupostosVendaLinies.FindById_PressupostVendaLinia(Linia.Id_PressupostVendaLinia).Delete();
            }
        }
        /// <summary>
        /// Same steps as EliminarLiniaPressupost, but acting on delivery-note lines and their
        /// content rows in _gestorAlbara's dataset. The selected grid rows must therefore be
        /// AlbaransVendaLiniesRow.
        /// </summary>
        private void EliminarLiniaAlbara()
        {
            for (int i = 0; i < RadGridLinies.SelectedItems.Count; i++)
            {
                DSDocuments.AlbaransVendaLiniesRow Linia = (DSDocuments.AlbaransVendaLiniesRow)RadGridLinies.SelectedItems[i];
                DSDocuments.AlbaransVendaLiniesContentRow[] contents = _gestorAlbara.DataSet.AlbaransVendaLiniesContent.Cast<DSDocuments.AlbaransVendaLiniesContentRow>().Where(rowContent => rowContent.RowState != System.Data.DataRowState.Deleted && rowContent.Id_AlbaranVendaLinia == Linia.Id_AlbaranVendaLinia).ToArray();
                foreach (var content in contents) content.Delete();
                _gestorAlbara.DataSet.AlbaransVendaLinies.FindById_AlbaranVendaLinia(Linia.Id_AlbaranVendaLinia).Delete();
            }
        }
        #endregion
    }
}
