/*
 * Settles which supplier, series and colour group a material line should be priced with, then
 * prices the line from the width and height typed on the form. The supplier, series and colour
 * each come from the item when it already has one, and otherwise from the matching search picker.
 * When the item has its own supplier, the article's price tables are searched from the most exact
 * match to the broadest one, and the series and supplier that are found replace the first choices.
 * For articles that are not complex, the price agent is then called with those keys, the results
 * are copied onto the item, and the line import is recalculated. If either dimension fails to
 * parse, an error notification is shown for each bad value and the item is left untouched.
 */
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using TelleZo.Controls;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TelleZo
{
    public partial class Assistent : Window
    {
       /// <summary>
       /// Writes its results into item. IdTarifa is only read in the non-complex branch, where it
       /// is cast to int for the price request.
       /// </summary>
       private void FillPersianaPreu(MaterialItem item, bool IsArticleComplex, int? IdTarifa = null)
        {
            int? IdSerie;
            long? Id_ProveidorPreus = null;

            // The item's own supplier takes precedence, so the picker is only read for items that
            // have none.
            if (item.Id_Proveidor != null)
            {
                Id_ProveidorPreus = (long)item.Id_Proveidor;
            }
            else if (!Functions.IsEmptyOrNull(searchingControlProveidor.SelectedItem))
            {
                Id_ProveidorPreus = (long)searchingControlProveidor.SelectedItem;
            }

            // Series uses the same rule as the supplier: the item's value first, then the picker.
            IdSerie = null;
            if (item.Id_Serie != null)
            {
                IdSerie = item.Id_Serie;
            }
            else if (!Functions.IsEmptyOrNull(searchingControlSerie.SelectedItem))
            {
                IdSerie = (int)searchingControlSerie.SelectedItem;
            }
            int? Id_Color = null;
            if (item.Id_Color != null)
            {
                Id_Color = item.Id_Color;
            }
            else if (!Functions.IsEmptyOrNull(searchingControlColor.SelectedItem))
            {
                Id_Color = (int)searchingControlColor.SelectedItem;
            }
            decimal Alt, Ample;
            // Both width and height must parse before any change is made to the item.
            if (decimal.TryParse(TxtAmple.Value.ToString(), out Ample) && decimal.TryParse(TxtAlt.Value.ToString(), out Alt))
            {
                Alt = decimal.Parse(TxtAlt.Value.ToString());
                Ample = decimal.Parse(TxtAmple.Value.ToString());

                // Each handler is removed here and added back after pricing, so the item keeps a
                // single subscription to each rather than stacking duplicates.
                item.ValueChanged -= Line_ValueChanged;
                item.ForceChangePrice -= item_ForceChangePrice;

                // This stays null unless a colour relation matches. A null here clears the item's
                // colour further down.
                int? Id_GrupColors = null;
                // All table lookups need the item's own supplier. A supplier that comes only from
                // the picker still reaches the price request, but the series is cleared.
                if (item.Id_Proveidor != null)
                {
                    var dsProveidor = new DSEntitats();
                    dsProveidor = gestorProveidors.getProveidor(item.Id_Proveidor.Value);

                    using (var dsArticle = new Sys.CoreGestor.BLL.Articles.Article())
                    {
                        // The Taules and ArticlesTarifes rows queried below are read from
                        // dsArticle.DataSet after this call.
                        dsArticle.fillPreus(item.Id_Article);
                        // Articles with this calculation type are resolved against Taules rows.
                        // Every other type uses ArticlesTarifes rows.
                        if (item.TipoCalculo == Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.MetroCuadradoLuz)
                        {
                            if (item.Id_Color != null)
                            {
                                // Joins the supplier's colour relations to their colour groups,
                                // then to the tables sharing that group and supplier. It keeps
                                // live relations for the item's colour whose table carries exactly
                                // the item's own series.
                                var result = dsProveidor.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                    .Join(dsProveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), rgcp => rgcp.Id_ProveidorsGrupsColors, pgc => pgc.Id_ProveidorsGrupsColors, (rgcp, pgc) => new { rgcp, pgc })
                                    .Join(dsArticle.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>(), a => new { a.pgc.Id_GrupColors, a.pgc.Id_Proveidor }, t => new { t.Id_GrupColors, t.Id_Proveidor }, (a, t) => new { a, t })
                                    .Where(a => a.a.rgcp.RowState != System.Data.DataRowState.Deleted && a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor.Value && !a.t.IsId_SerieNull() && a.t.Id_Serie == item.Id_Serie && a.a.rgcp.Id_Color == item.Id_Color.Value)
                                    .Select(a => a.a.rgcp);
                                DSEntitats.RelacioGrupColorProveidorColorRow[] resultados = result.ToArray();

                                if (resultados != null && resultados.Length > 0)
                                {
                                    // When several relations match, the first one decides the
                                    // colour group.
                                    Id_GrupColors = resultados.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                                }
                            }


                            // The exact match uses the resolved IdSerie, which may come from the
                            // picker. Because rows without a series are excluded, a null IdSerie
                            // never matches here.
                            DSFamiliesArticles.TaulesRow[] tarifes = dsArticle.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>().Where(at => at.RowState != System.Data.DataRowState.Deleted && !at.IsId_SerieNull() && at.Id_Serie == IdSerie && at.Id_Proveidor == item.Id_Proveidor.Value).ToArray();
                            if (tarifes.Length == 0)
                            {
                                // Second try: any live table of the same supplier. The first row's
                                // series, or null, becomes the series used for pricing.
                                tarifes = dsArticle.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>().Where(at => at.RowState != System.Data.DataRowState.Deleted && at.Id_Proveidor == item.Id_Proveidor.Value).ToArray();
                                if (tarifes.Length != 0)
                                {
                                    if (tarifes.Length != 0 && !tarifes.First().IsId_SerieNull())
                                        IdSerie = tarifes.First().Id_Serie;
                                    else
                                        IdSerie = null;
                                }
                                else
                                {
                                    // Last resort ignores the supplier entirely. For example, if
                                    // item supplier 5 has no tables and the first live row is
                                    // supplier 7 with series 3, prices are asked from supplier 7
                                    // with series 3, while item.Id_Proveidor stays 5.
                                    tarifes = dsArticle.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>().Where(at => at.RowState != System.Data.DataRowState.Deleted).ToArray();
                                    if (tarifes.Length != 0 && !tarifes.First().IsId_SerieNull())
                                    {
                                        Id_ProveidorPreus = tarifes.First().Id_Proveidor;
                                        IdSerie = tarifes.First().Id_Serie;
                                    }
                                    else
                                        IdSerie = null;
                                }
                            }
                        }
                        else
                        {

                            // The colour-group lookup depends on whether the item has a series.
                            // With one, only tariff rows of that same series count; without one,
                            // only tariff rows that have no series count.
                            DSEntitats.RelacioGrupColorProveidorColorRow[] resultados = null;
                            if (item.Id_Serie != null)
                            {
                                if (item.Id_Color != null)
                                {
                                    resultados = dsProveidor.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                        .Join(dsProveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), rgcp => rgcp.Id_ProveidorsGrupsColors, pgc => pgc.Id_ProveidorsGrupsColors, (rgcp, pgc) => new { rgcp, pgc })
                                        .Join(dsArticle.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(), a => new { a.pgc.Id_GrupColors, a.pgc.Id_Proveidor }, at => new { at.Id_GrupColors, at.Id_Proveidor }, (a, at) => new { a, at })
                                        .Where(a => a.a.rgcp.RowState != System.Data.DataRowState.Deleted && a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor.Value && a.a.rgcp.Id_Color == item.Id_Color.Value && !a.at.IsId_SerieNull() && a.at.Id_Serie == item.Id_Serie)
                                        .Select(a => a.a.rgcp)
                                        .ToArray();
                                }
                            }
                            else
                            {
                                if (item.Id_Color != null)
                                {
                                    resultados = dsProveidor.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                       .Join(dsProveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), rgcp => rgcp.Id_ProveidorsGrupsColors, pgc => pgc.Id_ProveidorsGrupsColors, (rgcp, pgc) => new { rgcp, pgc })
                                       .Join(dsArticle.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(), a => new { a.pgc.Id_GrupColors, a.pgc.Id_Proveidor }, at => new { at.Id_GrupColors, at.Id_Proveidor }, (a, at) => new { a, at })
                                       .Where(a => a.a.rgcp.RowState != System.Data.DataRowState.Deleted && a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor.Value && a.a.rgcp.Id_Color == item.Id_Color.Value && a.at.IsId_SerieNull())
                                       .Select(a => a.a.rgcp)
                                       .ToArray();
                                }
                            }
                            if (resultados != null && resultados.Length > 0)
                            {
                                Id_GrupColors = resultados.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                            }
                            // This runs the same three-step cascade as the Taules branch, but
                            // against ArticlesTarifes: first the exact series and supplier, then
                            // any row of the supplier, then any row at all.
                            DSFamiliesArticles.ArticlesTarifesRow[] tarifes = dsArticle.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>().Where(at => at.RowState != System.Data.DataRowState.Deleted && !at.IsId_SerieNull() && at.Id_Serie == IdSerie && at.Id_Proveidor == item.Id_Proveidor.Value).ToArray();
                            if (tarifes.Length == 0)
                            {
                                tarifes = dsArticle.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>().Where(at => at.RowState != System.Data.DataRowState.Deleted && at.Id_Proveidor == item.Id_Proveidor.Value && at.Id_Proveidor == item.Id_Proveidor.Value).ToArray();
                                if (tarifes.Length != 0)
                                {
                                    if (!tarifes.First().IsId_SerieNull())
                                        IdSerie = tarifes.First().Id_Serie;
                                    else
                                        IdSerie = null;
                                }
                                else
                                {
                                    // When the first live row has no series, the supplier chosen
                                    // earlier is kept and only the series is cleared.
                                    tarifes = dsArticle.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>().Where(at => at.RowState != System.Data.DataRowState.Deleted).ToArray();
                                    if (tarifes.Length != 0)
                                    {
                                        if (!tarifes.First().IsId_SerieNull())
                                        {
                                            Id_ProveidorPreus = tarifes.First().Id_Proveidor;
                                            IdSerie = tarifes.First().Id_Serie;
                                        }
                                        else
                                            IdSerie = null;
                                    }
                                    else
                                    {
                                        // If the article has no live tariff rows at all, the price
                                        // request gets neither a supplier nor a series. The Taules
                                        // branch keeps the supplier in that case.
                                        Id_ProveidorPreus = null;
                                        IdSerie = null;
                                    }
                                    
                                }
                            }

                        }


                    }
                }
                else
                {
                    // Without an item supplier, any series taken from the picker is dropped.
                    IdSerie = null;
                }

                // The item stores the dimensions as doubles, while the price request below
                // receives the original decimals.
                item.Alt = (double)Alt;
                item.Ample = (double)Ample;
                item.Id_Serie = IdSerie;
                // The item keeps its colour only when it matched a colour group.
                if (Id_GrupColors == null)
                {
                    item.Id_Color = null;
                }
                // Complex articles get their dimensions, series and colour set here but are not
                // priced.
                if(!IsArticleComplex)
                {
                    // Uses Id_ProveidorPreus, so a supplier picked by the supplier picker or by
                    // the last-resort fallback decides whose prices are asked for.
                    PreuArticle resultat = _calculPreuAgent.getPreuArticle(item.Id_Article, (int)IdTarifa, Id_ProveidorPreus, _Id_Client, IdSerie, Id_GrupColors, Alt, Ample);
                    // Cost, sale, VAT percentage and base sale price all come from the same
                    // PreuArticle result.
                    item.PreuCost = resultat.PreuCost;
                    item.PreuVenda = resultat.PreuVenda;
                    item.Id_Client = _Id_Client;
                    item.Id_Tarifa = IdTarifa;
                    item.IvaPercent = resultat.PercentatgeIva;
                    item.PreuBaseVenda = resultat.PreuVendaBase;
                    // Any earlier line discount is reset to zero whenever the line is repriced.
                    item.DtoLinea = 0;

                    // The import is recalculated from the fresh prices and the zero discount
                    // before the change handlers are attached again.
                    CalculImportLineaMaterial(item);

                    item.ValueChanged += Line_ValueChanged;
                    item.ForceChangePrice += item_ForceChangePrice;
                }
            }
            else
            {
                // Each dimension is checked separately, so two dialogs can appear one after the
                // other when both values are bad.
                if (!decimal.TryParse(TxtAmple.Value.ToString(), out Ample))
                {
                    Notificacio ValidateForm = new Notificacio(Notificacio.TipusMissatge.Error, "El ancho de la ventana es incorrecto. Resuelva el problema para poder continuar.", "Error medida.", this);
                    ValidateForm.ShowDialog();
                    // Disposed only after the modal dialog has been closed by the user.
                    ValidateForm.Dispose();
                }
                if (!decimal.TryParse(TxtAlt.Value.ToString(), out Alt))
                {
                    Notificacio ValidateForm = new Notificacio(Notificacio.TipusMissatge.Error, "El alto de la ventana es incorrecto. Resuelva el problema para poder continuar.", "Error medida.", this);
                    ValidateForm.ShowDialog();
                    ValidateForm.Dispose();
                }
            }
        }
    }
}
