/*
 * Adds, edits and removes rows of the "varis" materials grid in the Assistent window. The color,
 * series, supplier and delete buttons act on the rows of RadGridVaris, and two search controls
 * each turn a picked article into a new MaterialItem. The shared state is the _varisItems
 * collection, which is reassigned as the grid's ItemsSource and rebound after each add or delete;
 * the handlers then refresh the detailed description. Adding follows one of two paths chosen by
 * _IsArticleComplex: a plain article needs a positive tariff id and a successful mapping, while a
 * complex article is mapped against _rowArticleComplex without a tariff. In both paths supplier,
 * series and color are looked up in that order, and each lookup runs only if the one before it
 * found something.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Telerik.Windows.Controls;


namespace TelleZo
{
    /// <summary>
    /// Lógica de interacción para Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {
        #region Controls

        #region Grid Complents

        #region Button Events

        /// <summary>
        /// Passes the grid by ref to the shared color selection helper, then refreshes the
        /// description so it reflects what that helper set on the rows.
        /// </summary>
        private void btnColorVaris_Click(object sender, RoutedEventArgs e)
        {
            SeleccionarColorMaterial(ref RadGridVaris);
            ActualizarDescripcionDetallada();
        }
        /// <summary>
        /// Works like the color button but uses the series selection helper.
        /// </summary>
        private void btnSerieVaris_Click(object sender, RoutedEventArgs e)
        {
            SeleccionarSerieMaterial(ref RadGridVaris);
            ActualizarDescripcionDetallada();
        }
        /// <summary>
        /// Works like the color button but uses the supplier selection helper.
        /// </summary>
        private void btnProveidorVaris_Click(object sender, RoutedEventArgs e)
        {
            SeleccionarProveidorMaterial(ref RadGridVaris);
            ActualizarDescripcionDetallada();
        }

        /// <summary>
        /// Nothing happens when no row is selected. The cast assumes every grid row is a
        /// MaterialItem taken from _varisItems.
        /// </summary>
        private void btnDeleteVaris_Click(object sender, RoutedEventArgs e)
        {
            if (!Functions.IsEmptyOrNull(RadGridVaris.SelectedItem))
            {
                _varisItems.Remove((MaterialItem)RadGridVaris.SelectedItem);
                // Reassigning ItemsSource and calling Rebind makes the grid show the shortened
                // collection, and RecalculateMaterials then runs over what remains.
                RadGridVaris.ItemsSource = _varisItems;
                RadGridVaris.Rebind();
                RecalculateMaterials();
                
                ActualizarDescripcionDetallada();
            }
        }

        #endregion

        #region SearchingControl

        /// <summary>
        /// Handles the first search box: its SelectedItem is read as an article id (long). An empty
        /// selection adds nothing and leaves the search text untouched.
        /// </summary>
        private void searchingControlVaris_ValueChanged(TelleZo.Controls.SearchingControl sender, EventArgs e)
        {
            if (!Functions.IsEmptyOrNull(searchingControlVaris.SelectedItem))
            {
                // Supplier and series start as null and stay null unless the lookups below find
                // values, which decides whether the next lookup runs.
                var id_proveidor = new System.Nullable<long>();
                var id_serie = new System.Nullable<int>();

                if (!_IsArticleComplex)
                {
                    // En el caso en que no es un article complexe 

                    int id_tarifa = 0;
                    // Chooses the tariff: an explicit _Id_Tarifa wins, and otherwise the default
                    // tariff manager's tariff is used if it is loaded. For example, if _Id_Tarifa
                    // is null and no default is loaded, id_tarifa stays 0, the message below is
                    // shown and no item is added.
                    if (_Id_Tarifa != null)
                        id_tarifa = _Id_Tarifa.Value;
                    else if (gestorTarifasDefecte.Loaded)
                        id_tarifa = gestorTarifasDefecte.FilaTarifa.Id_Tarifa;

                    if (id_tarifa > 0)
                    {
                        long id_article = (long)searchingControlVaris.SelectedItem;
                        // The article loader is disposed by the using block once its row has been
                        // read. fillArticleSenseDetall fills FilaArticle, which is then mapped.
                        using (Sys.CoreGestor.BLL.Articles.Article fa = new Sys.CoreGestor.BLL.Articles.Article())
                        {
                            fa.fillArticleSenseDetall(id_article);
                            var rowArticle = fa.FilaArticle;
                            var item = new MaterialItem();

                            // When the mapping returns false, no row is added and the user is told
                            // the article's reference so the data can be checked.
                            if (MappingArticleToMaterialItem(rowArticle, ref item))
                            {
                                // Every new row starts at height 1, width 1 and quantity 1.
                                item.Alt = 1;
                                item.Ample = 1;
                                item.Quantitat = 1;

                                // -1 stands for "no color", and only a positive id causes a color
                                // record to be loaded.
                                var id_color_afegir = -1;

                                // Series is looked up only if a supplier was found, and color only
                                // if a series was found. For example, a supplier found with no
                                // series leaves id_color_afegir at -1, so the item gets a null
                                // color id and an empty color name.
                                id_proveidor = BuscarProveidor(item);
                                if (id_proveidor != null)
                                    id_serie = BuscarSerie(item);
                                if (id_serie != null)
                                    id_color_afegir = BuscarColor(item);

                                if (id_color_afegir > 0)
                                {
                                    // Loads the color record so both the id and the display name
                                    // come from the stored color.
                                    Sys.CoreGestor.BLL.Colors.color col = new Sys.CoreGestor.BLL.Colors.color();
                                    col.fillColor(id_color_afegir);
                                    item.Id_Color = col.FilaColor.Id_Color;
                                    item.NomColor = col.FilaColor.Nom;
                                }
                                else
                                {
                                    item.Id_Color = null;
                                    item.NomColor = string.Empty;
                                }

                                // The price is filled only when _IsArticle is false, using the
                                // tariff resolved above.
                                if (!_IsArticle)
                                    FillVarisPreu(item, _IsArticleComplex, id_tarifa);

                                // The item is added to the shared list and the grid is re-pointed
                                // and rebound, so the new row appears before materials are
                                // recalculated and the description is refreshed.
                                _varisItems.Add(item);

                                RadGridVaris.ItemsSource = _varisItems;

                                RadGridVaris.Rebind();

                                RecalculateMaterials();

                                ActualizarDescripcionDetallada();
                            }
                            else
                                MessageBox.Show("El material " + rowArticle.Referencia + " no se ha podido añadir. Revise los datos del mismo", "Atención", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }

                    }
                    else
                        MessageBox.Show("Si no hay tarifas definidas debe de o pasar una o crear una por defecto");

                    // Clears the search text on every plain-article attempt, whether the item was
                    // added, the mapping failed or no tariff was found.
                    searchingControlVaris.txtNoms.Text = string.Empty;
                }
                else
                {
                    // En el caso en que si que es un article complexe

                    long id_article = (long)searchingControlVaris.SelectedItem;
                    // Complex path: there is no tariff check and no check on the mapping result.
                    // The item is built from _rowArticleComplex together with the selected
                    // article's row.
                    using (Sys.CoreGestor.BLL.Articles.Article fa = new Sys.CoreGestor.BLL.Articles.Article())
                    {
                        fa.fillArticleSenseDetall(id_article);
                        var rowArticle = fa.FilaArticle;
                        var item = new MaterialItem();

                        MappingArticleComplexToMaterialItem(_rowArticleComplex, rowArticle, ref item);

                        item.Alt = 1;
                        item.Ample = 1;
                        item.Quantitat = 1;

                        var id_color_afegir = -1;

                        id_proveidor = BuscarProveidor(item);
                        if (id_proveidor != null)
                            id_serie = BuscarSerie(item);
                        if (id_serie != null)
                            id_color_afegir = BuscarColor(item);

                        if (id_color_afegir > 0)
                        {
                            Sys.CoreGestor.BLL.Colors.color col = new Sys.CoreGestor.BLL.Colors.color();
                            col.fillColor(id_color_afegir);
                            item.Id_Color = col.FilaColor.Id_Color;
                            item.NomColor = col.FilaColor.Nom;
                        }
                        else
                        {
                            item.Id_Color = null;
                            item.NomColor = string.Empty;
                        }

                        // The price is filled with a null tariff regardless of _IsArticle.
                        FillVarisPreu(item, _IsArticleComplex, null);

                        _varisItems.Add(item);

                        RadGridVaris.ItemsSource = _varisItems;

                    }

                    // Rebind and the description refresh run after the using block has disposed
                    // the loader. This path does not call RecalculateMaterials.
                    RadGridVaris.Rebind();

                    ActualizarDescripcionDetallada();

                    // Clears the first search box so another article can be picked.
                    searchingControlVaris.txtNoms.Text = string.Empty;
                }
            }
        }

        /// <summary>
        /// Handles the second search box with the same logic as the first, but reads
        /// searchingControlVaris2. Both boxes add to the same _varisItems and RadGridVaris, so a
        /// change to one handler's logic has to be repeated here to keep the two boxes consistent.
        /// </summary>
        private void searchingControlVaris2_ValueChanged(TelleZo.Controls.SearchingControl sender, EventArgs e)
        {
            if (!Functions.IsEmptyOrNull(searchingControlVaris2.SelectedItem))
            {
                var id_proveidor = new System.Nullable<long>();
                var id_serie = new System.Nullable<int>();

                if (!_IsArticleComplex)
                {
                    // En el caso en que no es un article complexe 

                    int id_tarifa = 0;
                    // Resolves the tariff in the same order as the first handler: the explicit
                    // tariff first, then the loaded default, otherwise 0, which blocks the add.
                    if (_Id_Tarifa != null)
                        id_tarifa = _Id_Tarifa.Value;
                    else if (gestorTarifasDefecte.Loaded)
                        id_tarifa = gestorTarifasDefecte.FilaTarifa.Id_Tarifa;

                    if (id_tarifa > 0)
                    {
                        long id_article = (long)searchingControlVaris2.SelectedItem;
                        using (Sys.CoreGestor.BLL.Articles.Article fa = new Sys.CoreGestor.BLL.Articles.Article())
                        {
                            fa.fillArticleSenseDetall(id_article);
                            var rowArticle = fa.FilaArticle;
                            var item = new MaterialItem();

                            // A failed mapping shows the article's reference and adds nothing.
                            if (MappingArticleToMaterialItem(rowArticle, ref item))
                            {
                                item.Alt = 1;
                                item.Ample = 1;
                                item.Quantitat = 1;

                                var id_color_afegir = -1;

                                // Uses the same supplier, series and color chain, where each
                                // lookup depends on the previous one finding a value.
                                id_proveidor = BuscarProveidor(item);
                                if (id_proveidor != null)
                                    id_serie = BuscarSerie(item);
                                if (id_serie != null)
                                    id_color_afegir = BuscarColor(item);

                                if (id_color_afegir > 0)
                                {
                                    Sys.CoreGestor.BLL.Colors.color col = new Sys.CoreGestor.BLL.Colors.color();
                                    col.fillColor(id_color_afegir);
                                    item.Id_Color = col.FilaColor.Id_Color;
                                    item.NomColor = col.FilaColor.Nom;
                                }
                                else
                                {
                                    item.Id_Color = null;
                                    item.NomColor = string.Empty;
                                }

                                // As in the first handler, the price is filled only for
                                // non-article mode, using the resolved tariff.
                                if (!_IsArticle)
                                    FillVarisPreu(item, _IsArticleComplex, id_tarifa);

                                _varisItems.Add(item);

                                RadGridVaris.ItemsSource = _varisItems;

                                RadGridVaris.Rebind();

                                RecalculateMaterials();

                                ActualizarDescripcionDetallada();
                            }
                            else
                                MessageBox.Show("El material " + rowArticle.Referencia + " no se ha podido añadir. Revise los datos del mismo", "Atención", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }

                    }
                    else
                        MessageBox.Show("Si no hay tarifas definidas debe de o pasar una o crear una por defecto");

                    // Clears the second box's text after every plain-article attempt.
                    searchingControlVaris2.txtNoms.Text = string.Empty;
                }
                else
                {
                    // En el caso en que si que es un article complexe

                    long id_article = (long)searchingControlVaris2.SelectedItem;
                    using (Sys.CoreGestor.BLL.Articles.Article fa = new Sys.CoreGestor.BLL.Articles.Article())
                    {
                        fa.fillArticleSenseDetall(id_article);
                        var rowArticle = fa.FilaArticle;
                        var item = new MaterialItem();

                        // Complex mapping as in the first handler, with no check on its result.
                        MappingArticleComplexToMaterialItem(_rowArticleComplex, rowArticle, ref item);

                        item.Alt = 1;
                        item.Ample = 1;
                        item.Quantitat = 1;

                        var id_color_afegir = -1;

                        id_proveidor = BuscarProveidor(item);
                        if (id_proveidor != null)
                            id_serie = BuscarSerie(item);
                        if (id_serie != null)
                            id_color_afegir = BuscarColor(item);

                        if (id_color_afegir > 0)
                        {
                            Sys.CoreGestor.BLL.Colors.color col = new Sys.CoreGestor.BLL.Colors.color();
                            col.fillColor(id_color_afegir);
                            item.Id_Color = col.FilaColor.Id_Color;
                            item.NomColor = col.FilaColor.Nom;
                        }
                        else
                        {
                            item.Id_Color = null;
                            item.NomColor = string.Empty;
                        }

                        // The price is filled without a tariff.
                        FillVarisPreu(item, _IsArticleComplex, null);

                        _varisItems.Add(item);

                        RadGridVaris.ItemsSource = _varisItems;

                    }

                    // The grid is rebound after disposal, and there is no materials recalculation
                    // on this path.
                    RadGridVaris.Rebind();

                    ActualizarDescripcionDetallada();

                    // Clears the second box's text once the complex item has been added.
                    searchingControlVaris2.txtNoms.Text = string.Empty;
                }

            }
        }
        #endregion

        #endregion

        #endregion

    }

}
