/*
 * Works out the serie and colour group for a material line and, for simple articles, fetches and
 * applies its prices. FillVarisPreu takes a starting serie from the item or from the serie search
 * control. When the item has both a supplier and a colour, it loads the supplier's colour-group
 * tables and the article's price data, then matches them by colour group and supplier. Which
 * article table it joins depends on the item's calculation type. If no row fits the chosen serie,
 * it falls back to the first row for that supplier.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Telerik.Windows.Controls;
using System.Windows.Markup;
using Telerik.Windows.Data;
using Sys.CoreGestor.DAL.Tarifes;
using System.Data;

namespace TelleZo
{
    /// <summary>
    /// Lógica de interacción para Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {

       #region Mètodes Privats
        /// <summary>
        /// Precondition: IdTarifa must have a value whenever IsArticleComplex is false, because it
        /// is cast to int before pricing.
        /// </summary>
        private void FillVarisPreu(MaterialItem item,bool IsArticleComplex, int? IdTarifa = null)
        {
            int? IdSerie = null;

            // A serie already on the item takes precedence over the one selected in the search
            // control.
            if (item.Id_Serie != null)
                IdSerie = item.Id_Serie;
            else if (!Functions.IsEmptyOrNull(searchingControlSerie.SelectedItem))
                IdSerie = (int)searchingControlSerie.SelectedItem;

            // Both handlers are removed before any item property is written; they are added back
            // only at the end of the simple-article branch. Removing first also keeps repeated
            // calls from subscribing them twice.
            item.ValueChanged -= new MaterialItem.ValueChangedEventHandle(Line_ValueChanged);
            item.ForceChangePrice -= new MaterialItem.ForceChangePriceEventHandle(item_ForceChangePrice);
            int? IdColorGrup = null;
            // Serie and colour-group resolution needs both supplier and colour; otherwise the
            // serie is cleared further down and IdColorGrup stays null.
            if (item.Id_Proveidor != null && item.Id_Color != null)
            {
                DSEntitats dsp = new DSEntitats();
                dsp = gestorProveidors.getProveidor((long)item.Id_Proveidor);

                using (Sys.CoreGestor.BLL.Articles.Article article = new Sys.CoreGestor.BLL.Articles.Article())
                {
                    // Called before the queries below because they read article.DataSet's Taules
                    // and ArticlesTarifes tables.
                    article.fillPreus(item.Id_Article);

                    #region Serie
                    // Quantitat articles are matched against the Taules table; every other
                    // calculation type uses ArticlesTarifes.
                    if (item.TipoCalculo == Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Quantitat)
                    {
                        // Links each colour relation to its supplier colour group, then to Taules
                        // rows sharing that group and supplier, keeping non-deleted relations for
                        // the item's supplier and colour. The serie is not filtered here.
                        var dd = dsp.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                                   .Join(dsp.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(),
                                                         rgcp => rgcp.Id_ProveidorsGrupsColors,
                                                         pgc => pgc.Id_ProveidorsGrupsColors,
                                                         (rgcp,pgc)=> new {rgcp,pgc})
                                                   .Join(article.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>(),
                                                         a => new { Id = a.pgc.Id_GrupColors,Id_Proveidor = a.pgc.Id_Proveidor },
                                                         t => new { Id = t.Id_GrupColors, Id_Proveidor = t.Id_Proveidor },
                                                         (a,t)=> new {a,t})
                                                  .Where(a=>a.a.rgcp.RowState != DataRowState.Deleted && a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == (long)item.Id_Proveidor && 
                                                  a.a.rgcp.Id_Color == (int)item.Id_Color)
                                                   .Select(a=>a.a.rgcp)
                                                   .ToArray();

                        if (dd != null && dd.Length > 0)
                        {
                            // When several groups match, the first in dataset order wins.
                            IdColorGrup = dd.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                        }
                        // The IsId_SerieNull test must come before reading Id_Serie, since a typed
                        // row throws when a null column is read. If IdSerie is null, the lifted
                        // comparison is false for every row, so the fallback below always runs.
                        DSFamiliesArticles.TaulesRow[] ttId_Serie =
                                   (from DSFamiliesArticles.TaulesRow at in article.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>()
                                           
                                    where at.RowState != DataRowState.Deleted &&
                                          !at.IsId_SerieNull() && at.Id_Serie == IdSerie && at.Id_Proveidor == (long)item.Id_Proveidor
                                    select at).ToArray();
                        if (ttId_Serie.Length == 0)
                        {
                            ttId_Serie = (from DSFamiliesArticles.TaulesRow at in article.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>()
                                           
                                          where  at.RowState != DataRowState.Deleted && at.Id_Proveidor == (long)item.Id_Proveidor
                                          select at).ToArray();
                            // Fallback example: IdSerie is 5, but this supplier only has tables
                            // with serie 3 or none. The first supplier row then decides, giving
                            // serie 3 or null.
                            if (ttId_Serie.Length > 0 && !ttId_Serie.First().IsId_SerieNull())
                                IdSerie = ttId_Serie.First().Id_Serie;
                            else
                                IdSerie = null;
                        }
                    }
                    #endregion Serie
                    else
                    {
                        #region No Serie
                        DSEntitats.RelacioGrupColorProveidorColorRow[] rcgp = null;
                        // Unlike the Quantitat branch, the serie filters the colour match. With a
                        // serie on the item, only tariff rows of that serie count. Without one,
                        // only rows with no serie count. This uses item.Id_Serie, not a serie
                        // taken from the control.
                        if (item.Id_Serie != null)
                        {
                            rcgp = dsp.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                                       .Join(dsp.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(),
                                                             rgcp => rgcp.Id_ProveidorsGrupsColors,
                                                             pgc => pgc.Id_ProveidorsGrupsColors,
                                                             (rgcp, pgc) => new { rgcp, pgc })
                                                       .Join(article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(),
                                                             a => new { Id = a.pgc.Id_GrupColors, Id_Proveidor = a.pgc.Id_Proveidor },
                                                             at => new { Id = at.Id_GrupColors, Id_Proveidor = at.Id_Proveidor },
                                                             (a, at) => new { a, at })
                                                      .Where(a => a.a.rgcp.RowState != DataRowState.Deleted &&
                                                                  a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == (long)item.Id_Proveidor &&
                                                                  a.a.rgcp.Id_Color == (int)item.Id_Color && !a.at.IsId_SerieNull() && 
                                                                  a.at.Id_Serie == (int)item.Id_Serie)
                                                       .Select(a => a.a.rgcp)
                                                       .ToArray();
                        }
                        else
                        {
                            rcgp = dsp.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                                       .Join(dsp.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(),
                                                             rgcp => rgcp.Id_ProveidorsGrupsColors,
                                                             pgc => pgc.Id_ProveidorsGrupsColors,
                                                             (rgcp, pgc) => new { rgcp, pgc })
                                                       .Join(article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(),
                                                             a => new { Id = a.pgc.Id_GrupColors, Id_Proveidor = a.pgc.Id_Proveidor },
                                                             at => new { Id = at.Id_GrupColors, Id_Proveidor = at.Id_Proveidor },
                                                             (a, at) => new { a, at })
                                                      .Where(a => a.a.rgcp.RowState != DataRowState.Deleted &&
                                                                  a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == (long)item.Id_Proveidor &&
                                                                  a.a.rgcp.Id_Color == (int)item.Id_Color && a.at.IsId_SerieNull() )
                                                       .Select(a => a.a.rgcp)
                                                       .ToArray();
                        }
                            // As above, the first matching relation supplies the colour group.
                            if (rcgp != null && rcgp.Length > 0)
                            {
                                IdColorGrup = rcgp.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                            }
                        // Same serie-then-supplier lookup as for Taules, applied to
                        // ArticlesTarifes rows.
                        DSFamiliesArticles.ArticlesTarifesRow[] attId_Serie =
                            (from DSFamiliesArticles.ArticlesTarifesRow at in article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()
                             
                             where at.RowState != DataRowState.Deleted && !at.IsId_SerieNull() && 
                                   at.Id_Serie == IdSerie && at.Id_Proveidor == (long)item.Id_Proveidor
                                   select at).ToArray();

                        if (attId_Serie.Length == 0)
                        {
                            attId_Serie =
                             (from DSFamiliesArticles.ArticlesTarifesRow at in article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()

                              where at.RowState != DataRowState.Deleted && at.Id_Proveidor == (long)item.Id_Proveidor
                              select at).ToArray();
                            // An empty result or a serie-less first row leaves the item without a
                            // serie.
                            if (attId_Serie.Length > 0 && !attId_Serie.First().IsId_SerieNull())
                                IdSerie = attId_Serie.First().Id_Serie;
                            else
                                IdSerie = null;
                        }
                        #endregion No Serie
                    }

                }

            }
            else
            {
                // Without a supplier or colour, any serie the item carried is discarded.
                IdSerie = null;
            }
            // The resolved serie is written back even when it differs from, or clears, the item's
            // earlier value.
            item.Id_Serie = IdSerie;
            if (IdSerie != null)
            {
                // The serie is loaded only to copy its name. NomSerie is left untouched when no
                // serie was resolved.
                using (Sys.CoreGestor.BLL.Series.Serie serie = new Sys.CoreGestor.BLL.Series.Serie())
                {
                    serie.fillSerie((int)IdSerie);
                    item.NomSerie = serie.FilaSerie.Nom;
                }
            }

            // A colour with no matching colour group is dropped. This also happens whenever the
            // supplier or colour lookup was skipped.
            if (IdColorGrup == null)
                item.Id_Color = null;

          // Complex articles get no pricing here, and their handlers stay detached after this
          // method returns.
          if (!IsArticleComplex) //Article simple
          {
              // Throws if IdTarifa is null; see the method precondition.
              int idTarifa = (int)IdTarifa;
              // Price depends on article, tariff, supplier, client, serie, colour group, and the
              // item's height and width.
              var dd = _calculPreuAgent.getPreuArticle(item.Id_Article, idTarifa, item.Id_Proveidor,_Id_Client,IdSerie,IdColorGrup,(decimal)item.Alt,(decimal)item.Ample);
                item.PreuCost = dd.PreuCost;
                item.PreuVenda = dd.PreuVenda;
                item.Id_Client = _Id_Client;
                item.Id_Tarifa = IdTarifa;
                item.IvaPercent = dd.PercentatgeIva;
                item.PreuBaseVenda = dd.PreuVendaBase;
                // The line discount is reset to zero before the amount is recalculated.
                item.DtoLinea = 0;
                // Must run after the prices, VAT and discount above are set, since the line amount
                // is computed from the item's fields.
                CalculImportLineaMaterial(item);
                // Handlers are reattached only now, after every field has been assigned.
                item.ValueChanged += new MaterialItem.ValueChangedEventHandle(Line_ValueChanged);
                item.ForceChangePrice += new MaterialItem.ForceChangePriceEventHandle(item_ForceChangePrice);
          }
        }

        #endregion Mètodes Privats
    }
}
