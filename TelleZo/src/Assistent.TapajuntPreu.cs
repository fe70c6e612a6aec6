/*
 * Prices a material line from the window's width and height fields. Supplier, series and colour
 * come from the item, or from the search controls where the item has none. When both sizes parse,
 * they are written to the item. Then, for items that are not complex, a colour group is looked up,
 * and supplier and series are narrowed against the article's price data. The cross-reference
 * calculation type reads the Taules rows and every other type reads the ArticlesTarifes rows. The
 * result goes to the price agent, and its prices are copied back onto the item while the item's
 * change handlers are detached.
 */
using System.Linq;
using System.Windows;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using System.Data;
using TelleZo.Controls;

namespace TelleZo
{
    public partial class Assistent : Window
    {
        #region "Preu"
        /// <summary>
        /// Complex items only get their dimensions and quantity set. For other items, proveidorId
        /// has to resolve and IdTarifa must have a value, because both are read through .Value on
        /// that path.
        /// </summary>
        private void FillTapajuntPreu(MaterialItem item, bool IsArticleComplex, int? IdTarifa = null)
        {
            // These only receive the TryParse results; the sizes used for pricing are parsed again
            // from the same text inside the success branch.
            decimal widhValue;
            decimal heightValue;
            int? serieId;
            int? colorId;

            // The item's own supplier wins over the search control. For example, an item with
            // Id_Proveidor 5 uses 5 whatever the control shows. If neither has a value,
            // proveidorId stays null.
            long? proveidorId = null;
            if (item.Id_Proveidor.HasValue)
                proveidorId = item.Id_Proveidor.Value;
            else
                if (!Functions.IsEmptyOrNull(searchingControlProveidor.SelectedItem))
                    proveidorId = (long)searchingControlProveidor.SelectedItem;
            // Same precedence as the supplier. Note that the cross-reference colour-group match
            // below compares table series with item.Id_Serie directly, while the table searches
            // use this resolved serieId.
            serieId = null;
            if (item.Id_Serie.HasValue)
                serieId = item.Id_Serie.Value;
            else
                if (!Functions.IsEmptyOrNull(searchingControlSerie.SelectedItem))
                {
                    serieId = (int)searchingControlSerie.SelectedItem;
                }
            // Same precedence again. colorId can stay null, and then only relation rows whose
            // Id_Color compares equal to null can match.
            colorId = null;
            if (item.Id_Color.HasValue)
                colorId = item.Id_Color.Value;
            else
                if (!Functions.IsEmptyOrNull(searchingControlColor.SelectedItem))
                {
                    colorId = (int)searchingControlColor.SelectedItem;
                }

            // Both sizes must parse to go on. Otherwise the else branch reports each failing field
            // on its own and leaves the item untouched.
            if (decimal.TryParse(TxtAmple.Value.ToString(), out widhValue) && decimal.TryParse(TxtAlt.Value.ToString(), out heightValue))
            {
                // Reparsed from the text that TryParse just accepted, so this cannot fail here.
                decimal altValue = decimal.Parse(TxtAlt.Value.ToString());
                decimal ampleValue = decimal.Parse(TxtAmple.Value.ToString());
                // The quantity is always reset to 1 here, whatever it was before.
                decimal quantitatValue = 1;
                // Dimensions are stored as double on the item, before the price lookup and for
                // complex items too.
                item.Alt = (double)altValue;
                item.Ample = (double)ampleValue;
                item.Quantitat = (double)quantitatValue;
                if (proveidorId.HasValue)
                {
                    // The returned data set is not used afterwards. The supplier data used for
                    // pricing is loaded again below from proveidorId.
                    Sys.CoreGestor.DAL.Entitats.DSEntitats dSEntitats2 = gestorProveidors.getProveidor(proveidorId.Value);
                }
                // Complex items stop after the dimensions above. Their price fields, tariff and
                // colour are left as they were.
                if (!IsArticleComplex) //art manufacturat dins kit
                {
                    // Stays null unless a colour relation matches. A null value later clears the
                    // item's colour and goes to the price agent as no colour group.
                    int? idgrupcolor = null;
                    var prov = new Sys.CoreGestor.DAL.Entitats.DSEntitats();
                    // The supplier is proveidorId: the item's own, else the one chosen in the
                    // search control.
                    prov = gestorProveidors.getProveidor(proveidorId.Value);
                    int taxId;
                    // The article is disposed at the end of this block, so all reads of its
                    // DataSet happen inside it. Only the resolved ids and idgrupcolor are carried
                    // out.
                    using (var article = new Sys.CoreGestor.BLL.Articles.Article())
                    {
                        // Loads the article's price data, which holds the Taules and
                        // ArticlesTarifes rows that every query below reads.
                        article.fillPreus(item.Id_Article);
                        if (item.TipoCalculo == Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.ConReferenciaCruzada)
                        {
                            // This joins the supplier's colour relations to the supplier's colour
                            // groups, then to the price tables that have the same group and
                            // supplier. The result is the relations matching the resolved supplier,
                            // series and colour. Deleted relation rows are excluded. The colour is
                            // colorId, the item's own or the one selected in the search control.
                            var rgpr = prov.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                .Join(
                                    prov.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(),
                                    rgcp => rgcp.Id_ProveidorsGrupsColors
                                    ,
                                    pgc => pgc.Id_ProveidorsGrupsColors,
                                    (rgcp, pgc) => new { rgcp, pgc })
                                .Join(
                                    article.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>(),
                                    a => new { a.pgc.Id_GrupColors, a.pgc.Id_Proveidor },
                                    t => new { t.Id_GrupColors, t.Id_Proveidor },
                                    (a, t) => new { a, t })
                                .Where(
                                    a => a.a.rgcp.RowState != DataRowState.Deleted &&
                                    a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == proveidorId.Value &&
                                    !a.t.IsId_SerieNull() && a.t.Id_Serie == item.Id_Serie && a.a.rgcp.Id_Color == colorId)
                                .Select(a => a.a.rgcp).ToArray();

                            // When several relations match, the first in row order decides the
                            // colour group.
                            if (rgpr != null && rgpr.Length > 0)
                                idgrupcolor = rgpr.First().ProveidorsGrupsColorsRow.Id_GrupColors;

                            // First attempt: a price table matching both the resolved series and
                            // the resolved supplier.
                            var taulesProv = article.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>()
                                .Where(at =>
                                    at.RowState != DataRowState.Deleted &&
                                    !at.IsId_SerieNull() &&
                                    at.Id_Serie == serieId &&
                                    at.Id_Proveidor == proveidorId).ToArray();

                            // Second attempt: any table from the resolved supplier, taking its
                            // series if it has one. Last attempt: any non-deleted table at all,
                            // which can replace both the supplier and the series.
                            if (taulesProv.Length == 0)
                            {
                                // Reached only when no table matched both series and supplier. If
                                // one did, serieId and proveidorId are kept unchanged.
                                taulesProv =
                                    article.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>()
                                    .Where(at =>
                                        at.RowState != DataRowState.Deleted &&
                                        at.Id_Proveidor == proveidorId).ToArray();

                                if (taulesProv.Length > 0)
                                {
                                    // Takes the series of the supplier's first table. For example,
                                    // series 7 sets serieId to 7, while a table with no series
                                    // sets serieId to null and keeps the supplier.
                                    if (taulesProv.Length > 0 && !taulesProv.First().IsId_SerieNull())
                                        serieId = taulesProv.First().Id_Serie;
                                    else
                                        serieId = null;
                                }
                                else
                                {
                                    taulesProv =
                                        article.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>()
                                        .Where(at =>
                                            at.RowState != DataRowState.Deleted).ToArray();

                                    // The supplier is only replaced when the first table has a
                                    // series. For example, a first table of supplier 9 and series
                                    // 4 sets both, while a first table without series keeps
                                    // proveidorId and sets serieId to null.
                                    if (taulesProv.Length > 0 && !taulesProv.First().IsId_SerieNull())
                                    {
                                        proveidorId = taulesProv.First().Id_Proveidor;

                                        serieId = taulesProv.First().Id_Serie;
                                    }
                                    else
                                        serieId = null;
                                }
                            }
                        }
                        else
                        {
                            // The non-cross-reference branch matches colour relations against
                            // ArticlesTarifes rows. Whether the item itself has a series decides
                            // between rows with that series and rows with no series.
                            DSEntitats.RelacioGrupColorProveidorColorRow[] rgpr = null;
                            if (item.Id_Serie.HasValue)
                            {
                                // With an item series, only tariff rows carrying that exact
                                // series, the resolved supplier and the resolved colour give a
                                // group.
                                rgpr = prov.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                     .Join(
                                         prov.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(),
                                         rgcp => rgcp.Id_ProveidorsGrupsColors
                                         ,
                                         pgc => pgc.Id_ProveidorsGrupsColors,
                                         (rgcp, pgc) => new { rgcp, pgc })
                                     .Join(
                                         article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(),
                                         a => new { a.pgc.Id_GrupColors, a.pgc.Id_Proveidor },
                                         at => new { at.Id_GrupColors, at.Id_Proveidor },
                                         (a, at) => new { a, at })
                                     .Where(
                                         a => a.a.rgcp.RowState != DataRowState.Deleted &&
                                         a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == proveidorId.Value &&
                                         a.a.rgcp.Id_Color == colorId && !a.at.IsId_SerieNull() && a.at.Id_Serie == item.Id_Serie.Value)
                                     .Select(a => a.a.rgcp).ToArray();
                            }
                            else
                            {
                                // Without an item series, only tariff rows with a null series
                                // qualify. So a colour group can be found even when no series is
                                // involved.
                                rgpr = prov.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                     .Join(
                                         prov.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(),
                                         rgcp => rgcp.Id_ProveidorsGrupsColors
                                         ,
                                         pgc => pgc.Id_ProveidorsGrupsColors,
                                         (rgcp, pgc) => new { rgcp, pgc })
                                     .Join(
                                         article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(),
                                         a => new { a.pgc.Id_GrupColors, a.pgc.Id_Proveidor },
                                         at => new { at.Id_GrupColors, at.Id_Proveidor },
                                         (a, at) => new { a, at })
                                     .Where(
                                         a => a.a.rgcp.RowState != DataRowState.Deleted &&
                                         a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == proveidorId.Value &&
                                         a.a.rgcp.Id_Color == colorId && a.at.IsId_SerieNull())
                                     .Select(a => a.a.rgcp).ToArray();
                            }

                            // As in the other branch, the first matching relation in row order
                            // supplies the group.
                            if (rgpr != null && rgpr.Length > 0)
                                idgrupcolor = rgpr.First().ProveidorsGrupsColorsRow.Id_GrupColors;


                            // The same three-step fallback as the cross-reference branch, run over
                            // ArticlesTarifes: series and supplier, then supplier only, then any
                            // non-deleted row.
                            var taulesProv = article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()
                                 .Where(at =>
                                     at.RowState != DataRowState.Deleted && !at.IsId_SerieNull() &&
                                     at.Id_Serie == serieId &&
                                     (at.Id_Proveidor == proveidorId)).ToArray();

                            if (taulesProv.Length == 0)
                            {
                                taulesProv =
                                    article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()
                                    .Where(at =>
                                        at.RowState != DataRowState.Deleted &&
                                        at.Id_Proveidor == proveidorId && at.Id_Proveidor == proveidorId).ToArray();

                                if (taulesProv.Length > 0)
                                {
                                    if (taulesProv.Length > 0 && !taulesProv.First().IsId_SerieNull())
                                        serieId = taulesProv.First().Id_Serie;
                                    else
                                        serieId = null;
                                }
                                else
                                {
                                    taulesProv =
                                        article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()
                                        .Where(at =>
                                            at.RowState != DataRowState.Deleted).ToArray();

                                    // This branch checks for rows before reading First(). When
                                    // there are none, it clears both supplier and series, so the
                                    // price agent gets nulls for both.
                                    if (taulesProv.Length > 0)
                                    {
                                        if (!taulesProv.First().IsId_SerieNull())
                                        {
                                            proveidorId = taulesProv.First().Id_Proveidor;
                                            serieId = taulesProv.First().Id_Serie;
                                        }
                                        else
                                            serieId = null;
                                    }
                                    else
                                    {
                                        proveidorId = null;
                                        serieId = null;
                                    }
                                }
                            }

                        }
                    }
                    // The tariff passed in, not one found above, is used for the lookup and stored
                    // on the item.
                    taxId = IdTarifa.Value;
                    // The handlers are detached so the property writes below do not fire
                    // Line_ValueChanged or item_ForceChangePrice one by one. They are attached
                    // again only after the line amount is computed.
                    item.ValueChanged -= Line_ValueChanged;
                    item.ForceChangePrice -= item_ForceChangePrice;
                    // Gets the possibly replaced supplier and series, the colour group and the
                    // decimal sizes from the fields. The result supplies cost, sale, base sale and
                    // VAT percent.
                    var resultPreu = _calculPreuAgent.getPreuArticle(item.Id_Article, taxId, proveidorId, _Id_Client,
                        serieId, idgrupcolor, altValue, ampleValue);
                    item.PreuCost = resultPreu.PreuCost;
                    item.PreuVenda = resultPreu.PreuVenda;
                    item.Id_Client = _Id_Client;
                    // The colour is cleared when no colour group was found. For example, colour 3
                    // with no relation for the resolved supplier leaves the item with Id_Color
                    // null. A found group keeps the existing colour.
                    if (!idgrupcolor.HasValue)
                        item.Id_Color = null;
                    item.Id_Tarifa = IdTarifa;
                    item.IvaPercent = resultPreu.PercentatgeIva;
                    item.PreuBaseVenda = resultPreu.PreuVendaBase;
                    // The line discount is reset to zero, so the amount below is computed from the
                    // fresh prices without an old discount.
                    item.DtoLinea = 0;
                    // Runs after every price field and the zero discount are set, and while the
                    // change handlers are still detached.
                    CalculImportLineaMaterial(item);
                    item.ValueChanged += Line_ValueChanged;
                    item.ForceChangePrice += item_ForceChangePrice;

                }

            }
            else
            {
                // Each field is tested again on its own. When both are invalid, two modal error
                // dialogs appear one after the other, and each is disposed once closed.
                if (!decimal.TryParse(TxtAmple.Value.ToString(), out widhValue))
                {
                    Notificacio notificacio = new Notificacio(Notificacio.TipusMissatge.Error, "El ancho de la ventana es incorrecto. Resuelva el problema para poder continuar.", "Error medida.", this, "");
                    notificacio.ShowDialog();
                    notificacio.Dispose();
                }
                if (!decimal.TryParse(TxtAlt.Value.ToString(), out heightValue))
                {
                    Notificacio notificacio = new Notificacio(Notificacio.TipusMissatge.Error, "El alto de la ventana es incorrecto. Resuelva el problema para poder continuar.", "Error medida.", this, "");
                    notificacio.ShowDialog();
                    notificacio.Dispose();
                }
            }


        }
        #endregion
    }
}
