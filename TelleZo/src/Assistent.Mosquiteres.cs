using TelleZo.Controls;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.BLL.Series;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.BLL.Clients;
using Telerik.Windows.Controls;
using Sys.CoreGestor.DAL.Tarifes;

namespace TelleZo
{
    /// <summary>
    /// Assistent que permet calcular i assistir a la creació d'un tancament
    /// </summary>
    public partial class Assistent : Window
    {
        #region Events   
        #region Events RadGridMosquitera
        /// <summary>
        /// Event que permet seleccionar el color que es vol per a la mosquitera
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnColorMosquitera_Click(object sender, RoutedEventArgs e)
        {
            // The grid is passed by ref so the helper works on this screen grid. The detailed
            // description is rebuilt afterwards so it shows the new colour.
            SeleccionarColorMaterial(ref RadGridMosquitera);
            ActualizarDescripcionDetallada();
        }
        /// <summary>
        /// Event que permet seleccionar la serie que es vol per al material
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSerieMosquitera_Click(object sender, RoutedEventArgs e)
        {
            SeleccionarSerieMaterial(ref RadGridMosquitera);
            ActualizarDescripcionDetallada();
        }
        /// <summary>
        /// Event que permet seleccionar el proveidor que es vol per al material
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnProveidorMosquitera_Click(object sender, RoutedEventArgs e)
        {
            SeleccionarProveidorMaterial(ref RadGridMosquitera);
            ActualizarDescripcionDetallada();
        }
        /// <summary>
        /// Event que permet eliminar la mosquitera seleccionada
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDeleteMosquitera_Click(object sender, RoutedEventArgs e)
        {
            // Removing, rebinding and recalculating only happen when a row is selected; with no
            // selection the click does nothing.
            if (!Functions.IsEmptyOrNull(RadGridMosquitera.SelectedItem))
            {
                _mosquiterasItems.Remove((MaterialItem)RadGridMosquitera.SelectedItem);
                // The same list is assigned again and Rebind is called so that the grid shows the
                // removal.
                RadGridMosquitera.ItemsSource = _mosquiterasItems;
                RadGridMosquitera.Rebind();
                // The totals are recalculated after the removal so the price no longer includes
                // the deleted screen.
                RecalculateMaterials();
                ActualizarDescripcionDetallada();
            }
        }
        #endregion
        #region Events searchingControlMosquiteras
        /// <summary>
        /// Event que es produeix al interactuar amb el control i que permet buscar les mosquiteres i afegirles a la vista del gestor
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void searchingControlMosquiteras_ValueChanged(SearchingControl sender, EventArgs e)
        {
            #region var
            // Both ids are set back to null for each selected item, so a screen with no supplier
            // or series never keeps the values found for the previous one.
            long? id_proveidor;
            int? id_serie;
            int id_tarifa_defecte;

            #endregion
            #region logic
            //Si es diferent a nulle es que í que s'ha seleccionat un item i per tant procedim a afegirlo al materials
            if (!Functions.IsEmptyOrNull(searchingControlMosquiteras.SelectedItem))
            {
                //Definim els valor de proveidor i serie a null en cada iteracio per evitar si un no en tè que es mantingui el de l'iteracio anterior
                id_proveidor = null;
                id_serie = null;
                if (!_IsArticleComplex)
                {
                    if (!_Id_Tarifa.HasValue)
                    {
                        // With no rate passed in, the default rate is used only when its manager
                        // has loaded. Otherwise the id is 0, which fails the check below and shows
                        // the message instead of adding the screen.
                        id_tarifa_defecte = (gestorTarifasDefecte.Loaded ? gestorTarifasDefecte.FilaTarifa.Id_Tarifa : 0);
                    }
                    else
                    {
                        id_tarifa_defecte = _Id_Tarifa.Value;
                    }

                    // A screen is only added when a rate id greater than zero exists, because the
                    // price below depends on that rate.
                    if (id_tarifa_defecte > 0)
                    {
                        //Cream un objecte de material i li inicialitzem algunes propietats per defecte
                        MaterialItem item = new MaterialItem();
                        long id_article = (long)searchingControlMosquiteras.SelectedItem;
                        //Instanciam l'objecte de tipus article i omplim les seves dades sense recuperar cap detall
                        using (Sys.CoreGestor.BLL.Articles.Article article = new Sys.CoreGestor.BLL.Articles.Article())
                        {

                            article.fillArticleSenseDetall(id_article);
                            DSFamiliesArticles.ArticlesRow fila = article.FilaArticle;


                            //Mapejem les dades de l'article a material
                            if (MappingArticleToMaterialItem(fila, ref item))
                            {
                                // -1 means no colour was found. It only changes when both a
                                // supplier and a series exist for the article.
                                int id_color_defecte = -1;// Aquesta variable esta posada a -1 per saber si el proveidor te la serie i si aquesta a el color, sinò s'establira a null el color
                                                          //Buscam un id_proveidor de l'item i recuperam l'id_serie per buscar el pos id_color
                                id_proveidor = BuscarProveidor(item);
                                ///Si el proveidor es diferent a null es que disposa de proveidor
                                if (id_proveidor != null)
                                {
                                    // The series is only looked up when a supplier was found, so
                                    // an article with no supplier also ends up with no series and
                                    // no colour.
                                    id_serie = BuscarSerie(item);
                                }
                                ///Primer acomprovam si disposa de serie i si disposa de serie llavors establim a la variable id_color_defecte el valor si no l'hi establim a -1
                                if (id_serie != null)
                                {
                                    id_color_defecte = BuscarColor(item);
                                }
                                // The colour is only loaded when a series was found and
                                // BuscarColor gave a positive id. The -1 start value and any
                                // non-positive result both leave the screen with no colour and an
                                // empty colour name.
                                if (id_color_defecte > 0)
                                {
                                    color color_defecte = new color();
                                    color_defecte.fillColor(id_color_defecte);
                                    item.Id_Color = color_defecte.FilaColor.Id_Color;
                                    item.NomColor = color_defecte.FilaColor.Nom;
                                }
                                else
                                {
                                    item.Id_Color = null;
                                    item.NomColor = string.Empty;
                                }
                                item.Quantitat = 1;
                                // The price is filled only when _IsArticle is false, so in article
                                // mode the screen is added without a price from the rate.
                                if (!_IsArticle)
                                    FillMosquiteraPreu(item, _IsArticleComplex, id_tarifa_defecte);
                                //Afegim l'item recuperat a les mosquitteres

                                _mosquiterasItems.Add(item);

                                // The source is assigned again and Rebind is called so that the
                                // grid shows the added row.
                                RadGridMosquitera.ItemsSource = _mosquiterasItems;
                                //Refresquem les dades del grid
                                RadGridMosquitera.Rebind();
                                // The material totals are recalculated before the description is
                                // rebuilt, so the description uses the current totals.
                                RecalculateMaterials();
                                ActualizarDescripcionDetallada();

                            }
                            else
                                MessageBox.Show("El material " + fila.Referencia + " no se ha podido añadir. Revise los datos del mismo", "Atención", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }
                    else
                    {
                        MessageBox.Show("Si no hay tarifas definidas debe de o pasar una o crear una por defecto");
                    }
                    // The search text is cleared on every path of the normal branch, including
                    // when no rate exists or the mapping fails, so the box is ready for the next
                    // search.
                    searchingControlMosquiteras.txtNoms.Text = String.Empty;
                }
                else
                {

                    //Cream un objecte de material i li inicialitzem algunes propietats per defecte
                    MaterialItem item = new MaterialItem();
                    // The selected item of the search control holds the article id as a boxed
                    // long; the cast throws if it holds any other type.
                    long id_article = (long)searchingControlMosquiteras.SelectedItem;
                    //Instanciam l'objecte de tipus article i omplim les seves dades sense recuperar cap detall
                    using (Sys.CoreGestor.BLL.Articles.Article article = new Sys.CoreGestor.BLL.Articles.Article())
                    {
                        article.fillArticleSenseDetall(id_article);
                        DSFamiliesArticles.ArticlesRow fila = article.FilaArticle;

                        //Mapejem les dades de l'article complex i de l'article a material
                        MappingArticleComplexToMaterialItem(_rowArticleComplex, fila, ref item);
                        int id_color_defecte = -1;// Aquesta variable esta posada a -1 per saber si el proveidor te la serie i si aquesta a el color, sinò s'establira a null el color
                                                  //Buscam un id_proveidor de l'item i recuperam l'id_serie per buscar el pos id_color
                        id_proveidor = BuscarProveidor(item);
                        ///Si el proveidor es diferent a null es que disposa de proveidor
                        if (id_proveidor != null)
                        {
                            id_serie = BuscarSerie(item);
                        }
                        ///Primer acomprovam si disposa de serie i si disposa de serie llavors establim a la variable id_color_defecte el valor si no l'hi establim a -1
                        if (id_serie != null)
                        {
                            id_color_defecte = BuscarColor(item);
                        }
                        if (id_color_defecte > 0)
                        {
                            color color_defecte = new color();
                            color_defecte.fillColor(id_color_defecte);
                            item.Id_Color = color_defecte.FilaColor.Id_Color;
                            item.NomColor = color_defecte.FilaColor.Nom;
                        }
                        else
                        {
                            item.Id_Color = null;
                            item.NomColor = string.Empty;
                        }
                        // Height and width come from the window's size fields. double.Parse reads
                        // their text with the current culture and throws if a value does not
                        // parse.
                        item.Alt = double.Parse(TxtAlt.Value.ToString());
                        item.Ample = double.Parse(TxtAmple.Value.ToString());
                        item.Quantitat = 1;
                        // For a complex article the price is filled with a null rate, so the
                        // chosen or default rate is not used here, unlike the normal branch.
                        FillMosquiteraPreu(item, _IsArticleComplex, null);
                        //Afegim l'item recuperat a les mosquitteres

                        _mosquiterasItems.Add(item);

                        RadGridMosquitera.ItemsSource = _mosquiterasItems;
                    }
                    //Refresquem les dades del grid
                    RadGridMosquitera.Rebind();
                    // As in the normal branch, RecalculateMaterials is called here after the
                    // screen is added.
                    RecalculateMaterials();
                    ActualizarDescripcionDetallada();
                    searchingControlMosquiteras.txtNoms.Text = String.Empty;
                }
            }
            #endregion
        }
        #endregion
        #endregion

    }
}
