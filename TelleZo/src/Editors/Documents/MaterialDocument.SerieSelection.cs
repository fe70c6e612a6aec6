/*
 * Reacts to a series being picked in the material document editor by rebuilding the list of
 * colours that can go with that series, and by writing the chosen colour into the current document
 * line. The provider's registered colours are narrowed to its default ones when any exist. They
 * are then matched to the current article's pricing: either its colour tables, when the article's
 * calculation type is Taula, or its tariff rows otherwise. The resulting rows are merged into a
 * fresh colours data set that feeds the colour picker. The line's Id_Color, together with the
 * _id_Color and _id_GrupColors fields, is then either set from the default or single colour, or
 * cleared.
 */
using System;
using System.Linq;
using Telerik.Windows.Controls;
using Sys.CoreGestor.BLL.Series;
using System.Windows;
using System.Data;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using TelleZo.Editors.Configuracio;
using System.Diagnostics.Eventing.Reader;
using System.Drawing.Imaging;
using System.Linq.Expressions;

using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Colors.DSColorsTableAdapters;
using Sys.CoreGestor.BLL.Security;
using System.Windows.Forms;
using TelleZo.Editors.Documents;

using Functions = TelleZo.Functions;
using System.Security.Policy;
using Sys.CoreGestor.DAL.Entitats.DSEntitatsTableAdapters;
using TelleZo.Controls;

