/*
 * Builds the model and blind ("Persiana") lines of the Assistent window's material grids.
 * FillModelPreu copies the size inputs, the selected color and the selected series into a
 * MaterialItem. For lines that are not complex articles it also copies client, tariff, VAT, price
 * and discount from _lineaDocument and hooks the change events, then appends the item to
 * _modelsItems. The two blind search handlers load the chosen article, map it to a MaterialItem
 * and resolve supplier, series and color in that order. They price it through FillPersianaPreu,
 * append it to _persianasItems and refresh the grid and the detailed description; the buttons edit
 * or remove the selected blind line.
 */
namespace TelleZo
{
    #region Using

    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Sys.CoreGestor.BLL.Colors;
    using Sys.CoreGestor.DAL.FamiliesArticles;
    using Telerik.Windows.Controls;
    using TelleZo.Controls;
    #endregion

    /// <summary>
    /// Codigo parcial de Assistent
    /// </summary>
    public partial class Assistent : Window
    {
        #region Agregar Material
        #region Modelo

        /// <summary>
        /// Quantity is reset to 1 on every call. Height and width come from the on-screen inputs
        /// via ToString and double.Parse, so the text must parse under the current culture's number
        /// format or the call throws before anything is added.
        /// </summary>
        private void FillModelPreu(MaterialItem item, Boolean IsArticleComplex, int? IdTarifa = null)
        {
            item.Quantitat = 1;
            item.Alt = double.Parse(TxtAlt.Value.ToString());
            item.Ample = double.Parse(TxtAmple.Value.ToString());
            // Without a color selection the item keeps whatever Id_Color it already had.
            if (searchingControlColor.SelectedItem != null) item.Id_Color = (int)searchingControlColor.SelectedItem;

            // When _IsArticle is true only quantity, size and color are filled; series and pricing
            // are skipped but the item is still added to the grid.
            if (!_IsArticle)
            {
                if (searchingControlSerie.SelectedItem != null)
                {
                    item.Id_Serie = (int)searchingControlSerie.SelectedItem;
                    item.NomSerie = searchingControlSerie.txtNoms.Text;
                }
                
                // Complex articles keep the prices they already carry; only simple lines are
                // priced from the current document line.
                if (!IsArticleComplex)
                {
                    item.Id_Client = this._Id_Client;
                    item.Id_Tarifa = IdTarifa;
                    item.IvaPercent = (decimal)this._lineaDocument["IvaPercentatge"];
                    // Sale price and base price both start from the same ImportModel value, so a
                    // later price change can be compared against the untouched base.
                    item.PreuVenda = (decimal)this._lineaDocument["ImportModel"];
                    item.PreuBaseVenda = (decimal)this._lineaDocument["ImportModel"];
                    item.DtoLinea = double.Parse(this._lineaDocument["Descompte"].ToString());
                    // The discount is applied as a fraction: a base of 200 with Descompte 0.1
                    // gives ImportLinea = 200 * (1 - 0.1) = 180.
                    item.ImportLinea = item.PreuBaseVenda * (1 - (decimal)item.DtoLinea);

                    // Only priced lines get these subscriptions. Edits made later in the grid
                    // therefore reach Line_ValueChanged, and forced price changes reach
                    // item_ForceChangePrice.
                    item.ValueChanged += Line_ValueChanged;
                    item.ForceChangePrice += item_ForceChangePrice;
                }
            }

            _modelsItems.Add(item);
            // ItemsSource is reassigned and Rebind called so the grid shows the item that was just
            // appended to the collection.
            RadGridModel.ItemsSource = _modelsItems;
            RadGridModel.Rebind();
        }
        #endregion

        #region Persianas

        /// <summary>
        /// Selección entre color por defecto marcado por el cliente y por el articulo y lo que se escoja desde este panel
        /// </summary>
        private void btnColorPersiana_Click(object sender, RoutedEventArgs e)
        {
            // Passes the blind grid to the shared color selector. The description is rebuilt
            // afterwards so it shows the newly chosen color.
            SeleccionarColorMaterial(ref RadGridPersiana);
            ActualizarDescripcionDetallada();
        }

