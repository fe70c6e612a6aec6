/*
 * Recomputes which series and colours a material document line may use after its supplier changes,
 * and picks defaults for them. The article's calculation type decides whether the candidates come
 * from Taules rows or from ArticlesTarifes rows. Those rows are joined with the series,
 * supplier-series, supplier colour-group and colour tables. The chosen Id_Serie and Id_Color are
 * written into _lineaDocument and mirrored in _id_Serie and _id_GrupColors. The series and colour
 * search controls are then rebound to fresh datasets that hold only the allowed rows, and enabled
 * or disabled. After that the price is reset and searchingControlSerie_ValueChanged is invoked,
 * with ActualitzarDescripcio run last.
 */
namespace TelleZo.Editors.Documents
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Data;

    using Telerik.Windows.Controls;
    using Telerik.Windows.Data;

    using Sys.CoreGestor.BLL.Articles;


    using TelleZo.Controls;
    using Sys.CoreGestor.DAL.FamiliesArticles;
    using Sys.CoreGestor.DAL.Colors;
    using Sys.CoreGestor.BLL.Colors;
    using Sys.CoreGestor.DAL.Entitats;
    using Sys.CoreGestor.DAL.Series;



    public partial class MaterialDocument : Window
    {
        /// <summary>
        /// Series are settled before colours because the colour queries read both the series
        /// control's SelectedItem and the row's Id_Serie, which the series step sets.
        /// </summary>
        private void searchingControlProveidor_ValueChanged(SearchingControl sender, EventArgs e)
        {
            // With no supplier on the line, the series and colour state is left as it was and only
            // ActualitzarDescripcio runs.
            if (!Functions.IsEmptyOrNull(_lineaDocument["Id_Proveidor"]))
            {
                // series stays null on the non-Taula path when this supplier has tariff rows
                // without a series, or when no tariff row names a series at all. Null, unlike an
                // empty array, is what later clears Id_Serie through the else branch of the series
                // block.
                DSSeries.SeriesRow[] series = null;
                TxtDescripcio.Text = "";
                Imatge.Children.Clear();
                // The cast unboxes, so the column must hold a boxed long or it throws. Most
                // queries below read _id_Proveidor.Value.
                _id_Proveidor = (long)_lineaDocument["Id_Proveidor"];
                // The series table is filled once and reused; every series join below reads
                // _gestorSeries.DataSet.Series in memory.
                if (!_gestorSeries.Loaded)
                {
                    _gestorSeries.fillAllSeries();
                }
                // Id_TipusCalcul Taula takes the series from the Taules rows. Every other value takes
                // them from ArticlesTarifes, where a row without a series means the supplier
                // prices the article without one.
                if (_gestorArticles.FilaArticle.Id_TipusCalcul == (int)Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Taula)
                {
                    // Only live Taules rows that carry a series take part. They are not filtered
                    // by supplier here; that restriction comes from the ArticlesProveidors join.
                    DSFamiliesArticles.TaulesRow[] taules = _gestorArticles.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>().Where(rowTarifa => rowTarifa.RowState != DataRowState.Deleted && !rowTarifa.IsId_SerieNull()).ToArray();
                    // A series qualifies when it is linked through ArticleProveidorSerie, appears
                    // in a Taules row, and its link row belongs to an ArticlesProveidors row of
                    // this supplier, with deleted rows skipped. Join yields one element per
                    // matching combination, so a series reached through two Taules rows appears
                    // twice and Length counts both.
                    series = _gestorSeries.DataSet.Series.Cast<DSSeries.SeriesRow>().Join(_gestorArticles.DataSet.ArticleProveidorSerie, serie => serie.Id_Serie, articleproveidorserie => articleproveidorserie.Id_Serie, (serie, articleproveidorserie) => new { serie, articleproveidorserie }).Join(taules, a => a.serie.Id_Serie, tarifes => tarifes.Id_Serie, (a, tarifes) => new { a, tarifes }).Join(_gestorArticles.DataSet.ArticlesProveidors, a => a.a.articleproveidorserie.Id_ArticleProveidor, articleproveidors => articleproveidors.Id_ArticleProveidor, (a, articleproveidors) => new { a, articleproveidors }).Where(a => a.a.a.serie.RowState != DataRowState.Deleted && a.a.a.articleproveidorserie.RowState != DataRowState.Deleted && a.articleproveidors.RowState != DataRowState.Deleted && a.articleproveidors.Id_Proveidor == _id_Proveidor.Value).Select(a => a.a.a.serie).ToArray();
                    if (series.Length != 0)
                    {
                        // Same join with the Predeterminat flag added, giving the series marked as
                        // default for this supplier.
                        DSSeries.SeriesRow[] defaultSeries = _gestorSeries.DataSet.Series.Cast<DSSeries.SeriesRow>().Join(_gestorArticles.DataSet.ArticleProveidorSerie, serie => serie.Id_Serie, articleproveidorserie => articleproveidorserie.Id_Serie, (serie, articleproveidorserie) => new { serie, articleproveidorserie }).Join(taules, a => a.serie.Id_Serie, tarifes => tarifes.Id_Serie, (a, tarifes) => new { a, tarifes }).Join(_gestorArticles.DataSet.ArticlesProveidors, a => a.a.articleproveidorserie.Id_ArticleProveidor, articleproveidors => articleproveidors.Id_ArticleProveidor, (a, articleproveidors) => new { a, articleproveidors }).Where(a => a.a.a.serie.RowState != DataRowState.Deleted && a.a.a.articleproveidorserie.RowState != DataRowState.Deleted && a.articleproveidors.RowState != DataRowState.Deleted && a.articleproveidors.Id_Proveidor == _id_Proveidor.Value && a.a.a.articleproveidorserie.Predeterminat).Select(a => a.a.a.serie).ToArray();
                        // Order of choice: the first default series, else the only candidate when
                        // exactly one joined row exists, else no series. Example: candidates [A,
                        // B] with B marked Predeterminat give B; [A] with no default gives A; [A,
                        // B] with no default give DBNull.
                        if (defaultSeries.Length != 0)
                        {
                            _id_Serie = defaultSeries.First().Id_Serie;
                            _lineaDocument["Id_Serie"] = defaultSeries.First().Id_Serie;
                        }
                        else
                        {
                            if (series.Length == 1)
                            {
                                _lineaDocument["Id_Serie"] = series.First().Id_Serie;
                                _id_Serie = series.First().Id_Serie;
                            }
                            else
                            {
                                // Several candidates and no default leave the line without a
                                // series, while the control still lists all candidates.
                                _lineaDocument["Id_Serie"] = DBNull.Value;
                                _id_Serie = null;
                            }
                        }
                    }
                    else
                    {
                        // series is an empty array here, not null, so the block below rebinds the
                        // control to an empty set and disables it.
                        _lineaDocument["Id_Serie"] = DBNull.Value;
                        _id_Serie = null;
                    }
                }
                else
                {
                    // Tariff rows of this supplier that have no series. If any exist, the series
                    // lookup is skipped and series stays null.
                    DSFamiliesArticles.ArticlesTarifesRow[] taules = _gestorArticles.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>().Where(rowTarifa => rowTarifa.RowState != DataRowState.Deleted && rowTarifa.IsId_SerieNull() && rowTarifa.Id_Proveidor == _id_Proveidor.Value).ToArray();
                    if (taules.Length == 0)
                    {
                        // Fallback to every live tariff row that names a series, for any supplier;
                        // the ArticlesProveidors join below restricts the result to this supplier.
                        taules = _gestorArticles.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>().Where(rowTarifa => rowTarifa.RowState != DataRowState.Deleted && !rowTarifa.IsId_SerieNull()).ToArray();
                        // No series-bound tariff rows either, so series also stays null.
                        if (taules.Length != 0)
                        {
                            // Same candidate join as the Taula path, with ArticlesTarifes rows in
                            // place of Taules rows.
                            series = _gestorSeries.DataSet.Series.Cast<DSSeries.SeriesRow>().Join(_gestorArticles.DataSet.ArticleProveidorSerie, serie => serie.Id_Serie, articleproveidorserie => articleproveidorserie.Id_Serie, (serie, articleproveidorserie) => new { serie, articleproveidorserie }).Join(taules, a => a.serie.Id_Serie, tarifa => tarifa.Id_Serie, (a, tarifa) => new { a, tarifa }).Join(_gestorArticles.DataSet.ArticlesProveidors, a => a.a.articleproveidorserie.Id_ArticleProveidor, articleproveidors => articleproveidors.Id_ArticleProveidor, (a, articleproveidors) => new { a, articleproveidors }).Where(a => a.a.a.serie.RowState != DataRowState.Deleted && a.a.a.articleproveidorserie.RowState != DataRowState.Deleted && a.articleproveidors.RowState != DataRowState.Deleted && a.articleproveidors.Id_Proveidor == _id_Proveidor.Value).Select(a => a.a.a.serie).ToArray();
                            if (series.Length != 0)
                            {
                                // Default series among those candidates, chosen in the same order
                                // as on the Taula path.
                                DSSeries.SeriesRow[] defaultSeries = _gestorSeries.DataSet.Series.Cast<DSSeries.SeriesRow>().Join(_gestorArticles.DataSet.ArticleProveidorSerie, serie => serie.Id_Serie, articleproveidorserie => articleproveidorserie.Id_Serie, (serie, articleproveidorserie) => new { serie, articleproveidorserie }).Join(taules, a => a.serie.Id_Serie, tarifes => tarifes.Id_Serie, (a, tarifes) => new { a, tarifes }).Join(_gestorArticles.DataSet.ArticlesProveidors, a => a.a.articleproveidorserie.Id_ArticleProveidor, articleproveidors => articleproveidors.Id_ArticleProveidor, (a, articleproveidors) => new { a, articleproveidors }).Where(a => a.a.a.serie.RowState != DataRowState.Deleted && a.a.a.articleproveidorserie.RowState != DataRowState.Deleted && a.articleproveidors.RowState != DataRowState.Deleted && a.articleproveidors.Id_Proveidor == _id_Proveidor.Value && a.a.a.articleproveidorserie.Predeterminat).Select(a => a.a.a.serie).ToArray();
                                if (defaultSeries.Length != 0)
                                {
                                    _id_Serie = defaultSeries.First().Id_Serie;
                                    _lineaDocument["Id_Serie"] = defaultSeries.First().Id_Serie;
                                }
                                else
                                {
                                    if (series.Length == 1)
                                    {
                                        _lineaDocument["Id_Serie"] = series.First().Id_Serie;
                                        _id_Serie = series.First().Id_Serie;
                                    }
                                    else
                                    {
                                        _lineaDocument["Id_Serie"] = DBNull.Value;
                                        _id_Serie = null;
                                    }
                                }
                            }
                            else
                            {
                                // Tariff rows name series but none reach this supplier. That gives
                                // an empty array, so the control is disabled through the non-null
                                // branch below.
                                _lineaDocument["Id_Serie"] = DBNull.Value;
                                _id_Serie = null;
                            }
                        }
                    }
                }

                searchingControlSerie.Owner = this;
                searchingControlSerie.RowBinding = _lineaDocument;
                // The temporary DSSeries holds only the candidate series, so the browse list
                // offers nothing else.
                using (DSSeries ds = new DSSeries())
                {
                    if (series != null)
                    {
                        // Merge copies the candidate rows into the new dataset. Duplicates from
                        // the join are folded together only if its Series table has a primary key.
                        ds.Merge(series);

                        searchingControlSerie.BrowseDataSet = ds;
                        searchingControlSerie.ReBinding();
                        // Enabled only with at least one candidate; with none, the browse dataset
                        // is dropped as well.
                        searchingControlSerie.IsEnabled = series.Length != 0;
                        if (series.Length == 0)
                        {
                            searchingControlSerie.BrowseDataSet = null;
                        }
                        // The series handler runs here with the chosen Id_Serie already in the
                        // row, and again at the end once the colour control is rebuilt.
                        searchingControlSerie_ValueChanged(searchingControlSerie, null);
                    }
                    else
                    {
                        // series is null, so the row's Id_Serie, the control's selection and its
                        // enabled state are all cleared without calling the series handler.
                        _lineaDocument["Id_Serie"] = DBNull.Value;
                        if (searchingControlSerie.SelectedItem != null)
                        {
                            searchingControlSerie.SelectedItem = null;
                        }
                        searchingControlSerie.IsEnabled = false;
                    }
                }

                // Fills _gestorColores for this supplier; the colour joins below read its Colors
                // table, so this call must come before them.
                _gestorColores.fillColorByProveidor(_id_Proveidor.Value);

                DSEntitats dSEntitats = new DSEntitats();
                // The supplier dataset supplies the RelacioGrupColorProveidorColor and
                // ProveidorsGrupsColors tables used by every colour query below.
                dSEntitats = _gestorProveidors.getProveidor(_id_Proveidor.Value);

                searchingControlColor.RowBinding = _lineaDocument;

                // Every branch below assigns colorsrow, so the merge after this block always
                // receives an array.
                DSColors.ColorsRow[] colorsrow = null;
                using (Article art = new Article())
                {
                    // The colour queries read art.DataSet after this call for the current article,
                    // not _gestorArticles.DataSet.
                    art.fillPreus(_gestorArticles.FilaArticle.Id_Article);
                    // The outer test is == Taula, so the first branch joins colours through Taules
                    // and the second through ArticlesTarifes. Keep both conditions in step when
                    // changing either one.
                    if (_gestorArticles.FilaArticle.Id_TipusCalcul == (int)Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Taula)
                    {
                        // rgcpDefecte holds the supplier colour relations whose first entry may
                        // become the line's default colour.
                        DSEntitats.RelacioGrupColorProveidorColorRow[] rgcpDefecte = null;
                        // A selected series narrows the relations to Taules rows of that series;
                        // without one, only Taules rows whose Id_Serie is null count.
                        if (searchingControlSerie.SelectedItem != null)
                        {
                            // Relations are joined to Taules on an anonymous (group, supplier)
                            // key. Anonymous types compare by value, so a match needs both fields
                            // equal. PerDefecte keeps only relations marked as default. The (int)
                            // cast unboxes SelectedItem and throws unless it holds a boxed int.
                            rgcpDefecte = dSEntitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                .Join(dSEntitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), rgcp => rgcp.Id_ProveidorsGrupsColors, rowProvGrupColor => rowProvGrupColor.Id_ProveidorsGrupsColors, (rgcp, rowProvGrupColor) => new { rgcp, rowProvGrupColor })
                                .Join(art.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>(), a => new { Id_GrupColor = a.rowProvGrupColor.Id_GrupColors, Id_Proveidor = a.rowProvGrupColor.Id_Proveidor }, taula => new { Id_GrupColor = taula.Id_GrupColors, Id_Proveidor = taula.Id_Proveidor }, (a, taula) => new { a, taula })
                                .Where(a => a.a.rgcp.RowState != DataRowState.Deleted && a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _id_Proveidor.Value && !a.taula.IsId_SerieNull() && a.taula.Id_Serie == (int)searchingControlSerie.SelectedItem && a.a.rgcp.PerDefecte).Select(a => a.a.rgcp)
                                .ToArray();
                            // No default relation for that series: fall back to any relation of
                            // this supplier whose group is priced under the series. The first of
                            // these is then used as the default.
                            if (rgcpDefecte != null && rgcpDefecte.Length == 0)
                            {
                                rgcpDefecte = dSEntitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                .Join(dSEntitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), rgcp => rgcp.Id_ProveidorsGrupsColors, rowProvGrupColor => rowProvGrupColor.Id_ProveidorsGrupsColors, (rgcp, rowProvGrupColor) => new { rgcp, rowProvGrupColor })
                                .Join(art.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>(), a => new { Id_GrupColor = a.rowProvGrupColor.Id_GrupColors, Id_Proveidor = a.rowProvGrupColor.Id_Proveidor }, taula => new { Id_GrupColor = taula.Id_GrupColors, Id_Proveidor = taula.Id_Proveidor }, (a, taula) => new { a, taula })
                                .Where(a => a.a.rgcp.RowState != DataRowState.Deleted && a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _id_Proveidor.Value && !a.taula.IsId_SerieNull() && a.taula.Id_Serie == (int)searchingControlSerie.SelectedItem).Select(a => a.a.rgcp)
                                .ToArray();
                            }
                            // The selectable colours join on the colour group only, then filter by
                            // supplier, Id_Serie from the row (an int, or DBNull when no series is
                            // chosen, which matches nothing), and the current article.
                            colorsrow = _gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>()
                                .Join(dSEntitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>(), col => col.Id_Color, rgcp => rgcp.Id_Color, (col, rgcp) => new { col, rgcp })
                                .Join(dSEntitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), a => a.rgcp.Id_ProveidorsGrupsColors, pgc => pgc.Id_ProveidorsGrupsColors, (a, pgc) => new { a, pgc })
                                .Join(art.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>(), a => a.pgc.Id_GrupColors, t => t.Id_GrupColors, (a, t) => new { a, t })
                                .Where(a => a.a.a.col.RowState != DataRowState.Deleted && a.t.Id_Proveidor == _id_Proveidor.Value && !a.t.IsId_SerieNull() && a.t.Id_Serie.Equals(_lineaDocument["Id_Serie"]) && a.t.Id_Article == _gestorArticles.FilaArticle.Id_Article).Select(a => a.a.a.col).ToArray();
                        }
                        else
                        {
                            // Same pair of queries for the case with no selected series, matching
                            // Taules rows without a series. Comparing with the nullable
                            // _id_Proveidor uses lifted equality, which is false when it has no
                            // value.
                            rgcpDefecte = dSEntitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                .Join(dSEntitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), rgcp => rgcp.Id_ProveidorsGrupsColors, rowProvGrupColor => rowProvGrupColor.Id_ProveidorsGrupsColors, (rgcp, rowProvGrupColor) => new { rgcp, rowProvGrupColor })
                                .Join(art.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>(), a => new { Id_GrupColor = a.rowProvGrupColor.Id_GrupColors, Id_Proveidor = a.rowProvGrupColor.Id_Proveidor }, taula => new { Id_GrupColor = taula.Id_GrupColors, Id_Proveidor = taula.Id_Proveidor }, (a, taula) => new { a, taula })
                                .Where(a => a.a.rgcp.RowState != DataRowState.Deleted && a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _id_Proveidor && a.taula.IsId_SerieNull() && a.a.rgcp.PerDefecte).Select(a => a.a.rgcp)
                                .ToArray();
                            if (rgcpDefecte != null && rgcpDefecte.Length == 0)
                            {
                                rgcpDefecte = dSEntitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                               .Join(dSEntitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), rgcp => rgcp.Id_ProveidorsGrupsColors, rowProvGrupColor => rowProvGrupColor.Id_ProveidorsGrupsColors, (rgcp, rowProvGrupColor) => new { rgcp, rowProvGrupColor })
                               .Join(art.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>(), a => new { Id_GrupColor = a.rowProvGrupColor.Id_GrupColors, Id_Proveidor = a.rowProvGrupColor.Id_Proveidor }, taula => new { Id_GrupColor = taula.Id_GrupColors, Id_Proveidor = taula.Id_Proveidor }, (a, taula) => new { a, taula })
                               .Where(a => a.a.rgcp.RowState != DataRowState.Deleted && a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _id_Proveidor && a.taula.IsId_SerieNull()).Select(a => a.a.rgcp)
                               .ToArray();
                            }
                            // Colours of groups priced without a series for this supplier. Unlike
                            // the selected-series query, no article filter is applied here.
                            colorsrow = _gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>()
                                .Join(dSEntitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>(), col => col.Id_Color, rgcp => rgcp.Id_Color, (col, rgcp) => new { col, rgcp })
                                .Join(dSEntitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), a => a.rgcp.Id_ProveidorsGrupsColors, pgc => pgc.Id_ProveidorsGrupsColors, (a, pgc) => new { a, pgc })
                                .Join(art.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>(), a => a.pgc.Id_GrupColors, at => at.Id_GrupColors, (a, at) => new { a, at })
                                .Where(a => a.a.a.col.RowState != DataRowState.Deleted && a.at.Id_Proveidor == _id_Proveidor && a.at.IsId_SerieNull()).Select(a => a.a.a.col).ToArray();
                        }
                        // Default colour rule. If the series control is enabled and shows a name,
                        // the first relation sets Id_Color and _id_GrupColors. If it is enabled
                        // but blank, the colour is cleared. If it is disabled, the first relation
                        // sets the colour. When no relation is found, the existing Id_Color is
                        // kept.
                        if (searchingControlSerie.IsEnabled)
                        {
                            if (searchingControlSerie.txtNoms.Text != string.Empty)
                            {
                                if (rgcpDefecte != null && rgcpDefecte.Length != 0)
                                {
                                    _lineaDocument["Id_Color"] = rgcpDefecte.First().Id_Color;
                                    _id_GrupColors = rgcpDefecte.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                                }
                            }
                            else
                            {
                                // The colour text, _id_GrupColors and Id_Color are cleared
                                // together, so none of them keeps a value from the previous
                                // supplier.
                                searchingControlColor.txtNoms.Text = String.Empty;
                                _id_GrupColors = null;
                                _lineaDocument["Id_Color"] = DBNull.Value;
                            }
                        }
                        else
                        {
                            if (rgcpDefecte != null && rgcpDefecte.Length != 0)
                            {
                                _lineaDocument["Id_Color"] = rgcpDefecte.First().Id_Color;
                                _id_GrupColors = rgcpDefecte.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                            }
                        }
                    }
                    else
                    {
                        // Mirrors the Taula branch with ArticlesTarifes rows in place of Taules
                        // rows, using the same default and fallback order.
                        DSEntitats.RelacioGrupColorProveidorColorRow[] rgcpDefecte = null;
                        if (searchingControlSerie.SelectedItem != null)
                        {
                            rgcpDefecte = dSEntitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                .Join(dSEntitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), rgcp => rgcp.Id_ProveidorsGrupsColors, rowProvGrupColor => rowProvGrupColor.Id_ProveidorsGrupsColors, (rgcp, rowProvGrupColor) => new { rgcp, rowProvGrupColor })
                                .Join(art.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(), a => new { Id_GrupColor = a.rowProvGrupColor.Id_GrupColors, Id_Proveidor = a.rowProvGrupColor.Id_Proveidor }, taula => new { Id_GrupColor = taula.Id_GrupColors, Id_Proveidor = taula.Id_Proveidor }, (a, taula) => new { a, taula })
                                .Where(a => a.a.rgcp.RowState != DataRowState.Deleted && a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _id_Proveidor.Value && !a.taula.IsId_SerieNull() && a.taula.Id_Serie == (int)searchingControlSerie.SelectedItem && a.a.rgcp.PerDefecte).Select(a => a.a.rgcp)
                                .ToArray();
                            if (rgcpDefecte != null && rgcpDefecte.Length == 0)
                            {
                                rgcpDefecte = dSEntitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                               .Join(dSEntitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), rgcp => rgcp.Id_ProveidorsGrupsColors, rowProvGrupColor => rowProvGrupColor.Id_ProveidorsGrupsColors, (rgcp, rowProvGrupColor) => new { rgcp, rowProvGrupColor })
                               .Join(art.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(), a => new { Id_GrupColor = a.rowProvGrupColor.Id_GrupColors, Id_Proveidor = a.rowProvGrupColor.Id_Proveidor }, taula => new { Id_GrupColor = taula.Id_GrupColors, Id_Proveidor = taula.Id_Proveidor }, (a, taula) => new { a, taula })
                               .Where(a => a.a.rgcp.RowState != DataRowState.Deleted && a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _id_Proveidor.Value && !a.taula.IsId_SerieNull() && a.taula.Id_Serie == (int)searchingControlSerie.SelectedItem).Select(a => a.a.rgcp)
                               .ToArray();
                            }
                            // Here colours are filtered by the control's SelectedItem rather than
                            // the row's Id_Serie, and no article filter is applied.
                            colorsrow = _gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>()
                                .Join(dSEntitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>(), col => col.Id_Color, rgcp => rgcp.Id_Color, (col, rgcp) => new { col, rgcp })
                                .Join(dSEntitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), a => a.rgcp.Id_ProveidorsGrupsColors, pgc => pgc.Id_ProveidorsGrupsColors, (a, pgc) => new { a, pgc })
                                .Join(art.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(), a => a.pgc.Id_GrupColors, at => at.Id_GrupColors, (a, at) => new { a, at })
                                .Where(a => a.a.a.col.RowState != DataRowState.Deleted && a.at.Id_Proveidor == _id_Proveidor.Value && !a.at.IsId_SerieNull() && a.at.Id_Serie == (int)searchingControlSerie.SelectedItem).Select(a => a.a.a.col).ToArray();
                        }
                        else
                        {
                            // No selected series: only tariff rows without a series count, with
                            // the default relation tried first and the plain relation as fallback.
                            rgcpDefecte = dSEntitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                .Join(dSEntitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), rgcp => rgcp.Id_ProveidorsGrupsColors, rowProvGrupColor => rowProvGrupColor.Id_ProveidorsGrupsColors, (rgcp, rowProvGrupColor) => new { rgcp, rowProvGrupColor })
                                .Join(art.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(), a => new { Id_GrupColor = a.rowProvGrupColor.Id_GrupColors, Id_Proveidor = a.rowProvGrupColor.Id_Proveidor }, taula => new { Id_GrupColor = taula.Id_GrupColors, Id_Proveidor = taula.Id_Proveidor }, (a, taula) => new { a, taula })
                                .Where(a => a.a.rgcp.RowState != DataRowState.Deleted && a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _id_Proveidor.Value && a.taula.IsId_SerieNull() && a.a.rgcp.PerDefecte).Select(a => a.a.rgcp)
                                .ToArray();
                            if (rgcpDefecte != null && rgcpDefecte.Length == 0)
                            {
                                rgcpDefecte = dSEntitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                               .Join(dSEntitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), rgcp => rgcp.Id_ProveidorsGrupsColors, rowProvGrupColor => rowProvGrupColor.Id_ProveidorsGrupsColors, (rgcp, rowProvGrupColor) => new { rgcp, rowProvGrupColor })
                               .Join(art.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(), a => new { Id_GrupColor = a.rowProvGrupColor.Id_GrupColors, Id_Proveidor = a.rowProvGrupColor.Id_Proveidor }, taula => new { Id_GrupColor = taula.Id_GrupColors, Id_Proveidor = taula.Id_Proveidor }, (a, taula) => new { a, taula })
                               .Where(a => a.a.rgcp.RowState != DataRowState.Deleted && a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _id_Proveidor.Value && a.taula.IsId_SerieNull()).Select(a => a.a.rgcp)
                               .ToArray();
                            }
                            // Colours of groups that this supplier prices without a series in
                            // ArticlesTarifes.
                            colorsrow = _gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>()
                                .Join(dSEntitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>(), col => col.Id_Color, rgcp => rgcp.Id_Color, (col, rgcp) => new { col, rgcp })
                                .Join(dSEntitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(), a => a.rgcp.Id_ProveidorsGrupsColors, pgc => pgc.Id_ProveidorsGrupsColors, (a, pgc) => new { a, pgc })
                                .Join(art.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(), a => a.pgc.Id_GrupColors, at => at.Id_GrupColors, (a, at) => new { a, at })
                                .Where(a => a.a.a.col.RowState != DataRowState.Deleted && a.at.Id_Proveidor == _id_Proveidor.Value && a.at.IsId_SerieNull()).Select(a => a.a.a.col).ToArray();
                        }
                        // Same default colour rule as in the Taula branch.
                        if (searchingControlSerie.IsEnabled)
                        {
                            if (searchingControlSerie.txtNoms.Text != string.Empty)
                            {
                                if (rgcpDefecte != null && rgcpDefecte.Length != 0)
                                {
                                    _lineaDocument["Id_Color"] = rgcpDefecte.First().Id_Color;
                                    _id_GrupColors = rgcpDefecte.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                                }
                            }
                            else
                            {
                                searchingControlColor.txtNoms.Text = String.Empty;
                                _id_GrupColors = null;
                                _lineaDocument["Id_Color"] = DBNull.Value;
                            }
                        }
                        else
                        {
                            if (rgcpDefecte != null && rgcpDefecte.Length != 0)
                            {
                                _lineaDocument["Id_Color"] = rgcpDefecte.First().Id_Color;
                                _id_GrupColors = rgcpDefecte.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                            }
                        }
                    }
                }
                // The colour control gets a fresh DSColors holding only the allowed colours, and
                // its previous selection is cleared before ReBinding.
                using (DSColors ds = new DSColors())
                {
                    // A colour reached through several relations or tariff rows appears once per
                    // join result, unless the Colors table has a primary key to fold the copies.
                    ds.Merge(colorsrow);
                    searchingControlColor.Owner = this;
                    searchingControlColor.BrowseDataSet = ds;
                    searchingControlColor.RowBinding = _lineaDocument;
                    if (searchingControlColor.SelectedItem != null)
                    {
                        searchingControlColor.SelectedItem = null;
                    }
                    searchingControlColor.ReBinding();
                    // With a series array (non-null), colours are enabled only if colours exist
                    // and the array is empty; without one, any colour enables the control.
                    // Example: 3 colours and 2 candidate series give disabled; 3 colours and 0
                    // series give enabled; 0 colours always give disabled.
                    if (series != null)
                        searchingControlColor.IsEnabled = colorsrow.Length != 0 && series.Length == 0;
                    else
                        searchingControlColor.IsEnabled = colorsrow.Length != 0;
                    // Any price on the line is reset to 0 whenever a supplier is set.
                    TxtPreu.Value = 0;

                    // Second run of the series handler, after the colour control and price are
                    // reset, so it reads the final Id_Serie, Id_Color and colour list.
                    searchingControlSerie_ValueChanged(searchingControlSerie, null);
                }
            }
            // Runs on every change, including when the line has no supplier.
            ActualitzarDescripcio();
        }
    }
}
