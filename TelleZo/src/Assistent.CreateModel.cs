/*
 * Turns the assistant form's current inputs into the drawing model held in _model. It reads the
 * name, type, sash count, size, colour combos, check boxes and width boxes straight from the
 * window's controls. Each side piece is a Poligono with a width (Profundidad) and corner values A
 * to D. Pieces go into RegisterPoligons that are appended to the model in the order the code runs,
 * so that order is the register order. Later pieces find earlier ones by name or by lookups such
 * as ContainsTipo and getByTipo, so the box is registered before the frame looks it up, and the
 * frame before the sash-less beads look it up. The box section reads _tapajuntasItems and writes
 * widths and check states back into the form; the trims of the same call are already built by then
 * and pick up those widths only on a later call.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using TelleZo.Desing;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using Telerik.Windows.Controls;
using System.Windows.Forms;
using Sys.CoreGestor.BLL.Articles;
using System.Data.SqlClient;
using System.Data;
using Telerik.Windows;
using Telerik.Windows.Data;
using Sys.CoreGestor.DAL.FamiliesArticles;
using System.Xml;
using Sys.CoreGestor.DAL.Colors;

namespace TelleZo
{
    /// <summary>
    /// Lógica de interacción para Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {
        #region Auxiliares

        #region Obtener Modelo de Valvatra


        /// <summary>
        /// Builds _model from the assistant's current inputs and replaces any earlier model. The
        /// model type decides which branch runs. Windows and sliding windows get a trim, frame,
        /// sash, bead and glass layout; glass, roller shutter and mosquito net get one polygon;
        /// louvred shutters get their own layout; any other type is drawn as the picture, or as no
        /// picture when there is none. In every layered branch, the sides of a ring are built top
        /// and bottom first, then right and left. The side pieces read flags that the top and
        /// bottom pieces set.
        /// </summary>
        private void CreateModel()
        {
            // Every call starts from a new Modelo, so registers and polygons from an earlier build
            // do not carry over. Only what the branches below add ends up in _model.
            _model = new Modelo();
            // Name and description are copied from the two labels' Text as they are, with no
            // trimming, so an empty label gives an empty model name.
            _model.Name = LbNomFinestra.Text;
            _model.Descripcion = LbDescripcioFinestra.Text;
            // The selected value is turned into text and then read with int.Parse, so the combo
            // must be bound to integer values. With nothing selected, TipoModelo keeps the value a
            // new Modelo starts with, and the branch choice below is made on that value.
            if (cmbTipoModelo.SelectedValue != null)
                _model.TipoModelo = ModeloSupport.getCastTipoModelo(int.Parse(cmbTipoModelo.SelectedValue.ToString()));
            // The opening type follows the same pattern: it is set only when the combo has a
            // selection, and that selection must parse as an integer. No branch in this method
            // reads TipoApertura; it is passed to the model as it is.
            if (cmbTipoApertura.SelectedValue != null)
                _model.TipoApertura = ModeloSupport.getCastTipoApertura(int.Parse(cmbTipoApertura.SelectedValue.ToString()));
            // The sash box must hold a value, because reading .Value on an empty nullable throws.
            // Zero is allowed and sends the window branch to the layout without sashes.
            _model.NumeroHojas = int.Parse(txtNumFulles.Value.Value.ToString().Trim());
            // HasVidre starts as "at least one glazing item is chosen". The shutter branch sets it
            // to true whatever the list holds, and the louvred branch sets it to true each time it
            // adds a slat panel, so for those types this first value can be overwritten.
            _model.HasVidre = _cristalesItems.Count > 0;
            // Width and height are parsed with the current culture's decimal separator, so a value
            // whose ToString does not round-trip there throws.
            double ample = double.Parse(TxtAmple.Value.ToString());
            // The height goes through the same culture-dependent parse as the width. Width becomes
            // X and height becomes Y of Dimensiones. Only the shutter box step in the window
            // branch changes Y after this.
            double alt = double.Parse(TxtAlt.Value.ToString());
            // Depth is always 0. The shutter box branch later adds its depth to Y, so Y can end up
            // larger than the height typed in.
            _model.Dimensiones = new Size_3D(ample, alt, 0);

            // Image dimensions are stored only when a model picture is loaded. The picture's own
            // size is kept apart from the width and height typed into the form.
            if (_imagenModelo != null)
            {
                double factor = _imagenModelo.Height > _imagenModelo.Width ? _imagenModelo.Height / this.Imatge.Height : _imagenModelo.Width / this.Imatge.Width;
                // DimensionesImagen takes the picture's Width and Height as they are, with depth
                // 0. For example, an 800 by 600 picture gives 800 and 600, whatever the typed
                // width and height are.
                _model.DimensionesImagen = new Size_3D(_imagenModelo.Width, _imagenModelo.Height, 0);
            }

            // The register collection is created before any branch runs. Each branch appends
            // RegisterPoligons to it section by section, so the register order follows the order
            // of the code below.
            _model.RegisterPoligons = new CollectionRegisterPoligons();

            // line is the border colour given to each piece built in this method, through its
            // TipoPosition.Border entry.
            Color line = System.Windows.Media.Brushes.Black.Color;
            // fond is white. It is the fallback fill when no colour or RGB is set, and the fixed
            // fill of the mosquito net and picture polygons.
            Color fond = System.Windows.Media.Brushes.White.Color;
            // forat is the sky-blue fill used for open glass: glazing whose first item is a
            // frame-type (Bastidor) material, and the plain glass model.
            Color forat = System.Windows.Media.Brushes.SkyBlue.Color;

            #region Color de todo



            //TODOCOLOR = TAPAJUNTA,JUNQUILLO,MOSQ     CRISTAL/CLARO=AZULITO  ----> CONFIGURADO
            DSColors.ColorsRow filaColor = null;
            // When no colour is chosen, filaColor stays null. Every piece then gets Id_Color 0,
            // the white fill and no texture.
            if (!Functions.IsEmptyOrNull(searchingControlColor.SelectedItem))
            {
                // The search control's selection is unboxed straight to int, so it must hold a
                // boxed int. Any other type throws before the colour row is searched for.
                int IdColor = (int)searchingControlColor.SelectedItem;
                // Deleted rows are skipped before matching. First throws when the chosen Id_Color
                // has no live row in dsColors, so the colour list and the data set must stay in
                // step.
                filaColor = dsColors.Colors.Cast<DSColors.ColorsRow>().Where(c => c.RowState != DataRowState.Deleted).Where(c => c.Id_Color == IdColor).ToArray().First();
            }
            // White is the fill whenever the colour row is missing or has no RGB.
            Color fondoget = fond;
            if (filaColor != null && !filaColor.IsRGBNull())
            {
                // A converter is created only when the row has an RGB string. Rows without RGB
                // leave the fill white and no conversion is tried.
                System.Windows.Media.BrushConverter converter = new System.Windows.Media.BrushConverter();
                // ConvertFromString accepts colour names and "#" hex strings. Any other text
                // throws here.
                fondoget = ((System.Windows.Media.SolidColorBrush)converter.ConvertFromString(filaColor.RGB)).Color;
            }

            // brushtextura is the single texture brush for the whole model. When it stays null, no
            // piece gets a texture brush.
            ImageBrush brushtextura = null;
            if (filaColor != null && !filaColor.IsTexturaNull())
            {
                // The ImageBrush is created only when the colour row holds a texture path. A
                // colour with RGB but no texture gives a fill colour and no brush.
                brushtextura = new ImageBrush();
                // The texture path may be relative or absolute. The bitmap is created once and
                // this same brush is shared by every piece that takes the main colour.
                brushtextura.ImageSource = new BitmapImage(new Uri(filaColor.Textura, UriKind.RelativeOrAbsolute));
            }
            else
                brushtextura = null;


            #endregion


            //*******VENTANA O VENTANAETXTURA***********

            if ((_model.TipoModelo.Equals(TipoModelo.Corredera)
                || _model.TipoModelo.Equals(TipoModelo.Ventana))
                && _imagenModelo == null
                )
            {
                // When the company setting is off, the inner trims are always eligible to be
                // drawn. When it is on, they are drawn only if the trim items that are not box or
                // register items add up to a positive line amount. For example, two trims at 0 and
                // one box at 35 give a sum of 0, so the inner trims are not drawn.
                bool EsborrarDescripcio;
                EsborrarDescripcio = true;
                // The company configuration row is read here with no null check, so gestorEmpresa
                // needs its configuration loaded before the window branch runs. The same flag is
                // reused later for the box, with the opposite description filter.
                if (gestorEmpresa.FilaEmpresaConf.EsborrarDescripcio)
                {
                    // The match is on the upper-cased description, so "cajón" and "registro" in
                    // any case count as box items. The accented Ó must be present for the first
                    // word to match.
                    if (_tapajuntasItems.Where(m => !m.Description.ToUpper().Contains("CAJÓN") && !m.Description.ToUpper().Contains("REGISTRO")).Sum(m => m.ImportLinea) > 0)
                        EsborrarDescripcio = true;
                    else
                        EsborrarDescripcio = false;
                }
                //100% TAPAJUNTAS
                if ((chkT_Inferior.IsChecked.Value || chkT_Dret.IsChecked.Value || chkT_Superior.IsChecked.Value || chkT_Esquerre.IsChecked.Value) && EsborrarDescripcio)
                {
                    // The register is added to the model before its pieces are added. Pieces
                    // appended to pl therefore end up in the model's Tapajunta register.
                    RegisterPoligons registroTapajunta = new RegisterPoligons(TipoPoligono.Tapajunta, new CollectionPoligonos());
                    CollectionPoligonos pl = registroTapajunta.Poligonos;
                    _model.RegisterPoligons.Add(registroTapajunta);


                    // d1 and d2 record that the top piece stepped at its right or left corner. t1
                    // and t2 record the same for the bottom piece. val_* keeps the top or bottom
                    // width at that corner, so each side piece can work out the size of its step.
                    bool d1 = false, d2 = false, t1 = false, t2 = false;
                    double val_d1 = 0, val_d2 = 0, val_t1 = 0, val_t2 = 0;


                    #region Dependiendo del checker del poligono cogeremos su valor o no

                    //******TAPAJUNTA SUPERIOR********

                    if (chkT_Superior.IsChecked.Value)
                    {
                        // The top inner trim is built first because its corner results, d1, d2,
                        // val_d1 and val_d2, feed the right and left pieces built later.
                        Poligono poligon2;
                        poligon2 = new Poligono();
                        // TipoPoligono and TipoPosicion together identify the piece;
                        // getByTipoAndPosicion, used later for the box, looks pieces up by this
                        // same pair.
                        poligon2.TipoPoligono = TipoPoligono.Tapajunta;
                        poligon2.TipoPosicion = TipoPosition.Superior;

                        // result is only the out target of TryParse. It is reused for each width
                        // box in this block, and its value is not read.
                        double result;

                        // A missing or unparseable width falls back to 40. The TryParse result is
                        // not used; the value is parsed a second time.
                        poligon2.Profundidad = (txtAnchoSuperior.Value != null && double.TryParse(txtAnchoSuperior.Value.ToString(), out result) ? double.Parse(txtAnchoSuperior.Value.ToString()) : 40);



                        if (chkT_Dret.IsChecked.Value)
                        {

                            #region Derecha

                            // The right width defaults to 40, the same default the right piece
                            // uses for itself. The comparison below therefore uses the same number
                            // the right piece will get.
                            double valdret = 40;
                            // The right box is read here and again when the right piece is built.
                            // Nothing in this branch writes to the box in between, so both reads
                            // give the same value.
                            if (txtAnchoDret.Value != null && double.TryParse(txtAnchoDret.Value.ToString(), out result))
                                valdret = double.Parse(txtAnchoDret.Value.ToString());
                            // Equal widths meet in a plain mitre, so AnguloB takes the shared
                            // width. With different widths, the top piece takes the side's width
                            // at B and C and the side fills the rest. For example, top 40 and
                            // right 60 give AnguloB = AnguloC = 60 and val_d1 = 40. The right
                            // piece then gets AnguloA = 0 and AnguloD = 60 - 40 = 20.
                            if (valdret == poligon2.Profundidad)
                                poligon2.AnguloB = poligon2.Profundidad;
                            else
                            {
                                // AnguloB takes the right trim's width, not the top's, so the top
                                // piece covers the full corner. For top 40 and right 60, AnguloB
                                // is 60.
                                poligon2.AnguloB = valdret;
                                // AnguloC is set only in the stepped case. With a mitre, it keeps
                                // the value a new Poligono starts with.
                                poligon2.AnguloC = valdret;
                                //REFLEXIÓN VENTANITA (SALTILLO)
                                d1 = true;
                                // val_d1 keeps the top width, 40 in the example, so the right
                                // piece's AnguloD becomes 60 - 40 = 20.
                                val_d1 = poligon2.Profundidad;
                            }
                            #endregion
                        }
                        else
                            poligon2.AnguloB = 0;

                        // The left end of the top piece is handled after the right end, on its
                        // own. Each corner can mitre or step independently; for example, the right
                        // can mitre while the left steps.
                        if (chkT_Esquerre.IsChecked.Value)
                        {
                            #region Izquierda

                            // The left width also defaults to 40, matching the left piece's own
                            // default, so an empty left box compares as 40.
                            double valesq = 40;
                            if (txtAnchoIzquierdo.Value != null && double.TryParse(txtAnchoIzquierdo.Value.ToString(), out result))
                                valesq = double.Parse(txtAnchoIzquierdo.Value.ToString());
                            // This follows the same rule as the right corner, but on the A and D
                            // corners of the left end.
                            if (valesq == poligon2.Profundidad)
                                poligon2.AnguloA = poligon2.Profundidad;
                            else
                            {
                                // For top 40 and left 50, AnguloA = AnguloD = 50 and val_d2 = 40.
                                // The left piece later gets AnguloA = 0 and AnguloD = 10.
                                poligon2.AnguloA = valesq;
                                poligon2.AnguloD = valesq;
                                //REFLEXION VENTANITA (SALTILLO)
                                d2 = true;
                                val_d2 = poligon2.Profundidad;
                            }
                            #endregion
                        }
                        else
                            poligon2.AnguloA = 0;



                        //Profundidad con la que deberia trabajar la tapajunta junquillo
                        poligon2.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                        // The conditional returns brushtextura in both cases. Every inner trim
                        // shares the one brush, or gets null when the colour has no texture.
                        poligon2.Textura = brushtextura != null ? brushtextura : null;
                        // NomTextura holds the texture path text. It is empty both when no colour
                        // is chosen and when the chosen row has no texture.
                        poligon2.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;

                        //Añadimos la POSICIÓN DE SUPERIOR
                        poligon2.Colores = new CollectionTipoPositionColor();
                        // Colores holds one entry per position: Interior gets the resolved fill,
                        // which is the chosen RGB or white, and Border gets black.
                        poligon2.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligon2.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        // The frame, bead and glass pieces look up other pieces by name, so these
                        // names must stay unique within the model.
                        poligon2.Name = "T_Superior";
                        // Adding to pl puts the piece straight into the registered Tapajunta
                        // collection. The pieces therefore appear in the order top, bottom, right,
                        // left, for those that are ticked.
                        pl.Add(poligon2);
                    }
                    #endregion


                    #region Tapajuntas Inferior


                    // The bottom inner trim is built before the sides for the same reason as the
                    // top: it sets t1, t2, val_t1 and val_t2, which the side pieces read.
                    if (chkT_Inferior.IsChecked.Value)
                    {
                        Poligono poligon1;
                        poligon1 = new Poligono();
                        poligon1.TipoPoligono = TipoPoligono.Tapajunta;
                        poligon1.TipoPosicion = TipoPosition.Inferior;

                        double result;

                        // The bottom trim follows the same width and default rules as the top one.
                        // Its corner steps set t1 and t2 instead of d1 and d2.
                        poligon1.Profundidad = (txtAnchoInferior.Value != null && double.TryParse(txtAnchoInferior.Value.ToString(), out result) ? double.Parse(txtAnchoInferior.Value.ToString()) : 40);


                        // The right end of the bottom piece compares the bottom width with the
                        // right width, both defaulting to 40 when their boxes are empty or
                        // unparseable.
                        if (chkT_Dret.IsChecked.Value)
                        {
                            double valdret = 40;
                            if (txtAnchoDret.Value != null && double.TryParse(txtAnchoDret.Value.ToString(), out result))
                                valdret = double.Parse(txtAnchoDret.Value.ToString());
                            // Equal widths give a mitre. Different widths make the bottom piece
                            // take the side's width at B and C, and make the right piece add a
                            // step of its width minus val_t1.
                            if (valdret == poligon1.Profundidad)
                                poligon1.AnguloB = poligon1.Profundidad;
                            else
                            {
                                // For bottom 40 and right 60, AnguloB = AnguloC = 60 and val_t1 =
                                // 40. The right piece then gets AnguloB = 0 and AnguloC = 60 - 40
                                // = 20.
                                poligon1.AnguloB = valdret;
                                poligon1.AnguloC = valdret;
                                t1 = true;
                                val_t1 = poligon1.Profundidad;

                            }
                        }
                        else
                            poligon1.AnguloB = 0;

                        // For the left end of the bottom piece, bottom 40 and left 50 give a step
                        // with AnguloA = AnguloD = 50 and val_t2 = 40. Bottom 40 and left 40 give
                        // a mitre with AnguloA = 40.
                        if (chkT_Esquerre.IsChecked.Value)
                        {
                            double valesq = 40;
                            if (txtAnchoIzquierdo.Value != null && double.TryParse(txtAnchoIzquierdo.Value.ToString(), out result))
                                valesq = double.Parse(txtAnchoIzquierdo.Value.ToString());
                            if (valesq == poligon1.Profundidad)
                                poligon1.AnguloA = poligon1.Profundidad;
                            else
                            {
                                poligon1.AnguloA = valesq;
                                poligon1.AnguloD = valesq;
                                t2 = true;
                                val_t2 = poligon1.Profundidad;
                            }
                        }
                        else
                            poligon1.AnguloA = 0;
                        // The colour id is 0 when no main colour was chosen. The other main-colour
                        // pieces in this method use the same rule.
                        poligon1.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                        poligon1.Textura = brushtextura != null ? brushtextura : null;
                        poligon1.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligon1.Colores = new CollectionTipoPositionColor();
                        poligon1.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligon1.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));

                        // T_Inferior is the name lookups use for this piece. Renaming it means
                        // changing any code that searches for it by name.
                        poligon1.Name = "T_Inferior";
                        pl.Add(poligon1);
                    }

                    #endregion

                    #region Tapajuntas Derecha

                    // This must run after the top and bottom pieces, because it reads d1, t1 and
                    // their widths.
                    if (chkT_Dret.IsChecked.Value)
                    {
                        // The right piece reads the flags set by the top and bottom. If either of
                        // them was not ticked, its flags stay false and its value stays 0, so that
                        // end is square.
                        Poligono poligon3;
                        poligon3 = new Poligono();
                        poligon3.TipoPoligono = TipoPoligono.Tapajunta;
                        poligon3.TipoPosicion = TipoPosition.Derecha;

                        double result;

                        // The right width is read with the same default of 40 that the top and
                        // bottom pieces used when comparing, so the step sizes line up with their
                        // corners.
                        poligon3.Profundidad = (txtAnchoDret.Value != null && double.TryParse(txtAnchoDret.Value.ToString(), out result) ? double.Parse(txtAnchoDret.Value.ToString()) : 40);


                        // The right piece mitres at the bottom only when a bottom trim exists and
                        // that corner did not step. Otherwise B is square.
                        if (!t1 && chkT_Inferior.IsChecked.Value)
                            poligon3.AnguloB = poligon3.Profundidad;
                        else
                            poligon3.AnguloB = 0;

                        // Only a step at the bottom leaves val_t1 above zero. For example, right
                        // 60 and bottom 40 give AnguloC = 20. A negative result is possible when
                        // the side is narrower than the bottom.
                        if (val_t1 > 0) poligon3.AnguloC = poligon3.Profundidad - val_t1;

                        // This uses the same rule against the top piece: a mitre only when a top
                        // trim exists and did not step.
                        if (!d1 && chkT_Superior.IsChecked.Value)
                            poligon3.AnguloA = poligon3.Profundidad;
                        else
                            poligon3.AnguloA = 0;
                        // Right 60 against top 40 gives AnguloD = 20.
                        if (val_d1 > 0) poligon3.AnguloD = poligon3.Profundidad - val_d1;
                        // The right trim takes the same colour id, texture brush, texture name and
                        // fill as the top and bottom trims.
                        poligon3.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                        poligon3.Textura = brushtextura != null ? brushtextura : null;
                        poligon3.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligon3.Colores = new CollectionTipoPositionColor();
                        poligon3.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligon3.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));

                        // The right inner trim is T_Derecho. The exterior trims add the Ext
                        // suffix, so the inner and exterior names stay distinct.
                        poligon3.Name = "T_Derecho";
                        pl.Add(poligon3);
                    }


                    #endregion

                    #region Tapajuntas Izquierda

                    // The left piece is the last of the inner ring. By now d2, t2, val_d2 and
                    // val_t2 hold their final values for this call.
                    if (chkT_Esquerre.IsChecked.Value)
                    {
                        Poligono poligon4;
                        poligon4 = new Poligono();
                        poligon4.TipoPoligono = TipoPoligono.Tapajunta;
                        poligon4.TipoPosicion = TipoPosition.Izquierda;

                        double result;

                        // The left width defaults to 40 like the others. The left corners of the
                        // top and bottom pieces were compared against this same value.
                        poligon4.Profundidad = (txtAnchoIzquierdo.Value != null && double.TryParse(txtAnchoIzquierdo.Value.ToString(), out result) ? double.Parse(txtAnchoIzquierdo.Value.ToString()) : 40);


                        // This mirrors the right piece, reading t2 and d2 for the left corners.
                        if (!t2 && chkT_Inferior.IsChecked.Value)
                            poligon4.AnguloB = poligon4.Profundidad;
                        else
                            poligon4.AnguloB = 0;

                        // Left 50 against bottom 40 gives AnguloC = 10.
                        if (val_t2 > 0) poligon4.AnguloC = poligon4.Profundidad - val_t2;

                        if (!d2 && chkT_Superior.IsChecked.Value)
                            poligon4.AnguloA = poligon4.Profundidad;
                        else
                            poligon4.AnguloA = 0;

                        // Left 50 against top 40 gives AnguloD = 10.
                        if (val_d2 > 0) poligon4.AnguloD = poligon4.Profundidad - val_d2;
                        poligon4.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                        poligon4.Textura = brushtextura != null ? brushtextura : null;
                        poligon4.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligon4.Colores = new CollectionTipoPositionColor();
                        poligon4.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligon4.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));

                        // T_Izquierdo completes the four inner trim names: T_Superior, T_Inferior,
                        // T_Derecho and T_Izquierdo.
                        poligon4.Name = "T_Izquierdo";
                        pl.Add(poligon4);
                    }
                    #endregion



                }
                // The exterior trims have their own register and their own colour combo. The
                // corner rules are the same as for the inner trims, using the Ext check boxes and
                // width boxes.
                if ((chkT_InferiorExt.IsChecked.Value || chkT_DretExt.IsChecked.Value || chkT_SuperiorExt.IsChecked.Value || chkT_EsquerreExt.IsChecked.Value) && EsborrarDescripcio)
                {


                    //Generamos el otro lado de la tapajunta exterior

                    //TODOCOLOR = TAPAJUNTA,JUNQUILLO,MOSQ     CRISTAL/CLARO=AZULITO  ----> CONFIGURADO
                    DSColors.ColorsRow filaColorExt = null;
                    // The exterior colour combo is read only when this ring is built. It does not
                    // change the main colour or the inner pieces.
                    if (!Functions.IsEmptyOrNull(this.cmbColorTapajuntaExt.SelectedItem))
                    {
                        // The combo's selected item is read as a DataRowView over a Colors row. A
                        // different item type throws on the cast.
                        filaColorExt = (Sys.CoreGestor.DAL.Colors.DSColors.ColorsRow)((System.Data.DataRowView)this.cmbColorTapajuntaExt.SelectedItem).Row;

                    }
                    // The exterior fill falls back to white when no exterior colour or RGB is set.
                    // It does not fall back to the main colour.
                    Color fondogetExt = fond;
                    // Only the exterior row's RGB changes the exterior fill. The exterior row's
                    // texture column is not read in this ring.
                    if (filaColorExt != null && !filaColorExt.IsRGBNull())
                    {
                        System.Windows.Media.BrushConverter converter = new System.Windows.Media.BrushConverter();
                        // Text that BrushConverter cannot read throws here, as with the main
                        // colour.
                        fondogetExt = ((System.Windows.Media.SolidColorBrush)converter.ConvertFromString(filaColorExt.RGB)).Color;
                    }


                    // The exterior ring has its own register type, TapajuntaExt. When both rings
                    // exist, it is added after the inner Tapajunta register.
                    RegisterPoligons registroTapajunta = new RegisterPoligons(TipoPoligono.TapajuntaExt, new CollectionPoligonos());
                    CollectionPoligonos pl = registroTapajunta.Poligonos;
                    _model.RegisterPoligons.Add(registroTapajunta);


                    // The corner flags are declared again for the exterior ring, so the inner
                    // ring's steps do not carry over.
                    bool d1 = false, d2 = false, t1 = false, t2 = false;
                    double val_d1 = 0, val_d2 = 0, val_t1 = 0, val_t2 = 0;


                    #region Dependiendo del checker del poligono cogeremos su valor o no

                    //******TAPAJUNTA SUPERIOR EXTERIOR********

                    if (chkT_SuperiorExt.IsChecked.Value)
                    {
                        // The exterior top piece has the same structure as the inner top piece,
                        // but every input is an Ext check box or width box.
                        Poligono poligon2;
                        poligon2 = new Poligono();
                        poligon2.TipoPoligono = TipoPoligono.TapajuntaExt;
                        poligon2.TipoPosicion = TipoPosition.Superior;

                        double result;

                        // The default exterior width is 40, the same as for the inner trims.
                        poligon2.Profundidad = (txtAnchoSuperiorExt.Value != null && double.TryParse(txtAnchoSuperiorExt.Value.ToString(), out result) ? double.Parse(txtAnchoSuperiorExt.Value.ToString()) : 40);



                        // The exterior corner compares the exterior top against the exterior right
                        // width, not the inner right width.
                        if (chkT_DretExt.IsChecked.Value)
                        {

                            #region Derecha EXT

                            // The exterior right width defaults to 40, matching the exterior right
                            // piece's own default.
                            double valdret = 40;
                            if (txtAnchoDretExt.Value != null && double.TryParse(txtAnchoDretExt.Value.ToString(), out result))
                                valdret = double.Parse(txtAnchoDretExt.Value.ToString());
                            // For example, exterior top 40 and exterior right 60 give AnguloB =
                            // AnguloC = 60 and val_d1 = 40, so the exterior right piece gets
                            // AnguloD = 20.
                            if (valdret == poligon2.Profundidad)
                                poligon2.AnguloB = poligon2.Profundidad;
                            else
                            {
                                poligon2.AnguloB = valdret;
                                poligon2.AnguloC = valdret;
                                //REFLEXIÓN VENTANITA (SALTILLO)
                                d1 = true;
                                val_d1 = poligon2.Profundidad;
                            }
                            #endregion
                        }
                        else
                            poligon2.AnguloB = 0;

                        // The left end of the exterior top follows the inner rule. For exterior
                        // top 40 and exterior left 40, it mitres with AnguloA = 40.
                        if (chkT_EsquerreExt.IsChecked.Value)
                        {
                            #region Izquierda

                            double valesq = 40;
                            if (txtAnchoIzquierdoExt.Value != null && double.TryParse(txtAnchoIzquierdoExt.Value.ToString(), out result))
                                valesq = double.Parse(txtAnchoIzquierdoExt.Value.ToString());
                            if (valesq == poligon2.Profundidad)
                                poligon2.AnguloA = poligon2.Profundidad;
                            else
                            {
                                poligon2.AnguloA = valesq;
                                poligon2.AnguloD = valesq;
                                //REFLEXION VENTANITA (SALTILLO)
                                d2 = true;
                                val_d2 = poligon2.Profundidad;
                            }
                            #endregion
                        }
                        else
                            poligon2.AnguloA = 0;

                        //Colores de colorExt
                        poligon2.Id_Color = (filaColorExt != null ? filaColorExt.Id_Color : 0);
                        // The texture brush and texture name still come from the main colour,
                        // while Id_Color and the fill come from the exterior row. An exterior
                        // piece can therefore carry the main texture over a different fill.
                        poligon2.Textura = brushtextura != null ? brushtextura : null;
                        poligon2.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        //Profundidad con la que deberia trabajar la tapajunta junquillo

                        //Añadimos la POSICIÓN DE SUPERIOR
                        poligon2.Colores = new CollectionTipoPositionColor();
                        // fondogetExt is white unless the exterior row has an RGB value.
                        poligon2.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondogetExt));
                        poligon2.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        // The Ext suffix keeps these names apart from T_Superior and the other
                        // inner trim names.
                        poligon2.Name = "T_SuperiorExt";
                        pl.Add(poligon2);
                    }
                    #endregion


                    #region Tapajuntas Inferior


                    // The exterior bottom piece is built before the exterior sides so that t1, t2
                    // and their widths are set when the sides read them.
                    if (chkT_InferiorExt.IsChecked.Value)
                    {
                        Poligono poligon1;
                        poligon1 = new Poligono();
                        poligon1.TipoPoligono = TipoPoligono.TapajuntaExt;
                        poligon1.TipoPosicion = TipoPosition.Inferior;

                        double result;

                        // The exterior bottom width also defaults to 40 when its box is empty or
                        // unparseable.
                        poligon1.Profundidad = (txtAnchoInferiorExt.Value != null && double.TryParse(txtAnchoInferiorExt.Value.ToString(), out result) ? double.Parse(txtAnchoInferiorExt.Value.ToString()) : 40);


                        if (chkT_DretExt.IsChecked.Value)
                        {
                            double valdret = 40;
                            if (txtAnchoDretExt.Value != null && double.TryParse(txtAnchoDretExt.Value.ToString(), out result))
                                valdret = double.Parse(txtAnchoDretExt.Value.ToString());
                            if (valdret == poligon1.Profundidad)
                                poligon1.AnguloB = poligon1.Profundidad;
                            else
                            {
                                poligon1.AnguloB = valdret;
                                poligon1.AnguloC = valdret;
                                // t1 here is the exterior ring's own flag, declared again for this
                                // block, so an inner bottom step does not count.
                                t1 = true;
                                val_t1 = poligon1.Profundidad;

                            }
                        }
                        else
                            poligon1.AnguloB = 0;

                        if (chkT_EsquerreExt.IsChecked.Value)
                        {
                            double valesq = 40;
                            if (txtAnchoIzquierdoExt.Value != null && double.TryParse(txtAnchoIzquierdoExt.Value.ToString(), out result))
                                valesq = double.Parse(txtAnchoIzquierdoExt.Value.ToString());
                            if (valesq == poligon1.Profundidad)
                                poligon1.AnguloA = poligon1.Profundidad;
                            else
                            {
                                poligon1.AnguloA = valesq;
                                poligon1.AnguloD = valesq;
                                t2 = true;
                                val_t2 = poligon1.Profundidad;
                            }
                        }
                        else
                            poligon1.AnguloA = 0;

                        //Aplicar SOLO COLOBR QUE TE ESTA PASANDO CON LA FILA
                        poligon1.Id_Color = (filaColorExt != null ? filaColorExt.Id_Color : 0);
                        // The exterior bottom shares the main texture brush, as the exterior top
                        // does.
                        poligon1.Textura = brushtextura != null ? brushtextura : null;
                        poligon1.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;



                        poligon1.Colores = new CollectionTipoPositionColor();
                        poligon1.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondogetExt));
                        poligon1.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));

                        // T_InferiorExt is the exterior bottom's name; its position and type
                        // together are Inferior and TapajuntaExt.
                        poligon1.Name = "T_InferiorExt";
                        pl.Add(poligon1);
                    }

                    #endregion

                    #region Tapajuntas Exterior Derecha

                    // This must follow the exterior top and bottom pieces, because it reads their
                    // corner flags.
                    if (chkT_DretExt.IsChecked.Value)
                    {
                        // The exterior right piece reads the exterior t1, d1, val_t1 and val_d1
                        // set just above.
                        Poligono poligon3;
                        poligon3 = new Poligono();
                        poligon3.TipoPoligono = TipoPoligono.TapajuntaExt;
                        poligon3.TipoPosicion = TipoPosition.Derecha;

                        double result;

                        poligon3.Profundidad = (txtAnchoDretExt.Value != null && double.TryParse(txtAnchoDretExt.Value.ToString(), out result) ? double.Parse(txtAnchoDretExt.Value.ToString()) : 40);


                        // The exterior right mitres at its bottom end only when the exterior
                        // bottom is ticked and did not step at that corner.
                        if (!t1 && chkT_InferiorExt.IsChecked.Value)
                            poligon3.AnguloB = poligon3.Profundidad;
                        else
                            poligon3.AnguloB = 0;

                        // This is the same step rule as for the inner trims: the side width minus
                        // the bottom width when the bottom stepped.
                        if (val_t1 > 0) poligon3.AnguloC = poligon3.Profundidad - val_t1;

                        // An exterior top without a step mitres this end. For exterior top and
                        // right both 40, AnguloA = 40, and AnguloD keeps its initial value.
                        if (!d1 && chkT_SuperiorExt.IsChecked.Value)
                            poligon3.AnguloA = poligon3.Profundidad;
                        else
                            poligon3.AnguloA = 0;
                        // For exterior right 60 against exterior top 40, AnguloD = 20.
                        if (val_d1 > 0) poligon3.AnguloD = poligon3.Profundidad - val_d1;


                        poligon3.Id_Color = (filaColorExt != null ? filaColorExt.Id_Color : 0);
                        poligon3.Textura = brushtextura != null ? brushtextura : null;
                        poligon3.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligon3.Colores = new CollectionTipoPositionColor();
                        poligon3.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondogetExt));
                        poligon3.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));

                        poligon3.Name = "T_DerechoExt";
                        pl.Add(poligon3);
                    }


                    #endregion

                    #region Tapajuntas Exterior Izquierda

                    // The exterior left piece is the last of the exterior ring, so d2, t2 and
                    // their widths are final here.
                    if (chkT_EsquerreExt.IsChecked.Value)
                    {
                        Poligono poligon4;
                        poligon4 = new Poligono();
                        poligon4.TipoPoligono = TipoPoligono.TapajuntaExt;
                        poligon4.TipoPosicion = TipoPosition.Izquierda;

                        double result;

                        poligon4.Profundidad = (txtAnchoIzquierdoExt.Value != null && double.TryParse(txtAnchoIzquierdoExt.Value.ToString(), out result) ? double.Parse(txtAnchoIzquierdoExt.Value.ToString()) : 40);


                        // The left exterior piece mirrors the right one, using t2, d2 and their
                        // widths.
                        if (!t2 && chkT_InferiorExt.IsChecked.Value)
                            poligon4.AnguloB = poligon4.Profundidad;
                        else
                            poligon4.AnguloB = 0;

                        // For exterior left 50 against exterior bottom 40, AnguloC = 10.
                        if (val_t2 > 0) poligon4.AnguloC = poligon4.Profundidad - val_t2;

                        if (!d2 && chkT_SuperiorExt.IsChecked.Value)
                            poligon4.AnguloA = poligon4.Profundidad;
                        else
                            poligon4.AnguloA = 0;

                        if (val_d2 > 0) poligon4.AnguloD = poligon4.Profundidad - val_d2;


                        // Id_Color is 0 when the exterior combo is empty, even if a main colour is
                        // chosen.
                        poligon4.Id_Color = (filaColorExt != null ? filaColorExt.Id_Color : 0);
                        poligon4.Textura = brushtextura != null ? brushtextura : null;
                        poligon4.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligon4.Colores = new CollectionTipoPositionColor();
                        poligon4.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondogetExt));
                        poligon4.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));

                        poligon4.Name = "T_IzquierdoExt";
                        pl.Add(poligon4);
                    }
                    #endregion



                }

                //************PONER PERSIANA

                #region Cajón/Registro
                if (_tapajuntasItems.Count > 0 && chkPersianaCajon.IsChecked == false)
                {
                    // haycajon records whether any processed item's article has a box polygon. It
                    // is checked after each loaded article.
                    bool haycajon = false;
                    // Only trim items that already have a colour are read. Items with a null
                    // Id_Color are skipped without loading their article.
                    foreach (MaterialItem Mitem in _tapajuntasItems)
                        if (Mitem.Id_Color != null)
                            using (Article articulo = new Article())
                            {
                                // Articles that fail to load leave the widths and check boxes
                                // untouched.
                                articulo.fillArticleSenseDetall(Mitem.Id_Article);
                                // Loaded tells whether fillArticleSenseDetall found the article.
                                // The rest of the block, including ticking chkT_All, runs only
                                // then.
                                if (articulo.Loaded)
                                {
                                    // FilaArticle is the article's main row. Only its Imatge XML
                                    // is used here.
                                    DSFamiliesArticles.ArticlesRow filaArticulo = articulo.FilaArticle;
                                    // Articles without Imatge leave the widths alone, but they
                                    // still reach the haycajon and chkT_All steps below.
                                    if (!filaArticulo.IsImatgeNull())
                                    {
                                        XmlDocument doc = new XmlDocument();
                                        // The article's Imatge field must hold well-formed XML, or
                                        // LoadXml throws. In the first Poligonos element, each
                                        // Poligon carries TipoPoligono, TipoPosicion, Alto and
                                        // Ancho. Each Poligon needs at least one of each, or the
                                        // [0] index throws.
                                        doc.LoadXml(filaArticulo.Imatge);
                                        // GetElementsByTagName searches the whole document in
                                        // document order, so index 0 is the first Poligonos
                                        // element anywhere in the XML.
                                        XmlNodeList NodosPoligonos = doc.GetElementsByTagName("Poligonos");

                                        //PARA CAJON NORMAL
                                        if (NodosPoligonos.Count > 0)
                                        {
                                            // The first Poligonos element describes the trims, and
                                            // its widths are copied into the inner trim width
                                            // boxes.
                                            XmlElement poligono = (XmlElement)NodosPoligonos[0];
                                            // GetElementsByTagName on the element returns every
                                            // Poligon below it, at any depth, not only direct
                                            // children.
                                            XmlNodeList poligonos = poligono.GetElementsByTagName("Poligon");

                                            foreach (XmlElement pol in poligonos)
                                            {
                                                // Each Poligon's child lists are read by tag name,
                                                // and only the first node of each list is used.
                                                XmlNodeList TipoPoligono = pol.GetElementsByTagName("TipoPoligono");
                                                XmlNodeList TipoPosicion = pol.GetElementsByTagName("TipoPosicion");
                                                XmlNodeList Alto = pol.GetElementsByTagName("Alto");
                                                XmlNodeList Ancho = pol.GetElementsByTagName("Ancho");

                                                // Top and bottom trims take their height from Alto,
                                                // and the left and right trims take their width from
                                                // Ancho.
                                                if (TipoPoligono[0].InnerText == "Tapajunta")
                                                {

                                                    // The position text is compared case-sensitively, so
                                                    // only exactly Superior, Inferior, Izquierda or
                                                    // Derecha set a width. The raw InnerText is assigned
                                                    // to the box. The trims of this call are already
                                                    // built, so these widths reach the trims only when
                                                    // the model is built again.
                                                    if (TipoPosicion[0].InnerText == "Superior")
                                                        this.txtAnchoSuperior.Value = Alto[0].InnerText;
                                                    if (TipoPosicion[0].InnerText == "Inferior")
                                                        this.txtAnchoInferior.Value = Alto[0].InnerText;
                                                    if (TipoPosicion[0].InnerText == "Izquierda")
                                                        this.txtAnchoIzquierdo.Value = Ancho[0].InnerText;
                                                    if (TipoPosicion[0].InnerText == "Derecha")
                                                        this.txtAnchoDret.Value = Ancho[0].InnerText;
                                                }

                                            }

                                            //PARA CAJON DE PERSIANA
                                            if ((XmlElement)NodosPoligonos[1] != null)
                                            {
                                                // XmlNodeList returns null for an index past its
                                                // end. The check above relies on this when the XML
                                                // has only one Poligonos element.
                                                poligonos = ((XmlElement)NodosPoligonos[1]).GetElementsByTagName("Poligon");
                                                foreach (XmlElement pol in poligonos)
                                                {
                                                    // The second Poligonos element is read the same way
                                                    // as the first, but only its Persiana polygons are
                                                    // used.
                                                    XmlNodeList TipoPoligono = pol.GetElementsByTagName("TipoPoligono");
                                                    XmlNodeList TipoPosicion = pol.GetElementsByTagName("TipoPosicion");
                                                    XmlNodeList Alto = pol.GetElementsByTagName("Alto");
                                                    XmlNodeList Ancho = pol.GetElementsByTagName("Ancho");

                                                    // The first "Persiana" polygon in the second
                                                    // Poligonos element turns the box on and sets its
                                                    // depth from Alto.
                                                    if (TipoPoligono[0].InnerText == "Persiana")
                                                    {
                                                        // Once set, haycajon stays true for the remaining
                                                        // items in the loop.
                                                        haycajon = true;
                                                        // The box check box is enabled and ticked here, so
                                                        // the box section further down, which reads
                                                        // chkPersianaCajon, can build the box in this same
                                                        // call.
                                                        this.chkPersianaCajon.IsEnabled = true;
                                                        this.chkPersianaCajon.IsChecked = true;
                                                        // The box depth box takes Alto of the Persiana
                                                        // polygon. The box section below reads it with a
                                                        // default of 300.
                                                        this.txtPersianaAncho.Value = Alto[0].InnerText;

                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // haycajon is declared outside the loop. Once one article has
                                    // a box, later articles without one leave the box ticked.
                                    if (!haycajon)
                                        this.chkPersianaCajon.IsChecked = false;

                                    // Any loaded article ticks chkT_All, whether or not it held a
                                    // box.
                                    this.chkT_All.IsChecked = true;
                                }
                            }
                }
                #endregion



                //*******************PERSIANA CAJON****************************
                EsborrarDescripcio = true;
                // This is the price rule again, now for the box. When the company setting is on,
                // the box is drawn only if the box and register items sum to a positive amount.
                // For example, a box item at 0 with a trim at 20 hides the box.
                if (gestorEmpresa.FilaEmpresaConf.EsborrarDescripcio)
                {
                    // This filter is the reverse of the trim filter: only items whose upper-cased
                    // description mentions CAJÓN or REGISTRO are summed.
                    if (_tapajuntasItems.Where(m => m.Description.ToUpper().Contains("CAJÓN") || m.Description.ToUpper().Contains("REGISTRO")).Sum(m => m.ImportLinea) > 0)
                        EsborrarDescripcio = true;
                    else
                        EsborrarDescripcio = false;
                }

                // chkPersianaCajon may have just been ticked by the section above, from an
                // article's XML.
                if (chkPersianaCajon.IsChecked.Value && EsborrarDescripcio)
                {
                    // The box register is added before the frame is built. The frame searches the
                    // model for this piece to use as its reference.
                    RegisterPoligons registroPersiana = new RegisterPoligons(TipoPoligono.Persiana, new CollectionPoligonos());
                    // pl is the box register's own collection, so the box piece added to it is
                    // part of the model.
                    CollectionPoligonos pl = registroPersiana.Poligonos;
                    _model.RegisterPoligons.Add(registroPersiana);

                    // The box is a single polygon at the top position, which is the pair the frame
                    // lookup searches for.
                    Poligono poligon1;
                    poligon1 = new Poligono();
                    poligon1.TipoPoligono = TipoPoligono.Persiana;
                    poligon1.TipoPosicion = TipoPosition.Superior;
                    double result;
                    // A missing or unparseable box depth falls back to 300.
                    poligon1.Profundidad = (txtPersianaAncho.Value != null && double.TryParse(txtPersianaAncho.Value.ToString(), out result) ? double.Parse(txtPersianaAncho.Value.ToString()) : 300);

                    //AUMENTA EL Y DEL RECTANGULO
                    _model.Dimensiones.Y = _model.Dimensiones.Y + poligon1.Profundidad;

                    // The box is a plain rectangle, so neither end is cut.
                    poligon1.AnguloB = 0;
                  
                    // AnguloA and AnguloB are both 0, and AnguloC and AnguloD are not set, so
                    // those two keep the values a new Poligono starts with.
                    poligon1.AnguloA = 0;
                  
                    //Coloca el color en la persiana
                    poligon1.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                    // The box uses the main colour id, fill and texture, as the inner trims do.
                    poligon1.Textura = brushtextura != null ? brushtextura : null;
                    poligon1.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;


                    //Añadimos la POSICIÓN DE SUPERIOR
                    poligon1.Colores = new CollectionTipoPositionColor();
                    poligon1.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                    poligon1.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                    // The frame pieces refer to this name when the box exists.
                    poligon1.Name = "Cajon_Persiana";
                    pl.Add(poligon1);

                }


                //*********MARCO********
                if (chkMarco_Inferior.IsChecked.Value || chkMarco_Dret.IsChecked.Value || chkMarco_Superior.IsChecked.Value || chkMarco_Esquerre.IsChecked.Value)
                {
                    // When a shutter box is in the model, every frame piece names it as its
                    // reference. Without a box, the frame has no reference.
                    Poligono poligonPersiana = null;
                    // ContainsTipo finds the box only when it was registered above in this call,
                    // because _model is new on every call.
                    if (_model.ContainsTipo(TipoPoligono.Persiana))
                    {
                        // The box is looked up by type and top position, which matches the
                        // TipoPosition.Superior given to Cajon_Persiana.
                        poligonPersiana = _model.getByTipoAndPosicion(TipoPoligono.Persiana, TipoPosition.Superior);
                    }



                    // The frame register goes after any trim and box registers in the model's
                    // list.
                    RegisterPoligons registroMarco = new RegisterPoligons(TipoPoligono.Marco, new CollectionPoligonos());
                    CollectionPoligonos pl = registroMarco.Poligonos;
                    _model.RegisterPoligons.Add(registroMarco);


                    // The frame ring has its own corner flags, so steps in the trim rings do not
                    // change frame corners.
                    bool d1 = false, d2 = false, t1 = false, t2 = false;
                    double val_d1 = 0, val_d2 = 0, val_t1 = 0, val_t2 = 0;


                    #region Dependiendo del checker del poligono cogeremos su valor o no

                    //******TAPAJUNTA SUPERIOR********

                    if (chkMarco_Superior.IsChecked.Value)
                    {
                        // The top frame piece is built first so that the right and left frame
                        // pieces can read d1, d2 and their widths.
                        Poligono poligon2;
                        poligon2 = new Poligono();
                        poligon2.TipoPoligono = TipoPoligono.Marco;
                        poligon2.TipoPosicion = TipoPosition.Superior;

                        double result;

                        // A missing or unparseable frame width falls back to 30, not the 40 used
                        // for trims and sashes.
                        poligon2.Profundidad = (txtMarcoAnchoSuperior.Value != null && double.TryParse(txtMarcoAnchoSuperior.Value.ToString(), out result) ? double.Parse(txtMarcoAnchoSuperior.Value.ToString()) : 30);



                        // The right end of the top frame compares the frame top with the frame
                        // right width.
                        if (chkMarco_Dret.IsChecked.Value)
                        {

                            #region Derecha

                            // The right frame width defaults to 30, the same default the right
                            // frame piece uses for itself.
                            double valdret = 30;
                            if (txtMarcoAnchoDret.Value != null && double.TryParse(txtMarcoAnchoDret.Value.ToString(), out result))
                                valdret = double.Parse(txtMarcoAnchoDret.Value.ToString());
                            // This is the same corner rule as for the trims. For example, frame
                            // top 30 and right 50 give AnguloB = AnguloC = 50 and val_d1 = 30, so
                            // the right frame piece gets AnguloD = 20.
                            if (valdret == poligon2.Profundidad)
                                poligon2.AnguloB = poligon2.Profundidad;
                            else
                            {
                                poligon2.AnguloB = valdret;
                                poligon2.AnguloC = valdret;
                                //REFLEXIÓN VENTANITA (SALTILLO)
                                d1 = true;
                                val_d1 = poligon2.Profundidad;
                            }
                            #endregion
                        }
                        else
                            poligon2.AnguloB = 0;

                        // The left end of the top frame follows the same rule on the A and D
                        // corners.
                        if (chkMarco_Esquerre.IsChecked.Value)
                        {
                            #region Izquierda

                            double valesq = 30;
                            if (txtMarcoAnchoIzquierdo.Value != null && double.TryParse(txtMarcoAnchoIzquierdo.Value.ToString(), out result))
                                valesq = double.Parse(txtMarcoAnchoIzquierdo.Value.ToString());
                            if (valesq == poligon2.Profundidad)
                                poligon2.AnguloA = poligon2.Profundidad;
                            else
                            {
                                // For frame top 30 and left 45, AnguloA = AnguloD = 45 and val_d2
                                // = 30, so the left frame piece gets AnguloD = 15.
                                poligon2.AnguloA = valesq;
                                poligon2.AnguloD = valesq;
                                //REFLEXION VENTANITA (SALTILLO)
                                d2 = true;
                                val_d2 = poligon2.Profundidad;
                            }
                            #endregion
                        }
                        else
                            poligon2.AnguloA = 0;



                        //Profundidad con la que deberia trabajar la tapajunta junquillo
                        poligon2.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                        poligon2.Textura = brushtextura != null ? brushtextura : null;
                        // Unlike the trims, NomTextura is set only when a colour row exists.
                        // Without one, it keeps the value a new Poligono starts with instead of
                        // being set to empty.
                        if (filaColor != null)
                            poligon2.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        // The frame piece is tied to the box by type and name only when a box
                        // exists.
                        if (poligonPersiana != null)
                        {
                            poligon2.TipoPoligonoReferencia = TipoPoligono.Persiana;
                            // The name is read from the polygon that was found, so it follows the
                            // box name set above.
                            poligon2.NombrePoligonoReferencia = poligonPersiana.Name;
                        }

                        //Añadimos la POSICIÓN DE SUPERIOR
                        poligon2.Colores = new CollectionTipoPositionColor();
                        poligon2.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligon2.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligon2.Name = "Marco_Superior";
                        pl.Add(poligon2);
                    }
                    #endregion


                    #region Tapajuntas Inferior


                    // The bottom frame piece sets provisional mitres first and then applies the
                    // same corner rule as the top.
                    if (chkMarco_Inferior.IsChecked.Value)
                    {
                        Poligono poligon1;
                        poligon1 = new Poligono();
                        poligon1.TipoPoligono = TipoPoligono.Marco;
                        poligon1.TipoPosicion = TipoPosition.Inferior;

                        double result;

                        // The bottom frame width defaults to 30 when its box is empty or
                        // unparseable.
                        poligon1.Profundidad = (txtMarcoAnchoInferior.Value != null && double.TryParse(txtMarcoAnchoInferior.Value.ToString(), out result) ? double.Parse(txtMarcoAnchoInferior.Value.ToString()) : 30);


                        // These mitre values are set here and then replaced by the corner checks
                        // below, which set AnguloB and AnguloA again.
                        if (chkMarco_Dret.IsChecked.Value)
                            poligon1.AnguloB = poligon1.Profundidad;
                        else
                            poligon1.AnguloB = 0;

                        // For bottom 30 and left 45, this first sets AnguloA to 30. The
                        // left-corner block below then replaces it with 45 and sets AnguloD to 45.
                        if (chkMarco_Esquerre.IsChecked.Value)

                            poligon1.AnguloA = poligon1.Profundidad;
                        else
                            poligon1.AnguloA = 0;


                        if (chkMarco_Dret.IsChecked.Value)
                        {
                            double valdret = 30;
                            if (txtMarcoAnchoDret.Value != null && double.TryParse(txtMarcoAnchoDret.Value.ToString(), out result))
                                valdret = double.Parse(txtMarcoAnchoDret.Value.ToString());
                            // Equal widths mitre. Different widths step the bottom frame and set
                            // t1 for the right frame piece.
                            if (valdret == poligon1.Profundidad)
                                poligon1.AnguloB = poligon1.Profundidad;
                            else
                            {
                                // For frame bottom 30 and right 50, AnguloB = AnguloC = 50 and
                                // val_t1 = 30, so the right frame gets AnguloC = 20.
                                poligon1.AnguloB = valdret;
                                poligon1.AnguloC = valdret;
                                t1 = true;
                                val_t1 = poligon1.Profundidad;

                            }
                        }
                        else
                            poligon1.AnguloB = 0;

                        if (chkMarco_Esquerre.IsChecked.Value)
                        {
                            double valesq = 30;
                            if (txtMarcoAnchoIzquierdo.Value != null && double.TryParse(txtMarcoAnchoIzquierdo.Value.ToString(), out result))
                                valesq = double.Parse(txtMarcoAnchoIzquierdo.Value.ToString());
                            if (valesq == poligon1.Profundidad)
                                poligon1.AnguloA = poligon1.Profundidad;
                            else
                            {
                                // For frame bottom 30 and left 45, AnguloA = AnguloD = 45 and
                                // val_t2 = 30, so the left frame gets AnguloC = 15.
                                poligon1.AnguloA = valesq;
                                poligon1.AnguloD = valesq;
                                t2 = true;
                                val_t2 = poligon1.Profundidad;
                            }
                        }
                        else
                            poligon1.AnguloA = 0;
                        // The bottom frame uses the main colour id, 0 when none is chosen.
                        poligon1.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                        poligon1.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligon1.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        // The bottom frame names the box as its reference, like the other frame
                        // pieces.
                        if (poligonPersiana != null)
                        {
                            poligon1.TipoPoligonoReferencia = TipoPoligono.Persiana;
                            poligon1.NombrePoligonoReferencia = poligonPersiana.Name;
                        }

                        poligon1.Colores = new CollectionTipoPositionColor();
                        poligon1.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligon1.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));

                        poligon1.Name = "Marco_Inferior";
                        pl.Add(poligon1);
                    }

                    #endregion

                    #region Marco Derecha

                    // The right frame piece reads t1, d1 and their widths from the top and bottom
                    // frame pieces built just before.
                    if (chkMarco_Dret.IsChecked.Value)
                    {
                        Poligono poligon3;
                        poligon3 = new Poligono();
                        poligon3.TipoPoligono = TipoPoligono.Marco;
                        poligon3.TipoPosicion = TipoPosition.Derecha;

                        double result;

                        // The right frame width defaults to 30, matching the value the top and
                        // bottom compared against.
                        poligon3.Profundidad = (txtMarcoAnchoDret.Value != null && double.TryParse(txtMarcoAnchoDret.Value.ToString(), out result) ? double.Parse(txtMarcoAnchoDret.Value.ToString()) : 30);


                        // The right frame piece mitres at the bottom only when a bottom frame
                        // exists without a step.
                        if (!t1 && chkMarco_Inferior.IsChecked.Value)
                            poligon3.AnguloB = poligon3.Profundidad;
                        else
                            poligon3.AnguloB = 0;

                        // For example, right 50 against bottom 30 gives AnguloC = 20.
                        if (val_t1 > 0) poligon3.AnguloC = poligon3.Profundidad - val_t1;

                        // A top frame without a step at this corner mitres the right frame's top
                        // end. For frame top and right both 30, AnguloA = 30.
                        if (!d1 && chkMarco_Superior.IsChecked.Value)
                            poligon3.AnguloA = poligon3.Profundidad;
                        else
                            poligon3.AnguloA = 0;
                        // For frame right 50 against top 30, AnguloD = 20.
                        if (val_d1 > 0) poligon3.AnguloD = poligon3.Profundidad - val_d1;
                        poligon3.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                        poligon3.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligon3.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        if (poligonPersiana != null)
                        {
                            poligon3.TipoPoligonoReferencia = TipoPoligono.Persiana;
                            poligon3.NombrePoligonoReferencia = poligonPersiana.Name;
                        }

                        poligon3.Colores = new CollectionTipoPositionColor();
                        poligon3.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligon3.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));

                        // Marco_Derecho is the right frame's name. When there are no sashes, the
                        // beads refer to the first frame piece found by name.
                        poligon3.Name = "Marco_Derecho";
                        pl.Add(poligon3);
                    }


                    #endregion

                    #region Marco Izquierda

                    // The left frame piece is built last, so it sees the final d2, t2, val_d2 and
                    // val_t2 from both the top and the bottom.
                    if (chkMarco_Esquerre.IsChecked.Value)
                    {
                        Poligono poligon4;
                        poligon4 = new Poligono();
                        poligon4.TipoPoligono = TipoPoligono.Marco;
                        poligon4.TipoPosicion = TipoPosition.Izquierda;

                        double result;

                        poligon4.Profundidad = (txtMarcoAnchoIzquierdo.Value != null && double.TryParse(txtMarcoAnchoIzquierdo.Value.ToString(), out result) ? double.Parse(txtMarcoAnchoIzquierdo.Value.ToString()) : 30);


                        // The left frame piece mirrors the right one, using t2 and d2.
                        if (!t2 && chkMarco_Inferior.IsChecked.Value)
                            poligon4.AnguloB = poligon4.Profundidad;
                        else
                            poligon4.AnguloB = 0;

                        // For example, left 45 against bottom 30 gives AnguloC = 15.
                        if (val_t2 > 0) poligon4.AnguloC = poligon4.Profundidad - val_t2;

                        // The left frame mitres at its top end only when a top frame exists and
                        // did not step at the left corner.
                        if (!d2 && chkMarco_Superior.IsChecked.Value)
                            poligon4.AnguloA = poligon4.Profundidad;
                        else
                            poligon4.AnguloA = 0;

                        // For frame left 45 against top 30, AnguloD = 15.
                        if (val_d2 > 0) poligon4.AnguloD = poligon4.Profundidad - val_d2;
                        poligon4.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                        poligon4.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligon4.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        if (poligonPersiana != null)
                        {
                            poligon4.TipoPoligonoReferencia = TipoPoligono.Persiana;
                            poligon4.NombrePoligonoReferencia = poligonPersiana.Name;
                        }

                        poligon4.Colores = new CollectionTipoPositionColor();
                        poligon4.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligon4.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));

                        poligon4.Name = "Marco_Izquierdo";
                        pl.Add(poligon4);
                    }
                    #endregion

                }//FIN ANCHO DEL MARCO 


                //*********TAPAJUNTA/JUNQUILLO/VIDRIO*********
                CollectionPoligonos aux = new CollectionPoligonos(), aux1 = new CollectionPoligonos();


                // The bead and glass registers are always added for windows, even when no pieces
                // go into them. aux and aux1 are taken back from the registers, so later Adds fill
                // the registered collections.
                RegisterPoligons registroJunquillo = new RegisterPoligons(TipoPoligono.Junquillo, aux);
                // aux is read back from the register, so the beads added below go into the
                // collection the model holds.
                aux = registroJunquillo.Poligonos;
                _model.RegisterPoligons.Add(registroJunquillo);

                // The glass register is added straight after the bead register, so the two are
                // next to each other in the model's register list.
                RegisterPoligons registroCristal = new RegisterPoligons(TipoPoligono.Vidrio, aux1);
                aux1 = registroCristal.Poligonos;
                _model.RegisterPoligons.Add(registroCristal);

                // The bead width defaults to 10 when the box is empty or unparseable.
                double valor = 10;

                // TryParse writes into valor itself and leaves 0 there when parsing fails, which
                // is why the else branch puts 10 back.
                if (txtAnchoJunquillo.Value != null && double.TryParse(txtAnchoJunquillo.Value.ToString(), out valor))
                    valor = double.Parse(txtAnchoJunquillo.Value.ToString());
                else
                    valor = 10;
                // A zero width becomes 1 and is written back to the box, so a bead always has some
                // thickness.
                if (valor == 0)
                {
                    // The bead width is raised to 1 only when it is exactly 0. Negative values are
                    // kept as they are.
                    valor = 1;
                    // Writing 1 back to the box means the next build reads 1 rather than 0.
                    txtAnchoJunquillo.Value = 1;
                }

                #region Crear hojas y Junquillos

                //MODIFICADO EXAMEN 1 HOJA
                if (_model.NumeroHojas > 0)
                {
                    // Each sash adds four pieces, then four beads, then one or two glass pieces.
                    // The names carry the sash index i, for example Hoja_0_3 and Junquillo_1_2.
                    RegisterPoligons registroHoja = new RegisterPoligons(TipoPoligono.Hoja, new CollectionPoligonos());
                    // The sash register comes after the bead and glass registers in the model's
                    // list, although the beads refer to sash pieces by name.
                    CollectionPoligonos coleccionHojas = registroHoja.Poligonos;
                    _model.RegisterPoligons.Add(registroHoja);

                    // idColor is computed once and shared by every sash and bead in the loop.
                    int idColor = (filaColor != null ? filaColor.Id_Color : 0);

                    // Every sash gets the same widths and corners, because all of them read the
                    // same boxes; only the names change with i. For two sashes, the names run
                    // Hoja_0_0 to Hoja_0_3, then Hoja_1_0 to Hoja_1_3.
                    for (int i = 0; i < _model.NumeroHojas; i++)
                    {

                        //Lado 0 => Superior
                        //Lado 1 => Fondo/Inferior

                        bool ladoHeredado0 = false, ladoHeredado1 = false;
                        bool ladoHeredado2 = false, ladoHeredado3 = false;
                        // These values hold the top or bottom width at a stepped corner, so the
                        // sash's side pieces can size their step, the same way as the trims.
                        double anchoLadoVertical0 = 0, anchoLadoVertical1 = 0;
                        double anchoLadoVertical2 = 0, anchoLadoVertical3 = 0;

                        Poligono poligonHoja1;
                        poligonHoja1 = new Poligono();
                        poligonHoja1.TipoPoligono = TipoPoligono.Hoja;
                        poligonHoja1.TipoPosicion = TipoPosition.Superior;
                        double result;
                        // Sash widths default to 40 on each side. There are no check boxes, so all
                        // four sides are always built.
                        poligonHoja1.Profundidad = (txtHojaAnchoSuperior.Value != null && double.TryParse(txtHojaAnchoSuperior.Value.ToString(), out result) ? double.Parse(txtHojaAnchoSuperior.Value.ToString()) : 40);

                        // The right sash width is read with a default of 40 to compare against the
                        // sash top width.
                        double valdret = 40;
                        if (txtHojaAnchoDret.Value != null && double.TryParse(txtHojaAnchoDret.Value.ToString(), out result))
                            valdret = double.Parse(txtHojaAnchoDret.Value.ToString());
                        // For example, sash top 40 and right 60 give AnguloB = AnguloC = 60 and
                        // mark ladoHeredado0. The right side piece then gets AnguloA = 0 and
                        // AnguloD = 20.
                        if (valdret == poligonHoja1.Profundidad)
                            poligonHoja1.AnguloB = poligonHoja1.Profundidad;
                        else
                        {
                            // For sash top 40 and right 60, AnguloB = AnguloC = 60, ladoHeredado0
                            // is set and anchoLadoVertical0 = 40.
                            poligonHoja1.AnguloB = valdret;
                            poligonHoja1.AnguloC = valdret;
                            ladoHeredado0 = true;
                            anchoLadoVertical0 = poligonHoja1.Profundidad;
                        }

                        // The left end of the sash top uses the same comparison against the left
                        // sash width.
                        double valesq = 40;
                        if (txtHojaAnchoIzquierdo.Value != null && double.TryParse(txtHojaAnchoIzquierdo.Value.ToString(), out result))
                            valesq = double.Parse(txtHojaAnchoIzquierdo.Value.ToString());
                        if (valesq == poligonHoja1.Profundidad)
                            poligonHoja1.AnguloA = poligonHoja1.Profundidad;
                        else
                        {
                            // For sash top 40 and left 55, AnguloA = AnguloD = 55, ladoHeredado1
                            // is set and anchoLadoVertical1 = 40.
                            poligonHoja1.AnguloA = valesq;
                            poligonHoja1.AnguloD = valesq;
                            ladoHeredado1 = true;
                            anchoLadoVertical1 = poligonHoja1.Profundidad;
                        }

                        poligonHoja1.Id_Color = idColor;
                        poligonHoja1.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligonHoja1.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;

                        poligonHoja1.Colores = new CollectionTipoPositionColor();
                        poligonHoja1.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligonHoja1.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));


                        // Suffix _0 is the top piece, _1 the bottom, _2 the right and _3 the left.
                        poligonHoja1.Name = "Hoja_" + i.ToString() + "_0";
                        coleccionHojas.Add(poligonHoja1);

                        Poligono poligonHoja2;
                        poligonHoja2 = new Poligono();
                        poligonHoja2.TipoPoligono = TipoPoligono.Hoja;
                        poligonHoja2.TipoPosicion = TipoPosition.Inferior;
                        // The sash bottom width defaults to 40, like the top.
                        poligonHoja2.Profundidad = (txtHojaAnchoInferior.Value != null && double.TryParse(txtHojaAnchoInferior.Value.ToString(), out result) ? double.Parse(txtHojaAnchoInferior.Value.ToString()) : 40);

                        // valdret and valesq are reset to 40 before each read, so a failed parse
                        // here does not keep the value from the top piece.
                        valdret = 40;
                        if (txtHojaAnchoDret.Value != null && double.TryParse(txtHojaAnchoDret.Value.ToString(), out result))
                            valdret = double.Parse(txtHojaAnchoDret.Value.ToString());
                        if (valdret == poligonHoja2.Profundidad)
                            poligonHoja2.AnguloB = poligonHoja2.Profundidad;
                        else
                        {
                            // For sash bottom 40 and right 60, AnguloB = AnguloC = 60,
                            // ladoHeredado2 is set and anchoLadoVertical2 = 40.
                            poligonHoja2.AnguloB = valdret;
                            poligonHoja2.AnguloC = valdret;
                            ladoHeredado2 = true;
                            anchoLadoVertical2 = poligonHoja2.Profundidad;
                        }

                        valesq = 40;
                        if (txtHojaAnchoIzquierdo.Value != null && double.TryParse(txtHojaAnchoIzquierdo.Value.ToString(), out result))
                            valesq = double.Parse(txtHojaAnchoIzquierdo.Value.ToString());
                        if (valesq == poligonHoja2.Profundidad)
                            poligonHoja2.AnguloA = poligonHoja2.Profundidad;
                        else
                        {
                            // For sash bottom 40 and left 55, AnguloA = AnguloD = 55,
                            // ladoHeredado3 is set and anchoLadoVertical3 = 40.
                            poligonHoja2.AnguloA = valesq;
                            poligonHoja2.AnguloD = valesq;
                            ladoHeredado3 = true;
                            anchoLadoVertical3 = poligonHoja2.Profundidad;
                        }

                        poligonHoja2.Id_Color = idColor;
                        poligonHoja2.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligonHoja2.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;

                        poligonHoja2.Colores = new CollectionTipoPositionColor();
                        poligonHoja2.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligonHoja2.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));


                        poligonHoja2.Name = "Hoja_" + i.ToString() + "_1";

                        coleccionHojas.Add(poligonHoja2);



                        Poligono poligonHoja3;
                        poligonHoja3 = new Poligono();
                        poligonHoja3.TipoPoligono = TipoPoligono.Hoja;
                        poligonHoja3.TipoPosicion = TipoPosition.Derecha;


                        // The right sash piece uses the bottom results, ladoHeredado2 and
                        // anchoLadoVertical2, at B and C, and the top results, ladoHeredado0 and
                        // anchoLadoVertical0, at A and D.
                        poligonHoja3.Profundidad = (txtHojaAnchoDret.Value != null && double.TryParse(txtHojaAnchoDret.Value.ToString(), out result) ? double.Parse(txtHojaAnchoDret.Value.ToString()) : 40);
                        // The right sash piece mitres at the bottom unless the bottom piece
                        // stepped there.
                        if (!ladoHeredado2) poligonHoja3.AnguloB = poligonHoja3.Profundidad;
                        else poligonHoja3.AnguloB = 0;
                        // For example, right 60 against bottom 40 gives AnguloC = 20.
                        if (anchoLadoVertical2 > 0) poligonHoja3.AnguloC = poligonHoja3.Profundidad - anchoLadoVertical2;
                        // The sash sides test only the step flags, with no check-box test, because
                        // the top and bottom sash pieces are built for every sash.
                        if (!ladoHeredado0) poligonHoja3.AnguloA = poligonHoja3.Profundidad;
                        else poligonHoja3.AnguloA = 0;
                        // For sash right 60 against top 40, AnguloD = 20.
                        if (anchoLadoVertical0 > 0) poligonHoja3.AnguloD = poligonHoja3.Profundidad - anchoLadoVertical0;

                        poligonHoja3.Id_Color = idColor;
                        poligonHoja3.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligonHoja3.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;

                        poligonHoja3.Colores = new CollectionTipoPositionColor();
                        poligonHoja3.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligonHoja3.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));



                        poligonHoja3.Name = "Hoja_" + i.ToString() + "_2";
                        coleccionHojas.Add(poligonHoja3);

                        Poligono poligonHoja4;
                        poligonHoja4 = new Poligono();
                        poligonHoja4.TipoPoligono = TipoPoligono.Hoja;
                        poligonHoja4.TipoPosicion = TipoPosition.Izquierda;


                        // The left sash piece mirrors the right one, reading ladoHeredado3 and
                        // ladoHeredado1.
                        poligonHoja4.Profundidad = (txtHojaAnchoIzquierdo.Value != null && double.TryParse(txtHojaAnchoIzquierdo.Value.ToString(), out result) ? double.Parse(txtHojaAnchoIzquierdo.Value.ToString()) : 40);
                        // The left sash piece reads ladoHeredado3 and anchoLadoVertical3 from the
                        // bottom piece for its B and C ends.
                        if (!ladoHeredado3) poligonHoja4.AnguloB = poligonHoja4.Profundidad;
                        else poligonHoja4.AnguloB = 0;
                        // For sash left 55 against bottom 40, AnguloC = 15.
                        if (anchoLadoVertical3 > 0) poligonHoja4.AnguloC = poligonHoja4.Profundidad - anchoLadoVertical3;
                        if (!ladoHeredado1) poligonHoja4.AnguloA = poligonHoja4.Profundidad;
                        else poligonHoja4.AnguloA = 0;
                        // For example, left 55 against top 40 gives AnguloD = 15.
                        if (anchoLadoVertical1 > 0) poligonHoja4.AnguloD = poligonHoja4.Profundidad - anchoLadoVertical1;


                        poligonHoja4.Id_Color = idColor;
                        poligonHoja4.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligonHoja4.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;

                        poligonHoja4.Colores = new CollectionTipoPositionColor();
                        poligonHoja4.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligonHoja4.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));


                        // Hoja_i_3 is the name every bead of this sash refers to, through
                        // poligonHoja4.Name.
                        poligonHoja4.Name = "Hoja_" + i.ToString() + "_3";
                        coleccionHojas.Add(poligonHoja4);

                        ///////////// JUNQUILLOS

                        Poligono poligonJunquillo1;
                        // Four beads follow the four sash pieces of the same sash, so each sash's
                        // pieces sit together in their collections.
                        poligonJunquillo1 = new Poligono();
                        poligonJunquillo1.TipoPoligono = TipoPoligono.Junquillo;
                        poligonJunquillo1.TipoPosicion = TipoPosition.Superior;

                        // Beads are mitred on both ends at their own width and all take the bead
                        // width from above.
                        poligonJunquillo1.Profundidad = valor;
                        // Both ends mitre at the bead width. For the default width of 10, AnguloA
                        // = AnguloB = 10, and AnguloC and AnguloD are not set.
                        poligonJunquillo1.AnguloB = poligonJunquillo1.Profundidad;
                        poligonJunquillo1.AnguloA = poligonJunquillo1.Profundidad;
                        // Beads refer to type Hoja, matching the left sash piece named just below.
                        poligonJunquillo1.TipoPoligonoReferencia = TipoPoligono.Hoja;
                        // Every bead of sash i refers to that sash's left piece, Hoja_i_3.
                        poligonJunquillo1.NombrePoligonoReferencia = poligonHoja4.Name;



                        poligonJunquillo1.Id_Color = idColor;
                        poligonJunquillo1.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligonJunquillo1.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;

                        poligonJunquillo1.Colores = new CollectionTipoPositionColor();
                        poligonJunquillo1.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligonJunquillo1.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligonJunquillo1.Name = "Junquillo_" + i.ToString() + "_0";
                        // Beads go into aux, the collection held by the Junquillo register.
                        aux.Add(poligonJunquillo1);

                        Poligono poligonJunquillo2;
                        poligonJunquillo2 = new Poligono();
                        poligonJunquillo2.TipoPoligono = TipoPoligono.Junquillo;
                        // The bead order is top, right, bottom, left, unlike the sash order of
                        // top, bottom, right, left. The bead suffixes follow the bead order.
                        poligonJunquillo2.TipoPosicion = TipoPosition.Derecha;

                        poligonJunquillo2.Profundidad = valor;
                        poligonJunquillo2.AnguloB = poligonJunquillo2.Profundidad;
                        poligonJunquillo2.AnguloA = poligonJunquillo2.Profundidad;
                        poligonJunquillo2.TipoPoligonoReferencia = TipoPoligono.Hoja;
                        poligonJunquillo2.NombrePoligonoReferencia = poligonHoja4.Name;

                        poligonJunquillo2.Id_Color = idColor;
                        poligonJunquillo2.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligonJunquillo2.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;

                        poligonJunquillo2.Colores = new CollectionTipoPositionColor();
                        poligonJunquillo2.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligonJunquillo2.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligonJunquillo2.Name = "Junquillo_" + i.ToString() + "_1";
                        aux.Add(poligonJunquillo2);

                        Poligono poligonJunquillo3;
                        poligonJunquillo3 = new Poligono();
                        poligonJunquillo3.TipoPoligono = TipoPoligono.Junquillo;
                        poligonJunquillo3.TipoPosicion = TipoPosition.Inferior;

                        poligonJunquillo3.Profundidad = valor;
                        poligonJunquillo3.AnguloB = poligonJunquillo3.Profundidad;
                        poligonJunquillo3.AnguloA = poligonJunquillo3.Profundidad;
                        poligonJunquillo3.TipoPoligonoReferencia = TipoPoligono.Hoja;
                        poligonJunquillo3.NombrePoligonoReferencia = poligonHoja4.Name;

                        poligonJunquillo3.Id_Color = idColor;
                        poligonJunquillo3.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligonJunquillo3.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;

                        poligonJunquillo3.Colores = new CollectionTipoPositionColor();
                        poligonJunquillo3.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligonJunquillo3.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligonJunquillo3.Name = "Junquillo_" + i.ToString() + "_2";
                        aux.Add(poligonJunquillo3);

                        Poligono poligonJunquillo4;
                        poligonJunquillo4 = new Poligono();
                        poligonJunquillo4.TipoPoligono = TipoPoligono.Junquillo;
                        poligonJunquillo4.TipoPosicion = TipoPosition.Izquierda;

                        poligonJunquillo4.Profundidad = valor;
                        poligonJunquillo4.AnguloB = poligonJunquillo4.Profundidad;
                        poligonJunquillo4.AnguloA = poligonJunquillo4.Profundidad;
                        poligonJunquillo4.TipoPoligonoReferencia = TipoPoligono.Hoja;
                        poligonJunquillo4.NombrePoligonoReferencia = poligonHoja4.Name;

                        poligonJunquillo4.Id_Color = idColor;
                        poligonJunquillo4.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligonJunquillo4.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;

                        poligonJunquillo4.Colores = new CollectionTipoPositionColor();
                        poligonJunquillo4.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligonJunquillo4.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        // Junquillo_i_3 is the left bead, the one named by the glass of this sash.
                        poligonJunquillo4.Name = "Junquillo_" + i.ToString() + "_3";
                        aux.Add(poligonJunquillo4);


                        Poligono poligonCristal1;
                        poligonCristal1 = new Poligono();
                        poligonCristal1.TipoPoligono = TipoPoligono.Vidrio;
                        // The glass has the Interior position rather than a side, because it fills
                        // the opening.
                        poligonCristal1.TipoPosicion = TipoPosition.Interior;

                        // The glass type comes only from the first glazing item. A frame-type item
                        // (Bastidor) leaves the opening transparent and sky blue. A glass item
                        // takes the main colour and texture. With no items, the glass is
                        // transparent with only a border colour.
                        if (_cristalesItems.Count > 0)
                        {
                            // Transparency comes from the first glazing item's material type only;
                            // later items in the list do not change it.
                            if (_cristalesItems[0].TipusMaterial == Article.TipusMaterial.Bastidor)
                                poligonCristal1.Transparency = true;
                            else
                                poligonCristal1.Transparency = false;
                        }
                        else
                            poligonCristal1.Transparency = true;

                        // The glass refers to type Junquillo, the register just above it in the
                        // model's list.
                        poligonCristal1.TipoPoligonoReferencia = TipoPoligono.Junquillo;
                        // The glass refers to the last bead of the same sash by name, so the bead
                        // names and this string must change together.
                        poligonCristal1.NombrePoligonoReferencia = "Junquillo_" + i.ToString() + "_3";

                        poligonCristal1.Colores = new CollectionTipoPositionColor();
                        // A first item that is neither Bastidor nor Cristal adds no Interior
                        // colour, which leaves only the Border entry below.
                        if (_cristalesItems.Count > 0)
                        {
                            if (_cristalesItems[0].TipusMaterial == Article.TipusMaterial.Bastidor)
                                poligonCristal1.Colores.Add(new TipoPositionColor(TipoPosition.Interior, forat));
                            else
                            if (_cristalesItems[0].TipusMaterial == Article.TipusMaterial.Cristal)
                            {
                                poligonCristal1.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                                poligonCristal1.Textura = brushtextura != null ? brushtextura : null;
                                if (filaColor != null)
                                    poligonCristal1.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                            }
                        }


                        // Border is added last in every case, so the glass has at least one colour
                        // entry.
                        poligonCristal1.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));



                        // Cristal_i_0 is the glass name for sash i.
                        poligonCristal1.Name = "Cristal_" + i.ToString() + "_0";
                        // Imagen is assigned even when _imagenPoligono is null, so the piece may
                        // carry no image.
                        poligonCristal1.Imagen = _imagenPoligono;
                        // When a polygon image exists, a second, opaque glass piece with the same
                        // name carries the texture. The first piece keeps the image and loses its
                        // texture. The copy is added first, so it comes before the image piece in
                        // the collection.
                        if (_imagenPoligono != null)
                        {
                            //USAN NAME EL CRISTAL
                            Poligono poligonCristal2;
                            // The copy is built only when a polygon image exists. It repeats the
                            // glass's reference and border, with the main fill.
                            poligonCristal2 = new Poligono();
                            poligonCristal2.TipoPoligono = TipoPoligono.Vidrio;
                            poligonCristal2.TipoPosicion = TipoPosition.Interior;
                            poligonCristal2.Transparency = false;
                            poligonCristal2.TipoPoligonoReferencia = TipoPoligono.Junquillo;
                            poligonCristal2.NombrePoligonoReferencia = "Junquillo_" + i.ToString() + "_3";
                            poligonCristal2.Colores = new CollectionTipoPositionColor();
                            poligonCristal2.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                            poligonCristal2.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                            poligonCristal2.Name = "Cristal_" + i.ToString() + "_0";
                            // The copy takes the texture before it is cleared on the image piece
                            // just below.
                            poligonCristal2.Textura = poligonCristal1.Textura;
                            poligonCristal2.NomTextura = poligonCristal1.NomTextura;

                            // After this, the image piece has no texture brush and an empty
                            // texture name.
                            poligonCristal1.Textura = null;
                            poligonCristal1.NomTextura = String.Empty;



                            // The textured copy is added before the image piece, so both share a
                            // name and the copy comes first in aux1.
                            aux1.Add(poligonCristal2);
                        }



                        // The image piece is added in every case, after the copy when there is
                        // one.
                        aux1.Add(poligonCristal1);

                    }
                }
                #endregion

                #region Crear junquillo Marco Persiana

                // With no sashes, one set of beads and one glass piece sit straight in the frame.
                // The beads refer to the first frame piece when a frame exists, and have no
                // reference otherwise.
                if (_model.NumeroHojas == 0)
                {
                    // getpoligon stays null when no frame was registered, and the beads below then
                    // get no reference.
                    Poligono getpoligon = null;
                    if (_model.ContainsTipo(TipoPoligono.Marco))
                    {
                        // The frame pieces come from the register added above in this call.
                        CollectionPoligonos marcos = _model.getByTipo(TipoPoligono.Marco);
                        // The first frame piece is the first side that was ticked, in the order
                        // top, bottom, right, left.
                        getpoligon = marcos.Cast<Poligono>().Select(key => key).First();
                    }
                    else if (_model.ContainsTipo(TipoPoligono.Marco))
                    {
                        getpoligon = _model.getByTipoAndPosicion(TipoPoligono.Persiana, TipoPosition.Superior);
                    }

                    //Colocar junquillo en vertical con medida de junquillo cerca del marco
                    //desde ahi coge al Y

                    Poligono poligon5;
                    // With no sashes, the four beads are built in the order top, right, bottom,
                    // left.
                    poligon5 = new Poligono();
                    poligon5.TipoPoligono = TipoPoligono.Junquillo;
                    poligon5.TipoPosicion = TipoPosition.Superior;

                    // These beads use the same width and both-end mitres as the sash beads.
                    poligon5.Profundidad = valor;
                    // Both ends mitre at the bead width, the same as the sash beads.
                    poligon5.AnguloB = poligon5.Profundidad;
                    poligon5.AnguloA = poligon5.Profundidad;

                    poligon5.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                    poligon5.Textura = brushtextura != null ? brushtextura : null;
                    if (filaColor != null)
                        poligon5.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;

                    poligon5.Colores = new CollectionTipoPositionColor();
                    poligon5.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                    poligon5.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                    // The reference is set only when a frame piece was found.
                    if (getpoligon != null)
                    {
                        // The reference type is Marco and the name is that of the first frame
                        // piece found above.
                        poligon5.TipoPoligonoReferencia = TipoPoligono.Marco;
                        poligon5.NombrePoligonoReferencia = getpoligon.Name;
                    }


                    // These names use the "JunquilloS_" prefix, so they cannot collide with the
                    // per-sash "Junquillo_i_k" names.
                    poligon5.Name = "JunquilloS_0";
                    aux.Add(poligon5);

                    Poligono poligon6;
                    poligon6 = new Poligono();
                    poligon6.TipoPoligono = TipoPoligono.Junquillo;
                    poligon6.TipoPosicion = TipoPosition.Derecha;

                    poligon6.Profundidad = valor;
                    poligon6.AnguloB = poligon6.Profundidad;
                    poligon6.AnguloA = poligon6.Profundidad;

                    poligon6.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                    poligon6.Textura = brushtextura != null ? brushtextura : null;
                    if (filaColor != null)
                        poligon6.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;

                    poligon6.Colores = new CollectionTipoPositionColor();
                    poligon6.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                    poligon6.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                    if (getpoligon != null)
                    {
                        poligon6.TipoPoligonoReferencia = TipoPoligono.Marco;
                        poligon6.NombrePoligonoReferencia = getpoligon.Name;
                    }
                    poligon6.Name = "JunquilloS_1";
                    aux.Add(poligon6);


                    Poligono poligon7;
                    poligon7 = new Poligono();
                    poligon7.TipoPoligono = TipoPoligono.Junquillo;
                    poligon7.TipoPosicion = TipoPosition.Inferior;

                    poligon7.Profundidad = valor;
                    poligon7.AnguloB = poligon7.Profundidad;
                    poligon7.AnguloA = poligon7.Profundidad;

                    poligon7.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                    poligon7.Textura = brushtextura != null ? brushtextura : null;
                    if (filaColor != null)
                        poligon7.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;

                    poligon7.Colores = new CollectionTipoPositionColor();
                    poligon7.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                    poligon7.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                    if (getpoligon != null)
                    {
                        poligon7.TipoPoligonoReferencia = TipoPoligono.Marco;
                        poligon7.NombrePoligonoReferencia = getpoligon.Name;
                    }
                    poligon7.Name = "JunquilloS_2";
                    aux.Add(poligon7);

                    Poligono poligon8;
                    poligon8 = new Poligono();
                    poligon8.TipoPoligono = TipoPoligono.Junquillo;
                    poligon8.TipoPosicion = TipoPosition.Izquierda;

                    poligon8.Profundidad = valor;
                    poligon8.AnguloB = poligon8.Profundidad;
                    poligon8.AnguloA = poligon8.Profundidad;

                    poligon8.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                    poligon8.Textura = brushtextura != null ? brushtextura : null;
                    if (filaColor != null)
                        poligon8.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;

                    poligon8.Colores = new CollectionTipoPositionColor();
                    poligon8.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                    poligon8.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                    if (getpoligon != null)
                    {
                        poligon8.TipoPoligonoReferencia = TipoPoligono.Marco;
                        poligon8.NombrePoligonoReferencia = getpoligon.Name;
                    }
                    // JunquilloS_3 is the left bead that the sash-less glass refers to.
                    poligon8.Name = "JunquilloS_3";
                    aux.Add(poligon8);


                    // One glass piece is built for the sash-less opening.
                    Poligono poligon9;
                    poligon9 = new Poligono();
                    poligon9.TipoPoligono = TipoPoligono.Vidrio;
                    poligon9.TipoPosicion = TipoPosition.Interior;
                    // This applies the same glass type rule as the sash glass, based on the first
                    // glazing item.
                    if (_cristalesItems.Count > 0)
                        if (_cristalesItems[0].TipusMaterial == Article.TipusMaterial.Bastidor)
                            poligon9.Transparency = true;
                        else
                            poligon9.Transparency = false;
                    else
                        poligon9.Transparency = true;
                    // The sash-less glass refers to type Junquillo, like the per-sash glass.
                    poligon9.TipoPoligonoReferencia = TipoPoligono.Junquillo;
                    poligon9.NombrePoligonoReferencia = "JunquilloS_3";

                    poligon9.Colores = new CollectionTipoPositionColor();

                    // When the company setting is on, the glass piece is added only if the glazing
                    // items sum to a positive line amount. An empty list sums to 0 and also hides
                    // it. When the setting is off, the glass is always added.
                    bool hayprecio = true;
                    // This is a third use of the company setting, here over glazing items. For
                    // items at 0 and 0, the sum is 0 and the glass is left out.
                    if (gestorEmpresa.FilaEmpresaConf.EsborrarDescripcio)
                    {
                        if (_cristalesItems.Sum(x => x.ImportLinea) > 0)
                            hayprecio = true;
                        else
                            hayprecio = false;
                    }

                    // The Interior colour follows the first item's material type, the same as for
                    // the sash glass.
                    if (_cristalesItems.Count > 0)
                        if (_cristalesItems[0].TipusMaterial == Article.TipusMaterial.Bastidor)
                            poligon9.Colores.Add(new TipoPositionColor(TipoPosition.Interior, forat));
                        else
                            if (_cristalesItems[0].TipusMaterial == Article.TipusMaterial.Cristal)
                        {
                            poligon9.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                            poligon9.Textura = brushtextura != null ? brushtextura : null;
                            if (filaColor != null)
                                poligon9.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        }
                    // Border is always added to the sash-less glass.
                    poligon9.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));



                    // Cristals_0 is the name of the sash-less glass.
                    poligon9.Name = "Cristals_0";
                    // Imagen is set even when _imagenPoligono is null.
                    poligon9.Imagen = _imagenPoligono;
                    // This is the same two-piece split as for the sash glass. The textured copy is
                    // "Cristals__0" and is added even when the price rule then leaves out
                    // "Cristals_0".
                    if (_imagenPoligono != null)
                    {
                        // The textured copy has the same reference as the image piece:
                        // JunquilloS_3.
                        Poligono poligonCristal2;
                        poligonCristal2 = new Poligono();
                        poligonCristal2.TipoPoligono = TipoPoligono.Vidrio;
                        poligonCristal2.TipoPosicion = TipoPosition.Interior;
                        poligonCristal2.Transparency = false;
                        poligonCristal2.TipoPoligonoReferencia = TipoPoligono.Junquillo;
                        poligonCristal2.NombrePoligonoReferencia = "JunquilloS_3";
                        poligonCristal2.Colores = new CollectionTipoPositionColor();
                        poligonCristal2.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligonCristal2.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligonCristal2.Name = "Cristals__0";
                        poligonCristal2.Textura = poligon9.Textura;
                        poligonCristal2.NomTextura = poligon9.NomTextura;

                        poligon9.Textura = null;
                        poligon9.NomTextura = String.Empty;



                        aux1.Add(poligonCristal2);
                    }

                    // Only Cristals_0 depends on the price rule.
                    if (hayprecio)
                        aux1.Add(poligon9);
                }


                #endregion
            }
            else if (_model.TipoModelo.Equals(TipoModelo.Vidre))
            {
                //*******VIDRE***********
                RegisterPoligons registroVidre = new RegisterPoligons(TipoPoligono.Vidrio, new CollectionPoligonos());
                // The plain glass model has one Vidrio register with one transparent polygon. This
                // branch runs whether or not a model picture exists.
                CollectionPoligonos coleccionVidre = registroVidre.Poligonos;
                _model.RegisterPoligons.Add(registroVidre);

                Poligono poligonVidre;
                poligonVidre = new Poligono();
                poligonVidre.TipoPoligono = TipoPoligono.Vidrio;
                poligonVidre.TipoPosicion = TipoPosition.Interior;
                poligonVidre.Transparency = true;
                poligonVidre.Colores = new CollectionTipoPositionColor();
                // The fill is always sky blue here, whatever colour is chosen.
                poligonVidre.Colores.Add(new TipoPositionColor(TipoPosition.Interior, forat));
                poligonVidre.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                // Cristal_0 has no sash index, unlike the window glass names.
                poligonVidre.Name = "Cristal_0";
                // For glass that is not a catalogue article, the model image is preferred and the
                // polygon image is the fallback. For an article, the model image is always used,
                // even when it is null.
                if (!_IsArticle)
                {
                    // The model picture is used first, and the polygon image only when there is no
                    // model picture.
                    if (_imagenModelo != null)
                        poligonVidre.Imagen = _imagenModelo;
                    else
                        poligonVidre.Imagen = _imagenPoligono;
                }
                else
                    poligonVidre.Imagen = _imagenModelo;
                coleccionVidre.Add(poligonVidre);
            }
            else if (_model.TipoModelo.Equals(TipoModelo.Persiana) && _imagenModelo == null)
            {
                //*******PERSIANA***********
                RegisterPoligons registroRejilla = new RegisterPoligons(TipoPoligono.RejillaPersiana, new CollectionPoligonos());
                // A roller shutter without a picture is one RejillaPersiana polygon in its own
                // register.
                CollectionPoligonos coleccionRejilla = registroRejilla.Poligonos;
                _model.RegisterPoligons.Add(registroRejilla);
                // HasVidre is forced on for shutters, whatever glazing items are chosen.
                _model.HasVidre = true;

                Poligono poligonRejilla;
                poligonRejilla = new Poligono();
                poligonRejilla.TipoPoligono = TipoPoligono.RejillaPersiana;
                poligonRejilla.TipoPosicion = TipoPosition.Interior;
                // The shutter polygon is opaque.
                poligonRejilla.Transparency = false;
                // A missing colour row leaves NomTextura unset. The fill is still the resolved
                // main colour or white.
                if (filaColor != null)
                    poligonRejilla.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                poligonRejilla.Colores = new CollectionTipoPositionColor();
                // The fill is the main colour, or white when there is none. No Textura brush or
                // Id_Color is set on this piece.
                poligonRejilla.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                poligonRejilla.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                poligonRejilla.Name = "Persiana_0";
                coleccionRejilla.Add(poligonRejilla);
            }
            else if (_model.TipoModelo.Equals(TipoModelo.Mosquitera) && _imagenModelo == null)
            {
                //*******MOSQUITERA***********
                RegisterPoligons registroImagen = new RegisterPoligons(TipoPoligono.Imagen, new CollectionPoligonos());
                // A mosquito net without a picture is one Imagen-type polygon with no image
                // assigned.
                CollectionPoligonos coleccionImagen = registroImagen.Poligonos;
                _model.RegisterPoligons.Add(registroImagen);

                Poligono poligonImagen;
                poligonImagen = new Poligono();
                poligonImagen.TipoPoligono = TipoPoligono.Imagen;
                poligonImagen.TipoPosicion = TipoPosition.Interior;
                // The net polygon is opaque.
                poligonImagen.Transparency = false;
                poligonImagen.Colores = new CollectionTipoPositionColor();
                // The mosquito net is filled white, not with the chosen colour.
                poligonImagen.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fond));
                poligonImagen.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                // img_0 is also the name the picture branch gives its polygon.
                poligonImagen.Name = "img_0";
                coleccionImagen.Add(poligonImagen);
            }
            else if (_model.TipoModelo.Equals(TipoModelo.Mallorquina) && _imagenModelo == null)
            {
                //*******MALLORQUINA***********

                #region Tapajuntas

                if (chkT_Inferior.IsChecked.Value || chkT_Dret.IsChecked.Value || chkT_Superior.IsChecked.Value || chkT_Esquerre.IsChecked.Value)
                {
                    // The louvred inner trims are built whenever a side is ticked. Unlike the
                    // window branch, no company price rule is checked.
                    RegisterPoligons registroTapajunta = new RegisterPoligons(TipoPoligono.Tapajunta, new CollectionPoligonos());
                    CollectionPoligonos pl = registroTapajunta.Poligonos;
                    _model.RegisterPoligons.Add(registroTapajunta);

                    // The louvred trim corner flags start fresh, as in the window branch.
                    bool d1 = false, d2 = false, t1 = false, t2 = false;
                    double val_d1 = 0, val_d2 = 0, val_t1 = 0, val_t2 = 0;

                    // The order of top, bottom, right, left and the corner rules are the same as
                    // for window trims, so the sides can read the top and bottom flags.
                    if (chkT_Superior.IsChecked.Value)
                    {
                        Poligono poligon2;
                        poligon2 = new Poligono();
                        poligon2.TipoPoligono = TipoPoligono.Tapajunta;
                        poligon2.TipoPosicion = TipoPosition.Superior;

                        double result;

                        poligon2.Profundidad = (txtAnchoSuperior.Value != null && double.TryParse(txtAnchoSuperior.Value.ToString(), out result) ? double.Parse(txtAnchoSuperior.Value.ToString()) : 40);

                        if (chkT_Dret.IsChecked.Value)
                        {
                            double valdret = 40;
                            if (txtAnchoDret.Value != null && double.TryParse(txtAnchoDret.Value.ToString(), out result))
                                valdret = double.Parse(txtAnchoDret.Value.ToString());
                            // Equal widths mitre. For top 40 and right 60, the top gets AnguloB =
                            // AnguloC = 60 and val_d1 = 40.
                            if (valdret == poligon2.Profundidad)
                                poligon2.AnguloB = poligon2.Profundidad;
                            else
                            {
                                poligon2.AnguloB = valdret;
                                poligon2.AnguloC = valdret;
                                d1 = true;
                                val_d1 = poligon2.Profundidad;
                            }
                        }
                        else
                            poligon2.AnguloB = 0;

                        if (chkT_Esquerre.IsChecked.Value)
                        {
                            double valesq = 40;
                            if (txtAnchoIzquierdo.Value != null && double.TryParse(txtAnchoIzquierdo.Value.ToString(), out result))
                                valesq = double.Parse(txtAnchoIzquierdo.Value.ToString());
                            // For top 40 and left 50, AnguloA = AnguloD = 50 and val_d2 = 40.
                            if (valesq == poligon2.Profundidad)
                                poligon2.AnguloA = poligon2.Profundidad;
                            else
                            {
                                poligon2.AnguloA = valesq;
                                poligon2.AnguloD = valesq;
                                d2 = true;
                                val_d2 = poligon2.Profundidad;
                            }
                        }
                        else
                            poligon2.AnguloA = 0;

                        // The louvred trims use the main colour id, texture and fill.
                        poligon2.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                        poligon2.Textura = brushtextura != null ? brushtextura : null;
                        poligon2.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligon2.Colores = new CollectionTipoPositionColor();
                        poligon2.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligon2.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligon2.Name = "T_Superior";
                        pl.Add(poligon2);
                    }

                    // The bottom louvred trim sets t1, t2 and their widths for the sides.
                    if (chkT_Inferior.IsChecked.Value)
                    {
                        Poligono poligon1;
                        poligon1 = new Poligono();
                        poligon1.TipoPoligono = TipoPoligono.Tapajunta;
                        poligon1.TipoPosicion = TipoPosition.Inferior;

                        double result;

                        poligon1.Profundidad = (txtAnchoInferior.Value != null && double.TryParse(txtAnchoInferior.Value.ToString(), out result) ? double.Parse(txtAnchoInferior.Value.ToString()) : 40);

                        if (chkT_Dret.IsChecked.Value)
                        {
                            double valdret = 40;
                            if (txtAnchoDret.Value != null && double.TryParse(txtAnchoDret.Value.ToString(), out result))
                                valdret = double.Parse(txtAnchoDret.Value.ToString());
                            if (valdret == poligon1.Profundidad)
                                poligon1.AnguloB = poligon1.Profundidad;
                            else
                            {
                                poligon1.AnguloB = valdret;
                                poligon1.AnguloC = valdret;
                                t1 = true;
                                val_t1 = poligon1.Profundidad;
                            }
                        }
                        else
                            poligon1.AnguloB = 0;

                        if (chkT_Esquerre.IsChecked.Value)
                        {
                            double valesq = 40;
                            if (txtAnchoIzquierdo.Value != null && double.TryParse(txtAnchoIzquierdo.Value.ToString(), out result))
                                valesq = double.Parse(txtAnchoIzquierdo.Value.ToString());
                            if (valesq == poligon1.Profundidad)
                                poligon1.AnguloA = poligon1.Profundidad;
                            else
                            {
                                poligon1.AnguloA = valesq;
                                poligon1.AnguloD = valesq;
                                t2 = true;
                                val_t2 = poligon1.Profundidad;
                            }
                        }
                        else
                            poligon1.AnguloA = 0;
                        poligon1.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                        poligon1.Textura = brushtextura != null ? brushtextura : null;
                        poligon1.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligon1.Colores = new CollectionTipoPositionColor();
                        poligon1.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligon1.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligon1.Name = "T_Inferior";
                        pl.Add(poligon1);
                    }

                    // The right louvred trim reads its flags the same way as the window trim.
                    if (chkT_Dret.IsChecked.Value)
                    {
                        Poligono poligon3;
                        poligon3 = new Poligono();
                        poligon3.TipoPoligono = TipoPoligono.Tapajunta;
                        poligon3.TipoPosicion = TipoPosition.Derecha;

                        double result;

                        poligon3.Profundidad = (txtAnchoDret.Value != null && double.TryParse(txtAnchoDret.Value.ToString(), out result) ? double.Parse(txtAnchoDret.Value.ToString()) : 40);

                        if (!t1 && chkT_Inferior.IsChecked.Value)
                            poligon3.AnguloB = poligon3.Profundidad;
                        else
                            poligon3.AnguloB = 0;

                        // For right 60 against bottom 40, AnguloC = 20.
                        if (val_t1 > 0) poligon3.AnguloC = poligon3.Profundidad - val_t1;

                        if (!d1 && chkT_Superior.IsChecked.Value)
                            poligon3.AnguloA = poligon3.Profundidad;
                        else
                            poligon3.AnguloA = 0;
                        if (val_d1 > 0) poligon3.AnguloD = poligon3.Profundidad - val_d1;
                        poligon3.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                        poligon3.Textura = brushtextura != null ? brushtextura : null;
                        poligon3.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligon3.Colores = new CollectionTipoPositionColor();
                        poligon3.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligon3.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligon3.Name = "T_Derecho";
                        pl.Add(poligon3);
                    }

                    // The left louvred trim is last and reads d2, t2 and their widths.
                    if (chkT_Esquerre.IsChecked.Value)
                    {
                        Poligono poligon4;
                        poligon4 = new Poligono();
                        poligon4.TipoPoligono = TipoPoligono.Tapajunta;
                        poligon4.TipoPosicion = TipoPosition.Izquierda;

                        double result;

                        poligon4.Profundidad = (txtAnchoIzquierdo.Value != null && double.TryParse(txtAnchoIzquierdo.Value.ToString(), out result) ? double.Parse(txtAnchoIzquierdo.Value.ToString()) : 40);

                        if (!t2 && chkT_Inferior.IsChecked.Value)
                            poligon4.AnguloB = poligon4.Profundidad;
                        else
                            poligon4.AnguloB = 0;

                        // For left 50 against bottom 40, AnguloC = 10.
                        if (val_t2 > 0) poligon4.AnguloC = poligon4.Profundidad - val_t2;

                        if (!d2 && chkT_Superior.IsChecked.Value)
                            poligon4.AnguloA = poligon4.Profundidad;
                        else
                            poligon4.AnguloA = 0;

                        if (val_d2 > 0) poligon4.AnguloD = poligon4.Profundidad - val_d2;
                        poligon4.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                        poligon4.Textura = brushtextura != null ? brushtextura : null;
                        poligon4.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligon4.Colores = new CollectionTipoPositionColor();
                        poligon4.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligon4.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligon4.Name = "T_Izquierdo";
                        pl.Add(poligon4);
                    }
                }
                #endregion

                #region Tapajuntas Exterior

                // The exterior trims here are also not tied to prices. Their fill and Id_Color
                // come from the exterior combo, and their texture comes from the main colour.
                if (chkT_InferiorExt.IsChecked.Value || chkT_DretExt.IsChecked.Value || chkT_SuperiorExt.IsChecked.Value || chkT_EsquerreExt.IsChecked.Value)
                {
                    DSColors.ColorsRow filaColorExt = null;
                    // The exterior combo is read only when an exterior side is ticked.
                    if (!Functions.IsEmptyOrNull(this.cmbColorTapajuntaExt.SelectedItem))
                    {
                        filaColorExt = (Sys.CoreGestor.DAL.Colors.DSColors.ColorsRow)((System.Data.DataRowView)this.cmbColorTapajuntaExt.SelectedItem).Row;
                    }
                    Color fondogetExt = fond;
                    // The exterior fill is white unless the exterior row has an RGB value.
                    if (filaColorExt != null && !filaColorExt.IsRGBNull())
                    {
                        System.Windows.Media.BrushConverter converter = new System.Windows.Media.BrushConverter();
                        fondogetExt = ((System.Windows.Media.SolidColorBrush)converter.ConvertFromString(filaColorExt.RGB)).Color;
                    }

                    // The exterior register is added after the inner one when both exist.
                    RegisterPoligons registroTapajunta = new RegisterPoligons(TipoPoligono.TapajuntaExt, new CollectionPoligonos());
                    CollectionPoligonos pl = registroTapajunta.Poligonos;
                    _model.RegisterPoligons.Add(registroTapajunta);

                    bool d1 = false, d2 = false, t1 = false, t2 = false;
                    double val_d1 = 0, val_d2 = 0, val_t1 = 0, val_t2 = 0;

                    // The exterior top uses the Ext boxes, with a default of 40.
                    if (chkT_SuperiorExt.IsChecked.Value)
                    {
                        Poligono poligon2;
                        poligon2 = new Poligono();
                        poligon2.TipoPoligono = TipoPoligono.TapajuntaExt;
                        poligon2.TipoPosicion = TipoPosition.Superior;

                        double result;

                        poligon2.Profundidad = (txtAnchoSuperiorExt.Value != null && double.TryParse(txtAnchoSuperiorExt.Value.ToString(), out result) ? double.Parse(txtAnchoSuperiorExt.Value.ToString()) : 40);

                        if (chkT_DretExt.IsChecked.Value)
                        {
                            double valdret = 40;
                            if (txtAnchoDretExt.Value != null && double.TryParse(txtAnchoDretExt.Value.ToString(), out result))
                                valdret = double.Parse(txtAnchoDretExt.Value.ToString());
                            if (valdret == poligon2.Profundidad)
                                poligon2.AnguloB = poligon2.Profundidad;
                            else
                            {
                                poligon2.AnguloB = valdret;
                                poligon2.AnguloC = valdret;
                                d1 = true;
                                val_d1 = poligon2.Profundidad;
                            }
                        }
                        else
                            poligon2.AnguloB = 0;

                        if (chkT_EsquerreExt.IsChecked.Value)
                        {
                            double valesq = 40;
                            if (txtAnchoIzquierdoExt.Value != null && double.TryParse(txtAnchoIzquierdoExt.Value.ToString(), out result))
                                valesq = double.Parse(txtAnchoIzquierdoExt.Value.ToString());
                            if (valesq == poligon2.Profundidad)
                                poligon2.AnguloA = poligon2.Profundidad;
                            else
                            {
                                poligon2.AnguloA = valesq;
                                poligon2.AnguloD = valesq;
                                d2 = true;
                                val_d2 = poligon2.Profundidad;
                            }
                        }
                        else
                            poligon2.AnguloA = 0;

                        // Id_Color and the fill come from the exterior row, and the texture comes
                        // from the main colour.
                        poligon2.Id_Color = (filaColorExt != null ? filaColorExt.Id_Color : 0);
                        poligon2.Textura = brushtextura != null ? brushtextura : null;
                        poligon2.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligon2.Colores = new CollectionTipoPositionColor();
                        poligon2.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondogetExt));
                        poligon2.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligon2.Name = "T_SuperiorExt";
                        pl.Add(poligon2);
                    }

                    // The exterior bottom sets t1, t2 and their widths for the exterior sides.
                    if (chkT_InferiorExt.IsChecked.Value)
                    {
                        Poligono poligon1;
                        poligon1 = new Poligono();
                        poligon1.TipoPoligono = TipoPoligono.TapajuntaExt;
                        poligon1.TipoPosicion = TipoPosition.Inferior;

                        double result;

                        poligon1.Profundidad = (txtAnchoInferiorExt.Value != null && double.TryParse(txtAnchoInferiorExt.Value.ToString(), out result) ? double.Parse(txtAnchoInferiorExt.Value.ToString()) : 40);

                        if (chkT_DretExt.IsChecked.Value)
                        {
                            double valdret = 40;
                            if (txtAnchoDretExt.Value != null && double.TryParse(txtAnchoDretExt.Value.ToString(), out result))
                                valdret = double.Parse(txtAnchoDretExt.Value.ToString());
                            if (valdret == poligon1.Profundidad)
                                poligon1.AnguloB = poligon1.Profundidad;
                            else
                            {
                                poligon1.AnguloB = valdret;
                                poligon1.AnguloC = valdret;
                                t1 = true;
                                val_t1 = poligon1.Profundidad;
                            }
                        }
                        else
                            poligon1.AnguloB = 0;

                        if (chkT_EsquerreExt.IsChecked.Value)
                        {
                            double valesq = 40;
                            if (txtAnchoIzquierdoExt.Value != null && double.TryParse(txtAnchoIzquierdoExt.Value.ToString(), out result))
                                valesq = double.Parse(txtAnchoIzquierdoExt.Value.ToString());
                            if (valesq == poligon1.Profundidad)
                                poligon1.AnguloA = poligon1.Profundidad;
                            else
                            {
                                poligon1.AnguloA = valesq;
                                poligon1.AnguloD = valesq;
                                t2 = true;
                                val_t2 = poligon1.Profundidad;
                            }
                        }
                        else
                            poligon1.AnguloA = 0;

                        poligon1.Id_Color = (filaColorExt != null ? filaColorExt.Id_Color : 0);
                        poligon1.Textura = brushtextura != null ? brushtextura : null;
                        poligon1.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligon1.Colores = new CollectionTipoPositionColor();
                        poligon1.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondogetExt));
                        poligon1.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligon1.Name = "T_InferiorExt";
                        pl.Add(poligon1);
                    }

                    // The exterior right reads the exterior t1 and d1.
                    if (chkT_DretExt.IsChecked.Value)
                    {
                        Poligono poligon3;
                        poligon3 = new Poligono();
                        poligon3.TipoPoligono = TipoPoligono.TapajuntaExt;
                        poligon3.TipoPosicion = TipoPosition.Derecha;

                        double result;

                        poligon3.Profundidad = (txtAnchoDretExt.Value != null && double.TryParse(txtAnchoDretExt.Value.ToString(), out result) ? double.Parse(txtAnchoDretExt.Value.ToString()) : 40);

                        // It mitres at the bottom only when the exterior bottom exists without a
                        // step.
                        if (!t1 && chkT_InferiorExt.IsChecked.Value)
                            poligon3.AnguloB = poligon3.Profundidad;
                        else
                            poligon3.AnguloB = 0;

                        if (val_t1 > 0) poligon3.AnguloC = poligon3.Profundidad - val_t1;

                        if (!d1 && chkT_SuperiorExt.IsChecked.Value)
                            poligon3.AnguloA = poligon3.Profundidad;
                        else
                            poligon3.AnguloA = 0;
                        if (val_d1 > 0) poligon3.AnguloD = poligon3.Profundidad - val_d1;

                        poligon3.Id_Color = (filaColorExt != null ? filaColorExt.Id_Color : 0);
                        poligon3.Textura = brushtextura != null ? brushtextura : null;
                        poligon3.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligon3.Colores = new CollectionTipoPositionColor();
                        poligon3.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondogetExt));
                        poligon3.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligon3.Name = "T_DerechoExt";
                        pl.Add(poligon3);
                    }

                    // The exterior left is last in the exterior ring.
                    if (chkT_EsquerreExt.IsChecked.Value)
                    {
                        Poligono poligon4;
                        poligon4 = new Poligono();
                        poligon4.TipoPoligono = TipoPoligono.TapajuntaExt;
                        poligon4.TipoPosicion = TipoPosition.Izquierda;

                        double result;

                        poligon4.Profundidad = (txtAnchoIzquierdoExt.Value != null && double.TryParse(txtAnchoIzquierdoExt.Value.ToString(), out result) ? double.Parse(txtAnchoIzquierdoExt.Value.ToString()) : 40);

                        if (!t2 && chkT_InferiorExt.IsChecked.Value)
                            poligon4.AnguloB = poligon4.Profundidad;
                        else
                            poligon4.AnguloB = 0;

                        if (val_t2 > 0) poligon4.AnguloC = poligon4.Profundidad - val_t2;

                        if (!d2 && chkT_SuperiorExt.IsChecked.Value)
                            poligon4.AnguloA = poligon4.Profundidad;
                        else
                            poligon4.AnguloA = 0;

                        if (val_d2 > 0) poligon4.AnguloD = poligon4.Profundidad - val_d2;

                        poligon4.Id_Color = (filaColorExt != null ? filaColorExt.Id_Color : 0);
                        poligon4.Textura = brushtextura != null ? brushtextura : null;
                        poligon4.NomTextura = filaColor != null && !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligon4.Colores = new CollectionTipoPositionColor();
                        poligon4.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondogetExt));
                        poligon4.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligon4.Name = "T_IzquierdoExt";
                        pl.Add(poligon4);
                    }
                }
                #endregion

                #region Marco

                // There is no shutter box in this branch, so poligonPersiana stays null and the
                // frame pieces get no reference, unless a box polygon is already in the model.
                if (chkMarco_Inferior.IsChecked.Value || chkMarco_Dret.IsChecked.Value || chkMarco_Superior.IsChecked.Value || chkMarco_Esquerre.IsChecked.Value)
                {
                    Poligono poligonPersiana = null;
                    if (_model.ContainsTipo(TipoPoligono.Persiana))
                    {
                        poligonPersiana = _model.getByTipoAndPosicion(TipoPoligono.Persiana, TipoPosition.Superior);
                    }

                    // The frame register comes after the trim registers here too.
                    RegisterPoligons registroMarco = new RegisterPoligons(TipoPoligono.Marco, new CollectionPoligonos());
                    CollectionPoligonos pl = registroMarco.Poligonos;
                    _model.RegisterPoligons.Add(registroMarco);

                    bool d1 = false, d2 = false, t1 = false, t2 = false;
                    double val_d1 = 0, val_d2 = 0, val_t1 = 0, val_t2 = 0;

                    // The louvred top frame is built first so the sides can read its flags.
                    if (chkMarco_Superior.IsChecked.Value)
                    {
                        Poligono poligon2;
                        poligon2 = new Poligono();
                        poligon2.TipoPoligono = TipoPoligono.Marco;
                        poligon2.TipoPosicion = TipoPosition.Superior;

                        double result;

                        // The frame width defaults to 30, with the same corner steps as the window
                        // frame.
                        poligon2.Profundidad = (txtMarcoAnchoSuperior.Value != null && double.TryParse(txtMarcoAnchoSuperior.Value.ToString(), out result) ? double.Parse(txtMarcoAnchoSuperior.Value.ToString()) : 30);

                        if (chkMarco_Dret.IsChecked.Value)
                        {
                            double valdret = 30;
                            if (txtMarcoAnchoDret.Value != null && double.TryParse(txtMarcoAnchoDret.Value.ToString(), out result))
                                valdret = double.Parse(txtMarcoAnchoDret.Value.ToString());
                            if (valdret == poligon2.Profundidad)
                                poligon2.AnguloB = poligon2.Profundidad;
                            else
                            {
                                poligon2.AnguloB = valdret;
                                poligon2.AnguloC = valdret;
                                d1 = true;
                                val_d1 = poligon2.Profundidad;
                            }
                        }
                        else
                            poligon2.AnguloB = 0;

                        if (chkMarco_Esquerre.IsChecked.Value)
                        {
                            double valesq = 30;
                            if (txtMarcoAnchoIzquierdo.Value != null && double.TryParse(txtMarcoAnchoIzquierdo.Value.ToString(), out result))
                                valesq = double.Parse(txtMarcoAnchoIzquierdo.Value.ToString());
                            if (valesq == poligon2.Profundidad)
                                poligon2.AnguloA = poligon2.Profundidad;
                            else
                            {
                                // For frame top 30 and left 45, AnguloA = AnguloD = 45 and val_d2
                                // = 30.
                                poligon2.AnguloA = valesq;
                                poligon2.AnguloD = valesq;
                                d2 = true;
                                val_d2 = poligon2.Profundidad;
                            }
                        }
                        else
                            poligon2.AnguloA = 0;

                        poligon2.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                        poligon2.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligon2.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        // The frame names the box only when one was found.
                        if (poligonPersiana != null)
                        {
                            poligon2.TipoPoligonoReferencia = TipoPoligono.Persiana;
                            poligon2.NombrePoligonoReferencia = poligonPersiana.Name;
                        }
                        poligon2.Colores = new CollectionTipoPositionColor();
                        poligon2.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligon2.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligon2.Name = "Marco_Superior";
                        pl.Add(poligon2);
                    }

                    if (chkMarco_Inferior.IsChecked.Value)
                    {
                        Poligono poligon1;
                        poligon1 = new Poligono();
                        poligon1.TipoPoligono = TipoPoligono.Marco;
                        poligon1.TipoPosicion = TipoPosition.Inferior;

                        double result;

                        poligon1.Profundidad = (txtMarcoAnchoInferior.Value != null && double.TryParse(txtMarcoAnchoInferior.Value.ToString(), out result) ? double.Parse(txtMarcoAnchoInferior.Value.ToString()) : 30);

                        // These mitre values are replaced by the corner checks just below whenever
                        // the side is ticked.
                        if (chkMarco_Dret.IsChecked.Value)
                            poligon1.AnguloB = poligon1.Profundidad;
                        else
                            poligon1.AnguloB = 0;

                        // For bottom 30 and left 30, this gives AnguloA = 30, and the block below
                        // sets the same value again.
                        if (chkMarco_Esquerre.IsChecked.Value)
                            poligon1.AnguloA = poligon1.Profundidad;
                        else
                            poligon1.AnguloA = 0;

                        if (chkMarco_Dret.IsChecked.Value)
                        {
                            double valdret = 30;
                            if (txtMarcoAnchoDret.Value != null && double.TryParse(txtMarcoAnchoDret.Value.ToString(), out result))
                                valdret = double.Parse(txtMarcoAnchoDret.Value.ToString());
                            if (valdret == poligon1.Profundidad)
                                poligon1.AnguloB = poligon1.Profundidad;
                            else
                            {
                                poligon1.AnguloB = valdret;
                                poligon1.AnguloC = valdret;
                                t1 = true;
                                val_t1 = poligon1.Profundidad;
                            }
                        }
                        else
                            poligon1.AnguloB = 0;

                        if (chkMarco_Esquerre.IsChecked.Value)
                        {
                            double valesq = 30;
                            if (txtMarcoAnchoIzquierdo.Value != null && double.TryParse(txtMarcoAnchoIzquierdo.Value.ToString(), out result))
                                valesq = double.Parse(txtMarcoAnchoIzquierdo.Value.ToString());
                            if (valesq == poligon1.Profundidad)
                                poligon1.AnguloA = poligon1.Profundidad;
                            else
                            {
                                poligon1.AnguloA = valesq;
                                poligon1.AnguloD = valesq;
                                t2 = true;
                                val_t2 = poligon1.Profundidad;
                            }
                        }
                        else
                            poligon1.AnguloA = 0;
                        poligon1.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                        poligon1.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligon1.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        if (poligonPersiana != null)
                        {
                            poligon1.TipoPoligonoReferencia = TipoPoligono.Persiana;
                            poligon1.NombrePoligonoReferencia = poligonPersiana.Name;
                        }
                        poligon1.Colores = new CollectionTipoPositionColor();
                        poligon1.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligon1.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligon1.Name = "Marco_Inferior";
                        pl.Add(poligon1);
                    }

                    // The right louvred frame reads t1, d1 and their widths.
                    if (chkMarco_Dret.IsChecked.Value)
                    {
                        Poligono poligon3;
                        poligon3 = new Poligono();
                        poligon3.TipoPoligono = TipoPoligono.Marco;
                        poligon3.TipoPosicion = TipoPosition.Derecha;

                        double result;

                        poligon3.Profundidad = (txtMarcoAnchoDret.Value != null && double.TryParse(txtMarcoAnchoDret.Value.ToString(), out result) ? double.Parse(txtMarcoAnchoDret.Value.ToString()) : 30);

                        if (!t1 && chkMarco_Inferior.IsChecked.Value)
                            poligon3.AnguloB = poligon3.Profundidad;
                        else
                            poligon3.AnguloB = 0;

                        // For example, right 50 against bottom 30 gives AnguloC = 20.
                        if (val_t1 > 0) poligon3.AnguloC = poligon3.Profundidad - val_t1;

                        if (!d1 && chkMarco_Superior.IsChecked.Value)
                            poligon3.AnguloA = poligon3.Profundidad;
                        else
                            poligon3.AnguloA = 0;
                        // For right 50 against top 30, AnguloD = 20.
                        if (val_d1 > 0) poligon3.AnguloD = poligon3.Profundidad - val_d1;
                        poligon3.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                        poligon3.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligon3.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        if (poligonPersiana != null)
                        {
                            poligon3.TipoPoligonoReferencia = TipoPoligono.Persiana;
                            poligon3.NombrePoligonoReferencia = poligonPersiana.Name;
                        }
                        poligon3.Colores = new CollectionTipoPositionColor();
                        poligon3.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligon3.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligon3.Name = "Marco_Derecho";
                        pl.Add(poligon3);
                    }

                    // The left louvred frame is last.
                    if (chkMarco_Esquerre.IsChecked.Value)
                    {
                        Poligono poligon4;
                        poligon4 = new Poligono();
                        poligon4.TipoPoligono = TipoPoligono.Marco;
                        poligon4.TipoPosicion = TipoPosition.Izquierda;

                        double result;

                        poligon4.Profundidad = (txtMarcoAnchoIzquierdo.Value != null && double.TryParse(txtMarcoAnchoIzquierdo.Value.ToString(), out result) ? double.Parse(txtMarcoAnchoIzquierdo.Value.ToString()) : 30);

                        if (!t2 && chkMarco_Inferior.IsChecked.Value)
                            poligon4.AnguloB = poligon4.Profundidad;
                        else
                            poligon4.AnguloB = 0;

                        // For left 45 against bottom 30, AnguloC = 15.
                        if (val_t2 > 0) poligon4.AnguloC = poligon4.Profundidad - val_t2;

                        if (!d2 && chkMarco_Superior.IsChecked.Value)
                            poligon4.AnguloA = poligon4.Profundidad;
                        else
                            poligon4.AnguloA = 0;

                        if (val_d2 > 0) poligon4.AnguloD = poligon4.Profundidad - val_d2;
                        poligon4.Id_Color = (filaColor != null ? filaColor.Id_Color : 0);
                        poligon4.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligon4.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        if (poligonPersiana != null)
                        {
                            poligon4.TipoPoligonoReferencia = TipoPoligono.Persiana;
                            poligon4.NombrePoligonoReferencia = poligonPersiana.Name;
                        }
                        poligon4.Colores = new CollectionTipoPositionColor();
                        poligon4.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligon4.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligon4.Name = "Marco_Izquierdo";
                        pl.Add(poligon4);
                    }
                }
                #endregion

                #region Hojas y lamas

                // The slat register is added before the sash register, so the slats come earlier
                // in the model's register list than the sashes they refer to.
                CollectionPoligonos coleccionMallorquina = new CollectionPoligonos();
                // The slat register is added even when no slat panel ends up in it, for example
                // with no sashes and no frame.
                RegisterPoligons registroMallorquina = new RegisterPoligons(TipoPoligono.Mallorquina, coleccionMallorquina);
                coleccionMallorquina = registroMallorquina.Poligonos;
                _model.RegisterPoligons.Add(registroMallorquina);

                // Each sash gets four sash pieces, built the same way as in a window, and one slat
                // panel instead of beads and glass.
                if (_model.NumeroHojas > 0)
                {
                    // The sash register comes after the slat register here.
                    RegisterPoligons registroHoja = new RegisterPoligons(TipoPoligono.Hoja, new CollectionPoligonos());
                    CollectionPoligonos coleccionHojas = registroHoja.Poligonos;
                    _model.RegisterPoligons.Add(registroHoja);

                    // The colour id is shared by every louvred sash piece.
                    int idColor = (filaColor != null ? filaColor.Id_Color : 0);

                    // Each louvred sash repeats the window sash construction: the same boxes, the
                    // same default of 40 and the same Hoja_i_k names.
                    for (int i = 0; i < _model.NumeroHojas; i++)
                    {
                        bool ladoHeredado0 = false, ladoHeredado1 = false;
                        bool ladoHeredado2 = false, ladoHeredado3 = false;
                        double anchoLadoVertical0 = 0, anchoLadoVertical1 = 0;
                        double anchoLadoVertical2 = 0, anchoLadoVertical3 = 0;

                        Poligono poligonHoja1;
                        poligonHoja1 = new Poligono();
                        poligonHoja1.TipoPoligono = TipoPoligono.Hoja;
                        poligonHoja1.TipoPosicion = TipoPosition.Superior;
                        double result;
                        poligonHoja1.Profundidad = (txtHojaAnchoSuperior.Value != null && double.TryParse(txtHojaAnchoSuperior.Value.ToString(), out result) ? double.Parse(txtHojaAnchoSuperior.Value.ToString()) : 40);

                        double valdret = 40;
                        if (txtHojaAnchoDret.Value != null && double.TryParse(txtHojaAnchoDret.Value.ToString(), out result))
                            valdret = double.Parse(txtHojaAnchoDret.Value.ToString());
                        if (valdret == poligonHoja1.Profundidad)
                            poligonHoja1.AnguloB = poligonHoja1.Profundidad;
                        else
                        {
                            // For sash top 40 and right 60, AnguloB = AnguloC = 60 and
                            // ladoHeredado0 is set.
                            poligonHoja1.AnguloB = valdret;
                            poligonHoja1.AnguloC = valdret;
                            ladoHeredado0 = true;
                            anchoLadoVertical0 = poligonHoja1.Profundidad;
                        }

                        double valesq = 40;
                        if (txtHojaAnchoIzquierdo.Value != null && double.TryParse(txtHojaAnchoIzquierdo.Value.ToString(), out result))
                            valesq = double.Parse(txtHojaAnchoIzquierdo.Value.ToString());
                        if (valesq == poligonHoja1.Profundidad)
                            poligonHoja1.AnguloA = poligonHoja1.Profundidad;
                        else
                        {
                            poligonHoja1.AnguloA = valesq;
                            poligonHoja1.AnguloD = valesq;
                            ladoHeredado1 = true;
                            anchoLadoVertical1 = poligonHoja1.Profundidad;
                        }

                        poligonHoja1.Id_Color = idColor;
                        poligonHoja1.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligonHoja1.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligonHoja1.Colores = new CollectionTipoPositionColor();
                        poligonHoja1.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligonHoja1.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligonHoja1.Name = "Hoja_" + i.ToString() + "_0";
                        coleccionHojas.Add(poligonHoja1);

                        Poligono poligonHoja2;
                        poligonHoja2 = new Poligono();
                        poligonHoja2.TipoPoligono = TipoPoligono.Hoja;
                        poligonHoja2.TipoPosicion = TipoPosition.Inferior;
                        poligonHoja2.Profundidad = (txtHojaAnchoInferior.Value != null && double.TryParse(txtHojaAnchoInferior.Value.ToString(), out result) ? double.Parse(txtHojaAnchoInferior.Value.ToString()) : 40);

                        // valdret is reset to 40 before the right width is read again for the
                        // bottom.
                        valdret = 40;
                        if (txtHojaAnchoDret.Value != null && double.TryParse(txtHojaAnchoDret.Value.ToString(), out result))
                            valdret = double.Parse(txtHojaAnchoDret.Value.ToString());
                        if (valdret == poligonHoja2.Profundidad)
                            poligonHoja2.AnguloB = poligonHoja2.Profundidad;
                        else
                        {
                            // For sash bottom 40 and right 60, AnguloB = AnguloC = 60 and
                            // anchoLadoVertical2 = 40.
                            poligonHoja2.AnguloB = valdret;
                            poligonHoja2.AnguloC = valdret;
                            ladoHeredado2 = true;
                            anchoLadoVertical2 = poligonHoja2.Profundidad;
                        }

                        valesq = 40;
                        if (txtHojaAnchoIzquierdo.Value != null && double.TryParse(txtHojaAnchoIzquierdo.Value.ToString(), out result))
                            valesq = double.Parse(txtHojaAnchoIzquierdo.Value.ToString());
                        if (valesq == poligonHoja2.Profundidad)
                            poligonHoja2.AnguloA = poligonHoja2.Profundidad;
                        else
                        {
                            poligonHoja2.AnguloA = valesq;
                            poligonHoja2.AnguloD = valesq;
                            ladoHeredado3 = true;
                            anchoLadoVertical3 = poligonHoja2.Profundidad;
                        }

                        poligonHoja2.Id_Color = idColor;
                        poligonHoja2.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligonHoja2.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligonHoja2.Colores = new CollectionTipoPositionColor();
                        poligonHoja2.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligonHoja2.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligonHoja2.Name = "Hoja_" + i.ToString() + "_1";
                        coleccionHojas.Add(poligonHoja2);

                        Poligono poligonHoja3;
                        poligonHoja3 = new Poligono();
                        poligonHoja3.TipoPoligono = TipoPoligono.Hoja;
                        poligonHoja3.TipoPosicion = TipoPosition.Derecha;
                        poligonHoja3.Profundidad = (txtHojaAnchoDret.Value != null && double.TryParse(txtHojaAnchoDret.Value.ToString(), out result) ? double.Parse(txtHojaAnchoDret.Value.ToString()) : 40);
                        // For example, right 60 against bottom 40 with a step gives AnguloB = 0
                        // and AnguloC = 20.
                        if (!ladoHeredado2) poligonHoja3.AnguloB = poligonHoja3.Profundidad;
                        else poligonHoja3.AnguloB = 0;
                        if (anchoLadoVertical2 > 0) poligonHoja3.AnguloC = poligonHoja3.Profundidad - anchoLadoVertical2;
                        if (!ladoHeredado0) poligonHoja3.AnguloA = poligonHoja3.Profundidad;
                        else poligonHoja3.AnguloA = 0;
                        // For right 60 against top 40, AnguloD = 20.
                        if (anchoLadoVertical0 > 0) poligonHoja3.AnguloD = poligonHoja3.Profundidad - anchoLadoVertical0;

                        poligonHoja3.Id_Color = idColor;
                        poligonHoja3.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligonHoja3.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligonHoja3.Colores = new CollectionTipoPositionColor();
                        poligonHoja3.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligonHoja3.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligonHoja3.Name = "Hoja_" + i.ToString() + "_2";
                        coleccionHojas.Add(poligonHoja3);

                        Poligono poligonHoja4;
                        poligonHoja4 = new Poligono();
                        poligonHoja4.TipoPoligono = TipoPoligono.Hoja;
                        poligonHoja4.TipoPosicion = TipoPosition.Izquierda;
                        poligonHoja4.Profundidad = (txtHojaAnchoIzquierdo.Value != null && double.TryParse(txtHojaAnchoIzquierdo.Value.ToString(), out result) ? double.Parse(txtHojaAnchoIzquierdo.Value.ToString()) : 40);
                        if (!ladoHeredado3) poligonHoja4.AnguloB = poligonHoja4.Profundidad;
                        else poligonHoja4.AnguloB = 0;
                        if (anchoLadoVertical3 > 0) poligonHoja4.AnguloC = poligonHoja4.Profundidad - anchoLadoVertical3;
                        if (!ladoHeredado1) poligonHoja4.AnguloA = poligonHoja4.Profundidad;
                        else poligonHoja4.AnguloA = 0;
                        // For left 55 against top 40, AnguloD = 15.
                        if (anchoLadoVertical1 > 0) poligonHoja4.AnguloD = poligonHoja4.Profundidad - anchoLadoVertical1;

                        poligonHoja4.Id_Color = idColor;
                        poligonHoja4.Textura = brushtextura != null ? brushtextura : null;
                        if (filaColor != null)
                            poligonHoja4.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligonHoja4.Colores = new CollectionTipoPositionColor();
                        poligonHoja4.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligonHoja4.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligonHoja4.Name = "Hoja_" + i.ToString() + "_3";
                        coleccionHojas.Add(poligonHoja4);

                        ///////////// LAMAS

                        _model.HasVidre = true;
                        // One slat panel is added per sash, and HasVidre is set to true each time.
                        Poligono poligonLama;
                        poligonLama = new Poligono();
                        poligonLama.TipoPoligono = TipoPoligono.Mallorquina;
                        poligonLama.TipoPosicion = TipoPosition.Interior;
                        poligonLama.Transparency = false;
                        // NomTextura is the main texture path. No Textura brush or Id_Color is set
                        // on the slat panel.
                        if (filaColor != null)
                            poligonLama.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        poligonLama.TipoPoligonoReferencia = TipoPoligono.Hoja;
                        // The slat panel of sash i refers to that sash's left piece, Hoja_i_3.
                        poligonLama.NombrePoligonoReferencia = "Hoja_" + i.ToString() + "_3";
                        poligonLama.Colores = new CollectionTipoPositionColor();
                        poligonLama.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligonLama.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        // Slat names carry the sash index with suffix _3, for example Lama_0_3 and
                        // Lama_1_3.
                        poligonLama.Name = "Lama_" + i.ToString() + "_3";
                        coleccionMallorquina.Add(poligonLama);
                    }
                }
                else if (_model.NumeroHojas == 0)
                {
                    // With no sashes, a single slat panel is added only when a frame exists.
                    // Without a frame, the slat register stays empty.
                    Poligono getpoligon = null;
                    if (_model.ContainsTipo(TipoPoligono.Marco))
                    {
                        CollectionPoligonos marcos = _model.getByTipo(TipoPoligono.Marco);
                        getpoligon = marcos.Cast<Poligono>().Select(key => key).First();

                        // HasVidre is set to true only when this sash-less slat panel is added.
                        _model.HasVidre = true;
                        Poligono poligonLama;
                        poligonLama = new Poligono();
                        poligonLama.TipoPoligono = TipoPoligono.Mallorquina;
                        poligonLama.TipoPosicion = TipoPosition.Interior;
                        poligonLama.Transparency = false;
                        if (filaColor != null)
                            poligonLama.NomTextura = !filaColor.IsTexturaNull() ? filaColor.Textura : String.Empty;
                        // The slat panel is tied to that frame piece by type Marco and by its
                        // name.
                        poligonLama.TipoPoligonoReferencia = TipoPoligono.Marco;
                        poligonLama.NombrePoligonoReferencia = getpoligon.Name;
                        poligonLama.Colores = new CollectionTipoPositionColor();
                        poligonLama.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fondoget));
                        poligonLama.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                        poligonLama.Name = "Lama_" + getpoligon.ToString() + "_0";
                        coleccionMallorquina.Add(poligonLama);
                    }
                }
                #endregion
            }
            else if (_imagenModelo == null)
            {
                // No polygons are added here, and only this flag marks the model as having no
                // picture.
                _model.ImatgeNull = true;
            }
            else if (_imagenModelo != null)
            {
                //*******IMAGEN***********
                RegisterPoligons registroImagen = new RegisterPoligons(TipoPoligono.Imagen, new CollectionPoligonos());
                // A loaded model picture reaches this branch whenever no earlier branch took the
                // model. This includes windows and sliding windows, which are built from pieces
                // only when there is no picture.
                CollectionPoligonos coleccionImagen = registroImagen.Poligonos;
                _model.RegisterPoligons.Add(registroImagen);

                Poligono poligonImagen;
                poligonImagen = new Poligono();
                poligonImagen.TipoPoligono = TipoPoligono.Imagen;
                poligonImagen.TipoPosicion = TipoPosition.Interior;
                poligonImagen.Imagen = _imagenModelo;
                // The picture polygon is opaque.
                poligonImagen.Transparency = false;
                poligonImagen.Colores = new CollectionTipoPositionColor();
                // The picture polygon's fill is white regardless of the chosen colour.
                poligonImagen.Colores.Add(new TipoPositionColor(TipoPosition.Interior, fond));
                poligonImagen.Colores.Add(new TipoPositionColor(TipoPosition.Border, line));
                poligonImagen.Name = "img_0";
                coleccionImagen.Add(poligonImagen);
            }


        }
        #endregion

        #endregion




    }
}