        /// <summary>
        /// Selección entre precio para serie del cliente y para la serie del articulo
        /// </summary>
        private void btnSeriePersiana_Click(object sender, RoutedEventArgs e)
        {
            // The shared series selector works on the blind grid, and the description is refreshed
            // to match the new series.
            SeleccionarSerieMaterial(ref RadGridPersiana);
            ActualizarDescripcionDetallada();
        }

        /// <summary>
        /// Cambiar el proveedor pasando la búsqueda de un proveedor
        /// </summary>
        private void btnProveidorPersiana_Click(object sender, RoutedEventArgs e)
        {
            // The shared supplier selector works on the blind grid before the description is
            // rebuilt.
            SeleccionarProveidorMaterial(ref RadGridPersiana);
            ActualizarDescripcionDetallada();
        }

        private void btnDeletePersiana_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when no row is selected.
            if (!Functions.IsEmptyOrNull(RadGridPersiana.SelectedItem))
            {
                _persianasItems.Remove((MaterialItem)RadGridPersiana.SelectedItem);
                RadGridPersiana.ItemsSource = _persianasItems;
                RadGridPersiana.Rebind();

                // Materials are recalculated before the description is rebuilt, so the description
                // reflects totals without the removed line.
                RecalculateMaterials();
                ActualizarDescripcionDetallada();
            }
        }

