using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace TelleZo
{
    /// <summary>
    /// Interaction logic for Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {
        /// <summary>
        /// Starts true. Each property-grid row handler reads it to pick the plain SelectedProp
        /// (true) or its Special variant (false), and each property-grid cell handler reads it to
        /// pick MyModel.PropiedadesArticulo (true) or PropiedadesArticulo1 (false) for CancelEdit,
        /// so changing it switches all of these grids together.
        /// </summary>
        private bool isOpenFamily = true;

        /// <summary>
        /// InitializeComponent builds the controls declared in the window's XAML and connects their
        /// event handlers; the named controls used below are null until it has run.
        /// </summary>
        public Assistent()
        {
            InitializeComponent();
        }

        #region Configurar vistas Assistente
        #region Eventos de cambio de orden de las propiedades desde los radio button

        /// <summary>
        /// Starts false and is set back to false by PropiedadesPaneIsChecked.
        /// </summary>
        private bool isRadioChecked = false;
        #endregion

        #region Eventos Logo
        /// <summary>
        /// Pointer position taken at the press, relative to the window, then moved forward by each
        /// offset applied in Imatge_MouseMove.
        /// </summary>
        private System.Windows.Point clickPoint;
        /// <summary>
        /// True from a left press on the logo until the button is released; Imatge_MouseMove does
        /// nothing while it is false.
        /// </summary>
        private bool imageMove;

        /// <summary>
        /// Begins a logo drag: marks the drag active, records the start point, gives the image a
        /// fresh translation and captures the mouse.
        /// </summary>
        private void Imatge_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            imageMove = true;
            clickPoint = e.GetPosition(this);

            // Each new press installs a fresh transform, so a new drag starts again from the
            // image's untranslated position.
            TranslateTransform transform = new TranslateTransform();

            image1.RenderTransform = transform;

            // Capturing the mouse keeps move and up events arriving while the pointer is outside
            // the image.
            image1.CaptureMouse();
        }

        /// <summary>
        /// Moves the logo by the pointer's travel since the previous event. Example: clickPoint
        /// (100, 50) and the pointer at (110, 47) give offsets +10 and -3, so the transform's X
        /// grows by 10, its Y drops by 3, and clickPoint becomes (110, 47) for the next event.
        /// </summary>
        private void Imatge_MouseMove(object sender, MouseEventArgs e)
        {
            if (imageMove == true)
            {
                // ActualizarMedidasLogo runs on every move event of a drag, before the offsets are
                // computed.
                ActualizarMedidasLogo();


                double x_offset = e.GetPosition(Imatge).X - clickPoint.X;
                double y_offset = e.GetPosition(Imatge).Y - clickPoint.Y;

                // The cast relies on the TranslateTransform installed at the press; offsets are
                // added to it, so the image keeps its accumulated position between move events.
                TranslateTransform tt = (TranslateTransform)image1.RenderTransform;
                tt.X += x_offset;
                tt.Y += y_offset;
                // The reference point moves by the applied offset, so the next move event adds
                // only the new movement and not the total since the press.
                clickPoint = new System.Windows.Point(clickPoint.X + x_offset, clickPoint.Y + y_offset);
            }

        }

        /// <summary>
        /// Ends the drag: with imageMove false later move events are ignored, and releasing the
        /// capture lets other elements receive mouse input again.
        /// </summary>
        private void Imatge_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            imageMove = false;
            image1.ReleaseMouseCapture();
        }


        /// <summary>
        /// Switches LbDescripcioFinestra between an editable, wrapping, multi-line mode when it is
        /// the click target and a non-interactive single-line mode for any other left click on the
        /// window.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Any exception in either branch, such as one from a null OriginalSource, is
            // swallowed, so the box keeps whatever mode it had before the click.
            try
            {
                // Matches on the text of the clicked element's ToString; any other click leaves
                // the description box read-only and on one line.
                if (e.OriginalSource.ToString().EndsWith(".LbDescripcioFinestra"))
                {
                    // Hit testing has to be on for the box to take clicks and keyboard focus in
                    // edit mode.
                    LbDescripcioFinestra.IsHitTestVisible = true;
                    LbDescripcioFinestra.IsHitTestVisible = true;
                    LbDescripcioFinestra.Focus();
                    LbDescripcioFinestra.TextWrapping = TextWrapping.Wrap;
                    LbDescripcioFinestra.AcceptsReturn = true;
                    // The caret goes to the end of the text so typing appends.
                    LbDescripcioFinestra.Select(LbDescripcioFinestra.Text.Length, 0);
                    LbDescripcioFinestra.SelectionStart = LbDescripcioFinestra.SelectionLength;


                }
                else
                {
                    // With hit testing off, clicks on the box pass through to the elements beneath
                    // it.
                    LbDescripcioFinestra.IsHitTestVisible = false;
                    LbDescripcioFinestra.TextWrapping = TextWrapping.NoWrap;
                    LbDescripcioFinestra.AcceptsReturn = false;
                }
            }
            catch
            {

            }


        }
        #endregion

        #region Eventos repintar y cambio propiedades
        /// <summary>
        /// Repaints the property of the selected properties tab by passing its SelectedProp to
        /// btnRepintarSelected.
        /// </summary>
        void btnRepintar_Click(object sender, RoutedEventArgs e)
        {
            // Tab index maps to a property in order; index 7, any higher index, or -1 with nothing
            // selected all fall to Transport.
            if (propiedades.SelectedIndex == 0) { btnRepintarSelected(SelectedProp.Color); }
            else if (propiedades.SelectedIndex == 1) { btnRepintarSelected(SelectedProp.Tapajunt); }
            else if (propiedades.SelectedIndex == 2) { btnRepintarSelected(SelectedProp.Vidre); }
            else if (propiedades.SelectedIndex == 3) { btnRepintarSelected(SelectedProp.Persiana); }
            else if (propiedades.SelectedIndex == 4) { btnRepintarSelected(SelectedProp.Mosquitera); }
            else if (propiedades.SelectedIndex == 5) { btnRepintarSelected(SelectedProp.Acabats); }
            else if (propiedades.SelectedIndex == 6) { btnRepintarSelected(SelectedProp.Muntatge); }
            else btnRepintarSelected(SelectedProp.Transport);
        }

        /// <summary>
        /// The three "all" handlers pass ChangeAllCheckBox the master box, the grid whose check
        /// boxes it governs and the property those boxes belong to: frames and sashes with Color
        /// here, inner trim with Tapajunt, outer trim with TapajuntExt.
        /// </summary>
        void chkMarcos_All_Click(object sender, RoutedEventArgs e)
        {
            ChangeAllCheckBox(chkMarcos_All, Marcos_Hojas, SelectedProp.Color);
        }

        void chkT_All_Click(object sender, RoutedEventArgs e)
        {
            ChangeAllCheckBox(chkT_All, Grid_Tapajunts, SelectedProp.Tapajunt);
        }
        void chkTExt_All_Click(object sender, RoutedEventArgs e)
        {
            ChangeAllCheckBox(chkTExt_All, Grid_TapajuntsExt, SelectedProp.TapajuntExt);
        }

        /// <summary>
        /// Handles a click on a single frame or trim check box: picks the group by the selected
        /// tab, keeps that group's "all" box in step, calls CreateObject for the clicked box with
        /// parameters chosen by its Tag and the resulting chk state, then refreshes the arrows.
        /// </summary>
        void Chk_Click(object sender, RoutedEventArgs e)
        {
            // The sender is assumed to be a CheckBox with a non-null IsChecked; a three-state box
            // left at null would throw on this cast.
            bool chk = ((bool)((System.Windows.Controls.CheckBox)sender).IsChecked);
            System.Windows.Controls.Grid Grid;
            CheckBox CheckAll;
            // Any tab other than index 0 uses the trim (tapajunts) grid and its "all" box.
            if (propiedades.SelectedIndex == 0)
            {
                // Tab 0 is the frame and sash tab.
                Grid = Marcos_Hojas;
                CheckAll = chkMarcos_All;
            }
            else
            {
                Grid = Grid_Tapajunts;
                CheckAll = chkT_All;
            }

            // If "all" was checked, any single click clears "all" and is treated as an uncheck
            // (chk = false), whatever the box's own new state.
            if ((bool)CheckAll.IsChecked)
            {
                // Setting IsChecked in code raises the master box's Checked or Unchecked events
                // but not its Click handler, so the group is not reapplied through
                // ChangeAllCheckBox here.
                CheckAll.IsChecked = false;
                chk = false;
            }
            else if (chk)
            {
                // Checking the last unchecked box promotes the group to "all": the master box is
                // checked and this box's own shape is not drawn (chk = false).
                var checkAll = true;
                // The scan includes the clicked box, which already holds its new state. Example:
                // four boxes, three already checked and the fourth just checked, leave checkAll
                // true. A box whose IsChecked is null makes the cast throw.
                foreach (CheckBox child in Grid.Children.OfType<CheckBox>())
                    if (!(bool)child.IsChecked) { checkAll = false; }

                // As at the clearing step, checking the master box in code does not run its Click
                // handler.
                if (checkAll) { CheckAll.IsChecked = true; chk = false; }
            }

            ///EN CADA CHECKBOX 
            foreach (CheckBox child in Grid.Children.OfType<CheckBox>())
            {
                // Only boxes with a Tag are handled, and the Tag must be a boxed int; any other
                // Tag type throws on the cast below.
                if (child.Tag != null)
                    if (child.Equals(((System.Windows.Controls.CheckBox)sender)))
                    {
                        //Marco superior - Marco derecho - Marco inferior - Marco Izquierdo - Superior - Derecho - Inferior - Izquierdo
                        switch (((int)child.Tag))
                        {//Nativo-Color            //$rFVc4Z0m6O9v6s6X2u7Y0i6M3Y4I8mKpO4Q0n5Q8B6H3o7G4H1f2B6x6D4C9$
                            // Tags 0 to 3 pass a 20 by 20 size, a fixed property string and false;
                            // tags 4 to 7 pass 20 by 10, File.nomPropietat_Color_Tapajunts and
                            // true. A Tag outside 0 to 7 matches no case, so no CreateObject call
                            // is made for that click.
                            case 0: CreateObject(365F, 180F, 20F, 20F, "MarcoSuperior", 
                                chk, sender, 90, "$rFVc4Z0m6O9v6s6X2u7Y0i6M3Y4I8mKpO4Q0n5Q8B6H3o7G4H1f2B6x6D4C9$", false); break;
                            // Side pieces with tags 1, 3 and 5 pass angle_rotate.rotar_90 where
                            // the top and bottom pieces pass the literal 90.
                            case 1: CreateObject(205F, -35F, 20F, 20F, "MarcoDret", 
                                chk, sender, angle_rotate.rotar_90, "$rFVc4Z0m6O9v6s6X2u7Y0i6M3Y4I8mKpO4Q0n5Q8B6H3o7G4H1f2B6x6D4C9$", false); break;
                            case 2: CreateObject(325F, 180F, 20F, 20F, "MarcoInferior", 
                                chk, sender, 90, "$rFVc4Z0m6O9v6s6X2u7Y0i6M3Y4I8mKpO4Q0n5Q8B6H3o7G4H1f2B6x6D4C9$", false); break;
                            case 3: CreateObject(500F, -35F, 20F, 20F, "MarcoIzquierdo", 
                                chk, sender, angle_rotate.rotar_90, "$rFVc4Z0m6O9v6s6X2u7Y0i6M3Y4I8mKpO4Q0n5Q8B6H3o7G4H1f2B6x6D4C9$", false); break;
                            case 4: CreateObject(425F, 180F, 20F, 10F, "Superior", 
                                chk, sender, 90, File.nomPropietat_Color_Tapajunts, true); break;
                            case 5: CreateObject(200F, -35F, 20F, 10F, "Dret", 
                                chk, sender, angle_rotate.rotar_90, File.nomPropietat_Color_Tapajunts, true); break;
                            case 6: CreateObject(385F, 180F, 20F, 10F, "Inferior", 
                                chk, sender, 90, File.nomPropietat_Color_Tapajunts, true); break;
                            // Tag 7 is the only case passing 180, and the only side piece that
                            // does not pass angle_rotate.rotar_90.
                            case 7: CreateObject(200F, 70F, 20F, 10F, "Esquerre", 
                                chk, sender, 180, File.nomPropietat_Color_Tapajunts, true); break;
                        }
                    }
            }
            // Runs after every click, including the cases where chk was forced to false above.
            ChangeVisibilityArrows();
        }
        #endregion
        #endregion
        #region Assistente - Eventos comunes
        /// <summary>
        /// Shows or hides the shutter-box questions. It sets a wait cursor and a fixed theme
        /// colour, and lets FlujoObligado.QuestViewCajon update the box, property and measure
        /// controls it is given. It then adjusts the outer trim colour or the price according to
        /// the box state.
        /// </summary>
        void btnCajonVisibility_Click(object sender, RoutedEventArgs e)
        {
            CURSOR = Cursors.Wait;
            ColorThemeString = "#FFC3FACA";
            FlujoObligado.QuestViewCajon(chkPersianaCajon, Prop_tapajunts, propiedades, btnDropDownPropDetails, TextTitCajon, btnDropDownTapajunts, BtnContinuar,TxtAmple, TxtAlt);
            // Without a box, the outer trim colour is set to follow the model; with a box the
            // total price is recalculated.
            if (chkPersianaCajon.IsChecked == false)
            { cmbColorTapajuntaExt.SelectedValue = cmbTipoModelo.SelectedValue; }
            else { ChangePrecioTotalCuadro(false); }
            // The arrow cursor comes back only after both steps above have returned.
            CURSOR = Cursors.Arrow;
        }
        #endregion
        #region Asistente - Configurador
        /// <summary>
        /// The favourite row last taken from RadGridModel. RadGridModel_CellEditEnded replaces it
        /// with the grid's selection; RadGridModel_RowEditEnded compares it with the edited row to
        /// detect a change of article and then replaces it.
        /// </summary>
        FavoritosArticulo selectedFavorito;
        /// <summary>
        /// Each change of the properties tab reruns SelectedItemChange.
        /// </summary>
        private void propiedades_SelectionChanged(object sender, RoutedEventArgs e)
        {
            SelectedItemChange();
        }

        private void btnPropDetails_Click(object sender, RoutedEventArgs e)
        {
            // Each click switches the button between drop-down and plain-button mode.
            if (btnDropDownPropDetails.ButtonType == RadDropDownButtonType.DropDown)
            {
                btnDropDownPropDetails.ButtonType = RadDropDownButtonType.Button;
            }
            else { btnDropDownPropDetails.ButtonType = RadDropDownButtonType.DropDown; }
        }


        /// <summary>
        /// The outer trim group is reapplied first; the theme colour then follows the newly chosen
        /// value.
        /// </summary>
        void cmbColorTapajuntaExt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ChangeAllCheckBox(chkTExt_All, Grid_TapajuntsExt, SelectedProp.TapajuntExt);
            // The theme colour takes the selected value's text, so it throws when nothing is
            // selected.
            ColorThemeString = cmbColorTapajuntaExt.SelectedValue.ToString();
        }
        #region Cambios medidas fulles i cristles .. cmbTipoApertura_SelectionChanged / txtNumFulles_ValueChanged


        /// <summary>
        /// Re-raises the check events of whichever of the right frame, left frame and sash boxes
        /// are checked, so their handlers rebuild for the new opening type; unchecked boxes are
        /// left alone.
        /// </summary>
        void cmbTipoApertura_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The null checks cover selection events raised while the XAML is still loading and
            // these boxes do not exist yet; once they exist, a null IsChecked would make the cast
            // throw.
            if (chkMarco_Dret != null)
                if ((bool)chkMarco_Dret.IsChecked)
                {
                    // Setting IsChecked false and then true raises Unchecked and Checked again, so
                    // anything bound to those events reruns with the new opening type. Skipping
                    // the false step would raise no event, because the value would not change.
                    chkMarco_Dret.IsChecked = false;
                    chkMarco_Dret.IsChecked = true;
                }
            if (chkMarco_Esquerre != null)
                if ((bool)chkMarco_Esquerre.IsChecked)
                {
                    chkMarco_Esquerre.IsChecked = false;
                    chkMarco_Esquerre.IsChecked = true;
                }
            if (chkHojasEnable != null)
                if ((bool)chkHojasEnable.IsChecked)
                {
                    // Same off/on toggle for the sash box, so sash sizes are rebuilt for the new
                    // opening.
                    chkHojasEnable.IsChecked = false;
                    chkHojasEnable.IsChecked = true;
                }
        }
        /// <summary>
        /// Re-raises the sash box events whenever the number of sashes changes.
        /// </summary>
        void txtNumFulles_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (chkHojasEnable != null)
                if ((bool)chkHojasEnable.IsChecked)
                {
                    // Changing the sash count re-raises the sash box's Unchecked/Checked events in
                    // the same way, but only while that box is checked.
                    chkHojasEnable.IsChecked = false;
                    chkHojasEnable.IsChecked = true;
                }
        }
        #endregion
        #region Cambio Modelos .. cmbTipoModelo_SelectionChanged;
        void cmbTipoModelo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The model is rebuilt only while _loading is true; selection changes made when it is
            // false are ignored.
            if (_loading) { ChangeModel(); }
        }
        #endregion
        /// <summary>
        /// Reads the box's state after the click, so successive clicks alternate between the two
        /// branches.
        /// </summary>
        private void chkPersianaCajon_Click(object sender, RoutedEventArgs e)
        {
            if (chkPersianaCajon != null)
                if ((bool)chkPersianaCajon.IsChecked)
                {
                    // With a box fitted the shutter button acts as a plain button; without one it
                    // becomes a drop-down again.
                    btnDropDownPersiana.ButtonType = RadDropDownButtonType.Button;
                }
                else
                {
                    btnDropDownPersiana.ButtonType = RadDropDownButtonType.DropDown;
                    // The popup is opened and at once closed, so switching back to DropDown mode
                    // leaves it closed.
                    btnDropDownPersiana.IsOpen = true;
                    btnDropDownPersiana.IsOpen = false;
                }

        }
        #endregion
        #region Dropdown Propiedades - RadGrids.. 
        #region Dropdown medidas

        /// <summary>
        /// ChangeAllCheckBox applies the master state to Grid_Hojas before the sash sizes are
        /// recomputed or reset.
        /// </summary>
        private void chkHojas_Click(object sender, RoutedEventArgs e)
        {
            ChangeAllCheckBox(chkHojasEnable, Grid_Hojas, SelectedProp.Hojas);

            // Sash sizes are recomputed only when the master sash box itself was checked;
            // unchecking it, or clicking any other box in the group, resets to the typical window
            // size instead.
            if (((bool)((System.Windows.Controls.CheckBox)sender).IsChecked) && chkHojasEnable == (System.Windows.Controls.CheckBox)sender)
            {
                ActualiceMedidaFullas();
            }
            else typicalSizeWindow();
        }
        #endregion
        #region PROPIEDAD ARTICULO
        /// <summary>
        /// ChangeMarcos and ChangeHojas both call CalculacionHoja with the current sash and box
        /// states as they are, null included; they differ only in the first argument, false for
        /// frames and true for sashes.
        /// </summary>
        void ChangeMarcos()
        {
            CalculacionHoja(false, chkHojasEnable.IsChecked, chkPersianaCajon.IsChecked);
        }
        void ChangeHojas()
        {
            CalculacionHoja(true, chkHojasEnable.IsChecked, chkPersianaCajon.IsChecked);
        }
        /// <summary>
        /// Stores a cell edit from the model grid for the selected favourite. A new description
        /// goes to AddOrUpdateProp; a new base price goes to ChangePrecio with the line discount,
        /// the line amount and the business rule's decimal and rounding settings. ProductArticle is
        /// reloaded in both cases.
        /// </summary>
        void RadGridModel_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            // Any exception is swallowed. With no selected row, selectedFavorito is null, reading
            // its Article throws, and nothing is stored or reloaded.
            try
            {
                selectedFavorito = (FavoritosArticulo)RadGridModel.SelectedItem;
                PropietArticulo pr = new PropietArticulo();
                pr.Article = selectedFavorito.Article;

                #region En el caso que editen la descripción del crold
                // The description column is matched by the literal header "DESCRIPCION" and the
                // price column by ColModelPreuBaseVenda's header; an edit in any other column only
                // reloads ProductArticle.
                if ((string)((GridViewCell)e.Cell).Column.Header == "DESCRIPCION")
                {
                    // Only the article and the new name are set on pr.
                    pr.NOM_PROPIETAT1 = selectedFavorito.DESCRIPCION;
                    HELPER.AddOrUpdateProp(pr, LanguageCode,false);
                }
                #endregion
                #region En el caso que editen el precio del crold
                else if ((string)((GridViewCell)e.Cell).Column.Header == ColModelPreuBaseVenda.Header)
                {
                    pr.PreuVenda = selectedFavorito.PreuBaseVenda;
                    // A missing line discount is stored as 0 before the cast to double.
                    if (selectedFavorito.DtoLinea == null) { selectedFavorito.DtoLinea = 0; }
                    HELPER.ChangePrecio(pr, (Double)selectedFavorito.DtoLinea, (Double)selectedFavorito.ImportLinea, false, Globals.reglaNegocio.REN_DEC_POR, Globals.reglaNegocio.REN_DEC_IMP, Globals.reglaNegocio.REN_REDONDEO);
                }
                #endregion
                #region RELLENAMOS EL ARTICULO FIN DE RECORRIDO
                // The reload uses the window's Article, not the favourite's.
                ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                #endregion
            }
            catch
            {

            }
        }

        // Donamos de alta la hoja seleccionada, ponemos el precio total de la hoja, y aplicamos el elemento a la persiana
        void RadGridModel_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            // Every row-edit handler in this class closes the properties drop-down as its first
            // step.
            ClosePropiedadesDropDown();

            // A row that is not a GridViewRow leaves gridViewRow null, and the next line throws.
            var gridViewRow = e.Row as GridViewRow;
            FavoritosArticulo article = (FavoritosArticulo)gridViewRow.Item;
            // columnUnique, the row's first cell, is written only in the branch where the row has
            // no item.
            var columnUnique = gridViewRow.Cells[0] as GridViewCell;
            // The current cell is captured here and used after the article block to tell which
            // column was edited.
            var editedCell = RadGridModel.CurrentCell;


            // Runs after ClosePropiedadesDropDown, so the drop-down closes even when the edit was
            // cancelled.
            if (e.EditAction == GridViewEditAction.Cancel) { return; };

            // A row without an item goes to the else branch, which only handles the line discount
            // column.
            if (article != null)
            {
                // previousFavorito keeps the favourite from before this edit so that a change of
                // article can be detected; a null previous favourite counts as a change.
                var previousFavorito = selectedFavorito;
                selectedFavorito = article;
                
                #region CONTROLAMOS L´ARTICLE I EL CLICK FAVORIT
                // Pricing is rebuilt only on a change of article; further edits of the same
                // favourite go straight to the quantity check.
                if (previousFavorito == null || article.article != previousFavorito.article)
                {
                    selectedFavorito = article;
                    // CanverArticle is true only while this block runs and is set back to false at
                    // its end.
                    article.CanverArticle = true;
                    RadGridModel.IsReadOnly = false;
                    // CargarColoresSizes fills both column flags and idTOP through ref from
                    // FavoritActual and the special-price setting; only the value 1 marks a column
                    // as present.
                    int color_Columna = 0;
                    int size_Columna = 0;
                    var idTOP = "";
                    CargarColoresSizes( false, paramScreen.HIDEPREUESPECIAL, FavoritActual, ref color_Columna, ref size_Columna, ref idTOP);

                    /////RELLENAMOS NUEVAMENTE LA LISTA DE PRECIOS//////////
                    string cntColor = "0", cntSize = "0", cntFinal = "0", stgSecundario = "", comaOpcional = "";
                    // The flags become the strings "0" or "1" that the tests below compare
                    // against.
                    if (color_Columna == 1) { cntColor = "1"; }
                    if (size_Columna == 1) { cntSize = "1"; }

                    // The price list is rebuilt only when the favourite has a colour or a size
                    // column; with neither, no pricing call is made.
                    if (cntColor == "1" || cntSize == "1")
                    {
                        // The secondary key depends on which columns exist: both give "C+T" and
                        // "C+M" joined by colorSizeSeparator, colour only gives "T"/"C", size only
                        // gives "C"/"M".
                        if (cntColor == "1" && cntSize == "1") { stgSecundario = "C+T" + colorSizeSeparator + "C+M"; }
                        else if (cntColor == "1") { stgSecundario = "T" + colorSizeSeparator + "C"; }
                        else if (cntSize == "1") { stgSecundario = "C" + colorSizeSeparator + "M"; };

                        // Suffixes accumulate in this order: with a box fitted and special prices
                        // hidden the result is ",CX_,SPECIAL"; with neither it stays empty.
                        if (chkPersianaCajon.IsChecked == true) { comaOpcional += ",CX_"; }
                        if (paramScreen.HIDEPREUESPECIAL == 1) { comaOpcional += ",SPECIAL"; }

                        // ScenarioCalcul returns cntFinal through out from the article, model,
                        // opening, width, height and quantity. cntFinal is then passed to
                        // UpdatePricingFavorite, which also receives comaOpcional a second time as
                        // a separate argument.
                        HELPER.ScenarioCalcul(FavoritActual.Article, TipoModelo.SelectedValue, TipoApertura.SelectedValue,
                            Width_Total, Height_Total, Quantitat, out cntFinal);

                        // The rate name is the environment rate, "_", the scenario, then the
                        // suffix, e.g. rate "T1", scenario "S" and a fitted box give "T1_S,CX_".
                        HELPER.UpdatePricingFavorite(FavoritActual.Article, EnvironmentSelected.nomTarifa + "_" + ScenarioCalcul + comaOpcional, stgSecundario,
                            TipoModelo.SelectedValue, TipoApertura.SelectedValue, comaOpcional, paramScreen.SIZECALCULATION_FAVORITE, Width_Total, Height_Total, Quantitat, cntFinal,
                            Globals.reglaNegocio.REN_REDONDEO, Globals.reglaNegocio.REN_DEC_POR, Globals.reglaNegocio.REN_DEC_IMP);
                    }
                    article.CanverArticle = false;
                }
                #endregion
                #region CONTROLAMOS EL CAMPO QUANTITAT PER AVANÇAR A TAPAJUNTS
                // CONTROLAMOS EL CAMPO QUANTITAT PER AVANÇAR A SEGUENT QUESTIONARI

                if (editedCell != null)
                {

                    // The quantity column is matched by the literal header "QUANT".
                    if ((string)(((GridViewCell)editedCell).Column.Header) == "QUANT")
                    {
                        // The cell value is read through ToString; a null value throws here.
                        var dataQuant = Convert.ToDouble((((GridViewCell)editedCell).Value).ToString());

                        // Cambio de quantitat de hojas
                        PropietArticulo pr = new PropietArticulo();

                        // The search is keyed on FavoritActual.Article, so the quantity goes to
                        // that favourite's first match, not to the edited row's article.
                        var favorites = HELPER.GetFavoriteSearch(FavoritActual.Article,false);
                        // Only the first favourite found is updated; with none, the quantity edit
                        // is not stored.
                        if (favorites.Count > 0)
                        {
                            pr.Article = favorites[0].article;

                            // Convert.ToInt32 rounds halves to the even neighbour: 2.5 becomes 2
                            // and 3.5 becomes 4.
                            pr.quantitat = Convert.ToInt32(dataQuant);
                            // Only the article and the quantity are set on pr before it is stored;
                            // ProductArticle is then reloaded.
                            HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                            ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                        }
                    }
                }
                #endregion

                #region LLEVAMOS EL ARTICLE AL PLATE NEUTRE
                // The preview always follows FavoritActual, not the edited row.
                if (FavoritActual != null) { imagePreviewUri = HELPER.ArticleLoadPreview(FavoritActual.Article, pathImages); }        

                #endregion
            }
            else
            {
                // With no item on the row, a discount edit in the current cell is copied into the
                // row's first cell; the (double) unboxing throws if the value is not a boxed
                // double.
                if (editedCell != null)
                {
                    if ((string)(((GridViewCell)editedCell).Column.Header) == ColModelDtoLinea.Header)
                    {
                        if ((string)((GridViewCell)editedCell).Column.Header == ColModelDtoLinea.Header)
                        {
                            var newDto = (double)editedCell.Value;
                            columnUnique.Value = newDto;
                        }

                        if ((string)((GridViewCell)editedCell).Column.Header == ColModelImportLinea.Header)
                        {
                            var newImpo = (double)editedCell.Value;
                            columnUnique.Value = newImpo;
                        }
                    }
                }


            }

        }
        #endregion
        #region PROPIEDAD TAPAJUNTS
        /// <summary>
        /// Stores an edit of the trim grid's discount or amount column. The row's article goes to
        /// AddOrUpdateProp, the pending edit of the collection chosen by isOpenFamily is cancelled,
        /// and ProductArticle is reloaded. The glass, shutter, insect screen, finish, assembly,
        /// transport and miscellaneous grids follow the same steps with their own column headers.
        /// </summary>
        void RadGridTapajunts_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            var column1 = e.Cell as GridViewCell;
            // A row with no bound item (DataContext null) ends the handler before anything is
            // stored.
            if (column1.ParentRow.DataContext == null) { return; };

            if (e.Cell != null)
            {
                if ((string)(((GridViewCell)e.Cell).Column.Header) == ColDtoLinea.Header)
                {
                    var gridViewRow = e.Cell.ParentRow as GridViewRow;
                    FavoritosArtsPropietat rowData = (FavoritosArtsPropietat)gridViewRow.Item;

                    // pr carries only the row's article; the edited discount value is not copied
                    // into it here.
                    PropietArticulo pr = new PropietArticulo();
                    pr.Article = rowData.article;
                    HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                    // isOpenFamily chooses which property collection's pending edit is cancelled
                    // after the change has been stored.
                    if (!isOpenFamily)
                        MyModel.PropiedadesArticulo1.CancelEdit();
                    else
                        MyModel.PropiedadesArticulo.CancelEdit();

                    // Reloading the article properties after the save refreshes the totals shown
                    // in the grids.
                    ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                }
                // The two header tests are separate ifs, so if both headers were equal both blocks
                // would run, storing and reloading twice.
                if ((string)(((GridViewCell)e.Cell).Column.Header) == ColImportLinea.Header)
                {
                    var gridViewRow = e.Cell.ParentRow as GridViewRow;
                    FavoritosArtsPropietat rowData = (FavoritosArtsPropietat)gridViewRow.Item;

                    PropietArticulo pr = new PropietArticulo();
                    pr.Article = rowData.article;
                    HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                    if (!isOpenFamily)
                        MyModel.PropiedadesArticulo1.CancelEdit();
                    else
                        MyModel.PropiedadesArticulo.CancelEdit();

                    ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                }
            }
        }

        /// <summary>
        /// Applies a chosen trim row through AssistenteData, but only when the row's article
        /// differs from the trim article in Propietats.Tapajunt_Color; a cancelled edit only closes
        /// the drop-down.
        /// </summary>
        void RadGridTapajunts_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            ClosePropiedadesDropDown();

            var gridViewRow = e.Row as GridViewRow;
            FavoritosArtsPropietat article = (FavoritosArtsPropietat)gridViewRow.Item;


            if (e.EditAction == GridViewEditAction.Cancel) { return; };
            SelectedProp selProp;
            // When the family is closed the "Special" variant of each property is used; the same
            // rule holds in every grid below.
            if (isOpenFamily) { selProp = SelectedProp.Tapajunt; } else { selProp = SelectedProp.TapajuntSpecial; }
            // A row without an item ends the handler with nothing applied.
            if (article != null)
            {
                #region CONTROLAMOS L'ARTICLE I EL CLICK FAVORIT

                // The assistant data are reloaded only when the chosen row differs from the trim
                // article currently applied.
                if (article.article != Propietats.Tapajunt_Color.Article)
                {
                    // The row applied is the grid's first selected item, not necessarily the
                    // edited one; with nothing selected, the index throws.
                    var propRow = (FavoritosArtsPropietat)RadGridTapajunts.SelectedItems[0];
                    // Sash rows are skipped unless they are frame-width rows.
                    if (!article.isHoja || article.anchoMarco)
                    {
                        /// EN CASO DE CAMBIAR EL ARTICULO SE CAMBIAN LAS MEDIDAS, GUID, COLOR,  ETC..   
                        AssistenteData(selProp, propRow, ref ArticuloTapAtras, false);
                    }
                }

                #endregion
            }


        }
        #endregion
        #region PROPIEDAD VIDRE 
        /// <summary>
        /// Same store, cancel and reload steps as RadGridTapajunts_CellEditEnded, for the glass
        /// grid's C columns.
        /// </summary>
        void RadGridVidre_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            var column1 = e.Cell as GridViewCell;
            if (column1.ParentRow.DataContext == null) { return; };

            if (e.Cell != null)
            {
                if ((string)(((GridViewCell)e.Cell).Column.Header) == ColDtoLineaC.Header)
                {
                    var gridViewRow = e.Cell.ParentRow as GridViewRow;
                    FavoritosArtsPropietat rowData = (FavoritosArtsPropietat)gridViewRow.Item;

                    PropietArticulo pr = new PropietArticulo();
                    pr.Article = rowData.article;
                    HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                    if (!isOpenFamily)
                        MyModel.PropiedadesArticulo1.CancelEdit();
                    else
                        MyModel.PropiedadesArticulo.CancelEdit();

                    ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                }
                if ((string)(((GridViewCell)e.Cell).Column.Header) == ColImportLineaC.Header)
                {
                    var gridViewRow = e.Cell.ParentRow as GridViewRow;
                    FavoritosArtsPropietat rowData = (FavoritosArtsPropietat)gridViewRow.Item;

                    PropietArticulo pr = new PropietArticulo();
                    pr.Article = rowData.article;
                    HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                    if (!isOpenFamily)
                        MyModel.PropiedadesArticulo1.CancelEdit();
                    else
                        MyModel.PropiedadesArticulo.CancelEdit();

                    ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                }
            }
        }

        /// <summary>
        /// Applies a chosen glass row. If a glass is already set and the row's article differs, the
        /// first selected row is applied. If none is set, the edited row is not applied; grid row 0
        /// is selected and applied instead, provided the grid has rows and that row has an article.
        /// </summary>
        void RadGridVidre_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            ClosePropiedadesDropDown();

            var gridViewRow = e.Row as GridViewRow;
            FavoritosArtsPropietat article = (FavoritosArtsPropietat)gridViewRow.Item;


            if (e.EditAction == GridViewEditAction.Cancel) { return; };
            SelectedProp selProp;
            if (isOpenFamily) { selProp = SelectedProp.Vidre; } else { selProp = SelectedProp.VidreSpecial; }
            if (article != null)
            {
                #region CONTROLAMOS EL CANVI DE L'ARTICULE I EL CLICK FAVORIT

                // A change is applied only once a glass is already set; the first entry is handled
                // by the block below.
                if (Propietats.Vidre_Color != null && article.article != Propietats.Vidre_Color.Article)
                {
                    // As in the trim grid, the first selected row is what gets applied.
                    var propRow = (FavoritosArtsPropietat)RadGridVidre.SelectedItems[0];
                    AssistenteData(selProp, propRow, ref ArticuloTapAtras, false);
                }

                #endregion

                #region EN EL CAS QUE ACABI D'ENTRAR A AQUEST PROPIETAT .. CARREGUEM EL PRIMER ELEMENT
                // On first entry with nothing set, the first grid row is selected and applied, if
                // the grid has rows and that row has an article.
                if (Propietats.Vidre_Color == null)
                {
                    // An empty grid leaves the glass unset until a later row edit.
                    if (RadGridVidre.Items.Count > 0)
                    {
                        var item = RadGridVidre.Items[0] as FavoritosArtsPropietat;

                        // A first row without an article also leaves the glass unset.
                        if (item.article != null)
                        {
                            // Setting SelectedItem first makes SelectedItems[0] that same row, and
                            // that row is what AssistenteData receives.
                            RadGridVidre.SelectedItem = item;
                            var propRow = (FavoritosArtsPropietat)RadGridVidre.SelectedItems[0];

                            AssistenteData(selProp, propRow, ref ArticuloTapAtras, false);

                        }
                    }
                }
                #endregion
            }

        }
        #endregion
        #region PROPIEDAD GLASS REST 
        /// <summary>
        /// Same store, cancel and reload steps for the shutter grid's P columns.
        /// </summary>
        void RadGridPersiana_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            var column1 = e.Cell as GridViewCell;
            if (column1.ParentRow.DataContext == null) { return; };

            if (e.Cell != null)
            {
                if ((string)(((GridViewCell)e.Cell).Column.Header) == ColDtoLineaP.Header)
                {
                    var gridViewRow = e.Cell.ParentRow as GridViewRow;
                    FavoritosArtsPropietat rowData = (FavoritosArtsPropietat)gridViewRow.Item;

                    PropietArticulo pr = new PropietArticulo();
                    pr.Article = rowData.article;
                    HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                    if (!isOpenFamily)
                        MyModel.PropiedadesArticulo1.CancelEdit();
                    else
                        MyModel.PropiedadesArticulo.CancelEdit();

                    ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                }
                if ((string)(((GridViewCell)e.Cell).Column.Header) == ColImportLineaP.Header)
                {
                    var gridViewRow = e.Cell.ParentRow as GridViewRow;
                    FavoritosArtsPropietat rowData = (FavoritosArtsPropietat)gridViewRow.Item;

                    PropietArticulo pr = new PropietArticulo();
                    pr.Article = rowData.article;
                    HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                    if (!isOpenFamily)
                        MyModel.PropiedadesArticulo1.CancelEdit();
                    else
                        MyModel.PropiedadesArticulo.CancelEdit();

                    ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                }
            }
        }

        /// <summary>
        /// Shutter rows follow the glass rules: a change is applied only over an existing shutter,
        /// and on first entry row 0 is applied instead of the edited row.
        /// </summary>
        void RadGridPersiana_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            ClosePropiedadesDropDown();

            var gridViewRow = e.Row as GridViewRow;
            FavoritosArtsPropietat article = (FavoritosArtsPropietat)gridViewRow.Item;


            if (e.EditAction == GridViewEditAction.Cancel) { return; };
            SelectedProp selProp;
            if (isOpenFamily) { selProp = SelectedProp.Persiana; } else { selProp = SelectedProp.PersianaSpecial; }
            if (article != null)
            {
                #region CONTROLAMOS EL CANVI DE L'ARTICULE I EL CLICK FAVORIT
                if (Propietats.Persiana_Color != null && article.article != Propietats.Persiana_Color.Article)
                {
                    var propRow = (FavoritosArtsPropietat)RadGridPersiana.SelectedItems[0];
                    AssistenteData(selProp, propRow, ref ArticuloTapAtras, false);
                }
                #endregion

                #region EN EL CAS QUE ACABI D'ENTRAR A AQUEST PROPIETAT .. CARREGUEM EL PRIMER ELEMENT
                // Same first-entry rule for shutters: select and apply row 0 when no shutter is
                // set yet.
                if (Propietats.Persiana_Color == null)
                {
                    if (RadGridPersiana.Items.Count > 0)
                    {
                        var item = RadGridPersiana.Items[0] as FavoritosArtsPropietat;


                        if (item.article != null)
                        {
                            RadGridPersiana.SelectedItem = item;
                            var propRow = (FavoritosArtsPropietat)RadGridPersiana.SelectedItems[0];

                            AssistenteData(selProp, propRow, ref ArticuloTapAtras, false);

                        }
                    }
                }
                #endregion
            }

        }

        #endregion
        #region PROPIEDAD MOSQUITERA
        /// <summary>
        /// Same store, cancel and reload steps for the insect screen grid's M columns.
        /// </summary>
        void RadGridMosquitera_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            var column1 = e.Cell as GridViewCell;
            if (column1.ParentRow.DataContext == null) { return; };

            if (e.Cell != null)
            {
                if ((string)(((GridViewCell)e.Cell).Column.Header) == ColDtoLineaM.Header)
                {
                    var gridViewRow = e.Cell.ParentRow as GridViewRow;
                    FavoritosArtsPropietat rowData = (FavoritosArtsPropietat)gridViewRow.Item;

                    PropietArticulo pr = new PropietArticulo();
                    pr.Article = rowData.article;
                    HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                    if (!isOpenFamily)
                        MyModel.PropiedadesArticulo1.CancelEdit();
                    else
                        MyModel.PropiedadesArticulo.CancelEdit();

                    ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                }

                if ((string)(((GridViewCell)e.Cell).Column.Header) == ColImportLineaM.Header)
                {
                    var gridViewRow = e.Cell.ParentRow as GridViewRow;
                    FavoritosArtsPropietat rowData = (FavoritosArtsPropietat)gridViewRow.Item;

                    PropietArticulo pr = new PropietArticulo();
                    pr.Article = rowData.article;
                    HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                    if (!isOpenFamily)
                        MyModel.PropiedadesArticulo1.CancelEdit();
                    else
                        MyModel.PropiedadesArticulo.CancelEdit();

                    ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                }
            }
        }


        /// <summary>
        /// Insect screen rows follow the glass rules, using Propietats.Mosquitera_Color to tell a
        /// change from a first entry.
        /// </summary>
        void RadGridMosquitera_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            ClosePropiedadesDropDown();

            // propRow is read from the selection at the start, before the cancel test, and is
            // reused by the change block; on first entry it is reassigned to row 0. With nothing
            // selected, SelectedItems[0] throws here.
            var propRow = (FavoritosArtsPropietat)RadGridMosquitera.SelectedItems[0];
            var gridViewRow = e.Row as GridViewRow;
            FavoritosArtsPropietat article = (FavoritosArtsPropietat)gridViewRow.Item;


            if (e.EditAction == GridViewEditAction.Cancel) { return; };
            SelectedProp selProp;
            if (isOpenFamily) { selProp = SelectedProp.Mosquitera; } else { selProp = SelectedProp.MosquiteraSpecial; }
            if (article != null)
            {
                #region CONTROLAMOS EL CANVI DE L'ARTICULE I EL CLICK FAVORIT
                if (Propietats.Mosquitera_Color != null && article.article != Propietats.Mosquitera_Color.Article)
                {
                    
                    AssistenteData(selProp, propRow, ref ArticuloTapAtras, false);
                }
                #endregion

                #region EN EL CAS QUE ACABI D'ENTRAR A AQUEST PROPIETAT .. CARREGUEM EL PRIMER ELEMENT
                // Same first-entry rule for insect screens.
                if (Propietats.Mosquitera_Color == null)
                {
                    if (RadGridMosquitera.Items.Count > 0)
                    {
                        var item = RadGridMosquitera.Items[0] as FavoritosArtsPropietat;

                        if (item.article != null)
                        {
                            RadGridMosquitera.SelectedItem = item;
                            propRow = (FavoritosArtsPropietat)RadGridMosquitera.SelectedItems[0];


                            AssistenteData(selProp, propRow, ref ArticuloTapAtras, false);
                        }
                    }
                }
                #endregion
            }

        }

        #endregion
        #region PROPIEDAD ACABAT
        /// <summary>
        /// Same store, cancel and reload steps for the finish grid's A columns.
        /// </summary>
        void RadGridAcabat_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            var column1 = e.Cell as GridViewCell;
            if (column1.ParentRow.DataContext == null) { return; };

            if (e.Cell != null)
            {
                if ((string)(((GridViewCell)e.Cell).Column.Header) == ColDtoLineaA.Header)
                {
                    var gridViewRow = e.Cell.ParentRow as GridViewRow;
                    FavoritosArtsPropietat rowData = (FavoritosArtsPropietat)gridViewRow.Item;

                    PropietArticulo pr = new PropietArticulo();
                    pr.Article = rowData.article;
                    HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                    if (!isOpenFamily)
                        MyModel.PropiedadesArticulo1.CancelEdit();
                    else
                        MyModel.PropiedadesArticulo.CancelEdit();

                    ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                }

                if ((string)(((GridViewCell)e.Cell).Column.Header) == ColImportLineaA.Header)
                {
                    var gridViewRow = e.Cell.ParentRow as GridViewRow;
                    FavoritosArtsPropietat rowData = (FavoritosArtsPropietat)gridViewRow.Item;

                    PropietArticulo pr = new PropietArticulo();
                    pr.Article = rowData.article;
                    HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                    if (!isOpenFamily)
                        MyModel.PropiedadesArticulo1.CancelEdit();
                    else
                        MyModel.PropiedadesArticulo.CancelEdit();

                    ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                }
            }
        }


        /// <summary>
        /// Finish rows follow the glass rules, using Propietats.Acabats_Color to tell a change from
        /// a first entry.
        /// </summary>
        void RadGridAcabat_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            ClosePropiedadesDropDown();

            var gridViewRow = e.Row as GridViewRow;
            FavoritosArtsPropietat article = (FavoritosArtsPropietat)gridViewRow.Item;


            if (e.EditAction == GridViewEditAction.Cancel) { return; };
            SelectedProp selProp;
            if (isOpenFamily) { selProp = SelectedProp.Acabats; } else { selProp = SelectedProp.AcabatsSpecial; }
            if (article != null)
            {
                #region CONTROLAMOS EL CANVI DE L'ARTICULE I EL CLICK FAVORIT
                if (Propietats.Acabats_Color != null && article.article != Propietats.Acabats_Color.Article)
                {
                    var propRow = (FavoritosArtsPropietat)RadGridAcabat.SelectedItems[0];
                    AssistenteData(selProp, propRow, ref ArticuloTapAtras, false);
                }
                #endregion
                #region EN EL CAS QUE ACABI D'ENTRAR A AQUEST PROPIETAT .. CARREGUEM EL PRIMER ELEMENT
                // Same first-entry rule for finishes.
                if (Propietats.Acabats_Color == null)
                {
                    if (RadGridAcabat.Items.Count > 0)
                    {
                        var item = RadGridAcabat.Items[0] as FavoritosArtsPropietat;


                        if (item.article != null)
                        {
                            RadGridAcabat.SelectedItem = item;
                            var propRow = (FavoritosArtsPropietat)RadGridAcabat.SelectedItems[0];

                            AssistenteData(selProp, propRow, ref ArticuloTapAtras, false);

                        }
                    }
                }
                #endregion
            }

        }

        #endregion
        #region PROPIEDAD MUNTATGE
        /// <summary>
        /// Same store, cancel and reload steps for the assembly grid's G columns.
        /// </summary>
        void RadGridMuntatge_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            var column1 = e.Cell as GridViewCell;
            if (column1.ParentRow.DataContext == null) { return; };

            if (e.Cell != null)
            {
                if ((string)(((GridViewCell)e.Cell).Column.Header) == ColDtoLineaG.Header)
                {
                    var gridViewRow = e.Cell.ParentRow as GridViewRow;
                    FavoritosArtsPropietat rowData = (FavoritosArtsPropietat)gridViewRow.Item;

                    PropietArticulo pr = new PropietArticulo();
                    pr.Article = rowData.article;
                    HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                    if (!isOpenFamily)
                        MyModel.PropiedadesArticulo1.CancelEdit();
                    else
                        MyModel.PropiedadesArticulo.CancelEdit();

                    ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                }

                if ((string)(((GridViewCell)e.Cell).Column.Header) == ColImportLineaG.Header)
                {
                    var gridViewRow = e.Cell.ParentRow as GridViewRow;
                    FavoritosArtsPropietat rowData = (FavoritosArtsPropietat)gridViewRow.Item;

                    PropietArticulo pr = new PropietArticulo();
                    pr.Article = rowData.article;
                    HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                    if (!isOpenFamily)
                        MyModel.PropiedadesArticulo1.CancelEdit();
                    else
                        MyModel.PropiedadesArticulo.CancelEdit();

                    ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                }
            }
        }


        /// <summary>
        /// Assembly rows follow the glass rules, using Propietats.Muntatge_Color.
        /// </summary>
        void RadGridMuntatge_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            ClosePropiedadesDropDown();

            var gridViewRow = e.Row as GridViewRow;
            FavoritosArtsPropietat article = (FavoritosArtsPropietat)gridViewRow.Item;


            if (e.EditAction == GridViewEditAction.Cancel) { return; };
            SelectedProp selProp;
            if (isOpenFamily) { selProp = SelectedProp.Muntatge; } else { selProp = SelectedProp.MuntatgeSpecial; }
            if (article != null)
            {
                #region CONTROLAMOS EL CANVI DE L'ARTICULE I EL CLICK FAVORIT
                if (Propietats.Muntatge_Color != null && article.article != Propietats.Muntatge_Color.Article)
                {
                    var propRow = (FavoritosArtsPropietat)RadGridMuntatge.SelectedItems[0];
                    AssistenteData(selProp, propRow, ref ArticuloTapAtras, false);
                }
                #endregion

                #region EN EL CAS QUE ACABI D'ENTRAR A AQUEST PROPIETAT .. CARREGUEM EL PRIMER ELEMENT
                // Same first-entry rule for assembly.
                if (Propietats.Muntatge_Color == null)
                {
                    if (RadGridMuntatge.Items.Count > 0)
                    {
                        var item = RadGridMuntatge.Items[0] as FavoritosArtsPropietat;


                        if (item.article != null)
                        {
                            RadGridMuntatge.SelectedItem = item;
                            var propRow = (FavoritosArtsPropietat)RadGridMuntatge.SelectedItems[0];
                            AssistenteData(selProp, propRow, ref ArticuloTapAtras, false);
                        }
                    }
                }
                #endregion
            }

        }
        #endregion
        #region PROPIEDAD TRANSPORT
        /// <summary>
        /// Same store, cancel and reload steps for the transport grid's T columns.
        /// </summary>
        void RadGridTransport_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            var column1 = e.Cell as GridViewCell;
            if (column1.ParentRow.DataContext == null) { return; };

            if (e.Cell != null)
            {
                if ((string)(((GridViewCell)e.Cell).Column.Header) == ColDtoLineaT.Header)
                {
                    var gridViewRow = e.Cell.ParentRow as GridViewRow;
                    FavoritosArtsPropietat rowData = (FavoritosArtsPropietat)gridViewRow.Item;

                    PropietArticulo pr = new PropietArticulo();
                    pr.Article = rowData.article;
                    HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                    if (!isOpenFamily)
                        MyModel.PropiedadesArticulo1.CancelEdit();
                    else
                        MyModel.PropiedadesArticulo.CancelEdit();

                    ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                }

                if ((string)(((GridViewCell)e.Cell).Column.Header) == ColImportLineaT.Header)
                {
                    var gridViewRow = e.Cell.ParentRow as GridViewRow;
                    FavoritosArtsPropietat rowData = (FavoritosArtsPropietat)gridViewRow.Item;

                    PropietArticulo pr = new PropietArticulo();
                    pr.Article = rowData.article;
                    HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                    if (!isOpenFamily)
                        MyModel.PropiedadesArticulo1.CancelEdit();
                    else
                        MyModel.PropiedadesArticulo.CancelEdit();

                    ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                }
            }
        }

        /// <summary>
        /// Transport rows follow the glass rules, using Propietats.Transport_Color.
        /// </summary>
        void RadGridTransport_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            ClosePropiedadesDropDown();
            
            var gridViewRow = e.Row as GridViewRow;
            FavoritosArtsPropietat article = (FavoritosArtsPropietat)gridViewRow.Item;


            if (e.EditAction == GridViewEditAction.Cancel) { return; };
            SelectedProp selProp;
            if (isOpenFamily) { selProp = SelectedProp.Transport; } else { selProp = SelectedProp.TransportSpecial; }
            if (article != null)
            {
                #region CONTROLAMOS EL CANVI DE L'ARTICULE I EL CLICK FAVORIT
                if (Propietats.Transport_Color != null && article.article != Propietats.Transport_Color.Article)
                {
                    var propRow = (FavoritosArtsPropietat)RadGridTransport.SelectedItems[0];
                    AssistenteData(selProp, propRow, ref ArticuloTapAtras, false);
                }
                #endregion

                #region EN EL CAS QUE ACABI D'ENTRAR A AQUEST PROPIETAT .. CARREGUEM EL PRIMER ELEMENT
                // Same first-entry rule for transport.
                if (Propietats.Transport_Color == null)
                {
                    if (RadGridTransport.Items.Count > 0)
                    {
                        var item = RadGridTransport.Items[0] as FavoritosArtsPropietat;


                        if (item.article != null)
                        {
                            RadGridTransport.SelectedItem = item;
                            var propRow = (FavoritosArtsPropietat)RadGridTransport.SelectedItems[0];
                            AssistenteData(selProp, propRow, ref ArticuloTapAtras, false);
                        }
                    }
                }
                #endregion
            }

        }
        #endregion
        #region PROPIEDAD VARIS
        /// <summary>
        /// Same store, cancel and reload steps for the miscellaneous grid's V columns.
        /// </summary>
        void RadGridVaris_CellEditEnded(object sender, GridViewCellEditEndedEventArgs e)
        {
            var column1 = e.Cell as GridViewCell;
            if (column1.ParentRow.DataContext == null) { return; };


            if (e.Cell != null)
            {
                if ((string)(((GridViewCell)e.Cell).Column.Header) == ColDtoLineaV.Header)
                {
                    var gridViewRow = e.Cell.ParentRow as GridViewRow;
                    FavoritosArtsPropietat rowData = (FavoritosArtsPropietat)gridViewRow.Item;

                    PropietArticulo pr = new PropietArticulo();
                    pr.Article = rowData.article;
                    HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                    if (!isOpenFamily)
                        MyModel.PropiedadesArticulo1.CancelEdit();
                    else
                        MyModel.PropiedadesArticulo.CancelEdit();

                    ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                }

                if ((string)(((GridViewCell)e.Cell).Column.Header) == ColImportLineaV.Header)
                {
                    var gridViewRow = e.Cell.ParentRow as GridViewRow;
                    FavoritosArtsPropietat rowData = (FavoritosArtsPropietat)gridViewRow.Item;

                    PropietArticulo pr = new PropietArticulo();
                    pr.Article = rowData.article;
                    HELPER.AddOrUpdateProp(pr, LanguageCode, false);
                    if (!isOpenFamily)
                        MyModel.PropiedadesArticulo1.CancelEdit();
                    else
                        MyModel.PropiedadesArticulo.CancelEdit();

                    ProductArticle = HELPER.GetPropsArticulos(Article, LanguageCode);
                }
            }
        }
        /// <summary>
        /// Miscellaneous rows follow the glass rules, using Propietats.Varis_Color.
        /// </summary>
        void RadGridVaris_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            ClosePropiedadesDropDown();

            var gridViewRow = e.Row as GridViewRow;
            FavoritosArtsPropietat article = (FavoritosArtsPropietat)gridViewRow.Item;


            if (e.EditAction == GridViewEditAction.Cancel) { return; };
            SelectedProp selProp;
            if (isOpenFamily) { selProp = SelectedProp.Varis; } else { selProp = SelectedProp.VarisSpecial; }
            if (article != null)
            {
                #region CONTROLAMOS EL CANVI DE L'ARTICULE I EL CLICK FAVORIT
                if (Propietats.Varis_Color != null && article.article != Propietats.Varis_Color.Article)
                {
                    var propRow = (FavoritosArtsPropietat)RadGridVaris.SelectedItems[0];
                    AssistenteData(selProp, propRow, ref ArticuloTapAtras, false);
                }
                #endregion

                #region EN EL CAS QUE ACABI D'ENTRAR A AQUEST PROPIETAT .. CARREGUEM EL PRIMER ELEMENT
                // Same first-entry rule for the miscellaneous grid.
                if (Propietats.Varis_Color == null)
                {
                    if (RadGridVaris.Items.Count > 0)
                    {
                        var item = RadGridVaris.Items[0] as FavoritosArtsPropietat;


                        if (item.article != null)
                        {
                            RadGridVaris.SelectedItem = item;
                            var propRow = (FavoritosArtsPropietat)RadGridVaris.SelectedItems[0];
                            AssistenteData(selProp, propRow, ref ArticuloTapAtras, false);
                        }
                    }
                }
                #endregion
            }

        }

        #endregion

        #endregion Dropdown propiedades.

        private void TxtBox_KeyDown(object sender, KeyEventArgs e)
        {

        }
        #region EVENTOS DIMENSIONES
        /// <summary>
        /// When the width box loses focus, the measurement is recalculated and the width is kept.
        /// With price action "WIDTH_CHANGE", the model, opening and both sizes are copied into File
        /// before the price, image, measurement text and rotation animation are refreshed.
        /// </summary>
        private void TxtAmple_LostFocus(object sender, RoutedEventArgs e)
        {
            // The measurement is recalculated only while _loading is true, but the last width is
            // stored either way.
            if (_loading) { ChangeMeasureCalculatedNumber(CachedData.MeasurementChange.AmpleAlt); }
            
            //EM quedo amb les mesures ...
            Width_Total_Last = Width_Total;
            
            // File and the price are refreshed only when the price action is "WIDTH_CHANGE".
            if (File.priceAction == "WIDTH_CHANGE")
            {
                // SelectedValue.ToString throws when either selector has nothing selected.
                File.Model = TipoModelo.SelectedValue.ToString();
                File.Open = TipoApertura.SelectedValue.ToString();
                // Both sizes go into File under several names: as numbers in Ample_Total,
                // Alt_Total, ample and alt, and as formatted text in Width_Total and Size.
                File.Ample_Total = Width_Total;
                // Width 1200 and height 800 give "Width.1200 x Height.800"; decimals follow the
                // current culture's format.
                File.Width_Total = "Width." + Width_Total.ToString() + " x Height." + Height_Total.ToString();
                File.Alt_Total = Height_Total;
                File.Size = "Width." + Width_Total.ToString() + " x Height." + Height_Total.ToString();
                File.ample = Width_Total;
                File.alt = Height_Total;

                // The refresh steps run only after File holds the new sizes: the total price
                // first, then the image (only while _loading), then the measurement text.
                ChangePrecioTotalCuadro(false);
                if (_loading) { ChangeImagenAssistent(); }
                MeasurementText();

                if ((bool)chkPersianaCajon.IsChecked)
                {
                    // FindResource searches CostTotal's logical parent and its ancestors, and
                    // throws if the key is not found; the storyboard starts whatever the box state
                    // is.
                    var parent = LogicalTreeHelper.GetParent(CostTotal);
                    object myResource = ((FrameworkElement)parent).FindResource("rotateAnimationStoryResource");
                    ((Storyboard)myResource).Begin();
                }
                else
                {
                    var parent = LogicalTreeHelper.GetParent(CostTotal);
                    object myResource = ((FrameworkElement)parent).FindResource("rotateAnimationStoryResource");
                    ((Storyboard)myResource).Begin();
                }
            }
        }
        /// <summary>
        /// Enter in the width box runs the same steps as losing focus, and other keys do nothing;
        /// pressing Enter and then leaving the box runs the steps twice.
        /// </summary>
        private void TxtAmple_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                if (_loading) { ChangeMeasureCalculatedNumber(CachedData.MeasurementChange.AmpleAlt); }
                //EM quedo amb les mesures ...
                Width_Total_Last = Width_Total;

                if (File.priceAction == "WIDTH_CHANGE")
                {
                    File.Model = TipoModelo.SelectedValue.ToString();
                    File.Open = TipoApertura.SelectedValue.ToString();
                    File.Ample_Total = Width_Total;
                    File.Width_Total = "Width." + Width_Total.ToString() + " x Height." + Height_Total.ToString();
                    File.Alt_Total = Height_Total;
                    File.Size = "Width." + Width_Total.ToString() + " x Height." + Height_Total.ToString();
                    File.ample = Width_Total;
                    File.alt = Height_Total;

                    ChangePrecioTotalCuadro(false);
                    if (_loading) { ChangeImagenAssistent(); }
                    MeasurementText();

                    if ((bool)chkPersianaCajon.IsChecked)
                    {
                        var parent = LogicalTreeHelper.GetParent(CostTotal);
                        object myResource = ((FrameworkElement)parent).FindResource("rotateAnimationStoryResource");
                        ((Storyboard)myResource).Begin();
                    }
                    else
                    {
                        var parent = LogicalTreeHelper.GetParent(CostTotal);
                        object myResource = ((FrameworkElement)parent).FindResource("rotateAnimationStoryResource");
                        ((Storyboard)myResource).Begin();
                    }
                }
            }
        }

        /// <summary>
        /// Same steps as TxtAmple_LostFocus, except that the height is kept as Height_Total_Last;
        /// File still receives both sizes.
        /// </summary>
        private void TxtAlt_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_loading) { ChangeMeasureCalculatedNumber(CachedData.MeasurementChange.AmpleAlt); }
            
            //EM quedo amb les mesures ...
            Height_Total_Last = Height_Total;
            
            if (File.priceAction == "WIDTH_CHANGE")
            {
                File.Model = TipoModelo.SelectedValue.ToString();
                File.Open = TipoApertura.SelectedValue.ToString();
                File.Ample_Total = Width_Total;
                File.Width_Total = "Width." + Width_Total.ToString() + " x Height." + Height_Total.ToString();
                File.Alt_Total = Height_Total;
                File.Size = "Width." + Width_Total.ToString() + " x Height." + Height_Total.ToString();
                File.ample = Width_Total;
                File.alt = Height_Total;

                ChangePrecioTotalCuadro(false);
                if (_loading) { ChangeImagenAssistent(); }
                MeasurementText();

                if ((bool)chkPersianaCajon.IsChecked)
                {
                    var parent = LogicalTreeHelper.GetParent(CostTotal);
                    object myResource = ((FrameworkElement)parent).FindResource("rotateAnimationStoryResource");
                    ((Storyboard)myResource).Begin();
                }
                else
                {
                    var parent = LogicalTreeHelper.GetParent(CostTotal);
                    object myResource = ((FrameworkElement)parent).FindResource("rotateAnimationStoryResource");
                    ((Storyboard)myResource).Begin();
                }
            }

        }


        /// <summary>
        /// Enter in the height box runs the steps of TxtAlt_LostFocus.
        /// </summary>
        private void TxtAlt_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                if (_loading) { ChangeMeasureCalculatedNumber(CachedData.MeasurementChange.AmpleAlt); }

                //EM quedo amb les mesures ...
                Height_Total_Last = Height_Total;


                if (File.priceAction == "WIDTH_CHANGE")
                {
                    File.Model = TipoModelo.SelectedValue.ToString();
                    File.Open = TipoApertura.SelectedValue.ToString();
                    File.Ample_Total = Width_Total;
                    File.Width_Total = "Width." + Width_Total.ToString() + " x Height." + Height_Total.ToString();
                    File.Alt_Total = Height_Total;
                    File.Size = "Width." + Width_Total.ToString() + " x Height." + Height_Total.ToString();
                    File.ample = Width_Total;
                    File.alt = Height_Total;

                    ChangePrecioTotalCuadro(false);
                    if (_loading) { ChangeImagenAssistent(); }
                    MeasurementText();

                    if ((bool)chkPersianaCajon.IsChecked)
                    {
                        var parent = LogicalTreeHelper.GetParent(CostTotal);
                        object myResource = ((FrameworkElement)parent).FindResource("rotateAnimationStoryResource");
                        ((Storyboard)myResource).Begin();
                    }
                    else
                    {
                        var parent = LogicalTreeHelper.GetParent(CostTotal);
                        object myResource = ((FrameworkElement)parent).FindResource("rotateAnimationStoryResource");
                        ((Storyboard)myResource).Begin();
                    }
                }

            }
        }
        #endregion
        #region EVENTOS COMANDO
        /// <summary>
        /// Shows the total price under a wait cursor; the arrow cursor returns only if
        /// ShowPrecioTotal returns.
        /// </summary>
        private void BtnContinuar_Click(object sender, RoutedEventArgs e)
        {
            //Posición a PRESUPUESTO AVIABLE.
            CURSOR = Cursors.Wait;
            ShowPrecioTotal();
            CURSOR = Cursors.Arrow;
        }

        private void BtnPressupost_Click(object sender, RoutedEventArgs e)
        {
            CURSOR = Cursors.Wait;
            // "DESAR" is the action string handed to Presupuesto_Clicked.
            Presupuesto_Clicked("DESAR");
            CURSOR = Cursors.Arrow;
        }

        /// <summary>
        /// Cancel resets the new-offer pane. It disables the quick-access save-as, save, print and
        /// show-price buttons, deletes the offer name held in the ribbon text box, rebuilds the
        /// form collection and shows the images and userControl11 again.
        /// </summary>
        private void BtnCancelar_Click(object sender, RoutedEventArgs e)
        {
            // The parent must be a RadPane or the cast throws; with no parent nothing happens.
            RadPane pane = ((RadPane)((Assistent)this).Parent);
            if (pane != null)
            {
                // Only the new-offer pane is reset; in any other pane, cancel does nothing.
                switch (pane.Name)
                {
                    case "PaneAssistentOfertasNew":
                        Ribbon.QA_FileSaveAs.IsEnabled = false;
                        Ribbon.QA_SaveOfert.IsEnabled = false;
                        Ribbon.QA_ImprimirOfert.IsEnabled = false;
                        Ribbon.QA_MostrarPrecios.IsEnabled = false;
                        // The offer name is removed before the form collection is rebuilt.
                        NomenclaturaNuevaOferta(Ribbon.textBoxNomenclatura.Text, Action.DELETE);
                        CreateCollectionForms();

                        // Each of the three controls ends Visible after passing through Collapsed;
                        // userControl11 is reached through pane.Content and the images through
                        // this window.
                        if (pane.Content is Assistent)
                        {
                            ((Assistent)this).imageChild.Visibility = Visibility.Collapsed;
                            ((Assistent)this).imagen.Visibility = Visibility.Collapsed;
                            ((Assistent)this).imageChild.Visibility = Visibility.Visible;
                            ((Assistent)this).imagen.Visibility = Visibility.Visible;
                            
                            ((Assistent)pane.Content).userControl11.Visibility = Visibility.Collapsed;
                            ((Assistent)pane.Content).userControl11.Visibility = Visibility.Visible;
                        }
                        break;
                }
            }
        }
        #endregion


        #region Manejo de los CloseUp en el evento Loaded

        /// <summary>
        /// Only the measures, trim and shutter drop-downs are closed; the others keep their state.
        /// </summary>
        private void CloseUpISEXPANDED()
        {
            // Each drop-down is set closed only if it is open.
            if (btnDropDownMesures.IsOpen)
            {
                btnDropDownMesures.IsOpen = false;
            }

            if (btnDropDownTapajunts.IsOpen)
            { btnDropDownTapajunts.IsOpen = false; }

            if (btnDropDownPersiana.IsOpen)
            { btnDropDownPersiana.IsOpen = false; }
        }

        /// <summary>
        /// Public entry that sets isRadioChecked back to false.
        /// </summary>
        public void PropiedadesPaneIsChecked()
        {
            isRadioChecked = false;
        }
        #endregion

        /// <summary>
        /// Runs on every text change, including changes made in code.
        /// </summary>
        private void LbDescripcioFinestra_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Past 30 characters the box is widened to 200; it is not narrowed again when the text
            // gets shorter.
            if (LbDescripcioFinestra.Text != null && LbDescripcioFinestra.Text.ToString().Length > 30)
            {
                // Example: 31 characters widen the box, while exactly 30 do not.
                LbDescripcioFinestra.Width = 200;

            }
        }

    }

}
