/*
 * Finds the colour group that applies to an article for a given supplier, series and colour. It
 * does this by joining the supplier's colour-group links, the full colour-group list and the
 * article's price rows. BuscarGrupColor loads three BLL objects and reads their DataSets as typed
 * datasets. It then runs one of four near-identical LINQ queries, chosen by the article's
 * calculation type and whether a series was given. It returns the first matching group id, or null
 * when nothing matches.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Lógica de interacción para Documents.xaml
    /// </summary>
    public partial class Documents : System.Windows.Controls.Grid
    {
        #region retorna id_color GrupColor

        /// <summary>
        /// The (long) cast on id_Proveidor means a null supplier throws InvalidOperationException
        /// before any data is loaded.
        /// </summary>
        private int? BuscarGrupColor(long id_Article, long? id_Proveidor, int? id_Serie, int? id_Color)
        {
            Sys.CoreGestor.BLL.Proveidors.Proveidor proveidor = new Sys.CoreGestor.BLL.Proveidors.Proveidor();
            Sys.CoreGestor.BLL.GrupColors.GrupColors grupscolors = new Sys.CoreGestor.BLL.GrupColors.GrupColors();

            // The supplier must be filled before its DataSet is read below, because the supplier's
            // colour-group links and colour relations come from this load.
            proveidor.fillProveidorSenseImatge((long)id_Proveidor);
            // Every colour group is loaded here. Narrowing to the relevant ones happens only
            // through the joins.
            grupscolors.fillAllGrupColors();

            // This keeps null unless one of the queries finds a row, so null means no matching
            // group.
            int? grupcolorsstring = null;

            // Casting through object moves the type check to run time. If a DataSet is not of the
            // expected typed class, the cast throws InvalidCastException here.
            Sys.CoreGestor.DAL.Entitats.DSEntitats dsProveidor = (Sys.CoreGestor.DAL.Entitats.DSEntitats)(object)proveidor.DataSet;
            Sys.CoreGestor.DAL.Colors.DSGrupColors dsGrupColors = (Sys.CoreGestor.DAL.Colors.DSGrupColors)(object)grupscolors.DataSet;

            // The article is disposed at the end of this block, so dsArticle and its rows must
            // only be used inside it.
            using (Sys.CoreGestor.BLL.Articles.Article articles = new Sys.CoreGestor.BLL.Articles.Article())
            {
                // The queries below read FilaArticle and the Taules or ArticlesTarifes rows from
                // this load for id_Article.
                articles.fillPreus(id_Article);

                Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles dsArticle = (Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles)(object)articles.DataSet;

                // Id_TipusCalcul Taula means the article is priced by table, so the colour group is
                // looked up in the Taules rows; any other value uses the ArticlesTarifes rows
                // instead.
                if (articles.FilaArticle.Id_TipusCalcul == (int)Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Taula)
                {
                    // With a series, only price rows tagged with that exact series count. Rows
                    // without a series are excluded rather than used as a fallback.
                    if (id_Serie != null)
                    {
                        // The chain runs from the supplier's group link to its colour relations,
                        // then to the group definition, then to the article rows priced for that
                        // group. A group matches only if the supplier ties it to id_Color and the
                        // article has a price row for it. Deleted relations are filtered before
                        // the join and again in the where clause.
                        var getTarifaProveidor = from provgrupcolor in dsProveidor.ProveidorsGrupsColors
                                                 join colors in dsProveidor.RelacioGrupColorProveidorColor.Where(c => c.RowState != System.Data.DataRowState.Deleted) on
                                              provgrupcolor.Id_ProveidorsGrupsColors equals colors.Id_ProveidorsGrupsColors
                                                 join grupcolors in dsGrupColors.GrupColors on provgrupcolor.Id_GrupColors equals
                                                 grupcolors.Id_GrupColors
                                                 join rowtarifa in dsArticle.Taules on provgrupcolor.Id_GrupColors equals rowtarifa.Id_GrupColors
                                                 where colors.Id_Color == id_Color && colors.RowState != System.Data.DataRowState.Deleted
                                                 && !rowtarifa.IsId_SerieNull() && rowtarifa.Id_Serie == id_Serie
                                                 select grupcolors;

                        // Joins keep the order of the outer rows. If groups 4 and 7 both match and
                        // group 7's link row comes first in ProveidorsGrupsColors, First returns
                        // 7.
                        var gettarifaarray = getTarifaProveidor.ToArray();
                        if (gettarifaarray.Length != 0)
                        {
                            grupcolorsstring = gettarifaarray.First().Id_GrupColors;
                        }
                    }
                    else
                    {
                        // With no series, only price rows whose Id_Serie is null match. This
                        // branch does not filter deleted relations before the join, only in the
                        // where clause.
                        var getTarifaProveidor = from provgrupcolor in dsProveidor.ProveidorsGrupsColors
                                                 join colors in dsProveidor.RelacioGrupColorProveidorColor on
                                              provgrupcolor.Id_ProveidorsGrupsColors equals colors.Id_ProveidorsGrupsColors
                                                 join grupcolors in dsGrupColors.GrupColors on provgrupcolor.Id_GrupColors equals
                                                 grupcolors.Id_GrupColors
                                                 join rowtarifa in dsArticle.Taules on provgrupcolor.Id_GrupColors equals rowtarifa.Id_GrupColors
                                                 where colors.Id_Color == id_Color && colors.RowState != System.Data.DataRowState.Deleted
                                                 && rowtarifa.IsId_SerieNull()
                                                 select grupcolors;

                        var gettarifaarray = getTarifaProveidor.ToArray();
                        if (gettarifaarray.Length != 0)
                        {
                            grupcolorsstring = gettarifaarray.First().Id_GrupColors;
                        }
                    }
                }
                else
                {
                    // This branch has the same series rule as the table case, but it checks the
                    // article's ArticlesTarifes rows instead of Taules.
                    if (id_Serie != null)
                    {
                        var getTarifaProveidor = from provgrupcolor in dsProveidor.ProveidorsGrupsColors
                                                 join colors in dsProveidor.RelacioGrupColorProveidorColor on
                                              provgrupcolor.Id_ProveidorsGrupsColors equals colors.Id_ProveidorsGrupsColors
                                                 join grupcolors in dsGrupColors.GrupColors on provgrupcolor.Id_GrupColors equals
                                                 grupcolors.Id_GrupColors
                                                 join rowtarifa in dsArticle.ArticlesTarifes on provgrupcolor.Id_GrupColors equals rowtarifa.Id_GrupColors
                                                 where colors.Id_Color == id_Color && colors.RowState != System.Data.DataRowState.Deleted
                                                 && !rowtarifa.IsId_SerieNull() && rowtarifa.Id_Serie == id_Serie
                                                 select grupcolors;

                        var gettarifaarray = getTarifaProveidor.ToArray();
                        if (gettarifaarray.Length != 0)
                        {
                            grupcolorsstring = gettarifaarray.First().Id_GrupColors;
                        }
                    }
                    else
                    {
                        // Without a series, only ArticlesTarifes rows with a null Id_Serie can
                        // supply the group.
                        var getTarifaProveidor = from provgrupcolor in dsProveidor.ProveidorsGrupsColors
                                                 join colors in dsProveidor.RelacioGrupColorProveidorColor on
                                              provgrupcolor.Id_ProveidorsGrupsColors equals colors.Id_ProveidorsGrupsColors
                                                 join grupcolors in dsGrupColors.GrupColors on provgrupcolor.Id_GrupColors equals
                                                 grupcolors.Id_GrupColors
                                                 join rowtarifa in dsArticle.ArticlesTarifes on provgrupcolor.Id_GrupColors equals rowtarifa.Id_GrupColors
                                                 where colors.Id_Color == id_Color && colors.RowState != System.Data.DataRowState.Deleted
                                                 && rowtarifa.IsId_SerieNull()
                                                 select grupcolors;

                        // An empty result leaves grupcolorsstring null, which is returned
                        // unchanged.
                        var gettarifaarray = getTarifaProveidor.ToArray();
                        if (gettarifaarray.Length != 0)
                        {
                            grupcolorsstring = gettarifaarray.First().Id_GrupColors;
                        }
                    }
                }
            }

            // These objects are disposed only after all queries have run. The returned id is a
            // plain nullable int, so disposal does not affect it.
            proveidor.Dispose();
            grupscolors.Dispose();

            // The result is a group id from GrupColors, or null when no join row matched.
            return grupcolorsstring;
        }

        #endregion
    }
}