        private void searchingControlPersianas_ValueChanged(SearchingControl sender, EventArgs e)
        {
            #region Materiales Art. Normales
            // An empty selection ends the handler without adding anything or clearing the search
            // text.
            if (!Functions.IsEmptyOrNull(searchingControlPersianas.SelectedItem))
            {
                // Both start null, so each later lookup in the chain runs only if the previous one
                // found something.
                long? idProveido = null;
                int? idSerie = null;
                if (!_IsArticleComplex)
                {
                    // Tariff resolution order: an explicit _Id_Tarifa wins, then the loaded
                    // default tariff, otherwise 0. For example, with _Id_Tarifa null and a loaded
                    // default tariff of id 5, idTarifa is 5. A result of 0 blocks the add and
                    // shows a message.
                    int idTarifa;
                    if (_Id_Tarifa != null)
                        idTarifa = (int)_Id_Tarifa;
                    else if (this.gestorTarifasDefecte.Loaded)
                        idTarifa = this.gestorTarifasDefecte.FilaTarifa.Id_Tarifa;
                    else
                        idTarifa = 0;
                    if (idTarifa > 0)
                    {
                        var newMaterial = new MaterialItem();
                        Int64 idArticle = (Int64)searchingControlPersianas.SelectedItem;

                        using (var gestorArticlesPrincipal = new Sys.CoreGestor.BLL.Articles.Article())
                        {
                            // Loads the article without its detail lines; only the header row is
                            // used to build the material.
                            gestorArticlesPrincipal.fillArticleSenseDetall(idArticle);
                            Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesRow articleRow = gestorArticlesPrincipal.FilaArticle;

                            // If mapping fails, a message naming the article reference is shown
                            // and nothing is added to the grid.
                            if (this.MappingArticleToMaterialItem(articleRow, ref newMaterial))
                            {
                                int idColor = -1;

                                // Series is looked up only when a supplier was found, and color
                                // only when a series was found. Otherwise idColor stays -1 and the
                                // line gets no color.
                                idProveido = BuscarProveidor(newMaterial);
                                if (idProveido != null)
                                    idSerie = BuscarSerie(newMaterial);
                                if (idSerie != null)
                                    idColor = BuscarColor(newMaterial);

                                // Only a positive id is loaded from the color table; its id and
                                // name are copied so the grid can show the name.
                                if (idColor > 0)
                                {
                                    var filaColor = new color();
                                    filaColor.fillColor(idColor);
                                    newMaterial.Id_Color = filaColor.FilaColor.Id_Color;
                                    newMaterial.NomColor = filaColor.FilaColor.Nom;

                                }
                                else
                                {
                                    newMaterial.Id_Color = null;
                                    newMaterial.NomColor = string.Empty;
                                }
                                newMaterial.Quantitat = 1;

                                // Pricing runs only when this is not a plain article, using the
                                // tariff resolved above.
                                if (!_IsArticle)
                                    this.FillPersianaPreu(newMaterial, _IsArticleComplex,idTarifa);

                                _persianasItems.Add(newMaterial);
                                RadGridPersiana.ItemsSource = _persianasItems;
                                RadGridPersiana.Rebind();

                                // Recalculation runs after the add so the totals include the new
                                // line.
                                RecalculateMaterials();
                                ActualizarDescripcionDetallada();
                            }
                            else
                                MessageBox.Show("El material " + articleRow.Referencia + " no se ha podido añadir. Revise los datos del mismo", "Atención", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }
                    else
                        MessageBox.Show("Si no hay tarifas definidas debe de o pasar una o crear una por defecto");

                    // The search text is cleared whether the add succeeded, failed mapping or was
                    // blocked by the missing tariff.
                    searchingControlPersianas.txtNoms.Text = string.Empty;
                }
                else
                {
                    #region Materiales Complejos

                    // Complex branch: no tariff is required, and the mapping combines
                    // _rowArticleComplex with the chosen article. Its result is not checked, so
                    // the material is always added.
                    MaterialItem newMaterial = new MaterialItem();
                    Int64 idArticle = (Int64)searchingControlPersianas.SelectedItem;
                    using (var gestorArticlesPrincipal = new Sys.CoreGestor.BLL.Articles.Article())
                    {
                        gestorArticlesPrincipal.fillArticleSenseDetall(idArticle);
                        Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesRow articleRow = gestorArticlesPrincipal.FilaArticle;

                        this.MappingArticleComplexToMaterialItem(this._rowArticleComplex, articleRow, ref newMaterial);
                        int idColor = -1;

                        idProveido = this.BuscarProveidor(newMaterial);
                        if (idProveido != null)
                            idSerie = this.BuscarSerie(newMaterial);
                        if (idSerie != null)
                            idColor = this.BuscarColor(newMaterial);

                        if (idColor > 0)
                        {
                            var filaColor = new color();
                            filaColor.fillColor(idColor);
                            newMaterial.Id_Color = filaColor.FilaColor.Id_Color;
                            newMaterial.NomColor = filaColor.FilaColor.Nom;

                        }
                        else
                        {
                            newMaterial.Id_Color = null;
                            newMaterial.NomColor = string.Empty;
                        }

                        // Only this branch copies height and width from the inputs onto the blind
                        // line; they use the same culture-dependent parse as FillModelPreu.
                        newMaterial.Alt = double.Parse(TxtAlt.Value.ToString());
                        newMaterial.Ample = double.Parse(TxtAmple.Value.ToString());

                        newMaterial.Quantitat = 1;
                        // Priced with a null tariff and regardless of _IsArticle.
                        this.FillPersianaPreu(newMaterial, _IsArticleComplex, null);
                        _persianasItems.Add(newMaterial);
                        RadGridPersiana.ItemsSource = _persianasItems;
                    }
                    // Rebind runs after the article manager is disposed. In this branch only the
                    // description is refreshed; materials are not recalculated.
                    RadGridPersiana.Rebind();

                    ActualizarDescripcionDetallada();
                    #endregion

                    searchingControlPersianas.txtNoms.Text = string.Empty;
                }
            }
            #endregion
        }

        /// <summary>
        /// Same flow as the first blind search handler, but it reads the article from
        /// searchingControlPersianas2. Lines from both controls go into the same _persianasItems
        /// collection and grid.
        /// </summary>
        private void searchingControlPersianas2_ValueChanged(SearchingControl sender, EventArgs e)
        {
            #region Materiales Art. Normales
            if (!Functions.IsEmptyOrNull(searchingControlPersianas2.SelectedItem))
            {
                long? idProveido = null;
                int? idSerie = null;
                if (!_IsArticleComplex)
                {
                    int idTarifa;
                    // Uses the same tariff precedence as the first handler: explicit tariff, then
                    // the loaded default, otherwise 0, which stops the add.
                    if (_Id_Tarifa != null)
                        idTarifa = (int)_Id_Tarifa;
                    else if (this.gestorTarifasDefecte.Loaded)
                        idTarifa = this.gestorTarifasDefecte.FilaTarifa.Id_Tarifa;
                    else
                        idTarifa = 0;
                    if (idTarifa > 0)
                    {
                        var newMaterial = new MaterialItem();
                        Int64 idArticle = (Int64)searchingControlPersianas2.SelectedItem;

                        using (var gestorArticlesPrincipal = new Sys.CoreGestor.BLL.Articles.Article())
                        {
                            gestorArticlesPrincipal.fillArticleSenseDetall(idArticle);
                            Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesRow articleRow = gestorArticlesPrincipal.FilaArticle;

                            // A failed mapping shows the reference message and skips the add.
                            if (this.MappingArticleToMaterialItem(articleRow, ref newMaterial))
                            {
                                int idColor = -1;

                                // Series and color are looked up only after the previous lookup
                                // succeeds; otherwise the line gets no color.
                                idProveido = BuscarProveidor(newMaterial);
                                if (idProveido != null)
                                    idSerie = BuscarSerie(newMaterial);
                                if (idSerie != null)
                                    idColor = BuscarColor(newMaterial);

                                if (idColor > 0)
                                {
                                    var filaColor = new color();
                                    filaColor.fillColor(idColor);
                                    newMaterial.Id_Color = filaColor.FilaColor.Id_Color;
                                    newMaterial.NomColor = filaColor.FilaColor.Nom;

                                }
                                else
                                {
                                    newMaterial.Id_Color = null;
                                    newMaterial.NomColor = string.Empty;
                                }
                                newMaterial.Quantitat = 1;

                                // Pricing is skipped for plain articles, as in the first handler.
                                if (!_IsArticle)
                                    this.FillPersianaPreu(newMaterial, _IsArticleComplex, idTarifa);

                                _persianasItems.Add(newMaterial);
                                RadGridPersiana.ItemsSource = _persianasItems;
                                RadGridPersiana.Rebind();

                                // Totals are recalculated after the add, before the description is
                                // rebuilt.
                                RecalculateMaterials();
                                ActualizarDescripcionDetallada();
                            }
                            else
                                MessageBox.Show("El material " + articleRow.Referencia + " no se ha podido añadir. Revise los datos del mismo", "Atención", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }
                    else
                        MessageBox.Show("Si no hay tarifas definidas debe de o pasar una o crear una por defecto");

                    // The text cleared here belongs to searchingControlPersianas, not to
                    // searchingControlPersianas2.
                    searchingControlPersianas.txtNoms.Text = string.Empty;
                }
                else
                {
                    #region Materiales Complejos

                    MaterialItem newMaterial = new MaterialItem();
                    Int64 idArticle = (Int64)searchingControlPersianas2.SelectedItem;
                    using (var gestorArticlesPrincipal = new Sys.CoreGestor.BLL.Articles.Article())
                    {
                        gestorArticlesPrincipal.fillArticleSenseDetall(idArticle);
                        Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesRow articleRow = gestorArticlesPrincipal.FilaArticle;

                        // The mapping result is ignored here too, so the complex material is
                        // always added.
                        this.MappingArticleComplexToMaterialItem(this._rowArticleComplex, articleRow, ref newMaterial);
                        int idColor = -1;

                        idProveido = this.BuscarProveidor(newMaterial);
                        if (idProveido != null)
                            idSerie = this.BuscarSerie(newMaterial);
                        if (idSerie != null)
                            idColor = this.BuscarColor(newMaterial);

                        if (idColor > 0)
                        {
                            var filaColor = new color();
                            filaColor.fillColor(idColor);
                            newMaterial.Id_Color = filaColor.FilaColor.Id_Color;
                            newMaterial.NomColor = filaColor.FilaColor.Nom;

                        }
                        else
                        {
                            newMaterial.Id_Color = null;
                            newMaterial.NomColor = string.Empty;
                        }

                        // Copies the current size inputs onto the complex blind line.
                        newMaterial.Alt = double.Parse(TxtAlt.Value.ToString());
                        newMaterial.Ample = double.Parse(TxtAmple.Value.ToString());

                        newMaterial.Quantitat = 1;
                        // Priced with a null tariff, as in the first handler's complex branch.
                        this.FillPersianaPreu(newMaterial, _IsArticleComplex, null);
                        _persianasItems.Add(newMaterial);
                        RadGridPersiana.ItemsSource = _persianasItems;
                    }
                    RadGridPersiana.Rebind();

                    ActualizarDescripcionDetallada();
                    #endregion

                    // This also clears searchingControlPersianas rather than the control that
                    // raised the event.
                    searchingControlPersianas.txtNoms.Text = string.Empty;
                }
            }
            #endregion
        }
        #endregion
        #endregion
    }
}
