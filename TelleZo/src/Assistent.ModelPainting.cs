/*
 * Resets the price breakdown boxes, narrows an article DataSet to a family's child families and
 * binds the family and article selectors to it, copies a design model's sizes and per-side polygon
 * depths into the window's controls, and draws that model on the Imatge canvas. BindingModel ends
 * by calling PaintModel. Both methods read the shared fields _model, _lineaDocument, _IsArticle
 * and _imagenModelo. BindingModel also sets _imagenModelo, which changes which dimensions
 * PaintModel scales from. PaintModel works out one scale factor, decides whether the picture may
 * be shown, and either hands the canvas to ModelPainting or replaces its content with a text
 * notice.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Linq;

using TelleZo.Desing;

using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls;

using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Colors;

using Sys.CoreGestor.DAL.Documents;

using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Documents;


namespace TelleZo
{
    /// <summary>
    /// Lógica de interacción para Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {
        #region Funciones genericas

        /// <summary>
        /// Inicializa la pantalla del desglose de los precios
        /// </summary>
        private void InicialitzarDesglos()
        {
            //Posem per defecte zero en els Textbox's
            TextAcabats.Text = zero.ToString("c");
            // Every box gets zero in the "c" format, so the currency symbol and number of decimals
            // follow the current culture.
            TextCristal.Text = zero.ToString("c");
            TextModel.Text = zero.ToString("c");
            TextMosquitera.Text = zero.ToString("c");
            TextMuntatge.Text = zero.ToString("c");
            TextPersiana.Text = zero.ToString("c");
            // Only the budget box puts a localized label in front of the amount; the others show
            // the bare amount.
            TextPressupost.Text = TelleZo.Resources.idiomas.idiomas.total_presupuesto + " " + zero.ToString("c");
            TextSuma.Text = zero.ToString("c");
            TextTapajunts.Text = zero.ToString("c");
            TextTransport.Text = zero.ToString("c");
            TextVaris.Text = zero.ToString("c");
        }

        /// <summary>
        /// Carga el gestor del artículo segun su Id de la familia
        /// </summary>
        ///<param name="showFamily">Si explosiona per treballar amb el combobox de la familia</param>
        private void InitDataArticleModel(long IdFamilia, List<long> childs, Article auxArticles, bool showFamily)
        {
            // When IdFamilia is zero or negative, no filtering and no enabling happens, and only
            // the family selector is rebound at the end.
            if (IdFamilia > 0)
            {
                // An empty Articles table takes the else branch, which disables the whole entry
                // form and calls InitTabs with -1.
                if (auxArticles.DataSet.Articles.Count > 0)
                {
                    // A row is kept when it is not deleted and its Id_Familia is in childs. Inside
                    // the outer IdFamilia > 0 check the IdFamilia == 0 test never holds, so
                    // membership in childs alone decides. For example, childs {4, 7} keeps only
                    // rows of families 4 and 7. This array is used only for its length.
                    DSFamiliesArticles.ArticlesRow[] rows = auxArticles.DataSet.Articles.Cast<DSFamiliesArticles.ArticlesRow>().Where(row => row.RowState != DataRowState.Deleted && (IdFamilia == 0 || childs.Contains(row.Id_Familia))).ToArray();

                    // CopyToDataTable throws on a sequence with no rows, so it runs only when at
                    // least one row matched; with no match the DataSet is just cleared.
                    if (rows.Length > 0)
                    {
                        // The filter runs again to build a separate table, because the Clear on
                        // the next step empties the table the matching rows live in.
                        DataTable filtraroupVal = auxArticles.DataSet.Articles.Cast<DSFamiliesArticles.ArticlesRow>().Where(row => row.RowState != DataRowState.Deleted && (IdFamilia == 0 || childs.Contains(row.Id_Familia))).CopyToDataTable();

                        // Clear empties every table of the DataSet, not only Articles; Merge then
                        // puts back only the filtered rows, so later users of auxArticles see the
                        // narrowed list.
                        auxArticles.DataSet.Clear();

                        auxArticles.DataSet.Articles.Merge(filtraroupVal);
                    }
                    else
                        auxArticles.DataSet.Clear();

                    // What the article search binds to depends on the mode. Outside article
                    // editing it binds to the document line. When editing a complex article it
                    // binds to the complex article row. In any other case the search is only
                    // disabled.
                    if (_lineaDocument != null && !_IsArticle)
                    {
                        // The family selector takes its value from the Id_Familia column of the
                        // current article row, not from the document line.
                        selectorFamilia.IdBindingName = "Id_Familia";
                        selectorFamilia.RowBinding = gestorArticles.FilaArticle;
                        searchingControlArticle.BrowseDataSet = auxArticles.DataSet;
                        searchingControlArticle.RowBinding = _lineaDocument;
                        // ReBinding is called after BrowseDataSet and RowBinding are both set, so
                        // it uses the filtered DataSet and the new row.
                        searchingControlArticle.ReBinding();
                        searchingControlArticle.IsEnabled = true;

                        // The tabs follow the material type of the current article, and are left
                        // as they are when there is no article row.
                        if (gestorArticles.FilaArticle != null)
                            InitTabs(gestorArticles.FilaArticle.Id_TipusMaterial);
                    
                    }
                    else if (_rowArticleComplex != null && _IsArticleComplex)
                    {
                        selectorFamilia.IdBindingName = "Id_Familia";
                        selectorFamilia.RowBinding = gestorArticles.FilaArticle;
                        searchingControlArticle.BrowseDataSet = auxArticles.DataSet;
                        searchingControlArticle.RowBinding = _rowArticleComplex;
                        searchingControlArticle.ReBinding();
                        searchingControlArticle.IsEnabled = true;
                    }
                    else
                        searchingControlArticle.IsEnabled = false;
                }
                else
                {
                    // With no articles for the family, everything used to enter a model, its sizes
                    // and quantity, and to continue or make a budget is disabled.
                    selectorFamilia.IsEnabled = false;
                    searchingControlArticle.IsEnabled = false;
                    // InitTabs receives -1 here in place of a material type.
                    InitTabs(-1);
                    searchingControlProveidor.IsEnabled = false;
                    searchingControlSerie.IsEnabled = false;
                    searchingControlColor.IsEnabled = false;
                    TxtAmple.IsEnabled = false;
                    TxtAlt.IsEnabled = false;
                    TxtUbicacio.IsEnabled = false;
                    btnDropDownPropDetails.IsEnabled = false;
                    TxtQuantitat.IsEnabled = false;
                    BtnContinuar.IsEnabled = false;
                    BtnPressupost.IsEnabled = false;
                    TextModel.IsEnabled = false;
                    LbDescripcioFinestra.IsEnabled = false;
                }
            }

            // Runs for every IdFamilia, including zero or less, so the family combobox is
            // refreshed even when nothing above ran.
            selectorFamilia.ReBindingControl(showFamily);
        }

        /// <summary>
        /// Bindings del modelo que trabajamos con los campos
        /// </summary>
        private void BindingModel()
        {
            // The read is guarded because _model may still be null before the check on the next
            // line; the opening type is captured first because assigning cmbTipoModelo and its
            // ItemsSource below can reset the model's TipoApertura through the combo handlers.
            int auxTipoApertura = _model != null ? (int)_model.TipoApertura : 0;

            // With no model the method does nothing, and no repaint happens either.
            if (_model != null)
            {
                // The stored width only counts when it is present and not zero. If the width box
                // differs from the model, the model's X wins and is written to both the line and
                // the box. For example, a box at 900 and a model at 1000 make both 1000. If the
                // box already equals the model, the box shows the line's stored width instead.
                if (_lineaDocument != null && !Functions.IsEmptyOrNull(_lineaDocument["Ample"]) && Convert.ToDecimal(_lineaDocument["Ample"]) != 0)
                {
                    if (Convert.ToDouble(TxtAmple.Value) != _model.Dimensiones.X)
                    {
                        _lineaDocument["Ample"] = _model.Dimensiones.X;
                        TxtAmple.Value = _model.Dimensiones.X;
                    }
                    else
                        TxtAmple.Value = _lineaDocument["Ample"];
                }
                else
                    TxtAmple.Value = _model.Dimensiones.X;

                // Same rule for the height, using the line's Alt column and the model's Y.
                if (_lineaDocument != null && !Functions.IsEmptyOrNull(_lineaDocument["Alt"]) && Convert.ToDecimal(_lineaDocument["Alt"]) != 0)
                {
                    if (Convert.ToDouble(TxtAlt.Value) != _model.Dimensiones.Y)
                    {
                        _lineaDocument["Alt"] = _model.Dimensiones.Y;
                        TxtAlt.Value = _model.Dimensiones.Y;
                    }
                    else
                        TxtAlt.Value = _lineaDocument["Alt"];
                }
                else
                    TxtAlt.Value = _model.Dimensiones.Y;

                // _IsLoading stays raised while the type and opening combos are set from code, and
                // is lowered once the model's opening has been read back.
                _IsLoading = true;
                cmbTipoModelo.SelectedValue = (int)_model.TipoModelo;
                SetProperties();
                // The opening list depends on the model type chosen. It is rebuilt only after
                // cmbTipoModelo and SetProperties have run, so its items match the current type.
                cmbTipoApertura.ItemsSource = ModeloSupport.getListTipoAperturaItem(int.Parse(cmbTipoModelo.SelectedValue.ToString()));
                cmbTipoApertura.SelectedValue = auxTipoApertura;
                // The model's opening is overwritten only when the combo ends up with a selected
                // value after the saved one is reassigned.
                if (cmbTipoApertura.SelectedValue != null)
                    _model.TipoApertura = ModeloSupport.getCastTipoApertura(int.Parse(cmbTipoApertura.SelectedValue.ToString()));
                _IsLoading = false;


                // Outside article editing the model type is locked and only the opening can be
                // changed.
                if (!_IsArticle)
                {
                    cmbTipoModelo.IsEnabled = false;
                    cmbTipoApertura.IsEnabled = true;
                }


                // Frame-like models (Corredera, Ventana, Mallorquina) with no Imagen polygon load
                // per-side depths into the detail controls. The width and height set above are
                // overwritten again further down in this branch.
                if ((_model.TipoModelo.Equals(TelleZo.Desing.TipoModelo.Corredera) || _model.TipoModelo.Equals(TelleZo.Desing.TipoModelo.Ventana) || _model.TipoModelo.Equals(TelleZo.Desing.TipoModelo.Mallorquina))
                    && !_model.ContainsTipo(TelleZo.Desing.TipoPoligono.Imagen))
                {
                    //Actualitzem el número de fulles
                    _IsLoading = true;
                    // The leaf count is written while _IsLoading is raised, like the other values
                    // set from code.
                    txtNumFulles.Value = _model.NumeroHojas;
                    _IsLoading = false;


                    //Carreguem l'amplada del junquillo per poder desplegar
                    if (_model.ContainsTipo(TelleZo.Desing.TipoPoligono.Junquillo))
                    {
                        // The Junquillo width comes from its upper polygon's Profundidad.
                        txtAnchoJunquillo.Value = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Junquillo, TelleZo.Desing.TipoPosition.Superior).Profundidad;
                    }


                    //Carreguem l'amplada de la persiana per poder desplegar[ Si existeix ]
                    double persianaDim = 0;
                    // The depth of the upper Persiana polygon is kept so the height shown can
                    // leave out the shutter box.
                    if (_model.ContainsTipo(TelleZo.Desing.TipoPoligono.Persiana))
                    {
                        persianaDim = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Persiana, TelleZo.Desing.TipoPosition.Superior).Profundidad;
                    }


                    //Actualitzem les dimensions de la finestra segons les dades del model
                    _IsLoading = true;
                    TxtAmple.Value = _model.Dimensiones.X;
                    // Example: a model Y of 1500 with a shutter depth of 200 shows a height of
                    // 1300, while the width is shown as the model's X unchanged.
                    TxtAlt.Value = _model.Dimensiones.Y - persianaDim;
                    _IsLoading = false;


                    //Actualitzem les propietats del Tapajunta exterior
                    chkT_Inferior.IsChecked = chkT_Dret.IsChecked = chkT_Superior.IsChecked = chkT_Esquerre.IsChecked = false;
                    // Each side's checkbox is cleared first, then checked again only when a
                    // Tapajunta polygon exists on that side, and that side's width box gets its
                    // depth.
                    if (_model.ContainsTipo(TelleZo.Desing.TipoPoligono.Tapajunta))
                    {
                        Poligono poligonoAux;
                        poligonoAux = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Tapajunta, TelleZo.Desing.TipoPosition.Superior);
                        if (poligonoAux != null)
                        {

                            chkT_Superior.IsChecked = true;
                            txtAnchoSuperior.Value = poligonoAux.Profundidad;
                        }
                        poligonoAux = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Tapajunta, TelleZo.Desing.TipoPosition.Inferior);
                        if (poligonoAux != null)
                        {
                            chkT_Inferior.IsChecked = true;
                            txtAnchoInferior.Value = poligonoAux.Profundidad;
                        }
                        poligonoAux = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Tapajunta, TelleZo.Desing.TipoPosition.Derecha);
                        if (poligonoAux != null)
                        {
                            chkT_Dret.IsChecked = true;
                            txtAnchoDret.Value = poligonoAux.Profundidad;
                        }
                        poligonoAux = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Tapajunta, TelleZo.Desing.TipoPosition.Izquierda);
                        if (poligonoAux != null)
                        {
                            chkT_Esquerre.IsChecked = true;
                            txtAnchoIzquierdo.Value = poligonoAux.Profundidad;
                        }

                        // At this point poligonoAux holds the left-side lookup, so chkT_All is
                        // cleared only when no side has a Tapajunta. Nothing in this method sets
                        // chkT_All to true.
                        if (poligonoAux == null && _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Tapajunta, TelleZo.Desing.TipoPosition.Inferior) == null && _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Tapajunta, TelleZo.Desing.TipoPosition.Superior) == null
                            && _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Tapajunta, TelleZo.Desing.TipoPosition.Derecha) == null)
                            chkT_All.IsChecked = false;
                    }


                    // TapajuntaExt follows the same per-side pattern, and also selects a color in
                    // one combo shared by all four sides.
                    chkT_InferiorExt.IsChecked  = chkT_DretExt.IsChecked = chkT_SuperiorExt.IsChecked = chkT_EsquerreExt.IsChecked = false;
                    if (_model.ContainsTipo(TelleZo.Desing.TipoPoligono.TapajuntaExt))
                    {
                        Poligono superiorExt;
                        superiorExt = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.TapajuntaExt, TelleZo.Desing.TipoPosition.Superior);
                        if (superiorExt != null)
                        {
                            chkT_SuperiorExt.IsChecked = true;
                            txtAnchoSuperiorExt.Value = superiorExt.Profundidad;

                            // The combo's items are DataRowViews over colors rows. The first item
                            // whose Id_Color matches the polygon's is selected. The sides are
                            // looked up in the order top, bottom, right, left, so the last side
                            // present sets the final selection.
                            var selectedItems = cmbColorTapajuntaExt.Items.Cast<Object>().Where(colorRow => ((DSColors.ColorsRow)((DataRowView)colorRow).Row).Id_Color == superiorExt.Id_Color);
                            if (selectedItems.Count() > 0)
                                cmbColorTapajuntaExt.SelectedItem = selectedItems.First();
                        }

                        Poligono inferiorExt;
                        inferiorExt = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.TapajuntaExt, TelleZo.Desing.TipoPosition.Inferior);
                        if (inferiorExt != null)
                        {
                            chkT_InferiorExt.IsChecked = true;
                            txtAnchoInferiorExt.Value = inferiorExt.Profundidad;

                            var selectedItems = cmbColorTapajuntaExt.Items.Cast<Object>().Where(colorRow => ((DSColors.ColorsRow)((DataRowView)colorRow).Row).Id_Color == inferiorExt.Id_Color);
                            if (selectedItems.Count() > 0)
                                cmbColorTapajuntaExt.SelectedItem = selectedItems.First();
                        }
                        
                        Poligono derechaExt;
                        derechaExt = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.TapajuntaExt, TelleZo.Desing.TipoPosition.Derecha);
                        if (derechaExt != null)
                        {
                            chkT_DretExt.IsChecked = true;
                            txtAnchoDretExt.Value = derechaExt.Profundidad;

                            var selectedItems = cmbColorTapajuntaExt.Items.Cast<Object>().Where(colorRow => ((DSColors.ColorsRow)((DataRowView)colorRow).Row).Id_Color == derechaExt.Id_Color);
                            if (selectedItems.Count() > 0)
                                cmbColorTapajuntaExt.SelectedItem = selectedItems.First();
                        }
                        
                        Poligono izquierdaExt;
                        izquierdaExt = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.TapajuntaExt, TelleZo.Desing.TipoPosition.Izquierda);
                        if (izquierdaExt != null)
                        {
                            chkT_EsquerreExt.IsChecked = true;
                            txtAnchoIzquierdoExt.Value = izquierdaExt.Profundidad;

                            var selectedItems = cmbColorTapajuntaExt.Items.Cast<Object>().Where(colorRow => ((DSColors.ColorsRow)((DataRowView)colorRow).Row).Id_Color == izquierdaExt.Id_Color);
                            if (selectedItems.Count() > 0)
                                cmbColorTapajuntaExt.SelectedItem = selectedItems.First();
                        }
                    }



                    //Actualitzem les propietats del Marco
                    chkMarco_Inferior.IsChecked = chkMarco_Dret.IsChecked = chkMarco_Superior.IsChecked = chkMarco_Esquerre.IsChecked = false;
                    // Marco sides are loaded the same way, with the checkbox and width box for
                    // each side that has a polygon.
                    if (_model.ContainsTipo(TelleZo.Desing.TipoPoligono.Marco))
                    {
                        Poligono poligonoAux;
                        poligonoAux = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Marco, TelleZo.Desing.TipoPosition.Superior);
                        if (poligonoAux != null)
                        {
                            chkMarco_Superior.IsChecked = true;
                            txtMarcoAnchoSuperior.Value = poligonoAux.Profundidad;
                        }
                        poligonoAux = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Marco, TelleZo.Desing.TipoPosition.Inferior);
                        if (poligonoAux != null)
                        {
                            chkMarco_Inferior.IsChecked = true;
                            txtMarcoAnchoInferior.Value = poligonoAux.Profundidad;
                        }
                        poligonoAux = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Marco, TelleZo.Desing.TipoPosition.Derecha);
                        if (poligonoAux != null)
                        {
                            chkMarco_Dret.IsChecked = true;
                            txtMarcoAnchoDret.Value = poligonoAux.Profundidad;
                        }
                        poligonoAux = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Marco, TelleZo.Desing.TipoPosition.Izquierda);
                        if (poligonoAux != null)
                        {
                            chkMarco_Esquerre.IsChecked = true;
                            txtMarcoAnchoIzquierdo.Value = poligonoAux.Profundidad;
                        }
                    }

                    // A shutter box on the upper side also forces the upper frame checkbox on,
                    // even when the model has no upper Marco polygon. Its depth goes into
                    // txtPersianaAncho.
                    chkPersianaCajon.IsChecked = false;
                    if (_model.ContainsTipo(TelleZo.Desing.TipoPoligono.Persiana))
                    {
                        Poligono persianaSuperior;
                        persianaSuperior = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Persiana, TelleZo.Desing.TipoPosition.Superior);
                        if (persianaSuperior != null)
                        {
                            if (!chkMarco_Superior.IsChecked.Value)
                                chkMarco_Superior.IsChecked = true;
                            chkPersianaCajon.IsChecked = true;
                            txtPersianaAncho.Value = persianaSuperior.Profundidad;
                        }
                    }

                    //Habilitem controls de hoja si este no es de tipo Vidrio
                    if (_model.NumeroHojas > 0 && _model.ContainsTipo(TelleZo.Desing.TipoPoligono.Hoja))
                    {
                        // When the model has leaves, each side's leaf width box is filled only for
                        // the sides that have a Hoja polygon.
                        Poligono hojaSuperior;
                        hojaSuperior = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Hoja, TelleZo.Desing.TipoPosition.Superior);
                        if (hojaSuperior != null)
                        {
                            txtHojaAnchoSuperior.Value = hojaSuperior.Profundidad;
                        }
                        Poligono hojaInferior;
                        hojaInferior = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Hoja, TelleZo.Desing.TipoPosition.Inferior);
                        if (hojaInferior != null)
                        {
                            txtHojaAnchoInferior.Value = hojaInferior.Profundidad;
                        }
                        Poligono hojaIzquierdo;
                        hojaIzquierdo = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Hoja, TelleZo.Desing.TipoPosition.Izquierda);
                        if (hojaIzquierdo != null)
                        {
                            txtHojaAnchoIzquierdo.Value = hojaIzquierdo.Profundidad;
                        }
                        Poligono hojaDerecho;
                        hojaDerecho = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Hoja, TelleZo.Desing.TipoPosition.Derecha);
                        if (hojaDerecho != null)
                        {
                            txtHojaAnchoDret.Value = hojaDerecho.Profundidad;
                        }
                    }
                    else
                    {
                        // With no leaves, the leaf checkbox is cleared and the four width boxes
                        // are disabled. The other branch does not enable them again.
                        chkHojasEnable.IsChecked = false;
                        txtHojaAnchoDret.IsEnabled = false;
                        txtHojaAnchoInferior.IsEnabled = false;
                        txtHojaAnchoIzquierdo.IsEnabled = false;
                        txtHojaAnchoSuperior.IsEnabled = false;
                    }

                    // HasVidre follows whether the glass grid has any rows at the moment of
                    // binding.
                    if (RadGridVidre.Items.Count > 0)
                        _model.HasVidre = true;
                    else
                        _model.HasVidre = false;
                }
                else if (_model.TipoModelo.Equals(TelleZo.Desing.TipoModelo.Vidre))
                {

                    //Carreguem dimensions
                    if (_model.ContainsTipo(TelleZo.Desing.TipoPoligono.Vidrio))
                    {
                        // For glass models the upper Vidrio lookup is not used; the Interior
                        // polygon gives the image, and the model's dimensions are shown first.
                        Poligono vidre;
                        vidre = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Vidrio, TelleZo.Desing.TipoPosition.Interior);
                        TxtAmple.Value = _model.Dimensiones.X;
                        TxtAlt.Value = _model.Dimensiones.Y;
                        // When the glass has an image, it becomes _imagenModelo, and a zero model
                        // dimension falls back to the image size. For example, X 0 with an
                        // 800-wide image shows 800.
                        if (vidre.Imagen != null)
                        {
                            _imagenModelo = vidre.Imagen;
                            if (_model.Dimensiones.X != 0)
                                TxtAmple.Value = _model.Dimensiones.X;
                            else
                                TxtAmple.Value = _imagenModelo.Width;

                            if (_model.Dimensiones.Y != 0)
                                TxtAlt.Value = _model.Dimensiones.Y;
                            else
                                TxtAlt.Value = _imagenModelo.Height;
                        }
                    }
                }
                else if (_model.TipoModelo.Equals(TelleZo.Desing.TipoModelo.Persiana) && !_model.ContainsTipo(TelleZo.Desing.TipoPoligono.Imagen))
                {
                    // Persiana models with no Imagen polygon use the RejillaPersiana Interior
                    // polygon in the same way: model size first, then the image size for any zero
                    // dimension.
                    if (_model.ContainsTipo(TelleZo.Desing.TipoPoligono.RejillaPersiana))
                    {
                        Poligono rejilla;
                        rejilla = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.RejillaPersiana, TelleZo.Desing.TipoPosition.Interior);
                        TxtAmple.Value = _model.Dimensiones.X;
                        TxtAlt.Value = _model.Dimensiones.Y;
                        if (rejilla.Imagen != null)
                        {
                            _imagenModelo = rejilla.Imagen;

                            
                            if (_model.Dimensiones.X != 0)
                                TxtAmple.Value = _model.Dimensiones.X;
                            else
                                TxtAmple.Value = _imagenModelo.Width;

                            if (_model.Dimensiones.Y != 0)
                                TxtAlt.Value = _model.Dimensiones.Y;
                            else
                                TxtAlt.Value = _imagenModelo.Height;
                        }
                    }
                }
                else if (_model.TipoModelo.Equals(TelleZo.Desing.TipoModelo.Mosquitera) || _model.TipoModelo.Equals(TelleZo.Desing.TipoModelo.Imagen))
                {
                    //Carreguem dimensions

                    if (_model.ContainsTipo(TelleZo.Desing.TipoPoligono.Imagen))
                    {
                        // Mosquitera and Imagen models take the picture from the Imagen polygon at
                        // the Interior position, with the same rule of falling back to the image
                        // size when a dimension is zero.
                        Poligono malla;
                        malla = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Imagen, TelleZo.Desing.TipoPosition.Interior);
                        TxtAmple.Value = _model.Dimensiones.X;
                        TxtAlt.Value = _model.Dimensiones.Y;
                        if (malla.Imagen != null)
                        {
                            _imagenModelo = malla.Imagen;

                            if (_model.Dimensiones.X != 0)
                                TxtAmple.Value = _model.Dimensiones.X;
                            else
                                TxtAmple.Value = _imagenModelo.Width;

                            if (_model.Dimensiones.Y != 0)
                                TxtAlt.Value = _model.Dimensiones.Y;
                            else
                                TxtAlt.Value = _imagenModelo.Height;
                        }
                    }
                }
                else if (_model.ContainsTipo(TelleZo.Desing.TipoPoligono.Imagen))
                {
                    // Any other model with an image only records it in _imagenModelo, and no size
                    // box is changed.
                    Poligono img;
                    img = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Imagen, TelleZo.Desing.TipoPosition.Interior);

                    if (img.Imagen != null)
                    {
                        _imagenModelo = img.Imagen;
                    }

                }


                //Realizamos el pintado del modelo
                PaintModel();
            }
        }

        /// <summary>
        /// Funcion para pintar el modelo
        /// </summary>
        private void PaintModel(bool amagarImatge = false)
        {
            // When the model is missing or flags ImatgeNull, the canvas gets a text notice instead
            // of a drawing.
            if (_model != null && !_model.ImatgeNull)
            {
                //Fem el calcul del màxim entre la X i l'Y per després
                //calcular la seva escala i posar-la a les dimensions del model
                //per a que quan es pinti surti més petit o el que toqui.
                double ScalaX = 1;
                double ScalaY = 1;
                double x = _model.Dimensiones.X;
                double y = _model.Dimensiones.Y;

                // The dimensions used for scaling switch to DimensionesImagen in three cases: when
                // there is an Imagen polygon, when editing an article whose glass has an image,
                // and when not editing an article and _imagenModelo is set.
                if (_model.ContainsTipo(TelleZo.Desing.TipoPoligono.Imagen))
                {
                    x = _model.DimensionesImagen.X;
                    y = _model.DimensionesImagen.Y;
                }

                if(_IsArticle)
                {
                    if(_model.ContainsTipo(TelleZo.Desing.TipoPoligono.Vidrio))
                    {
                        Poligono vidre;
                        vidre = _model.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Vidrio, TelleZo.Desing.TipoPosition.Interior);
                        if (vidre.Imagen != null)
                        {
                            x = _model.DimensionesImagen.X;
                            y = _model.DimensionesImagen.Y;
                        }
                    }
                }
                if (!_IsArticle && _imagenModelo != null)
                {
                    x = _model.DimensionesImagen.X;
                    y = _model.DimensionesImagen.Y;
                }
                // One factor for both axes keeps the proportions, taken from the larger side
                // against the matching canvas size. For example, y 2000 on a 400-high canvas gives
                // 5 for both. If x is 1200 on a 300-wide canvas, both become 4. Equal sides use
                // the width.
                if (y > x)
                {
                    ScalaY = y / Imatge.Height;
                    ScalaX = ScalaY;
                }
                else
                {
                    ScalaX = x / Imatge.Width;
                    ScalaY = ScalaX;
                }

                // The factors are stored on the model, which is the object handed to ModelPainting
                // below.
                _model.ScalaX = ScalaX;
                _model.ScalaY = ScalaY;
                bool mostrar = true;
                // With EsborrarDescripcio on, the picture needs non-zero sides and either a
                // positive total of line amounts or a document of type Factura, Comanda,
                // AlbaraComanda or Pressupost. For example, a Pressupost totalling 0 is shown,
                // while another type totalling 0 is hidden.
                if (gestorEmpresa.FilaEmpresaConf.EsborrarDescripcio)
                {
                    try
                    {
                        mostrar = y != 0 && x != 0 && (!(_modelsItems.Sum(g=> g.ImportLinea) <= 0 && !_CurrentTipoDocument.Equals(Document.TipusDocument.Factura) && !_CurrentTipoDocument.Equals(Document.TipusDocument.Comanda) && !_CurrentTipoDocument.Equals(Document.TipusDocument.AlbaraComanda)) || _CurrentTipoDocument.Equals(Document.TipusDocument.Pressupost));
                    }
                    catch (Exception ex)
                    {
                        // Any exception thrown while working this out hides the picture.
                        mostrar = false;
                    }
                    
                }
                else
                {
                    // Without that setting, only a zero side hides the picture.
                    mostrar = y != 0 && x != 0;
                }
                // The caller can force the picture off, whatever the result above.
                if (amagarImatge)
                    mostrar = false;
                if (mostrar) //S'imprimeix la imatge
                {
                    // Both branches build a ModelPainting on the same canvas, passed by reference.
                    // A hidden picture is cleared rather than left as it was.
                    ModelPainting modelPainting = new ModelPainting(ref Imatge, _model);
                    modelPainting.PaintModel();
                }
                else//No s'imprimeix la imatge
                {
                    ModelPainting modelPainting = new ModelPainting(ref Imatge, _model);
                    modelPainting.ClearModel();
                }
            }
            else
            {
                // The notice is a white, bold, 150-wide text block with the localized "no image
                // available" message.
                System.Windows.Controls.TextBlock label = new System.Windows.Controls.TextBlock();

                label.Width = 150;
                label.HorizontalAlignment = System.Windows.HorizontalAlignment.Center;
                label.Text = TelleZo.Resources.idiomas.idiomas.no_hay_imagen_disponible;
                label.Foreground = System.Windows.Media.Brushes.White;
                label.FontSize = 12;    // a 12 px
                label.FontWeight = System.Windows.FontWeights.Bold;

                // Centering uses the fixed width: a 400-wide canvas puts the left edge at 200 - 75
                // = 125.
                Canvas.SetLeft(label, Imatge.Width / 2 - label.Width / 2);

                // The canvas is emptied first, so the notice is the only child left.
                Imatge.Children.Clear();
                Imatge.Children.Add(label);
            }
        }

        
        #endregion
    }
}
