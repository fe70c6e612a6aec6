/*
 * Draws a Modelo onto a WPF Canvas as scaled, filled polygons plus the opening marks of its
 * sashes, or as an image or a "no image" message when the model has nothing to draw. PaintModel
 * clears the canvas, picks a branch from TipoModelo, gives each Poligono its Ancho and Alto in
 * model units, then hands it to a Dibuixa method. Each Dibuixa method lets GeneraPoints compute
 * four vertices and a Posicion offset, and PaintPoligono turns them into a Polygon child of the
 * canvas. Lengths stay in model units and are divided by ScalaX or ScalaY whenever they become
 * canvas coordinates, while centres and Posicion are canvas coordinates already. Order matters:
 * the persiana box, frames and sashes store CentroReferencia and AreaInteriorReferencia, and
 * junquillos, glass, panels and mallorquinas read those values later in the same pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;


namespace TelleZo.Desing
{
    public class ModelPainting
    {
        /// <summary>
        /// Target surface: every Dibuixa and Paint method appends children here, and its Width and
        /// Height give the centre that most pieces are placed around.
        /// </summary>
        private Canvas _canvas;
        /// <summary>
        /// Source of the pieces, dimensions, scale factors and opening type; PaintModel also writes
        /// sizes, points and reference data back into its Poligono objects.
        /// </summary>
        private Modelo _model;

        #region properties

        /// <summary>
        /// Replacing the canvas does not move children already drawn; they stay on the previous
        /// canvas until PaintModel or ClearModel runs against the new one.
        /// </summary>
        public Canvas Canvas
        {
            get { return _canvas; }
            set
            {
                _canvas = value;
            }
        }

        /// <summary>
        /// Read by PaintPoligono and PaintLineas through this property and by the other methods
        /// through the field; both refer to the same object.
        /// </summary>
        public Modelo Model
        {
            get { return _model; }
            set
            {
                _model = value;
            }
        }

        #endregion properties

        /// <summary>
        /// A Canvas created here has no size set, so WPF reports its Width and Height as NaN, and
        /// every centre derived from them stays NaN until the caller sizes the canvas or swaps it
        /// through the Canvas property.
        /// </summary>
        public ModelPainting()
        {
            _canvas = new Canvas(); 
            _model = new Modelo();
        }

        /// <summary>
        /// The ref keyword does not tie the field to the caller's variable: the field keeps the
        /// canvas the variable held at call time, and later reassignment of that variable is not
        /// seen here.
        /// </summary>
        public ModelPainting(ref Canvas _canvas, Modelo _model)
        {
            this._canvas = _canvas;
            this._model = _model;
        }


        /// <summary>
        /// Replaces everything on the canvas with one localized text block, so the canvas never
        /// keeps stale polygons after this call.
        /// </summary>
        public void ClearModel()
        {

           TextBlock noImageTextBlock = new TextBlock();
           noImageTextBlock.Width = 150;
           noImageTextBlock.HorizontalAlignment = HorizontalAlignment.Center;
           noImageTextBlock.Text = TelleZo.Resources.idiomas.idiomas.no_hay_imagen_disponible;
        
           // The brush tests use reference equality, so only a null background or the shared
           // Brushes.White instance change the colour; any other background, including a
           // separately built white brush, leaves the TextBlock's default foreground.
           if (_canvas.Background == null)//transparente
                noImageTextBlock.Foreground = Brushes.White;
            else if (_canvas.Background == Brushes.White)//blanco
                noImageTextBlock.Foreground = Brushes.Black;    
            noImageTextBlock.FontSize = 12;
            noImageTextBlock.FontWeight = FontWeights.Bold;
            // Horizontal centring is done by hand from the fixed 150 width: a 400 wide canvas
            // gives Left = 200 - 75 = 125; no top is set, so the text sits at the canvas's top
            // edge.
            Canvas.SetLeft(noImageTextBlock, _canvas.Width / 2 - noImageTextBlock.Width/2);
            // The canvas is emptied only after the text block is built, and the block becomes its
            // only child.
            _canvas.Children.Clear();
            _canvas.Children.Add(noImageTextBlock);
        }


        /// <summary>
        /// Painting of model in Canvas Class
        /// </summary>
        public void PaintModel()
        {
            // Every call starts from an empty canvas, so PaintModel redraws the whole model rather
            // than updating it; each branch below then appends children in the order the pieces
            // must stack.
            _canvas.Children.Clear();
            // The frame-and-sash branch is used for Corredera and Ventana models unless the model
            // holds an Imagen piece; such models drop to the image branch further down.
            if ((_model.TipoModelo.Equals(TipoModelo.Corredera) || _model.TipoModelo.Equals(TipoModelo.Ventana)) && !_model.ContainsTipo(TipoPoligono.Imagen))// Pintar
            {
                // External cover strips are sized from the full model outline, not from any frame,
                // so they are drawn first and do not depend on other pieces.
                if (_model.ContainsTipo(TipoPoligono.TapajuntaExt))
                {
                    CollectionPoligonos tapajuntaExternas = _model.getByTipo(TipoPoligono.TapajuntaExt);
                    foreach (Poligono tapajuntaExterna in tapajuntaExternas)
                    {

                        if (tapajuntaExterna.TipoPosicion.Equals(TipoPosition.Superior) || tapajuntaExterna.TipoPosicion.Equals(TipoPosition.Inferior))
                        {
                            // When AnguloA or AnguloD is set, the horizontal strip grows by the A
                            // and B cuts; otherwise it grows by one depth on each side, so X =
                            // 1000 and Profundidad = 40 give Ancho = 1080 and the strip covers the
                            // corners of the side strips.
                            if (tapajuntaExterna.AnguloA + tapajuntaExterna.AnguloD > 0)
                                tapajuntaExterna.Ancho = _model.Dimensiones.X + (tapajuntaExterna.AnguloA + tapajuntaExterna.AnguloB);
                            else
                                tapajuntaExterna.Ancho = _model.Dimensiones.X + tapajuntaExterna.Profundidad * 2;
                            tapajuntaExterna.Alto = tapajuntaExterna.Profundidad;
                        }
                        else if (tapajuntaExterna.TipoPosicion.Equals(TipoPosition.Derecha) || tapajuntaExterna.TipoPosicion.Equals(TipoPosition.Izquierda))
                        {
                            // Side strips are one depth wide and grow by two depths in height
                            // minus the C and D cuts: Y = 1200, Profundidad = 40, no angles gives
                            // Alto = 1280.
                            tapajuntaExterna.Ancho = tapajuntaExterna.Profundidad;
                            tapajuntaExterna.Alto = _model.Dimensiones.Y + tapajuntaExterna.Profundidad * 2 - (tapajuntaExterna.AnguloC + tapajuntaExterna.AnguloD);
                        }
                        // DibuixaTapajunts places the strip outside the model outline
                        // (GeneraPoints with ext true), so the resized Ancho and Alto above decide
                        // how far it reaches past each corner.
                        DibuixaTapajunts(tapajuntaExterna);
                    }
                }


                // Inner cover strips use the same sizing rules as the external ones and are also
                // drawn outside the outline, after them, so they stack above the external strips.
                if (_model.ContainsTipo(TipoPoligono.Tapajunta))
                {
                    CollectionPoligonos tapajuntas = _model.getByTipo(TipoPoligono.Tapajunta);
                    foreach (Poligono tapajunta in tapajuntas)
                    {
                        if (tapajunta.TipoPosicion.Equals(TipoPosition.Superior) || tapajunta.TipoPosicion.Equals(TipoPosition.Inferior))
                        {
                            if (tapajunta.AnguloA + tapajunta.AnguloD > 0)
                                tapajunta.Ancho = _model.Dimensiones.X + (tapajunta.AnguloA + tapajunta.AnguloB);
                            else
                                tapajunta.Ancho = _model.Dimensiones.X + tapajunta.Profundidad*2;
                            tapajunta.Alto = tapajunta.Profundidad;
                        }
                        else if (tapajunta.TipoPosicion.Equals(TipoPosition.Derecha) || tapajunta.TipoPosicion.Equals(TipoPosition.Izquierda))
                        {
                            tapajunta.Ancho = tapajunta.Profundidad;
                            tapajunta.Alto = _model.Dimensiones.Y + tapajunta.Profundidad * 2 - (tapajunta.AnguloC+tapajunta.AnguloD);
                        }   
                        DibuixaTapajunts(tapajunta);
                    }
                }

                // The box is looked up by kind and position Superior; its result is used without a
                // null test, so a persiana set must include a Superior piece.
                if (_model.ContainsTipo(TipoPoligono.Persiana))
                {
                    Poligono persianaSuperior = _model.getByTipoAndPosicion(TipoPoligono.Persiana, TipoPosition.Superior);
                    persianaSuperior.Ancho = _model.Dimensiones.X;
                    persianaSuperior.Alto = persianaSuperior.Profundidad;

                    // Centre of the remaining area below the box, shifted by half the box depth in
                    // canvas units: canvas height 400, Profundidad 200, ScalaY 10 gives 200 + 10 =
                    // 210.
                    double cY = _canvas.Height / 2 + persianaSuperior.Profundidad / 2 / _model.ScalaY;
                    double cX = _canvas.Width / 2;
                    
                    persianaSuperior.CentroReferencia = new Point_3D(cX, cY, 0);

                    // Stores the space left for the frame: full model width and the model height
                    // minus the box depth, for example 1000 by 1200 with a 200 deep box leaves
                    // 1000 by 1000.
                    persianaSuperior.AreaInteriorReferencia = new Size_3D(_model.Dimensiones.X, _model.Dimensiones.Y - persianaSuperior.Profundidad, 0);

                    // The box itself is drawn against the whole model outline at the canvas
                    // centre; only its stored reference values describe the reduced area.
                    DibuixaCajonPersiana(persianaSuperior);
                }



                // When a persiana box exists, the frame is fitted into the area the box left free
                // instead of into the full model.
                Poligono marcoAlfeizer = null;
                if (_model.ContainsTipo(TipoPoligono.Persiana))
                {
                    //estamos pintando la persiana
                    marcoAlfeizer = _model.getByTipoAndPosicion(TipoPoligono.Persiana, TipoPosition.Superior);
                }

                double marcoAncho = 0;
                double marcoAlto = 0;

                double centroX = 0;
                double centroY = 0;

                // Without a box the frame fills the whole model and is centred on the canvas; with
                // a box it takes the box's stored area and shifted centre.
                if (marcoAlfeizer == null)
                {
                    marcoAncho = _model.Dimensiones.X;
                    marcoAlto = _model.Dimensiones.Y;
                    centroX = _canvas.Width / 2;
                    centroY = _canvas.Height / 2;
                   
                }
                else
                {
                    marcoAncho = marcoAlfeizer.AreaInteriorReferencia.X;
                    marcoAlto = marcoAlfeizer.AreaInteriorReferencia.Y;
                    centroX = marcoAlfeizer.CentroReferencia.X;
                    centroY = marcoAlfeizer.CentroReferencia.Y;
                }

                // These start as the outer frame size and shrink by each frame piece's depth
                // below, ending as the opening inside the frame.
                double areaMarcoAncho = marcoAncho;
                double areaMarcoAlto = marcoAlto;

                bool IsMarco = false;
                // IsMarco later tells the sash code whether a frame centre exists to read.
                if (_model.ContainsTipo(TipoPoligono.Marco))
                {
                    IsMarco = true;
                    CollectionPoligonos marcos = _model.getByTipo(TipoPoligono.Marco);

                    double sizeRight=0.0, sizeLeft=0.0, sizeTop=0.0, sizeDown=0.0;

                    foreach (Poligono marco in marcos)
                    {
                        // Top and bottom pieces span the full frame width and remove their depth
                        // from the inner height: 1200 high with 60 deep top and bottom pieces
                        // leaves 1080.
                        if (marco.TipoPosicion.Equals(TipoPosition.Superior) || marco.TipoPosicion.Equals(TipoPosition.Inferior))
                        {
                            marco.Ancho = marcoAncho;
                            marco.Alto = marco.Profundidad;
                            areaMarcoAlto -= marco.Alto;

                            if (marco.TipoPosicion.Equals(TipoPosition.Superior)) 
                                sizeTop = marco.Alto;
                            if (marco.TipoPosicion.Equals(TipoPosition.Inferior))
                                sizeDown = marco.Alto;
                        }
                        else if (marco.TipoPosicion.Equals(TipoPosition.Derecha) || marco.TipoPosicion.Equals(TipoPosition.Izquierda))
                        {
                            marco.Ancho = marco.Profundidad;
                            marco.Alto = marcoAlto;
                            areaMarcoAncho -= marco.Ancho;

                            if (marco.TipoPosicion.Equals(TipoPosition.Derecha))
                                sizeRight = marco.Ancho;
                            if (marco.TipoPosicion.Equals(TipoPosition.Izquierda))
                                sizeLeft = marco.Ancho;
                        }
                        // Every frame piece is placed against the outer frame rectangle, so
                        // GeneraPoints puts each one on its own edge of the same box.
                        DibuixaMarcos(marco, centroX, centroY, marcoAncho, marcoAlto);
                    }

                    // The inner centre moves by half the difference of opposite piece depths,
                    // converted to canvas units: top 80, bottom 60, ScalaY 10 moves it by (40 -
                    // 30) / 10 = 1; equal depths give no shift.
                    double cntrY = centroY + (sizeTop / 2 - sizeDown / 2) / _model.ScalaY; 
                    double cntrX = centroX + (sizeLeft / 2 - sizeRight / 2) / _model.ScalaX; 

                    //diferentes marcos para distintos cristales
                    foreach (Poligono marco in marcos)
                    {
                        // Every frame piece receives the same inner centre and area, so any later
                        // piece that names a frame piece as its reference fits into the same
                        // opening.
                        marco.CentroReferencia = new Point_3D(cntrX, cntrY, 0); ;
                        marco.AreaInteriorReferencia = new Size_3D(areaMarcoAncho,areaMarcoAlto,0);
                    }
                }



                // Opening marks are collected here and added to the canvas only at the end of the
                // branch, after all polygons.
                List<Line> lineas = new List<Line>();

                //Hoja
                if (_model.ContainsTipo(TipoPoligono.Hoja))
                {
                    CollectionPoligonos hojas = _model.getByTipo(TipoPoligono.Hoja);
                    // Sashes are laid out only when the model holds Hoja pieces and NumeroHojas is
                    // positive, which also keeps the division below away from zero.
                    if (hojas != null && hojas.Count > 0 && _model.NumeroHojas > 0)
                    {
                        // The frame opening is split evenly: 880 wide with two sashes gives 440
                        // each before any overlap is added.
                        double hojaAncho = areaMarcoAncho / _model.NumeroHojas;
                        double hojaAlto = areaMarcoAlto;

                        double centreY = _canvas.Height / 2;
                        double centreX = _canvas.Width / 2;
                       
                        // The frame's X is stored in centreY and its Y in centreX; hojaX is then
                        // built from centreY and hojaY from centreX, so X still drives horizontal
                        // placement and Y vertical placement.
                        if (IsMarco)
                        {
                            CollectionPoligonos marcos = _model.getByTipo(TipoPoligono.Marco);
                            Poligono dmyMarco = marcos.First();
                            centreY = dmyMarco.CentroReferencia.X;
                            centreX = dmyMarco.CentroReferencia.Y;
                        }

                        double holgura = 0;

                        // For Corredera models half the depth of piece Hoja_0_2 is added to every
                        // sash width so neighbouring sliding sashes overlap; the lookup result is
                        // used without a null test, so that piece must exist.
                        if (_model.TipoModelo.Equals(TipoModelo.Corredera))
                        {
                            Poligono hojaDerechaRight = _model.getByTipoAndName(TipoPoligono.Hoja, "Hoja_0_2");//0 corregido delante de hoja 1161
                            holgura = hojaDerechaRight.Profundidad / 2;
                        }

                        // With a 25 overlap each of the two 440 sashes becomes 465 model units
                        // wide.
                        hojaAncho = hojaAncho + holgura;
                        double hojaY = centreX;
                        // First sash centre: frame centre minus half the opening plus half a sash,
                        // in canvas units; centre 300, opening 880, sash 465, ScalaX 5 gives 300 -
                        // 88 + 46.5 = 258.5.
                        double hojaX = centreY - areaMarcoAncho / _model.ScalaX / 2 + hojaAncho / _model.ScalaX / 2;
                        double tempHojaAncho = hojaAncho;
                        double tempHojaAlto = hojaAlto;

                        // Each sash is built from four pieces whose names encode the sash index
                        // and side, Hoja_i_0 to Hoja_i_3; each lookup result is used without a
                        // null test.
                        for (int i = 0; i < _model.NumeroHojas; i++)
                        {
                            //CreateHoja;
                            Poligono SuperiorLeft = _model.getByTipoAndName(TipoPoligono.Hoja, "Hoja_" + i + "_0"); ;
                            // The _0 piece spans the whole sash width and takes its depth as
                            // height; that depth is removed from the sash's inner height.
                            SuperiorLeft.Ancho = hojaAncho;

                            SuperiorLeft.Alto = SuperiorLeft.Profundidad;

                            tempHojaAlto -= SuperiorLeft.Profundidad;
                            // Each sash piece is placed against a box centred on hojaX, hojaY that
                            // is one sash wide and as high as the frame opening.
                            DibuixaHojas(SuperiorLeft, hojaX, hojaY, hojaAncho, areaMarcoAlto);

                            Poligono InferiorRight = _model.getByTipoAndName(TipoPoligono.Hoja, "Hoja_" + i + "_1");
                            InferiorRight.Ancho = hojaAncho;
                            InferiorRight.Alto = InferiorRight.Profundidad;
                            tempHojaAlto -= InferiorRight.Profundidad;
                            DibuixaHojas(InferiorRight, hojaX, hojaY, hojaAncho, areaMarcoAlto);

                            // The _2 and _3 pieces are as wide as their depth and as high as the
                            // frame opening; their widths are removed from the sash's inner width.
                            Poligono Left = _model.getByTipoAndName(TipoPoligono.Hoja, "Hoja_" + i + "_2");

                            Left.Ancho = Left.Profundidad;

                            Left.Alto = areaMarcoAlto;
                            tempHojaAncho -= Left.Profundidad;
                            DibuixaHojas(Left, hojaX, hojaY, hojaAncho, areaMarcoAlto);

                            Poligono Right = _model.getByTipoAndName(TipoPoligono.Hoja, "Hoja_" + i + "_3");

                            Right.Ancho = Right.Profundidad;

                            Right.Alto = areaMarcoAlto;
                            tempHojaAncho -= Right.Profundidad;
                            DibuixaHojas(Right, hojaX, hojaY, hojaAncho, areaMarcoAlto);


                            //centroReferencia
                            Point_3D Centro = new Point_3D(hojaX + ((Right.Ancho / 2) - (Left.Ancho / 2)) / _model.ScalaX, hojaY + ((SuperiorLeft.Alto / 2) - (InferiorRight.Alto / 2)) / _model.ScalaY, 0);
                            // The sash centre moves by half the difference between the _3 and _2
                            // widths and between the _0 and _1 heights, like the frame centre; the
                            // area is the sash width and height minus the four profiles, for
                            // example 465 - 50 - 50 by 1080 - 50 - 50.
                            Size_3D area = new Size_3D(tempHojaAncho, tempHojaAlto, 0);

                            // All four pieces of a sash receive the same centre and inner area, so
                            // glass or junquillos that reference any one of them fit the same
                            // opening.
                            SuperiorLeft.CentroReferencia = Centro;
                            SuperiorLeft.AreaInteriorReferencia = area;

                            InferiorRight.CentroReferencia = Centro;
                            InferiorRight.AreaInteriorReferencia = area;

                            Left.CentroReferencia = Centro;
                            Left.AreaInteriorReferencia = area;

                            Right.CentroReferencia = Centro;
                            Right.AreaInteriorReferencia = area;

                            // The running inner sizes are reset so the next sash starts again from
                            // the full sash size.
                            tempHojaAncho = hojaAncho;
                            tempHojaAlto = hojaAlto;

                            // After the first sash the centre advances by one sash width minus two
                            // overlaps, later by one width minus one overlap; with no overlap
                            // (Ventana) each step is a full sash width, so sashes sit edge to
                            // edge.
                            if (i == 0)
                                hojaX += (hojaAncho - holgura * 2) / _model.ScalaX;
                            else
                                hojaX += (hojaAncho - holgura) / _model.ScalaX;


                            // The _3 piece goes into the Izquierdo slot and the _2 piece into the
                            // Derecho slot; EsPar is true for the second, fourth and later
                            // even-numbered sashes, for example i = 1 gives 2 % 2 == 0.
                            lineas.AddRange(PaintLineas(SuperiorLeft, InferiorRight, Right, Left, _model.TipoApertura, (i + 1) % 2 == 0));
                        }
                    }
                }


                //Junquillo
                if (_model.ContainsTipo(TipoPoligono.Junquillo))
                {
                    // Junquillos are sized only after frames and sashes, because those store the
                    // reference centre and area read here.
                    CollectionPoligonos junquillos = _model.getByTipo(TipoPoligono.Junquillo);
                    foreach (Poligono junquillo in junquillos)
                    {
                        // A junquillo is fitted to its named reference only when a name is set and
                        // the lookup finds the piece; otherwise it falls back to the whole frame
                        // opening.
                        if (junquillo.NombrePoligonoReferencia.Length > 0 && _model.getByTipoAndName(junquillo.TipoPoligonoReferencia, junquillo.NombrePoligonoReferencia) != null)
                        {
                            Poligono referencia = _model.getByTipoAndName(junquillo.TipoPoligonoReferencia, junquillo.NombrePoligonoReferencia);
                            if (junquillo.TipoPosicion.Equals(TipoPosition.Superior) || junquillo.TipoPosicion.Equals(TipoPosition.Inferior))
                            {
                                // Horizontal junquillos take the reference's inner width, vertical
                                // ones its inner height; their thickness is their own depth.
                                junquillo.Ancho = referencia.AreaInteriorReferencia.X;
                                junquillo.Alto = junquillo.Profundidad;
                            }
                            else if (junquillo.TipoPosicion.Equals(TipoPosition.Derecha) || junquillo.TipoPosicion.Equals(TipoPosition.Izquierda))
                            {
                                junquillo.Ancho = junquillo.Profundidad;
                                junquillo.Alto = referencia.AreaInteriorReferencia.Y;
                            }

                            junquillo.CentroReferencia = new Point_3D(referencia.CentroReferencia.X, referencia.CentroReferencia.Y, 0);//centro del cristal
                            // The opening left inside the junquillo is the reference opening minus
                            // two depths: 780 by 980 with a depth of 20 leaves 740 by 940, which
                            // glass referencing this junquillo will fill.
                            junquillo.AreaInteriorReferencia = new Size_3D(referencia.AreaInteriorReferencia.X - junquillo.Profundidad * 2, referencia.AreaInteriorReferencia.Y - junquillo.Profundidad * 2, 0);//interior del cristal

                            // The junquillo is placed against the reference opening, so each piece
                            // lands on its edge of that inner rectangle.
                            DibuixaJunquillo(junquillo, referencia.CentroReferencia.X, referencia.CentroReferencia.Y, referencia.AreaInteriorReferencia.X, referencia.AreaInteriorReferencia.Y);
                        }
                        else
                        {
                            // Without a usable reference the junquillo lines the whole frame
                            // opening and is centred on the canvas rather than on the frame's
                            // possibly shifted centre.
                            if (junquillo.TipoPosicion.Equals(TipoPosition.Superior) || junquillo.TipoPosicion.Equals(TipoPosition.Inferior))
                            {
                                junquillo.Ancho = areaMarcoAncho;
                                junquillo.Alto = junquillo.Profundidad;
                            }
                            else if (junquillo.TipoPosicion.Equals(TipoPosition.Derecha) || junquillo.TipoPosicion.Equals(TipoPosition.Izquierda))
                            {
                                junquillo.Ancho = junquillo.Profundidad;
                                junquillo.Alto = areaMarcoAlto;
                            }
                            junquillo.CentroReferencia = new Point_3D(_canvas.Width / 2, _canvas.Height / 2, 0);//centro del cristal
                            junquillo.AreaInteriorReferencia = new Size_3D(areaMarcoAncho - junquillo.Profundidad * 2, areaMarcoAlto - junquillo.Profundidad * 2, 0);//interior del cristal

                            DibuixaJunquillo(junquillo, _canvas.Width / 2, _canvas.Height / 2, areaMarcoAncho, areaMarcoAlto);
                        }
                    }
                }


                // Glass and panels come after all profiles so they fill openings already recorded
                // by frames, sashes and junquillos.
                if (_model.ContainsTipo(TipoPoligono.Vidrio) || _model.ContainsTipo(TipoPoligono.Panel))
                {

                    CollectionPoligonos vidrios = _model.getByTipo(TipoPoligono.Vidrio);
                    foreach (Poligono vidrio in vidrios)
                    {
                        // Interior glass with a reference name is stretched to that piece's inner
                        // area and centred on its stored centre; the lookup result is used without
                        // a null test.
                        if (vidrio.NombrePoligonoReferencia.Length > 0 && vidrio.TipoPosicion.Equals(TipoPosition.Interior))
                        {
                            Poligono referencia = _model.getByTipoAndName(vidrio.TipoPoligonoReferencia, vidrio.NombrePoligonoReferencia);
                            vidrio.Ancho = referencia.AreaInteriorReferencia.X;
                            vidrio.Alto = referencia.AreaInteriorReferencia.Y;
                            DibuixaVidres(vidrio, referencia.CentroReferencia.X, referencia.CentroReferencia.Y);
                        }
                        else if (vidrio.TipoPosicion.Equals(TipoPosition.Interior))
                        {
                            // Interior glass without a reference fills the frame opening at the
                            // canvas centre.
                            vidrio.Ancho = areaMarcoAncho;
                            vidrio.Alto = areaMarcoAlto;
                            DibuixaVidres(vidrio, _canvas.Width / 2, _canvas.Height / 2);
                        }
                        else if (vidrio.TipoPosicion.Equals(TipoPosition.Absoluta))
                        {
                            // Absoluta glass keeps its existing Ancho and Alto and is centred on
                            // its own stored position; glass with any other position is not drawn.
                            DibuixaVidres(vidrio, vidrio.Posicion.X, vidrio.Posicion.Y);
                        }
                    }

                    // Panels follow the same three placement rules as glass and are drawn after
                    // it, so they stack above glass in the same opening.
                    CollectionPoligonos Panels = _model.getByTipo(TipoPoligono.Panel);
                    if (Panels != null)
                    {

                        foreach (Poligono panel in Panels)
                        {
                            if (panel.NombrePoligonoReferencia.Length > 0 && panel.TipoPosicion.Equals(TipoPosition.Interior))
                            {
                                Poligono referencia = _model.getByTipoAndName(panel.TipoPoligonoReferencia, panel.NombrePoligonoReferencia);
                                panel.Ancho = referencia.AreaInteriorReferencia.X;
                                panel.Alto = referencia.AreaInteriorReferencia.Y;
                                DibuixaVidres(panel, referencia.CentroReferencia.X, referencia.CentroReferencia.Y);
                            }
                            else if (panel.TipoPosicion.Equals(TipoPosition.Interior))
                            {
                                panel.Ancho = areaMarcoAncho;
                                panel.Alto = areaMarcoAlto;
                                DibuixaVidres(panel, _canvas.Width / 2, _canvas.Height / 2);
                            }
                            else if (panel.TipoPosicion.Equals(TipoPosition.Absoluta))
                            {
                                DibuixaVidres(panel, panel.Posicion.X, panel.Posicion.Y);
                            }
                        }
                    }
                }

                // Opening marks are added last so, at equal z-index, they render above every
                // polygon of the model.
                foreach (Line linea in lineas)
                {
                    _canvas.Children.Add(linea);
                }
            }
            else if (_model.TipoModelo.Equals(TipoModelo.Vidre))
            {
                // A Vidre model draws only its Interior glass piece, centred on the canvas.
                if (_model.ContainsTipo(TipoPoligono.Vidrio))
                {
                    Poligono vidrio = _model.getByTipoAndPosicion(TipoPoligono.Vidrio, TipoPosition.Interior);
                    if (vidrio != null)
                    {
                        // With an image the glass takes the image's dimensions; without one it
                        // takes the model's outline size.
                        if (vidrio.Imagen != null)
                        {
                            vidrio.Ancho = _model.DimensionesImagen.X;
                            vidrio.Alto = _model.DimensionesImagen.Y;
                        }
                        else
                        {
                            vidrio.Ancho = _model.Dimensiones.X;
                            vidrio.Alto = _model.Dimensiones.Y;
                        }
                        DibuixaVidres(vidrio, _canvas.Width / 2, _canvas.Height / 2);
                    }
                }
            }
            else if (_model.TipoModelo.Equals(TipoModelo.Persiana) && !_model.ContainsTipo(TipoPoligono.Imagen))
            {
                // A Persiana model without an Imagen piece draws only its Interior grille; the
                // lookup result is used without a null test.
                if (_model.ContainsTipo(TipoPoligono.RejillaPersiana))
                {
                    Poligono rejilla = _model.getByTipoAndPosicion(TipoPoligono.RejillaPersiana, TipoPosition.Interior);
                    rejilla.Ancho = _model.Dimensiones.X;
                    rejilla.Alto = _model.Dimensiones.Y;
                    // The centre is set before drawing because PaintPoligono places the grille's
                    // horizontal slat lines from CentroReferencia.
                    rejilla.CentroReferencia = new Point_3D();
                    rejilla.CentroReferencia.X = _canvas.Width / 2;
                    rejilla.CentroReferencia.Y = _canvas.Height / 2;
                    DibuixaVidres(rejilla,_canvas.Width/2,_canvas.Height/2);
                }
            }
            else if (_model.TipoModelo.Equals(TipoModelo.Mosquitera) && _model.TipoModelo.Equals(TipoModelo.Imagen))
            {
                if (_model.ContainsTipo(TipoPoligono.Imagen))
                {
                    Poligono imagen = _model.getByTipoAndPosicion(TipoPoligono.Imagen, TipoPosition.Interior);
                    if (imagen != null && imagen.Imagen != null)
                    {
                        imagen.ImageContainer.Width = _model.Dimensiones.X/_model.ScalaX;
                        imagen.ImageContainer.Height = _model.Dimensiones.Y/_model.ScalaY;
                        PaintImagePoligon(imagen, 0, 0);
                    }
                }
            }
            else if (_model.TipoModelo.Equals(TipoModelo.Mallorquina) && !_model.ContainsTipo(TipoPoligono.Imagen))
            {
                // The Mallorquina branch repeats the cover strip, persiana box lookup, frame and
                // sash steps of the first branch, with the differences noted below.
                if (_model.ContainsTipo(TipoPoligono.TapajuntaExt))
                {
                    CollectionPoligonos tapajuntaExternas = _model.getByTipo(TipoPoligono.TapajuntaExt);
                    foreach (Poligono tapajuntaExterna in tapajuntaExternas)
                    {

                        if (tapajuntaExterna.TipoPosicion.Equals(TipoPosition.Superior) || tapajuntaExterna.TipoPosicion.Equals(TipoPosition.Inferior))
                        {
                            if (tapajuntaExterna.AnguloA + tapajuntaExterna.AnguloD > 0)
                                tapajuntaExterna.Ancho = _model.Dimensiones.X + (tapajuntaExterna.AnguloA + tapajuntaExterna.AnguloB);
                            else
                                tapajuntaExterna.Ancho = _model.Dimensiones.X + tapajuntaExterna.Profundidad * 2;
                            tapajuntaExterna.Alto = tapajuntaExterna.Profundidad;
                        }
                        else if (tapajuntaExterna.TipoPosicion.Equals(TipoPosition.Derecha) || tapajuntaExterna.TipoPosicion.Equals(TipoPosition.Izquierda))
                        {
                            tapajuntaExterna.Ancho = tapajuntaExterna.Profundidad;
                            tapajuntaExterna.Alto = _model.Dimensiones.Y + tapajuntaExterna.Profundidad * 2 - (tapajuntaExterna.AnguloC + tapajuntaExterna.AnguloD);
                        }
                        DibuixaTapajunts(tapajuntaExterna);
                    }
                }


                if (_model.ContainsTipo(TipoPoligono.Tapajunta))
                {
                    CollectionPoligonos tapajuntas = _model.getByTipo(TipoPoligono.Tapajunta);
                    foreach (Poligono tapajunta in tapajuntas)
                    {
                        if (tapajunta.TipoPosicion.Equals(TipoPosition.Superior) || tapajunta.TipoPosicion.Equals(TipoPosition.Inferior))
                        {
                            if (tapajunta.AnguloA + tapajunta.AnguloD > 0)
                                tapajunta.Ancho = _model.Dimensiones.X + (tapajunta.AnguloA + tapajunta.AnguloB);
                            else
                                tapajunta.Ancho = _model.Dimensiones.X + tapajunta.Profundidad * 2;
                            tapajunta.Alto = tapajunta.Profundidad;
                        }
                        else if (tapajunta.TipoPosicion.Equals(TipoPosition.Derecha) || tapajunta.TipoPosicion.Equals(TipoPosition.Izquierda))
                        {
                            tapajunta.Ancho = tapajunta.Profundidad;
                            tapajunta.Alto = _model.Dimensiones.Y + tapajunta.Profundidad * 2 - (tapajunta.AnguloC + tapajunta.AnguloD);
                        }
                        DibuixaTapajunts(tapajunta);
                    }
                }



                // Unlike the first branch, no persiana box is drawn here, but if one exists its
                // stored area and centre, from any earlier pass, still decide where the frame
                // goes.
                Poligono marcoAlfeizer = null;
                if (_model.ContainsTipo(TipoPoligono.Persiana))
                {
                    //estamos pintando la persiana
                    marcoAlfeizer = _model.getByTipoAndPosicion(TipoPoligono.Persiana, TipoPosition.Superior);
                }

                double marcoAncho = 0;
                double marcoAlto = 0;

                double centroX = 0;
                double centroY = 0;

                if (marcoAlfeizer == null)
                {
                    marcoAncho = _model.Dimensiones.X;
                    marcoAlto = _model.Dimensiones.Y;
                    centroX = _canvas.Width / 2;
                    centroY = _canvas.Height / 2;

                }
                else
                {
                    marcoAncho = marcoAlfeizer.AreaInteriorReferencia.X;
                    marcoAlto = marcoAlfeizer.AreaInteriorReferencia.Y;
                    centroX = marcoAlfeizer.CentroReferencia.X;
                    centroY = marcoAlfeizer.CentroReferencia.Y;
                }

                double areaMarcoAncho = marcoAncho;
                double areaMarcoAlto = marcoAlto;

                bool IsMarco = false;
                // Frame pieces are sized and centred exactly as in the first branch.
                if (_model.ContainsTipo(TipoPoligono.Marco))
                {
                    IsMarco = true;
                    CollectionPoligonos marcos = _model.getByTipo(TipoPoligono.Marco);

                    double sizeRight = 0.0, sizeLeft = 0.0, sizeTop = 0.0, sizeDown = 0.0;

                    foreach (Poligono marco in marcos)
                    {
                        if (marco.TipoPosicion.Equals(TipoPosition.Superior) || marco.TipoPosicion.Equals(TipoPosition.Inferior))
                        {
                            marco.Ancho = marcoAncho;
                            marco.Alto = marco.Profundidad;
                            areaMarcoAlto -= marco.Alto;

                            if (marco.TipoPosicion.Equals(TipoPosition.Superior))
                                sizeTop = marco.Alto;
                            if (marco.TipoPosicion.Equals(TipoPosition.Inferior))
                                sizeDown = marco.Alto;
                        }
                        else if (marco.TipoPosicion.Equals(TipoPosition.Derecha) || marco.TipoPosicion.Equals(TipoPosition.Izquierda))
                        {
                            marco.Ancho = marco.Profundidad;
                            marco.Alto = marcoAlto;
                            areaMarcoAncho -= marco.Ancho;

                            if (marco.TipoPosicion.Equals(TipoPosition.Derecha))
                                sizeRight = marco.Ancho;
                            if (marco.TipoPosicion.Equals(TipoPosition.Izquierda))
                                sizeLeft = marco.Ancho;
                        }
                        DibuixaMarcos(marco, centroX, centroY, marcoAncho, marcoAlto);
                    }

                    double cntrY = centroY + (sizeTop / 2 - sizeDown / 2) / _model.ScalaY;
                    double cntrX = centroX + (sizeLeft / 2 - sizeRight / 2) / _model.ScalaX;

                    //diferentes marcos para distintos cristales
                    foreach (Poligono marco in marcos)
                    {
                        marco.CentroReferencia = new Point_3D(cntrX, cntrY, 0);
                        marco.AreaInteriorReferencia = new Size_3D(areaMarcoAncho, areaMarcoAlto, 0);
                    }
                }



                List<Line> lineas = new List<Line>();

                //Hoja
                if (_model.ContainsTipo(TipoPoligono.Hoja))
                {
                    CollectionPoligonos hojas = _model.getByTipo(TipoPoligono.Hoja);
                    if (hojas != null && hojas.Count > 0 && _model.NumeroHojas > 0)
                    {
                        // Sash width is taken from the frame opening before the loop below starts
                        // shrinking areaMarcoAncho.
                        double hojaAncho = areaMarcoAncho / _model.NumeroHojas;
                        double hojaAlto = areaMarcoAlto;

                        double centreY = _canvas.Height / 2;
                        double centreX = _canvas.Width / 2;

                        if (IsMarco)
                        {
                            CollectionPoligonos marcos = _model.getByTipo(TipoPoligono.Marco);
                            Poligono dmyMarco = marcos.First();
                            centreY = dmyMarco.CentroReferencia.X;
                            centreX = dmyMarco.CentroReferencia.Y;
                        }

                        double holgura = 0;

                        if (_model.TipoModelo.Equals(TipoModelo.Corredera))
                        {
                            Poligono hojaDerechaRight = _model.getByTipoAndName(TipoPoligono.Hoja, "Hoja_0_2");//0 corregido delante de hoja 1161
                            holgura = hojaDerechaRight.Profundidad / 2;
                        }

                        hojaAncho = hojaAncho + holgura;
                        double hojaY = centreX;
                        double hojaX = centreY - areaMarcoAncho / _model.ScalaX / 2 + hojaAncho / _model.ScalaX / 2;
                        double tempHojaAncho = hojaAncho;
                        double tempHojaAlto = hojaAlto;

                        for (int i = 0; i < _model.NumeroHojas; i++)
                        {
                            //CreateHoja;
                            Poligono SuperiorLeft = _model.getByTipoAndName(TipoPoligono.Hoja, "Hoja_" + i + "_0"); ;
                            SuperiorLeft.Ancho = hojaAncho;

                            SuperiorLeft.Alto = SuperiorLeft.Profundidad;

                            tempHojaAlto -= SuperiorLeft.Profundidad;
                            // These calls use hojaAlto, fixed before the loop, because
                            // areaMarcoAlto is reduced inside the loop in this branch.
                            DibuixaHojas(SuperiorLeft, hojaX, hojaY, hojaAncho, hojaAlto);

                            Poligono InferiorRight = _model.getByTipoAndName(TipoPoligono.Hoja, "Hoja_" + i + "_1");
                            InferiorRight.Ancho = hojaAncho;
                            InferiorRight.Alto = InferiorRight.Profundidad;
                            tempHojaAlto -= InferiorRight.Profundidad;
                            DibuixaHojas(InferiorRight, hojaX, hojaY, hojaAncho, hojaAlto);

                            Poligono Left = _model.getByTipoAndName(TipoPoligono.Hoja, "Hoja_" + i + "_2");

                            Left.Ancho = Left.Profundidad;

                            Left.Alto = hojaAlto;
                            tempHojaAncho -= Left.Profundidad;
                            DibuixaHojas(Left, hojaX, hojaY, hojaAncho, hojaAlto);

                            Poligono Right = _model.getByTipoAndName(TipoPoligono.Hoja, "Hoja_" + i + "_3");

                            Right.Ancho = Right.Profundidad;

                            Right.Alto = hojaAlto;
                            tempHojaAncho -= Right.Profundidad;
                            DibuixaHojas(Right, hojaX, hojaY, hojaAncho, hojaAlto);


                            // Each sash removes its side widths and its top and bottom heights
                            // from the frame opening, so after the loop the opening is reduced
                            // once per sash: 880 with two sashes of 50 wide sides ends at 880 -
                            // 100 - 100 = 680.
                            areaMarcoAncho = areaMarcoAncho - Right.Ancho-Left.Ancho;
                            areaMarcoAlto = areaMarcoAlto - SuperiorLeft.Alto-InferiorRight.Alto;


                            //centroReferencia
                            Point_3D Centro = new Point_3D(hojaX + ((Right.Ancho / 2) - (Left.Ancho / 2)) / _model.ScalaX, hojaY + ((SuperiorLeft.Alto / 2) - (InferiorRight.Alto / 2)) / _model.ScalaY, 0);
                            Size_3D area = new Size_3D(tempHojaAncho, tempHojaAlto, 0);

                            SuperiorLeft.CentroReferencia = Centro;
                            SuperiorLeft.AreaInteriorReferencia = area;

                            InferiorRight.CentroReferencia = Centro;
                            InferiorRight.AreaInteriorReferencia = area;

                            Left.CentroReferencia = Centro;
                            Left.AreaInteriorReferencia = area;

                            Right.CentroReferencia = Centro;
                            Right.AreaInteriorReferencia = area;

                            tempHojaAncho = hojaAncho;
                            tempHojaAlto = hojaAlto;

                            if (i == 0)
                                hojaX += (hojaAncho - holgura * 2) / _model.ScalaX;
                            else
                                hojaX += (hojaAncho - holgura) / _model.ScalaX;


                            lineas.AddRange(PaintLineas(SuperiorLeft, InferiorRight, Right, Left, _model.TipoApertura, (i + 1) % 2 == 0));
                        }
                    }
                }


                //Junquillo
                if (_model.ContainsTipo(TipoPoligono.Junquillo))
                {
                    CollectionPoligonos junquillos = _model.getByTipo(TipoPoligono.Junquillo);
                    foreach (Poligono junquillo in junquillos)
                    {
                        // Here a reference name alone selects the reference branch; the lookup
                        // result is used without a null test, so the named piece must exist.
                        // Without a name, the junquillo uses the opening reduced by the sash loop
                        // above.
                        if (junquillo.NombrePoligonoReferencia.Length > 0)
                        {
                            Poligono referencia = _model.getByTipoAndName(junquillo.TipoPoligonoReferencia, junquillo.NombrePoligonoReferencia);
                            if (junquillo.TipoPosicion.Equals(TipoPosition.Superior) || junquillo.TipoPosicion.Equals(TipoPosition.Inferior))
                            {
                                junquillo.Ancho = referencia.AreaInteriorReferencia.X;
                                junquillo.Alto = junquillo.Profundidad;
                            }
                            else if (junquillo.TipoPosicion.Equals(TipoPosition.Derecha) || junquillo.TipoPosicion.Equals(TipoPosition.Izquierda))
                            {
                                junquillo.Ancho = junquillo.Profundidad;
                                junquillo.Alto = referencia.AreaInteriorReferencia.Y;
                            }

                            junquillo.CentroReferencia = new Point_3D(referencia.CentroReferencia.X, referencia.CentroReferencia.Y, 0);//centro del cristal
                            junquillo.AreaInteriorReferencia = new Size_3D(referencia.AreaInteriorReferencia.X - junquillo.Profundidad * 2, referencia.AreaInteriorReferencia.Y - junquillo.Profundidad * 2, 0);//interior del cristal

                            DibuixaJunquillo(junquillo, referencia.CentroReferencia.X, referencia.CentroReferencia.Y, referencia.AreaInteriorReferencia.X, referencia.AreaInteriorReferencia.Y);
                        }
                        else
                        {
                            if (junquillo.TipoPosicion.Equals(TipoPosition.Superior) || junquillo.TipoPosicion.Equals(TipoPosition.Inferior))
                            {
                                junquillo.Ancho = areaMarcoAncho;
                                junquillo.Alto = junquillo.Profundidad;
                            }
                            else if (junquillo.TipoPosicion.Equals(TipoPosition.Derecha) || junquillo.TipoPosicion.Equals(TipoPosition.Izquierda))
                            {
                                junquillo.Ancho = junquillo.Profundidad;
                                junquillo.Alto = areaMarcoAlto;
                            }
                            junquillo.CentroReferencia = new Point_3D(_canvas.Width / 2, _canvas.Height / 2, 0);//centro del cristal
                            junquillo.AreaInteriorReferencia = new Size_3D(areaMarcoAncho - junquillo.Profundidad * 2, areaMarcoAlto - junquillo.Profundidad * 2, 0);//interior del cristal

                            DibuixaJunquillo(junquillo, _canvas.Width / 2, _canvas.Height / 2, areaMarcoAncho, areaMarcoAlto);
                        }
                    }
                }


                //Mallorquina
                if (_model.ContainsTipo(TipoPoligono.Mallorquina))
                {
                    // Mallorquina slats fill the opening recorded by their referenced piece and
                    // are drawn after the junquillos that provide it.
                    CollectionPoligonos mallorquinas = _model.getByTipo(TipoPoligono.Mallorquina);
                    foreach (Poligono mallorquina in mallorquinas)
                    {
                        // Only Interior pieces with a reference name are drawn; others are skipped
                        // without any fallback.
                        if (mallorquina.NombrePoligonoReferencia.Length > 0 && mallorquina.TipoPosicion.Equals(TipoPosition.Interior))
                        {
                            Poligono junquillo = _model.getByTipoAndName(mallorquina.TipoPoligonoReferencia, mallorquina.NombrePoligonoReferencia);
                            mallorquina.Ancho = junquillo.AreaInteriorReferencia.X;
                            mallorquina.Alto = junquillo.AreaInteriorReferencia.Y;
                            // The centre is copied before drawing because PaintPoligono positions
                            // the slat lines from CentroReferencia, not from Posicion.
                            mallorquina.CentroReferencia = new Point_3D();
                            mallorquina.CentroReferencia.X = junquillo.CentroReferencia.X;
                            mallorquina.CentroReferencia.Y = junquillo.CentroReferencia.Y;
                            DibuixaVidres(mallorquina, junquillo.CentroReferencia.X, junquillo.CentroReferencia.Y);
                        }
                    }                
                }

                // As in the first branch, the collected opening marks go on top of all polygons.
                foreach (Line linea in lineas)
                {
                    _canvas.Children.Add(linea);
                }
            }
            else if ((_model.TipoModelo == TipoModelo.Imagen) || (_model.ContainsTipo(TipoPoligono.Imagen)))
            {
                // Reached for Imagen models and for any model holding an Imagen piece that no
                // earlier branch took; only the Interior image piece is drawn.
                Poligono imagen = _model.getByTipoAndPosicion(TipoPoligono.Imagen, TipoPosition.Interior);
                if (imagen != null && imagen.Imagen != null)
                {
                    // The image element is sized from the image dimensions in canvas units and
                    // placed at the canvas origin.
                    imagen.ImageContainer.Width = _model.DimensionesImagen.X/_model.ScalaX;
                    imagen.ImageContainer.Height = _model.DimensionesImagen.Y /_model.ScalaX;
                    PaintImagePoligon(imagen, 0, 0);
                  
                }
                else //no imagen 
                {
                   // Without a usable image the branch shows the same centred message as
                   // ClearModel, replacing anything already on the canvas.
                   TextBlock noImageTextBlock = new TextBlock();
                   noImageTextBlock.Width = 150;
                   noImageTextBlock.HorizontalAlignment = HorizontalAlignment.Center;
                   noImageTextBlock.Text = TelleZo.Resources.idiomas.idiomas.no_hay_imagen_disponible;
                  
                   if (_canvas.Background == null)//transparente
                        noImageTextBlock.Foreground = Brushes.White;
                    else if (_canvas.Background == Brushes.White)//blanco
                        noImageTextBlock.Foreground = Brushes.Black;                     
                    noImageTextBlock.FontSize = 12;
                    noImageTextBlock.FontWeight = FontWeights.Bold;
                    Canvas.SetLeft(noImageTextBlock, _canvas.Width / 2 - noImageTextBlock.Width/2);
                    _canvas.Children.Clear();
                    _canvas.Children.Add(noImageTextBlock);

                }
          
            }
            else
            {
                // Any other model type shows the same message, so an unknown type leaves the
                // canvas with exactly one text block.
                TextBlock noImageTextBlock = new TextBlock();
                noImageTextBlock.Width = 150;
                noImageTextBlock.HorizontalAlignment = HorizontalAlignment.Center;
                noImageTextBlock.Text = TelleZo.Resources.idiomas.idiomas.no_hay_imagen_disponible;
                if (_canvas.Background == null)//transparente
                    noImageTextBlock.Foreground = Brushes.White;
                else if (_canvas.Background == Brushes.White)//blanco
                    noImageTextBlock.Foreground = Brushes.Black;
                noImageTextBlock.FontSize = 12;
                noImageTextBlock.FontWeight = FontWeights.Bold;
                Canvas.SetLeft(noImageTextBlock, _canvas.Width / 2 - noImageTextBlock.Width / 2);
                _canvas.Children.Clear();
                _canvas.Children.Add(noImageTextBlock);

            }
        }
        #region buildPoligon

        /// <summary>
        /// Cover strips are placed around the full model outline at the canvas centre with ext
        /// true, which pushes each strip outside its edge of that outline.
        /// </summary>
        public void DibuixaTapajunts(Poligono pol)
        {
            pol.Puntos.Clear();
            GeneraPoints(pol, _canvas.Width / 2, _canvas.Height / 2, _model.Dimensiones.X, _model.Dimensiones.Y, true);
            PaintPoligono(pol);
        }

        /// <summary>
        /// The persiana box uses the same full outline as the cover strips but with ext false, so
        /// it sits inside the outline against its own edge.
        /// </summary>
        public void DibuixaCajonPersiana(Poligono pol)
        {
            pol.Puntos.Clear();
            GeneraPoints(pol, _canvas.Width / 2, _canvas.Height / 2, _model.Dimensiones.X, _model.Dimensiones.Y, false);
            PaintPoligono(pol);
        }

        /// <summary>
        /// Frame pieces are placed against the given outer rectangle; the centre and area come from
        /// the caller, which is how frames follow a persiana box.
        /// </summary>
        public void DibuixaMarcos(Poligono pol, double centroX, double centroY, double areaAncho, double areaAlto)
        {
            pol.Puntos.Clear();
            GeneraPoints(pol, centroX, centroY, areaAncho, areaAlto, false);
            PaintPoligono(pol);
        }

        /// <summary>
        /// Sash pieces are placed against a rectangle one sash wide centred on the sash centre, so
        /// the four pieces outline that sash.
        /// </summary>
        public void DibuixaHojas(Poligono pol, double centroX, double centroY, double areaAncho, double areaAlto)
        {
            pol.Puntos.Clear();
            GeneraPoints(pol, centroX, centroY, areaAncho, areaAlto, false);
            PaintPoligono(pol);
        }

        /// <summary>
        /// Junquillos are placed against their reference opening so each one lines its edge of that
        /// opening.
        /// </summary>
        public void DibuixaJunquillo(Poligono pol, double centroX, double centroY, double areaAncho, double areaAlto)
        {
            pol.Puntos.Clear();
            GeneraPoints(pol, centroX, centroY, areaAncho, areaAlto, false);
            PaintPoligono(pol);
        }

        /// <summary>
        /// The piece's own Ancho and Alto serve as the area, so an Interior piece, which
        /// GeneraPoints draws from the area's corner, exactly covers that area.
        /// </summary>
        public void DibuixaVidres(Poligono pol, double centroX, double centroY)
        {
            pol.Puntos.Clear();
            GeneraPoints(pol, centroX, centroY, pol.Ancho, pol.Alto, false);
            PaintPoligono(pol);
        }

        /// <summary>
        /// Like DibuixaVidres but always centred on the canvas, with the piece's own size as the
        /// area.
        /// </summary>
        public void DibuixaRejillaPersiana(Poligono pol)
        {
            pol.Puntos.Clear();
            GeneraPoints(pol, _canvas.Width / 2, _canvas.Height / 2, pol.Ancho, pol.Alto, false);
            PaintPoligono(pol);
        }


        /// <summary>
        /// Obtener los planos a escala y preparados para pintar en canvas
        /// </summary>
        /// <param name="poligono"></param>
        /// <param name="centerX"></param>
        /// <param name="centerY"></param>
        /// <param name="areaAncho"></param>
        /// <param name="areaAlto"></param>
        /// <param name="ext"></param>
        public void GeneraPoints(Poligono poligono, double centerX, double centerY, double areaAncho, double areaAlto, bool ext)
        {
            // Builds four vertices relative to a local origin and stores that origin in Posicion;
            // PaintPoligono later translates the polygon by Posicion, so the vertices never
            // contain the absolute placement.
            double vertex_1_x = 0, vertex_1_y = 0, vertex_2_x = 0, vertex_2_y = 0, vertex_3_x = 0, vertex_3_y = 0,vertex4X=0,vertex4Y=0;
            double posx = 0, posy = 0;
            // The area arrives in model units and is converted here once; the piece's own Ancho,
            // Alto and angle cuts are converted separately in each case.
            areaAncho /= _model.ScalaX;
            areaAlto /= _model.ScalaY;
            // Any other position, such as Interior or Absoluta, falls through
            // to a plain rectangle.
            switch (poligono.TipoPosicion)
            {
                //superior
                case TipoPosition.Superior:                  
                    // Superior pieces sit against the area edge with the larger canvas Y: centre
                    // (300, 200), area 200 by 240 canvas units, Alto 60 and ScalaY 5 give origin
                    // (200, 200 + 120 - 12) = (200, 308).
                    posx = centerX - areaAncho / 2;
                    posy = centerY +  areaAlto / 2 - poligono.Alto / _model.ScalaY;
                    // With ext the piece moves a full height past that edge and shifts toward
                    // smaller X by AnguloA, or by its height when AnguloD is zero, so a strip
                    // widened by two depths overhangs both sides equally.
                    if (ext) {
                        posy += poligono.Alto / _model.ScalaY; //traslada una posicion abajo 
                        if(poligono.AnguloD>0)  posx -= poligono.AnguloA / _model.ScalaY;
                        else posx -= poligono.Alto / _model.ScalaY; ;
                    }                   
                    // Corners A and B are cut on the y = 0 edge and C and D on the opposite edge:
                    // Ancho 1000, Alto 60, A = B = 60, ScalaX 5 gives (12, 0), (188, 0), (200,
                    // 12), (0, 12), a trapezoid for mitred corners.
                    vertex_1_x = poligono.AnguloA / _model.ScalaX;
                    vertex_1_y = 0;
                    vertex_2_x = (poligono.Ancho - poligono.AnguloB) / _model.ScalaX;

                    vertex_2_y = 0;
                    vertex_3_x = (poligono.Ancho - poligono.AnguloC) / _model.ScalaX;

                    vertex_3_y = poligono.Alto / _model.ScalaY;
                    vertex4X = poligono.AnguloD / _model.ScalaX;
                    vertex4Y = poligono.Alto / _model.ScalaY;

                    break;

                //inferior
                case TipoPosition.Inferior:                   
                    // Inferior pieces sit against the area edge with the smaller canvas Y,
                    // starting at the area's corner; ext moves them one height further out.
                    posx = centerX - areaAncho / 2;
                    posy = centerY - areaAlto / 2;
                    if (ext)
                    {
                        posy -= poligono.Alto / _model.ScalaY; //traslada una posicion abajo 
                        if (poligono.AnguloD > 0) posx -= poligono.AnguloA / _model.ScalaY;
                        else posx -= poligono.Alto / _model.ScalaY;
                    }                 
                    // The vertices mirror the Superior order, so the D and C cuts fall on the y =
                    // 0 edge and A and B on the far edge.
                    vertex_1_x = poligono.AnguloD / _model.ScalaX;
                    vertex_1_y = 0;
                    vertex_2_x = (poligono.Ancho - poligono.AnguloC) / _model.ScalaX;
                    vertex_2_y = 0;
                    vertex_3_x = (poligono.Ancho - poligono.AnguloB) / _model.ScalaX;
                    vertex_3_y = poligono.Alto / _model.ScalaY;
                    vertex4X = poligono.AnguloA / _model.ScalaX;
                    vertex4Y = poligono.Alto / _model.ScalaY;
                    break;

                //derecha
                case TipoPosition.Derecha:
                    // Derecha pieces sit against the larger-X edge: the origin is the area's right
                    // edge minus the piece's width.
                    posx = centerX + areaAncho / 2 - poligono.Ancho / _model.ScalaX; // trasllada una posicion logica a la izquierda
                    posy = centerY - areaAlto / 2;
                    // With ext the piece moves outside that edge and upward by its width minus
                    // AnguloD, so a side strip lengthened by two depths overhangs the top and
                    // bottom.
                    if (ext)
                    {
                        posx += poligono.Ancho / _model.ScalaX; //traslada una posicion abajo 
                        posy -= (poligono.Ancho-poligono.AnguloD) / _model.ScalaX;
                    }
                    
                    // Cut A is measured down the x = 0 side and B up from the bottom of that side,
                    // while the outer side stays straight.
                    vertex_1_x = 0;
                    vertex_1_y = poligono.AnguloA / _model.ScalaY;
                    vertex_2_x = poligono.Ancho / _model.ScalaX;

                    vertex_2_y = 0;
                    vertex_3_x = poligono.Ancho / _model.ScalaX;

                    vertex_3_y = poligono.Alto / _model.ScalaY;
                    vertex4X = 0;
                    vertex4Y=(poligono.Alto-poligono.AnguloB)/_model.ScalaY ;
                    break;

                //izquierda
                case TipoPosition.Izquierda:
                    // Izquierda pieces start at the area's smaller-X edge; with ext they move one
                    // width further out and up like the Derecha case.
                    posx = centerX - areaAncho / 2; // trasllada una posicion logica a la izquierda
                    posy = centerY - areaAlto / 2;
                    if (ext)
                    {
                        posx -= poligono.Ancho / _model.ScalaX; //traslada una posicion abajo 
                        posy -= (poligono.Ancho - poligono.AnguloD) / _model.ScalaX;
                    }
            
                    // Here the cuts sit on the x = Ancho side, the one facing the area's interior,
                    // mirroring the Derecha shape.
                    vertex_1_x = 0;
                    vertex_1_y = 0;
                    vertex_2_x= poligono.Ancho / _model.ScalaX;

                    vertex_2_y=poligono.AnguloA/_model.ScalaY ;
                    vertex_3_x= poligono.Ancho / _model.ScalaX;
                   
                    vertex_3_y = (poligono.Alto-poligono.AnguloB) / _model.ScalaY;
                    vertex4X = 0;
                    vertex4Y = poligono.Alto / _model.ScalaY;
                    break;

                // Interior, Absoluta and any other position give a plain Ancho by Alto rectangle
                // whose origin is the area's top-left corner in canvas coordinates.
                default:
                    posx = centerX - areaAncho / 2; // trasllada una posicion logica a la izquierda
                    posy = centerY - areaAlto / 2;
                    vertex_1_x = 0;
                    vertex_1_y = 0;
                    vertex_2_x = poligono.Ancho / _model.ScalaX;

                    vertex_2_y = 0;
                    vertex_3_x = poligono.Ancho / _model.ScalaX;

                    vertex_3_y = poligono.Alto / _model.ScalaY;
                    vertex4X = 0;
                    vertex4Y = poligono.Alto / _model.ScalaY;
                    break;
            }
            // The vertex order goes around the shape, so the resulting Polygon is a simple
            // quadrilateral; callers clear Puntos first, otherwise these four would be appended
            // after older points.
            poligono.Puntos.Add(new Point_3D(vertex_1_x, vertex_1_y, 0));
            poligono.Puntos.Add(new Point_3D(vertex_2_x, vertex_2_y, 0));
            poligono.Puntos.Add(new Point_3D(vertex_3_x, vertex_3_y, 0));
            poligono.Puntos.Add(new Point_3D(vertex4X, vertex4Y, 0));

            // Posicion becomes the canvas offset that PaintPoligono and PaintLineas read for this
            // piece.
            poligono.Posicion = new Point_3D(posx, posy, 0);

        }

        /// <summary>
        /// Painting of Point
        /// </summary>
        /// <param name="poligono"></param>
        public void PaintPoligono(Poligono poligono)
        {
            // The Polygon is added to the canvas before its properties are set, so its z-order
            // follows the order of PaintPoligono calls, not the order properties are assigned.
            Polygon myPolygon = new Polygon();
            _canvas.Children.Add(myPolygon);

            // Defaults: black outline and white fill; the branches below replace them, and any
            // glass case they leave untouched stays white.
            Brush colorLine = Brushes.Black;
            Brush colorPoli = Brushes.White;

            // A Border colour entry, when present, replaces the black outline.
            if (poligono.ContainsColorByTipoPosition(TipoPosition.Border))
            {
                colorLine = new SolidColorBrush(poligono.getColorByTipoPositionColor(TipoPosition.Border));
            }

            // Transparent glass with an image uses that image for Ventana and Corredera models
            // only when HasVidre is set, and always for other model types; a Ventana or Corredera
            // without HasVidre keeps the white default.
            if (poligono.TipoPoligono.Equals(TipoPoligono.Vidrio) && poligono.Transparency) //transparente + vidrio
            {
                if (poligono.Imagen != null)
                {
                    if ((Model.TipoModelo == TipoModelo.Ventana || Model.TipoModelo == TipoModelo.Corredera) && Model.HasVidre)
                    {
                        ImageBrush brush = new ImageBrush(poligono.ImageContainer.Source);
                        brush.TileMode = TileMode.FlipXY;
                        colorPoli = brush;
                    }
               
                    else if (Model.TipoModelo != TipoModelo.Ventana && Model.TipoModelo != TipoModelo.Corredera)
                    {
                        ImageBrush brush = new ImageBrush(poligono.ImageContainer.Source);
                        brush.TileMode = TileMode.FlipXY;
                        colorPoli = brush;
                    }
                }
                else
                {
                    //se trata de un vidrio que no tiene imagen ahora solo hay problemas con los vidres;
                    LinearGradientBrush grisMallorquina = new LinearGradientBrush();
                    // Without an image, transparent glass gets a diagonal gradient from the
                    // Interior colour through white at the midpoint back to the Interior colour;
                    // without HasVidre the glass is left see-through instead.
                    grisMallorquina.StartPoint = new System.Windows.Point(0, 0);
                    grisMallorquina.EndPoint = new System.Windows.Point(1, 1);

                    grisMallorquina.GradientStops.Add(new GradientStop(poligono.getColorByTipoPositionColor(TipoPosition.Interior), 0));
                    grisMallorquina.GradientStops.Add(new GradientStop(Brushes.White.Color, 0.5));
                    grisMallorquina.GradientStops.Add(new GradientStop(poligono.getColorByTipoPositionColor(TipoPosition.Interior), 1));

                    if (Model.HasVidre)
                        colorPoli = grisMallorquina;
                    else
                        colorPoli = Brushes.Transparent;
                }
            }

            else if (poligono.TipoPoligono.Equals(TipoPoligono.Vidrio) && !poligono.Transparency) //poligono vidre opac o imatge vidre opac
            {
                // Opaque glass follows the same image rules; without an image it gets a solid
                // Interior colour when HasVidre is set, and is transparent otherwise.
                if (poligono.Imagen != null)
                {
                    if ((Model.TipoModelo == TipoModelo.Ventana || Model.TipoModelo == TipoModelo.Corredera) && Model.HasVidre)
                    {
                        ImageBrush brush = new ImageBrush(poligono.ImageContainer.Source);
                        brush.TileMode = TileMode.FlipXY;
                        colorPoli = brush;
                    }
                    else if (Model.TipoModelo != TipoModelo.Ventana && Model.TipoModelo != TipoModelo.Corredera)
                    {
                        ImageBrush brush = new ImageBrush(poligono.ImageContainer.Source);
                        brush.TileMode = TileMode.FlipXY;
                        colorPoli = brush;
                    }
                }
                else
                {
                    // se trata de un vidrio/Panel que no tiene imagen, no es transparente
                    if (Model.HasVidre)
                        colorPoli = new SolidColorBrush(poligono.getColorByTipoPositionColor(TipoPosition.Interior));
                    else
                        colorPoli = Brushes.Transparent;
                }
            }

            else if (poligono.TipoPoligono.Equals(TipoPoligono.TapajuntaExt))
            {
                // The stripe colour is black unless the Interior colour is itself opaque black,
                // compared channel by channel, in which case white is used so stripes stay
                // visible.
                Color coColorAlterno = Brushes.Black.Color;

                if (poligono.getColorByTipoPositionColor(TipoPosition.Interior).A == Brushes.Black.Color.A && poligono.getColorByTipoPositionColor(TipoPosition.Interior).B == Brushes.Black.Color.B
                && poligono.getColorByTipoPositionColor(TipoPosition.Interior).G == Brushes.Black.Color.G && poligono.getColorByTipoPositionColor(TipoPosition.Interior).R == Brushes.Black.Color.R)
                {
                    coColorAlterno = Brushes.White.Color;
                }

                LinearGradientBrush grisMallorquina = new LinearGradientBrush();
                grisMallorquina.StartPoint = new System.Windows.Point(0, 0);
                grisMallorquina.EndPoint = new System.Windows.Point(1, 1);

                // Eleven pairs of stops along the diagonal: a sharp switch from the stripe colour
                // to the Interior colour within 0.01, then a gradual blend back to the stripe
                // colour over the next 0.06 to 0.08, giving repeated ramps.
                grisMallorquina.GradientStops.Add(new GradientStop(coColorAlterno, 0.01));
                grisMallorquina.GradientStops.Add(new GradientStop(poligono.getColorByTipoPositionColor(TipoPosition.Interior), 0.02));

                grisMallorquina.GradientStops.Add(new GradientStop(coColorAlterno, 0.08));
                grisMallorquina.GradientStops.Add(new GradientStop(poligono.getColorByTipoPositionColor(TipoPosition.Interior), 0.1));

                grisMallorquina.GradientStops.Add(new GradientStop(coColorAlterno, 0.18));
                grisMallorquina.GradientStops.Add(new GradientStop(poligono.getColorByTipoPositionColor(TipoPosition.Interior), 0.2));

                grisMallorquina.GradientStops.Add(new GradientStop(coColorAlterno, 0.28));
                grisMallorquina.GradientStops.Add(new GradientStop(poligono.getColorByTipoPositionColor(TipoPosition.Interior), 0.3));

                grisMallorquina.GradientStops.Add(new GradientStop(coColorAlterno, 0.38));
                grisMallorquina.GradientStops.Add(new GradientStop(poligono.getColorByTipoPositionColor(TipoPosition.Interior), 0.4));

                grisMallorquina.GradientStops.Add(new GradientStop(coColorAlterno, 0.48));
                grisMallorquina.GradientStops.Add(new GradientStop(poligono.getColorByTipoPositionColor(TipoPosition.Interior), 0.5));

                grisMallorquina.GradientStops.Add(new GradientStop(coColorAlterno, 0.58));
                grisMallorquina.GradientStops.Add(new GradientStop(poligono.getColorByTipoPositionColor(TipoPosition.Interior), 0.6));

                grisMallorquina.GradientStops.Add(new GradientStop(coColorAlterno, 0.68));
                grisMallorquina.GradientStops.Add(new GradientStop(poligono.getColorByTipoPositionColor(TipoPosition.Interior), 0.7));

                grisMallorquina.GradientStops.Add(new GradientStop(coColorAlterno, 0.78));
                grisMallorquina.GradientStops.Add(new GradientStop(poligono.getColorByTipoPositionColor(TipoPosition.Interior), 0.8));

                grisMallorquina.GradientStops.Add(new GradientStop(coColorAlterno, 0.88));
                grisMallorquina.GradientStops.Add(new GradientStop(poligono.getColorByTipoPositionColor(TipoPosition.Interior), 0.9));

                grisMallorquina.GradientStops.Add(new GradientStop(coColorAlterno, 0.98));
                grisMallorquina.GradientStops.Add(new GradientStop(poligono.getColorByTipoPositionColor(TipoPosition.Interior), 1));
                colorPoli = grisMallorquina;
            }

            else if (poligono.TipoPoligono.Equals(TipoPoligono.Imagen) && poligono.Imagen != null) //repintado de imagen Imagen
            { 
                // Image pieces are filled with their own image, mirrored when tiled.
                ImageBrush brush = new ImageBrush(poligono.ImageContainer.Source);
                brush.TileMode = TileMode.FlipXY;
                colorPoli = brush;
            }

            else if ((poligono.TipoPoligono.Equals(TipoPoligono.Mallorquina) || poligono.TipoPoligono.Equals(TipoPoligono.RejillaPersiana))) 
            {
                // Mallorquina and grille pieces use their texture when set, otherwise a solid
                // Interior colour.
                if (poligono.Textura != null)
                    colorPoli = poligono.Textura;
                else
                    colorPoli = new SolidColorBrush(poligono.getColorByTipoPositionColor(TipoPosition.Interior));

                //Mallorquina horizontal
                double altGr = 0.0;
                // One horizontal line every 80 model units of height: Alto 500 gives (int)6.25 = 6
                // lines at 80, 160 up to 480, each divided by ScalaY; heights below 80 get none.
                for (int i = 0; i < (int)(poligono.Alto / 80); i++)
                {
                    altGr += 80/Model.ScalaY;
                    Line myLine = new Line();
                    myLine.Stroke = Brushes.Black;
                    myLine.StrokeThickness =2;                      
                    myLine.X1 = 0;
                    myLine.X2 = poligono.Ancho / Model.ScalaX;
                    myLine.Y1 = altGr;
                    myLine.Y2 = altGr;
                    
                    TransformGroup transformGroup = new TransformGroup();
                    // Lines are shifted to the corner of an Ancho by Alto box centred on
                    // CentroReferencia, so they ignore Posicion and rely on the caller having set
                    // the centre.
                    TranslateTransform transform = new TranslateTransform(poligono.CentroReferencia.X - poligono.Ancho / 2 / Model.ScalaX, poligono.CentroReferencia.Y - poligono.Alto / 2 / Model.ScalaY);
                    transformGroup.Children.Add(transform);
                    myLine.RenderTransform = transformGroup;
                    Canvas.Children.Add(myLine);
                }
            }
            else // poligonos con color 
            {
                // Frames, sashes, junquillos, cover strips, boxes and panels get a solid Interior
                // colour.
                colorPoli = new SolidColorBrush(poligono.getColorByTipoPositionColor(TipoPosition.Interior));
            }

            // A thin outline keeps adjacent profiles distinguishable without hiding their fill.
            myPolygon.StrokeThickness = 0.2;
            myPolygon.Stroke = colorLine;

            // A texture only overrides the chosen fill when it carries an image source; otherwise
            // the colour or brush chosen above is kept.
            if (poligono.Textura != null) //pintado con textura
            {
                if (poligono.Textura.ImageSource != null)//pinta imatge
                    myPolygon.Fill = poligono.Textura;
                else myPolygon.Fill = colorPoli;//pinta fill
            }
            else
                myPolygon.Fill = colorPoli;

            // The Z coordinate of each vertex is dropped because the canvas is two-dimensional.
            PointCollection myPointCollection = new PointCollection();
            foreach (Point_3D p in poligono.Puntos)
            {
                myPointCollection.Add(new System.Windows.Point(p.X, p.Y));
            }
            myPolygon.Points = myPointCollection;

            // The polygon's vertices stay relative; the translation by Posicion places it on the
            // canvas.
            TransformGroup myTransformGroup = new TransformGroup();
            TranslateTransform myTranslateTransform = new TranslateTransform(poligono.Posicion.X, poligono.Posicion.Y);
            myTransformGroup.Children.Add(myTranslateTransform);
            myPolygon.RenderTransform = myTransformGroup;
            
            // The drawn shape and the owning model are stored on the piece so other code can reach
            // the visual from the Poligono.
            poligono.GraficObject = myPolygon;
            poligono.Parent = _model;

        }

        public void PaintImagePoligon(Poligono poligono, double posX, double posY)
        {
            // Nothing is drawn when the piece has no image element; otherwise that same element is
            // added to the canvas and translated to the requested point.
            if (poligono.ImageContainer != null)
            {
                _canvas.Children.Add(poligono.ImageContainer);
                
                TransformGroup myTransformGroup = new TransformGroup();
                TranslateTransform myTranslateTransform = new TranslateTransform(posX, posY);//posicion d'imatge
                myTransformGroup.Children.Add(myTranslateTransform);
                poligono.ImageContainer.RenderTransform = myTransformGroup;
            }
        }
        #endregion

        #region buildLines

        /// <summary>
        /// Builds, without adding them, the lines that mark how one sash opens; coordinates come
        /// from each piece's Posicion in canvas units plus its Ancho or Alto divided by the scale,
        /// and EsPar flips the mark for alternating sashes.
        /// </summary>
        public List<Line> PaintLineas(Poligono Superior, Poligono Inferior, Poligono Izquierdo, Poligono Derecho, TipoApertura tipoApertura, bool EsPar)
        {
            List<Line> lineas = new List<Line>();

            // A zero scale would turn every division below into an infinite coordinate, so no
            // marks are produced.
            if(_model.ScalaX==0 || _model.ScalaY==0)
                return lineas;

            // Positions whose text form is NaN, for example from an unsized canvas, are reset to
            // zero before any line uses them.
            if (Superior.Posicion.X.ToString()=="NeuN" || Superior.Posicion.X.ToString()=="NaN") Superior.Posicion.X=0;
            if (Superior.Posicion.Y.ToString()=="NeuN" || Superior.Posicion.Y.ToString()=="NaN") Superior.Posicion.Y=0;

            if (Inferior.Posicion.X.ToString()=="NeuN" || Inferior.Posicion.X.ToString()=="NaN") Inferior.Posicion.X=0;
            if (Inferior.Posicion.Y.ToString()=="NeuN" || Inferior.Posicion.Y.ToString()=="NaN") Inferior.Posicion.Y=0;

            if (Izquierdo.Posicion.X.ToString()=="NeuN" || Izquierdo.Posicion.X.ToString()=="NaN") Izquierdo.Posicion.X=0;
            if (Izquierdo.Posicion.Y.ToString()=="NeuN" || Izquierdo.Posicion.Y.ToString()=="NaN") Izquierdo.Posicion.Y=0;

            if (Derecho.Posicion.X.ToString()=="NeuN" || Derecho.Posicion.X.ToString()=="NaN") Superior.Posicion.X=0;
            if (Derecho.Posicion.Y.ToString()=="NeuN" || Derecho.Posicion.Y.ToString()=="NaN") Superior.Posicion.Y=0;

            // Side-hinged marks are two lines meeting on one vertical side at half height: for
            // odd-numbered sashes the point lies on the Derecho side's outer edge, for
            // even-numbered ones on the Izquierdo side's edge.
            if (tipoApertura.Equals(TipoApertura.Practicable) || tipoApertura.Equals(TipoApertura.PracticableIzquierda))
            {
                Line openLineTopBottom = new Line();
                openLineTopBottom.Stroke = Brushes.DarkBlue;
                openLineTopBottom.StrokeThickness = 1;

                // Not EsPar: from the Izquierdo slot's lower corner, at larger Y, to the middle of
                // the Derecho slot's outer edge.
                if (!EsPar)//dibuixa les 2 línies SI EN EL NÚMERO DE VENTANES NO HI HA INCLOENT 
                {
                    openLineTopBottom.X1 = Izquierdo.Posicion.X;
                    openLineTopBottom.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / _model.ScalaY;
                    openLineTopBottom.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                    openLineTopBottom.Y2 = Derecho.Posicion.Y + Derecho.Alto / 2 / _model.ScalaY;

                }
                else
                {

                    openLineTopBottom.X1 = Izquierdo.Posicion.X;
                    openLineTopBottom.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;
                    openLineTopBottom.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                    openLineTopBottom.Y2 = Derecho.Posicion.Y + Derecho.Alto / _model.ScalaY;
                }
                //creació de 2na línia
                Line openLineBottomTop = new Line();
                openLineBottomTop.Stroke = Brushes.DarkBlue;
                openLineBottomTop.StrokeThickness = 1;

                // The second line mirrors the first from the Izquierdo upper corner, at smaller Y,
                // so together they form a triangle pointing at the middle of the Derecho edge.
                if (!EsPar)//dibuixa les 2 línies SI EN EL NÚMERO DE VENTANES NO HI HA INCLOENT 
                {
                    openLineBottomTop.X1 = Izquierdo.Posicion.X;
                    openLineBottomTop.Y1 = Izquierdo.Posicion.Y;
                    openLineBottomTop.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                    openLineBottomTop.Y2 = Derecho.Posicion.Y + Derecho.Alto / 2 / _model.ScalaY;
                }
                else
                {
                    openLineBottomTop.X1 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                    openLineBottomTop.Y1 = Derecho.Posicion.Y ;
                    openLineBottomTop.X2 = Izquierdo.Posicion.X;
                    openLineBottomTop.Y2 = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;

                }
                lineas.Add(openLineTopBottom);
                lineas.Add(openLineBottomTop);
            }
            else if (tipoApertura.Equals(TipoApertura.PracticableDerecha))
            {
                // With an odd sash count the right-hand variant swaps the X endpoints, so each
                // triangle points to the opposite side from the left-hand variant.
                if (_model.NumeroHojas % 2 != 0)//dibuixa les 2 línies
                {
                    Line openLineTopBottom = new Line();
                    openLineTopBottom.Stroke = Brushes.DarkBlue;
                    openLineTopBottom.StrokeThickness = 1;
                    if (!EsPar)//dibuixa les 2 línies SI EN EL NÚMERO DE VENTANES NO HI HA INCLOENT 
                    {

                        // Same Y values as the left-hand case, but X1 takes the outer Derecho edge
                        // and X2 the Izquierdo edge, which moves the point of the mark to the
                        // Izquierdo side.
                        openLineTopBottom.X2 = Izquierdo.Posicion.X;
                        openLineTopBottom.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / _model.ScalaY;
                        openLineTopBottom.X1 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineTopBottom.Y2 = Derecho.Posicion.Y + Derecho.Alto / 2 / _model.ScalaY;
                    }
                    else
                    {

                        openLineTopBottom.X2 = Izquierdo.Posicion.X;
                        openLineTopBottom.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;
                        openLineTopBottom.X1 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineTopBottom.Y2 = Derecho.Posicion.Y + Derecho.Alto / _model.ScalaY;
                    }

                    //creació de 2na línia
                    Line openLineBottomTop = new Line();
                    openLineBottomTop.Stroke = Brushes.DarkBlue;
                    openLineBottomTop.StrokeThickness = 1;
                    if (!EsPar)//dibuixa les 2 línies SI EN EL NÚMERO DE VENTANES NO HI HA INCLOENT 
                    {
                        openLineBottomTop.X2 = Izquierdo.Posicion.X;
                        openLineBottomTop.Y1 = Izquierdo.Posicion.Y;
                        openLineBottomTop.X1 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineBottomTop.Y2 = Derecho.Posicion.Y + Derecho.Alto / 2 / _model.ScalaY;
                    }
                    else
                    {
                        openLineBottomTop.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineBottomTop.Y1 = Derecho.Posicion.Y;
                        openLineBottomTop.X1 = Izquierdo.Posicion.X;
                        openLineBottomTop.Y2 = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;
                   
                    }


                    lineas.Add(openLineTopBottom);
                    lineas.Add(openLineBottomTop);
                }
                else
                {
                    // With an even sash count the right-hand variant draws the same marks as the
                    // left-hand one.
                    Line openLineTopBottom = new Line();
                    openLineTopBottom.Stroke = Brushes.DarkBlue;
                    openLineTopBottom.StrokeThickness = 1;

                    if (!EsPar)//dibuixa les 2 línies SI EN EL NÚMERO DE VENTANES NO HI HA INCLOENT 
                    {
                        openLineTopBottom.X1 = Izquierdo.Posicion.X;
                        openLineTopBottom.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / _model.ScalaY;
                        openLineTopBottom.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineTopBottom.Y2 = Derecho.Posicion.Y + Derecho.Alto / 2 / _model.ScalaY;
                    }
                    else
                    {
                        openLineTopBottom.X1 = Izquierdo.Posicion.X;
                        openLineTopBottom.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;
                        openLineTopBottom.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineTopBottom.Y2 = Derecho.Posicion.Y + Derecho.Alto / _model.ScalaY;

                    }

                    //creació de 2na línia
                    Line openLineBottomTop = new Line();
                    openLineBottomTop.Stroke = Brushes.DarkBlue;
                    openLineBottomTop.StrokeThickness = 1;

                    if (!EsPar)//dibuixa les 2 línies SI EN EL NÚMERO DE VENTANES NO HI HA INCLOENT 
                    {
                        openLineBottomTop.X1 = Izquierdo.Posicion.X;
                        openLineBottomTop.Y1 = Izquierdo.Posicion.Y;
                        openLineBottomTop.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineBottomTop.Y2 = Derecho.Posicion.Y + Derecho.Alto / 2 / _model.ScalaY;
                    }
                    else
                    {
                        openLineBottomTop.X1 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineBottomTop.Y1 = Derecho.Posicion.Y;
                        openLineBottomTop.X2 = Izquierdo.Posicion.X;
                        openLineBottomTop.Y2 = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;
                    }
                    lineas.Add(openLineTopBottom);
                    lineas.Add(openLineBottomTop);
                }
            }
         
            //abatible
            if (tipoApertura.Equals(TipoApertura.Abatible))
            {
                // Abatible marks are an inverted V: from the Izquierdo lower corner to the middle
                // of the upper edge and down to the Derecho lower corner; Izquierdo.X 100 and a
                // right edge at 300 put the apex at x = 200.
                Line openLineLeftCenter = new Line();
                openLineLeftCenter.Stroke = Brushes.DarkBlue;
                openLineLeftCenter.StrokeThickness = 1;
                openLineLeftCenter.X1 = Izquierdo.Posicion.X;
                openLineLeftCenter.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto/ _model.ScalaY;
                openLineLeftCenter.X2 = Izquierdo.Posicion.X + (Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX - Izquierdo.Posicion.X) / 2;
                openLineLeftCenter.Y2 = Izquierdo.Posicion.Y;

                Line openLineCenterRight = new Line();
                openLineCenterRight.Stroke = Brushes.DarkBlue;
                openLineCenterRight.StrokeThickness = 1;
                openLineCenterRight.X1 = Izquierdo.Posicion.X + (Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX - Izquierdo.Posicion.X) / 2;
                openLineCenterRight.Y1 = Izquierdo.Posicion.Y;
                openLineCenterRight.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                openLineCenterRight.Y2 = Derecho.Posicion.Y + Derecho.Alto / _model.ScalaY;

                lineas.Add(openLineLeftCenter);
                lineas.Add(openLineCenterRight);
            }

            //proyectable
            if (tipoApertura.Equals(TipoApertura.Proyectable))
            {
                // Proyectable marks reverse the Abatible V: from the upper corners down to the
                // middle of the lower edge.
                Line openLineLeftCenter = new Line();
                openLineLeftCenter.Stroke = Brushes.DarkBlue;
                openLineLeftCenter.StrokeThickness = 1;
                openLineLeftCenter.X1 = Izquierdo.Posicion.X;
                openLineLeftCenter.Y1 = Izquierdo.Posicion.Y;
                openLineLeftCenter.X2 = Izquierdo.Posicion.X + (Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX - Izquierdo.Posicion.X) / 2;
                openLineLeftCenter.Y2 = Izquierdo.Posicion.Y + Izquierdo.Alto / _model.ScalaY;
                Line openLineCenterRight = new Line();
                openLineCenterRight.Stroke = Brushes.DarkBlue;
                openLineCenterRight.StrokeThickness = 1;
                openLineCenterRight.X1 = Izquierdo.Posicion.X + (Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX - Izquierdo.Posicion.X) / 2;
                openLineCenterRight.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / _model.ScalaY;
                openLineCenterRight.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                openLineCenterRight.Y2 = Derecho.Posicion.Y;

                lineas.Add(openLineLeftCenter);
                lineas.Add(openLineCenterRight);
            }

            //oscilobatiente
            if (tipoApertura.Equals(TipoApertura.Oscilobatiente) || tipoApertura.Equals(TipoApertura.OscilobatienteIzquierda))
            {
                // Odd-numbered sashes get four lines, a side-hinge triangle pointing at the
                // Derecho edge plus the inverted V of a tilt opening; even-numbered sashes get
                // only the two-line triangle pointing at the Izquierdo edge.
                if (!EsPar)
                {
                    Line openLineLeftRight = new Line();
                    openLineLeftRight.Stroke = Brushes.DarkBlue;
                    openLineLeftRight.StrokeThickness = 1;
                    openLineLeftRight.X1 = Izquierdo.Posicion.X;
                    openLineLeftRight.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / _model.ScalaY;
                    openLineLeftRight.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                    openLineLeftRight.Y2 = Derecho.Posicion.Y + Derecho.Alto / 2 / _model.ScalaY;
                    lineas.Add(openLineLeftRight);

                    Line openLineBottomCenter = new Line();
                    openLineBottomCenter.Stroke = Brushes.DarkBlue;
                    openLineBottomCenter.StrokeThickness = 1;
                    openLineBottomCenter.X1 = Izquierdo.Posicion.X;
                    openLineBottomCenter.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / _model.ScalaY;
                    openLineBottomCenter.X2 = Izquierdo.Posicion.X + (Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX - Izquierdo.Posicion.X) / 2;
                    openLineBottomCenter.Y2 = Izquierdo.Posicion.Y;

                    lineas.Add(openLineBottomCenter);
                }
                else
                {
                    // For even-numbered sashes the single line runs from the middle of the
                    // Izquierdo edge to the Derecho lower corner; the second line is added in the
                    // block below.
                    Line openLineLeftRight = new Line();
                    openLineLeftRight.Stroke = Brushes.DarkBlue;
                    openLineLeftRight.StrokeThickness = 1;
                    openLineLeftRight.X1 = Izquierdo.Posicion.X;
                    openLineLeftRight.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;
                    openLineLeftRight.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                    openLineLeftRight.Y2 = Derecho.Posicion.Y + Derecho.Alto / _model.ScalaY; ;
                    lineas.Add(openLineLeftRight);
                }

                // Not EsPar adds the upper triangle line and the second half of the tilt V; EsPar
                // adds the upper corner to mid-Izquierdo line that closes its triangle.
                if (!EsPar)
                {
                    Line openLineTopRight = new Line();
                    openLineTopRight.Stroke = Brushes.DarkBlue;
                    openLineTopRight.StrokeThickness = 1;
                    openLineTopRight.X1 = Izquierdo.Posicion.X;
                    openLineTopRight.Y1 = Izquierdo.Posicion.Y;
                    openLineTopRight.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                    openLineTopRight.Y2 = Derecho.Posicion.Y + Derecho.Alto / 2 / _model.ScalaY;
                    lineas.Add(openLineTopRight);

                    Line openLineTopCenter = new Line();
                    openLineTopCenter.Stroke = Brushes.DarkBlue;
                    openLineTopCenter.StrokeThickness = 1;
                    openLineTopCenter.X1 = Izquierdo.Posicion.X + (Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX - Izquierdo.Posicion.X) / 2;
                    openLineTopCenter.Y1 = Izquierdo.Posicion.Y;
                    openLineTopCenter.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                    openLineTopCenter.Y2 = Derecho.Posicion.Y + Derecho.Alto / _model.ScalaY;
                    lineas.Add(openLineTopCenter);
                }
                else
                {
                    Line openLineTopRight = new Line();
                    openLineTopRight.Stroke = Brushes.DarkBlue;
                    openLineTopRight.StrokeThickness = 1;
                    openLineTopRight.X1 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                    openLineTopRight.Y1 = Derecho.Posicion.Y;
                    openLineTopRight.X2 = Izquierdo.Posicion.X;
                    openLineTopRight.Y2 = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;
                    lineas.Add(openLineTopRight);
                }
          
            }
            else if (tipoApertura.Equals(TipoApertura.Oscilobatiente) || tipoApertura.Equals(TipoApertura.OscilobatienteDerecha))
            {
                // In this branch the X endpoints are swapped against the block above, so triangles
                // point the other way; with an odd sash count the four-line set goes to
                // odd-numbered sashes.
                if (_model.NumeroHojas % 2 != 0) //ventanes imparells
                {
                  
                    if (!EsPar)
                    {
                        Line openLineLeftRight = new Line();
                        openLineLeftRight.Stroke = Brushes.DarkBlue;
                        openLineLeftRight.StrokeThickness = 1;
                        openLineLeftRight.X2 = Izquierdo.Posicion.X;
                        openLineLeftRight.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / _model.ScalaY;
                        openLineLeftRight.X1 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineLeftRight.Y2 = Derecho.Posicion.Y + Derecho.Alto / 2 / _model.ScalaY;
                        lineas.Add(openLineLeftRight);

                        Line openLineTopLeft = new Line();
                        openLineTopLeft.Stroke = Brushes.DarkBlue;
                        openLineTopLeft.StrokeThickness = 1;
                        openLineTopLeft.X1 = Izquierdo.Posicion.X;
                        openLineTopLeft.Y1 = Izquierdo.Posicion.Y+ Izquierdo.Alto / _model.ScalaY;
                        openLineTopLeft.X2 = Izquierdo.Posicion.X + (Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX - Izquierdo.Posicion.X) / 2;
                        openLineTopLeft.Y2 = Izquierdo.Posicion.Y;
                        lineas.Add(openLineTopLeft);
                    }
                    else
                    {
                        Line openLineLeftRight = new Line();
                        openLineLeftRight.Stroke = Brushes.DarkBlue;
                        openLineLeftRight.StrokeThickness = 1;
                        openLineLeftRight.X2 = Izquierdo.Posicion.X;
                        openLineLeftRight.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;
                        openLineLeftRight.X1 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineLeftRight.Y2 = Derecho.Posicion.Y + Derecho.Alto  / _model.ScalaY;
                        lineas.Add(openLineLeftRight);
                    }
                    if (!EsPar)
                    {
                        Line openLineTopRight = new Line();
                        openLineTopRight.Stroke = Brushes.DarkBlue;
                        openLineTopRight.StrokeThickness = 1;
                        openLineTopRight.X2 = Izquierdo.Posicion.X;
                        openLineTopRight.Y1 = Izquierdo.Posicion.Y;
                        openLineTopRight.X1 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineTopRight.Y2 = Derecho.Posicion.Y + Derecho.Alto / 2 / _model.ScalaY;
                        lineas.Add(openLineTopRight);

                        Line openLineTopLeft = new Line();
                        openLineTopLeft.Stroke = Brushes.DarkBlue;
                        openLineTopLeft.StrokeThickness = 1;
                        openLineTopLeft.X1 = Izquierdo.Posicion.X + (Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX - Izquierdo.Posicion.X) / 2;
                        openLineTopLeft.Y1 = Izquierdo.Posicion.Y;
                        openLineTopLeft.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineTopLeft.Y2 = Derecho.Posicion.Y + Derecho.Alto / _model.ScalaY;
                        lineas.Add(openLineTopLeft);
                    }
                    else
                    {
                        Line openLineTopRight = new Line();
                        openLineTopRight.Stroke = Brushes.DarkBlue;
                        openLineTopRight.StrokeThickness = 1;
                        openLineTopRight.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineTopRight.Y1 = Derecho.Posicion.Y;
                        openLineTopRight.X1 = Izquierdo.Posicion.X;
                        openLineTopRight.Y2 = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;
                        lineas.Add(openLineTopRight);
                    }
                }
                else //ventanas pares
                {
                    // With an even sash count the assignment flips: even-numbered sashes get the
                    // four-line set and odd-numbered ones the two-line triangle.
                    if (EsPar)
                    {
                        Line openLineLeftRight = new Line();
                        openLineLeftRight.Stroke = Brushes.DarkBlue;
                        openLineLeftRight.StrokeThickness = 1;
                        openLineLeftRight.X2 = Izquierdo.Posicion.X;
                        openLineLeftRight.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / _model.ScalaY;
                        openLineLeftRight.X1 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineLeftRight.Y2 = Derecho.Posicion.Y + Derecho.Alto / 2 / _model.ScalaY;
                        lineas.Add(openLineLeftRight);

                        Line openLineLeftCenter = new Line();
                        openLineLeftCenter.Stroke = Brushes.DarkBlue;
                        openLineLeftCenter.StrokeThickness = 1;
                        openLineLeftCenter.X1 = Izquierdo.Posicion.X;
                        openLineLeftCenter.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / _model.ScalaY;
                        openLineLeftCenter.X2 = Izquierdo.Posicion.X + (Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX - Izquierdo.Posicion.X) / 2;
                        openLineLeftCenter.Y2 = Izquierdo.Posicion.Y;

                        lineas.Add(openLineLeftCenter);
                    }
                    else
                    {
                        Line openLineLeftRight = new Line();
                        openLineLeftRight.Stroke = Brushes.DarkBlue;
                        openLineLeftRight.StrokeThickness = 1;
                        openLineLeftRight.X2 = Izquierdo.Posicion.X;
                        openLineLeftRight.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;
                        openLineLeftRight.X1 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineLeftRight.Y2 = Derecho.Posicion.Y + Derecho.Alto / _model.ScalaY;
                        lineas.Add(openLineLeftRight);
                    }

                    if (EsPar)
                    {
                        Line openLineTopRight = new Line();
                        openLineTopRight.Stroke = Brushes.DarkBlue;
                        openLineTopRight.StrokeThickness = 1;
                        openLineTopRight.X2 = Izquierdo.Posicion.X;
                        openLineTopRight.Y1 = Izquierdo.Posicion.Y;
                        openLineTopRight.X1 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineTopRight.Y2 = Derecho.Posicion.Y + Derecho.Alto / 2 / _model.ScalaY;
                        lineas.Add(openLineTopRight);

                        Line openLineTopLeft = new Line();
                        openLineTopLeft.Stroke = Brushes.DarkBlue;
                        openLineTopLeft.StrokeThickness = 1;
                        openLineTopLeft.X1 = Izquierdo.Posicion.X + (Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX - Izquierdo.Posicion.X) / 2;
                        openLineTopLeft.Y1 = Izquierdo.Posicion.Y;
                        openLineTopLeft.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineTopLeft.Y2 = Derecho.Posicion.Y + Derecho.Alto / _model.ScalaY;
                        lineas.Add(openLineTopLeft);
                    }
                    else
                    {
                        Line openLineTopRight = new Line();
                        openLineTopRight.Stroke = Brushes.DarkBlue;
                        openLineTopRight.StrokeThickness = 1;
                        openLineTopRight.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                        openLineTopRight.Y1 = Derecho.Posicion.Y;
                        openLineTopRight.X1 = Izquierdo.Posicion.X;
                        openLineTopRight.Y2 = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;
                        lineas.Add(openLineTopRight);
                    }
                }
            }

            //pivotable
            if (tipoApertura.Equals(TipoApertura.Pivotable))
            {
                // Pivotable marks form a diamond through the middle of the Izquierdo edge, the
                // middle of the upper and lower edges, and the middle of the Derecho edge.
                Line openLineLeftCenter = new Line();
                openLineLeftCenter.Stroke = Brushes.DarkBlue;
                openLineLeftCenter.StrokeThickness = 1;
                openLineLeftCenter.X1 = Izquierdo.Posicion.X;
                openLineLeftCenter.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;
                openLineLeftCenter.X2 = Izquierdo.Posicion.X + (Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX - Izquierdo.Posicion.X) / 2;
                openLineLeftCenter.Y2 = Izquierdo.Posicion.Y;

                Line openLineCenterTopRight = new Line();
                openLineCenterTopRight.Stroke = Brushes.DarkBlue;
                openLineCenterTopRight.StrokeThickness = 1;
                openLineCenterTopRight.X1 = Izquierdo.Posicion.X + (Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX - Izquierdo.Posicion.X) / 2;
                openLineCenterTopRight.Y1 = Izquierdo.Posicion.Y;
                openLineCenterTopRight.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                openLineCenterTopRight.Y2 = Derecho.Posicion.Y + Derecho.Alto / 2 / _model.ScalaY;

                Line openLineTopLeftCenterBottom = new Line();
                openLineTopLeftCenterBottom.Stroke = Brushes.DarkBlue;
                openLineTopLeftCenterBottom.StrokeThickness = 1;
                openLineTopLeftCenterBottom.X1 = Izquierdo.Posicion.X;
                openLineTopLeftCenterBottom.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;
                openLineTopLeftCenterBottom.X2 = Izquierdo.Posicion.X + (Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX - Izquierdo.Posicion.X) / 2;
                openLineTopLeftCenterBottom.Y2 = Izquierdo.Posicion.Y + Derecho.Alto / _model.ScalaY;

                Line openLineTopCenterBottomRight = new Line();
                openLineTopCenterBottomRight.Stroke = Brushes.DarkBlue;
                openLineTopCenterBottomRight.StrokeThickness = 1;
                openLineTopCenterBottomRight.X1 = Izquierdo.Posicion.X + (Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX - Izquierdo.Posicion.X) / 2;
                openLineTopCenterBottomRight.Y1 = Izquierdo.Posicion.Y + Izquierdo.Alto / _model.ScalaY;
                openLineTopCenterBottomRight.X2 = Derecho.Posicion.X + Derecho.Ancho / _model.ScalaX;
                openLineTopCenterBottomRight.Y2 = Derecho.Posicion.Y + Derecho.Alto / 2 / _model.ScalaY;

                lineas.Add(openLineLeftCenter);
                lineas.Add(openLineCenterTopRight);
                lineas.Add(openLineTopLeftCenterBottom);
                lineas.Add(openLineTopCenterBottomRight);

            }

            //corredera
            if (tipoApertura.Equals(TipoApertura.Corredera))
            {
                // Sliding sashes get a closed arrow outline made of seven joined segments, drawn
                // between the inner edges of the two side pieces.
                Line openPracticableRightAng = new Line();
                openPracticableRightAng.Stroke = Brushes.DarkBlue;
                openPracticableRightAng.StrokeThickness = 1;
                Line openPracticableLeftAng = new Line();
                openPracticableLeftAng.Stroke = Brushes.DarkBlue;
                openPracticableLeftAng.StrokeThickness = 1;
                Line openPracticableTopAng = new Line();
                openPracticableTopAng.Stroke = Brushes.DarkBlue;
                openPracticableTopAng.StrokeThickness = 1;

                Line openPracticableBottomAng = new Line();
                openPracticableBottomAng.Stroke = Brushes.DarkBlue;
                openPracticableBottomAng.StrokeThickness = 1;

                Line openPracticableMidAng = new Line();
                openPracticableMidAng.Stroke = Brushes.DarkBlue;
                openPracticableMidAng.StrokeThickness = 1;

                Line openPracticableMidBottomAng = new Line();
                openPracticableMidBottomAng.Stroke = Brushes.DarkBlue;
                openPracticableMidBottomAng.StrokeThickness = 1;

                Line openPracticableMidTopAng = new Line();
                openPracticableMidTopAng.Stroke = Brushes.DarkBlue;
                openPracticableMidTopAng.StrokeThickness = 1;

                // holgura is a third of the gap between the Izquierdo piece's inner edge and the
                // Derecho piece, and holguraA is 6% of the Derecho height: edge 110, Derecho.X
                // 290, Alto 1000, ScalaY 5 give 60 and 12.
                double holgura = (Derecho.Posicion.X - (Izquierdo.Posicion.X + Izquierdo.Ancho / _model.ScalaX)) / 3;
                double holguraA = Derecho.Alto * 0.06 / _model.ScalaY;

                if (!EsPar)
                {
                    // For odd-numbered sashes the arrow's tail starts a quarter of the gap in from
                    // the Izquierdo edge and points toward larger X: gap 180 gives posX = 110 + 45
                    // = 155.
                    double posX = Izquierdo.Posicion.X + Izquierdo.Ancho/_model.ScalaX + (Derecho.Posicion.X - (Izquierdo.Posicion.X + Izquierdo.Ancho/_model.ScalaX)) / 4;
                    double posY = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;
                    
                    // Tracing with the numbers above and y as mid-height: shaft (155, y-3) to
                    // (197, y-3), head out to y-6, tip at (215, y), back to (197, y+6), shaft
                    // (197, y+3) to (155, y+3) and closed at (155, y-3).
                    openPracticableRightAng.X1 = posX;
                    openPracticableRightAng.Y1 = posY - (holguraA / 4);
                    openPracticableRightAng.X2 = posX + holgura*0.7;
                    openPracticableRightAng.Y2 = posY - (holguraA / 4);

                    openPracticableLeftAng.X1 = openPracticableRightAng.X2;
                    openPracticableLeftAng.Y1 = openPracticableRightAng.Y2;
                    openPracticableLeftAng.X2 = openPracticableRightAng.X2;
                    openPracticableLeftAng.Y2 = openPracticableRightAng.Y2 - (holguraA / 4);

                    openPracticableTopAng.X1 = openPracticableLeftAng.X2;
                    openPracticableTopAng.Y1 = openPracticableLeftAng.Y2;
                    openPracticableTopAng.X2 = (posX) + holgura;
                    openPracticableTopAng.Y2 = posY;

                    openPracticableBottomAng.X1 = openPracticableTopAng.X2;
                    openPracticableBottomAng.Y1 = openPracticableTopAng.Y2;
                    openPracticableBottomAng.X2 = (posX) + holgura*0.7 ;
                    openPracticableBottomAng.Y2 = posY + (holguraA / 2);

                    openPracticableMidAng.X1 = openPracticableBottomAng.X2;
                    openPracticableMidAng.Y1 = openPracticableBottomAng.Y2;
                    openPracticableMidAng.X2 = openPracticableBottomAng.X2;
                    openPracticableMidAng.Y2 = posY + (holguraA / 4);

                    openPracticableMidBottomAng.X1 = openPracticableMidAng.X2;
                    openPracticableMidBottomAng.Y1 = openPracticableMidAng.Y2;
                    openPracticableMidBottomAng.X2 = openPracticableRightAng.X1;
                    openPracticableMidBottomAng.Y2 = openPracticableMidAng.Y2;

                    openPracticableMidTopAng.X1 = openPracticableMidBottomAng.X2;
                    openPracticableMidTopAng.Y1 = openPracticableMidBottomAng.Y2;
                    openPracticableMidTopAng.X2 = openPracticableMidBottomAng.X2;
                    openPracticableMidTopAng.Y2 = openPracticableRightAng.Y1;
                }
                else
                {
                    // For even-numbered sashes the arrow points toward smaller X with its tip at
                    // Derecho.X minus a quarter gap and one holgura: 290 - (45 + 60) = 185, head
                    // reaching 203, shaft ending at 245.
                    double posX = Derecho.Posicion.X - ((Derecho.Posicion.X - (Izquierdo.Posicion.X + Izquierdo.Ancho / _model.ScalaX)) / 4 + holgura);
                    double posY = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;

                    openPracticableRightAng.X1 = posX;
                    openPracticableRightAng.Y1 = posY;
                    openPracticableRightAng.X2 = posX + holgura * 0.3;
                    openPracticableRightAng.Y2 = posY - (holguraA / 2);

                    openPracticableLeftAng.X1 = openPracticableRightAng.X2;
                    openPracticableLeftAng.Y1 = openPracticableRightAng.Y2;
                    openPracticableLeftAng.X2 = openPracticableRightAng.X2;
                    openPracticableLeftAng.Y2 = openPracticableRightAng.Y2 + (holguraA / 4);

                    openPracticableTopAng.X1 = openPracticableLeftAng.X2;
                    openPracticableTopAng.Y1 = openPracticableLeftAng.Y2;
                    openPracticableTopAng.X2 = openPracticableLeftAng.X2 + holgura*0.7;
                    openPracticableTopAng.Y2 = openPracticableLeftAng.Y2;

                    openPracticableBottomAng.X1 = openPracticableTopAng.X2;
                    openPracticableBottomAng.Y1 = openPracticableTopAng.Y2;
                    openPracticableBottomAng.X2 = openPracticableTopAng.X2;
                    openPracticableBottomAng.Y2 = posY + (holguraA / 4);

                    openPracticableMidAng.X1 = openPracticableBottomAng.X2;
                    openPracticableMidAng.Y1 = openPracticableBottomAng.Y2;
                    openPracticableMidAng.X2 = openPracticableBottomAng.X2 - holgura*0.7;
                    openPracticableMidAng.Y2 = openPracticableBottomAng.Y2;

                    openPracticableMidBottomAng.X1 = openPracticableMidAng.X2;
                    openPracticableMidBottomAng.Y1 = openPracticableMidAng.Y2;
                    openPracticableMidBottomAng.X2 = openPracticableMidBottomAng.X1;
                    openPracticableMidBottomAng.Y2 = openPracticableMidAng.Y2 + (holguraA / 4);

                    openPracticableMidTopAng.X1 = openPracticableMidBottomAng.X2;
                    openPracticableMidTopAng.Y1 = openPracticableMidBottomAng.Y2;
                    openPracticableMidTopAng.X2 = openPracticableRightAng.X1;
                    openPracticableMidTopAng.Y2 = openPracticableRightAng.Y1;
                }
                
                // All seven segments are returned in drawing order; each shares its start with the
                // previous segment's end, so they read as one outline.
                lineas.Add(openPracticableRightAng);
                lineas.Add(openPracticableLeftAng);
                lineas.Add(openPracticableTopAng);
                lineas.Add(openPracticableBottomAng);
                lineas.Add(openPracticableMidAng);
                lineas.Add(openPracticableMidBottomAng);
                lineas.Add(openPracticableMidTopAng);
                
            }

            //elevable
            if (tipoApertura.Equals(TipoApertura.Elevable))
            {
                // Elevable marks use the Corredera arrow with a step in the shaft, so nine joined
                // segments instead of seven.
                Line openPracticableRightAng = new Line();
                openPracticableRightAng.Stroke = Brushes.DarkBlue;
                openPracticableRightAng.StrokeThickness = 1;
                Line openPracticableLeftAng = new Line();
                openPracticableLeftAng.Stroke = Brushes.DarkBlue;
                openPracticableLeftAng.StrokeThickness = 1;
                Line openPracticableTopAng = new Line();
                openPracticableTopAng.Stroke = Brushes.DarkBlue;
                openPracticableTopAng.StrokeThickness = 1;

                Line openPracticableBottomAng = new Line();
                openPracticableBottomAng.Stroke = Brushes.DarkBlue;
                openPracticableBottomAng.StrokeThickness = 1;

                Line openPracticableMidAng = new Line();
                openPracticableMidAng.Stroke = Brushes.DarkBlue;
                openPracticableMidAng.StrokeThickness = 1;

                Line openPracticableMidBottomAng = new Line();
                openPracticableMidBottomAng.Stroke = Brushes.DarkBlue;
                openPracticableMidBottomAng.StrokeThickness = 1;

                Line openPracticableMidTopAng = new Line();
                openPracticableMidTopAng.Stroke = Brushes.DarkBlue;
                openPracticableMidTopAng.StrokeThickness = 1;

                Line openPracticableBottomAngEnd = new Line();
                openPracticableBottomAngEnd.Stroke = Brushes.DarkBlue;
                openPracticableBottomAngEnd.StrokeThickness = 1;

                Line openPracticableMidBottomAngEnd = new Line();
                openPracticableMidBottomAngEnd.Stroke = Brushes.DarkBlue;
                openPracticableMidBottomAngEnd.StrokeThickness = 1;
            
                double holgura = (Derecho.Posicion.X - (Izquierdo.Posicion.X + Izquierdo.Ancho / _model.ScalaX)) / 3;
                double holguraA = Derecho.Alto * 0.06 / _model.ScalaY;

                if (!EsPar)
                {
                    double posX = Izquierdo.Posicion.X + Izquierdo.Ancho / _model.ScalaX + (Derecho.Posicion.X - (Izquierdo.Posicion.X + Izquierdo.Ancho / _model.ScalaX)) / 4;
                    double posY = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;

                    // With the Corredera numbers: shaft from (155, y-3) to the tip at (215, y),
                    // back along y+3 to x = 167, down to y+9, across to x = 155 and up to close at
                    // (155, y-3), forming the step near the tail.
                    openPracticableRightAng.X1 = posX;
                    openPracticableRightAng.Y1 = posY - (holguraA / 4);
                    openPracticableRightAng.X2 = posX + holgura * 0.7;
                    openPracticableRightAng.Y2 = openPracticableRightAng.Y1;

                    openPracticableLeftAng.X1 = openPracticableRightAng.X2;
                    openPracticableLeftAng.Y1 = openPracticableRightAng.Y2;
                    openPracticableLeftAng.X2 = openPracticableRightAng.X2;
                    openPracticableLeftAng.Y2 = openPracticableRightAng.Y2 - (holguraA / 4);

                    openPracticableTopAng.X1 = openPracticableLeftAng.X2;
                    openPracticableTopAng.Y1 = openPracticableLeftAng.Y2;
                    openPracticableTopAng.X2 = (posX) + holgura;
                    openPracticableTopAng.Y2 = posY;

                    openPracticableBottomAng.X1 = openPracticableTopAng.X2;
                    openPracticableBottomAng.Y1 = openPracticableTopAng.Y2;
                    openPracticableBottomAng.X2 = (posX) + holgura * 0.7;
                    openPracticableBottomAng.Y2 = posY + (holguraA / 2);

                    openPracticableMidAng.X1 = openPracticableBottomAng.X2;
                    openPracticableMidAng.Y1 = openPracticableBottomAng.Y2;
                    openPracticableMidAng.X2 = openPracticableBottomAng.X2;
                    openPracticableMidAng.Y2 = posY + (holguraA / 4);

                    openPracticableMidBottomAng.X1 = openPracticableMidAng.X2;
                    openPracticableMidBottomAng.Y1 = openPracticableMidAng.Y2;
                    openPracticableMidBottomAng.X2 = openPracticableMidAng.X2 - holgura * 0.5;
                    openPracticableMidBottomAng.Y2 = openPracticableMidAng.Y2;

                    openPracticableMidTopAng.X1 = openPracticableMidBottomAng.X2;
                    openPracticableMidTopAng.Y1 = openPracticableMidBottomAng.Y2;
                    openPracticableMidTopAng.X2 = openPracticableMidBottomAng.X2;
                    openPracticableMidTopAng.Y2 = openPracticableMidBottomAng.Y2 + (holguraA / 2);

                    openPracticableBottomAngEnd.X1 = openPracticableMidTopAng.X2;
                    openPracticableBottomAngEnd.Y1 = openPracticableMidTopAng.Y2;
                    openPracticableBottomAngEnd.X2 = posX;
                    openPracticableBottomAngEnd.Y2 = openPracticableMidTopAng.Y2;

                    openPracticableMidBottomAngEnd.X1 = openPracticableBottomAngEnd.X2;
                    openPracticableMidBottomAngEnd.Y1 = openPracticableBottomAngEnd.Y2;
                    openPracticableMidBottomAngEnd.X2 = openPracticableRightAng.X1;
                    openPracticableMidBottomAngEnd.Y2 = openPracticableRightAng.Y1;

                }
                else
                {
                    // The even-numbered variant mirrors the arrow toward smaller X, placing the
                    // step at the tail end: from x = 245 down to y+9, back to 233, up to y+3, and
                    // along to the head at 203.
                    double posX = Derecho.Posicion.X - ((Derecho.Posicion.X - (Izquierdo.Posicion.X + Izquierdo.Ancho / _model.ScalaX)) / 4 + holgura);
                    double posY = Izquierdo.Posicion.Y + Izquierdo.Alto / 2 / _model.ScalaY;

                    openPracticableRightAng.X1 = posX;
                    openPracticableRightAng.Y1 = posY;
                    openPracticableRightAng.X2 = posX + holgura * 0.3;
                    openPracticableRightAng.Y2 = posY - (holguraA / 2);

                    openPracticableLeftAng.X1 = openPracticableRightAng.X2;
                    openPracticableLeftAng.Y1 = openPracticableRightAng.Y2;
                    openPracticableLeftAng.X2 = openPracticableRightAng.X2;
                    openPracticableLeftAng.Y2 = openPracticableRightAng.Y2 + (holguraA / 4);

                    openPracticableTopAng.X1 = openPracticableLeftAng.X2;
                    openPracticableTopAng.Y1 = openPracticableLeftAng.Y2;
                    openPracticableTopAng.X2 = openPracticableLeftAng.X2 + holgura * 0.7;
                    openPracticableTopAng.Y2 = openPracticableLeftAng.Y2;

                    openPracticableBottomAng.X1 = openPracticableTopAng.X2;
                    openPracticableBottomAng.Y1 = openPracticableTopAng.Y2;
                    openPracticableBottomAng.X2 = openPracticableTopAng.X2;
                    openPracticableBottomAng.Y2 = posY + (holguraA / 4) * 3;

                    openPracticableMidAng.X1 = openPracticableBottomAng.X2;
                    openPracticableMidAng.Y1 = openPracticableBottomAng.Y2;
                    openPracticableMidAng.X2 = openPracticableBottomAng.X2 - holgura * 0.2;
                    openPracticableMidAng.Y2 = openPracticableBottomAng.Y2;

                    openPracticableMidBottomAng.X1 = openPracticableMidAng.X2;
                    openPracticableMidBottomAng.Y1 = openPracticableMidAng.Y2;
                    openPracticableMidBottomAng.X2 = openPracticableMidBottomAng.X1;
                    openPracticableMidBottomAng.Y2 = posY + (holguraA / 4);

                    openPracticableMidTopAng.X1 = openPracticableMidBottomAng.X2;
                    openPracticableMidTopAng.Y1 = openPracticableMidBottomAng.Y2;
                    openPracticableMidTopAng.X2 = openPracticableMidBottomAng.X2 - holgura * 0.5;
                    openPracticableMidTopAng.Y2 = openPracticableMidBottomAng.Y2;

                    openPracticableBottomAngEnd.X1 = openPracticableMidTopAng.X2;
                    openPracticableBottomAngEnd.Y1 = openPracticableMidTopAng.Y2;
                    openPracticableBottomAngEnd.X2 = openPracticableMidTopAng.X2;
                    openPracticableBottomAngEnd.Y2 = openPracticableMidTopAng.Y2 + (holguraA / 4);

                    openPracticableMidBottomAngEnd.X1 = openPracticableBottomAngEnd.X2;
                    openPracticableMidBottomAngEnd.Y1 = openPracticableBottomAngEnd.Y2;
                    openPracticableMidBottomAngEnd.X2 = openPracticableRightAng.X1;
                    openPracticableMidBottomAngEnd.Y2 = openPracticableRightAng.Y1;
                }

                // The nine segments are returned in drawing order, each starting where the
                // previous one ended.
                lineas.Add(openPracticableRightAng);
                lineas.Add(openPracticableLeftAng);
                lineas.Add(openPracticableTopAng);
                lineas.Add(openPracticableBottomAng);
                lineas.Add(openPracticableMidAng);
                lineas.Add(openPracticableMidBottomAng);
                lineas.Add(openPracticableMidTopAng);
                lineas.Add(openPracticableBottomAngEnd);
                lineas.Add(openPracticableMidBottomAngEnd);
            }
       
            // Opening types without a matching block return an empty list, so the caller adds
            // nothing for them.
            return lineas;
        }
#endregion
    }

}
