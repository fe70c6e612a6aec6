/*
 * Works out which series and provider color group a material line should be priced with, and then,
 * for a non-complex article, fetches that price and fills in the line's cost, sale, VAT and base
 * prices. FillMuntatgePreu first detaches the line's ValueChanged and ForceChangePrice handlers,
 * so its own property writes don't trigger them. It reattaches them only on the non-complex path,
 * after CalculImportLineaMaterial. To find the color group, it joins the provider's color-group
 * relations with the article's Taules rows for a multicolor calculation, or with its
 * ArticlesTarifes rows otherwise. When no table matches the current series, the first table of the
 * same provider supplies the series, or none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Entitats;
using System.Data;
using System.Windows.Threading;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Series;
using Telerik.Windows.Controls;

namespace TelleZo
{
    public partial class Assistent : System.Windows.Window
    {
        /// <summary>
        /// IdTarifa is read with .Value on the non-complex path, so a caller pricing a simple
        /// article must pass it; for a complex article only the series, series name and color are
        /// resolved.
        /// </summary>
        void FillMuntatgePreu(MaterialItem item
                              , bool IsArticleComplex, int? IdTarifa = null) {
            // Working copy of the series: it may be replaced by a fallback table's series and is
            // written back to the item after the lookups.
            int? IdSerie = null;
            if (item.Id_Serie.HasValue)
                IdSerie = item.Id_Serie;

            // Removing handlers that were never attached is harmless, so this is correct on the
            // first call and on repeated calls for the same item.
            item.ValueChanged -= Line_ValueChanged;
            item.ForceChangePrice -= item_ForceChangePrice;

            int? idColorProveidor = null;
            // Without both a provider and a color, no lookup runs: idColorProveidor stays null, so
            // the item's color is cleared below and its series is kept unchanged.
            if (item.Id_Proveidor != null && item.Id_Color != null) {
                //If the article is multicolor then, serie is in the color
                Sys.CoreGestor.DAL.Entitats.DSEntitats dsEProveidor = gestorProveidors.getProveidor(item.Id_Proveidor.Value);

                using (Article article = new Article()) {
                    // The queries below read the article's Taules and ArticlesTarifes from
                    // article.DataSet after this call, before the using block disposes the
                    // article.
                    article.fillPreus(item.Id_Article);

                    if (item.TipoCalculo == Article.TipoCalculo.multicolor) {
                        // Keeps only relations whose color group also has a table for the same
                        // provider in this article; the group of the first match becomes
                        // idColorProveidor.
                        var rgcs = from rgcp in dsEProveidor.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                   join pgc in dsEProveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>() on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                   join t in article.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>() on new { g = pgc.Id_GrupColors, p = pgc.Id_Proveidor } equals new { g = t.Id_GrupColors, p = t.Id_Proveidor }
                                   where rgcp.RowState != DataRowState.Deleted && rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor.Value
                                                                               && rgcp.Id_Color == item.Id_Color.Value
                                   select rgcp;

                        if (rgcs != null && rgcs.Count() > 0)
                            idColorProveidor = rgcs.First().ProveidorsGrupsColorsRow.Id_GrupColors;

                        //check if this color has a serie
                        var tcs = from at in article.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>()
                                  where at.RowState != DataRowState.Deleted && !at.IsId_SerieNull() && at.Id_Serie == IdSerie && at.Id_Proveidor == item.Id_Proveidor.Value
                                  select at;

                        //if there's no table, then, find a most generic table in the necessary families
                        if (tcs.Count() == 0) {
                            // Fallback to any non-deleted table of this provider, whatever its
                            // series; for example, with series 5 requested and tables for series 7
                            // and for no series, the first of these decides whether IdSerie
                            // becomes 7 or null.
                            tcs = from at in article.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>()
                                  where at.RowState != DataRowState.Deleted && at.Id_Proveidor == item.Id_Proveidor.Value
                                  select at;

                            if (tcs.Count() > 0 && !tcs.First().IsId_SerieNull())
                                IdSerie = tcs.First().Id_Serie;
                            else
                                IdSerie = null;
                        }
                    }
                    else {
                        // Unlike the multicolor branch, the join also filters on series: with a
                        // series, only tariffs of that series count; without one, only tariffs
                        // that have no series.
                        IEnumerable<DSEntitats.RelacioGrupColorProveidorColorRow> rgcs = null;
                        if (item.Id_Serie.HasValue)
                            rgcs = from rgcp in dsEProveidor.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                   join pgc in dsEProveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>() on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                   join at in article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>() on new { g = pgc.Id_GrupColors, p = pgc.Id_Proveidor } equals new { g = at.Id_GrupColors, p = at.Id_Proveidor }
                                   where rgcp.RowState != DataRowState.Deleted && rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor.Value
                                                                               && rgcp.Id_Color == item.Id_Color.Value
                                                                               && !at.IsId_SerieNull() && at.Id_Serie == item.Id_Serie
                                   select rgcp;
                        else
                            rgcs = from rgcp in dsEProveidor.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                   join pgc in dsEProveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>() on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                   join at in article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>() on new { g = pgc.Id_GrupColors, p = pgc.Id_Proveidor } equals new { g = at.Id_GrupColors, p = at.Id_Proveidor }
                                   where rgcp.RowState != DataRowState.Deleted && rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor.Value
                                                                               && rgcp.Id_Color == item.Id_Color.Value
                                                                               && at.IsId_SerieNull()
                                   select rgcp;

                        if (rgcs != null && rgcs.Count() > 0)
                            idColorProveidor = rgcs.First().ProveidorsGrupsColorsRow.Id_GrupColors;

                        //check if this color has a serie
                        var tcs = from at in article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()
                                  where at.RowState != DataRowState.Deleted && !at.IsId_SerieNull() && at.Id_Serie == IdSerie && at.Id_Proveidor == item.Id_Proveidor.Value
                                  select at;

                        //if there's no table, then, find a most generic table in the necessary families
                        if (tcs.Count() == 0) {
                            // Same fallback as in the multicolor branch, applied to
                            // ArticlesTarifes: the first table of this provider decides the
                            // series, or none.
                            tcs = from at in article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()
                                  where at.RowState != DataRowState.Deleted && at.Id_Proveidor == item.Id_Proveidor.Value
                                  select at;

                            if (tcs.Count() > 0 && !tcs.First().IsId_SerieNull())
                                IdSerie = tcs.First().Id_Serie;
                            else
                                IdSerie = null;
                        }
                    }
                }
            }

            // The resolved or fallback series replaces the item's original one, including null
            // when no table was found.
            item.Id_Serie = IdSerie;
            if (IdSerie != null) {
                // Only the series name is read from the loaded record; the Serie object is
                // disposed right after.
                using (Serie serie = new Serie()) {
                    serie.fillSerie(IdSerie.Value);
                    item.NomSerie = serie.FilaSerie.Nom;
                }
            }
            else {
                item.Id_Serie = null;
                item.NomSerie = null;
            }


            // A color that matched no provider color group is cleared, and the price lookup then
            // gets a null color group.
            if (idColorProveidor == null)
                item.Id_Color = null;

            if (!IsArticleComplex) {

                // Prices the article for the tariff, the provider, this window's client, the
                // resolved series and color group, and the item's Alt and Ample converted to
                // decimal.
                PreuArticle pa = _calculPreuAgent.getPreuArticle(item.Id_Article, IdTarifa.Value
                                                                , item.Id_Proveidor, _Id_Client, IdSerie
                                                                , idColorProveidor
                                                                , (decimal)item.Alt, (decimal)item.Ample);

                item.PreuCost = pa.PreuCost;
                item.PreuVenda = pa.PreuVenda;

                // The line records which client and tariff its prices came from.
                item.Id_Client = _Id_Client;
                item.Id_Tarifa = IdTarifa;

                item.IvaPercent = pa.PercentatgeIva;
                item.PreuBaseVenda = pa.PreuVendaBase;
                // The line discount is reset, so a recalculated line starts with no discount.
                item.DtoLinea = 0;

                 // Computes the line amount from the prices just set, so it must run after all of
                 // the assignments above.
                 CalculImportLineaMaterial(item);

                // Handlers come back only after every write, so later edits by the user trigger
                // them again.
                item.ValueChanged += Line_ValueChanged;
                item.ForceChangePrice += item_ForceChangePrice;
            }
        }
     }
}