namespace TelleZo.Editors.Documents
{
    public partial class MaterialDocument : System.Windows.Window, IDisposable
    {
        /// <summary>
        /// Runs only while a series is selected; the description is refreshed at the end whatever
        /// happens.
        /// </summary>
        private void searchingControlSerie_ValueChanged(Controls.SearchingControl sender, EventArgs e)
        {
            if (!Functions.IsEmptyOrNull(searchingControlSerie.SelectedItem))
            {
                // Any earlier colour selection belongs to the old series, so it is dropped before
                // the list is rebuilt.
                if (searchingControlColor.SelectedItem != null)
                {
                    searchingControlColor.SelectedItem = null;
                    searchingControlColor.txtNoms.Text = "";
                }
                TxtDescripcio.Text = "";
                Imatge.Children.Clear();
                // The selected item must be a boxed int, or this cast throws InvalidCastException.
                this._id_Serie = (int)searchingControlSerie.SelectedItem;
                searchingControlColor.IsEnabled = true;
                if (_id_Serie != null)
                {
                    using (var serie = new Serie())
                    {
                        serie.fillSerie(Convert.ToInt32(_id_Serie));
                        //Obtenim tots els colors registrats per a aquest proveidor
                        var proveidor = _gestorProveidors.getProveidor(_id_Proveidor.Value);

                        //Seleccionem els colors marcats per defecte
                        var coloresRegistrados = proveidor.RelacioGrupColorProveidorColor
                            .Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Where(rgcp => rgcp.RowState != DataRowState.Deleted && rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _id_Proveidor
                            && rgcp.PerDefecte).ToArray();
                        //Sino recuperem els registres que són visibles
                        if (coloresRegistrados.Count() == 0)
                        {
                            // Reached only when the provider has no default colour, so every live
                            // registered colour becomes a candidate. For example, with A marked
                            // default and B not, only A is offered; with neither marked, both are
                            // offered.
                            coloresRegistrados = proveidor.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                .Where(rgcp => rgcp.RowState != DataRowState.Deleted && rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _id_Proveidor).ToArray();
                        }

                        // The article's tariff rows in preus are used only by the non-table
                        // branch; the table branch reads article.DataSet.Taules instead.
                        var article = new Article();
                        article.fillPreus(_gestorArticles.FilaArticle.Id_Article);
                        var preus = article
                            .DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>();
                        //Si el tipus de càlcul és per color llavors obtenim tots els colors registrats
                        if (_gestorArticles.FilaArticle.Id_TipusCalcul == (int)Article.TipoCalculo.Taula)
                        {
                            //carreguem els colors, els que pertanyen a aquest proveidor i a la serie
                            if (!_gestorColores.Loaded) _gestorColores.fillColorByProveidor(_id_Proveidor.Value);
                            // The chain goes colour, then registration, then provider colour
                            // group, then article table row, linked through Id_GrupColors. It
                            // keeps only tables for this provider, series and article. A colour is
                            // emitted once for each matching combination, so it can appear more
                            // than once.
                            var colors = _gestorColores.DataSet.Colors
                                .Cast<DSColors.ColorsRow>().Join(coloresRegistrados, col => col.Id_Color, rgcp => rgcp.Id_Color, (col, rgcp) => new { col, rgcp })
                                .Join(proveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), a => a.rgcp.Id_ProveidorsGrupsColors,
                                    pgc => pgc.Id_ProveidorsGrupsColors, (a, pgc) => new { a, pgc })
                                .Join(article.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>(), a => a.pgc.Id_GrupColors,
                                    t => t.Id_GrupColors, (a, t) => new { a, t })
                                .Where(a => a.a.a.col.RowState != DataRowState.Deleted && a.t.Id_Proveidor == _id_Proveidor && a.t.Id_Serie == _id_Serie && a.t.Id_Article == _gestorArticles.FilaArticle.Id_Article)
                                .Select(a => a.a.a.col).ToArray();

                            // The picker is bound to the document line and browses only the
                            // filtered colours; it stays disabled when none matched.
                            using (var dsColors = new DSColors())
                            {
                                dsColors.Merge(colors);

                                searchingControlColor.RowBinding = _lineaDocument;
                                searchingControlColor.BrowseDataSet = dsColors;
                                searchingControlColor.ReBinding();
                                searchingControlColor.IsEnabled = colors.Length > 0;
                            }

                            // A default is applied only while the series name box holds text;
                            // otherwise the line's colour is cleared.
                            if (searchingControlSerie.txtNoms.Text != string.Empty)
                            {
                                // The default colour is taken from the registered list only when
                                // it is among the filtered colours.
                                if (coloresRegistrados.FirstOrDefault(x => x.PerDefecte) != null && colors.Any(x => x.Id_Color == coloresRegistrados.First(y => y.PerDefecte).Id_Color))
                                {
                                    // Line, group id, picker selection and _id_Color are all set
                                    // from the same default registration, so they stay consistent.
                                    // The name is copied only when that colour is in the filtered
                                    // list.
                                    _lineaDocument["Id_Color"] = coloresRegistrados.First(x => x.PerDefecte).Id_Color;
                                    _id_GrupColors = coloresRegistrados.First(x => x.PerDefecte).ProveidorsGrupsColorsRow.Id_GrupColors;
                                    searchingControlColor.SelectedItem = _lineaDocument["Id_Color"];
                                    if (colors.FirstOrDefault(x => x.Id_Color == (int)_lineaDocument["Id_Color"]) != null) searchingControlColor.txtNoms.Text = colors.FirstOrDefault(x => x.Id_Color == (int)_lineaDocument["Id_Color"]).Nom;
                                    _id_Color = (int)_lineaDocument["Id_Color"];
                                }
                                else
                                {
                                    // No usable default exists, either because the provider has
                                    // none or because its default is not priced for this series,
                                    // so the line's colour and group are blanked.
                                    searchingControlColor.txtNoms.Text = string.Empty;
                                    _id_GrupColors = null;
                                    _lineaDocument["Id_Color"] = DBNull.Value;
                                    _id_Color = null;
                                }
                            }
                            else
                            {
                                // With an empty series name there is nothing to pick a default
                                // for; the line's colour and group are reset the same way.
                                searchingControlColor.txtNoms.Text = string.Empty;
                                _id_GrupColors = null;
                                _lineaDocument["Id_Color"] = DBNull.Value;
                                _id_Color = null;
                            }

                        }
                        //Sino carreguem les que estan a la tarifa de l'entitat
                        else
                        {

                            //carreguem els colors, els que pertanyen a aquest proveidor i a la serie
                            DSColors.ColorsRow[] colors;
                            // This branch picks tariff rows tied to the selected series; the other
                            // branch takes tariff rows whose series is null.
                            if (searchingControlSerie.SelectedItem != null)
                            {
                                // Same chain as in the table case, but the last join is to the
                                // article's tariff rows, and Id_Serie is tested only after
                                // IsId_SerieNull. Unlike the table case, this branch does not load
                                // _gestorColores, so it uses whatever colours that manager already
                                // holds.
                                colors = _gestorColores.DataSet.Colors
                                    .Cast<DSColors.ColorsRow>().Join(coloresRegistrados, col => col.Id_Color, rgcp => rgcp.Id_Color, (col, rgcp) => new { col, rgcp })
                                    .Join(proveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), a => a.rgcp.Id_ProveidorsGrupsColors,
                                        pgc => pgc.Id_ProveidorsGrupsColors, (a, pgc) => new { a, pgc })
                                    .Join(preus, a => a.pgc.Id_GrupColors, at => at.Id_GrupColors, (a, at) => new { a, at })
                                    .Where(a => a.a.a.col.RowState != DataRowState.Deleted && a.at.Id_Proveidor == _id_Proveidor && !a.at.IsId_SerieNull() && a.at.Id_Serie == (int)searchingControlSerie.SelectedItem)
                                    .Select(a => a.a.a.col).ToArray();
                            }
                            else
                            {
                                // Matches only tariff rows with no series, meaning prices that
                                // apply to any series of this provider.
                                colors = _gestorColores.DataSet.Colors
                                    .Cast<DSColors.ColorsRow>().Join(coloresRegistrados, col => col.Id_Color, rgcp => rgcp.Id_Color, (col, rgcp) => new { col, rgcp })
                                    .Join(proveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), a => a.rgcp.Id_ProveidorsGrupsColors,
                                        pgc => pgc.Id_ProveidorsGrupsColors, (a, pgc) => new { a, pgc })
                                    .Join(preus, a => a.pgc.Id_GrupColors, at => at.Id_GrupColors, (a, at) => new { a, at })
                                    .Where(a => a.a.a.col.RowState != DataRowState.Deleted && a.at.Id_Proveidor == _id_Proveidor && a.at.IsId_SerieNull())
                                    .Select(a => a.a.a.col).ToArray();
                            }

                            // Binds the picker the same way as the table case and enables it only
                            // when at least one colour matched.
                            using (var dsColors = new DSColors())
                            {
                                dsColors.Merge(colors);

                                searchingControlColor.RowBinding = _lineaDocument;
                                searchingControlColor.BrowseDataSet = dsColors;
                                searchingControlColor.ReBinding();
                                searchingControlColor.IsEnabled = colors.Length > 0;
                            }

                            // A single candidate is chosen automatically. Here _id_GrupColors
                            // stays null, because tariff pricing does not fix a colour group for
                            // the line.
                            if (colors.Length == 1)
                            {
                                searchingControlColor.txtNoms.Text = colors.First().Nom;
                                searchingControlColor.SelectedItem = colors.First().Id_Color;
                                _id_GrupColors = null;
                                _lineaDocument["Id_Color"] = colors.First().Id_Color;
                                _id_Color = (int)_lineaDocument["Id_Color"];
                            }
                            else
                            {
                                // With zero or several candidates the user must choose, so the
                                // line's colour is cleared. The picker is reset to DBNull only if
                                // it still holds a value.
                                _id_GrupColors = null;
                                _lineaDocument["Id_Color"] = DBNull.Value;
                                _id_Color = null;
                                // The name box is cleared only if the picker still holds a
                                // selection.
                                if (searchingControlColor.SelectedItem != null)
                                {
                                    searchingControlColor.txtNoms.Text = string.Empty;
                                    searchingControlColor.SelectedItem = DBNull.Value;
                                    _id_Color = null;
                                }
                            }
                        }

                    }
                }
            }
            // Refreshes the description in every case, including when the series was cleared,
            // since the text was emptied earlier.
            ActualitzarDescripcio();
        }
    }
}
