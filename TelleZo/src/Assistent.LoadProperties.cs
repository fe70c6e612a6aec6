/*
 * Fills the assistant window's editors from the current document line (_lineaDocument), narrowing
 * each search control's choices through the one before it. Proveidors are limited to those linked
 * to the article in _docArticlesIntern. Series are limited to those linked to the line's
 * proveidor. Colours are limited to that proveidor's colour groups, matched against the article's
 * Taules or ArticlesTarifes rows. Series and colour are filled only when the line also has a
 * proveidor. Along the way the method records _idProveidorAnt, _idSeriaAnt, _nomSerieAnt and
 * _idGrupColors, then copies quantity, reference, description and location into the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using System.Data;
using Sys.CoreGestor.BLL.Articles;
using System.Linq;
using Sys.CoreGestor.DAL.Series;
using System.Windows.Forms;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace TelleZo
{
    /// <summary>
    /// Interaction logic for Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {
        #region Methods

        #region Private Methods

        private void LoadProperties()
        {
            // With no current line nothing is touched, so every control keeps whatever it already
            // showed.
            if (_lineaDocument != null)
            {
                long? idProveidor = null;
                // An empty Id_Proveidor leaves idProveidor null, which later skips both the series
                // and colour blocks; _idProveidorAnt then keeps its earlier value.
                if (!Functions.IsEmptyOrNull(_lineaDocument["Id_Proveidor"]))
                {
                    // long.Parse on the cell's text throws if the stored value is not a whole
                    // number.
                    idProveidor = long.Parse(_lineaDocument["Id_Proveidor"].ToString());
                    _idProveidorAnt = idProveidor.Value;
                }

                // Proveidors are reloaded on every call, whereas series and colours below load
                // only when their gestor is not yet Loaded.
                gestorProveidors.fillAllProveidors();
                // Inner join: a proveidor appears once for each live ArticlesProveidors row of
                // _Id_Article that points at it; rows deleted on either side are dropped.
                var items = (from proveidor in gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>()
                             join articleproveidors in _docArticlesIntern.ArticlesProveidors on
                             proveidor.Id_Proveidor equals articleproveidors.Id_Proveidor
                             select new { proveidor, articleproveidors }).Where(a => a.proveidor.RowState != DataRowState.Deleted && a.articleproveidors.RowState != DataRowState.Deleted && a.articleproveidors.Id_Article == _Id_Article).Select(a => a.proveidor).ToArray();
                using (DSEntitats dsp = new DSEntitats())
                {
                    dsp.Merge(items);
                    searchingControlProveidor.BrowseDataSet = dsp;
                    searchingControlProveidor.RowBinding = _lineaDocument;
                    searchingControlProveidor.ReBinding();
                    // The proveidor control is disabled when the article has no live proveidor
                    // links, but it is still bound to the line.
                    searchingControlProveidor.IsEnabled = (dsp.ProveidorsVista.Rows.Count > 0);
                }

                int? idSeria = null;
                // Series needs both a stored Id_Serie and the proveidor parsed above.
                if (!Functions.IsEmptyOrNull(_lineaDocument["Id_Serie"]) && idProveidor != null)
                {
                    idSeria = int.Parse(_lineaDocument["Id_Serie"].ToString());
                    _idSeriaAnt = idSeria.Value;
                    if (!gestorSeries.Loaded)
                        gestorSeries.fillAllSeries();
                    // Series → ArticleProveidorSerie → ArticlesProveidors; the filter checks
                    // Id_Proveidor and row states only, not Id_Article.
                    var items2 = (from serie in gestorSeries.DataSet.Series.Cast<DSSeries.SeriesRow>()
                                  join articleproveidorserie in _docArticlesIntern.ArticleProveidorSerie on
                                  serie.Id_Serie equals articleproveidorserie.Id_Serie
                                  select new { serie, articleproveidorserie }).Join(_docArticlesIntern.ArticlesProveidors, a => a.articleproveidorserie.Id_ArticleProveidor, articleproveidors => articleproveidors.Id_ArticleProveidor, (a, articleproveidors) => new { a, articleproveidors }).Where(a => a.a.serie.RowState != DataRowState.Deleted && a.a.articleproveidorserie.RowState != DataRowState.Deleted && a.articleproveidors.RowState != DataRowState.Deleted && a.articleproveidors.Id_Proveidor == idProveidor.Value).Select(a => a.a.serie).ToArray();
                    using (DSSeries ds = new DSSeries())
                    {
                        ds.Merge(items2);
                        try
                        { 
                            // First throws when the saved series is not among the offered ones.
                            // The exception is swallowed, so _nomSerieAnt then keeps its previous
                            // value.
                            _nomSerieAnt = ds.Series.First(s => s.RowState != DataRowState.Deleted && s.Id_Serie == _idSeriaAnt).Nom; 
                        }
                        catch { }
                        searchingControlSerie.BrowseDataSet = ds;
                        searchingControlSerie.RowBinding = _lineaDocument;
                        searchingControlSerie.ReBinding();
                        // Unlike the proveidor control, this one is enabled even when no series
                        // matched.
                        searchingControlSerie.IsEnabled = true;
                        // The cast needs ReBinding to have selected an item from the line's Id_Serie; a
                        // null selection is skipped.
                        if (searchingControlSerie.SelectedItem != null)
                            gestorAuxSeries.fillSerie((int)searchingControlSerie.SelectedItem);
                    }
                }

                // Colours need a stored Id_Color and a proveidor. When the series block was
                // skipped, _idSeriaAnt still holds the value from an earlier call, and the Taula
                // branch filters on it.
                if (!Functions.IsEmptyOrNull(_lineaDocument["Id_Color"]) && idProveidor != null)
                {
                    if (!gestorColores.Loaded)
                        gestorColores.fillAllColor();
                    DSEntitats dse = new DSEntitats();
                    dse = gestorProveidors.getProveidor(idProveidor.Value);
                    DSColors.ColorsRow[] colors;

                    Article article = new Article();
                    // fillPreus loads the Taules and ArticlesTarifes rows that the joins below
                    // read, for gestorArticles.FilaArticle rather than _Id_Article.
                    article.fillPreus(gestorArticles.FilaArticle.Id_Article);
                    // With calculation type Taula, colours come from the article's Taules rows for the
                    // saved supplier and series. Other types use ArticlesTarifes.
                    if (gestorArticles.FilaArticle.Id_TipusCalcul == (int)Article.TipoCalculo.Taula)
                    {
                        // Colors → RelacioGrupColorProveidorColor → ProveidorsGrupsColors →
                        // Taules, all by Id_GrupColors. A colour is kept for each Taules row of
                        // this article, _idProveidorAnt and _idSeriaAnt, so it can repeat across
                        // rows.
                        colors = (from col in gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>()
                                  join rgcp in dse.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>() on
                                  col.Id_Color equals rgcp.Id_Color
                                  select new { col, rgcp }).Join(dse.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), a => a.rgcp.Id_ProveidorsGrupsColors, pgc => pgc.Id_ProveidorsGrupsColors, (a, pgc) => new { a, pgc }).Join(article.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>(), a => a.pgc.Id_GrupColors, t => t.Id_GrupColors, (a, t) => new { a, t }).Where(a => a.a.a.col.RowState != DataRowState.Deleted && a.t.Id_Proveidor == _idProveidorAnt && a.t.Id_Serie == _idSeriaAnt && a.t.Id_Article == gestorArticles.FilaArticle.Id_Article).Select(a => a.a.a.col).ToArray();
                    }
                    else
                    {
                        // For other calculation types, the series currently selected in its
                        // control picks which tariff rows apply.
                        if (searchingControlSerie.SelectedItem != null)
                        {
                            // Only tariff rows whose Id_Serie is set and equals the selected
                            // series count.
                            colors = (from col in gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>()
                                      join rgcp in dse.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>() on
                                      col.Id_Color equals rgcp.Id_Color
                                      select new { col, rgcp }).Join(dse.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), a => a.rgcp.Id_ProveidorsGrupsColors, pgc => pgc.Id_ProveidorsGrupsColors, (a, pgc) => new { a, pgc }).Join(article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(), a => a.pgc.Id_GrupColors, at => at.Id_GrupColors, (a, at) => new { a, at }).Where(a => a.a.a.col.RowState != DataRowState.Deleted && a.at.Id_Proveidor == _idProveidorAnt && !a.at.IsId_SerieNull() && a.at.Id_Serie == (int)searchingControlSerie.SelectedItem).Select(a => a.a.a.col).ToArray();
                        }
                        else
                        {
                            // With no series selected, only tariff rows with a null Id_Serie
                            // count, so series-specific tariffs never offer colours here.
                            colors = (from col in gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>()
                                      join rgcp in dse.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>() on
                                      col.Id_Color equals rgcp.Id_Color
                                      select new { col, rgcp }).Join(dse.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), a => a.rgcp.Id_ProveidorsGrupsColors, pgc => pgc.Id_ProveidorsGrupsColors, (a, pgc) => new { a, pgc }).Join(article.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(), a => a.pgc.Id_GrupColors, at => at.Id_GrupColors, (a, at) => new { a, at }).Where(a => a.a.a.col.RowState != DataRowState.Deleted && a.at.Id_Proveidor == _idProveidorAnt && a.at.IsId_SerieNull()).Select(a => a.a.a.col).ToArray();
                        }
                    }

                    // Here RowBinding is set before BrowseDataSet, the reverse of the order used
                    // for proveidor and series.
                    searchingControlColor.RowBinding = _lineaDocument;
                    using (DSColors dsc = new DSColors())
                    {
                        dsc.Merge(colors);
                        searchingControlColor.BrowseDataSet = dsc;
                        searchingControlColor.ReBinding();
                        // Enabled even if the joins produced no colours.
                        searchingControlColor.IsEnabled = true;
                        // As with series, the cast runs only when the line's Id_Colour was found among
                        // the offered colours.
                        if (searchingControlColor.SelectedItem != null)
                            gestorAuxColores.fillColor((int)searchingControlColor.SelectedItem);
                    }

                    Sys.CoreGestor.DAL.Entitats.DSEntitats.RelacioGrupColorProveidorColorRow[] rows;
                    // Finds the proveidor's group links for the line's colour. For example, colour
                    // 7 in groups A and B of proveidor 3 yields two rows, and the first in table
                    // order wins.
                    rows = dse.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Where(rgcp => rgcp.RowState != DataRowState.Deleted && rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == idProveidor.Value && rgcp.Id_Color == int.Parse(_lineaDocument["Id_Color"].ToString())).ToArray();
                    // ToArray never returns null, so only the length decides. With no link the
                    // group is cleared to null.
                    if (rows != null && rows.Length > 0)
                    {
                        _idGrupColors = rows.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                    }
                    else
                        _idGrupColors = null;

                    // The article and the proveidor dataset are disposed by hand because, unlike
                    // the browse datasets, they are not in using blocks.
                    article.Dispose();
                    dse.Dispose();
                }
                // Each field is copied only when non-empty, so an empty cell leaves the control's
                // current value. double.Parse follows the current culture's decimal separator.
                if (!Functions.IsEmptyOrNull(_lineaDocument["Quantitat"])) TxtQuantitat.Value = double.Parse(_lineaDocument["Quantitat"].ToString());
                if (!Functions.IsEmptyOrNull(_lineaDocument["ReferenciaArticle"])) LbNomFinestra.Text = _lineaDocument["ReferenciaArticle"].ToString();
                if (!Functions.IsEmptyOrNull(_lineaDocument["Descripcio"])) LbDescripcioFinestra.Text = _lineaDocument["Descripcio"].ToString();
                if (!Functions.IsEmptyOrNull(_lineaDocument["Ubicacio"])) TxtUbicacio.Text = _lineaDocument["Ubicacio"].ToString();
            }
        }

        #endregion

        #endregion
    }
}
