/*
 * Fills the document editor's fields from a loaded client, in one variant that writes to the
 * _gestorPressupost rows and one that writes to the _gestorAlbara rows. Both variants share the
 * same text boxes and the tarifa, IVA, payment and discount controls. They differ in the rows they
 * update and in their idioma, publicitat and comercial controls. Each method does nothing unless
 * the client is loaded. It first copies the default address into the contact boxes, and only when
 * _loading is false does it call ModificarEstat and pull in the client's lookup ids and
 * percentages. For each lookup id it opens a short-lived BLL object, fills it by id, and on
 * success writes the id into the document row, into the control's RowBinding row, into
 * SelectedItem and into txtNoms. When the id is null or not found, it clears the control instead.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Win32;
using Telerik.Windows.Controls;

namespace TelleZo.Editors.Documents
{
    public partial class Documents : Grid
    {
        #region COMUNES
        /// <summary>
        /// Fills the editor from gestorClient for the variant backed by _gestorPressupost. With
        /// _loading true, only the address and contact boxes change. No lookup is run, no row is
        /// written and ModificarEstat is not called, so the call can run while a saved document is
        /// being displayed without overwriting its stored values.
        /// </summary>
        void EmplenarClientComanda(Sys.CoreGestor.BLL.Clients.Client gestorClient, Boolean _loading)
        {
            #region CARREGAR DADES ADICIONALS APARTIR DEL CLIENT
            // An unloaded client leaves every box, control and row exactly as it was; there is no
            // else branch that clears anything.
            if (gestorClient.Loaded)
            {
                // ModificarEstat runs before any box or row is changed, and only on the
                // interactive path, never while _loading is true.
                if (!_loading) ModificarEstat();
                #region CARREGAR DIRECCIÓ
                // Stays null when no address is flagged PerDefecte. In that case the address and
                // contact boxes keep their previous contents.
                Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatDireccioRow FilaClientDireccio = null;
                // The Length check guards only the query below; an empty address array leaves
                // FilaClientDireccio null and skips the copy block.
                if (gestorClient.FilaEntitat.GetEntitatDireccioRows().Length > 0)
                {
                    // Where plus FirstOrDefault takes the first PerDefecte row in the order
                    // GetEntitatDireccioRows returns them, so if two addresses are flagged, the
                    // earlier one wins. If none is flagged, the result is null.
                    FilaClientDireccio = gestorClient.FilaEntitat.GetEntitatDireccioRows().Where(direccion => direccion.PerDefecte).FirstOrDefault();
                }
                if (FilaClientDireccio != null)
                {
                    // Each column is copied individually, and a DBNull column becomes an empty
                    // string rather than leaving the old text in place, so a default address with,
                    // for example, Domicili set but CP null shows a blank CP box.
                    if (!FilaClientDireccio.IsDomiciliNull()) TxtDomicili.Text = FilaClientDireccio.Domicili; else TxtDomicili.Text = "";
                    if (!FilaClientDireccio.IsCPNull()) TxtCP.Text = FilaClientDireccio.CP; else TxtCP.Text = "";
                    if (!FilaClientDireccio.IsPoblacioNull()) TxtPoblacio.Text = FilaClientDireccio.Poblacio; else TxtPoblacio.Text = "";
                    if (!FilaClientDireccio.IsProvinciaNull()) TxtProvincia.Text = FilaClientDireccio.Provincia; else TxtProvincia.Text = "";
                    if (!FilaClientDireccio.IsTelefono1Null()) TxtTelefon.Text = FilaClientDireccio.Telefono1; else TxtTelefon.Text = "";
                    if (!FilaClientDireccio.IsMobilNull()) TxtMobil.Text = FilaClientDireccio.Mobil; else TxtMobil.Text = "";
                    if (!FilaClientDireccio.IsEmailNull()) TxtMail.Text = FilaClientDireccio.Email; else TxtMail.Text = "";
                }
                #endregion
                // Everything below overwrites document values with client defaults, which is why
                // it is limited to the non-loading path.
                if (!_loading)
                {
                    #region CARREGAR DADES ADICIONALS ESPECIFIQUES DE CLIENT
                    #region TARIFA CLIENT
                    // A null Id_Tarifa on the client clears the tarifa control (see the else
                    // branch) but leaves FilaPressupost.Id_Tarifa untouched.
                    if (!gestorClient.FilaClient.IsId_TarifaNull())
                    {
                        // Each lookup object lives only inside its using block and is disposed as
                        // soon as its values have been copied out; nothing keeps a reference to it
                        // afterwards.
                        using (Sys.CoreGestor.BLL.Tarifes.Tarifa gestorTarifa = new Sys.CoreGestor.BLL.Tarifes.Tarifa())
                        {
                            gestorTarifa.fillTarifa(gestorClient.FilaClient.Id_Tarifa);
                            if (gestorTarifa.Loaded)
                            {
                                // canviaDades is true when no tarifa is selected or the selected
                                // one differs. For example, if SelectedItem holds 3 and the
                                // client's tarifa is 5, it is true; if it holds 5, it is false and
                                // no recalculation happens. The unboxing cast requires
                                // SelectedItem to hold a boxed Int32 whenever it is not null.
                                Boolean canviaDades = (searchingControlTarifa.SelectedItem == null || (Int32)searchingControlTarifa.SelectedItem != gestorTarifa.FilaTarifa.Id_Tarifa ? true : false);
                                // The tarifa id is written to both FilaPressupost and the
                                // control's bound row, whether or not it changed, so both rows
                                // agree after this block.
                                _gestorPressupost.FilaPressupost.Id_Tarifa = gestorTarifa.FilaTarifa.Id_Tarifa;
                                ((Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaRow)(searchingControlTarifa.RowBinding)).Id_Tarifa = gestorTarifa.FilaTarifa.Id_Tarifa;
                                // txtNoms is set before SelectedItem, so the name is already in
                                // place when SelectedItem changes below.
                                searchingControlTarifa.txtNoms.Text = gestorTarifa.FilaTarifa.Nom;
                                // SelectedItem is set and prices are recalculated only on a real
                                // change, so re-selecting the same client with the same tarifa
                                // does not trigger RecalcularPressupost.
                                if (canviaDades)
                                {
                                    searchingControlTarifa.SelectedItem = gestorTarifa.FilaTarifa.Id_Tarifa;
                                    // RecalcularPressupost is called with true and runs after the
                                    // tarifa id has already been stored in both rows, so it sees
                                    // the new tarifa.
                                    RecalcularPressupost(true);
                                }
                            }
                            else
                            {
                                // When the tarifa id cannot be loaded, only the control is
                                // cleared; the id fields in FilaPressupost and in the bound row
                                // are not written on this path.
                                searchingControlTarifa.SelectedItem = null;
                                searchingControlTarifa.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        // Same clearing as the not-found case. A client without a tarifa blanks
                        // the control while the document rows keep whatever tarifa id they had.
                        searchingControlTarifa.SelectedItem = null;
                        searchingControlTarifa.txtNoms.Text = string.Empty;
                    }
                    #endregion
                    #region TIPUS IVA CLIENT
                    // The IVA type is resolved to one that is still valid today. An expired type
                    // is replaced by following its successor chain, and the resulting id goes to
                    // FilaPressupost, the bound row and the control.
                    if (!gestorClient.FilaClient.IsId_TipusIvaNull())
                    {
                        using (Sys.CoreGestor.BLL.TipusIva.TipusIva gestorTipusIva = new Sys.CoreGestor.BLL.TipusIva.TipusIva())
                        {
                            // fillTipusIva sets gestorTipusIva.Loaded, which all the branches
                            // below test before reading FilaTipusIva.
                            gestorTipusIva.fillTipusIva(gestorClient.FilaClient.Id_TipusIva);
                            if (gestorTipusIva.Loaded)
                            {
                                // A type counts as current if it has no FechaFin or its FechaFin
                                // is on or after today's date at midnight, so a type ending today
                                // is still used as is.
                                if (gestorTipusIva.FilaTipusIva.IsFechaFinNull() || gestorTipusIva.FilaTipusIva.FechaFin >= DateTime.Today)
                                {
                                    _gestorPressupost.FilaPressupost.Id_TipusIva = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                    ((Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaRow)(searchingControlIva.RowBinding)).Id_TipusIva = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                    searchingControlIva.SelectedItem = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                    searchingControlIva.txtNoms.Text = gestorTipusIva.FilaTipusIva.Nom;
                                }
                                else
                                {
                                    // Because the condition is the negation of the test above, the
                                    // loop body always runs at least once here. It repeatedly
                                    // replaces the loaded type with its successor until one is
                                    // current or a lookup fails. For example, if today is the 10th
                                    // and type A ended on the 5th, successor B on the 8th, and
                                    // successor C ends on the 20th, the loop loads B, then C, and
                                    // stops with C.
                                    while (gestorTipusIva.Loaded && !gestorTipusIva.FilaTipusIva.IsFechaFinNull() && gestorTipusIva.FilaTipusIva.FechaFin < DateTime.Today)
                                    {
                                        // The successor is looked up from the id of the type
                                        // currently loaded, so each pass moves one step along the
                                        // chain and overwrites FilaTipusIva.
                                        gestorTipusIva.fillTipuIvaBySucesor(gestorTipusIva.FilaTipusIva.Id_TipusIva);
                                    }
                                    // Loaded is false here only when a successor lookup failed.
                                    // Otherwise, the loop ended on a type with no FechaFin or one
                                    // not yet past.
                                    if (gestorTipusIva.Loaded)
                                    {
                                        _gestorPressupost.FilaPressupost.Id_TipusIva = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                        ((Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaRow)(searchingControlIva.RowBinding)).Id_TipusIva = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                        searchingControlIva.SelectedItem = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                        searchingControlIva.txtNoms.Text = gestorTipusIva.FilaTipusIva.Nom;
                                    }
                                    else
                                    {
                                        // The chain ran out before reaching a current type, so the
                                        // control is cleared and the document rows keep their
                                        // previous IVA id.
                                        searchingControlIva.SelectedItem = null;
                                        searchingControlIva.txtNoms.Text = string.Empty;
                                    }
                                }
                            }
                            else
                            {
                                // The client's own IVA id was not found; the control is cleared
                                // without touching the rows.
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
                    #endregion
                    #region FORMA PAGAMENT
                    // Payment method follows the same pattern as tarifa, but with no change
                    // detection and no recalculation: on success the id is always written to both
                    // rows and SelectedItem, and the name comes from NomFormaPagament.
                    if (!gestorClient.FilaClient.IsId_FormaPagamentNull())
                    {
                        using (Sys.CoreGestor.BLL.FormesPagaments.FormaPagament gestorPagament = new Sys.CoreGestor.BLL.FormesPagaments.FormaPagament())
                        {
                            gestorPagament.fillFormaPagament(gestorClient.FilaClient.Id_FormaPagament);
                            if (gestorPagament.Loaded)
                            {
                                _gestorPressupost.FilaPressupost.Id_FormaPagament = gestorPagament.FilaFormaPagament.Id_FormaPagament;
                                ((Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaRow)(searchingControlPagament.RowBinding)).Id_FormaPagament = gestorPagament.FilaFormaPagament.Id_FormaPagament;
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
                    #endregion
                    #region IDIOMA CLIENT
                    // Language is written only to the control's RowBinding, cast here to
                    // DocumentsRow rather than to a PressupostosVendaRow; FilaPressupost is not
                    // updated for this field.
                    if (!gestorClient.FilaClient.IsId_LlenguatgeNull())
                    {
                        using (Sys.CoreGestor.BLL.Idiomes.Idioma gestorIdioma = new Sys.CoreGestor.BLL.Idiomes.Idioma())
                        {
                            gestorIdioma.fillIdioma(gestorClient.FilaClient.Id_Llenguatge);
                            // On success, the bound row, SelectedItem and txtNoms all receive the
                            // language values; on failure, only the control is cleared.
                            if (gestorIdioma.Loaded)
                            {
                                ((Sys.CoreGestor.DAL.Documents.DSDocuments.DocumentsRow)(searchingControlIdiomaComanda.RowBinding)).Id_Idioma = gestorIdioma.FilaIdioma.Id_Idioma;
                                searchingControlIdiomaComanda.SelectedItem = gestorIdioma.FilaIdioma.Id_Idioma;
                                searchingControlIdiomaComanda.txtNoms.Text = gestorIdioma.FilaIdioma.Nom;
                            }
                            else
                            {
                                searchingControlIdiomaComanda.SelectedItem = null;
                                searchingControlIdiomaComanda.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        searchingControlIdiomaComanda.SelectedItem = null;
                        searchingControlIdiomaComanda.txtNoms.Text = string.Empty;
                    }
                    #endregion
                    #region PUBLICITAT CLIENT
                    // Like language, publicitat goes only into the DocumentsRow behind
                    // searchingControlPublicitatComanda, not into FilaPressupost.
                    if (!gestorClient.FilaClient.IsId_PublicitatNull())
                    {
                        using (Sys.CoreGestor.BLL.Publicitat.Publicitat gestorPublicitat = new Sys.CoreGestor.BLL.Publicitat.Publicitat())
                        {
                            gestorPublicitat.fillPublicitat(gestorClient.FilaClient.Id_Publicitat);
                            // A loaded publicitat sets the bound row id, SelectedItem and the Nom
                            // text; a failed load clears the control and leaves the bound row's id
                            // as it was.
                            if (gestorPublicitat.Loaded)
                            {
                                ((Sys.CoreGestor.DAL.Documents.DSDocuments.DocumentsRow)(searchingControlPublicitatComanda.RowBinding)).Id_Publicitat = gestorPublicitat.FilaPublicitat.Id_Publicitat;
                                searchingControlPublicitatComanda.SelectedItem = gestorPublicitat.FilaPublicitat.Id_Publicitat;
                                searchingControlPublicitatComanda.txtNoms.Text = gestorPublicitat.FilaPublicitat.Nom;
                            }
                            else
                            {
                                searchingControlPublicitatComanda.SelectedItem = null;
                                searchingControlPublicitatComanda.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        searchingControlPublicitatComanda.SelectedItem = null;
                        searchingControlPublicitatComanda.txtNoms.Text = string.Empty;
                    }
                    #endregion
                    #region COMERCIAL1 CLIENT
                    // The first comercial is looked up by the client's Id_Comercial1, and its
                    // values feed both the document rows and searchingControlComercial1Comanda.
                    if (!gestorClient.FilaClient.IsId_Comercial1Null())
                    {
                        using (Sys.CoreGestor.BLL.Comercials.Comercial gestorComercial1 = new Sys.CoreGestor.BLL.Comercials.Comercial())
                        {
                            gestorComercial1.fillComercial(gestorClient.FilaClient.Id_Comercial1);
                            if (gestorComercial1.Loaded)
                            {
                                // The document rows store the comercial's own id
                                // (FilaComercial.Id_Comercial), while the control below is keyed
                                // by a different column.
                                _gestorPressupost.FilaPressupost.Id_Comercial1 = gestorComercial1.FilaComercial.Id_Comercial;
                                ((Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaRow)(searchingControlComercial1Comanda.RowBinding)).Id_Comercial1 = gestorComercial1.FilaComercial.Id_Comercial;
                                // SelectedItem takes FilaEntitat.Id_Entitat and the text takes
                                // NomFiscal, so the search control selects by entity id even
                                // though the rows hold the comercial id.
                                searchingControlComercial1Comanda.SelectedItem = gestorComercial1.FilaEntitat.Id_Entitat;
                                searchingControlComercial1Comanda.txtNoms.Text = gestorComercial1.FilaEntitat.NomFiscal;
                            }
                            else
                            {
                                searchingControlComercial1Comanda.SelectedItem = null;
                                searchingControlComercial1Comanda.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        searchingControlComercial1Comanda.SelectedItem = null;
                        searchingControlComercial1Comanda.txtNoms.Text = string.Empty;
                    }
                    #endregion
                    #region COMERCIAL2 CLIENT
                    // The second comercial repeats the first one's handling with Id_Comercial2 and
                    // its own control, storing Id_Comercial in the rows and Id_Entitat in
                    // SelectedItem.
                    if (!gestorClient.FilaClient.IsId_Comercial2Null())
                    {
                        using (Sys.CoreGestor.BLL.Comercials.Comercial gestorComercial2 = new Sys.CoreGestor.BLL.Comercials.Comercial())
                        {
                            gestorComercial2.fillComercial(gestorClient.FilaClient.Id_Comercial2);
                            if (gestorComercial2.Loaded)
                            {
                                _gestorPressupost.FilaPressupost.Id_Comercial2 = gestorComercial2.FilaComercial.Id_Comercial;
                                ((Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaRow)(searchingControlComercial2Comanda.RowBinding)).Id_Comercial2 = gestorComercial2.FilaComercial.Id_Comercial;
                                searchingControlComercial2Comanda.SelectedItem = gestorComercial2.FilaEntitat.Id_Entitat;
                                searchingControlComercial2Comanda.txtNoms.Text = gestorComercial2.FilaEntitat.NomFiscal;
                            }
                            else
                            {
                                searchingControlComercial2Comanda.SelectedItem = null;
                                searchingControlComercial2Comanda.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        searchingControlComercial2Comanda.SelectedItem = null;
                        searchingControlComercial2Comanda.txtNoms.Text = string.Empty;
                    }
                    #endregion
                    #region TEXT PREDETERMINAT
                    // The client's default text replaces the document text only when it is
                    // non-null and non-empty. A null or "" value leaves both TxtText and
                    // FilaDocument.TexteDocument unchanged rather than clearing them.
                    if (!gestorClient.FilaClient.IsTexteDocumentsNull() && gestorClient.FilaClient.TexteDocuments.Length > 0)
                    {
                        // The box and FilaDocument.TexteDocument are both set, so they hold the
                        // same text after this branch.
                        TxtText.Text = gestorClient.FilaClient.TexteDocuments;
                        _gestorPressupost.FilaDocument.TexteDocument = gestorClient.FilaClient.TexteDocuments;
                    }
                    #endregion
                    #region RETENCIÓ
                    // Retention always ends up defined: the client's value when present, otherwise
                    // 0, written to both TxtRetencio and FilaDocument.
                    if (!gestorClient.FilaClient.IsRetencioNull())
                    {
                        TxtRetencio.Value = gestorClient.FilaClient.Retencio;
                        _gestorPressupost.FilaDocument.Retencio = gestorClient.FilaClient.Retencio;
                    }
                    else
                    {
                        // A client with no retention resets any retention previously on the
                        // document to 0.
                        TxtRetencio.Value = 0;
                        _gestorPressupost.FilaDocument.Retencio = 0;
                    }
                    #endregion
                    #region DESCOMPTE COMERCIAL 1
                    // Each discount follows the same three cases. If the client value is present
                    // and modifClient is false, it is copied. If it is present and modifClient is
                    // true, the current box and row values are kept. If it is null, both are reset
                    // to 0 regardless of modifClient.
                    if (!gestorClient.FilaClient.IsDescompteComercial1Null())
                    {
                        // modifClient only guards copying a present value. For example, with
                        // DescompteComercial1 = 10 and modifClient true, TxtDescompte1 and
                        // Descompte1 stay at whatever they were, but with DescompteComercial1 null
                        // they still become 0.
                        if (!modifClient)
                        {
                            TxtDescompte1.Value = gestorClient.FilaClient.DescompteComercial1;
                            _gestorPressupost.FilaDocument.Descompte1 = gestorClient.FilaClient.DescompteComercial1;
                        }
                    }
                    else
                    {
                        // The reset to 0 is written to both the box and FilaDocument.Descompte1,
                        // so the two stay in step.
                        TxtDescompte1.Value = 0;
                        _gestorPressupost.FilaDocument.Descompte1 = 0;
                    }
                    #endregion
                    #region DESCOMPTE COMERCIAL 2
                    // Discount 2 uses the same rule as discount 1, reading DescompteComercial2
                    // into TxtDescompte2 and FilaDocument.Descompte2.
                    if (!gestorClient.FilaClient.IsDescompteComercial2Null())
                    {
                        if (!modifClient)
                        {
                            TxtDescompte2.Value = gestorClient.FilaClient.DescompteComercial2;
                            _gestorPressupost.FilaDocument.Descompte2 = gestorClient.FilaClient.DescompteComercial2;
                        }
                    }
                    else
                    {
                        TxtDescompte2.Value = 0;
                        _gestorPressupost.FilaDocument.Descompte2 = 0;
                    }
                    #endregion
                    #region DESCOMPTE COMERCIAL 3
                    // Discount 3 uses the same rule, reading DescompteComercial3 into
                    // TxtDescompte3 and FilaDocument.Descompte3.
                    if (!gestorClient.FilaClient.IsDescompteComercial3Null())
                    {
                        if (!modifClient)
                        {
                            TxtDescompte3.Value = gestorClient.FilaClient.DescompteComercial3;
                            _gestorPressupost.FilaDocument.Descompte3 = gestorClient.FilaClient.DescompteComercial3;
                        }
                    }
                    else
                    {
                        TxtDescompte3.Value = 0;
                        _gestorPressupost.FilaDocument.Descompte3 = 0;
                    }
                    #endregion
                    #region DESCOMPTE PPA
                    // The client's DescomptePP feeds the DescompteA box and
                    // FilaDocument.DescompteA, with the same three cases as the other discounts.
                    if (!gestorClient.FilaClient.IsDescomptePPNull())
                    {
                        // As with the other discounts, a present value is skipped while
                        // modifClient is true, so the user's current DescompteA survives.
                        if (!modifClient)
                        {
                            TxtDescompteA.Value = gestorClient.FilaClient.DescomptePP;
                            _gestorPressupost.FilaDocument.DescompteA = gestorClient.FilaClient.DescomptePP;
                        }
                    }
                    else
                    {
                        // A null DescomptePP zeroes DescompteA in both the box and the row, even
                        // while modifClient is true.
                        TxtDescompteA.Value = 0;
                        _gestorPressupost.FilaDocument.DescompteA = 0;
                    }
                    #endregion
                    #endregion
                }
            }
            #endregion
        }        
        /// <summary>
        /// Fills the editor from gestorClient for the variant backed by _gestorAlbara. The order
        /// and rules match EmplenarClientComanda, but the lookup ids go to FilaAlbaran and to
        /// AlbaransVendaRow bindings. The Albara-suffixed language, publicitat and comercial
        /// controls are used, and RecalcularAlbara runs on a tarifa change. There is no
        /// default-text step.
        /// </summary>
        void EmplenarClientAlbara(Sys.CoreGestor.BLL.Clients.Client gestorClient, Boolean _loading)
        {
            #region CARREGAR DADES ADICIONALS APARTIR DEL CLIENT
            // An unloaded client makes the whole call a no-op, so no box, control or row is
            // touched.
            if (gestorClient.Loaded)
            {
                // As in the other variant, ModificarEstat runs once at the start and only on the
                // non-loading path.
                if (!_loading) ModificarEstat();
                #region CARREGAR DIRECCIÓ
                // Stays null when no address is flagged PerDefecte. In that case the address and
                // contact boxes keep their previous contents.
                Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatDireccioRow FilaClientDireccio = null;
                // Address lookup works as in the other variant; with no addresses, the contact
                // boxes keep their previous text.
                if (gestorClient.FilaEntitat.GetEntitatDireccioRows().Length > 0)
                {
                    // The first address flagged PerDefecte wins when several are flagged; none
                    // flagged gives null.
                    FilaClientDireccio = gestorClient.FilaEntitat.GetEntitatDireccioRows().Where(direccion => direccion.PerDefecte).FirstOrDefault();
                }
                if (FilaClientDireccio != null)
                {
                    if (!FilaClientDireccio.IsDomiciliNull()) TxtDomicili.Text = FilaClientDireccio.Domicili; else TxtDomicili.Text = "";
                    if (!FilaClientDireccio.IsCPNull()) TxtCP.Text = FilaClientDireccio.CP; else TxtCP.Text = "";
                    if (!FilaClientDireccio.IsPoblacioNull()) TxtPoblacio.Text = FilaClientDireccio.Poblacio; else TxtPoblacio.Text = "";
                    if (!FilaClientDireccio.IsProvinciaNull()) TxtProvincia.Text = FilaClientDireccio.Provincia; else TxtProvincia.Text = "";
                    if (!FilaClientDireccio.IsTelefono1Null()) TxtTelefon.Text = FilaClientDireccio.Telefono1; else TxtTelefon.Text = "";
                    if (!FilaClientDireccio.IsMobilNull()) TxtMobil.Text = FilaClientDireccio.Mobil; else TxtMobil.Text = "";
                    if (!FilaClientDireccio.IsEmailNull()) TxtMail.Text = FilaClientDireccio.Email; else TxtMail.Text = "";
                }
                #endregion
                // With _loading true, the method stops after the address boxes, so stored document
                // values are not replaced by client defaults.
                if (!_loading)
                {
                    #region CARREGAR DADES ADICIONALS ESPECIFIQUES DE CLIENT
                    #region TARIFA CLIENT
                    // A client without Id_Tarifa clears the tarifa control and leaves
                    // FilaAlbaran.Id_Tarifa unchanged.
                    if (!gestorClient.FilaClient.IsId_TarifaNull())
                    {
                        using (Sys.CoreGestor.BLL.Tarifes.Tarifa gestorTarifa = new Sys.CoreGestor.BLL.Tarifes.Tarifa())
                        {
                            gestorTarifa.fillTarifa(gestorClient.FilaClient.Id_Tarifa);
                            if (gestorTarifa.Loaded)
                            {
                                // canviaDades is true when no tarifa is selected or SelectedItem
                                // differs from the loaded Id_Tarifa. It decides whether
                                // SelectedItem is replaced and RecalcularAlbara is run.
                                // SelectedItem must be a boxed Int32 whenever it is not null.
                                Boolean canviaDades = (searchingControlTarifa.SelectedItem == null || (Int32)searchingControlTarifa.SelectedItem != gestorTarifa.FilaTarifa.Id_Tarifa ? true : false);
                                // The id is stored in FilaAlbaran and in the bound
                                // AlbaransVendaRow before the recalculation below, so
                                // RecalcularAlbara sees the new tarifa.
                                _gestorAlbara.FilaAlbaran.Id_Tarifa = gestorTarifa.FilaTarifa.Id_Tarifa;
                                ((Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaRow)(searchingControlTarifa.RowBinding)).Id_Tarifa = gestorTarifa.FilaTarifa.Id_Tarifa;
                                searchingControlTarifa.txtNoms.Text = gestorTarifa.FilaTarifa.Nom;
                                if (canviaDades)
                                {
                                    searchingControlTarifa.SelectedItem = gestorTarifa.FilaTarifa.Id_Tarifa;
                                    // The recalculation runs only when the tarifa actually
                                    // changed; picking a client with the already-selected tarifa
                                    // leaves prices as they are.
                                    RecalcularAlbara(true);
                                }
                            }
                            else
                            {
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
                    #endregion
                    #region TIPUS IVA CLIENT
                    // The same successor resolution as in the other variant, with the resolved id
                    // going to FilaAlbaran and the bound AlbaransVendaRow.
                    if (!gestorClient.FilaClient.IsId_TipusIvaNull())
                    {
                        using (Sys.CoreGestor.BLL.TipusIva.TipusIva gestorTipusIva = new Sys.CoreGestor.BLL.TipusIva.TipusIva())
                        {
                            gestorTipusIva.fillTipusIva(gestorClient.FilaClient.Id_TipusIva);
                            if (gestorTipusIva.Loaded)
                            {
                                // A null FechaFin or a FechaFin on or after today keeps the
                                // client's own IVA type.
                                if (gestorTipusIva.FilaTipusIva.IsFechaFinNull() || gestorTipusIva.FilaTipusIva.FechaFin >= DateTime.Today)
                                {
                                    _gestorAlbara.FilaAlbaran.Id_TipusIva = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                    ((Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaRow)(searchingControlIva.RowBinding)).Id_TipusIva = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                    searchingControlIva.SelectedItem = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                    searchingControlIva.txtNoms.Text = gestorTipusIva.FilaTipusIva.Nom;
                                }
                                else
                                {
                                    // This loop is entered only for an expired type and advances
                                    // along successors until a type with no FechaFin or a FechaFin
                                    // not before today is loaded, or a lookup fails.
                                    while (gestorTipusIva.Loaded && !gestorTipusIva.FilaTipusIva.IsFechaFinNull() && gestorTipusIva.FilaTipusIva.FechaFin < DateTime.Today)
                                    {
                                        gestorTipusIva.fillTipuIvaBySucesor(gestorTipusIva.FilaTipusIva.Id_TipusIva);
                                    }
                                    // Loaded being false here means the successor chain ended
                                    // before a current type was reached.
                                    if (gestorTipusIva.Loaded)
                                    {
                                        _gestorAlbara.FilaAlbaran.Id_TipusIva = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                        ((Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaRow)(searchingControlIva.RowBinding)).Id_TipusIva = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                        searchingControlIva.SelectedItem = gestorTipusIva.FilaTipusIva.Id_TipusIva;
                                        searchingControlIva.txtNoms.Text = gestorTipusIva.FilaTipusIva.Nom;
                                    }
                                    else
                                    {
                                        // With no current successor, only the control is cleared;
                                        // FilaAlbaran keeps its previous IVA id.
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
                    #endregion
                    #region FORMA PAGAMENT
                    // Payment method is copied without change detection: on success the id goes to
                    // FilaAlbaran, the bound row and SelectedItem, and NomFormaPagament goes to
                    // txtNoms.
                    if (!gestorClient.FilaClient.IsId_FormaPagamentNull())
                    {
                        using (Sys.CoreGestor.BLL.FormesPagaments.FormaPagament gestorPagament = new Sys.CoreGestor.BLL.FormesPagaments.FormaPagament())
                        {
                            gestorPagament.fillFormaPagament(gestorClient.FilaClient.Id_FormaPagament);
                            if (gestorPagament.Loaded)
                            {
                                // FilaAlbaran and the bound row get the same id, so both agree
                                // after the lookup.
                                _gestorAlbara.FilaAlbaran.Id_FormaPagament = gestorPagament.FilaFormaPagament.Id_FormaPagament;
                                ((Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaRow)(searchingControlPagament.RowBinding)).Id_FormaPagament = gestorPagament.FilaFormaPagament.Id_FormaPagament;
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
                    #endregion
                    #region IDIOMA CLIENT
                    // Language is written only to the DocumentsRow behind
                    // searchingControlIdiomaAlbara, not to FilaAlbaran.
                    if (!gestorClient.FilaClient.IsId_LlenguatgeNull())
                    {
                        using (Sys.CoreGestor.BLL.Idiomes.Idioma gestorIdioma = new Sys.CoreGestor.BLL.Idiomes.Idioma())
                        {
                            gestorIdioma.fillIdioma(gestorClient.FilaClient.Id_Llenguatge);
                            // A failed language lookup clears searchingControlIdiomaAlbara and
                            // leaves the bound row's Id_Idioma as it was.
                            if (gestorIdioma.Loaded)
                            {
                                ((Sys.CoreGestor.DAL.Documents.DSDocuments.DocumentsRow)(searchingControlIdiomaAlbara.RowBinding)).Id_Idioma = gestorIdioma.FilaIdioma.Id_Idioma;
                                searchingControlIdiomaAlbara.SelectedItem = gestorIdioma.FilaIdioma.Id_Idioma;
                                searchingControlIdiomaAlbara.txtNoms.Text = gestorIdioma.FilaIdioma.Nom;
                            }
                            else
                            {
                                searchingControlIdiomaAlbara.SelectedItem = null;
                                searchingControlIdiomaAlbara.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        searchingControlIdiomaAlbara.SelectedItem = null;
                        searchingControlIdiomaAlbara.txtNoms.Text = string.Empty;
                    }
                    #endregion
                    #region PUBLICITAT CLIENT
                    // Publicitat is written only through searchingControlPublicitatAlbara's
                    // DocumentsRow binding; a null or unknown id just clears that control.
                    if (!gestorClient.FilaClient.IsId_PublicitatNull())
                    {
                        using (Sys.CoreGestor.BLL.Publicitat.Publicitat gestorPublicitat = new Sys.CoreGestor.BLL.Publicitat.Publicitat())
                        {
                            gestorPublicitat.fillPublicitat(gestorClient.FilaClient.Id_Publicitat);
                            if (gestorPublicitat.Loaded)
                            {
                                ((Sys.CoreGestor.DAL.Documents.DSDocuments.DocumentsRow)(searchingControlPublicitatAlbara.RowBinding)).Id_Publicitat = gestorPublicitat.FilaPublicitat.Id_Publicitat;
                                searchingControlPublicitatAlbara.SelectedItem = gestorPublicitat.FilaPublicitat.Id_Publicitat;
                                searchingControlPublicitatAlbara.txtNoms.Text = gestorPublicitat.FilaPublicitat.Nom;
                            }
                            else
                            {
                                searchingControlPublicitatAlbara.SelectedItem = null;
                                searchingControlPublicitatAlbara.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        searchingControlPublicitatAlbara.SelectedItem = null;
                        searchingControlPublicitatAlbara.txtNoms.Text = string.Empty;
                    }
                    #endregion
                    #region COMERCIAL1 CLIENT
                    // Comercial 1 stores FilaComercial.Id_Comercial in FilaAlbaran and the bound
                    // row, while the control shows the linked entity.
                    if (!gestorClient.FilaClient.IsId_Comercial1Null())
                    {
                        using (Sys.CoreGestor.BLL.Comercials.Comercial gestorComercial1 = new Sys.CoreGestor.BLL.Comercials.Comercial())
                        {
                            gestorComercial1.fillComercial(gestorClient.FilaClient.Id_Comercial1);
                            if (gestorComercial1.Loaded)
                            {
                                _gestorAlbara.FilaAlbaran.Id_Comercial1 = gestorComercial1.FilaComercial.Id_Comercial;
                                ((Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaRow)(searchingControlComercial1Albara.RowBinding)).Id_Comercial1 = gestorComercial1.FilaComercial.Id_Comercial;
                                // SelectedItem is the entity id (Id_Entitat) and the text is its
                                // NomFiscal, not the comercial id stored in the rows.
                                searchingControlComercial1Albara.SelectedItem = gestorComercial1.FilaEntitat.Id_Entitat;
                                searchingControlComercial1Albara.txtNoms.Text = gestorComercial1.FilaEntitat.NomFiscal;
                            }
                            else
                            {
                                searchingControlComercial1Albara.SelectedItem = null;
                                searchingControlComercial1Albara.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        searchingControlComercial1Albara.SelectedItem = null;
                        searchingControlComercial1Albara.txtNoms.Text = string.Empty;
                    }
                    #endregion
                    #region COMERCIAL2 CLIENT
                    // Comercial 2 is handled exactly like comercial 1, using Id_Comercial2 and
                    // searchingControlComercial2Albara.
                    if (!gestorClient.FilaClient.IsId_Comercial2Null())
                    {
                        using (Sys.CoreGestor.BLL.Comercials.Comercial gestorComercial2 = new Sys.CoreGestor.BLL.Comercials.Comercial())
                        {
                            gestorComercial2.fillComercial(gestorClient.FilaClient.Id_Comercial2);
                            if (gestorComercial2.Loaded)
                            {
                                _gestorAlbara.FilaAlbaran.Id_Comercial2 = gestorComercial2.FilaComercial.Id_Comercial;
                                ((Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaRow)(searchingControlComercial2Albara.RowBinding)).Id_Comercial2 = gestorComercial2.FilaComercial.Id_Comercial;
                                searchingControlComercial2Albara.SelectedItem = gestorComercial2.FilaEntitat.Id_Entitat;
                                searchingControlComercial2Albara.txtNoms.Text = gestorComercial2.FilaEntitat.NomFiscal;
                            }
                            else
                            {
                                searchingControlComercial2Albara.SelectedItem = null;
                                searchingControlComercial2Albara.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        searchingControlComercial2Albara.SelectedItem = null;
                        searchingControlComercial2Albara.txtNoms.Text = string.Empty;
                    }
                    #endregion
                    #region RETENCIÓ
                    // Retention is the client's value when present and 0 otherwise, written to
                    // TxtRetencio and _gestorAlbara.FilaDocument.
                    if (!gestorClient.FilaClient.IsRetencioNull())
                    {
                        TxtRetencio.Value = gestorClient.FilaClient.Retencio;
                        _gestorAlbara.FilaDocument.Retencio = gestorClient.FilaClient.Retencio;
                    }
                    else
                    {
                        TxtRetencio.Value = 0;
                        _gestorAlbara.FilaDocument.Retencio = 0;
                    }
                    #endregion
                    #region DESCOMPTE COMERCIAL 1
                    // A present discount is copied only while modifClient is false, and a null one
                    // resets both the box and the row to 0 in every case.
                    if (!gestorClient.FilaClient.IsDescompteComercial1Null())
                    {
                        // While modifClient is true, a present client discount leaves the user's
                        // current Descompte1 in place.
                        if (!modifClient)
                        {
                            TxtDescompte1.Value = gestorClient.FilaClient.DescompteComercial1;
                            _gestorAlbara.FilaDocument.Descompte1 = gestorClient.FilaClient.DescompteComercial1;
                        }
                    }
                    else
                    {
                        // A null DescompteComercial1 forces Descompte1 to 0 in both the box and
                        // _gestorAlbara.FilaDocument.
                        TxtDescompte1.Value = 0;
                        _gestorAlbara.FilaDocument.Descompte1 = 0;
                    }
                    #endregion
                    #region DESCOMPTE COMERCIAL 2
                    // Discount 2 follows the same modifClient and null-reset rule, targeting
                    // TxtDescompte2 and FilaDocument.Descompte2.
                    if (!gestorClient.FilaClient.IsDescompteComercial2Null())
                    {
                        if (!modifClient)
                        {
                            TxtDescompte2.Value = gestorClient.FilaClient.DescompteComercial2;
                            _gestorAlbara.FilaDocument.Descompte2 = gestorClient.FilaClient.DescompteComercial2;
                        }
                    }
                    else
                    {
                        TxtDescompte2.Value = 0;
                        _gestorAlbara.FilaDocument.Descompte2 = 0;
                    }
                    #endregion
                    #region DESCOMPTE COMERCIAL 3
                    // Discount 3 follows the same rule, targeting TxtDescompte3 and
                    // FilaDocument.Descompte3.
                    if (!gestorClient.FilaClient.IsDescompteComercial3Null())
                    {
                        if (!modifClient)
                        {
                            TxtDescompte3.Value = gestorClient.FilaClient.DescompteComercial3;
                            _gestorAlbara.FilaDocument.Descompte3 = gestorClient.FilaClient.DescompteComercial3;
                        }
                    }
                    else
                    {
                        TxtDescompte3.Value = 0;
                        _gestorAlbara.FilaDocument.Descompte3 = 0;
                    }
                    #endregion
                    #region DESCOMPTE PPA
                    // DescomptePP feeds the DescompteA box and row. It is kept while modifClient
                    // is true and zeroed when null.
                    if (!gestorClient.FilaClient.IsDescomptePPNull())
                    {
                        if (!modifClient)
                        {
                            TxtDescompteA.Value = gestorClient.FilaClient.DescomptePP;
                            _gestorAlbara.FilaDocument.DescompteA = gestorClient.FilaClient.DescomptePP;
                        }
                    }
                    else
                    {
                        // This is the last step of the method. After it, every discount box and
                        // its FilaDocument field hold either the client's value, the preserved
                        // user value, or 0.
                        TxtDescompteA.Value = 0;
                        _gestorAlbara.FilaDocument.DescompteA = 0;
                    }
                    #endregion
                    #endregion
                }
            }
            #endregion
        }
        #endregion
    }
}
