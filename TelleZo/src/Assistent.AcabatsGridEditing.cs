/*
 * Adds, changes and deletes finishing items ("acabats") and recomputes line amounts when cells in
 * the assistant's material grids are edited. A pick in either finishing search control builds a
 * MaterialItem from an article record and resolves provider, series and colour through a chained
 * lookup. It then sets default dimensions and quantity, prices the item through FillAcabatsPreu
 * where that applies, and appends it to _acabatsItems, which RadGridAcabat is rebound to.
 * Cell-edit handlers write the parsed value into the grid's selected MaterialItem and recompute
 * ImportLinea, while the row-end handlers commit, rebind and call RecalculateMaterials. Almost
 * every path ends with ActualizarDescripcionDetallada so the detailed description follows the grid
 * contents.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace TelleZo
{
    /// <summary>
    /// Lógica de interacción para Assistent.xaml
    /// </summary>
    public partial class Assistent
    {
        #region "Metodes"

        #region "Assistent"

        #region "Acabats Custom"
        /// <summary>
        /// Evento Click cuando se pulsa el botón de seleccionar un Color del Acabat seleccionado
        /// </summary>
        /// <param name="sender">
        /// Control origen del evento
        /// </param>
        /// <param name="e">
        /// Argumentos del evento
        /// </param>
        private void btnColorAcabats_Click(object sender, RoutedEventArgs e)
        {
            // SeleccionarColorMaterial receives the grid by reference, and _itemAcabat is read
            // from SelectedItem only after it returns, so it holds whatever row is selected at
            // that point.
            SeleccionarColorMaterial(ref RadGridAcabat);

            _itemAcabat = (MaterialItem)RadGridAcabat.SelectedItem;

            // The description is refreshed last so that it includes the colour just chosen.
            ActualizarDescripcionDetallada();
        }

        /// <summary>
        /// Evento Click cuando se pulsa el botón de seleccionar una Serie del Acabat seleccionado
        /// </summary>
        /// <param name="sender">
        /// Control origen del evento
        /// </param>
        /// <param name="e">
        /// Argumentos del evento
        /// </param>
        private void btnSerieAcabat_Click(object sender, RoutedEventArgs e)
        {
            // Same order as the colour button: SeleccionarSerieMaterial on the grid, then capture
            // the selected row into _itemAcabat, then refresh the description.
            SeleccionarSerieMaterial(ref RadGridAcabat);

            _itemAcabat = (MaterialItem)RadGridAcabat.SelectedItem;

            ActualizarDescripcionDetallada();
        }

        /// <summary>
        /// Evento Click cuando se pulsa el botón de seleccionar un Proveidor del Acabat seleccionado
        /// </summary>
        /// <param name="sender">
        /// Control origen del evento
        /// </param>
        /// <param name="e">
        /// Argumentos del evento
        /// </param>
        private void btnProveidorAcabat_Click(object sender, RoutedEventArgs e)
        {
            // Provider counterpart of the colour and series buttons, with the same order of steps.
            SeleccionarProveidorMaterial(ref RadGridAcabat);

            _itemAcabat = (MaterialItem)RadGridAcabat.SelectedItem;

            ActualizarDescripcionDetallada();
        }

        /// <summary>
        /// Evento Click cuando se pulsa el botón de eliminar el Acabat seleccionado
        /// </summary>
        /// <param name="sender">
        /// Control origen del evento
        /// </param>
        /// <param name="e">
        /// Argumentos del evento
        /// </param>
        private void btnDeleteAcabat_Click(object sender, RoutedEventArgs e)
        {
            // With no selected row nothing happens, so the button does nothing on an empty grid or
            // with no selection.
            if (!Functions.IsEmptyOrNull(RadGridAcabat.SelectedItem))
            {
                // The item is removed from the backing list itself; ItemsSource is assigned again
                // and Rebind is called so the grid shows the shorter list.
                _acabatsItems.Remove((MaterialItem)RadGridAcabat.SelectedItem);
                RadGridAcabat.ItemsSource = _acabatsItems;
                RadGridAcabat.Rebind();

                // Material totals are recalculated before the description is rebuilt, so the
                // description reflects the list without the removed item.
                RecalculateMaterials();

                ActualizarDescripcionDetallada();

                // _itemAcabat is cleared last because it may still refer to the item just removed.
                _itemAcabat = null;
            }
        }
        #endregion
        #region ""


        #region "SearchingControlAcabat - Complex Funcio"

        /// <summary>
        /// Evento de cuando se cambia el valor del control de búsqueda de acabados
        /// </summary>
        /// <param name="sender">
        /// Control origen del evento
        /// </param>
        /// <param name="e">
        /// Argumentos del evento
        /// </param>
        private void searchingControlAcabats_ValueChanged(TelleZo.Controls.SearchingControl sender, EventArgs e)
        {
            // Nothing happens while the control has no selection. Otherwise the path depends on
            // _IsArticleComplex: plain articles need a resolved tarifa and a successful mapping,
            // while complex articles are mapped together with _rowArticleComplex and added without
            // those checks.
            if (!Functions.IsEmptyOrNull(searchingControlAcabats.SelectedItem))
            {
                long? Id_Proveidor = null;
                int? Id_Serie = null;

                //No es un article complex i no utilitza plantilla
                if (!_IsArticleComplex)
                {
                    if (!Functions.IsEmptyOrNull(searchingControlAcabats.SelectedItem))
                    {
                        // Tarifa resolution order: the assistant's own _Id_Tarifa wins, then the
                        // default tarifa manager's row if it has loaded, otherwise 0. For example,
                        // with _Id_Tarifa null and a loaded default tarifa whose Id_Tarifa is 3,
                        // the new line is priced with tarifa 3.
                        int def_Id_Tarifa = 0;

                        //Agafem la tarifa per les noves linies dels acabats
                        if (_Id_Tarifa.HasValue)
                        {
                            def_Id_Tarifa = _Id_Tarifa.Value;
                        }
                        else if (gestorTarifasDefecte.Loaded)
                        {
                            def_Id_Tarifa = gestorTarifasDefecte.FilaTarifa.Id_Tarifa;
                        }

                        // A tarifa id of 0 or less means none could be resolved; no item is
                        // created and the user gets a message instead.
                        if (def_Id_Tarifa > 0)
                        {
                            //ENCARGA-LI EL MATERIAL O
                            MaterialItem materialItem = new MaterialItem();

                            // Unboxing cast: SelectedItem must hold a boxed long, otherwise an
                            // InvalidCastException is thrown.
                            long controlselcted = (long)searchingControlAcabats.SelectedItem;

                            // The article object is disposed when the using block ends, after
                            // everything needed from FilaArticle has been copied into
                            // materialItem.
                            using (Sys.CoreGestor.BLL.Articles.Article objArticle = new Sys.CoreGestor.BLL.Articles.Article())
                            {
                                objArticle.fillArticleSenseDetall(controlselcted);

                                Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesRow rowArticle = objArticle.FilaArticle;


                                //Encarga les dades qdel material seleccionat
                                if (MappingArticleToMaterialItem(rowArticle, ref materialItem))
                                {
                                    // -1 marks "no colour found" and stays so unless both the
                                    // provider and the series lookups succeed.
                                    int def_Id_Color = -1;

                                    //DAL BIEN ENCUENTRA PROVEIDOR Y SERIE
                                    Id_Proveidor = BuscarProveidor(materialItem);

                                    if (Id_Proveidor != null)
                                    {
                                        Id_Serie = BuscarSerie(materialItem);
                                    }

                                    if (Id_Serie != null)
                                    {
                                        def_Id_Color = BuscarColor(materialItem);
                                    }


                                    // Only a positive colour id is loaded from the colour table;
                                    // any other result leaves the item with a null Id_Color and an
                                    // empty NomColor.
                                    if (def_Id_Color > 0)
                                    {
                                        Sys.CoreGestor.BLL.Colors.color objColor = new Sys.CoreGestor.BLL.Colors.color();
                                        objColor.fillColor(def_Id_Color);

                                        materialItem.Id_Color = objColor.FilaColor.Id_Color;
                                        materialItem.NomColor = objColor.FilaColor.Nom;
                                    }
                                    else
                                    {
                                        materialItem.Id_Color = null;
                                        materialItem.NomColor = string.Empty;
                                    }


                                    // Items calculated by metres start at 1000 by 1000, and other
                                    // calculation types start at 0 by 0. With the finishing grid's
                                    // rule PreuBaseVenda = PreuVenda * Alt / 1000, an Alt of 1000
                                    // keeps the base price equal to PreuVenda.
                                    if (materialItem.IntTipoCalculo == (int)Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Metros)
                                    {
                                        materialItem.Alt = 1000;
                                        materialItem.Ample = 1000;
                                    }
                                    else
                                    {
                                        materialItem.Alt = 0;
                                        materialItem.Ample = 0;
                                    }

                                    // Each new line starts with quantity 1 and a zero amount, to
                                    // be set by pricing or by later edits.
                                    materialItem.Quantitat = 1;
                                    materialItem.ImportLinea = 0;

                                    // Pricing with the resolved tarifa is skipped when _IsArticle
                                    // is set; the line then keeps ImportLinea 0 until a cell edit
                                    // recomputes it.
                                    if (!_IsArticle)
                                        FillAcabatsPreu(materialItem, false, def_Id_Tarifa);

                                    // The item is appended to the shared list and the grid is
                                    // rebound to show the new row; materials are recalculated
                                    // before the description so the description sees the new
                                    // totals.
                                    _acabatsItems.Add(materialItem);
                                    RadGridAcabat.ItemsSource = _acabatsItems;
                                    RadGridAcabat.Rebind();

                                    RecalculateMaterials();

                                    ActualizarDescripcionDetallada();
                                }
                                else
                                {
                                    MessageBox.Show("El material " + rowArticle.Referencia + " no se ha podido añadir. Revise los datos del mismo", "Atención", MessageBoxButton.OK, MessageBoxImage.Warning);
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show("Si no hay tarifas definidas debe de o pasar una o crear una por defecto");
                        }

                        // The search text is cleared after every pick, whether the item was added,
                        // rejected by the mapping, or blocked by a missing tarifa.
                        searchingControlAcabats.txtNoms.Text = string.Empty;
                    }

                }//IsArticleComplex
                else if (_IsArticleComplex)
                {
                    if (!Functions.IsEmptyOrNull(searchingControlAcabats.SelectedItem))
                    {
                        //ENCARGA-LI EL MATERIAL O
                        MaterialItem materialItem = new MaterialItem();

                        // Same unboxing rule as the plain path: SelectedItem must hold a boxed
                        // long.
                        long controlselcted = (long)searchingControlAcabats.SelectedItem;


                        using (Sys.CoreGestor.BLL.Articles.Article objArticle = new Sys.CoreGestor.BLL.Articles.Article())
                        {
                            objArticle.fillArticleSenseDetall(controlselcted);
                            Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesRow rowArticle = objArticle.FilaArticle;

                            // In the complex path the item is built from both _rowArticleComplex
                            // and the picked article row, and it is added without checking a
                            // mapping result.
                            MappingArticleComplexToMaterialItem(_rowArticleComplex, rowArticle, ref materialItem);

                            int def_Id_Color = -1;

                            //DAL BIEN ENCUENTRA PROVEIDOR Y SERIE
                            Id_Proveidor = BuscarProveidor(materialItem);

                            if (Id_Proveidor != null)
                            {
                                Id_Serie = BuscarSerie(materialItem);
                            }

                            if (Id_Serie != null)
                            {
                                def_Id_Color = BuscarColor(materialItem);
                            }


                            // A positive colour id loads the colour row; otherwise Id_Color is
                            // null and NomColor is empty.
                            if (def_Id_Color > 0)
                            {
                                Sys.CoreGestor.BLL.Colors.color objColor = new Sys.CoreGestor.BLL.Colors.color();
                                objColor.fillColor(def_Id_Color);

                                materialItem.Id_Color = objColor.FilaColor.Id_Color;
                                materialItem.NomColor = objColor.FilaColor.Nom;
                            }
                            else
                            {
                                materialItem.Id_Color = null;
                                materialItem.NomColor = string.Empty;
                            }

                            // Complex items always start at 1000 by 1000 with quantity 1, whatever
                            // their calculation type, and ImportLinea is not reset here.
                            materialItem.Alt = 1000;
                            materialItem.Ample = 1000;
                            materialItem.Quantitat = 1;

                            // Priced with the complex flag (true in this branch) and no tarifa id,
                            // so no tarifa needs to be resolved for complex articles.
                            FillAcabatsPreu(materialItem, _IsArticleComplex, null);

                            _acabatsItems.Add(materialItem);
                            RadGridAcabat.ItemsSource = _acabatsItems;
                        }

                        // This path rebinds the grid and refreshes the description;
                        // RecalculateMaterials is not called here.
                        RadGridAcabat.Rebind();

                        ActualizarDescripcionDetallada();

                        searchingControlAcabats.txtNoms.Text = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Evento de cuando se cambia el valor del segundo control de búsqueda de acabados
        /// </summary>
        /// <param name="sender">
        /// Control origen del evento
        /// </param>
        /// <param name="e">
        /// Argumentos del evento
        /// </param>
        private void searchingControlAcabats2_ValueChanged(TelleZo.Controls.SearchingControl sender, EventArgs e)
        {

            // Second finishing search control with the same flow as the first: tarifa resolution,
            // mapping, chained lookups and defaults, reading from and clearing
            // searchingControlAcabats2.
            if (!Functions.IsEmptyOrNull(searchingControlAcabats2.SelectedItem))
            {
                long? Id_Proveidor = null;
                int? Id_Serie = null;

                //No es un article complex i no utilitza plantilla
                if (!_IsArticleComplex)
                {
                    // Same tarifa order as the first control: _Id_Tarifa, then the loaded default
                    // tarifa, else 0 and no item is added.
                    int def_Id_Tarifa = 0;

                    //Agafem la tarifa per les noves linies dels acabats
                    if (_Id_Tarifa.HasValue)
                    {
                        def_Id_Tarifa = _Id_Tarifa.Value;
                    }
                    else if (gestorTarifasDefecte.Loaded)
                    {
                        def_Id_Tarifa = gestorTarifasDefecte.FilaTarifa.Id_Tarifa;
                    }

                    if (def_Id_Tarifa > 0)
                    {
                        //ENCARGA-LI EL MATERIAL O
                        MaterialItem materialItem = new MaterialItem();


                        // SelectedItem must hold a boxed long for this cast to succeed.
                        long controlselcted = (long)searchingControlAcabats2.SelectedItem;

                        using (Sys.CoreGestor.BLL.Articles.Article objArticle = new Sys.CoreGestor.BLL.Articles.Article())
                        {
                            objArticle.fillArticleSenseDetall(controlselcted);
                            Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesRow rowArticle = objArticle.FilaArticle;


                            //Encarga les dades qdel material seleccionat
                            if (MappingArticleToMaterialItem(rowArticle, ref materialItem))
                            {
                                int def_Id_Color = -1;

                                //DAL BIEN ENCUENTRA PROVEIDOR Y SERIE
                                Id_Proveidor = BuscarProveidor(materialItem);

                                if (Id_Proveidor != null)
                                {
                                    Id_Serie = BuscarSerie(materialItem);
                                }

                                if (Id_Serie != null)
                                {
                                    def_Id_Color = BuscarColor(materialItem);
                                }

                                if (def_Id_Color > 0)
                                {
                                    Sys.CoreGestor.BLL.Colors.color objColor = new Sys.CoreGestor.BLL.Colors.color();
                                    objColor.fillColor(def_Id_Color);

                                    materialItem.Id_Color = objColor.FilaColor.Id_Color;
                                    materialItem.NomColor = objColor.FilaColor.Nom;
                                }
                                else
                                {
                                    materialItem.Id_Color = null;
                                    materialItem.NomColor = string.Empty;
                                }


                                // Metre-based items get 1000 by 1000 so that the Alt / 1000 factor
                                // in the finishing grid is 1; other types get 0 by 0.
                                if (materialItem.IntTipoCalculo == (int)Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Metros)
                                {
                                    materialItem.Alt = 1000;
                                    materialItem.Ample = 1000;
                                }
                                else
                                {
                                    materialItem.Alt = 0;
                                    materialItem.Ample = 0;
                                }

                                materialItem.Quantitat = 1;
                                materialItem.ImportLinea = 0;

                                // _IsArticleComplex is false in this branch, so this call gets the
                                // same arguments as the first control's plain path.
                                if (!_IsArticle)
                                    FillAcabatsPreu(materialItem, _IsArticleComplex, def_Id_Tarifa);

                                // The list is updated and rebound first, then materials are
                                // recalculated, then the description is rebuilt.
                                _acabatsItems.Add(materialItem);
                                RadGridAcabat.ItemsSource = _acabatsItems;
                                RadGridAcabat.Rebind();

                                RecalculateMaterials();

                                ActualizarDescripcionDetallada();
                            }
                            else
                            {
                                MessageBox.Show("El material " + rowArticle.Referencia + " no se ha podido añadir. Revise los datos del mismo", "Atención", MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show("Si no hay tarifas definidas debe de o pasar una o crear una por defecto");
                    }

                    // Cleared for every pick on the plain path, including when no tarifa was
                    // found.
                    searchingControlAcabats2.txtNoms.Text = string.Empty;

                }//IsArticleComplex
                else
                {
                    //ENCARGA-LI EL MATERIAL O
                    MaterialItem materialItem = new MaterialItem();


                    long controlselcted = (long)searchingControlAcabats2.SelectedItem;

                    using (Sys.CoreGestor.BLL.Articles.Article objArticle = new Sys.CoreGestor.BLL.Articles.Article())
                    {
                        objArticle.fillArticleSenseDetall(controlselcted);
                        Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesRow rowArticle = objArticle.FilaArticle;

                        // Complex mapping combines _rowArticleComplex with the picked article; its
                        // result is not consulted before adding.
                        MappingArticleComplexToMaterialItem(_rowArticleComplex, rowArticle, ref materialItem);

                        int def_Id_Color = -1;

                        //DAL BIEN ENCUENTRA PROVEIDOR Y SERIE
                        Id_Proveidor = BuscarProveidor(materialItem);

                        if (Id_Proveidor != null)
                        {
                            Id_Serie = BuscarSerie(materialItem);
                        }

                        if (Id_Serie != null)
                        {
                            def_Id_Color = BuscarColor(materialItem);
                        }

                        // Only a positive colour id is loaded; otherwise the colour fields are
                        // cleared.
                        if (def_Id_Color > 0)
                        {
                            Sys.CoreGestor.BLL.Colors.color objColor = new Sys.CoreGestor.BLL.Colors.color();
                            objColor.fillColor(def_Id_Color);

                            materialItem.Id_Color = objColor.FilaColor.Id_Color;
                            materialItem.NomColor = objColor.FilaColor.Nom;
                        }
                        else
                        {
                            materialItem.Id_Color = null;
                            materialItem.NomColor = string.Empty;
                        }

                        // Fixed 1000 by 1000 and quantity 1 for complex items, as with the first
                        // control.
                        materialItem.Alt = 1000;
                        materialItem.Ample = 1000;
                        materialItem.Quantitat = 1;


                        FillAcabatsPreu(materialItem, _IsArticleComplex, null);

                        _acabatsItems.Add(materialItem);
                        RadGridAcabat.ItemsSource = _acabatsItems;
                    }

                    // Rebind and description refresh follow; RecalculateMaterials is not called on
                    // this path.
                    RadGridAcabat.Rebind();

                    ActualizarDescripcionDetallada();

                    searchingControlAcabats2.txtNoms.Text = string.Empty;
                }
            }
        }
        #endregion

        #endregion ""
        #region "Models "

        /// <summary>
        /// Model lines have no quantity factor: ImportLinea = PreuBaseVenda * (1 - DtoLinea), with
        /// DtoLinea used as a fraction, so a base price of 200 with DtoLinea 0.25 gives 150. The
        /// amount is recomputed after every cell edit, including edits on other columns.
        /// </summary>
        private void RadGridModel_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // Edits apply to the grid's selected row, which is assumed to be the row being edited.
            // decimal.Parse and double.Parse use the current culture and throw on empty or invalid
            // text; an emptied masked cell is skipped and keeps the item's value.
            if (e.Cell.Column.Name == "ColModelPreuBaseVenda")
            {
                ((MaterialItem)RadGridModel.SelectedItem).PreuBaseVenda = decimal.Parse(((TextBox)e.EditingElement).Text);
            }
            else if (e.Cell.Column.Name == "ColModelDtoLinea" && ((RadMaskedTextBox)e.EditingElement).Value != null)
            {
                ((MaterialItem)RadGridModel.SelectedItem).DtoLinea = double.Parse(((RadMaskedTextBox)e.EditingElement).Value.ToString());
            }

            ((MaterialItem)RadGridModel.SelectedItem).ImportLinea = ((MaterialItem)RadGridModel.SelectedItem).PreuBaseVenda *
                        (1 - (decimal)((MaterialItem)RadGridModel.SelectedItem).DtoLinea);

            // The image step runs when the company setting EsborrarDescripcio is off, or when it
            // is on and the row has a positive price and the colour search box has text.
            if (!gestorEmpresa.FilaEmpresaConf.EsborrarDescripcio || (gestorEmpresa.FilaEmpresaConf.EsborrarDescripcio
                && ((MaterialItem)RadGridModel.SelectedItem).PreuBaseVenda > 0 && searchingControlColor.txtNoms.Text != ""))
            {
                //Ajustem la imatge
                if (!gestorArticles.FilaArticle.IsImatgeNull() && _lineaDocument.IsNull("Imatge"))
                {
                    _lineaDocument["Imatge"] = gestorArticles.FilaArticle.Imatge;

                    // LoadModelDocument, CreateModel and PaintModel(false) run in this order, and
                    // only after the image has been written into _lineaDocument.
                    LoadModelDocument();

                    CreateModel();

                    PaintModel(false);
                }
            }

            // The description is refreshed on every cell edit, whether or not the image step ran.
            ActualizarDescripcionDetallada();
        }

        /// <summary>
        /// Rebem els events del grid per tal de poder treure els totals mentra escribim
        /// </summary>
        /// <param name="sender">
        /// Control origen del evento
        /// </param>
        /// <param name="e">
        /// Argumentos del evento
        /// </param>
        private void RadGridModel_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            // Commits the pending edit and rebinds so the grid shows values set in CellEditEnded.
            // The cell-edit handlers do not call RecalculateMaterials, so material totals follow
            // an edit only when the row edit ends.
            RadGridModel.CommitEdit();
            RadGridModel.Rebind();

            //Control de material
            RecalculateMaterials();
        }
        #endregion
        #region "Tapajunts"

        /// <summary>
        /// Tapajunts lines use the same formula as models, with no quantity: a base price of 80
        /// with DtoLinea 0.05 gives 76. As elsewhere, the edit is written to the grid's selected
        /// row.
        /// </summary>
        private void RadGridTapajunts_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // Columns are matched by name; an edit on any column not listed here only triggers the
            // amount recompute and description refresh.
            if (e.Cell.Column.Name == "ColPreuBaseVenda")
            {
                ((MaterialItem)RadGridTapajunts.SelectedItem).PreuBaseVenda = decimal.Parse(((TextBox)e.EditingElement).Text);
            }
            else if (e.Cell.Column.Name == "ColDtoLinea" && ((RadMaskedTextBox)e.EditingElement).Value != null)
            {
                ((MaterialItem)RadGridTapajunts.SelectedItem).DtoLinea = double.Parse(((RadMaskedTextBox)e.EditingElement).Value.ToString());
            }

            ((MaterialItem)RadGridTapajunts.SelectedItem).ImportLinea = ((MaterialItem)RadGridTapajunts.SelectedItem).PreuBaseVenda *
                        (1 - (decimal)((MaterialItem)RadGridTapajunts.SelectedItem).DtoLinea);

            ActualizarDescripcionDetallada();
        }

        /// <summary>
        /// Rebem els events del grid per tal de poder treure els totals mentra escribim
        /// </summary>
        /// <param name="sender">
        /// Control origen del evento
        /// </param>
        /// <param name="e">
        /// Argumentos del evento
        /// </param>
        private void RadGridTapajunts_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            // Commit, rebind, then recalculate material totals, as in the other grids.
            RadGridTapajunts.CommitEdit();
            RadGridTapajunts.Rebind();

            //Control de Material
            RecalculateMaterials();
        }
        #endregion
        #region "Vidres"

        /// <summary>
        /// Glass lines include quantity: ImportLinea = PreuBaseVenda * Quantitat * (1 - DtoLinea).
        /// For example 50 * 2 * (1 - 0.1) = 90.
        /// </summary>
        private void RadGridVidre_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // Only the quantity and discount columns check the masked box Value for null; the
            // price column parses the TextBox text directly.
            if (e.Cell.Column.Name == "ColPreuBaseVendaC")
            {
                ((MaterialItem)RadGridVidre.SelectedItem).PreuBaseVenda = decimal.Parse(((TextBox)e.EditingElement).Text);
            }
            else if (e.Cell.Column.Name == "ColQuantitatC" && ((RadMaskedTextBox)e.EditingElement).Value != null)
            {
                ((MaterialItem)RadGridVidre.SelectedItem).Quantitat = double.Parse(((RadMaskedTextBox)e.EditingElement).Value.ToString());
            }
            else if (e.Cell.Column.Name == "ColDtoLineaC" && ((RadMaskedTextBox)e.EditingElement).Value != null)
            {
                ((MaterialItem)RadGridVidre.SelectedItem).DtoLinea = double.Parse(((RadMaskedTextBox)e.EditingElement).Value.ToString());
            }

            ((MaterialItem)RadGridVidre.SelectedItem).ImportLinea = ((MaterialItem)RadGridVidre.SelectedItem).PreuBaseVenda *
                        (decimal)((MaterialItem)RadGridVidre.SelectedItem).Quantitat
                        * (1 - (decimal)((MaterialItem)RadGridVidre.SelectedItem).DtoLinea);

            ActualizarDescripcionDetallada();
        }

        /// <summary>
        /// Rebem els events del grid per tal de poder treure els totals mentra escribim
        /// </summary>
        /// <param name="sender">
        /// Control origen del evento
        /// </param>
        /// <param name="e">
        /// Argumentos del evento
        /// </param>
        private void RadGridVidre_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            // Commit, rebind, then recalculate material totals.
            RadGridVidre.CommitEdit();
            RadGridVidre.Rebind();

            RecalculateMaterials();
        }

        #endregion
        #region "Persiana"

        /// <summary>
        /// Blind lines use the glass formula with quantity; the column names carry the suffix P.
        /// </summary>
        private void RadGridPersiana_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            if (e.Cell.Column.Name == "ColPreuBaseVendaP")
            {
                ((MaterialItem)RadGridPersiana.SelectedItem).PreuBaseVenda = decimal.Parse(((TextBox)e.EditingElement).Text);
            }
            else if (e.Cell.Column.Name == "ColQuantitatP" && ((RadMaskedTextBox)e.EditingElement).Value != null)
            {
                ((MaterialItem)RadGridPersiana.SelectedItem).Quantitat = double.Parse(((RadMaskedTextBox)e.EditingElement).Value.ToString());
            }
            else if (e.Cell.Column.Name == "ColDtoLineaP" && ((RadMaskedTextBox)e.EditingElement).Value != null)
            {
                ((MaterialItem)RadGridPersiana.SelectedItem).DtoLinea = double.Parse(((RadMaskedTextBox)e.EditingElement).Value.ToString());
            }

            ((MaterialItem)RadGridPersiana.SelectedItem).ImportLinea = ((MaterialItem)RadGridPersiana.SelectedItem).PreuBaseVenda *
                        (decimal)((MaterialItem)RadGridPersiana.SelectedItem).Quantitat *
                        (1 - (decimal)((MaterialItem)RadGridPersiana.SelectedItem).DtoLinea);

            ActualizarDescripcionDetallada();
        }

        /// <summary>
        /// Rebem els events del grid per tal de poder treure els totals mentra escribim
        /// </summary>
        /// <param name="sender">
        /// Control origen del evento
        /// </param>
        /// <param name="e">
        /// Argumentos del evento
        /// </param>
        private void RadGridPersiana_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            // Commit, rebind, then recalculate material totals.
            RadGridPersiana.CommitEdit();
            RadGridPersiana.Rebind();

            RecalculateMaterials();
        }
        #endregion
        #region "Mosquitera"

        /// <summary>
        /// Mosquito-net lines use the same price times quantity times (1 - discount) formula; the
        /// column names carry the suffix M.
        /// </summary>
        private void RadGridMosquitera_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            if (e.Cell.Column.Name == "ColPreuBaseVendaM")
            {
                ((MaterialItem)RadGridMosquitera.SelectedItem).PreuBaseVenda = decimal.Parse(((TextBox)e.EditingElement).Text);
            }
            else if (e.Cell.Column.Name == "ColQuantitatM" && ((RadMaskedTextBox)e.EditingElement).Value != null)
            {
                ((MaterialItem)RadGridMosquitera.SelectedItem).Quantitat = double.Parse(((RadMaskedTextBox)e.EditingElement).Value.ToString());
            }
            else if (e.Cell.Column.Name == "ColDtoLineaM" && ((RadMaskedTextBox)e.EditingElement).Value != null)
            {
                ((MaterialItem)RadGridMosquitera.SelectedItem).DtoLinea = double.Parse(((RadMaskedTextBox)e.EditingElement).Value.ToString());
            }

            ((MaterialItem)RadGridMosquitera.SelectedItem).ImportLinea = ((MaterialItem)RadGridMosquitera.SelectedItem).PreuBaseVenda *
                        (decimal)((MaterialItem)RadGridMosquitera.SelectedItem).Quantitat *
                            (1 - (decimal)((MaterialItem)RadGridMosquitera.SelectedItem).DtoLinea);

            ActualizarDescripcionDetallada();
        }

        /// <summary>
        /// Rebem els events del grid per tal de poder treure els totals mentra escribim
        /// </summary>
        /// <param name="sender">
        /// Control origen del evento
        /// </param>
        /// <param name="e">
        /// Argumentos del evento
        /// </param>
        private void RadGridMosquitera_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            // Commit, rebind, then recalculate material totals.
            RadGridMosquitera.CommitEdit();
            RadGridMosquitera.Rebind();

            RecalculateMaterials();
        }

        #endregion
        #region "Acabat"

        /// <summary>
        /// Finishing lines use the quantity formula, and an edit to Alt also derives the base price
        /// from PreuVenda.
        /// </summary>
        private void RadGridAcabat_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // Editing Alt resets PreuBaseVenda to PreuVenda * Alt / 1000: with PreuVenda 12 and
            // Alt 2500 the base becomes 30, and with quantity 1 and DtoLinea 0 the amount is 30. A
            // later edit to ColPreuBaseVendaA overrides this derived base until Alt is edited
            // again.
            if (e.Cell.Column.Name == "ColAltA")
            {
                ((MaterialItem)RadGridAcabat.SelectedItem).Alt = double.Parse(((TextBox)e.EditingElement).Text);

                //Recalculem la formula
                ((MaterialItem)RadGridAcabat.SelectedItem).PreuBaseVenda =
                    ((MaterialItem)RadGridAcabat.SelectedItem).PreuVenda * (decimal)((MaterialItem)RadGridAcabat.SelectedItem).Alt / 1000;
            }
            else if (e.Cell.Column.Name == "ColPreuBaseVendaA")
            {
                ((MaterialItem)RadGridAcabat.SelectedItem).PreuBaseVenda = decimal.Parse(((TextBox)e.EditingElement).Text);
            }
            else if (e.Cell.Column.Name == "ColQuantitatA" && ((RadMaskedTextBox)e.EditingElement).Value != null)
            {
                ((MaterialItem)RadGridAcabat.SelectedItem).Quantitat = double.Parse(((RadMaskedTextBox)e.EditingElement).Value.ToString());
            }
            else if (e.Cell.Column.Name == "ColDtoLineaA" && ((RadMaskedTextBox)e.EditingElement).Value != null)
            {
                ((MaterialItem)RadGridAcabat.SelectedItem).DtoLinea = double.Parse(((RadMaskedTextBox)e.EditingElement).Value.ToString());
            }

            ((MaterialItem)RadGridAcabat.SelectedItem).ImportLinea = ((MaterialItem)RadGridAcabat.SelectedItem).PreuBaseVenda *
                        (decimal)((MaterialItem)RadGridAcabat.SelectedItem).Quantitat
                        * (1 - (decimal)((MaterialItem)RadGridAcabat.SelectedItem).DtoLinea);

            ActualizarDescripcionDetallada();
        }

        /// <summary>
        /// Rebem els events del grid per tal de poder treure els totals mentra escribim
        /// </summary>
        /// <param name="sender">
        /// Control origen del evento
        /// </param>
        /// <param name="e">
        /// Argumentos del evento
        /// </param>
        private void RadGridAcabat_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            // Commit, rebind, then recalculate material totals.
            RadGridAcabat.CommitEdit();
            RadGridAcabat.Rebind();

            RecalculateMaterials();
        }
        #endregion
        #region "Muntatge"

        /// <summary>
        /// Assembly lines use the quantity formula; the column names carry the suffix G. For
        /// example 40 * 3 * (1 - 0.5) = 60.
        /// </summary>
        private void RadGridMuntatge_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            if (e.Cell.Column.Name == "ColPreuBaseVendaG")
            {
                ((MaterialItem)RadGridMuntatge.SelectedItem).PreuBaseVenda = decimal.Parse(((TextBox)e.EditingElement).Text);
            }
            else if (e.Cell.Column.Name == "ColQuantitatG" && ((RadMaskedTextBox)e.EditingElement).Value != null)
            {
                ((MaterialItem)RadGridMuntatge.SelectedItem).Quantitat = double.Parse(((RadMaskedTextBox)e.EditingElement).Value.ToString());
            }
            else if (e.Cell.Column.Name == "ColDtoLineaG" && ((RadMaskedTextBox)e.EditingElement).Value != null)
            {
                ((MaterialItem)RadGridMuntatge.SelectedItem).DtoLinea = double.Parse(((RadMaskedTextBox)e.EditingElement).Value.ToString());
            }

            ((MaterialItem)RadGridMuntatge.SelectedItem).ImportLinea = ((MaterialItem)RadGridMuntatge.SelectedItem).PreuBaseVenda *
                        (decimal)((MaterialItem)RadGridMuntatge.SelectedItem).Quantitat * (1 - (decimal)((MaterialItem)RadGridMuntatge.SelectedItem).DtoLinea);

            ActualizarDescripcionDetallada();
        }

        /// <summary>
        /// Rebem els events del grid per tal de poder treure els totals mentra escribim
        /// </summary>
        /// <param name="sender">
        /// Control origen del evento
        /// </param>
        /// <param name="e">
        /// Argumentos del evento
        /// </param>
        private void RadGridMuntatge_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            // Commit, rebind, then recalculate material totals.
            RadGridMuntatge.CommitEdit();
            RadGridMuntatge.Rebind();

            RecalculateMaterials();
        }
        #endregion
        #region "Transport"

        /// <summary>
        /// Transport lines use the quantity formula; the column names carry the suffix T.
        /// </summary>
        private void RadGridTransport_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            if (e.Cell.Column.Name == "ColPreuBaseVendaT")
            {
                ((MaterialItem)RadGridTransport.SelectedItem).PreuBaseVenda = decimal.Parse(((TextBox)e.EditingElement).Text);
            }
            else if (e.Cell.Column.Name == "ColQuantitatT" && ((RadMaskedTextBox)e.EditingElement).Value != null)
            {
                ((MaterialItem)RadGridTransport.SelectedItem).Quantitat = double.Parse(((RadMaskedTextBox)e.EditingElement).Value.ToString());
            }
            else if (e.Cell.Column.Name == "ColDtoLineaT" && ((RadMaskedTextBox)e.EditingElement).Value != null)
            {
                ((MaterialItem)RadGridTransport.SelectedItem).DtoLinea = double.Parse(((RadMaskedTextBox)e.EditingElement).Value.ToString());
            }

            ((MaterialItem)RadGridTransport.SelectedItem).ImportLinea = ((MaterialItem)RadGridTransport.SelectedItem).PreuBaseVenda *
                        (decimal)((MaterialItem)RadGridTransport.SelectedItem).Quantitat * (1 - (decimal)((MaterialItem)RadGridTransport.SelectedItem).DtoLinea);

            ActualizarDescripcionDetallada();
        }

        /// <summary>
        /// Rebem els events del grid per tal de poder treure els totals mentra escribim
        /// </summary>
        /// <param name="sender">
        /// Control origen del evento
        /// </param>
        /// <param name="e">
        /// Argumentos del evento
        /// </param>
        private void RadGridTransport_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            // Commit, rebind, then recalculate material totals.
            RadGridTransport.CommitEdit();
            RadGridTransport.Rebind();

            RecalculateMaterials();
        }
        #endregion

        #endregion

        #endregion
    }
}
