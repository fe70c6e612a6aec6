/*
 * Recomputes the prices of every live sales-invoice line and its component rows from the current
 * tariff and client. It also fills a sales budget's header fields from a loaded client.
 * RecalcularFactura asks for confirmation, then prices each non-deleted line that has an article,
 * and each of its content rows, through CalculPreuArticle, summing their amounts into the line's
 * unit and total figures before refreshing the grid and totals. EmplenarClientPressupost copies
 * the client's address into the text boxes and, unless the form is loading, pulls tariff, tax
 * type, payment form, language, advertising, two agents, text, withholding and discounts into the
 * _gestorPressupost rows, the searching controls' bound rows and their visible text. A tariff
 * change there triggers RecalcularPressupost.
 */
using Sys.CoreGestor.DAL.Documents;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.Common;
using Sys.CoreGestor.DAL.Entitats;
using System.Data;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Comercials;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using TelleZo.Resources.idiomas;

namespace TelleZo.Editors.Documents
{
    public partial class Documents : System.Windows.Controls.Grid
    {


        /// <summary>
        /// Works only on the in-memory DataSet of _gestorFactura; nothing is saved here. The tarifa
        /// flag changes only the dialog caption: both branches show the same message with Yes/No
        /// buttons. The loop runs only on Yes, so No or closing the dialog leaves every row
        /// untouched.
        /// </summary>
        private void RecalcularFactura(bool tarifa)
        {
            // Si ja teniem el document seleccionat
            MessageBoxResult mb = MessageBoxResult.None;

            // The typed table's Count is its row count including rows marked Deleted, so an
            // invoice whose lines were all deleted still prompts; with an empty table the method
            // returns without asking.
            if (_gestorFactura.DataSet.FacturesVendaLinies.Count > 0)
            {
                if (tarifa)
                    mb = MessageBox.Show("" + idiomas.mb_esta_seguro_que_quiere_recalcular_el_documento + Constants.vbCr + Constants.vbLf + idiomas.mb_el_proceso_cambiara_automaticamente_los_precios_de_los_materiales_y_modelos + "", "" + idiomas.mb_cambiar_tarifa, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                else
                    mb = MessageBox.Show("" + idiomas.mb_esta_seguro_que_quiere_recalcular_el_documento + Constants.vbCr + Constants.vbLf + idiomas.mb_el_proceso_cambiara_automaticamente_los_precios_de_los_materiales_y_modelos + "", "" + idiomas.mb_recalcular_documento, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                if (mb == MessageBoxResult.Yes)
                {
                    // ModificarEstat runs once, after confirmation and before any row is touched.
                    ModificarEstat();
                    // S'aplica el recàlcul del preu a les línies que no s'han eliminat de la sessió.
                    DSDocuments.FacturesVendaLiniesRow[] actualLineRows = _gestorFactura.DataSet.FacturesVendaLinies.Cast<DSDocuments.FacturesVendaLiniesRow>().Where(rowLinia => rowLinia.RowState != DataRowState.Deleted).ToArray();
                    // S'aplica el recalcul del preu
                    foreach (DSDocuments.FacturesVendaLiniesRow Linia in actualLineRows)
                    {
                        // A new calculator is created for each line and reused for that line's
                        // components.
                        var preuCalc = new CalculPreuArticle();
                        // Lines without an article are skipped whole and keep their stored
                        // amounts.
                        if (!Linia.IsId_ArticleNull())
                        {
                            // These ids start null for every line; the component loop below
                            // reassigns all three for each component.
                            int? idcolor = null;
                            long? idproveidor = null;
                            int? idserie = null;

                            // For the main article, series and colour group are looked up only
                            // when the line has a supplier; a line with a series but no supplier
                            // is priced with idserie and idcolor null.
                            if (!Linia.IsId_ProveidorNull())
                            {
                                if (!Linia.IsId_ProveidorNull())
                                    idproveidor = Linia.Id_Proveidor;

                                if (!Linia.IsId_SerieNull())
                                    idserie = Linia.Id_Serie;

                                if (!Linia.IsId_ColorNull())
                                {
                                    // BuscarGrupColor turns the line's colour into the value
                                    // passed as idcolor, using the supplier and series already
                                    // resolved.
                                    idcolor = BuscarGrupColor(Linia.Id_Article, idproveidor, idserie, Linia.Id_Color);
                                }
                            }

                            // The destination tariff is read again for every line: the tariff
                            // picked in the control or, when none is picked, the default tariff
                            // loaded through a Tarifa object disposed right after, so with no
                            // selection that lookup repeats per line.
                            int tarifadest = 0;
                            if (searchingControlTarifa.SelectedItem != null)
                                tarifadest = (int)searchingControlTarifa.SelectedItem;
                            else
                            {
                                using (var tarifaDefecte = new Sys.CoreGestor.BLL.Tarifes.Tarifa())
                                {
                                    tarifaDefecte.fillByTarifaPerDefecte(false);
                                    tarifadest = tarifaDefecte.FilaTarifa.Id_Tarifa;
                                }
                            }

                            // Without a selected client, pricing runs with a null client id.
                            long? idclient = null;
                            if (searchingControlClients.SelectedItem != null)
                                idclient = (long)searchingControlClients.SelectedItem;

                            // Alt and Ample are passed with the article, so the result can depend
                            // on size; it supplies the cost, tax fraction, tariff discount and
                            // base sale price used below.
                            PreuArticle preuCalculat = preuCalc.getPreuArticle(Linia.Id_Article, tarifadest, idproveidor, idclient, idserie, idcolor, Linia.Alt, Linia.Ample);

                            // PARTIM DE QUE EL PREU BASE (COST) DEL PRODUCTE EN PORTA
                            Linia.ImportCostOriginal = preuCalculat.PreuCost; // Preu base

                            // S'injecta el preu base de producte
                            Linia.IvaPercentatge = preuCalculat.PercentatgeIva;
                            // Tax here is taken on the base sale price, as for components, and
                            // PercentatgeIva is used as a fraction: price 50 with 0.21 gives 10.5.
                            Linia.ImportIva = preuCalculat.PreuVendaBase * preuCalculat.PercentatgeIva;

                            // Descompte keeps the tariff discount as a fraction and
                            // ImportDescompte its amount per unit: 0.05 on a base of 50 gives 2.5.
                            // The line total computed at the end uses DescompteLinia instead.
                            Linia.Descompte = preuCalculat.DtoArticleTarifa;
                            Linia.ImportDescompte = preuCalculat.DtoArticleTarifa * preuCalculat.PreuVendaBase;

                            // ImportUnitari is set to the bare base price here and overwritten
                            // after the component loop with the sum including components;
                            // ImportUnitariOriginal keeps the bare price.
                            Linia.ImportUnitari = preuCalculat.PreuVendaBase;
                            Linia.ImportUnitariOriginal = preuCalculat.PreuVendaBase; // sense el desglós de component

                            // ImportModel and its Original copy also hold the bare base price, not
                            // the component sum.
                            Linia.ImportModel = preuCalculat.PreuVendaBase;
                            Linia.ImportModelOriginal = preuCalculat.PreuVendaBase;

                            // sumaImports starts from the main article's base price, counted once
                            // whatever the line quantity.
                            decimal sumaImports = preuCalculat.PreuVendaBase; // Suma dels imports del component principal i dels components associats

                            // Component rows are matched by Id_FacturaVendaLinia. The RowState
                            // test comes first so the && never reads columns of deleted rows,
                            // whose current values a DataRow refuses to return.
                            DSDocuments.FacturesVendaLiniesContentRow[] actualLineContentRows = _gestorFactura.DataSet.FacturesVendaLiniesContent.Cast<DSDocuments.FacturesVendaLiniesContentRow>().Where(liniaContent => liniaContent.RowState != DataRowState.Deleted && liniaContent.Id_FacturaVendaLinia == Linia.Id_FacturaVendaLinia).ToArray();
                            foreach (DSDocuments.FacturesVendaLiniesContentRow content in actualLineContentRows)
                            {
                                // Supplier, series and colour are reset for each component, so
                                // values from the main line or a previous component never carry
                                // over; unlike the main line, series and colour here are taken
                                // whether or not a supplier is set.
                                if (!content.IsId_ProveidorNull())
                                    idproveidor = content.Id_Proveidor;
                                else
                                    idproveidor = null;

                                if (!content.IsId_SerieNull())
                                    idserie = content.Id_Serie;
                                else
                                    idserie = null;

                                if (!content.IsId_ColorNull())
                                    idcolor = BuscarGrupColor(content.Id_Article, idproveidor, idserie, content.Id_Color);
                                else
                                    idcolor = null;

                                // Components are priced with the same tariff and client as their
                                // line, but with their own article and sizes.
                                preuCalculat = preuCalc.getPreuArticle(content.Id_Article, tarifadest, idproveidor, idclient, idserie, idcolor, content.Alt, content.Ample);

                                // ImportOriginal is the unit base price and Import scales it by
                                // the component quantity: quantity 3 at 4.00 gives 12.00.
                                // ImportIva, as on the line, is per unit, not per quantity.
                                content.ImportCostOriginal = preuCalculat.PreuCost;
                                content.IvaPercentatge = preuCalculat.PercentatgeIva;
                                content.ImportOriginal = preuCalculat.PreuVendaBase;
                                content.Import = content.Quantitat * preuCalculat.PreuVendaBase;
                                content.ImportIva = preuCalculat.PreuVendaBase * preuCalculat.PercentatgeIva;

                                // Each component adds its quantity-scaled amount to the line's
                                // unit price.
                                sumaImports += content.Import;
                            }
                            // Example: base 50 and components worth 12 and 8 give an ImportUnitari
                            // of 70.
                            Linia.ImportUnitari = sumaImports;
                            // DescompteLinia is applied as a fraction: 70 × quantity 2 × (1 − 0.1)
                            // gives 126. The line quantity multiplies the whole sum, so component
                            // quantities count per unit of the line.
                            Linia.ImportLinia = sumaImports * Linia.Quantitat * (1 - Linia.DescompteLinia);
                        }
                    }

                    // Es globalitzen els canvis a la sessió per poder veure els canvis aplicats en la propera operació de la sessió sense grabar-los en la BBDD (només en memòria amb la descripció ja escrita).
                    RefreshLiniesFactura();
                    // Totals are refreshed once, after every line has been recalculated and the
                    // line grid refreshed.
                    RefreshTotalFactura(true);
                }
            }
        }

        /// <summary>
        /// Fills the budget form from gestorClient; when the client isn't loaded nothing happens.
        /// When _loading is true only the address boxes are filled and ModificarEstat isn't called,
        /// so opening a budget shows the address without overwriting its tariff, tax, payment,
        /// agent and discount fields.
        /// </summary>
        private void EmplenarClientPressupost(Client gestorClient, bool _loading)
        {
            if (gestorClient.Loaded)
            {
                if (!_loading)
                    ModificarEstat();

                DSEntitats.EntitatDireccioRow direccio = null;
                if (gestorClient.FilaEntitat.GetEntitatDireccioRows().Length > 0)
                {
                    // When the client has addresses but none is marked PerDefecte the first one is used;
                    // with no addresses at all the address boxes keep their previous text.
                    direccio = gestorClient.FilaEntitat.GetEntitatDireccioRows().Where((direccion => direccion.PerDefecte)).FirstOrDefault() ?? gestorClient.FilaEntitat.GetEntitatDireccioRows().First();
                    // Each address column that is null clears its box rather than keeping the old
                    // text.
                    if (!direccio.IsDomiciliNull())
                        TxtDomicili.Text = direccio.Domicili;
                    else TxtDomicili.Text = "";

                    if (!direccio.IsCPNull())
                        TxtCP.Text = direccio.CP;
                    else TxtCP.Text = "";

                    if (!direccio.IsPoblacioNull())
                        TxtPoblacio.Text = direccio.Poblacio;
                    else TxtPoblacio.Text = "";

                    if (!direccio.IsProvinciaNull())
                        TxtProvincia.Text = direccio.Provincia;
                    else TxtProvincia.Text = "";

                    if (!direccio.IsTelefono1Null())
                        TxtTelefon.Text = direccio.Telefono1;
                    else TxtTelefon.Text = "";

                    if (!direccio.IsMobilNull())
                        TxtMobil.Text = direccio.Mobil;
                    else TxtMobil.Text = "";

                    if (!direccio.IsEmailNull())
                        TxtMail.Text = direccio.Email;
                    else TxtMail.Text = "";
                }

                // Each value below is written in three places: the _gestorPressupost row, the row
                // bound to the matching searching control, and the control's selection and name
                // text. When a lookup fails or the client has no value, only the control is
                // cleared and the budget rows keep their previous ids.
                if (!_loading)
                {
                    if (!(gestorClient.FilaClient.IsId_TarifaNull()))
                    {
                        using (var tarifa = new Sys.CoreGestor.BLL.Tarifes.Tarifa())
                        {
                            tarifa.fillTarifa(gestorClient.FilaClient.Id_Tarifa);
                            if (tarifa.Loaded)
                            {
                                // modifTarifa stays true when no tariff is selected or a different
                                // one is, so the first tariff set on an empty form also triggers a
                                // recalculation.
                                bool modifTarifa = true;
                                if (this.searchingControlTarifa.SelectedItem != null)
                                {
                                    if ((int)this.searchingControlTarifa.SelectedItem == tarifa.FilaTarifa.Id_Tarifa)
                                        modifTarifa = false;
                                    else modifTarifa = true;
                                }
                                // The cast assumes the tariff control is bound to a
                                // PressupostosVendaRow; the same holds for the tax, payment and
                                // agent controls below.
                                _gestorPressupost.FilaPressupost.Id_Tarifa = tarifa.FilaTarifa.Id_Tarifa;
                                ((DSDocuments.PressupostosVendaRow)this.searchingControlTarifa.RowBinding).Id_Tarifa = tarifa.FilaTarifa.Id_Tarifa;
                                this.searchingControlTarifa.SelectedItem = tarifa.FilaTarifa.Id_Tarifa;
                                this.searchingControlTarifa.txtNoms.Text = tarifa.FilaTarifa.Nom;

                                // El recàlcul es provoca si ha canviat la tarifa seleccionada (modifTarifa)
                                if (modifTarifa)
                                {
                                    searchingControlTarifa.SelectedItem = tarifa.FilaTarifa.Id_Tarifa;
                                    // RecalcularPressupost(true) runs only after the new id is in
                                    // both rows and the control, and is skipped when the client's
                                    // tariff equals the one already chosen.
                                    RecalcularPressupost(true);
                                }

                            }
                            else
                            {
                                // A tariff id that doesn't load clears the control only.
                                this.searchingControlTarifa.SelectedItem = null;
                                this.searchingControlTarifa.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        this.searchingControlTarifa.SelectedItem = null;
                        this.searchingControlTarifa.txtNoms.Text = string.Empty;
                    }

                    {
                        if (!(gestorClient.FilaClient.IsId_TipusIvaNull()))
                        {
                            using (var tipusIva = new Sys.CoreGestor.BLL.TipusIva.TipusIva())
                            {
                                tipusIva.fillTipusIva(gestorClient.FilaClient.Id_TipusIva);
                                if (tipusIva.Loaded)
                                {
                                    // A tax type counts as current when it has no end date or ends
                                    // today or later; an expired one is replaced by its successor.
                                    if (tipusIva.FilaTipusIva.IsFechaFinNull() || tipusIva.FilaTipusIva.FechaFin >= DateTime.Today)
                                    {
                                        _gestorPressupost.FilaPressupost.Id_TipusIva = tipusIva.FilaTipusIva.Id_TipusIva;
                                        ((DSDocuments.PressupostosVendaRow)this.searchingControlIva.RowBinding).Id_TipusIva = tipusIva.FilaTipusIva.Id_TipusIva;
                                        this.searchingControlIva.SelectedItem = tipusIva.FilaTipusIva.Id_TipusIva;
                                        this.searchingControlIva.txtNoms.Text = tipusIva.FilaTipusIva.Nom;
                                    }
                                    else
                                    {
                                        // The do-while fetches at least one successor and keeps
                                        // following the chain while the loaded type has an end
                                        // date before today. Example: an expired type whose
                                        // successor has no end date stops after one step and the
                                        // successor is used. If a successor can't be loaded, the
                                        // loop ends with Loaded false and the control is cleared.
                                        do
                                            tipusIva.fillTipuIvaBySucesor(tipusIva.FilaTipusIva.Id_TipusIva);
                                        while (tipusIva.Loaded && tipusIva.FilaTipusIva.IsFechaFinNull() == false && tipusIva.FilaTipusIva.FechaFin < DateTime.Today)
                                            ;

                                        if (tipusIva.Loaded)
                                        {
                                            _gestorPressupost.FilaPressupost.Id_TipusIva = tipusIva.FilaTipusIva.Id_TipusIva;
                                            ((DSDocuments.PressupostosVendaRow)this.searchingControlIva.RowBinding).Id_TipusIva = tipusIva.FilaTipusIva.Id_TipusIva;
                                            this.searchingControlIva.SelectedItem = tipusIva.FilaTipusIva.Id_TipusIva;
                                            this.searchingControlIva.txtNoms.Text = tipusIva.FilaTipusIva.Nom;
                                        }
                                        else
                                        {
                                            this.searchingControlIva.SelectedItem = null;
                                            this.searchingControlIva.txtNoms.Text = string.Empty;
                                        }
                                    }
                                }
                                else
                                {
                                    this.searchingControlIva.SelectedItem = null;
                                    this.searchingControlIva.txtNoms.Text = string.Empty;
                                }
                            }
                        }
                        else
                        {
                            this.searchingControlIva.SelectedItem = null;
                            this.searchingControlIva.txtNoms.Text = string.Empty;
                        }
                    }

                    if (!(gestorClient.FilaClient.IsId_FormaPagamentNull()))
                    {
                        using (var formaPagament = new Sys.CoreGestor.BLL.FormesPagaments.FormaPagament())
                        {
                            // Payment form follows the same load-then-write pattern; its display
                            // text comes from NomFormaPagament.
                            formaPagament.fillFormaPagament(gestorClient.FilaClient.Id_FormaPagament);
                            if (formaPagament.Loaded)
                            {
                                _gestorPressupost.FilaPressupost.Id_FormaPagament = formaPagament.FilaFormaPagament.Id_FormaPagament;
                                ((DSDocuments.PressupostosVendaRow)this.searchingControlPagament.RowBinding).Id_FormaPagament = formaPagament.FilaFormaPagament.Id_FormaPagament;
                                this.searchingControlPagament.SelectedItem = formaPagament.FilaFormaPagament.Id_FormaPagament;
                                this.searchingControlPagament.txtNoms.Text = formaPagament.FilaFormaPagament.NomFormaPagament;
                            }
                            else
                            {
                                this.searchingControlPagament.SelectedItem = null;
                                this.searchingControlPagament.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        this.searchingControlPagament.SelectedItem = null;
                        this.searchingControlPagament.txtNoms.Text = string.Empty;
                    }

                    if (!(gestorClient.FilaClient.IsId_LlenguatgeNull()))
                    {
                        using (var llenguatge = new Sys.CoreGestor.BLL.Idiomes.Idioma())
                        {
                            // Language and advertising go to FilaDocument, and their controls are
                            // bound to a DocumentsRow rather than a PressupostosVendaRow.
                            llenguatge.fillIdioma(gestorClient.FilaClient.Id_Llenguatge);

                            if (llenguatge.Loaded)
                            {
                                _gestorPressupost.FilaDocument.Id_Idioma = llenguatge.FilaIdioma.Id_Idioma;
                                ((DSDocuments.DocumentsRow)this.searchingControlIdioma.RowBinding).Id_Idioma = llenguatge.FilaIdioma.Id_Idioma;
                                this.searchingControlIdioma.SelectedItem = llenguatge.FilaIdioma.Id_Idioma;
                                this.searchingControlIdioma.txtNoms.Text = llenguatge.FilaIdioma.Nom;
                            }
                            else
                            {
                                this.searchingControlIdioma.SelectedItem = null;
                                this.searchingControlIdioma.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        this.searchingControlIdioma.SelectedItem = null;
                        this.searchingControlIdioma.txtNoms.Text = string.Empty;
                    }

                    if (!(gestorClient.FilaClient.IsId_PublicitatNull()))
                    {
                        using (var publicitat = new Sys.CoreGestor.BLL.Publicitat.Publicitat())
                        {
                            publicitat.fillPublicitat(gestorClient.FilaClient.Id_Publicitat);

                            if (publicitat.Loaded)
                            {
                                _gestorPressupost.FilaDocument.Id_Publicitat = publicitat.FilaPublicitat.Id_Publicitat;
                                ((DSDocuments.DocumentsRow)this.searchingControlPublicitat.RowBinding).Id_Publicitat = publicitat.FilaPublicitat.Id_Publicitat;
                                this.searchingControlPublicitat.SelectedItem = publicitat.FilaPublicitat.Id_Publicitat;
                                this.searchingControlPublicitat.txtNoms.Text = publicitat.FilaPublicitat.Nom;
                            }
                            else
                            {
                                this.searchingControlPublicitat.SelectedItem = null;
                                this.searchingControlPublicitat.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        this.searchingControlPublicitat.SelectedItem = null;
                        this.searchingControlPublicitat.txtNoms.Text = string.Empty;
                    }

                    if (!(gestorClient.FilaClient.IsId_Comercial1Null()))
                    {
                        using (var comercial = new Comercial())
                        {
                            // The stored and selected value is Id_Comercial, while the display
                            // text is the fiscal name of the agent's entity.
                            comercial.fillComercial(gestorClient.FilaClient.Id_Comercial1);
                            if (comercial.Loaded)
                            {
                                _gestorPressupost.FilaPressupost.Id_Comercial1 = comercial.FilaComercial.Id_Comercial;
                                ((DSDocuments.PressupostosVendaRow)this.searchingControlComercial1.RowBinding).Id_Comercial1 = comercial.FilaComercial.Id_Comercial;
                                this.searchingControlComercial1.SelectedItem = comercial.FilaComercial.Id_Comercial;
                                this.searchingControlComercial1.txtNoms.Text = comercial.FilaEntitat.NomFiscal;
                            }
                            else
                            {
                                this.searchingControlComercial1.SelectedItem = null;
                                this.searchingControlComercial1.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        this.searchingControlComercial1.SelectedItem = null;
                        this.searchingControlComercial1.txtNoms.Text = string.Empty;
                    }

                    // The second agent is filled on its own terms; a missing or unloadable first
                    // agent has no effect on it.
                    if (!(gestorClient.FilaClient.IsId_Comercial2Null()))
                    {
                        using (var comercial = new Comercial())
                        {
                            comercial.fillComercial(gestorClient.FilaClient.Id_Comercial2);
                            if (comercial.Loaded)
                            {
                                _gestorPressupost.FilaPressupost.Id_Comercial2 = comercial.FilaComercial.Id_Comercial;
                                ((DSDocuments.PressupostosVendaRow)this.searchingControlComercial2.RowBinding).Id_Comercial2 = comercial.FilaComercial.Id_Comercial;
                                // As for the first agent, the second agent's selected item is set
                                // from the agent id.
                                this.searchingControlComercial2.SelectedItem = comercial.FilaComercial.Id_Comercial;
                                this.searchingControlComercial2.txtNoms.Text = comercial.FilaEntitat.NomFiscal;
                            }
                            else
                            {
                                this.searchingControlComercial2.SelectedItem = null;
                                this.searchingControlComercial2.txtNoms.Text = string.Empty;
                            }
                        }
                    }
                    else
                    {
                        this.searchingControlComercial2.SelectedItem = null;
                        this.searchingControlComercial2.txtNoms.Text = string.Empty;
                    }

                    // Document text is copied only when the client has a non-empty one; otherwise
                    // the existing text in the box and row is kept, unlike the other fields, which
                    // are cleared.
                    if (!(gestorClient.FilaClient.IsTexteDocumentsNull()) && gestorClient.FilaClient.TexteDocuments.Length > 0)
                    {
                        this.TxtText.Text = gestorClient.FilaClient.TexteDocuments;
                        _gestorPressupost.FilaDocument.TexteDocument = gestorClient.FilaClient.TexteDocuments;
                    }

                    // A null withholding resets both the box and the row to zero.
                    if (!(gestorClient.FilaClient.IsRetencioNull()))
                    {
                        this.TxtRetencio.Value = gestorClient.FilaClient.Retencio;
                        _gestorPressupost.FilaDocument.Retencio = gestorClient.FilaClient.Retencio;
                    }
                    else
                    {
                        this.TxtRetencio.Value = 0;
                        _gestorPressupost.FilaDocument.Retencio = Decimal.Zero;
                    }

                    // For the three commercial discounts and the prompt-payment discount, a client
                    // value is copied only while modifClient is false, so otherwise the discounts
                    // already on the form stay; a null client value always resets box and row to
                    // zero, whatever modifClient is.
                    if (!(gestorClient.FilaClient.IsDescompteComercial1Null()))
                    {
                        if (!modifClient)
                        {
                            this.TxtDescompte1.Value = gestorClient.FilaClient.DescompteComercial1;
                            _gestorPressupost.FilaDocument.Descompte1 = gestorClient.FilaClient.DescompteComercial1;
                        }
                    }
                    else
                    {
                        this.TxtDescompte1.Value = 0;
                        _gestorPressupost.FilaDocument.Descompte1 = Decimal.Zero;
                    }

                    if (!(gestorClient.FilaClient.IsDescompteComercial2Null()))
                    {
                        if (!modifClient)
                        {
                            this.TxtDescompte2.Value = gestorClient.FilaClient.DescompteComercial2;
                            _gestorPressupost.FilaDocument.Descompte2 = gestorClient.FilaClient.DescompteComercial2;
                        }
                    }
                    else
                    {
                        this.TxtDescompte2.Value = 0;
                        _gestorPressupost.FilaDocument.Descompte2 = Decimal.Zero;
                    }

                    if (!(gestorClient.FilaClient.IsDescompteComercial3Null()))
                    {
                        if (!modifClient)
                        {
                            this.TxtDescompte3.Value = gestorClient.FilaClient.DescompteComercial3;
                            _gestorPressupost.FilaDocument.Descompte3 = gestorClient.FilaClient.DescompteComercial3;
                        }
                    }
                    else
                    {
                        this.TxtDescompte3.Value = 0;
                        _gestorPressupost.FilaDocument.Descompte3 = Decimal.Zero;
                    }

                    if (!(gestorClient.FilaClient.IsDescomptePPNull()))
                    {
                        if (!modifClient)
                        {
                            // DescomptePP is stored as DescompteA on the document and shown in
                            // TxtDescompteA.
                            this.TxtDescompteA.Value = gestorClient.FilaClient.DescomptePP;
                            _gestorPressupost.FilaDocument.DescompteA = gestorClient.FilaClient.DescomptePP;
                        }
                    }
                    else
                    {
                        this.TxtDescompteA.Value = 0;
                        _gestorPressupost.FilaDocument.DescompteA = Decimal.Zero;
                    }
                }
            }
        }
    }
}
