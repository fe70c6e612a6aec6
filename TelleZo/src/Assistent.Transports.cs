/*
 * Manages the transport lines on the assistant window: three buttons pass RadGridTransport to the
 * shared color, series and provider selectors, one button deletes the selected line, and the
 * search control adds a new one. Both the delete button and the search control change the shared
 * _transporteItems list, reassign it to the grid, rebind, and then refresh the detailed
 * description. A new line goes from the picked article id, to loading the article row, to mapping
 * it into a MaterialItem, to the provider, series and color lookups, to pricing, and finally into
 * the list. _IsArticleComplex selects between a plain material path that needs a tariff and a
 * compound path built from _rowArticleComplex.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using System.Windows.Threading;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

using TelleZo;
using TelleZo.Controls;

using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.FamiliesArticles.DSArticlesComplexTableAdapters;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Colors;

namespace TelleZo
{
/// <summary>
/// Lógica de interacción para Assistent.xaml
/// </summary>
public partial class Assistent
    {
        #region Eventos Controles

        #region TransportGrid
        private void btnColorTransport_Click(object sender, RoutedEventArgs e)
        {
            // The grid is passed by ref so the shared selector can act on whichever grid it is
            // given; the description is refreshed afterwards so it shows the new choice.
            SeleccionarColorMaterial(ref RadGridTransport);
            ActualizarDescripcionDetallada();
        }

        private void btnSerieTransport_Click(object sender, RoutedEventArgs e)
        {
            SeleccionarSerieMaterial(ref RadGridTransport);
            ActualizarDescripcionDetallada();
        }

        private void btnProveidorTransport_Click(object sender, RoutedEventArgs e)
        {
            SeleccionarProveidorMaterial(ref RadGridTransport);
            ActualizarDescripcionDetallada();
        }


        private void btnDeleteTransport_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing when no row is selected.
            if (!Functions.IsEmptyOrNull(RadGridTransport.SelectedItem))
            {
                // Grid rows are MaterialItem instances, so the selected item is removed from the
                // backing list directly.
                _transporteItems.Remove((MaterialItem)RadGridTransport.SelectedItem);
                RadGridTransport.ItemsSource = this._transporteItems;
                // The same list object is reassigned after an in-place change, so Rebind is what
                // makes the grid redraw its rows.
                RadGridTransport.Rebind();
                RecalculateMaterials();
                ActualizarDescripcionDetallada();
            }
        }

        private void searchingControlTransports_ValueChanged(SearchingControl sender, EventArgs e)
        {
            // The handler only acts once the search control holds a selected article.
            if (!Functions.IsEmptyOrNull(searchingControlTransports.SelectedItem) )
            {
                
                long? id_Proveidor = new System.Nullable<long>();
                int? id_Serie = new System.Nullable<int>() ;
                //lina amb materials
                if (!_IsArticleComplex)
                {
                    // Tariff choice: an explicit _Id_Tarifa wins, otherwise the loaded default
                    // tariff is used, otherwise the value stays 0. For example, with _Id_Tarifa
                    // null and no default loaded, the value is 0, the message below is shown and
                    // no line is added.
                    int Id_Tarifa_Busqueda  = 0;
                    if (this._Id_Tarifa != null) Id_Tarifa_Busqueda = (int)this._Id_Tarifa;
                    else if (gestorTarifasDefecte.Loaded) Id_Tarifa_Busqueda = gestorTarifasDefecte.FilaTarifa.Id_Tarifa;
                    if (Id_Tarifa_Busqueda > 0)
                    {
                        MaterialItem nuevoTransport = new MaterialItem();
                        using (Article gestorArticulos = new Article())
                        {
                            // SelectedItem must hold a boxed long; any other boxed type makes this
                            // cast throw.
                            gestorArticulos.fillArticleSenseDetall((long)searchingControlTransports.SelectedItem);
                            DSFamiliesArticles.ArticlesRow filaArticuloBuscado = gestorArticulos.FilaArticle;
                            // If mapping fails, a warning naming the article reference is shown
                            // and nothing is added to the list.
                            if (MappingArticleToMaterialItem(filaArticuloBuscado, ref nuevoTransport))
                            {
                                // A new transport line starts with a height and width of 1 and a
                                // quantity of 1.
                                nuevoTransport.Alt = 1;
                                nuevoTransport.Ample = 1;
                                nuevoTransport.Quantitat = 1;

                                // The lookups are chained: the series is searched only if a
                                // provider was found, and the color only if a series was found. If
                                // either is null, id_Color stays at -1 and the line gets no color.
                                int id_Color = -1;
                                id_Proveidor = BuscarProveidor(nuevoTransport);
                                if (id_Proveidor != null) id_Serie = BuscarSerie(nuevoTransport);
                                if (id_Serie != null) id_Color = BuscarColor(nuevoTransport);
                                if (Int32.Parse(id_Color.ToString()) > 0)
                                {
                                    color NuevoColor = new color();
                                    NuevoColor.fillColor(id_Color);
                                    nuevoTransport.Id_Color = NuevoColor.FilaColor.Id_Color;
                                    nuevoTransport.NomColor = NuevoColor.FilaColor.Nom;
                                }
                                else
                                {
                                    nuevoTransport.Id_Color = null;
                                    nuevoTransport.NomColor = string.Empty;
                                }
                                // A price is filled only when the assistant is not in article
                                // mode, using the tariff chosen above.
                                if(!this._IsArticle) this.FillTransportPreu(nuevoTransport, this._IsArticleComplex, Id_Tarifa_Busqueda);
                                this._transporteItems.Add(nuevoTransport);
                                RadGridTransport.ItemsSource = this._transporteItems;
                                RadGridTransport.Rebind();

                                RecalculateMaterials();
                                ActualizarDescripcionDetallada();
                            }
                            else MessageBox.Show("El material " + filaArticuloBuscado.Referencia + " no se ha podido añadir. Revise los datos del mismo", "Atención", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }
                    else MessageBox.Show("Si no hay tarifas definidas debe de o pasar una o crear una por defecto");
                    // The search text is cleared whether the line was added or not, so the next
                    // search starts empty.
                    searchingControlTransports.txtNoms.Text = string.Empty;
                }
                else
                //lina de compuestes
                {
                    MaterialItem nuevoTransport = new MaterialItem();
                    using (Article gestorArticulos = new Article())
                    {
                        gestorArticulos.fillArticleSenseDetall((long)searchingControlTransports.SelectedItem);
                        DSFamiliesArticles.ArticlesRow filaArticuloBuscado = gestorArticulos.FilaArticle;
                        // The compound path maps from _rowArticleComplex together with the found
                        // article, and it keeps no success flag, so the line is always added.
                        MappingArticleComplexToMaterialItem(this._rowArticleComplex, filaArticuloBuscado, ref nuevoTransport);
                        nuevoTransport.Quantitat = 1;
                        int id_Color = -1;
                        id_Proveidor = BuscarProveidor(nuevoTransport);
                        if (id_Proveidor != null) id_Serie = BuscarSerie(nuevoTransport);
                        if (id_Serie != null) id_Color = BuscarColor(nuevoTransport);
                        if (Int32.Parse(id_Color.ToString()) > 0)
                        {
                            color NuevoColor = new color();
                            NuevoColor.fillColor(id_Color);
                            nuevoTransport.Id_Color = NuevoColor.FilaColor.Id_Color;
                            nuevoTransport.NomColor = NuevoColor.FilaColor.Nom;
                        }
                        else
                        {
                            nuevoTransport.Id_Color = null;
                            nuevoTransport.NomColor = string.Empty;
                        }
                        // Compound lines are priced without a tariff, so null is passed here.
                        this.FillTransportPreu(nuevoTransport, this._IsArticleComplex, null);
                        this._transporteItems.Add(nuevoTransport);
                        RadGridTransport.ItemsSource = this._transporteItems;
                    }

                    RadGridTransport.Rebind();
                    ActualizarDescripcionDetallada();
                    // Clears the search box after the compound line is added.
                    searchingControlTransports.txtNoms.Text = string.Empty;

                }
            }
        }

        #endregion

        #endregion
    }
}
