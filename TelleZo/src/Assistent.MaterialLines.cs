/*
 * Lets the user change the series of a material line, keeps line amounts and grids in step when
 * line values change, reprices a line from a tariff on request, and deletes model lines.
 * SeleccionarSerieMaterial builds the list of series from the article's tariff rows for the line's
 * supplier, shows it in a picker, and on a new choice either only renames the series or clears the
 * line's colour and prices. Line_ValueChanged and item_ForceChangePrice are attached to each
 * MaterialItem; both recompute the line and then call RecalculateMaterials. The tariff id found by
 * item_ForceChangePrice is kept in _Id_Tarifa and reused on later calls.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Linq;

using Telerik.Windows.Controls;
using Sys.CoreGestor.BLL.Articles;



namespace TelleZo
{
    public partial class Assistent : Window
    {
        /// <summary>
        /// Opens a series picker for the current row of the given grid. It does nothing when there
        /// is no current row or the row has no supplier. The choices offered are only the series
        /// that appear on the article's price rows for that same supplier.
        /// </summary>
        private void SeleccionarSerieMaterial(ref RadGridView rad)
        {
            MaterialItem itemMaterial = (MaterialItem)rad.CurrentItem;
            if (itemMaterial != null)
            {
                if (itemMaterial.Id_Proveidor != null)
                {
                    var ds = new Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles();
                    // Kept so the picked value can be compared with the series the line had before
                    // the picker opened.
                    int? old_id_serie = itemMaterial.Id_Serie;
                    // The series list is loaded once and then reused; the joins below need it
                    // filled.
                    if (!gestorSeries.Loaded) gestorSeries.fillAllSeries();
                    using (var article = new Sys.CoreGestor.BLL.Articles.Article())
                    {
                        // Loads the article's price tables; the two branches below read them from
                        // article.DataSet.
                        article.fillPreus(itemMaterial.Id_Article);
                        Sys.CoreGestor.DAL.Series.DSSeries.SeriesRow[] taulaSeries = null;
                        // Square-metre priced articles store their series on Taules rows, and all
                        // other calculation types store them on ArticlesTarifes rows, so the
                        // source table depends on the line's calculation type.
                        if (itemMaterial.TipoCalculo == Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.escuadrat_por_superficie)
                        {
                            // Only live rows that actually carry a series id are used; when none
                            // exist taulaSeries stays null and the picker is left empty.
                            var taules = article.DataSet.Taules.Cast<Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.TaulesRow>().Where(tarifa => tarifa.RowState != DataRowState.Deleted && tarifa.IsId_SerieNull() == false).ToArray();
                            if(taules.Length != 0)
                            {
                                // Inner join of the series list with those rows on series id, then
                                // restricted to rows whose supplier equals the line's supplier, so
                                // a series offered by another supplier is left out.
                                taulaSeries = gestorSeries.DataSet.Series
                                    .Cast<Sys.CoreGestor.DAL.Series.DSSeries.SeriesRow>()
                                    .Join(taules,
                                        serie => serie.Id_Serie,
                                        taula => taula.Id_Serie,
                                        (serie, taula) => new { serie, taula })
                                    .Where(a => a.serie.RowState != DataRowState.Deleted && a.taula.RowState != DataRowState.Deleted && a.taula.IsId_SerieNull() == false &&
                                        a.taula.Id_Proveidor == itemMaterial.Id_Proveidor)
                                    .Select(a => a.serie).ToArray();
                            }
                        }
                        else
                        {
                            // Same selection as the other branch, but read from ArticlesTarifes.
                            var articlesTarifas = article.DataSet.ArticlesTarifes.Cast<Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesTarifesRow>().Where(tarifa => tarifa.RowState != DataRowState.Deleted && tarifa.IsId_SerieNull() == false).ToArray();
                            if(articlesTarifas.Length != 0)
                            {
                                taulaSeries = gestorSeries.DataSet.Series
                                    .Cast<Sys.CoreGestor.DAL.Series.DSSeries.SeriesRow>()
                                    .Join(articlesTarifas.Cast<Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesTarifesRow>(),
                                        serie => serie.Id_Serie,
                                        tarifa => tarifa.Id_Serie,
                                        (serie, tarifa) => new { serie, tarifa })
                                    .Where(a => a.serie.RowState != DataRowState.Deleted && a.tarifa.RowState != DataRowState.Deleted && a.tarifa.IsId_SerieNull() == false &&
                                        a.tarifa.Id_Proveidor == itemMaterial.Id_Proveidor)
                                    .Select(a => a.serie).ToArray();
                            }
                        }

                        // A fresh dataset is given to the picker, so series left from an earlier
                        // call are not shown; with no matches it stays empty.
                        Sys.CoreGestor.DAL.Series.DSSeries dsSeries = new Sys.CoreGestor.DAL.Series.DSSeries();
                        if (taulaSeries != null && taulaSeries.Length != 0)
                            dsSeries.Merge(taulaSeries);

                        searchingControlSeriesItem.BrowseDataSet = dsSeries;
                        // Preselects the line's current series so the picker opens on it.
                        searchingControlSeriesItem.SelectedItem = itemMaterial.Id_Serie;
                        searchingControlSeriesItem.ReBinding();

                        // The picker is disabled when no series match, but it is still shown
                        // below.
                        searchingControlSeriesItem.IsEnabled = taulaSeries != null && taulaSeries.Length != 0;
                        // Changes are applied only when the dialog returns true and a series is
                        // selected.
                        if (searchingControlSeriesItem.ShowForSelect() == true)
                        {
                            if (searchingControlSeriesItem.SelectedItem != null)
                            {
                                // Because old_id_serie is nullable, a line that had no series
                                // counts as changed whenever any series is picked.
                                if ((int)searchingControlSeriesItem.SelectedItem != old_id_serie)
                                {
                                    // Muntatge lines keep their colour and prices. Only the series
                                    // id and name change.
                                    if (itemMaterial.IntTipusMaterial == (int)Article.TipusMaterial.Muntatge)
                                    {
                                        itemMaterial.Id_Serie = (int)searchingControlSeriesItem.SelectedItem;
                                        itemMaterial.NomSerie = searchingControlSeriesItem.SelectedDescripcion;
                                    }
                                    else
                                    {
                                        // The two handlers are detached so that events raised
                                        // while the fields below are reset do not run repricing or
                                        // recalculation on a half-cleared line; they are attached
                                        // again at the end.
                                        itemMaterial.ForceChangePrice -= item_ForceChangePrice;
                                        itemMaterial.ValueChanged -= Line_ValueChanged;
                                        // A colour and its prices belong to the old series, so
                                        // colour, prices, VAT, amounts and discount are all set
                                        // back to zero or empty and must be chosen again.
                                        itemMaterial.Id_Color = null;
                                        itemMaterial.Id_Serie = (int)searchingControlSeriesItem.SelectedItem;
                                        itemMaterial.NomSerie = searchingControlSeriesItem.SelectedDescripcion;
                                        itemMaterial.PreuVendaIvaInclos = 0;
                                        itemMaterial.PreuVenda = 0;
                                        itemMaterial.PreuCost = 0;
                                        itemMaterial.PreuBaseVenda = 0;
                                        itemMaterial.NomColor = "";
                                        itemMaterial.IvaPercent = 0;
                                        itemMaterial.ImportLinea = 0;
                                        itemMaterial.ImporteLineaIva = 0;
                                        itemMaterial.DtoLinea = 0;
                                        itemMaterial.ForceChangePrice += item_ForceChangePrice;
                                        itemMaterial.ValueChanged += Line_ValueChanged;
                                    }
                                }
                                // The grid is rebound whenever a series was picked, even if it
                                // equals the old one.
                                rad.Rebind();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Handles value changes on a material line. Finish lines update the matching finish entry;
        /// all other lines copy their base price into the sale price and recompute their amount.
        /// Both paths end by recalculating the materials totals.
        /// </summary>
        private void Line_ValueChanged(MaterialItem sender, EventArgs e)
        {
            if (sender != null)
            {
                // Read before the sale price is overwritten below, since that overwrite makes the
                // two equal.
                bool preuBaseCanvi = sender.PreuVenda != sender.PreuBaseVenda;

                // The finish path runs only when a current finish item exists and the finish list
                // holds an entry at index.
                if (sender.IntTipusMaterial == (int)Article.TipusMaterial.Acabats) // ACABATS
                {
                    if (_itemAcabat != null)
                    {
                        if (_acabatsItems[index] != null)
                        {
                            // The entry is updated only when the sender's height or base price
                            // differs from those of the current finish item.
                            if (sender.Alt != _itemAcabat.Alt ||
                                sender.PreuBaseVenda != _itemAcabat.PreuBaseVenda)
                            {
                                _acabatsItems[index].Alt = sender.Alt;
                                // The base price is the sale price per metre scaled by the height
                                // in millimetres; for example a sale price of 20 with a height of
                                // 1500 gives 20 × 1500 / 1000 = 30, and a quantity of 2 then gives
                                // a line amount of 60.
                                _acabatsItems[index].PreuBaseVenda = ((sender.PreuVenda * (decimal)sender.Alt)) / 1000;
                                _acabatsItems[index].ImportLinea = _acabatsItems[index].PreuBaseVenda * (decimal)sender.Quantitat;

                                try
                                {
                                    // The source is assigned again and the grid rebound so the
                                    // updated entry is shown; any exception here is discarded.
                                    RadGridAcabat.ItemsSource = _acabatsItems;

                                    if (RadGridAcabat.ItemsSource != null)
                                        RadGridAcabat.Rebind();
                                }
                                catch { }

                            }

                            // For finish lines with calculation type Directe, the height on the current
                            // finish item is cleared after each change.
                            if (_itemAcabat.IntTipoCalculo == (int)Article.TipoCalculo.Directe)
                            {
                                // The handler is detached around the reset so that clearing the
                                // height does not re-enter this method.
                                _itemAcabat.ValueChanged -= Line_ValueChanged;
                                _itemAcabat.Alt = 0;
                                _itemAcabat.ValueChanged += Line_ValueChanged;
                            }
                        }
                    }
                }
                else
                {
                    // Every line that is not a finish takes its base price as its sale price
                    // before its amount is recomputed.
                    sender.PreuVenda = sender.PreuBaseVenda;
                    CalculImportLineaMaterial(sender);

                    // The grids are rebound only when the sale price actually changed, and only a
                    // grid holding fewer than two rows is rebound; the grid is picked by the
                    // line's material type, and Registre and Monobloc share the blind grid while
                    // Vidre and Panel share the glass grid.
                    if (preuBaseCanvi)
                    {
                        try
                        {
                            if (sender.IntTipusMaterial == (int)Article.TipusMaterial.Model)
                            {
                                if (RadGridModel.Items.Count < 2)
                                    RadGridModel.Rebind();
                            }
                            if (sender.IntTipusMaterial == (int)Article.TipusMaterial.Mosquitera)
                            {
                                if (RadGridMosquitera.Items.Count < 2)
                                    RadGridMosquitera.Rebind();
                            }
                            if (sender.IntTipusMaterial == (int)Article.TipusMaterial.Muntatge)
                            {
                                if (RadGridMuntatge.Items.Count < 2)
                                    RadGridMuntatge.Rebind();
                            }
                            if (sender.IntTipusMaterial == (int)Article.TipusMaterial.Registre || sender.IntTipusMaterial == (int)Article.TipusMaterial.Monobloc)
                            {
                                if (RadGridPersiana.Items.Count < 2)
                                    RadGridPersiana.Rebind();
                            }
                            if (sender.IntTipusMaterial == (int)Article.TipusMaterial.Tapajunts)
                            {
                                if (RadGridTapajunts.Items.Count < 2)
                                    RadGridTapajunts.Rebind();
                            }
                            if (sender.IntTipusMaterial == (int)Article.TipusMaterial.Transport)
                            {
                                if (RadGridTransport.Items.Count < 2)
                                    RadGridTransport.Rebind();
                            }
                            if (sender.IntTipusMaterial == (int)Article.TipusMaterial.Varis)
                            {
                                if (RadGridVaris.Items.Count < 2)
                                    RadGridVaris.Rebind();
                            }
                            if (sender.IntTipusMaterial == (int)Article.TipusMaterial.Vidre || sender.IntTipusMaterial == (int)Article.TipusMaterial.Panel)
                            {
                                if (RadGridVidre.Items.Count < 2)
                                    RadGridVidre.Rebind();
                            }
                        }
                        catch { }
                    }
                }

                // Runs for every non-null sender, on both paths and whether or not anything above
                // changed.
                RecalculateMaterials();
            }
        }

        /// <summary>
        /// Copies the sale price shown on the first model grid row into the first model item; it
        /// assumes both collections hold at least one element.
        /// </summary>
        private void TextBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            _modelsItems[0].PreuVenda = ((MaterialItem)RadGridModel.Items[0]).PreuVenda;
        }

        /// <summary>
        /// Rebinds all nine material grids so edited values are shown; any exception raised while
        /// rebinding is discarded.
        /// </summary>
        private void item_LostFocus(object sender, EventArgs e)
        {
            if (sender != null)
            {
                try
                {
                    RadGridModel.Rebind();
                    RadGridAcabat.Rebind();
                    RadGridMosquitera.Rebind();
                    RadGridMuntatge.Rebind();
                    RadGridPersiana.Rebind();
                    RadGridTapajunts.Rebind();
                    RadGridTransport.Rebind();
                    RadGridVaris.Rebind();
                    RadGridVidre.Rebind();
                }
                catch { }
            }
        }

        /// <summary>
        /// Reprices a line from the supplier tariff and then recomputes its amount and the
        /// materials totals.
        /// </summary>
        private void item_ForceChangePrice(MaterialItem sender, EventArgs e)
        {
            if (sender != null)
            {
                #region preu cost proveidor
                // The tariff comes from _Id_Tarifa when set; otherwise it is taken from the
                // default tariff, if that is loaded, and stored in _Id_Tarifa so later calls reuse
                // it.
                int intId_Tarifa = 0;
                if (_Id_Tarifa != null) { intId_Tarifa = (int)_Id_Tarifa; }
                else
                {
                    if (gestorTarifasDefecte.Loaded)
                    {
                        intId_Tarifa = gestorTarifasDefecte.FilaTarifa.Id_Tarifa;
                        _Id_Tarifa = intId_Tarifa;
                    }
                }

                // With no tariff id the value stays 0 and the line is left unchanged.
                if (intId_Tarifa > 0)
                {
                    // Each material type calls its own fill method; paired types share one. Types
                    // with no case here, such as Model, get no new price but are still recomputed
                    // below.
                    switch (sender.TipusMaterial)
                    {
                        case Article.TipusMaterial.Tapajunts:
                            FillTapajuntPreu(sender, false, intId_Tarifa);
                            break;
                        case Article.TipusMaterial.Vidre:
                        case Article.TipusMaterial.VidreSAI:
                            FillVidrePreu(sender, false, intId_Tarifa);
                            break;
                        case Article.TipusMaterial.Persiana:
                        case Article.TipusMaterial.PersianaElectricaRadioControlada:
                            FillPersianaPreu(sender, false, intId_Tarifa);
                            break;
                        case Article.TipusMaterial.Mosquitera:
                            FillMosquiteraPreu(sender, false, intId_Tarifa);
                            break;
                        case Article.TipusMaterial.Acabat:
                            FillAcabatsPreu(sender, false, intId_Tarifa);
                            break;
                        case Article.TipusMaterial.Muntatge:
                            FillMuntatgePreu(sender, false, intId_Tarifa);
                            break;
                        case Article.TipusMaterial.Transport:
                            FillTransportPreu(sender, false, intId_Tarifa);
                            break;
                        case Article.TipusMaterial.Varis:
                            FillVarisPreu(sender, false, intId_Tarifa);
                            break;
                    }

                    // Recomputed after the fill so the line amount follows the new price.
                    CalculImportLineaMaterial(sender);

                    RecalculateMaterials();
                }

                #endregion
            }
        }

        /// <summary>
        /// Opens the series picker for the model grid.
        /// </summary>
        private void btnSerieModel_Click(object sender, RoutedEventArgs e)
        {
            SeleccionarSerieMaterial(ref RadGridModel);
        }

        /// <summary>
        /// Opens the supplier picker for the model grid.
        /// </summary>
        private void btnProveidorModel_Click(object sender, RoutedEventArgs e)
        {
            SeleccionarProveidorMaterial(ref RadGridModel);
        }

        /// <summary>
        /// Removes the selected model line; nothing happens when no line is selected.
        /// </summary>
        private void btnDeleteModel_Click(object sender, RoutedEventArgs e)
        {
            if (!Functions.IsEmptyOrNull(RadGridModel.SelectedItem))
            {
                _modelsItems.Remove((MaterialItem)RadGridModel.SelectedItem);
                // The source is assigned again before rebinding so the grid shows the shortened
                // list.
                RadGridModel.ItemsSource = _modelsItems;
                RadGridModel.Rebind();

                // Deleting the last model makes a new one at once, so the model list is not left
                // empty after this handler.
                if (_modelsItems.Count == 0)
                {
                    CreateModel();
                    PaintModel(false);
                }
                // For complex articles neither the totals nor the detailed description are updated
                // here.
                if (!_IsArticleComplex)
                    RecalculateMaterials();
                if (!_IsArticleComplex)
                    ActualizarDescripcionDetallada();
            }
        }
    }
}
