/*
 * Fills a material line with its series, supplier colour group and prices, without triggering the
 * line's change handlers. The series comes from the item or, failing that, from the series
 * selector. When the item has both a supplier and a colour, the supplier's colour-group relations
 * are joined against the article's price rows: the Taules table for the Acabats calculation type
 * and ArticlesTarifes otherwise. This yields a colour group and may replace the series with a
 * fallback. The result is written back, and for non-complex articles the price and line amount are
 * recalculated before the handlers are reattached.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;

using Telerik.Windows.Controls;
using Telerik.Windows.Data;

using Sys.CoreGestor.DAL;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.BLL.Series;



namespace TelleZo
{
    public partial class Assistent : Window
    {
		/// <summary>
		/// Needs a non-null IdTarifa whenever IsArticleComplex is false, since its Value is read
		/// unchecked further down.
		/// </summary>
		private void FillAcabatsPreu(MaterialItem item, bool IsArticleComplex, int? IdTarifa = null)
		{
			int? IdSerie = null;

			// Init values
			if (null != item.Id_Serie)
			{
				// A series already set on the item takes precedence over whatever is selected in
				// searchingControlSerie.
				IdSerie = item.Id_Serie;
			}
			else if (!Functions.IsEmptyOrNull(searchingControlSerie.SelectedItem))
			{
				IdSerie = (int)searchingControlSerie.SelectedItem;
			}

			// This is for auto fill the form, avoiding user input
			item.ValueChanged -= new MaterialItem.ValueChangedEventHandle(Line_ValueChanged);
            // Both handlers stay detached while the properties below are assigned; they are only
            // attached again at the end of the non-complex branch.
            item.ForceChangePrice -= new MaterialItem.ForceChangePriceEventHandle(item_ForceChangePrice);
            // Stays null unless a supplier colour relation matches; a null here later clears
            // item.Id_Color.
            int? idGrupColorsAssociatProveidor = null;
			// Supplier and colour are both required for the lookup; otherwise the series is forced
			// to null in the else branch.
			if (item.Id_Proveidor != null && item.Id_Color != null)
			{
				DSEntitats dsProveidor = new DSEntitats();
				// The returned dataset supplies the RelacioGrupColorProveidorColor and
				// ProveidorsGrupsColors tables used in the joins.
				dsProveidor = gestorProveidors.getProveidor(item.Id_Proveidor.Value);

				using (Sys.CoreGestor.BLL.Articles.Article art = new Sys.CoreGestor.BLL.Articles.Article())
				{

                    // Loads the article's price tables into art.DataSet, which both branches
                    // query.
                    art.fillPreus(item.Id_Article);
                    //fem el busqueda pel grup color associat el proveidor
                    if (item.TipoCalculo == Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Acabats)
                    {
                        // Links each relation row to its supplier colour group, then to article
                        // price rows with the same group and supplier, keeping rows for the item's
                        // supplier and colour. A relation is only kept if the article has a price
                        // row for that group.
                        var arrayRelacioPrC = (from rgcp in dsProveidor.RelacioGrupColorProveidorColor
                                               join pgc in dsProveidor.ProveidorsGrupsColors on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                               join at in art.DataSet.Taules on new { c = pgc.Id_GrupColors, p = pgc.Id_Proveidor } equals new { c = at.Id_GrupColors, p = at.Id_Proveidor }
                                               where (rgcp.RowState != DataRowState.Deleted)
                               && (rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor)
                               && (rgcp.Id_Color == item.Id_Color)
                                               select rgcp).ToArray();
                        if (arrayRelacioPrC != null && arrayRelacioPrC.Length > 0)
                        {
                            // When several relations match, the first one's colour group is used.
                            idGrupColorsAssociatProveidor = arrayRelacioPrC.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                        }
                        //comprobem que l'article tin un preu especific definit  per el proveidor
                        var arrayAt = (from at in art.DataSet.Taules
                                       where (at.RowState != DataRowState.Deleted)
                                       && !at.IsId_SerieNull()
                                       && at.Id_Serie == IdSerie
                                       select at).ToArray();
                        //comprobem si a l'article existeix un preu per el color i el proveidor seleccionat que no tenga serie:
                        if (arrayAt.Length == 0)
                        {
                            // Fallback when no row has the resolved series. For example, if
                            // IdSerie is 5 and no row has series 5, a first row with series 3
                            // gives IdSerie 3, while a first row without a series gives null.
                            arrayAt = (from at in art.DataSet.Taules
                                       where (at.RowState != DataRowState.Deleted)
                                       select at).ToArray();
                            if (   arrayAt.Length > 0
                                && !arrayAt.First().IsId_SerieNull())
                                IdSerie = arrayAt.First().Id_Serie;
                            else
                                IdSerie = null;
                        }
                    }
                    else
                    {
                        // Unlike the Acabats branch, the series filter here uses item.Id_Serie as
                        // it came in, not the resolved IdSerie.
                        DSEntitats.RelacioGrupColorProveidorColorRow[] arrayRelacioPrC = null;
                        if (item.Id_Serie != null)
                        {
                            //comprobem si a l'article existeix un preu per el color i el proveidor seleccionat que tinga serie configurada
                            arrayRelacioPrC = (from rgcp in dsProveidor.RelacioGrupColorProveidorColor
                                               join pgc in dsProveidor.ProveidorsGrupsColors on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                               join at in art.DataSet.ArticlesTarifes on new { c = pgc.Id_GrupColors, p = pgc.Id_Proveidor } equals new { c = at.Id_GrupColors, p = at.Id_Proveidor }
                                               where (rgcp.RowState != DataRowState.Deleted)
                               && (rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor)
                               && (rgcp.Id_Color == item.Id_Color)
                               && (!at.IsId_SerieNull())
                               && (at.Id_Serie == item.Id_Serie)
                                               select rgcp).ToArray();
                        }
                        else
                        {
                            //comprobem si a l'article existeix un preu per el color i el proveidor seleccionat que no tenga serie
                            arrayRelacioPrC = (from rgcp in dsProveidor.RelacioGrupColorProveidorColor
                                               join pgc in dsProveidor.ProveidorsGrupsColors on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                               join at in art.DataSet.ArticlesTarifes on new { c = pgc.Id_GrupColors, p = pgc.Id_Proveidor } equals new { c = at.Id_GrupColors, p = at.Id_Proveidor }
                                               where (rgcp.RowState != DataRowState.Deleted)
                               && (rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == item.Id_Proveidor)
                               && (rgcp.Id_Color == item.Id_Color)
                               && (at.IsId_SerieNull())
                                               select rgcp).ToArray();
                        }
                        // As above, the first matching relation decides the colour group.
                        if (arrayRelacioPrC != null && arrayRelacioPrC.Length > 0)
                        {
                            idGrupColorsAssociatProveidor = arrayRelacioPrC.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                        }
                        //comprobem que l'article tin un preu especific definit  per el proveidor
                        var arrayAt = (from at in art.DataSet.ArticlesTarifes
                                       where at.RowState != DataRowState.Deleted
                                       && !at.IsId_SerieNull()
                                       && at.Id_Serie == IdSerie
                                       && at.Id_Proveidor == item.Id_Proveidor
                                       select at).ToArray();
                        //comprobem si a l'article existeix un preu per tot el colors pel proveidor seleccionat
                        if (arrayAt.Length == 0)
                        {
                            // Same fallback as the Acabats branch, but limited to rows of the
                            // item's supplier.
                            arrayAt = (from at in art.DataSet.ArticlesTarifes
                                       where (at.RowState != DataRowState.Deleted)
                                       && (at.Id_Proveidor == item.Id_Proveidor)
                                       select at).ToArray();
                            if (arrayAt.Length > 0
                               && !arrayAt.First().IsId_SerieNull())
                                IdSerie = arrayAt.First().Id_Serie;
                            else
                                IdSerie = null;
                        }
                    }
				}
			}
			else
			{
				IdSerie = null;
			}
			
			// Written even when null, so a series left over from a previous fill is cleared.
			item.Id_Serie = IdSerie;
			
			if (IdSerie != null)
			{
				// The Serie object is disposed once its name is read; NomSerie keeps its old value
				// when IdSerie is null.
				using (Serie serie = new Serie())
				{
					serie.fillSerie((int)IdSerie);
					item.NomSerie = serie.FilaSerie.Nom;
				}
            }
            // Also applies when supplier or colour was missing, so a colour with no supplier is
            // dropped.
            if (idGrupColorsAssociatProveidor == null)
            {
                item.Id_Color = null;
            }

            // Complex articles skip pricing entirely and leave both handlers detached.
            if (!IsArticleComplex) // If is complex and is opened this window, the item and pie still have no Global material, materialChild or materialType
			{
                // Throws InvalidOperationException if IdTarifa is null.
                int IdTarifaUsar = IdTarifa.Value;
                item.Id_Tarifa = IdTarifa;

                // Calcul del preu
                // Cuando cambia un material, se cambia el ID_CLIENT. antes aunque se vacie, tomaba el que ya había
                item.Id_Client = _Id_Client;
				// Alt and Ample are cast to decimal and passed as dimensions, together with the
				// resolved series and colour group.
				Sys.CoreGestor.BLL.Articles.PreuArticle preu = _calculPreuAgent.getPreuArticle(item.Id_Article, IdTarifaUsar, item.Id_Proveidor, this._Id_Client, IdSerie, idGrupColorsAssociatProveidor, (decimal)item.Alt, (decimal)item.Ample);

				// Cost, VAT percent, sale price and base sale price all come from the PreuArticle
				// result.
				item.PreuCost = preu.PreuCost;
				item.IvaPercent = preu.PercentatgeIva;
				item.PreuVenda = preu.PreuVenda;
				item.PreuBaseVenda = preu.PreuVendaBase;
				// The line discount is reset to zero on every refill.
				item.DtoLinea = 0;

                // Calcul del import
                CalculImportLineaMaterial(item);
				
				// Add again this handler
				item.ValueChanged += new MaterialItem.ValueChangedEventHandle(Line_ValueChanged);
                // Reattached only after CalculImportLineaMaterial has run, so the amount
                // calculation happens with both handlers still detached.
                item.ForceChangePrice += new MaterialItem.ForceChangePriceEventHandle(item_ForceChangePrice);
            }
		}
    }
}
