/*
 * Works out which colour a material line in the assistant window should carry, from its provider,
 * series and article. It starts from the colour picked in searchingControlColor. It then checks,
 * through the provider's colour groups and the article's Taules or ArticlesTarifes rows, that the
 * article offers that colour for the item's series. If that check yields one colour, or else if
 * the article offers only one colour for the series at all, the colour id and name are written
 * onto the item; otherwise the item's colour is cleared. The resolved id is returned, with -1
 * meaning none.
 */
using Microsoft.Win32;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Series;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace TelleZo
{
    /// <summary>
    /// Lógica de interacción para Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {
        /// <summary>
        /// Returns -1 and leaves the item as it is when the item has no provider or series, or when
        /// nothing is selected in searchingControlColor. Otherwise the item is updated either way:
        /// with a resolved colour id and name, or cleared to null and an empty name. Example: if
        /// selected colour 7 is offered for the series, 7 is returned; if it is not, but the series
        /// offers only colour 12, the item gets 12 and 12 is returned.
        /// </summary>
        private int BuscarColor(MaterialItem item)
        {
            // -1 stands for no colour. It is also the return value on every path that never
            // reaches a lookup.
            int id_color = -1;
            // Both ids are needed: the provider limits which colour groups are used, and the
            // series filters the article's table rows.
            if (item.Id_Proveidor != null && item.Id_Serie != null)
            {
                // With no selection nothing is looked up, not even the fallback, so the item keeps
                // whatever colour it had.
                if (this.searchingControlColor.SelectedItem != null)
                {
                    // SelectedItem is unboxed directly as an int, so the control's items must be
                    // colour ids. From here on id_color holds the user's choice until a lookup
                    // replaces or clears it.
                    id_color = (int)searchingControlColor.SelectedItem;
                    // The provider dataset supplies the colour-to-group link rows and the
                    // provider's colour groups that every query below joins through.
                    Sys.CoreGestor.DAL.Entitats.DSEntitats gestorProveidor = gestorProveidors.getProveidor((long)item.Id_Proveidor);
                    // The queries start from this provider's colour rows, so a colour the provider
                    // does not have can never be returned.
                    DSColors coloresProveidor = gestorColores.getColorByProveidor((long)item.Id_Proveidor);

                    // The Article is disposed at the end of this block, so every query that reads
                    // article.DataSet has to run inside it.
                    using (var article = new Article())
                    {
                        // This must run before the queries, which read Taules, ArticlesTarifes and
                        // ArticlesProveidors from article.DataSet.
                        article.fillArticle(item.Id_Article, false);
                        DSColors.ColorsRow[] colorSentencia;

                        // Calculation type Taula takes the article's colour groups from Taules. Every
                        // other type takes them from ArticlesTarifes. The two queries differ only
                        // in that source table.
                        if (item.IntTipoCalculo == (int)Article.TipoCalculo.Taula)
                        {
                            // The join chain goes from colour to its group link, then to the
                            // provider's group, then to the article's rows for that provider and
                            // group, then to an ArticlesProveidors row for the same provider and
                            // article. The last join filters on nothing itself, but it drops rows
                            // whose provider is not linked to the article and it can repeat rows.
                            // Deleted colour and link rows are skipped, the table row must carry
                            // the item's series, and both the link and the colour must be the
                            // selected colour.
                            colorSentencia = (from color in coloresProveidor.Colors.Cast<DSColors.ColorsRow>()
                                              join rgcp in gestorProveidor.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                              on color.Id_Color equals rgcp.Id_Color
                                              join pgc in gestorProveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>()
                                              on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                              join t in article.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>()
                                              on new { pgc.Id_Proveidor, pgc.Id_GrupColors } equals new { t.Id_Proveidor, t.Id_GrupColors }
                                              join ap in article.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>()
                                              on new { t.Id_Proveidor, t.Id_Article } equals new { ap.Id_Proveidor, ap.Id_Article }
                                              where color.RowState != DataRowState.Deleted && rgcp.RowState != DataRowState.Deleted &&
                                              pgc.Id_Proveidor == item.Id_Proveidor &&
                                              rgcp.Id_Color == id_color && t.Id_Article == item.Id_Article &&
                                              !t.IsId_SerieNull() && (t.Id_Serie == item.Id_Serie) && color.Id_Color == id_color
                                              select color).ToArray();
                        }
                        else
                        {
                            colorSentencia = (from color in coloresProveidor.Colors.Cast<DSColors.ColorsRow>()
                                              join rgcp in gestorProveidor.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                              on color.Id_Color equals rgcp.Id_Color
                                              join pgc in gestorProveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>()
                                              on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                              join t in article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()
                                              on new { pgc.Id_Proveidor, pgc.Id_GrupColors } equals new { t.Id_Proveidor, t.Id_GrupColors }
                                              join ap in article.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>()
                                              on new { t.Id_Proveidor, t.Id_Article } equals new { ap.Id_Proveidor, ap.Id_Article }
                                              where color.RowState != DataRowState.Deleted && rgcp.RowState != DataRowState.Deleted &&
                                              pgc.Id_Proveidor == item.Id_Proveidor &&
                                              rgcp.Id_Color == id_color && t.Id_Article == item.Id_Article &&
                                              !t.IsId_SerieNull() && (t.Id_Serie == item.Id_Serie) && color.Id_Color == id_color
                                              select color).ToArray();
                        }

                        // Exactly one distinct colour is required. The result is the joined rows,
                        // so the same colour reached through two groups or two table rows is
                        // counted once. Any other count falls through to the fallback
                        // below.
                        if (colorSentencia.Select(c => c.Id_Color).Distinct().Count() == 1)
                        {
                            // id_color already equals this colour because the query required it,
                            // so only the item needs updating.
                            item.Id_Color = colorSentencia[0].Id_Color;
                            using (Sys.CoreGestor.BLL.Colors.color colorBLL = new Sys.CoreGestor.BLL.Colors.color())
                            {
                                // The name is read from the colour's own record, not from the
                                // provider's colour row found by the query.
                                colorBLL.fillColor((int)item.Id_Color);
                                item.NomColor = colorBLL.FilaColor.Nom;
                            }
                        }
                        else
                        {
                            // The fallback runs the same joins without the selected-colour
                            // filters. It lists every colour the article offers for this provider
                            // and series.
                            if (item.IntTipoCalculo == (int)Article.TipoCalculo.Taula)
                            {
                                colorSentencia = (from color in coloresProveidor.Colors.Cast<DSColors.ColorsRow>()
                                                  join rgcp in gestorProveidor.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                                  on color.Id_Color equals rgcp.Id_Color
                                                  join pgc in gestorProveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>()
                                                  on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                                  join t in article.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>()
                                                  on new { pgc.Id_Proveidor, pgc.Id_GrupColors } equals new { t.Id_Proveidor, t.Id_GrupColors }
                                                  join ap in article.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>()
                                                  on new { t.Id_Proveidor, t.Id_Article } equals new { ap.Id_Proveidor, ap.Id_Article }
                                                  where color.RowState != DataRowState.Deleted && rgcp.RowState != DataRowState.Deleted &&
                                                   pgc.Id_Proveidor == item.Id_Proveidor &&
                                                   t.Id_Article == item.Id_Article && !t.IsId_SerieNull() && (t.Id_Serie == item.Id_Serie)
                                                  select color).ToArray();
                            }
                            else
                            {
                                colorSentencia = (from color in coloresProveidor.Colors.Cast<DSColors.ColorsRow>()
                                                  join rgcp in gestorProveidor.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                                  on color.Id_Color equals rgcp.Id_Color
                                                  join pgc in gestorProveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>()
                                                  on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                                  join t in article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()
                                                  on new { pgc.Id_Proveidor, pgc.Id_GrupColors } equals new { t.Id_Proveidor, t.Id_GrupColors }
                                                  join ap in article.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>()
                                                  on new { t.Id_Proveidor, t.Id_Article } equals new { ap.Id_Proveidor, ap.Id_Article }
                                                  where color.RowState != DataRowState.Deleted && rgcp.RowState != DataRowState.Deleted &&
                                                   pgc.Id_Proveidor == item.Id_Proveidor &&
                                                   t.Id_Article == item.Id_Article && !t.IsId_SerieNull() && (t.Id_Serie == item.Id_Serie)
                                                  select color).ToArray();
                            }

                            // A colour is taken only when it is the single distinct one. With none
                            // or several there is no single answer, so the item is cleared.
                            if (colorSentencia.Select(c => c.Id_Color).Distinct().Count() == 1)
                            {
                                // id_color must be overwritten here so that the return value
                                // matches the colour written to the item and not the rejected
                                // selection.
                                id_color = colorSentencia[0].Id_Color;
                                item.Id_Color = colorSentencia[0].Id_Color;
                                using (Sys.CoreGestor.BLL.Colors.color colorBLL = new Sys.CoreGestor.BLL.Colors.color())
                                {
                                    colorBLL.fillColor((int)item.Id_Color);
                                    item.NomColor = colorBLL.FilaColor.Nom;
                                }
                            }
                            else
                            {
                                // All three are reset together so that the return value, Id_Color
                                // and NomColor agree. The name becomes an empty string, not null.
                                id_color = -1;
                                item.Id_Color = null;
                                item.NomColor = "";
                            }
                        }
                    }
                }
            }
            // -1 means no colour was resolved. Any other value equals item.Id_Color after the
            // call.
            return id_color;
        }
    }
}
