/*
 * Prices one material line of the assistant window from the window's width and height fields. It
 * picks a series and a color group for the line's supplier by joining the supplier's color
 * relations with the article's price tables. It writes the results back onto the item, then asks
 * the price agent for cost, sale price and VAT, and recalculates the line amount. The item's
 * change handlers are detached while this runs and reattached only when the line is priced here.
 */
#region

using System.Data;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TelleZo.Controls;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Series;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;


#endregion

namespace TelleZo;

public partial class Assistent : Window
{
    #region "CalculPreus"


    /// <summary>
    /// IsArticleComplex skips the price lookup and leaves the line without reattached handlers, and
    /// IdTarifa is read only when IsArticleComplex is false, so callers must pass it in that case.
    /// </summary>
    private void FillMosquiteraPreu(MaterialItem item, bool IsArticleComplex, int? IdTarifa = null)
    {
        // The series comes from the item first; the series search control is used only when the
        // item has none.
        int? IdSerie = null;

        if (item.Id_Serie != null)
        {
            IdSerie = item.Id_Serie;
        }
        else if (!Functions.IsEmptyOrNull(searchingControlSerie.SelectedItem))
        {
            IdSerie = (int?)searchingControlSerie.SelectedItem;
        }

        // Both dimensions must parse as decimals before anything on the item changes; otherwise
        // only the error notifications further down run.
        if (decimal.TryParse(TxtAmple.Value.ToString(), out var amplada) &&
            decimal.TryParse(TxtAlt.Value.ToString(), out var alçada))
        {
            var alt = decimal.Parse(TxtAlt.Value.ToString());
            var ample = decimal.Parse(TxtAmple.Value.ToString());

            // Detaching here means any ValueChanged or ForceChangePrice raised by the assignments
            // below does not reach these handlers.
            item.ValueChanged -= Line_ValueChanged;
            item.ForceChangePrice -= item_ForceChangePrice;

            // Stays null unless a color relation matches; a null result later clears
            // item.Id_Color.
            int? IdColor = null;
            // SELECCIÓ DEL COLOR SEGONS BASES DE DADES
            if (item.Id_Proveidor != null && item.Id_Color != null)
            {
                // Recuperem tots els grups de colors del proveïdor i els seus colors.
                var entitats = new DSEntitats();
                entitats = gestorProveidors.getProveidor((long)item.Id_Proveidor);
                using (var a = new Article())
                {
                    // Loads the article's price data, whose Taules and ArticlesTarifes tables the
                    // queries below read.
                    a.fillPreus(item.Id_Article);
                    // Mosquitera articles take their color groups and series from Taules; every
                    // other calculation type uses ArticlesTarifes.
                    if (item.TipoCalculo == Article.TipoCalculo.Mosquitera)
                    {
                        // The join keys are anonymous objects, so pairs match only when both
                        // Id_GrupColors and Id_Proveidor are equal. This keeps only color groups
                        // of this supplier that also appear in one of the article's tables and
                        // contain the item's color.
                        var rgcp_ProveidorColorMosquitera = (from rgcp in entitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                            join pgc in entitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>() on rgcp.Id_ProveidorsGrupsColors equals pgc
                                .Id_ProveidorsGrupsColors
                            select new
                            {
                                rgcp,
                                pgc
                            }).Join(
                            from t in a.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>()
                            select new
                            {
                                t
                            }, gr => new
                            {
                                gr.pgc.Id_GrupColors,
                                gr.pgc.Id_Proveidor
                            }, t => new
                            {
                                t.t.Id_GrupColors,
                                t.t.Id_Proveidor
                            }, (gr, t) => new
                            {
                                gr,
                                t
                            }).Where(a => a.gr.rgcp.RowState != DataRowState.Deleted &&
                                          a.gr.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor.Value &&
                                          a.gr.rgcp.Id_Color == item.Id_Color.Value).Select(a => a.gr.rgcp)
                            .ToArray();
                        if (rgcp_ProveidorColorMosquitera != null && rgcp_ProveidorColorMosquitera.Any())
                        {
                            // When several relations match, the first one in row order decides the
                            // color group.
                            IdColor = rgcp_ProveidorColorMosquitera.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                        }

                        // Looks for a table of this supplier for the chosen series; deleted rows
                        // and rows with no series are skipped.
                        var espTaulaMosquitera = (from at in a.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>()
                            where at.RowState != DataRowState.Deleted && !at.IsId_SerieNull() &&
                                  at.Id_Serie == IdSerie && at.Id_Proveidor == item.Id_Proveidor
                            select at).ToArray();
                        // Fallback: if the chosen series has no table, the series of the
                        // supplier's first table replaces it. Example: series 5 selected, supplier
                        // 3 has no table for 5, and its first table has series 8, so IdSerie
                        // becomes 8.
                        if (espTaulaMosquitera.Length == 0)
                        {
                            espTaulaMosquitera = (from at in a.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>()
                                where at.RowState != DataRowState.Deleted && at.Id_Proveidor == item.Id_Proveidor
                                select at).ToArray();
                            if (espTaulaMosquitera.Length > 0 && !espTaulaMosquitera.First().IsId_SerieNull())
                            {
                                IdSerie = espTaulaMosquitera.First().Id_Serie;
                            }
                            else
                            {
                                // No table for the supplier, or a first table without series,
                                // leaves the line with no series.
                                IdSerie = null;
                            }
                        }
                    }
                    else
                    {
                        // For non-mosquitera articles, which tariff rows count as a color match
                        // depends on whether the item already carries a series.
                        DSEntitats.RelacioGrupColorProveidorColorRow[] rgcp_ProveidorColor_Selected = null;
                        // Per els mètres quadrats utilitzem el gruporpreus
                        if (item.Id_Serie != null)
                        {
                            // Same color-group join as above but over ArticlesTarifes, and
                            // restricted to tariff rows for the item's own series.
                            rgcp_ProveidorColor_Selected =
                                (from rgcp in entitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                    join pgc in entitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>() on rgcp.Id_ProveidorsGrupsColors equals pgc
                                        .Id_ProveidorsGrupsColors
                                    select new
                                    {
                                        rgcp,
                                        pgc
                                    }).Join(
                                    from at in a.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()
                                    select new
                                    {
                                        at
                                    }, gr => new
                                    {
                                        gr.pgc.Id_GrupColors,
                                        gr.pgc.Id_Proveidor
                                    }, t => new
                                    {
                                        t.at.Id_GrupColors,
                                        t.at.Id_Proveidor
                                    }, (gr, t) => new
                                    {
                                        gr,
                                        t
                                    }).Where(a => a.gr.rgcp.RowState != DataRowState.Deleted &&
                                                  a.gr.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor.Value &&
                                                  a.gr.rgcp.Id_Color == item.Id_Color.Value && !a.t.at.IsId_SerieNull() &&
                                                  a.t.at.Id_Serie == item.Id_Serie).Select(a => a.gr.rgcp)
                                    .ToArray();
                            if (rgcp_ProveidorColor_Selected != null && rgcp_ProveidorColor_Selected.Any())
                            {
                                IdColor = rgcp_ProveidorColor_Selected.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                            }

                            // Uses IdSerie, which here equals item.Id_Serie because that was
                            // checked non-null above.
                            var espTaula = (from at in a.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()
                                where at.RowState != DataRowState.Deleted && !at.IsId_SerieNull() &&
                                      at.Id_Serie == IdSerie && at.Id_Proveidor == item.Id_Proveidor
                                select at).ToArray();
                            // Same fallback as for Taules: with no tariff for the series, take the
                            // series of the supplier's first tariff row, or none.
                            if (espTaula.Length == 0)
                            {
                                espTaula = (from at in a.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()
                                    where at.RowState != DataRowState.Deleted && at.Id_Proveidor == item.Id_Proveidor
                                    select at).ToArray();
                                if (espTaula.Length > 0 && !espTaula.First().IsId_SerieNull())
                                {
                                    IdSerie = espTaula.First().Id_Serie;
                                }
                                else
                                {
                                    IdSerie = null;
                                }
                            }
                        }
                        else
                        {
                            //L'article, no te una fórmula i un gruporpreus (Serie) per el que hem de calcular el preu amb la fòrmula.
                            rgcp_ProveidorColor_Selected =
                                (from rgcp in entitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                    join pgc in entitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>() on rgcp.Id_ProveidorsGrupsColors equals pgc
                                        .Id_ProveidorsGrupsColors
                                    select new
                                    {
                                        rgcp,
                                        pgc
                                    }).Join(
                                    from at in a.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()
                                    select new
                                    {
                                        at
                                    }, gr => new
                                    {
                                        gr.pgc.Id_GrupColors,
                                        gr.pgc.Id_Proveidor
                                    }, t => new
                                    {
                                        t.at.Id_GrupColors,
                                        t.at.Id_Proveidor
                                    }, (gr, t) => new
                                    {
                                        gr,
                                        t
                                    }).Where(a => a.gr.rgcp.RowState != DataRowState.Deleted &&
                                                  a.gr.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor.Value &&
                                                  a.gr.rgcp.Id_Color == item.Id_Color.Value && a.t.at.IsId_SerieNull())
                                    .Select(a => a.gr.rgcp)
                                    .ToArray();
                            if (rgcp_ProveidorColor_Selected != null && rgcp_ProveidorColor_Selected.Any())
                            {
                                IdColor = rgcp_ProveidorColor_Selected.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                            }

                            // IdSerie may still hold the search control's selection here, so the
                            // series lookup can succeed even though the item had no series.
                            var espTaula = (from at in a.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()
                                where at.RowState != DataRowState.Deleted && !at.IsId_SerieNull() &&
                                      at.Id_Serie == IdSerie && at.Id_Proveidor == item.Id_Proveidor
                                select at).ToArray();
                            // Same fallback as the other branches: first tariff row of the
                            // supplier sets or clears the series.
                            if (espTaula.Length == 0)
                            {
                                espTaula = (from at in a.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()
                                    where at.RowState != DataRowState.Deleted && at.Id_Proveidor == item.Id_Proveidor
                                    select at).ToArray();
                                if (espTaula.Length > 0 && !espTaula.First().IsId_SerieNull())
                                {
                                    IdSerie = espTaula.First().Id_Serie;
                                }
                                else
                                {
                                    IdSerie = null;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Without both a supplier and a color there is nothing to match, so the series is
                // cleared, which also discards a series taken from the item or the search control.
                IdSerie = null;
            }

            // Dimensions are stored as double on the item while the decimals are passed to the
            // price agent.
            item.Alt = (double)alt;
            item.Ample = (double)ample;
            // Written even when null, so a series the lookups rejected is removed from the item.
            item.Id_Serie = IdSerie;
            if (IdSerie != null)
            {
                // The series name shown on the line is read from the series record for the final
                // IdSerie.
                using (var gr = new Serie())
                {
                    gr.fillSerie(IdSerie.Value);
                    item.NomSerie = gr.FilaSerie.Nom;
                }
            }

            // A color with no matching color group is cleared, so the line is not priced against a
            // color the tables do not cover.
            if (!IdColor.HasValue)
                item.Id_Color = null;

            // Complex articles stop here with dimensions, series and color set but no prices and
            // no reattached handlers.
            if (!IsArticleComplex)
            {
                // Reading .Value throws InvalidOperationException if no tariff was passed.
                var IdTar = IdTarifa.Value;
                // The agent receives the resolved series and the color group id, not the item's
                // own color id, together with the dimensions.
                var preuArticle = _calculPreuAgent.getPreuArticle(item.Id_Article, IdTar,
                    item.Id_Proveidor, _Id_Client, IdSerie, IdColor, alt, ample);
                item.PreuCost = preuArticle.PreuCost;
                item.Id_Client = _Id_Client;
                item.Id_Tarifa = IdTarifa;
                item.IvaPercent = preuArticle.PercentatgeIva;
                item.PreuVenda = preuArticle.PreuVenda;
                item.PreuBaseVenda = preuArticle.PreuVendaBase;
                // Any line discount is reset to zero whenever the line is repriced here.
                item.DtoLinea = 0;

                // Runs before the handlers are reattached, so the amount update happens without
                // them.
                CalculImportLineaMaterial(item);
                item.ValueChanged += Line_ValueChanged;
                item.ForceChangePrice += item_ForceChangePrice;
            }
        }
        else
        {
            // Each dimension is checked on its own, so with both invalid the user sees two modal
            // errors, width first.
            if (!decimal.TryParse(TxtAmple.Value.ToString(), out amplada))
            {
                Notificacio a =
                    new(Notificacio.TipusMissatge.Error, "El ancho de la ventana es incorrecto. " +
                                                         "Resuelva el problema para poder continuar.",
                        "Error medida.", this, "");
                a.ShowDialog();
                // The notification is disposed right after its modal dialog closes.
                a.Dispose();
            }

            if (!decimal.TryParse(TxtAlt.Value.ToString(), out alçada))
            {
                Notificacio a = new(Notificacio.TipusMissatge.Error, "El alto de la ventana es incorrecto. " +
                                                                     "Resuelva el problema para poder continuar.",
                    "Error medida.", this, "");
                a.ShowDialog();
                a.Dispose();
            }
        }
    }

    #endregion
}
