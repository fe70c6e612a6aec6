/*
 * Fills the supplier, series and color search controls of the assistant window from the current
 * complex article row. Each list holds only the choices linked to that article, and the article's
 * reference and description are then shown in the window labels. The supplier step runs first and
 * sets idProveidor, which the series step needs; the color step relies on _idProveidorAnt, set by
 * that same supplier step. Along the way it stores the article's current supplier, series, series
 * name and color group in _idProveidorAnt, _idSeriaAnt, _nomSerieAnt and _idGrupColors. Each
 * control gets a fresh dataset, its bound row and a ReBinding call before it is enabled.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Sys.CoreGestor.BLL.Articles;
using Telerik.Windows.Data;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL;
using System.Data;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticlesTableAdapters;
using Sys.CoreGestor.DAL.Entitats.DSEntitatsTableAdapters;
using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.DAL.Series;
using Sys.CoreGestor.DAL.Series.DSSeriesTableAdapters;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Colors.DSColorsTableAdapters;


namespace TelleZo
{
    /// <summary>
    /// Lógica de interacción para Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {
        /// <summary>
        /// Does nothing when _rowArticleComplex is null. Each block below runs only when its id
        /// column on the row is not null, so a control whose value is unset keeps its previous data
        /// and enabled state.
        /// </summary>
        void LoadPropertiesArticleComplex()
        {
            if (_rowArticleComplex != null)
            {
                // Stays null when the row has no supplier, which also skips the series block
                // below.
                long? idProveidor = null;

                if (!_rowArticleComplex.IsId_ProveidorNull())
                {
                    idProveidor = _rowArticleComplex.Id_Proveidor;
                    _idProveidorAnt = idProveidor.Value;
                    // Reloads every supplier on each call, unlike series and colors, which load
                    // only when their manager is not Loaded.
                    gestorProveidors.fillAllProveidors();
                    // Keeps only suppliers that have a non-deleted ArticlesProveidors row for this
                    // article, so the control offers just the article's own suppliers.
                    var query = from proveidor in gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>()
                                join articleproveidors in _docArticlesIntern.ArticlesProveidors
                                on proveidor.Id_Proveidor equals articleproveidors.Id_Proveidor
                                where proveidor.RowState != System.Data.DataRowState.Deleted && articleproveidors.RowState != System.Data.DataRowState.Deleted &&
                                articleproveidors.Id_Article == _rowArticleComplex.Id_Article
                                select proveidor;

                    var tableSearch = new DSEntitats();
                    // Merging the matched rows into a new DSEntitats gives the control its own
                    // dataset rather than the manager's full table.
                    tableSearch.Merge(query.ToArray());
                    searchingControlProveidor.BrowseDataSet = tableSearch;
                    searchingControlProveidor.RowBinding = _rowArticleComplex;
                    searchingControlProveidor.ReBinding();
                    searchingControlProveidor.IsEnabled = true;
                }

                // Series are filtered by the supplier read above, not by the article directly. A
                // series qualifies when an ArticleProveidorSerie row links it to any non-deleted
                // ArticlesProveidors row of that supplier.
                if (!_rowArticleComplex.IsId_SerieNull() && idProveidor != null)
                {
                    var tableSearch = new DSFamiliesArticles();
                    _idSeriaAnt = _rowArticleComplex.Id_Serie;
                    if (!gestorSeries.Loaded) gestorSeries.fillAllSeries();
                    var query = from serie in gestorSeries.DataSet.Series.Cast<DSSeries.SeriesRow>()
                                join articleproveidorserie in _docArticlesIntern.ArticleProveidorSerie
                                on serie.Id_Serie equals articleproveidorserie.Id_Serie
                                join articleproveidors in _docArticlesIntern.ArticlesProveidors
                                on articleproveidorserie.Id_ArticleProveidor equals articleproveidors.Id_ArticleProveidor
                                where serie.RowState != System.Data.DataRowState.Deleted && articleproveidorserie.RowState != System.Data.DataRowState.Deleted &&
                                articleproveidors.RowState != System.Data.DataRowState.Deleted && articleproveidors.Id_Proveidor == idProveidor.Value
                                select serie;

                    var tableSerie = new DSSeries();
                    tableSerie.Merge(query.ToArray());

                    // First throws when the current series is not among that supplier's series.
                    // The empty catch then leaves _nomSerieAnt as it was, and the control is still
                    // loaded.
                    try
                    {
                        _nomSerieAnt = tableSerie.Series.First(s => s.RowState != System.Data.DataRowState.Deleted && s.Id_Serie == _idSeriaAnt).Nom;
                    }
                    catch { } // No se encontraron series de ese proveedor

                    searchingControlSerie.BrowseDataSet = tableSerie;
                    searchingControlSerie.RowBinding = _rowArticleComplex;
                    searchingControlSerie.ReBinding();
                    searchingControlSerie.IsEnabled = true;
                }

                // Because of the supplier check here, the first block has already run, so
                // _idProveidorAnt in the queries below equals idProveidor.
                if (!_rowArticleComplex.IsId_ColorNull() && !_rowArticleComplex.IsId_ProveidorNull())
                {
                    idProveidor = _rowArticleComplex.Id_Proveidor;
                    if (!gestorColores.Loaded) gestorColores.fillAllColor();
                    var tableProv = new DSEntitats();
                    tableProv = gestorProveidors.getProveidor(idProveidor.Value);

                    DSColors.ColorsRow[] arrayColumnes = null;
                    var gestorTaules = new Sys.CoreGestor.BLL.Articles.Article();
                    // fillPreus loads the tables used below. Taules is read when Id_TipusCalcul is
                    // Taula, and ArticlesTarifes for every other value.
                    gestorTaules.fillPreus(gestorArticles.FilaArticle.Id_Article);
                    // Both branches join the catalog colors to the supplier's color groups. They
                    // differ only in which price table must hold a row for the group's
                    // Id_GrupColors.
                    if (gestorArticles.FilaArticle.Id_TipusCalcul == (int)Article.TipoCalculo.Taula)
                    {
                        // A color is listed when it belongs to a color group of this supplier and
                        // that group appears in Taules.
                        var queryColumnes = from col in gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>()
                                            join rgcp in tableProv.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                            on col.Id_Color equals rgcp.Id_Color
                                            join pgc in tableProv.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>()
                                            on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                            join t in gestorTaules.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>()
                                            on pgc.Id_GrupColors equals t.Id_GrupColors
                                            where col.RowState != System.Data.DataRowState.Deleted && rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _idProveidorAnt
                                            select col;
                        arrayColumnes = queryColumnes.ToArray();
                    }
                    else
                    {
                        // Same join, but the group must appear in ArticlesTarifes.
                        var queryColumnes = from col in gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>()
                                            join rgcp in tableProv.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                            on col.Id_Color equals rgcp.Id_Color
                                            join pgc in tableProv.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>()
                                            on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                            join at in gestorTaules.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>()
                                            on pgc.Id_GrupColors equals at.Id_GrupColors
                                            where col.RowState != System.Data.DataRowState.Deleted && rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _idProveidorAnt
                                            select col;
                        arrayColumnes = queryColumnes.ToArray();
                    }

                    // Here the row binding is set before the dataset, unlike the supplier and
                    // series controls; ReBinding runs after both in every case.
                    searchingControlColor.RowBinding = _rowArticleComplex;
                    var tableSearch = new DSColors();
                    tableSearch.Merge(arrayColumnes);
                    searchingControlColor.BrowseDataSet = tableSearch;
                    searchingControlColor.ReBinding();
                    searchingControlColor.IsEnabled = true;

                    // Looks up the supplier's group entry for the article's current color, so the
                    // color group is remembered apart from the browse list.
                    var arrayColorsProveidor = tableProv.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                        .Where(rgcp => rgcp.RowState != System.Data.DataRowState.Deleted && rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == idProveidor.Value && rgcp.Id_Color == _rowArticleComplex.Id_Color).ToArray();
                    if (arrayColorsProveidor != null && arrayColorsProveidor.Length > 0)
                    {
                        // With several matches, the first one's group is used; with none,
                        // _idGrupColors is cleared.
                        _idGrupColors = arrayColorsProveidor.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                    }
                    else _idGrupColors = null;

                }

                // Labels change only for non-null values, so a null reference or description
                // leaves the previous text shown.
                if (!_rowArticleComplex.IsReferenciaArticleNull()) LbNomFinestra.Text = _rowArticleComplex.ReferenciaArticle;
                if (!_rowArticleComplex.IsDescripcioNull()) LbDescripcioFinestra.Text = _rowArticleComplex.Descripcio;
            }
        }
    }
}
