/*
 * Builds the front-view drawing model for the material being edited. CreateModel creates the
 * Modelo once and binds it, sizes it from the width and height boxes, and turns the selected
 * catalogue colour into a fill colour, an optional texture brush and a texture name. It then
 * empties the polygon register and refills it according to the model's TipoModelo. Window, sliding
 * and shutter-panel types get a four-sided frame plus sash sides and either beads or slats; glass,
 * shutter and fly-screen types get one interior piece; any other type gets a single picture piece,
 * as do all of these except glass when a picture is loaded. The method reads TipoModelo,
 * NumeroHojas, _imagenModelo and _IsArticle as they stand and never assigns them, so they must be
 * in place before each call.
 */
using System.Windows;
using Sys.CoreGestor.BLL.Colors;
using Microsoft.Win32;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using TelleZo.Desing;
using Telerik.Windows.Controls.GridView;
using System.Windows.Media;
using System;
using System.Linq;
using Sys.CoreGestor.BLL.Articles;

namespace TelleZo.Editors.Documents
{
    public partial class MaterialDocument : Window, IDisposable
    {
        /// <summary>
        /// Rebuilds the drawing model from the colour selector, the width and height boxes and the
        /// loaded picture. The model's polygon register is replaced on every call, so earlier
        /// pieces never carry over into a rebuild.
        /// </summary>
        private void CreateModel()
        {
            // The model is created and bound only once. Later calls reuse the same instance,
            // keeping its TipoModelo, NumeroHojas and existing polygons, which the branches below
            // read before the register is replaced.
            if (_model == null)
            {
                // A new Modelo starts with whatever TipoModelo and NumeroHojas its own defaults
                // give. Nothing in this method assigns either value, so the branch taken on the
                // first call depends on what the model already holds.
                _model = new global::TelleZo.Desing.Modelo();
                // BindingModel runs only on the call that creates the instance. Any binding it
                // sets up therefore stays tied to this one object across every later rebuild,
                // because the reference is never replaced on the reachable paths below.
                BindingModel();
            }

            // MyColor is filled only when a colour is selected. Without a selection it is created
            // and then left unused, and FilaColor stays null.
            color MyColor = new color();

            //Dimensions model
            double xx = double.Parse(TxtAmple.Value.ToString());
            // Both values go through double.Parse on their string form, so the parse follows the
            // current culture's decimal separator. A null Value throws here before anything else
            // is built.
            double yy = double.Parse(TxtAlt.Value.ToString());
            // Depth is always zero. The model is a flat front view sized by the entered width and
            // height.
            _model.Dimensiones = new global::TelleZo.Desing.Size_3D(xx, yy, 0);


            // DimensionesImagen is only set when a picture is loaded. Without one, the value from
            // an earlier call stays on the reused model.
            if (_imagenModelo != null)
            {

                // This ratio scales the picture's longer side against the matching side of the
                // Imatge control. For example, a 1200 by 800 picture in a 600-wide control gives
                // 2. The value is computed but not used below.
                double r = _imagenModelo.Height > _imagenModelo.Width ? _imagenModelo.Height / Imatge.Height : _imagenModelo.Width / Imatge.Width;
                // The stored size is the picture's own width and height, not scaled by the ratio
                // above, and depth is zero to match Dimensiones. For example, a 1200 by 800
                // picture is stored as 1200, 800, 0, whatever the size of the Imatge control.
                _model.DimensionesImagen = new global::TelleZo.Desing.Size_3D(_imagenModelo.Width, _imagenModelo.Height, 0);
                
            }


            // Every product type rebuilds the register from empty here. Anything read from the
            // model after this line sees only what this call adds.
            _model.RegisterPoligons = new global::TelleZo.Desing.CollectionRegisterPoligons();

            // These are the defaults: black outlines, white fill and sky blue glass. ColorFill
            // stays white even when a colour is chosen, and only ColorFillI takes the catalogue
            // RGB.
            Color ColorBorderI, ColorFill, ColorVidrio;
            // These values come from the predefined WPF brushes, and only their Color values are
            // kept. So the outline, default fill and glass colours are plain values here, and no
            // brush object is held.
            ColorBorderI = Brushes.Black.Color;
            ColorFill = Brushes.White.Color;
            ColorVidrio = Brushes.SkyBlue.Color;


            // FilaColor acts as the "has a colour" test for every branch below. Each piece checks
            // it before reading Id_Color or Textura, so a null row means catalogue id 0, no
            // texture name and the white default fill.
            Sys.CoreGestor.DAL.Colors.DSColors.ColorsRow FilaColor = null;
            // m_Textura starts null and is set to null again in the else below. A call for a
            // colour without a texture therefore never reuses a brush built on an earlier call.
            ImageBrush m_Textura = null;


            // With no colour selected, FilaColor stays null. Every piece then gets Id_Color 0, the
            // default fill and no texture name.
            if (!Functions.IsEmptyOrNull(searchingControlColor.SelectedItem))
            {
                // Unboxing needs a boxed int exactly, so a boxed long or short would throw
                // InvalidCastException even when the number fits. The colour-change handler uses
                // the same Int32 cast on this selector, so both places expect the same item type.
                int i = (int)searchingControlColor.SelectedItem;
                // fillColor loads the catalogue row for the selected id into MyColor, and
                // FilaColor is read from it. The selected item is cast straight to int, so the
                // selector must hold integer ids.
                MyColor.fillColor(i);
                // Every later read of FilaColor is guarded by a null test. If this leaves it null,
                // the pieces fall back to id 0, the white fill and no texture rather than
                // throwing.
                FilaColor = MyColor.FilaColor;
            }

            //Color
            Color ColorFillI = ColorFill;
            // A colour row without RGB keeps the white default for ColorFillI. Its Id_Color and
            // texture still apply to every piece, so a textured colour can show with a white fill.
            if (FilaColor != null && !FilaColor.IsRGBNull())
            {
                // The converter returns a brush, but only its Color is kept in ColorFillI. That
                // single value then feeds the Interior entry of every framed, sash, bead, shutter
                // and slat piece built below.
                var bc = new BrushConverter();
                // The RGB column is handed to BrushConverter as text, so it must be in a form WPF
                // colour parsing accepts, such as "#RRGGBB" or a named colour. Any other text
                // throws here.
                ColorFillI = ((SolidColorBrush)bc.ConvertFromString(FilaColor.RGB)).Color;
            }

            // The texture path may be relative or absolute. The BitmapImage is created here, and
            // any image load failure surfaces at this point or when the image is first decoded.
            if (FilaColor != null && !FilaColor.IsTexturaNull())
            {
                // ImageBrush uses its default stretch, so the one texture image is stretched over
                // each piece it paints rather than tiled.
                m_Textura = new ImageBrush();
                // The same path text is also copied to NomTextura on each piece. A piece therefore
                // carries the path even in the shutter and slat branches, where the brush itself
                // is never assigned.
                m_Textura.ImageSource = new BitmapImage(new Uri(FilaColor.Textura, UriKind.RelativeOrAbsolute));
            }
            else
                m_Textura = null;
            // Sliding units and windows share one build: a frame, sashes, beads and glass. When a
            // picture is loaded, these types fall through to the final else and show the picture
            // instead.
            if ((_model.TipoModelo.Equals(TipoModelo.Corredera) || _model.TipoModelo.Equals(TipoModelo.Ventana)) && _imagenModelo == null)
            {
                // PolPersiana stays null unless the lookup below finds a shutter. In that case no
                // frame piece gets a reference type or name, and those fields keep the Poligono
                // defaults.
                global::TelleZo.Desing.Poligono PolPersiana = null;

                // This looks for a shutter in the model as it was before the register was reset
                // above. If an earlier build had one, each frame piece records its name as a
                // reference.
                if (_model.ContainsTipo(TipoPoligono.Persiana))
                {
                    // Only the top shutter piece is used, so all four frame sides get the same
                    // reference name.
                    PolPersiana = _model.getByTipoAndPosicion(TipoPoligono.Persiana, TipoPosition.Superior);
                }

                #region MARCO

                //Superior
                global::TelleZo.Desing.RegisterPoligons r_pol_mar = new global::TelleZo.Desing.RegisterPoligons(global::TelleZo.Desing.TipoPoligono.Marco, new global::TelleZo.Desing.CollectionPoligonos());
                // c_pol_mar is the register's own collection, so each Add on it below fills the
                // Marco group directly. No second copy needs to be added to the model.
                global::TelleZo.Desing.CollectionPoligonos c_pol_mar = r_pol_mar.Poligonos;
                // The frame register goes in before any of its sides are built. The no-sash path
                // below relies on this, because it tests ContainsTipo(Marco) to find a frame to
                // reference.
                _model.RegisterPoligons.Add(r_pol_mar);

                // Frame sides are added in the order top, bottom, right, left. That order decides
                // which side First() returns when the sashless beads and slats take their frame
                // reference.
                global::TelleZo.Desing.Poligono pol_mar_S = new global::TelleZo.Desing.Poligono();
                pol_mar_S.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Marco;
                pol_mar_S.TipoPosicion = global::TelleZo.Desing.TipoPosition.Superior;
                // Frame sides are 30 deep, and both corner cuts are set equal to that depth.
                // Sashes use 40 and beads use 10, so the layers nest inside one another.
                pol_mar_S.Profundidad = 30;
                // Both corner cuts copy Profundidad after the depth has been set. If these lines
                // came before the depth assignment, they would copy the default depth instead of
                // 30.
                pol_mar_S.AnguloB = pol_mar_S.Profundidad;
                pol_mar_S.AnguloA = pol_mar_S.Profundidad;
                // Id 0 marks a piece with no catalogue colour. The texture brush object itself is
                // shared by every piece built in this call.
                pol_mar_S.Id_Color = FilaColor != null ? FilaColor.Id_Color : 0;
                // Textura ends up null whenever no colour is selected or the colour has no
                // texture. Otherwise every framed piece holds the same brush built above.
                pol_mar_S.Textura = m_Textura != null ? m_Textura : null;
                // With no colour selected, NomTextura is not assigned at all and keeps the
                // Poligono default. With a colour that has no texture, it is set to an empty
                // string, so the two cases leave different values.
                if (FilaColor != null)
                    pol_mar_S.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                // Without a shutter, the reference fields stay unset on the frame. Unlike the
                // beads, frame sides never fall back to another reference.
                if (PolPersiana != null)
                {
                    pol_mar_S.TipoPoligonoReferencia = TipoPoligono.Persiana;
                    pol_mar_S.NombrePoligonoReferencia = PolPersiana.Name;
                }
                // Each piece gets its own colour collection, and Color is a struct. Replacing one
                // piece's colour entries later therefore leaves the other pieces unchanged.
                pol_mar_S.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                // Each piece carries two colours: Interior is the fill and Border is the outline.
                pol_mar_S.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                // Interior is always added before Border, on every piece built in this method.
                // Code that reads the entries by position sees the same order everywhere.
                pol_mar_S.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                // Fixed names. References from other pieces and from later rebuilds look pieces up
                // by these strings.
                pol_mar_S.Name = "Marco_Superior";
                // A side is added only once all its properties are set, so the collection never
                // holds a half-built piece.
                c_pol_mar.Add(pol_mar_S);

                //Inferior
                global::TelleZo.Desing.Poligono pol_mar_I = new global::TelleZo.Desing.Poligono();
                pol_mar_I.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Marco;
                pol_mar_I.TipoPosicion = global::TelleZo.Desing.TipoPosition.Inferior;
                // The bottom side matches the top in depth, cuts, colour, texture and shutter
                // reference. Only its position and name differ.
                pol_mar_I.Profundidad = 30;
                pol_mar_I.AnguloB = pol_mar_I.Profundidad;
                pol_mar_I.AnguloA = pol_mar_I.Profundidad;
                pol_mar_I.Id_Color = FilaColor != null ? FilaColor.Id_Color : 0;
                pol_mar_I.Textura = m_Textura != null ? m_Textura : null;
                if (FilaColor != null)
                    pol_mar_I.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                if (PolPersiana != null)
                {
                    pol_mar_I.TipoPoligonoReferencia = TipoPoligono.Persiana;
                    pol_mar_I.NombrePoligonoReferencia = PolPersiana.Name;
                }
                pol_mar_I.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                pol_mar_I.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                pol_mar_I.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                // Names are fixed strings, so a rebuild gives the same names again. A reference
                // taken from an earlier build still matches after the rebuild.
                pol_mar_I.Name = "Marco_Inferior";
                c_pol_mar.Add(pol_mar_I);

                //Derecho
                global::TelleZo.Desing.Poligono pol_mar_D = new global::TelleZo.Desing.Poligono();
                pol_mar_D.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Marco;
                pol_mar_D.TipoPosicion = global::TelleZo.Desing.TipoPosition.Derecha;
                pol_mar_D.Profundidad = 30;
                pol_mar_D.AnguloB = pol_mar_D.Profundidad;
                pol_mar_D.AnguloA = pol_mar_D.Profundidad;
                pol_mar_D.Id_Color = FilaColor != null ? FilaColor.Id_Color : 0;
                pol_mar_D.Textura = m_Textura != null ? m_Textura : null;
                if (FilaColor != null)
                    pol_mar_D.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                if (PolPersiana != null)
                {
                    pol_mar_D.TipoPoligonoReferencia = TipoPoligono.Persiana;
                    pol_mar_D.NombrePoligonoReferencia = PolPersiana.Name;
                }
                pol_mar_D.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                pol_mar_D.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                pol_mar_D.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                // The name uses the form Derecho, while the position enum member is Derecha. A
                // lookup by name must use this exact spelling.
                pol_mar_D.Name = "Marco_Derecho";
                c_pol_mar.Add(pol_mar_D);

                //Izquierda
                global::TelleZo.Desing.Poligono pol_mar_Z = new global::TelleZo.Desing.Poligono();
                pol_mar_Z.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Marco;
                pol_mar_Z.TipoPosicion = global::TelleZo.Desing.TipoPosition.Izquierda;
                pol_mar_Z.Profundidad = 30;
                pol_mar_Z.AnguloB = pol_mar_Z.Profundidad;
                pol_mar_Z.AnguloA = pol_mar_Z.Profundidad;
                pol_mar_Z.Id_Color = FilaColor != null ? FilaColor.Id_Color : 0;
                pol_mar_Z.Textura = m_Textura != null ? m_Textura : null;
                if (FilaColor != null)
                    pol_mar_Z.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                if (PolPersiana != null)
                {
                    pol_mar_Z.TipoPoligonoReferencia = TipoPoligono.Persiana;
                    pol_mar_Z.NombrePoligonoReferencia = PolPersiana.Name;
                }
                pol_mar_Z.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                pol_mar_Z.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                pol_mar_Z.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                // The name is Marco_Izquierdo, while the position member is Izquierda. As with the
                // right side, a name lookup must match this spelling.
                pol_mar_Z.Name = "Marco_Izquierdo";
                c_pol_mar.Add(pol_mar_Z);

                #endregion

                #region JUNQUILLO Y VIDRIO

                // The bead and glass collections are created first, then replaced by whatever
                // collection the register exposes, so all adds go into the registered list. The
                // glass register is added but receives no polygons in this branch.
                global::TelleZo.Desing.CollectionPoligonos c_pol_jun = new global::TelleZo.Desing.CollectionPoligonos();
                global::TelleZo.Desing.CollectionPoligonos c_pol_vid = new global::TelleZo.Desing.CollectionPoligonos();
                global::TelleZo.Desing.RegisterPoligons r_pol_jun = new global::TelleZo.Desing.RegisterPoligons(global::TelleZo.Desing.TipoPoligono.Junquillo, c_pol_jun);
                c_pol_jun = r_pol_jun.Poligonos;
                // For windows and sliding units the groups are registered in the order frame,
                // bead, glass, and then the sash group when there are sashes. Anything that walks
                // RegisterPoligons in order sees them this way.
                _model.RegisterPoligons.Add(r_pol_jun);
                global::TelleZo.Desing.RegisterPoligons r_pol_vid = new global::TelleZo.Desing.RegisterPoligons(global::TelleZo.Desing.TipoPoligono.Vidrio, c_pol_vid);
                c_pol_vid = r_pol_vid.Poligonos;
                _model.RegisterPoligons.Add(r_pol_vid);

                // These locals are overwritten on each loop pass. After the loop they hold only
                // the last sash's beads, and pol_jun_1 is assigned only in the sashless case.
                global::TelleZo.Desing.Poligono pol_jun_S, pol_jun_I, pol_jun_D, pol_jun_Z, pol_jun_1;
                // Despite its name, this is the bead depth, and it is also used as the bead corner
                // cut value.
                double AnguloJun = 10;
                // NumeroHojas comes from the model as already set. Each sash adds four sash sides
                // plus four beads that reference a sash.
                if (_model.NumeroHojas > 0)
                {
                    // The Hoja group is created only when there is at least one sash. A sashless
                    // window therefore has no Hoja register at all, not an empty one.
                    global::TelleZo.Desing.RegisterPoligons r_pol_h = new global::TelleZo.Desing.RegisterPoligons(global::TelleZo.Desing.TipoPoligono.Hoja, new global::TelleZo.Desing.CollectionPoligonos());
                    // c_pol_h points to r_pol_h's collection, so sash sides end up in the
                    // Hoja group.
                    global::TelleZo.Desing.CollectionPoligonos c_pol_h = r_pol_h.Poligonos;
                    // Registering the sash group after bead and glass puts sashes last in the
                    // model's register order for this type.
                    _model.RegisterPoligons.Add(r_pol_h);

                    // Id_Col is computed once and shared by every sash and bead piece in the loop.
                    // The frame sides compute the same value inline.
                    int Id_Col = FilaColor != null ? FilaColor.Id_Color : 0;

                    // Each pass adds four sash sides and four beads. For NumeroHojas = 2 that
                    // gives Hoja_0_0 to Hoja_1_3 and Junquillo_0_0 to Junquillo_1_3, eight of
                    // each. A negative count behaves like zero here but skips the sashless block
                    // as well, since that block tests for exactly zero.
                    for (int i = 0; i < _model.NumeroHojas; i++)
                    {
                        //Hoja Superior
                        global::TelleZo.Desing.Poligono pol_h_S = new global::TelleZo.Desing.Poligono();
                        pol_h_S.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Hoja;
                        pol_h_S.TipoPosicion = global::TelleZo.Desing.TipoPosition.Superior;
                        pol_h_S.Profundidad = 40;
                        pol_h_S.AnguloB = pol_h_S.Profundidad;
                        pol_h_S.AnguloA = pol_h_S.Profundidad;
                        pol_h_S.Id_Color = Id_Col;
                        pol_h_S.Textura = m_Textura != null ? m_Textura : null;
                        if (FilaColor != null)
                            pol_h_S.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                        pol_h_S.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                        pol_h_S.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                        pol_h_S.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                        // Names follow "Hoja_<sash index>_<side>", where side 0 is top, 1 is
                        // bottom, 2 is right and 3 is left. The shutter branch builds its
                        // reference names in this same pattern.
                        pol_h_S.Name = "Hoja_" + i.ToString() + "_0";
                        // Sash sides go to c_pol_h, the Hoja group, while the beads built later in
                        // the same pass go to c_pol_jun.
                        c_pol_h.Add(pol_h_S);

                        //Hoja Inferior
                        global::TelleZo.Desing.Poligono pol_h_I = new global::TelleZo.Desing.Poligono();
                        pol_h_I.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Hoja;
                        pol_h_I.TipoPosicion = global::TelleZo.Desing.TipoPosition.Inferior;
                        pol_h_I.Profundidad = 40;
                        pol_h_I.AnguloB = pol_h_I.Profundidad;
                        pol_h_I.AnguloA = pol_h_I.Profundidad;
                        pol_h_I.Id_Color = Id_Col;
                        pol_h_I.Textura = m_Textura != null ? m_Textura : null;
                        if (FilaColor != null)
                            pol_h_I.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                        pol_h_I.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                        pol_h_I.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                        pol_h_I.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                        pol_h_I.Name = "Hoja_" + i.ToString() + "_1";
                        c_pol_h.Add(pol_h_I);

                        //Hoja Derecho
                        global::TelleZo.Desing.Poligono pol_h_D = new global::TelleZo.Desing.Poligono();
                        pol_h_D.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Hoja;
                        pol_h_D.TipoPosicion = global::TelleZo.Desing.TipoPosition.Derecha;
                        pol_h_D.Profundidad = 40;
                        pol_h_D.AnguloB = pol_h_D.Profundidad;
                        pol_h_D.AnguloA = pol_h_D.Profundidad;
                        pol_h_D.Id_Color = Id_Col;
                        pol_h_D.Textura = m_Textura != null ? m_Textura : null;
                        if (FilaColor != null)
                            pol_h_D.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                        pol_h_D.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                        pol_h_D.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                        pol_h_D.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                        pol_h_D.Name = "Hoja_" + i.ToString() + "_2";
                        c_pol_h.Add(pol_h_D);

                        //Hoja Izquierda
                        global::TelleZo.Desing.Poligono pol_h_Z = new global::TelleZo.Desing.Poligono();
                        pol_h_Z.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Hoja;
                        pol_h_Z.TipoPosicion = global::TelleZo.Desing.TipoPosition.Izquierda;
                        pol_h_Z.Profundidad = 40;
                        pol_h_Z.AnguloB = pol_h_Z.Profundidad;
                        pol_h_Z.AnguloA = pol_h_Z.Profundidad;
                        pol_h_Z.Id_Color = Id_Col;
                        pol_h_Z.Textura = m_Textura != null ? m_Textura : null;
                        if (FilaColor != null)
                            pol_h_Z.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                        pol_h_Z.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                        pol_h_Z.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                        pol_h_Z.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                        // pol_h_Z.Name is set here, before the four beads below read it. If the
                        // beads were built above this line, they would copy an unset name.
                        pol_h_Z.Name = "Hoja_" + i.ToString() + "_3";
                        c_pol_h.Add(pol_h_Z);

                        //Junquillo Superior
                        
                        pol_jun_S = new global::TelleZo.Desing.Poligono();
                        pol_jun_S.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Junquillo;
                        pol_jun_S.TipoPosicion = global::TelleZo.Desing.TipoPosition.Superior;
                        pol_jun_S.Profundidad = AnguloJun;
                        pol_jun_S.AnguloB = pol_jun_S.Profundidad;
                        pol_jun_S.AnguloA = pol_jun_S.Profundidad;
                        pol_jun_S.TipoPoligonoReferencia = global::TelleZo.Desing.TipoPoligono.Hoja;
                        // Every bead in every sash names the left side of its own sash as its
                        // reference, and its reference type is set to Hoja.
                        pol_jun_S.NombrePoligonoReferencia = pol_h_Z.Name;
                        pol_jun_S.Id_Color = Id_Col;
                        pol_jun_S.Textura = m_Textura != null ? m_Textura : null;
                        if (FilaColor != null)
                            pol_jun_S.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                        pol_jun_S.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                        pol_jun_S.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                        pol_jun_S.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                        // Bead side numbering is 0 top, 1 right, 2 bottom and 3 left, which
                        // differs from the sash numbering.
                        pol_jun_S.Name = "Junquillo_" + i.ToString() + "_0";
                        // Beads are added in the order top, right, bottom, left. Frame and sash
                        // sides go top, bottom, right, left.
                        c_pol_jun.Add(pol_jun_S);

                        //Junquillo Derecho
                        
                        pol_jun_D = new global::TelleZo.Desing.Poligono();
                        pol_jun_D.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Junquillo;
                        pol_jun_D.TipoPosicion = global::TelleZo.Desing.TipoPosition.Derecha;
                        pol_jun_D.Profundidad = AnguloJun;
                        pol_jun_D.AnguloB = pol_jun_D.Profundidad;
                        pol_jun_D.AnguloA = pol_jun_D.Profundidad;
                        pol_jun_D.TipoPoligonoReferencia = global::TelleZo.Desing.TipoPoligono.Hoja;
                        // Like the top bead, this one references pol_h_Z of the current pass. For
                        // example, on the second pass that is Hoja_1_3.
                        pol_jun_D.NombrePoligonoReferencia = pol_h_Z.Name;
                        pol_jun_D.Id_Color = Id_Col;
                        pol_jun_D.Textura = m_Textura != null ? m_Textura : null;
                        if (FilaColor != null)
                            pol_jun_D.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                        pol_jun_D.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                        pol_jun_D.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                        pol_jun_D.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                        pol_jun_D.Name = "Junquillo_" + i.ToString() + "_1";
                        c_pol_jun.Add(pol_jun_D);

                        //Junquillo Inferior
                        
                        pol_jun_I = new global::TelleZo.Desing.Poligono();
                        pol_jun_I.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Junquillo;
                        pol_jun_I.TipoPosicion = global::TelleZo.Desing.TipoPosition.Inferior;
                        pol_jun_I.Profundidad = AnguloJun;
                        pol_jun_I.AnguloB = pol_jun_I.Profundidad;
                        pol_jun_I.AnguloA = pol_jun_I.Profundidad;
                        pol_jun_I.TipoPoligonoReferencia = global::TelleZo.Desing.TipoPoligono.Hoja;
                        pol_jun_I.NombrePoligonoReferencia = pol_h_Z.Name;
                        pol_jun_I.Id_Color = Id_Col;
                        pol_jun_I.Textura = m_Textura != null ? m_Textura : null;
                        if (FilaColor != null)
                            pol_jun_I.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                        pol_jun_I.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                        pol_jun_I.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                        pol_jun_I.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                        pol_jun_I.Name = "Junquillo_" + i.ToString() + "_2";
                        c_pol_jun.Add(pol_jun_I);

                        //Junquillo Izquierdo
                        
                        pol_jun_Z = new global::TelleZo.Desing.Poligono();
                        pol_jun_Z.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Junquillo;
                        pol_jun_Z.TipoPosicion = global::TelleZo.Desing.TipoPosition.Izquierda;
                        pol_jun_Z.Profundidad = AnguloJun;
                        pol_jun_Z.AnguloB = pol_jun_Z.Profundidad;
                        pol_jun_Z.AnguloA = pol_jun_Z.Profundidad;
                        pol_jun_Z.TipoPoligonoReferencia = global::TelleZo.Desing.TipoPoligono.Hoja;
                        pol_jun_Z.NombrePoligonoReferencia = pol_h_Z.Name;
                        pol_jun_Z.Id_Color = Id_Col;
                        pol_jun_Z.Textura = m_Textura != null ? m_Textura : null;
                        if (FilaColor != null)
                            pol_jun_Z.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                        pol_jun_Z.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                        pol_jun_Z.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                        pol_jun_Z.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                        // With i = 1 this gives Junquillo_1_3, the left bead of the second sash.
                        // It references Hoja_1_3.
                        pol_jun_Z.Name = "Junquillo_" + i.ToString() + "_3";
                        c_pol_jun.Add(pol_jun_Z);
                    }
                }

                // Without sashes, four beads sit directly inside the frame under the names
                // "JunquilloS_0" to "JunquilloS_3".
                if (_model.NumeroHojas == 0)
                {

                    // marco stays null only if no frame group is found. In that case the four
                    // beads are still added, but without a frame reference.
                    global::TelleZo.Desing.Poligono marco = null;
                    // The frame group was registered above in this same branch, so this test is
                    // true whenever the branch runs. First() then returns the top frame side.
                    if (_model.ContainsTipo(TipoPoligono.Marco))
                    {
                        // This reads back the frame sides added earlier in this call, not the ones
                        // from a previous build, because the register was replaced above.
                        CollectionPoligonos poligonos_marco = _model.getByTipo(TipoPoligono.Marco);
                        marco = poligonos_marco.Cast<Poligono>().Select(key => key).First();
                    }
                    else if (_model.ContainsTipo(TipoPoligono.Marco))
                    {
                        marco = _model.getByTipoAndPosicion(TipoPoligono.Persiana, TipoPosition.Superior);
                    }
                    // Sashless beads are built once, not per sash. They reference the frame
                    // instead of a sash, and they use depth and cuts of AnguloJun like the sash
                    // beads.
                    pol_jun_S = new global::TelleZo.Desing.Poligono();
                    pol_jun_S.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Junquillo;
                    pol_jun_S.TipoPosicion = global::TelleZo.Desing.TipoPosition.Superior;
                    pol_jun_S.Profundidad = AnguloJun;
                    pol_jun_S.AnguloB = pol_jun_S.Profundidad;
                    pol_jun_S.AnguloA = pol_jun_S.Profundidad;
                    // The colour id is computed inline for each of these beads. It gives the same
                    // value as Id_Col in the sash loop.
                    pol_jun_S.Id_Color = FilaColor != null ? FilaColor.Id_Color : 0;
                    pol_jun_S.Textura = m_Textura != null ? m_Textura : null;
                    if (FilaColor != null) pol_jun_S.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                    pol_jun_S.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                    pol_jun_S.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                    pol_jun_S.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                    // All four sashless beads take the same frame name, the one First() returned,
                    // as their reference.
                    if (marco != null)
                    {
                        pol_jun_S.TipoPoligonoReferencia = TipoPoligono.Marco;
                        pol_jun_S.NombrePoligonoReferencia = marco.Name;
                    }
                    // The S form JunquilloS_<side> keeps these names separate from the per-sash
                    // Junquillo_<i>_<side> names. The side numbers follow the same top, right,
                    // bottom, left order.
                    pol_jun_S.Name = "JunquilloS_0";
                    c_pol_jun.Add(pol_jun_S);

                    pol_jun_D = new global::TelleZo.Desing.Poligono();
                    pol_jun_D.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Junquillo;
                    pol_jun_D.TipoPosicion = global::TelleZo.Desing.TipoPosition.Derecha;
                    pol_jun_D.Profundidad = AnguloJun;
                    pol_jun_D.AnguloB = pol_jun_D.Profundidad;
                    pol_jun_D.AnguloA = pol_jun_D.Profundidad;
                    pol_jun_D.Id_Color = FilaColor != null ? FilaColor.Id_Color : 0;
                    pol_jun_D.Textura = m_Textura != null ? m_Textura : null;
                    if (FilaColor != null) pol_jun_D.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                    pol_jun_D.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                    pol_jun_D.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                    pol_jun_D.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                    if (marco != null)
                    {
                        pol_jun_D.TipoPoligonoReferencia = TipoPoligono.Marco;
                        pol_jun_D.NombrePoligonoReferencia = marco.Name;
                    }
                    pol_jun_D.Name = "JunquilloS_1";
                    c_pol_jun.Add(pol_jun_D);

                    pol_jun_I = new global::TelleZo.Desing.Poligono();
                    pol_jun_I.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Junquillo;
                    pol_jun_I.TipoPosicion = global::TelleZo.Desing.TipoPosition.Inferior;
                    pol_jun_I.Profundidad = AnguloJun;
                    pol_jun_I.AnguloB = pol_jun_I.Profundidad;
                    pol_jun_I.AnguloA = pol_jun_I.Profundidad;
                    pol_jun_I.Id_Color = FilaColor != null ? FilaColor.Id_Color : 0;
                    pol_jun_I.Textura = m_Textura != null ? m_Textura : null;
                    if (FilaColor != null) pol_jun_I.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                    pol_jun_I.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                    pol_jun_I.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                    pol_jun_I.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                    if (marco != null)
                    {
                        pol_jun_I.TipoPoligonoReferencia = TipoPoligono.Marco;
                        pol_jun_I.NombrePoligonoReferencia = marco.Name;
                    }
                    pol_jun_I.Name = "JunquilloS_2";
                    c_pol_jun.Add(pol_jun_I);

                    // The left bead uses pol_jun_1, while the other three reuse the sash-loop
                    // locals. The result is the same kind of piece.
                    pol_jun_1 = new global::TelleZo.Desing.Poligono();
                    pol_jun_1.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Junquillo;
                    pol_jun_1.TipoPosicion = global::TelleZo.Desing.TipoPosition.Izquierda;
                    pol_jun_1.Profundidad = AnguloJun;
                    pol_jun_1.AnguloB = pol_jun_1.Profundidad;
                    pol_jun_1.AnguloA = pol_jun_1.Profundidad;
                    pol_jun_1.Id_Color = FilaColor != null ? FilaColor.Id_Color : 0;
                    pol_jun_1.Textura = m_Textura != null ? m_Textura : null;
                    if (FilaColor != null) pol_jun_1.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                    pol_jun_1.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                    pol_jun_1.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                    pol_jun_1.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                    if (marco != null)
                    {
                        pol_jun_1.TipoPoligonoReferencia = TipoPoligono.Marco;
                        pol_jun_1.NombrePoligonoReferencia = marco.Name;
                    }
                    pol_jun_1.Name = "JunquilloS_3";
                    c_pol_jun.Add(pol_jun_1);
                }

                #endregion
            }
            else if (_model.TipoModelo.Equals(TipoModelo.Vidre))
            {
                // Unlike the other types, this test does not check for a picture. Glass always
                // takes this branch, with one register holding one pane and no frame, sash or bead
                // pieces.
                global::TelleZo.Desing.CollectionPoligonos c_pol_vid = new global::TelleZo.Desing.CollectionPoligonos();
                global::TelleZo.Desing.RegisterPoligons r_pol_vid = new global::TelleZo.Desing.RegisterPoligons(global::TelleZo.Desing.TipoPoligono.Vidrio, c_pol_vid);
                c_pol_vid = r_pol_vid.Poligonos;
                _model.RegisterPoligons.Add(r_pol_vid);

                global::TelleZo.Desing.Poligono pol_vid_Ins = new global::TelleZo.Desing.Poligono();
                pol_vid_Ins.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Vidrio;
                pol_vid_Ins.TipoPosicion = global::TelleZo.Desing.TipoPosition.Interior;
                // This pane is the only piece in the method that sets Transparency to true. The
                // others set it to false or leave it unset.
                pol_vid_Ins.Transparency = true;
                pol_vid_Ins.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                // The pane uses the fixed sky blue, and no Id_Color or texture is assigned. The
                // selected catalogue colour never tints glass.
                pol_vid_Ins.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorVidrio));
                pol_vid_Ins.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                // Cristal_0 is the only glass piece name, and no other piece in this method
                // references it.
                pol_vid_Ins.Name = "Cristal_0";

