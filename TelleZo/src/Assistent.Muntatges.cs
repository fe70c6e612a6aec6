/*
 * Lets the user edit the list of items in RadGridMuntatge, which is backed by _montatgesItems.
 * Toolbar buttons run color, series or supplier selection helpers on the grid, or remove the
 * selected row. Two search controls each add the chosen article: it is loaded without detail,
 * mapped to a MaterialItem, given supplier, series and color lookups in turn, priced, then
 * appended. Every change that edits the list rebinds the grid and calls RecalculateMaterials
 * before ActualizarDescripcionDetallada. The handlers share window state such as
 * _IsArticleComplex, _IsArticle, _Id_Tarifa, gestorTarifasDefecte and _rowArticleComplex.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using TelleZo.Controls;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.FamiliesArticles.DSArticlesComplexTableAdapters;

namespace TelleZo
{
  public partial class Assistent : Window
  {
    #region Botonera

    /// <summary>
    /// The grid is passed by ref to the selection helper, and the detailed description is rebuilt
    /// afterwards from whatever the helper left in the grid.
    /// </summary>
    private void btnColorMuntatge_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      SeleccionarColorMaterial(ref RadGridMuntatge);
      this.ActualizarDescripcionDetallada();
    }

    private void btnSerieMuntatge_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      SeleccionarSerieMaterial(ref RadGridMuntatge);
      this.ActualizarDescripcionDetallada();
    }

    private void btnProveidorMuntatge_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      SeleccionarProveidorMaterial(ref RadGridMuntatge);
      this.ActualizarDescripcionDetallada();
    }

    /// <summary>
    /// Does nothing when no row is selected; otherwise it assumes the selected row is a
    /// MaterialItem held in _montatgesItems.
    /// </summary>
    private void btnDeleteMuntatge_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      if (!Functions.IsEmptyOrNull(RadGridMuntatge.SelectedItem))
      {
        _montatgesItems.Remove((MaterialItem)RadGridMuntatge.SelectedItem);
        // ItemsSource is reassigned and Rebind called so the grid shows the removal, and totals
        // are recalculated before the description is rebuilt.
        RadGridMuntatge.ItemsSource = _montatgesItems;
        RadGridMuntatge.Rebind();
        RecalculateMaterials();
        this.ActualizarDescripcionDetallada();
      }
    }

    #endregion Botonera

    #region searchingControlComponents

    private void searchingControlMuntatges_ValueChanged(SearchingControl sender, EventArgs e)
    {
      if (!Functions.IsEmptyOrNull(searchingControlMuntatges.SelectedItem))
      {
        long? idNoves = null;
        int? idNovesPreus = null;

        // A plain article needs a tariff before anything can be added; a complex article skips
        // that check and goes to the else branch.
        if (!_IsArticleComplex)
        {
          // An explicit _Id_Tarifa wins over the default tariff. For example, if _Id_Tarifa is
          // null and the default tariff is loaded with Id_Tarifa 3, the tariff is 3. If neither is
          // available it stays 0 and the item is rejected.
          int newIdTarifa = 0;
          if (_Id_Tarifa != null)
            newIdTarifa = (int)_Id_Tarifa;
          else if (gestorTarifasDefecte.Loaded)
            newIdTarifa = gestorTarifasDefecte.FilaTarifa.Id_Tarifa;

          if (newIdTarifa > 0)
          {
            MaterialItem itemMuntatge = new MaterialItem();

            long idArticle = (long)searchingControlMuntatges.SelectedItem;

            // The Article manager is disposed when the block ends, so the row it provides is only
            // read inside this block.
            using (Article gestorMaterial = new Article())
            {
              gestorMaterial.fillArticleSenseDetall(idArticle);
              DSFamiliesArticles.ArticlesRow rowMaterial = gestorMaterial.FilaArticle;

              // When mapping returns false, nothing is added and a warning shows the article's
              // Referencia.
              if (MappingArticleToMaterialItem(rowMaterial, ref itemMuntatge))
              {
                // Width and height are copied from the form's TxtAlt and TxtAmple values by
                // parsing their text, and quantity starts at 1.
                itemMuntatge.Alt = Double.Parse(TxtAlt.Value.ToString());
                itemMuntatge.Ample = Double.Parse(TxtAmple.Value.ToString());
                itemMuntatge.Quantitat = 1;

                // -1 means no color. The lookups are chained: series is looked up only if a
                // supplier was found, and color only if a series was found. So a null supplier
                // leaves the color at -1 and the item gets no color.
                int newIdColor = -1;

                idNoves = BuscarProveidor(itemMuntatge);
                if (idNoves != null)
                  idNovesPreus = BuscarSerie(itemMuntatge);

                if (idNovesPreus != null)
                  newIdColor = BuscarColor(itemMuntatge);

                // Only a positive id loads the color row and copies its id and name; any other
                // result leaves Id_Color null and NomColor empty.
                if (newIdColor > 0)
                {
                  color gestorColors = new color();
                  gestorColors.fillColor(newIdColor);
                  itemMuntatge.Id_Color = gestorColors.FilaColor.Id_Color;
                  itemMuntatge.NomColor = gestorColors.FilaColor.Nom;
                }
                else
                {
                  itemMuntatge.Id_Color = null;
                  itemMuntatge.NomColor = string.Empty;
                }

                // Prices are filled only when the window is not in _IsArticle mode, using the
                // tariff chosen above.
                if (!_IsArticle)
                  FillMuntatgePreu(itemMuntatge, _IsArticleComplex, newIdTarifa);

                _montatgesItems.Add(itemMuntatge);

                RadGridMuntatge.ItemsSource = _montatgesItems;
                RadGridMuntatge.Rebind();
                RecalculateMaterials();
                this.ActualizarDescripcionDetallada();
              }
              else
              {
                System.Windows.MessageBox.Show("El material " + rowMaterial.Referencia + " no se ha podido añadir. Revise los datos del mismo", "Atención", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
              }
            }
          }
          else
          {
            System.Windows.MessageBox.Show("Si no hay tarifas definidas debe de o pasar una o crear una por defecto");
          }
          // The search text is cleared in every plain-article outcome, including a rejected
          // mapping or a missing tariff.
          searchingControlMuntatges.txtNoms.Text = string.Empty;
        }
        else
        {
          // This path runs without a tariff. It maps from _rowArticleComplex plus the selected
          // row, ignores any mapping result, and fixes width and height at 1 instead of reading
          // the form.
          MaterialItem itemMuntatge = new MaterialItem();

          long idArticle = (long)searchingControlMuntatges.SelectedItem;

          using (Article gestorMaterial = new Article())
          {
            gestorMaterial.fillArticleSenseDetall(idArticle);
            DSFamiliesArticles.ArticlesRow rowArticle = gestorMaterial.FilaArticle;

            MappingArticleComplexToMaterialItem(_rowArticleComplex, rowArticle, ref itemMuntatge);
            itemMuntatge.Alt = 1;
            itemMuntatge.Ample = 1;
            itemMuntatge.Quantitat = 1;

            int newIdColor = -1;

            idNoves = BuscarProveidor(itemMuntatge);
            if (idNoves != null)
              idNovesPreus = BuscarSerie(itemMuntatge);

            if (idNovesPreus != null)
              newIdColor = BuscarColor(itemMuntatge);

            if (newIdColor > 0)
            {
              color gestorColors = new color();
              gestorColors.fillColor(newIdColor);
              itemMuntatge.Id_Color = gestorColors.FilaColor.Id_Color;
              itemMuntatge.NomColor = gestorColors.FilaColor.Nom;
            }
            else
            {
              itemMuntatge.Id_Color = null;
              itemMuntatge.NomColor = string.Empty;
            }

            // Like the plain-article path, this path calls RecalculateMaterials. Totals
            // are recalculated when a complex-article item is added.
            FillMuntatgePreu(itemMuntatge, _IsArticleComplex, null);
            _montatgesItems.Add(itemMuntatge);

            RadGridMuntatge.ItemsSource = _montatgesItems;
          }

          // The rebind and recalculation run after the Article manager is disposed, since they
          // only use _montatgesItems.
          RadGridMuntatge.Rebind();
          RecalculateMaterials();
          this.ActualizarDescripcionDetallada();
          searchingControlMuntatges.txtNoms.Text = string.Empty;
        }
      }
    }

    #endregion searchingControlComponents

    /// <summary>
    /// Mirrors searchingControlMuntatges_ValueChanged step for step but reads and clears
    /// searchingControlMuntatges2. Both add to the same _montatgesItems and grid, so a change to
    /// one handler should be made to the other as well.
    /// </summary>
    private void searchingControlMuntatges2_ValueChanged(SearchingControl sender, EventArgs e)
    {
      if (!Functions.IsEmptyOrNull(searchingControlMuntatges2.SelectedItem))
      {
        long? idNoves = null;
        int? idNovesPreus = null;

        if (!_IsArticleComplex)
        {
          int newIdTarifa = 0;
          if (_Id_Tarifa != null)
            newIdTarifa = (int)_Id_Tarifa;
          else if (gestorTarifasDefecte.Loaded)
            newIdTarifa = gestorTarifasDefecte.FilaTarifa.Id_Tarifa;

          // A tariff of 0 means neither _Id_Tarifa nor a loaded default tariff supplied one.
          if (newIdTarifa > 0)
          {
            MaterialItem itemMuntatge = new MaterialItem();

            long idArticle = (long)searchingControlMuntatges2.SelectedItem;

            using (Article gestorMaterial = new Article())
            {
              gestorMaterial.fillArticleSenseDetall(idArticle);
              DSFamiliesArticles.ArticlesRow rowMaterial = gestorMaterial.FilaArticle;

              // When mapping fails, nothing is added and a warning shows the article's Referencia.
              if (MappingArticleToMaterialItem(rowMaterial, ref itemMuntatge))
              {
                itemMuntatge.Alt = Double.Parse(TxtAlt.Value.ToString());
                itemMuntatge.Ample = Double.Parse(TxtAmple.Value.ToString());
                itemMuntatge.Quantitat = 1;

                int newIdColor = -1;

                // The supplier, series and color lookups run in the same chained order as in the
                // first handler.
                idNoves = BuscarProveidor(itemMuntatge);
                if (idNoves != null)
                  idNovesPreus = BuscarSerie(itemMuntatge);

                if (idNovesPreus != null)
                  newIdColor = BuscarColor(itemMuntatge);

                if (newIdColor > 0)
                {
                  color gestorColors = new color();
                  gestorColors.fillColor(newIdColor);
                  itemMuntatge.Id_Color = gestorColors.FilaColor.Id_Color;
                  itemMuntatge.NomColor = gestorColors.FilaColor.Nom;
                }
                else
                {
                  itemMuntatge.Id_Color = null;
                  itemMuntatge.NomColor = string.Empty;
                }

                // Prices are skipped in _IsArticle mode, so in that mode items are added without a
                // price.
                if (!_IsArticle)
                  FillMuntatgePreu(itemMuntatge, _IsArticleComplex, newIdTarifa);

                _montatgesItems.Add(itemMuntatge);

                RadGridMuntatge.ItemsSource = _montatgesItems;
                RadGridMuntatge.Rebind();
                RecalculateMaterials();
                this.ActualizarDescripcionDetallada();
              }
              else
              {
                System.Windows.MessageBox.Show("El material " + rowMaterial.Referencia + " no se ha podido añadir. Revise los datos del mismo", "Atención", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
              }
            }
          }
          else
          {
            System.Windows.MessageBox.Show("Si no hay tarifas definidas debe de o pasar una o crear una por defecto");
          }
          // The text is cleared even when the item was rejected.
          searchingControlMuntatges2.txtNoms.Text = string.Empty;
        }
        else
        {
          // The complex-article branch uses fixed 1x1 dimensions and no tariff check.
          MaterialItem itemMuntatge = new MaterialItem();

          long idArticle = (long)searchingControlMuntatges2.SelectedItem;

          using (Article gestorMaterial = new Article())
          {
            gestorMaterial.fillArticleSenseDetall(idArticle);
            DSFamiliesArticles.ArticlesRow rowArticle = gestorMaterial.FilaArticle;

            MappingArticleComplexToMaterialItem(_rowArticleComplex, rowArticle, ref itemMuntatge);
            itemMuntatge.Alt = 1;
            itemMuntatge.Ample = 1;
            itemMuntatge.Quantitat = 1;

            int newIdColor = -1;

            idNoves = BuscarProveidor(itemMuntatge);
            if (idNoves != null)
              idNovesPreus = BuscarSerie(itemMuntatge);

            if (idNovesPreus != null)
              newIdColor = BuscarColor(itemMuntatge);

            if (newIdColor > 0)
            {
              color gestorColors = new color();
              gestorColors.fillColor(newIdColor);
              itemMuntatge.Id_Color = gestorColors.FilaColor.Id_Color;
              itemMuntatge.NomColor = gestorColors.FilaColor.Nom;
            }
            else
            {
              itemMuntatge.Id_Color = null;
              itemMuntatge.NomColor = string.Empty;
            }

            // The tariff is passed as null here because complex articles are priced without one.
            FillMuntatgePreu(itemMuntatge, _IsArticleComplex, null);
            _montatgesItems.Add(itemMuntatge);

            RadGridMuntatge.ItemsSource = _montatgesItems;
          }

          RadGridMuntatge.Rebind();
          RecalculateMaterials();
          this.ActualizarDescripcionDetallada();
          // Clearing the text after the recalculation resets the second search control for the
          // next entry.
          searchingControlMuntatges2.txtNoms.Text = string.Empty;
        }
      }
    }
  }
}
