/*
 * Works out the dimensions, series, colour group and price of one glass material line in the
 * assistant window. It reads width and height from the form's numeric fields, splits the width
 * across the line quantity and takes off any width and height allowances set for the chosen
 * supplier and series. It then picks a series and a supplier colour group from the article's
 * tariff rows: the Taules table when the item is costed by Porte, and the ArticlesTarifes table
 * otherwise. These values are written back to the item, and for non-complex articles the pricing
 * agent supplies cost, sale price and VAT before the line amount is recalculated. The item's
 * change handlers are taken off while it is updated. When either field does not parse, only error
 * dialogs are shown and the item is left as it was.
 */
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Entitats;
using Linq=System.Linq;

namespace TelleZo {
	/// <summary>
	/// Interaction logic for Assistent.xaml
	/// </summary>
	public partial class Assistent : Window
    {
        private void FillVidrePreu(MaterialItem item, bool IsArticleComplex, int? IdTarifa = null)
        {
            // Series the price is looked up with; it is refined in several steps below and then
            // stored on the item.
            int? IdSerie;
            #region Calculem preu
            /*La taula per aconseguir preu vidre sera:
                      
            MaterialItem   ->    ArticlesProveidors---------
                                    |                       |
                                    | --> Articles Tarifes  |

            */

            DSFamiliesArticles.ArticleProveidorSerieRow SerieProveidor = null;

            IdSerie = null;
            decimal Alt, Ample;
            // Both fields must parse as decimals for any calculation; otherwise the else branch
            // reports which one is wrong.
            if (decimal.TryParse(TxtAmple.Value.ToString(), out Ample) && decimal.TryParse(TxtAlt.Value.ToString(), out Alt))
            {
                Alt = decimal.Parse(TxtAlt.Value.ToString());
                Ample = decimal.Parse(TxtAmple.Value.ToString());

                // The width is shared out per unit, so a 300 wide field with Quantitat 2 gives 150
                // per piece.
                if (item.Quantitat != 1)
                    Ample = Ample / (decimal)item.Quantitat;

                //segons l'article i el proveidor miro si te serie i si ho fa miro el descompte ample i el descompte alt i el resto del material se li resta
                if (!Functions.IsEmptyOrNull(searchingControlSerie.SelectedItem))
                {
                    // The series chosen on the form is only used to find the width and height
                    // allowances here; IdSerie is set again just below.
                    IdSerie = (int)searchingControlSerie.SelectedItem;

                    // Joins the series allowance rows to the article-supplier rows on
                    // Id_ArticleProveidor and keeps the first row that matches the supplier,
                    // series and article selected on the form. This needs the supplier and article
                    // selectors to hold values, because their SelectedItem is cast to long.
                    SerieProveidor = gestorArticles.DataSet.ArticleProveidorSerie.Cast<DSFamiliesArticles.ArticleProveidorSerieRow>().Join(
                            gestorArticles.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>(),
                            art => art.Id_ArticleProveidor,
                            prov => prov.Id_ArticleProveidor,
                            (art, prov) => new { art, prov }).Where(a => a.prov.Id_Proveidor == (long)searchingControlProveidor.SelectedItem && a.art.Id_Serie == (int)searchingControlSerie.SelectedItem
                            && a.prov.Id_Article == (long)searchingControlArticle.SelectedItem).Select(a => a.art).FirstOrDefault();

                    // When no row matches, the measurements stay as entered.
                    if (SerieProveidor != null)
                    {
                        // Worked example: a height of 200 with DescompteAlt 5 becomes 195; with a
                        // per-unit width of 150 and DescompteAmple 10 the width becomes 140.
                        if (!SerieProveidor.IsDescompteAltNull())
                            Alt -= SerieProveidor.DescompteAlt;

                        if (!SerieProveidor.IsDescompteAmpleNull())
                            Ample -= SerieProveidor.DescompteAmple;
                    }
                }

                //segons el color del proveidor busco la serie corresponent.
                if (item.Id_Serie != null)
                    IdSerie = item.Id_Serie;
                else if (!Functions.IsEmptyOrNull(searchingControlSerie.SelectedItem))
                    IdSerie = (int)searchingControlSerie.SelectedItem;

                #region Assignem serie

                //Bloquejem el event per si de sobte l'usuari obre una altra linia nova
                item.ValueChanged -= new MaterialItem.ValueChangedEventHandle(Line_ValueChanged);
                // Both handlers come off before the item's properties are set, so the assignments
                // below do not start the item's change handling partway through.
                item.ForceChangePrice -= new MaterialItem.ForceChangePriceEventHandle(item_ForceChangePrice);

                // Stays null unless a colour group of the supplier can be matched to the item's
                // colour; a null value later clears the item's colour.
                int? IdGrupColorsProv = null;

                // A series and colour group are only worked out when the item has both a supplier
                // and a colour; otherwise the series is cleared.
                if (item.Id_Proveidor != null && item.Id_Color != null)
                {
                    DSEntitats entitat = new DSEntitats();
                    // The supplier's entity data holds the links between its own colours and its
                    // colour groups.
                    entitat = gestorProveidors.getProveidor((long)item.Id_Proveidor);

                    // This local instance hides the form-level gestorArticles used above and is
                    // disposed when the block ends.
                    using (Article gestorArticles = new Article())
                    {
                        // Loads the article's price tables (Taules and ArticlesTarifes), which the
                        // lookups below read.
                        gestorArticles.fillPreus(item.Id_Article);
                        #region colors.cs

                        // Items costed by Porte read their tariffs from Taules; all other
                        // calculation types read them from ArticlesTarifes.
                        if (item.TipoCalculo == Article.TipoCalculo.Porte)
                        {
                            //laborant per cost, busco IdserieColor, IdSerieTarifa
                            var rgrupcolor =
                                            entitat.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Join(
                                            entitat.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(),
                                                        rgcp => rgcp.Id_ProveidorsGrupsColors,
                                                        pgc => pgc.Id_ProveidorsGrupsColors,
                                                        (rgcp, pgc) => new { rgcp, pgc }).Join(
                                            gestorArticles.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>(),
                                                        a => new { a.pgc.Id_GrupColors, a.pgc.Id_Proveidor },
                                                        t => new { t.Id_GrupColors, t.Id_Proveidor },
                                                        (a, t) => new { a, t }).Where(a => a.a.rgcp.RowState != DataRowState.Deleted && a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor.Value
                                            && a.a.rgcp.Id_Color == item.Id_Color.Value).Select(a => a.a.rgcp).ToArray();

                            // When several colour relations match, only the first one's group is
                            // used.
                            if (rgrupcolor != null)
                                if (rgrupcolor.Length > 0)
                                    IdGrupColorsProv = rgrupcolor.First().ProveidorsGrupsColorsRow.Id_GrupColors;

                            // First looks for a Taules row with exactly this series and supplier.
                            DSFamiliesArticles.TaulesRow[] drSerieT = gestorArticles.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>().Where(at => at.RowState != DataRowState.Deleted &&
                                                            !at.IsId_SerieNull() && at.Id_Serie == IdSerie && at.Id_Proveidor == item.Id_Proveidor).ToArray();
                            // Fallback order: any row for the supplier, then any row at all. In
                            // each case the first row's series is taken, or null when that row has
                            // no series.
                            if (drSerieT.Length == 0)
                            {
                                //si no agafa el que trobi pel proveidor (qualsevol)
                                drSerieT = gestorArticles.DataSet.Taules.Where(at => at.RowState != DataRowState.Deleted && at.Id_Proveidor == item.Id_Proveidor).ToArray();
                                if (drSerieT.Length != 0)
                                {
                                    if (drSerieT.Length != 0 && !drSerieT.First().IsId_SerieNull())
                                        IdSerie = drSerieT.First().Id_Serie;
                                    else
                                        IdSerie = null;
                                }
                                else
                                {
                                    // Last fallback ignores the supplier, so the series may come
                                    // from another supplier's row of this article.
                                    drSerieT = gestorArticles.DataSet.Taules.Where(at => at.RowState != DataRowState.Deleted).ToArray();
                                    if (drSerieT.Length != 0 && !drSerieT.First().IsId_SerieNull())
                                        IdSerie = drSerieT.First().Id_Serie;
                                    else
                                        IdSerie = null;
                                }
                            }
                        }
                        else
                        {
                            // The colour-group match depends on whether the item already carries a
                            // series: with one, the tariff row must have that same series; without
                            // one, only tariff rows that have no series count.
                            DSEntitats.RelacioGrupColorProveidorColorRow[] rgrupcolor = null;

                            // Compares against item.Id_Serie, the value on the item, and not the
                            // IdSerie chosen above.
                            if (item.Id_Serie != null)
                            {
                                rgrupcolor = entitat.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Join(
                                            entitat.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(),
                                                        rgcp => rgcp.Id_ProveidorsGrupsColors,
                                                        pgc => pgc.Id_ProveidorsGrupsColors,
                                                        (rgcp, pgc) => new { rgcp, pgc }).Join(
                                            gestorArticles.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(),
                                                        a => new { a.pgc.Id_GrupColors, a.pgc.Id_Proveidor },
                                                        at => new { at.Id_GrupColors, at.Id_Proveidor },
                                                        (a, at) => new { a, at }).Where(a => a.a.rgcp.RowState != DataRowState.Deleted && a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor.Value
                                            && a.a.rgcp.Id_Color == item.Id_Color && !a.at.IsId_SerieNull() && a.at.Id_Serie == item.Id_Serie).Select(a => a.a.rgcp).ToArray();
                            }
                            else
                            {
                                rgrupcolor = entitat.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Join(
                                            entitat.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(),
                                                        rgcp => rgcp.Id_ProveidorsGrupsColors,
                                                        pgc => pgc.Id_ProveidorsGrupsColors,
                                                        (rgcp, pgc) => new { rgcp, pgc }).Join(
                                            gestorArticles.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(),
                                                        a => new { a.pgc.Id_GrupColors, a.pgc.Id_Proveidor },
                                                        at => new { at.Id_GrupColors, at.Id_Proveidor },
                                                        (a, at) => new { a, at }).Where(a => a.a.rgcp.RowState != DataRowState.Deleted && a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor.Value
                                            && a.a.rgcp.Id_Color == item.Id_Color && a.at.IsId_SerieNull()).Select(a => a.a.rgcp).ToArray();
                            }

                            // As in the Porte branch, the first matching relation decides the
                            // colour group.
                            if (rgrupcolor != null && rgrupcolor.Length > 0)
                            {
                                IdGrupColorsProv = rgrupcolor.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                            }

                            // Same three-step series fallback as for Taules, applied to
                            // ArticlesTarifes: exact series and supplier, then any row of the
                            // supplier, then any row.
                            DSFamiliesArticles.ArticlesTarifesRow[] drSerieT = gestorArticles.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>().Where(at => at.RowState != DataRowState.Deleted &&
                                                            !at.IsId_SerieNull() && at.Id_Serie == IdSerie && at.Id_Proveidor == item.Id_Proveidor).ToArray();
                            if (drSerieT.Length == 0)
                            {
                                drSerieT = gestorArticles.DataSet.ArticlesTarifes.Where(at => at.RowState != DataRowState.Deleted && at.Id_Proveidor == item.Id_Proveidor &&
                                    at.Id_Proveidor == item.Id_Proveidor).ToArray();
                                if (drSerieT.Length != 0)
                                    if (!drSerieT.First().IsId_SerieNull())
                                        IdSerie = drSerieT.First().Id_Serie;
                                    else
                                        IdSerie = null;
                                else
                                {
                                    // When the article has no tariff rows at all, the series ends
                                    // up null.
                                    drSerieT = gestorArticles.DataSet.ArticlesTarifes.Where(at => at.RowState != DataRowState.Deleted).ToArray();
                                    if (drSerieT.Length != 0)
                                    {
                                        if (!drSerieT.First().IsId_SerieNull())
                                            IdSerie = drSerieT.First().Id_Serie;
                                        else
                                            IdSerie = null;
                                    }
                                    else
                                        IdSerie = null;
                                }
                            }
                        }
                        #endregion
                    }
                }
                else
                    IdSerie = null;
                #endregion
                #region Consultem Preus Tarifa Segons Proveidor
                // Second pass over freshly loaded price tables, using the series reached so far.
                // It also runs when the item had no supplier or colour and IdSerie is null.
                using (Article gestorArticles = new Article())
                {
                    gestorArticles.fillPreus(item.Id_Article);
                    // The table choice matches the one made in the colour block: Taules for Porte,
                    // ArticlesTarifes otherwise.
                    if (item.TipoCalculo == Article.TipoCalculo.Porte)
                    {
                        // A null IdSerie matches no row here, so the code falls through to the
                        // supplier-only lookup.
                        DSFamiliesArticles.TaulesRow[] drs = gestorArticles.DataSet.Taules.Where(at => at.RowState != DataRowState.Deleted && !at.IsId_SerieNull() && at.Id_Serie == IdSerie && at.Id_Proveidor == item.Id_Proveidor).ToArray();
                        // Unlike the colour block, there is no final fallback to rows of any
                        // supplier; with nothing for the supplier the series becomes null.
                        if (drs.Length == 0)
                        {
                            //si no agafa el que trobi pel proveidor (qualsevol)
                            drs = gestorArticles.DataSet.Taules.Where(at => at.RowState != DataRowState.Deleted && at.Id_Proveidor == item.Id_Proveidor).ToArray();

                            // Takes the series of the first row for the supplier in table order,
                            // or null when that row has none.
                            if (drs.Length != 0 && !drs.First().IsId_SerieNull())
                                IdSerie = drs.First().Id_Serie;
                            else
                                IdSerie = null;
                        }
                    }
                    else
                    {
                        // Same two-step lookup as above on ArticlesTarifes.
                        DSFamiliesArticles.ArticlesTarifesRow[] drs = gestorArticles.DataSet.ArticlesTarifes.Where(at => at.RowState != DataRowState.Deleted && !at.IsId_SerieNull() && at.Id_Serie == IdSerie && at.Id_Proveidor == item.Id_Proveidor).ToArray();
                        if (drs.Length == 0)
                        {
                            // Falls back to any ArticlesTarifes row of the item's supplier.
                            drs = gestorArticles.DataSet.ArticlesTarifes.Where(at => at.RowState != DataRowState.Deleted && at.Id_Proveidor == item.Id_Proveidor).ToArray();

                            if (drs.Length != 0 && !drs.First().IsId_SerieNull())
                                IdSerie = drs.First().Id_Serie;
                            else
                                IdSerie = null;
                        }
                    }
                }

                #endregion
                //assigno els nous valors
                item.Alt = (double)Alt;
                item.Ample = (double)Ample;
                // The item stores the per-unit width after allowances, while the price call below
                // receives the same decimal values.
                item.Id_Serie = IdSerie;

                // The series name is only loaded when a series was resolved; otherwise NomSerie
                // keeps its previous value.
                if (IdSerie != null)
                {
                    using (Serie gestorSeries = new Serie())
                    {
                        gestorSeries.fillSerie((int)IdSerie);
                        item.NomSerie = gestorSeries.FilaSerie.Nom;
                    }
                }
                // A colour with no matching supplier colour group is removed from the item.
                if (IdGrupColorsProv == null)
                    item.Id_Color = null;

                // For complex articles no price is fetched here, and the handlers removed above
                // are not put back in this method.
                if (!IsArticleComplex)
                {
                    // IdTarifa must be given when the article is not complex, because .Value is
                    // read without a check.
                    int IdTarifaD = IdTarifa.Value;

                    // The price is computed from the resolved series and colour group and from the
                    // per-unit dimensions after allowances.
                    PreuArticle p1 = _calculPreuAgent.getPreuArticle(item.Id_Article, IdTarifaD, item.Id_Proveidor, _Id_Client, IdSerie, IdGrupColorsProv, Alt, Ample);

                    item.PreuCost = p1.PreuCost;
                    item.Id_Client = _Id_Client;
                    item.Id_Tarifa = IdTarifa;
                    item.IvaPercent = p1.PercentatgeIva;
                    item.PreuVenda = p1.PreuVenda;
                    item.PreuBaseVenda = p1.PreuVendaBase;
                    // Any earlier line discount is reset, so the new prices start with no
                    // discount.
                    item.DtoLinea = 0;

                    // Runs after every price field is set and while the handlers are still
                    // detached.
                    CalculImportLineaMaterial(item);

                    //Reactivem el event
                    item.ValueChanged += new MaterialItem.ValueChangedEventHandle(Line_ValueChanged);
                    // Adding the handlers back only here keeps each one subscribed once after this
                    // call.
                    item.ForceChangePrice += new MaterialItem.ForceChangePriceEventHandle(item_ForceChangePrice);
                }
            }
            else
            {
                //Controlar valors incorrectes
                if (!decimal.TryParse(TxtAmple.Value.ToString(), out Ample))
                {
                    // Each invalid field gets its own dialog, so two dialogs appear one after the
                    // other when both fail.
                    using (TelleZo.Controls.Notificacio avis = new TelleZo.Controls.Notificacio(TelleZo.Controls.Notificacio.TipusMissatge.Error,
                   "El ancho de la ventana es incorrecto. Resuelva el problema para poder continuar.", "Error medida.", this))
                        avis.ShowDialog();
                }

                // Reports the height separately; nothing on the item is changed on this path.
                if (!decimal.TryParse(TxtAlt.Value.ToString(), out Alt))
                    using (TelleZo.Controls.Notificacio avis = new TelleZo.Controls.Notificacio(TelleZo.Controls.Notificacio.TipusMissatge.Error,
                             "El alto de la ventana es incorrecto. Resuelva el problema para poder continuar.", "Error medida.", this))
                        avis.ShowDialog();
            }
            #endregion
        }
    }
}
