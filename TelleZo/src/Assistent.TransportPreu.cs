/*
 * Works out which series and supplier colour group apply to one material line of the Assistent
 * window, then prices the line. FillTransportPreu takes a series from the line or from the series
 * search control and checks it against the article's tariff rows for the line's supplier. It maps
 * the line's colour to the supplier's colour group through the supplier's relation tables, and
 * writes back the series, its name and possibly a cleared colour. For articles not flagged
 * complex, it then asks _calculPreuAgent for prices, recalculates the line amount and reattaches
 * the line's change handlers.
 */
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Telerik.Windows.Controls;

using System.Windows.Interop;

using Sys.CoreGestor.DAL;
using Telerik.Windows.Data;

using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;

using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.BLL.Colors;


namespace TelleZo
{
    /// <summary>
    /// Lógica de interacción para Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {

        /// <summary>
        /// IdTarifa must have a value whenever IsArticleComplex is false, because the pricing call
        /// reads IdTarifa.Value. IsArticleComplex only decides whether pricing runs. Whether Taules
        /// or ArticlesTarifes rows are searched below follows item.TipoCalculo instead.
        /// </summary>
        private void FillTransportPreu(MaterialItem item, bool IsArticleComplex, int? IdTarifa = null)
        {
            // The line's own series wins. The series search control is only a fallback, and its
            // selected item is cast straight to int.
            int? IdSerie = null;
            if (item.Id_Serie != null)
            {
                IdSerie = item.Id_Serie;
            }
            else if (!Functions.IsEmptyOrNull(searchingControlSerie.SelectedItem))
            {
                IdSerie = (int)searchingControlSerie.SelectedItem;
            }

            // Both handlers are removed first so the assignments below cannot reach
            // Line_ValueChanged or item_ForceChangePrice, and so reattaching at the end does not
            // subscribe them twice. For complex articles this method does not reattach them.
            item.ValueChanged -= new MaterialItem.ValueChangedEventHandle(Line_ValueChanged);
            item.ForceChangePrice -= new MaterialItem.ForceChangePriceEventHandle(item_ForceChangePrice);

            int? IdColorNdr = null;
            // Without both a supplier and a colour, no tariff lookup is made and the series is
            // cleared. Since no colour group is found either, the colour is cleared further down.
            if (item.Id_Proveidor != null && item.Id_Color != null)
            {
                DSEntitats dsEntitats = new DSEntitats();
                dsEntitats = gestorProveidors.getProveidor(item.Id_Proveidor.Value);

                using (Article article = new Article())
                {
                    // Loads the article's Taules and ArticlesTarifes rows, which both branches
                    // below search.
                    article.fillPreus(item.Id_Article);
                    if (item.TipoCalculo == Article.TipoCalculo.Complex)
                    {
                        DSEntitats.RelacioGrupColorProveidorColorRow[] dtRelacioGrupoColorProveidor;
                        // Keeps the supplier's non-deleted relations for the line's colour whose
                        // colour group also has a Taules row for the same supplier.
                        dtRelacioGrupoColorProveidor = (from rgcp in dsEntitats.RelacioGrupColorProveidorColor
                                                        join pgc in dsEntitats.ProveidorsGrupsColors on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors into joinGrupoColorProveidor
                                                        from pgc in joinGrupoColorProveidor
                                                        join t in article.DataSet.Taules on new { pgc.Id_GrupColors, pgc.Id_Proveidor } equals new { t.Id_GrupColors, t.Id_Proveidor } into joinTablaGrupoColor
                                                        from t in joinTablaGrupoColor
                                                        where
                                                            rgcp.RowState != DataRowState.Deleted &&
                                                            rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor.Value &&
                                                            rgcp.Id_Color == item.Id_Color.Value
                                                        select rgcp).ToArray();
                        if (dtRelacioGrupoColorProveidor != null && dtRelacioGrupoColorProveidor.Length > 0)
                        {
                            // Only the first match is used, so when one colour belongs to several
                            // groups the table order decides. The group id, not the colour id, is
                            // what pricing receives later.
                            IdColorNdr = dtRelacioGrupoColorProveidor.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                        }

                        DSFamiliesArticles.TaulesRow[] dtTarifesArticleComplex;
                        // Looks for a Taules row with exactly the chosen series for this supplier.
                        // If none exists, any row of the supplier is taken and its series adopted.
                        // With series 5 chosen and only rows for series 7, IdSerie becomes 7; if
                        // that first row has no series, IdSerie becomes null.
                        dtTarifesArticleComplex = (from at in article.DataSet.Taules
                                                   where
                                                       at.RowState != DataRowState.Deleted &&
                                                       !at.IsId_SerieNull() &&
                                                       at.Id_Serie == IdSerie && at.Id_Proveidor == item.Id_Proveidor
                                                   select at).ToArray();
                        if (dtTarifesArticleComplex.Length == 0)
                        {
                            dtTarifesArticleComplex = (from at in article.DataSet.Taules
                                                       where
                                                            at.RowState != DataRowState.Deleted &&
                                                            at.Id_Proveidor == item.Id_Proveidor
                                                       select at).ToArray();
                            if (dtTarifesArticleComplex.Length > 0 && !dtTarifesArticleComplex.First().IsId_SerieNull())
                            {
                                IdSerie = dtTarifesArticleComplex.First().Id_Serie;
                            }
                            else
                            {
                                IdSerie = null;
                            }
                        }
                    }
                    else
                    {
                        // Same colour-group search, run against ArticlesTarifes. The filter uses
                        // the line's own Id_Serie: with one set, only tariffs of that series
                        // count. Without one, only tariffs with no series count, even if a series
                        // came from the search control.
                        DSEntitats.RelacioGrupColorProveidorColorRow[] dtRelacioGrupoColorProveidor = null;
                        if (item.Id_Serie != null)
                        {
                            dtRelacioGrupoColorProveidor = (from rgcp in dsEntitats.RelacioGrupColorProveidorColor
                                                            join pgc in dsEntitats.ProveidorsGrupsColors on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors into joinGrupoColorProveidor
                                                            from pgc in joinGrupoColorProveidor
                                                            join at in article.DataSet.ArticlesTarifes on new { pgc.Id_GrupColors, pgc.Id_Proveidor } equals new { at.Id_GrupColors, at.Id_Proveidor } into joinTablaGrupoColor
                                                            from at in joinTablaGrupoColor
                                                            where
                                                                rgcp.RowState != DataRowState.Deleted &&
                                                                rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor.Value &&
                                                                rgcp.Id_Color == item.Id_Color.Value && !at.IsId_SerieNull() &&
                                                                at.Id_Serie == item.Id_Serie
                                                            select rgcp).ToArray();
                        }
                        else
                        {
                            dtRelacioGrupoColorProveidor = (from rgcp in dsEntitats.RelacioGrupColorProveidorColor
                                                            join pgc in dsEntitats.ProveidorsGrupsColors on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors into joinGrupoColorProveidor
                                                            from pgc in joinGrupoColorProveidor
                                                            join at in article.DataSet.ArticlesTarifes on new { pgc.Id_GrupColors, pgc.Id_Proveidor } equals new { at.Id_GrupColors, at.Id_Proveidor } into joinTablaGrupoColor
                                                            from at in joinTablaGrupoColor
                                                            where
                                                                rgcp.RowState != DataRowState.Deleted &&
                                                                rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor.Value &&
                                                                rgcp.Id_Color == item.Id_Color.Value && at.IsId_SerieNull()
                                                            select rgcp).ToArray();
                        }

                        if (dtRelacioGrupoColorProveidor != null && dtRelacioGrupoColorProveidor.Length > 0)
                        {
                            IdColorNdr = dtRelacioGrupoColorProveidor.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                        }

                        DSFamiliesArticles.ArticlesTarifesRow[] dtTarifesArticle;
                        // Same exact-then-fallback series resolution as for complex articles, here
                        // over ArticlesTarifes.
                        dtTarifesArticle = (from at in article.DataSet.ArticlesTarifes
                                            where
                                                at.RowState != DataRowState.Deleted &&
                                                !at.IsId_SerieNull() &&
                                                at.Id_Serie == IdSerie && at.Id_Proveidor == item.Id_Proveidor
                                            select at).ToArray();
                        if (dtTarifesArticle.Length == 0)
                        {
                            dtTarifesArticle = (from at in article.DataSet.ArticlesTarifes
                                                where
                                                    at.RowState != DataRowState.Deleted &&
                                                    at.Id_Proveidor == item.Id_Proveidor
                                                select at).ToArray();
                            if (dtTarifesArticle.Length > 0 && !dtTarifesArticle.First().IsId_SerieNull())
                            {
                                IdSerie = dtTarifesArticle.First().Id_Serie;
                            }
                            else
                            {
                                IdSerie = null;
                            }
                        }

                    }
                }
            }
            else
            {
                IdSerie = null;
            }

            // The resolved series is written back even when null, replacing whatever series the
            // line had. The name is only refreshed when a series exists, so a previous NomSerie is
            // left as it was otherwise.
            item.Id_Serie = IdSerie;
            if (IdSerie != null)
            {
                using (Serie serie = new Serie())
                {
                    serie.fillSerie(IdSerie.Value);
                    item.NomSerie = serie.FilaSerie.Nom;
                }
            }

            // A colour with no matching group for this supplier and tariff is dropped from the
            // line.
            if (IdColorNdr == null)
            {
                item.Id_Color = null;
            }

            if (!IsArticleComplex)
            {
                // Pricing gets the colour group id rather than the colour, plus the resolved
                // series, the window's client and the line's height and width. The returned cost,
                // sale price, base price and VAT percentage are copied onto the line.
                PreuArticle preuArticle = _calculPreuAgent.getPreuArticle(item.Id_Article, IdTarifa.Value, item.Id_Proveidor, _Id_Client, IdSerie, IdColorNdr, (decimal?)item.Alt, (decimal?)item.Ample);
                item.PreuCost = preuArticle.PreuCost;
                item.Id_Client = _Id_Client;
                item.PreuVenda = preuArticle.PreuVenda;
                item.Id_Tarifa = IdTarifa;
                item.IvaPercent = preuArticle.PercentatgeIva;
                item.PreuBaseVenda = preuArticle.PreuVendaBase;
                // The line discount is reset to 0 before CalculImportLineaMaterial recomputes the
                // line amount from these prices.
                item.DtoLinea = 0;
                CalculImportLineaMaterial(item);

                // Handlers come back only after every value is set, so the refresh above cannot
                // trigger them.
                item.ValueChanged += new MaterialItem.ValueChangedEventHandle(Line_ValueChanged);
                item.ForceChangePrice += new MaterialItem.ForceChangePriceEventHandle(item_ForceChangePrice);
            }
        }
    }

}