                // Both paths give the same result for a non-null picture. Only an article can set
                // Imagen to null explicitly here.
                if (!_IsArticle)
                {
                    if (_imagenModelo != null) pol_vid_Ins.Imagen = _imagenModelo;
                }
                else
                    pol_vid_Ins.Imagen = _imagenModelo;
                c_pol_vid.Add(pol_vid_Ins);
            }
            else if (_model.TipoModelo.Equals(TipoModelo.Persiana) && _imagenModelo == null)
            {
                // The shutter type gets one register typed RejillaPersiana holding a single opaque
                // piece. No frame or sash pieces are built for it.
                global::TelleZo.Desing.CollectionPoligonos c_pol_vid = new global::TelleZo.Desing.CollectionPoligonos();
                global::TelleZo.Desing.RegisterPoligons r_pol_vid = new global::TelleZo.Desing.RegisterPoligons(global::TelleZo.Desing.TipoPoligono.RejillaPersiana, c_pol_vid);
                c_pol_vid = r_pol_vid.Poligonos;
                _model.RegisterPoligons.Add(r_pol_vid);
                // HasVidre is set true before the piece exists. This method never sets it to
                // false, so on the reused model it stays true once any branch has set it.
                _model.HasVidre = true;

                global::TelleZo.Desing.Poligono pol_vid_Ins = new global::TelleZo.Desing.Poligono();
                pol_vid_Ins.TipoPoligono = global::TelleZo.Desing.TipoPoligono.RejillaPersiana;
                pol_vid_Ins.TipoPosicion = global::TelleZo.Desing.TipoPosition.Interior;
                // No Id_Color is assigned here, so this piece keeps the Poligono default. Its fill
                // still takes the catalogue RGB through ColorFillI.
                pol_vid_Ins.Transparency = false;
                // Only the texture name is stored, not the brush.
                if (FilaColor != null) pol_vid_Ins.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                pol_vid_Ins.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                pol_vid_Ins.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                pol_vid_Ins.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                pol_vid_Ins.Name = "Persiana_0";
                c_pol_vid.Add(pol_vid_Ins);
            }
            else if (_model.TipoModelo.Equals(TipoModelo.Mosquitera) && _imagenModelo == null)
            {
                // The fly screen is built like the picture piece in the final branch, but with no
                // Imagen. This branch runs only when no picture is loaded.
                global::TelleZo.Desing.CollectionPoligonos c_pol_img = new global::TelleZo.Desing.CollectionPoligonos();
                global::TelleZo.Desing.RegisterPoligons r_pol_img = new global::TelleZo.Desing.RegisterPoligons(global::TelleZo.Desing.TipoPoligono.Imagen, c_pol_img);
                c_pol_img = r_pol_img.Poligonos;
                _model.RegisterPoligons.Add(r_pol_img);

                global::TelleZo.Desing.Poligono pol_vid_Ins = new global::TelleZo.Desing.Poligono();
                pol_vid_Ins.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Imagen;
                pol_vid_Ins.TipoPosicion = global::TelleZo.Desing.TipoPosition.Interior;
                pol_vid_Ins.Transparency = false;
                pol_vid_Ins.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                // This uses the default white fill, not the catalogue colour.
                pol_vid_Ins.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFill));
                pol_vid_Ins.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                // img_0 is also the name of the picture piece in the final branch. The two
                // branches never run in the same call, so the name is never duplicated.
                pol_vid_Ins.Name = "img_0";
                c_pol_img.Add(pol_vid_Ins);
            }
            else if (_model.TipoModelo.Equals(TipoModelo.Mallorquina) && _imagenModelo == null)
            {
                #region MARCO

                // The shutter-panel type repeats the window frame, with the same depth, cuts,
                // colours, shutter reference and fixed side names.
                global::TelleZo.Desing.Poligono PolPersiana = null;
                if (_model.ContainsTipo(TipoPoligono.Persiana))
                {
                    PolPersiana = _model.getByTipoAndPosicion(TipoPoligono.Persiana, TipoPosition.Superior);
                }

                //Superior
                global::TelleZo.Desing.RegisterPoligons r_pol_mar = new global::TelleZo.Desing.RegisterPoligons(global::TelleZo.Desing.TipoPoligono.Marco, new global::TelleZo.Desing.CollectionPoligonos());
                global::TelleZo.Desing.CollectionPoligonos c_pol_mar = r_pol_mar.Poligonos;
                // Here the frame is registered before the slat register, and the sash group comes
                // after both.
                _model.RegisterPoligons.Add(r_pol_mar);

                global::TelleZo.Desing.Poligono pol_mar_S = new global::TelleZo.Desing.Poligono();
                pol_mar_S.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Marco;
                pol_mar_S.TipoPosicion = global::TelleZo.Desing.TipoPosition.Superior;
                pol_mar_S.Profundidad = 30;
                pol_mar_S.AnguloB = pol_mar_S.Profundidad;
                pol_mar_S.AnguloA = pol_mar_S.Profundidad;
                pol_mar_S.Id_Color = FilaColor != null ? FilaColor.Id_Color : 0;
                pol_mar_S.Textura = m_Textura != null ? m_Textura : null;
                if (FilaColor != null) pol_mar_S.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                if (PolPersiana != null)
                {
                    pol_mar_S.TipoPoligonoReferencia = TipoPoligono.Persiana;
                    pol_mar_S.NombrePoligonoReferencia = PolPersiana.Name;
                }
                pol_mar_S.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                pol_mar_S.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                pol_mar_S.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                // These are the same fixed names as in the window branch, so a frame side is found
                // by the same string for either type.
                pol_mar_S.Name = "Marco_Superior";
                c_pol_mar.Add(pol_mar_S);

                //Inferior
                global::TelleZo.Desing.Poligono pol_mar_I = new global::TelleZo.Desing.Poligono();
                pol_mar_I.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Marco;
                pol_mar_I.TipoPosicion = global::TelleZo.Desing.TipoPosition.Inferior;
                pol_mar_I.Profundidad = 30;
                pol_mar_I.AnguloB = pol_mar_I.Profundidad;
                pol_mar_I.AnguloA = pol_mar_I.Profundidad;
                pol_mar_I.Id_Color = FilaColor != null ? FilaColor.Id_Color : 0;
                pol_mar_I.Textura = m_Textura != null ? m_Textura : null;
                if (FilaColor != null) pol_mar_I.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                if (PolPersiana != null)
                {
                    pol_mar_I.TipoPoligonoReferencia = TipoPoligono.Persiana;
                    pol_mar_I.NombrePoligonoReferencia = PolPersiana.Name;
                }
                pol_mar_I.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                pol_mar_I.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                pol_mar_I.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                pol_mar_I.Name = "Marco_Inferior";
                c_pol_mar.Add(pol_mar_I);

                //Derecho
                global::TelleZo.Desing.Poligono pol_mar_D = new global::TelleZo.Desing.Poligono();
                pol_mar_D.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Marco;
                pol_mar_D.TipoPosicion = global::TelleZo.Desing.TipoPosition.Derecha;
                pol_mar_D.Profundidad = 30;
                pol_mar_D.AnguloB = pol_mar_D.Profundidad;
                pol_mar_D.AnguloA = pol_mar_D.Profundidad;
                pol_mar_D.Id_Color = FilaColor != null ? FilaColor.Id_Color : 0;
                pol_mar_D.Textura = m_Textura != null ? m_Textura : null;
                if (FilaColor != null) pol_mar_D.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                if (PolPersiana != null)
                {
                    pol_mar_D.TipoPoligonoReferencia = TipoPoligono.Persiana;
                    pol_mar_D.NombrePoligonoReferencia = PolPersiana.Name;
                }
                pol_mar_D.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                pol_mar_D.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                pol_mar_D.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                pol_mar_D.Name = "Marco_Derecho";
                c_pol_mar.Add(pol_mar_D);

                //Izquierda
                global::TelleZo.Desing.Poligono pol_mar_Z = new global::TelleZo.Desing.Poligono();
                pol_mar_Z.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Marco;
                pol_mar_Z.TipoPosicion = global::TelleZo.Desing.TipoPosition.Izquierda;
                pol_mar_Z.Profundidad = 30;
                pol_mar_Z.AnguloB = pol_mar_Z.Profundidad;
                pol_mar_Z.AnguloA = pol_mar_Z.Profundidad;
                pol_mar_Z.Id_Color = FilaColor != null ? FilaColor.Id_Color : 0;
                pol_mar_Z.Textura = m_Textura != null ? m_Textura : null;
                if (FilaColor != null) pol_mar_Z.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                if (PolPersiana != null)
                {
                    pol_mar_Z.TipoPoligonoReferencia = TipoPoligono.Persiana;
                    pol_mar_Z.NombrePoligonoReferencia = PolPersiana.Name;
                }
                pol_mar_Z.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                pol_mar_Z.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                pol_mar_Z.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                pol_mar_Z.Name = "Marco_Izquierdo";
                c_pol_mar.Add(pol_mar_Z);

                #endregion

                #region JUNQUILLO Y VIDRIO

                // This type has no bead or glass register. The interior pieces go into a
                // Mallorquina group instead.
                global::TelleZo.Desing.CollectionPoligonos c_pol_mal = new global::TelleZo.Desing.CollectionPoligonos();
                global::TelleZo.Desing.RegisterPoligons r_pol_mal = new global::TelleZo.Desing.RegisterPoligons(global::TelleZo.Desing.TipoPoligono.Mallorquina, c_pol_mal);
                c_pol_mal = r_pol_mal.Poligonos;
                // Registering the slat group now gives the order frame, slats, then sashes when
                // there are any.
                _model.RegisterPoligons.Add(r_pol_mal);

                // Sash sides here match the window branch in depth 40, cuts, colours and the
                // Hoja_<i>_<side> names.
                if (_model.NumeroHojas > 0)
                {
                    global::TelleZo.Desing.RegisterPoligons r_pol_h = new global::TelleZo.Desing.RegisterPoligons(global::TelleZo.Desing.TipoPoligono.Hoja, new global::TelleZo.Desing.CollectionPoligonos());
                    // As with windows, sash sides are added to the Hoja collection.
                    global::TelleZo.Desing.CollectionPoligonos c_pol_h = r_pol_h.Poligonos;
                    _model.RegisterPoligons.Add(r_pol_h);

                    int Id_Col = FilaColor != null ? FilaColor.Id_Color : 0;

                    // Each pass adds four sash sides and one slat piece. For NumeroHojas = 3 that
                    // is twelve sash sides and slats Lama_0_3, Lama_1_3 and Lama_2_3.
                    for (int i = 0; i < _model.NumeroHojas; i++)
                    {
                        #region HOJA

                        //Hoja Superior
                        global::TelleZo.Desing.Poligono pol_h_S = new global::TelleZo.Desing.Poligono();
                        pol_h_S.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Hoja;
                        pol_h_S.TipoPosicion = global::TelleZo.Desing.TipoPosition.Superior;
                        pol_h_S.Profundidad = 40;
                        pol_h_S.AnguloB = pol_h_S.Profundidad;
                        pol_h_S.AnguloA = pol_h_S.Profundidad;
                        pol_h_S.Id_Color = Id_Col;
                        pol_h_S.Textura = m_Textura != null ? m_Textura : null;
                        if (FilaColor != null) pol_h_S.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                        pol_h_S.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                        pol_h_S.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                        pol_h_S.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                        pol_h_S.Name = "Hoja_" + i.ToString() + "_0";
                        c_pol_h.Add(pol_h_S);

                        //Hoja Inferior
                        global::TelleZo.Desing.Poligono pol_h_I = new global::TelleZo.Desing.Poligono();
                        pol_h_I.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Hoja;
                        pol_h_I.TipoPosicion = global::TelleZo.Desing.TipoPosition.Inferior;
                        pol_h_I.Profundidad = 40;
                        pol_h_I.AnguloB = pol_h_I.Profundidad;
                        pol_h_I.AnguloA = pol_h_I.Profundidad;
                        pol_h_I.Id_Color = Id_Col;
                        pol_h_I.Textura = m_Textura != null ? m_Textura : null;
                        if (FilaColor != null) pol_h_I.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                        pol_h_I.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                        pol_h_I.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                        pol_h_I.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                        pol_h_I.Name = "Hoja_" + i.ToString() + "_1";
                        c_pol_h.Add(pol_h_I);

                        //Hoja Derecho
                        global::TelleZo.Desing.Poligono pol_h_D = new global::TelleZo.Desing.Poligono();
                        pol_h_D.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Hoja;
                        pol_h_D.TipoPosicion = global::TelleZo.Desing.TipoPosition.Derecha;
                        pol_h_D.Profundidad = 40;
                        pol_h_D.AnguloB = pol_h_D.Profundidad;
                        pol_h_D.AnguloA = pol_h_D.Profundidad;
                        pol_h_D.Id_Color = Id_Col;
                        pol_h_D.Textura = m_Textura != null ? m_Textura : null;
                        if (FilaColor != null) pol_h_D.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                        pol_h_D.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                        pol_h_D.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                        pol_h_D.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                        pol_h_D.Name = "Hoja_" + i.ToString() + "_2";
                        c_pol_h.Add(pol_h_D);

                        //Hoja Izquierda
                        global::TelleZo.Desing.Poligono pol_h_Z = new global::TelleZo.Desing.Poligono();
                        pol_h_Z.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Hoja;
                        pol_h_Z.TipoPosicion = global::TelleZo.Desing.TipoPosition.Izquierda;
                        pol_h_Z.Profundidad = 40;
                        pol_h_Z.AnguloB = pol_h_Z.Profundidad;
                        pol_h_Z.AnguloA = pol_h_Z.Profundidad;
                        pol_h_Z.Id_Color = Id_Col;
                        pol_h_Z.Textura = m_Textura != null ? m_Textura : null;
                        if (FilaColor != null) pol_h_Z.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                        pol_h_Z.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                        pol_h_Z.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                        pol_h_Z.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                        // The slat reference below rebuilds this same string instead of reading
                        // pol_h_Z.Name. If this name pattern changes, that line must change with
                        // it.
                        pol_h_Z.Name = "Hoja_" + i.ToString() + "_3";
                        c_pol_h.Add(pol_h_Z);

                        #endregion

                        #region MALLORQUINA

                        // HasVidre is set once per sash and is only set when there is at least one
                        // sash or a frame.
                        _model.HasVidre = true;
                        //Malloquina
                        global::TelleZo.Desing.Poligono pol_mal_1 = new global::TelleZo.Desing.Poligono();
                        // There is one slat piece per sash. It is opaque and has the catalogue
                        // fill and texture name, but no Id_Color or brush.
                        pol_mal_1.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Mallorquina;
                        pol_mal_1.TipoPosicion = global::TelleZo.Desing.TipoPosition.Interior;
                        pol_mal_1.Transparency = false;
                        if (FilaColor != null) pol_mal_1.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                        // The slat references a sash side, so its reference type is Hoja, not
                        // Marco as in the sashless case.
                        pol_mal_1.TipoPoligonoReferencia = global::TelleZo.Desing.TipoPoligono.Hoja;
                        // The slats reference the left side of their own sash, using the name
                        // pattern set above.
                        pol_mal_1.NombrePoligonoReferencia = "Hoja_" + i.ToString() + "_3";
                        pol_mal_1.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                        pol_mal_1.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                        pol_mal_1.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                        // "Lama_<sash index>_3" gives one slat polygon per sash.
                        pol_mal_1.Name = "Lama_" + i.ToString() + "_3";
                        c_pol_mal.Add(pol_mal_1);

                        #endregion

                    }
                }

                // With no sashes, a single slat piece references the top frame side instead of a
                // sash.
                if (_model.NumeroHojas == 0)
                {
                    #region MALLORQUINA

                    // If no frame group is found, marco stays null and no slat piece is added at
                    // all. The sashless window case still adds its beads.
                    global::TelleZo.Desing.Poligono marco = null;

                    // The frame was just registered, so this holds, and marco is the top frame
                    // side.
                    if (_model.ContainsTipo(TipoPoligono.Marco))
                    {

                        CollectionPoligonos poligonos_marco = _model.getByTipo(TipoPoligono.Marco);
                        marco = poligonos_marco.Cast<Poligono>().Select(key => key).First();

                        // In this case HasVidre is set only inside the frame test, so it depends
                        // on the frame group being found.
                        _model.HasVidre = true;
                        global::TelleZo.Desing.Poligono pol_mal_1 = new global::TelleZo.Desing.Poligono();
                        pol_mal_1.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Mallorquina;
                        pol_mal_1.TipoPosicion = global::TelleZo.Desing.TipoPosition.Interior;
                        pol_mal_1.Transparency = false;
                        if (FilaColor != null) pol_mal_1.NomTextura = !FilaColor.IsTexturaNull() ? FilaColor.Textura : string.Empty;
                        pol_mal_1.TipoPoligonoReferencia = global::TelleZo.Desing.TipoPoligono.Marco;
                        // This reference names only that top side.
                        pol_mal_1.NombrePoligonoReferencia = marco.Name;
                        pol_mal_1.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                        pol_mal_1.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFillI));
                        pol_mal_1.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                        // The name is built from marco.ToString(), not from marco.Name, so it
                        // depends on what Poligono's ToString returns.
                        pol_mal_1.Name = "Lama_" + marco.ToString() + "_0";
                        c_pol_mal.Add(pol_mal_1);
                    }

                    #endregion


                }

                #endregion
            }
            else
            {
                // Any other product type shows the loaded picture, as do windows, sliding units,
                // shutters, fly screens and shutter panels when a picture exists. ImatgeNull flags
                // that there is nothing to draw.
                if (_imagenModelo == null)
                {
                    // ImatgeNull is set true here and never set back to false in this method. On
                    // the reused model it keeps that value through later calls that do build
                    // pieces.
                    _model.ImatgeNull = true;
                }
                else if (_imagenModelo != null)
                {
                    // Only this path and the fly-screen path register an Imagen group. Each holds
                    // one piece named img_0.
                    global::TelleZo.Desing.CollectionPoligonos c_pol_img = new global::TelleZo.Desing.CollectionPoligonos();
                    global::TelleZo.Desing.RegisterPoligons r_pol_img = new global::TelleZo.Desing.RegisterPoligons(global::TelleZo.Desing.TipoPoligono.Imagen, c_pol_img);
                    c_pol_img = r_pol_img.Poligonos;
                    _model.RegisterPoligons.Add(r_pol_img);

                    global::TelleZo.Desing.Poligono pol_vid_Ins = new global::TelleZo.Desing.Poligono();
                    pol_vid_Ins.TipoPoligono = global::TelleZo.Desing.TipoPoligono.Imagen;
                    pol_vid_Ins.TipoPosicion = global::TelleZo.Desing.TipoPosition.Interior;
                    // The piece holds the picture object itself. Dimensiones still comes from the
                    // width and height boxes, while DimensionesImagen, set above, holds the
                    // picture's own size.
                    pol_vid_Ins.Imagen = _imagenModelo;
                    pol_vid_Ins.Transparency = false;
                    pol_vid_Ins.Colores = new global::TelleZo.Desing.CollectionTipoPositionColor();
                    // The picture polygon keeps a plain white fill behind the image.
                    pol_vid_Ins.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Interior, ColorFill));
                    pol_vid_Ins.Colores.Add(new global::TelleZo.Desing.TipoPositionColor(global::TelleZo.Desing.TipoPosition.Border, ColorBorderI));
                    pol_vid_Ins.Name = "img_0";
                    c_pol_img.Add(pol_vid_Ins);
                }
                else
                {
                    // The first two tests cover both null and non-null, so this line is never
                    // reached and the model is never cleared here.
                    _model = null;
                }
            }
        }
    }
}
