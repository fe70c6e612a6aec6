/*
 * Handles user actions in the model-editing window: moving the window, changes to the glass and
 * joint-cover grids, switching property tabs, loading or removing the model image, and choosing
 * model type, opening type and family. Most handlers finish by calling CreateModel and then
 * PaintModel(false) on the shared _model. The _IsLoading flag is raised around programmatic
 * changes to the combos and the leaf count, so the combo handlers return early instead of
 * rebuilding in the middle of an update. When _IsArticle is set, the tab initializers are skipped
 * and most of the joint-cover control logic is bypassed.
 */
using TelleZo.Controls;
using TelleZo.Desing;
using Sys.CoreGestor.BLL.Articles;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Microsoft.Win32;
using Telerik.Windows.Controls.GridView;
using System.Collections.Specialized;
using Sys.CoreGestor.DAL.FamiliesArticles;
using TelleZo.Resources.idiomas;

namespace TelleZo
{
    public partial class Assistent : System.Windows.Window
    {
        #region Private Methods

        /// <summary>
        /// DragMove needs the left button to be down, and this event only fires when it is, so the
        /// window follows the mouse while the button is held.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Acts only when _addingVidre or _deletingVidre was raised before the grid changed; any
        /// other change to the glass collection is ignored here.
        /// </summary>
        private void RadGridVidreItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_addingVidre || _deletingVidre)
            {
                if (_model != null)
                {
                    if (!_model.ImatgeNull)
                    {
                        // HasVidre follows the row count: one or more rows means true. At zero
                        // rows, _imagenPoligono is cleared before CreateModel and PaintModel run.
                        Model.HasVidre = RadGridVidre.Items.Count > 0;

                        if (!Model.HasVidre)
                            _imagenPoligono = null;

                        CreateModel();
                        PaintModel(false);
                    }
                }
                // Both flags are reset even when the model is null or has ImatgeNull set, so the
                // next unflagged collection change is ignored again.
                _addingVidre = false;
                _deletingVidre = false;
            }
        }

        /// <summary>
        /// Keeps the Persiana box checkbox and the two dropdowns in step with the number of
        /// joint-cover rows, then repaints. Nothing happens when _model is null or ImatgeNull is
        /// set.
        /// </summary>
        private void RadGridTapajuntsItems_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_model != null)
            {
                if (!_model.ImatgeNull)
                {
                    if (!_IsArticle)
                    {
                        chkT_All.IsChecked = RadGridTapajunts.Items.Count > 0;
                        // With an empty grid, the box checkbox and both dropdowns are enabled only
                        // if the model holds a Persiana polygon at the Superior position. In every
                        // other case they are unchecked and disabled.
                        if (RadGridTapajunts.Items.Count == 0)
                        {
                            if (_model.ContainsTipo(TipoPoligono.Persiana))
                            {
                                Poligono poligonoPersiana = _model.getByTipoAndPosicion(TipoPoligono.Persiana, TipoPosition.Superior);
                                if (poligonoPersiana != null)
                                {
                                    // The top-frame checkbox is forced on before the box checkbox
                                    // is checked and the controls are enabled.
                                    if (!chkMarco_Superior.IsChecked.Value)
                                        chkMarco_Superior.IsChecked = true;


                                    chkPersianaCajon.IsChecked = true;
                                    chkPersianaCajon.IsEnabled = true;
                                    btnDropDownPersiana.IsEnabled = true;
                                    btnDropDownTapajunts.IsEnabled = true;

                                    // The width field takes the Profundidad of that Superior
                                    // Persiana polygon.
                                    txtPersianaAncho.Value = poligonoPersiana.Profundidad;
                                }
                                else
                                {
                                    chkPersianaCajon.IsChecked = false;
                                    chkPersianaCajon.IsEnabled = false;
                                    btnDropDownPersiana.IsEnabled = false;
                                    btnDropDownTapajunts.IsEnabled = false;
                                }
                            }
                            else
                            {
                                chkPersianaCajon.IsChecked = false;
                                chkPersianaCajon.IsEnabled = false;
                                btnDropDownPersiana.IsEnabled = false;
                                btnDropDownTapajunts.IsEnabled = false;
                            }
                        }
                        else
                        {
                            // With one or more rows, the joint-cover dropdown is always enabled,
                            // and the Persiana dropdown is enabled only if the box is already
                            // checked. Nothing is disabled in this branch.
                            if (chkPersianaCajon.IsChecked == true)
                                btnDropDownPersiana.IsEnabled = true;

                            btnDropDownTapajunts.IsEnabled = true;
                        }
                    }
                    else
                    {
                        // For an article, both controls are enabled without looking at row counts
                        // or polygons.
                        chkPersianaCajon.IsEnabled = true;
                        btnDropDownTapajunts.IsEnabled = true;
                    }
                    // The repaint runs in every branch once the model exists and has an image.
                    PaintModel(false);
                }
            }
        }

        /// <summary>
        /// Sets the heading to the localized name of the selected tab and, unless an article is
        /// being edited, fills that tab's controls each time it is selected. Index 0 has no
        /// initializer. An index outside 0 to 8, such as -1, changes nothing.
        /// </summary>
        private void propiedades_SelectionChanged(object sender, RoutedEventArgs e)
        {
            switch (propiedades.SelectedIndex)
            {
                case 0:
                    LbTipoMaterial.Text = idiomas.propiedades;
                    break;
                case 1:
                    LbTipoMaterial.Text = idiomas.tapajuntas;
                    if (!_IsArticle)
                        InitTapajuntsElements();
                    if (!_IsArticle)
                        InitTapajunts2Elements();
                    break;
                case 2:
                    LbTipoMaterial.Text = idiomas.vidrio;
                    if (!_IsArticle)
                        InitCristalesElements();
                    if (!_IsArticle)
                        InitCristales2Elements();
                    break;
                case 3:
                    LbTipoMaterial.Text = idiomas.persiana;
                    if (!_IsArticle)
                        InitPersianasElements1();
                    if (!_IsArticle)
                        InitPersianasElements2();
                    break;
                case 4:
                    LbTipoMaterial.Text = idiomas.mosquitera;
                    if (!_IsArticle)
                        InitMosquiterasElements();
                    break;
                case 5:
                    LbTipoMaterial.Text = idiomas.acabados;
                    if (!_IsArticle)
                        InitAcabadosElements();
                    if (!_IsArticle)
                        InitAcabados2Elements();
                    break;
                case 6:
                    LbTipoMaterial.Text = idiomas.montaje;
                    if (!_IsArticle)
                        InitMontagesElements();
                    if (!_IsArticle)
                        InitMontages2Elements();
                    break;
                case 7:
                    LbTipoMaterial.Text = idiomas.transporte;
                    if (!_IsArticle)
                        InitTransportesElements();
                    break;
                case 8:
                    LbTipoMaterial.Text = idiomas.varios;
                    if (!_IsArticle)
                        InitVariosElements();
                    if (!_IsArticle)
                        InitVariosElements2();
                    break;
            }
        }

        /// <summary>
        /// Takes a single jpg or png, resizes it with 500 by 500 passed to ImageFunctions, keeps it
        /// re-encoded as a System.Drawing image in _imagenModelo, then rebuilds and repaints. A
        /// cancelled dialog changes nothing.
        /// </summary>
        private void btnLoadImage_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog fileDia = new OpenFileDialog();
            fileDia.Multiselect = false;
            fileDia.DefaultExt = ".jpg";
            fileDia.Filter = "Arxivos de imagen (*.jpg;*.png)|*.jpg;*.png";

            if (fileDia.ShowDialog() == true)
            {
                ImageSource imageAux = ImageFunctions.CreateResizedImage(fileDia.FileName, 500, 500);
                _imagenModelo = System.Drawing.Image.FromStream(ImageFunctions.GetEncodedImage(imageAux, fileDia.FileName));

                CreateModel();

                // The resized image's width and height, not the file's, are stored on the model.
                // They are written after CreateModel and before PaintModel.
                _model.DimensionesImagen.X = imageAux.Width;
                _model.DimensionesImagen.Y = imageAux.Height;
                PaintModel(false);
            }
        }

        /// <summary>
        /// Clears the stored image. It also clears the Imagen of the Interior Vidrio polygon for
        /// Vidre models, and of the Interior Imagen polygon when one exists. It then empties the
        /// inner canvas without repainting. _model must already be set.
        /// </summary>
        private void btnDeleteImage_Click(object sender, RoutedEventArgs e)
        {
            _imagenModelo = null;
            // With ImatgeNull set, both grid handlers above skip their rebuild and repaint.
            _model.ImatgeNull = true;
            if (_model.TipoModelo.Equals(TipoModelo.Vidre))
            {
                _model.getByTipoAndPosicion(TipoPoligono.Vidrio, TipoPosition.Interior).Imagen = null;
            }
            if (_model.ContainsTipo(TipoPoligono.Imagen))
            {
                _model.getByTipoAndPosicion(TipoPoligono.Imagen, TipoPosition.Interior).Imagen = null;
            }
            CanvasIntern.Children.Clear();
        }

        /// <summary>
        /// Rebuilds and repaints on demand from the current control values.
        /// </summary>
        private void btnRepintar_Click(object sender, RoutedEventArgs e)
        {
            CreateModel();
            PaintModel(false);
        }

        /// <summary>
        /// Ignored while nothing is selected or _IsLoading is set. It reloads the opening types for
        /// the chosen model type and applies the per-type defaults with _IsLoading raised, so
        /// cmbTipoApertura's handler stays idle. It then refreshes items and materials when a
        /// document line exists, and redraws.
        /// </summary>
        private void cmbTipoModelo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbTipoModelo.SelectedValue != null && !_IsLoading)
            {
                if (_IsArticle)
                    txtNumFulles.IsEnabled = true;
                _IsLoading = true;
                // SelectedValue is parsed from its string form, so it must hold an integer; the
                // opening-type list depends on that model type.
                cmbTipoApertura.ItemsSource = ModeloSupport.getListTipoAperturaItem(Int32.Parse(cmbTipoModelo.SelectedValue.ToString()));
                SetProperties();
                // The flag goes back to false rather than to a saved value; entry into this block
                // already required it to be false.
                _IsLoading = false;
                if (_lineaDocument != null)
                {
                    InitItemsElements(false);
                    RecalculateMaterials();
                }
                if (cmbTipoApertura.SelectedValue != null)
                {
                    // For the Imagen model type, CreateModel is skipped and only PaintModel runs.
                    if ((int)cmbTipoModelo.SelectedValue != (int)TipoModelo.Imagen)
                        CreateModel();
                    PaintModel(false);
                }
            }
        }

        /// <summary>
        /// Applies the defaults for the selected model type: opening type, leaf-count range and
        /// whether the details dropdown is enabled. Nothing happens until an article is chosen. The
        /// Continue button is also enabled once a colour is chosen. _IsLoading is saved and
        /// restored around each programmatic change, so the method works whether the caller has
        /// already raised the flag or not.
        /// </summary>
        private void SetProperties()
        {
            if (searchingControlArticle.SelectedItem != null)
            {
                bool oldState = _IsLoading;
                btnLoadImage.IsEnabled = true;
                btnDeleteImage.IsEnabled = true;
                if(searchingControlColor.SelectedItem != null)
                    BtnContinuar.IsEnabled = true;
                // Corredera models get the Corredera opening and at least two leaves. Every other
                // type resets the minimum to 0 here.
                if (ModeloSupport.getCastTipoModelo(Int32.Parse(cmbTipoModelo.SelectedValue.ToString())).Equals(TipoModelo.Corredera))
                {
                    _IsLoading = true;
                    cmbTipoApertura.SelectedValue = (int)TipoApertura.Corredera;
                    // An empty leaf field is treated like a count below two.
                    if (!txtNumFulles.Value.HasValue || !(Int32.Parse(txtNumFulles.Value.Value.ToString().Trim()) > 1))
                    {
                        // For example, a field holding 1 fails the greater-than-one test and
                        // becomes 2, while 3 is kept.
                        txtNumFulles.Value = 2;
                    }
                    txtNumFulles.Minimum = 2;
                    _IsLoading = oldState;
                }
                else
                {
                    txtNumFulles.Minimum = 0;
                }
                if (ModeloSupport.getCastTipoModelo(Int32.Parse(cmbTipoModelo.SelectedValue.ToString())).Equals(TipoModelo.Ventana))
                {
                    _IsLoading = true;
                    cmbTipoApertura.SelectedValue = (int)TipoApertura.Practicable;
                    _IsLoading = oldState;
                }
                // Corredera and Ventana allow up to 10 leaves and enable the details dropdown. The
                // branches below set their own limits for the other types.
                if (ModeloSupport.getCastTipoModelo(Int32.Parse(cmbTipoModelo.SelectedValue.ToString())).Equals(TipoModelo.Corredera) ||
                    ModeloSupport.getCastTipoModelo(Int32.Parse(cmbTipoModelo.SelectedValue.ToString())).Equals(TipoModelo.Ventana))
                {
                    btnDropDownPropDetails.IsEnabled = true;
                    txtNumFulles.Maximum = 10;
                }
                else if (ModeloSupport.getCastTipoModelo(Int32.Parse(cmbTipoModelo.SelectedValue.ToString())).Equals(TipoModelo.Vidre) ||
                     ModeloSupport.getCastTipoModelo(Int32.Parse(cmbTipoModelo.SelectedValue.ToString())).Equals(TipoModelo.Persiana))
                {
                    // Vidre and Persiana are Fija with no leaves: the maximum drops to 0 and the
                    // field is disabled. The minimum stays 0 from the earlier else branch.
                    _IsLoading = true;

                    cmbTipoApertura.SelectedValue = (int)TipoApertura.Fija;
                    btnDropDownPropDetails.IsEnabled = false;

                    txtNumFulles.IsEnabled = false;
                    txtNumFulles.Maximum = 0;
                    _IsLoading = oldState;
                }
                else if (ModeloSupport.getCastTipoModelo(Int32.Parse(cmbTipoModelo.SelectedValue.ToString())).Equals(TipoModelo.Mosquitera) ||
                    ModeloSupport.getCastTipoModelo(Int32.Parse(cmbTipoModelo.SelectedValue.ToString())).Equals(TipoModelo.Imagen))
                {
                    // Mosquitera and Imagen get the same Fija, leafless setup as Vidre and
                    // Persiana.
                    _IsLoading = true;

                    cmbTipoApertura.SelectedValue = (int)TipoApertura.Fija;
                    btnDropDownPropDetails.IsEnabled = false;
                    txtNumFulles.IsEnabled = false;
                    txtNumFulles.Maximum = 0;
                    _IsLoading = oldState;
                }
                else if (ModeloSupport.getCastTipoModelo(Int32.Parse(cmbTipoModelo.SelectedValue.ToString())).Equals(TipoModelo.Mallorquina))
                {
                    // Mallorquina is Practicable with 0 to 10 leaves and the details dropdown
                    // enabled. txtNumFulles.IsEnabled is left as it was.
                    _IsLoading = true;

                    cmbTipoApertura.SelectedValue = (int)TipoApertura.Practicable;
                    btnDropDownPropDetails.IsEnabled = true;

                    txtNumFulles.Minimum = 0;
                    txtNumFulles.Maximum = 10;
                    _IsLoading = oldState;
                }
            }
        }

        /// <summary>
        /// Adjusts the leaf range for the chosen opening and redraws. The whole handler is skipped
        /// while _IsLoading is set, which is how SetProperties and the model-type handler keep it
        /// quiet.
        /// </summary>
        private void cmbTipoApertura_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbTipoModelo.SelectedValue != null && !_IsLoading)
            {
                if (ModeloSupport.getCastTipoModelo(Int32.Parse(cmbTipoModelo.SelectedValue.ToString())).Equals(TipoModelo.Corredera))
                {
                    _IsLoading = true;
                    txtNumFulles.Minimum = 2;
                    txtNumFulles.Maximum = 10;
                    // A sliding model with fewer than two leaves is set to 2, under _IsLoading so
                    // the value change triggers no rebuild. An empty field is set to 2 too.
                    if (!txtNumFulles.Value.HasValue || !(Int32.Parse(txtNumFulles.Value.Value.ToString().Trim()) > 1))
                        txtNumFulles.Value = 2;
                    _IsLoading = false;
                }
                else if (ModeloSupport.getCastTipoModelo(Int32.Parse(cmbTipoModelo.SelectedValue.ToString())).Equals(TipoModelo.Ventana))
                {
                    txtNumFulles.Minimum = 0;
                    // For Ventana, Abatible, Proyectable and Pivotable openings allow at most one
                    // leaf; every other opening allows up to 10. A null opening leaves the maximum
                    // unchanged.
                    if (cmbTipoApertura.SelectedValue != null)
                    {
                        if (ModeloSupport.getCastTipoApertura(Int32.Parse(cmbTipoApertura.SelectedValue.ToString())).Equals(TipoApertura.Abatible) ||
                            ModeloSupport.getCastTipoApertura(Int32.Parse(cmbTipoApertura.SelectedValue.ToString())).Equals(TipoApertura.Proyectable) ||
                            ModeloSupport.getCastTipoApertura(Int32.Parse(cmbTipoApertura.SelectedValue.ToString())).Equals(TipoApertura.Pivotable))
                        {
                            txtNumFulles.Maximum = 1;
                        }
                        else
                            txtNumFulles.Maximum = 10;
                    }
                }
                if (cmbTipoApertura.SelectedValue != null)
                {
                    // CreateModel is skipped while _firstLoaded is set, and PaintModel runs only
                    // once an article is chosen.
                    if(!_firstLoaded)
                      CreateModel();
                    if (searchingControlArticle.SelectedItem != null)
                        PaintModel(false);
                }
            }
        }

        /// <summary>
        /// When neither article flag is set, starts a background article load for the family; if
        /// the worker is still busy, this change is dropped. In complex-article mode it resets the
        /// tabs and the drawing, reloads the family's articles, clears the provider, series and
        /// colour choices and zeroes the size.
        /// </summary>
        private void selectorFamilia_ValueChanged(FamiliesTree sender, EventArgs e)
        {

            if (!_IsArticle && !_IsArticleComplex)
            {
                if (!_backgroundWorker.IsBusy)
                {
                    // arguments is set just before RunWorkerAsync. The IsBusy check matters
                    // because a BackgroundWorker that is still running throws on a second
                    // RunWorkerAsync.
                    arguments = "SelectorFamilia";
                    busyIndicator.BusyContent = idiomas.cargando_articulos;
                    busyIndicator.IsBusy = true;
                    _backgroundWorker.RunWorkerAsync();
                }
            }
            if (_IsArticleComplex)
            {
                if (selectorFamilia.SelectedId_Familia.HasValue && !_IsLoading)
                {
                    long family_id = selectorFamilia.SelectedId_Familia.Value;
                    // _model is cleared first, so the grid handlers in this file do nothing while
                    // the reset below changes the grids.
                    _model = null;
                    InitTabs(-1);
                    InitTextBlocks();
                    InicialitzarDesglos();
                    InitTapajuntasTab();
                    InitMarcosTab();
                    InitHojasTab();
                    InitPersianaTab();
                    Imatge.Children.Clear();

                    // Child families of the selection are fetched first. The priced article list
                    // is filled only for a positive family id and is passed along with them.
                    List<long> families_id = Sys.CoreGestor.BLL.Families.Familia.getListFamiliesFills(family_id);
                    // The Article instance is disposed when the using block ends, after
                    // InitDataArticleModel has used it.
                    using (Article article = new Article())
                    {
                        if (family_id > 0)
                            article.fillLlistatArticlesAmbPreu();
                        InitDataArticleModel(family_id, families_id, article, false);
                    }
                    // The three search controls are disabled here whether or not they hold a
                    // selection.
                    searchingControlProveidor.IsEnabled = false;
                    searchingControlSerie.IsEnabled = false;
                    searchingControlColor.IsEnabled = false;
                    InitItemsElements(true);
                    InitGrids();
                    // Each selected provider, series and colour is cleared both on the control and
                    // on _rowArticleComplex, so a choice made under the old family does not
                    // survive the change.
                    if (!_IsLoading)
                    {
                        if (searchingControlProveidor.SelectedItem != null)
                        {
                            _rowArticleComplex.SetId_ProveidorNull();
                            searchingControlProveidor.SelectedItem = null;
                            searchingControlProveidor.txtNoms.Text = "";
                            searchingControlProveidor.IsEnabled = false;
                        }
                        if (searchingControlSerie.SelectedItem != null)
                        {
                            _rowArticleComplex.SetId_SerieNull();
                            searchingControlSerie.SelectedItem = null;
                            searchingControlSerie.txtNoms.Text = "";
                            searchingControlSerie.IsEnabled = false;
                        }
                        if (searchingControlColor.SelectedItem != null)
                        {
                            _rowArticleComplex.SetId_ColorNull();
                            searchingControlColor.SelectedItem = null;
                            searchingControlColor.txtNoms.Text = "";
                            searchingControlColor.IsEnabled = false;
                        }
                    }
                    // Width and height go back to 0 on both the row and the text boxes, and the
                    // first tab is selected.
                    _rowArticleComplex.Ample = 0;
                    _rowArticleComplex.Alt = 0;

                    propiedades.SelectedIndex = 0;
                    TxtAmple.Value = 0;
                    TxtAlt.Value = 0;
                }
            }

        }
        #endregion
    }
}
