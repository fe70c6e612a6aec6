/*
 * Draws a schematic window elevation on a WPF Canvas: surrounding trim pieces (tapajunts), a frame
 * (marc), up to four moving leaves (fulles) and their glass panes (vidres), plus line symbols that
 * show how each leaf opens. Inicialitza must run first: it clears the canvas and adds the fixed
 * polygon fields that match NumFulles, in back-to-front order. DibuixaTapajunts, DibuixaMarc,
 * DibuixaFulla and DibuixaVidre then set each polygon's geometry through a shared PaintPoligon
 * helper, paint the pieces that are needed and remove the ones that are not. DibuixaFulla and
 * DibuixaVidre both write the shared leaf-centre fields and read them back within the same call.
 * The opening symbols are new Line objects added on each call.
 */
namespace Sys.Desing
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;

    /// <summary>
    /// Makes practible from a Canvas type.
    /// </summary>
    public class Practicable
    {
        /// <summary>
        /// Number of moving leaves, defaulting to 1. Inicialitza and DibuixaVidre handle 0 to 4,
        /// and DibuixaFulla handles 1 to 4. Case 0 means a single glass pane with no leaf profile
        /// around it.
        /// </summary>
        private int _numfulles = 1;
        private int _tipusfinestra = 0;
        /// <summary>
        /// Opening code read only by DibuixaFulla. Code 0 draws the side-opening lines, and 1 draws
        /// those lines plus the abatible triangle. Code 2 draws the abatible triangle alone, 3
        /// draws the projectant V and 4 draws the pivotant diamond. Code 4 is handled only for one
        /// or two leaves.
        /// </summary>
        private int _obertura = 0;
        private int _fullaprincipal = 0;
        /// <summary>
        /// Profile thicknesses passed as the size argument to PaintPoligon.DibuixaRectangle.
        /// _midafulla is also subtracted when sizing the glass, and it insets the ends of the
        /// opening lines.
        /// </summary>
        private double _midatapajunts = 15;
        private double _midamarc = 25;
        private double _midafulla = 25;
        /// <summary>
        /// Every polygon and line goes into this canvas. Its Width and Height properties, not its
        /// rendered size, give the centre point for every piece. They must be set explicitly,
        /// because an unset WPF Width is NaN and every centre would then be NaN.
        /// </summary>
        private Canvas _canvas = new Canvas();

        //Centres de cadascuna de les fulles
        private double _centerX1 = 0;
        /// <summary>
        /// Centre points for leaves 1 to 4. DibuixaFulla and DibuixaVidre overwrite the slots they
        /// need, and each reads them back in the same call. Slots for leaves beyond the current
        /// count keep whatever an earlier call stored, which is 0,0 at first.
        /// </summary>
        private double _centerY1 = 0;
        private double _centerX2 = 0;
        private double _centerY2 = 0;
        private double _centerX3 = 0;
        private double _centerY3 = 0;
        private double _centerX4 = 0;
        private double _centerY4 = 0;

        /// <summary>
        /// Geometry and paint helper shared by every drawing method. Each call to it gets a
        /// polygon, the canvas, the overall size, a centre, a profile size, a side index and two
        /// end angles.
        /// </summary>
        private PaintPoligon poligon = new PaintPoligon();

        //tapajunts
        private Polygon tapa1 = new Polygon();
        /// <summary>
        /// One trim piece per side. DibuixaTapajunts passes side index 0 for tapa1 (inferior), 1
        /// for tapa2 (right), 2 for tapa3 (superior) and 3 for tapa4 (left).
        /// </summary>
        private Polygon tapa2 = new Polygon();
        private Polygon tapa3 = new Polygon();
        private Polygon tapa4 = new Polygon();

        //marc
        private Polygon marc1 = new Polygon();
        /// <summary>
        /// Frame pieces, using the same side indices 0 to 3 as the trim pieces (0 inferior, 1
        /// right, 2 superior, 3 left).
        /// </summary>
        private Polygon marc2 = new Polygon();
        private Polygon marc3 = new Polygon();
        private Polygon marc4 = new Polygon();

        //fulla 1
        private Polygon fulla11 = new Polygon();
        /// <summary>
        /// Each leaf has four side pieces, indexed 0 to 3 around that leaf's own centre. It also
        /// has a flag that DibuixaFulla sets to decide whether the pieces are painted or removed
        /// from the canvas.
        /// </summary>
        private Polygon fulla12 = new Polygon();
        private Polygon fulla13 = new Polygon();
        private Polygon fulla14 = new Polygon();
        private bool _pintafulla1 = false;

        //fulla 2
        private Polygon fulla21 = new Polygon();
        private Polygon fulla22 = new Polygon();
        private Polygon fulla23 = new Polygon();
        private Polygon fulla24 = new Polygon();
        /// <summary>
        /// Set together with the other three leaf flags in each handled case of DibuixaFulla. For a
        /// count DibuixaFulla does not handle, all four flags keep their previous values.
        /// </summary>
        private bool _pintafulla2 = false;

        //fulla 3
        private Polygon fulla31 = new Polygon();
        private Polygon fulla32 = new Polygon();
        private Polygon fulla33 = new Polygon();
        private Polygon fulla34 = new Polygon();
        private bool _pintafulla3 = false;

        //fulla 4
        private Polygon fulla41 = new Polygon();
        private Polygon fulla42 = new Polygon();
        private Polygon fulla43 = new Polygon();
        private Polygon fulla44 = new Polygon();
        private bool _pintafulla4 = false;

        //vidre
        private Polygon vidre1 = new Polygon();
        /// <summary>
        /// One glass polygon per leaf, each with a flag. DibuixaVidre resets the flags at entry and
        /// then sets the ones needed for the current leaf count.
        /// </summary>
        private bool _pintavidre1 = false;
        private Polygon vidre2 = new Polygon();
        private bool _pintavidre2 = false;
        private Polygon vidre3 = new Polygon();
        private bool _pintavidre3 = false;
        private Polygon vidre4 = new Polygon();
        private bool _pintavidre4 = false;

        /// <summary>
        /// Gets or sets the canvas indicated to draw.
        /// </summary>
        public Canvas Canvas
        {
            get { return _canvas; }
            // Inicialitza adds the member polygons to whichever canvas is set at that moment. The
            // drawing methods then act on the same field, so the canvas should stay the same
            // between Inicialitza and the draw calls.
            set { _canvas = value; }
        }

        /// <summary>
        /// Gets or sets the size [mm] of tapajunts in the drawing.
        /// </summary>
        public double MidaTapajunts
        {
            get { return _midatapajunts; }
            set { _midatapajunts = value;}
        }

        /// <summary>
        /// Gets or sets the size [mm] of marc in the drawing.
        /// </summary>
        public double MidaMarc
        {
            get { return _midamarc; }
            set { _midamarc = value; }
        }

        /// <summary>
        /// Gets or sets the size [mm] of fulla in the drawing.
        /// </summary>
        public double MidaFulla
        {
            get { return _midafulla; }
            set { _midafulla = value; }
        }


        /// <summary>
        /// Gets or sets the number of moving leaves.
        /// </summary>
        public int NumFulles
        {
            get { return _numfulles; }
            // Inicialitza decides which polygons are on the canvas from this value. After changing
            // it, call Inicialitza before drawing so the canvas children match the new count.
            set { _numfulles = value;}
        }

        /// <summary>
        /// Gets or sets the type ...
        /// </summary>
        public int TipusFinestra
        {
            get { return _tipusfinestra; }
            set { _tipusfinestra = value; }
        }

        /// <summary>
        /// Gets or sets the Obertura (Opening) of a leave ...
        /// </summary>
        public int Obertura
        {
            get { return _obertura; }
            // See _obertura for the meaning of each code. DibuixaFulla compares this value
            // directly and ignores codes above 4.
            set { _obertura = value; }
        }

        /// <summary>
        /// Gets or sets the principal leave among multiple (for OX, OOX and so on).
        /// </summary>
        public int FullaPrincipal
        {
            get { return _fullaprincipal; }
            set { _fullaprincipal = value; }
        }

        /// <summary>
        /// Initializes the canvas (deletes all children and adds the whole elements).
        /// </summary>
        public void Inicialitza()
        {
            // Clear also removes the opening-symbol lines that earlier DibuixaFulla calls added as
            // new objects. Without it, repeated draws would pile those lines on top of each other.
            _canvas.Children.Clear();
            // Trim and frame pieces are added first, and WPF draws later canvas children on top.
            // The leaf pieces and glass therefore render above the frame.
            _canvas.Children.Add(tapa1);
            _canvas.Children.Add(tapa2);
            _canvas.Children.Add(tapa3);
            _canvas.Children.Add(tapa4);
            _canvas.Children.Add(marc1);
            _canvas.Children.Add(marc2);
            _canvas.Children.Add(marc3);
            _canvas.Children.Add(marc4);

            // Leaf pieces are added according to the leaf count, and the glass for each leaf comes
            // last. For 0, only vidre1 is added. For a value outside 0 to 4, only the trim and
            // frame pieces end up on the canvas.
            switch (_numfulles)
            {
                case 0:
                    _canvas.Children.Add(vidre1);
                    break;
                case 1:
                    _canvas.Children.Add(fulla11);
                    _canvas.Children.Add(fulla12);
                    _canvas.Children.Add(fulla13);
                    _canvas.Children.Add(fulla14);
                    _canvas.Children.Add(vidre1);
                    break;
                case 2:
                    _canvas.Children.Add(fulla11);
                    _canvas.Children.Add(fulla12);
                    _canvas.Children.Add(fulla13);
                    _canvas.Children.Add(fulla14);
                    _canvas.Children.Add(fulla21);
                    _canvas.Children.Add(fulla22);
                    _canvas.Children.Add(fulla23);
                    _canvas.Children.Add(fulla24);
                    _canvas.Children.Add(vidre1);
                    _canvas.Children.Add(vidre2);
                    break;
                case 3:
                    _canvas.Children.Add(fulla11);
                    _canvas.Children.Add(fulla12);
                    _canvas.Children.Add(fulla13);
                    _canvas.Children.Add(fulla14);
                    _canvas.Children.Add(fulla21);
                    _canvas.Children.Add(fulla22);
                    _canvas.Children.Add(fulla23);
                    _canvas.Children.Add(fulla24);
                    _canvas.Children.Add(fulla31);
                    _canvas.Children.Add(fulla32);
                    _canvas.Children.Add(fulla33);
                    _canvas.Children.Add(fulla34);
                    _canvas.Children.Add(vidre1);
                    _canvas.Children.Add(vidre2);
                    _canvas.Children.Add(vidre3);
                    break;
                case 4:
                    _canvas.Children.Add(fulla11);
                    _canvas.Children.Add(fulla12);
                    _canvas.Children.Add(fulla13);
                    _canvas.Children.Add(fulla14);
                    _canvas.Children.Add(fulla21);
                    _canvas.Children.Add(fulla22);
                    _canvas.Children.Add(fulla23);
                    _canvas.Children.Add(fulla24);
                    _canvas.Children.Add(fulla31);
                    _canvas.Children.Add(fulla32);
                    _canvas.Children.Add(fulla33);
                    _canvas.Children.Add(fulla34);
                    _canvas.Children.Add(fulla41);
                    _canvas.Children.Add(fulla42);
                    _canvas.Children.Add(fulla43);
                    _canvas.Children.Add(fulla44);
                    _canvas.Children.Add(vidre1);
                    _canvas.Children.Add(vidre2);
                    _canvas.Children.Add(vidre3);
                    _canvas.Children.Add(vidre4);
                    break;
            }
        }

        /// <summary>
        /// Design a rectangle with tapajunts.
        /// </summary>
        /// <param name="width">Width of the rectangle.</param>
        /// <param name="height">Height of the rectangle.</param>
        /// <param name="color">The brush-color aimed to paint it.</param>
        /// <param name="inf">Whether the tapajunts is drawn on the inferior part.</param>
        /// <param name="right">Whether the tapajunts is drawn on the right side.</param>
        /// <param name="sup">Whether the tapajunts is drawn on the superior part.</param>
        /// <param name="left">Whether the tapajunts is drawn on the left side.</param>
        public void DibuixaTapajunts(double width, double height, System.Windows.Media.SolidColorBrush color, bool inf, bool right, bool sup, bool left)
        {
            // alpha and beta are the two end angles passed to DibuixaRectangle for one side. Each
            // is 45 when the neighbouring side at that end is also drawn and 90 when it is not.
            // Going round the order inferior, right, superior, left, beta follows the next side
            // and alpha the previous one. For example, inf and right true with left false gives
            // tapa1 alpha 90 and beta 45.
            double alpha, beta;

            //Inferior
            if (inf)
            {
                if (right)
                    beta = 45;
                else
                    beta = 90;
                if (left)
                    alpha = 45;
                else
                    alpha = 90;
                // The trim is centred on the canvas at full width and height, with side index 0.
                // The last argument is true here, while the frame, leaf and glass calls pass
                // false.
                poligon.DibuixaRectangle(tapa1, _canvas, width, height, _canvas.Width / 2, _canvas.Height / 2, _midatapajunts, 0, alpha, beta, true);
                poligon.Pinta(tapa1, color, true);
            }
            else
            {
                // The piece is removed from the canvas rather than hidden. This class adds it back
                // only in Inicialitza, so switching a side back on needs Inicialitza before this
                // call.
                _canvas.Children.Remove(tapa1);
            }
            //Dreta
            if (right)
            {
                if (sup)
                    beta = 45;
                else
                    beta = 90;
                if (inf)
                    alpha = 45;
                else
                    alpha = 90;
                // Right side, index 1. beta depends on the superior side and alpha on the inferior
                // side, keeping the next/previous rule.
                poligon.DibuixaRectangle(tapa2, _canvas, width, height, _canvas.Width / 2, _canvas.Height / 2, _midatapajunts, 1, alpha, beta, true);
                poligon.Pinta(tapa2, color, true);
            }
            else
            {
                _canvas.Children.Remove(tapa2);
            }
            //Superior
            if (sup)
            {
                if (left)
                {
                    beta = 45;
                }
                else
                {
                    beta = 90;
                }

                if (right)
                {
                    alpha = 45;
                }
                else
                {
                    alpha = 90;
                }

                // Superior side, index 2. beta depends on the left side and alpha on the right
                // side.
                poligon.DibuixaRectangle(tapa3, _canvas, width, height, _canvas.Width / 2, _canvas.Height / 2, _midatapajunts, 2, alpha, beta, true);
                poligon.Pinta(tapa3, color, true);
            }
            else
            {
                _canvas.Children.Remove(tapa3);
            }
            //Esquerra
            if (left)
            {
                if (inf)
                {
                    beta = 45;
                }
                else
                {
                    beta = 90;
                }

                if (sup)
                {
                    alpha = 45;
                }
                else
                {
                    alpha = 90;
                }

                // Left side, index 3. beta depends on the inferior side (the next side, wrapping
                // round) and alpha on the superior side.
                poligon.DibuixaRectangle(tapa4, _canvas, width, height, _canvas.Width / 2, _canvas.Height / 2, _midatapajunts, 3, alpha, beta, true);
                poligon.Pinta(tapa4, color, true);
            }
            else
            {
                _canvas.Children.Remove(tapa4);
            }
        }

        /// <summary>
        /// Design a marc with several parts.
        /// </summary>
        /// <param name="width">Width of the rectangle.</param>
        /// <param name="height">Height of the rectangle.</param>
        /// <param name="color">The brush-color aimed to paint it.</param>
        public void DibuixaMarc(double width, double height, System.Windows.Media.SolidColorBrush color)
        {
            // Elements marc
            poligon.DibuixaRectangle(marc1, _canvas, width, height, _canvas.Width / 2, _canvas.Height / 2, _midamarc, 0, 45, 45, false);
            // All four frame pieces use 45 at both ends because the frame is always closed on
            // every side. They share the canvas centre and the full width and height.
            poligon.DibuixaRectangle(marc2, _canvas, width, height, _canvas.Width / 2, _canvas.Height / 2, _midamarc, 1, 45, 45, false);
            poligon.DibuixaRectangle(marc3, _canvas, width, height, _canvas.Width / 2, _canvas.Height / 2, _midamarc, 2, 45, 45, false);
            poligon.DibuixaRectangle(marc4, _canvas, width, height, _canvas.Width / 2, _canvas.Height / 2, _midamarc, 3, 45, 45, false);
            // Geometry is set for all four pieces first, then each is painted with the same brush
            // and a true flag.
            poligon.Pinta(marc1, color, true);
            poligon.Pinta(marc2, color, true);
            poligon.Pinta(marc3, color, true);
            poligon.Pinta(marc4, color, true);
        }

        /// <summary>
        /// Design the mentioned number of fulles in a rectangle.
        /// </summary>
        /// <param name="width">Width of the rectangle.</param>
        /// <param name="height">Height of the rectangle.</param>
        /// <param name="color">The brush-color aimed to paint it.</param>
        public void DibuixaFulla(double width, double height, System.Windows.Media.SolidColorBrush color)
        {
            // Leaf centres divide the overall width into equal slots, with slot i centred at left
            // edge + (i - 0.5) * slot. For two leaves on a 1200-wide canvas with width 1000, the
            // centres are 600 - 250 = 350 and 850. Counts outside 1 to 4 change no centre, flag or
            // width.
            switch (_numfulles)
            {
                case 1:
                    _centerX1 = _canvas.Width / 2;
                    _centerY1 = _canvas.Height / 2;
                    _pintafulla1 = true;
                    _pintafulla2 = false;
                    _pintafulla3 = false;
                    _pintafulla4 = false;
                    // The single | is a non-short-circuit OR on bools and gives the same result as
                    // ||. Code 1 therefore draws both the side-opening lines and the abatible
                    // lines. Offset 0 places the symbol on the single leaf, whose box is the full
                    // width.
                    if (_obertura == 0 | _obertura == 1)
                        DibuixaOberturaEsquerra(width, height, 0);
                    if (_obertura == 1)
                        DibuixaAbatible(width, height, 0);
                    if (_obertura == 2)
                        DibuixaAbatible(width, height, 0);
                    if (_obertura == 3)
                        DibuixaProjectant(width, height, 0);
                    if (_obertura == 4)
                        DibuixaPivotant(width, height, 0);
                    break;
                case 2:
                    // For two leaves the centres sit a quarter of the overall width either side of
                    // the canvas centre. They are computed from the full width before width is
                    // reduced.
                    _centerX1 = _canvas.Width / 2 - width / 4;
                    _centerY1 = _canvas.Height / 2;
                    _centerX2 = _canvas.Width / 2 + width / 4;
                    _centerY2 = _canvas.Height / 2;
                    // From here on width is the per-leaf width, for example 1000 / 2 = 500. The
                    // opening symbols and the sixteen leaf-piece rectangles below all use this
                    // reduced value.
                    width = width / _numfulles;
                    _pintafulla1 = true;
                    _pintafulla2 = true;
                    _pintafulla3 = false;
                    _pintafulla4 = false;
                    if (_obertura == 0 | _obertura == 1)
                    {
                        // Both helpers get the same offset -width/2, yet they land on different
                        // leaves. The Dreta helper's translation starts a full leaf width further
                        // right than the Esquerra one. With canvas 1200, width 1000 and leaf width
                        // 500, the Esquerra lines span x 100 to 575 (leaf 1) and the Dreta lines
                        // span x 625 to 1100 (leaf 2).
                        DibuixaOberturaEsquerra(width, height, 0 - (width / 2));
                        DibuixaOberturaDreta(width, height, 0 - (width / 2));
                    }

                    if (_obertura == 1)
                    {
                        // DibuixaAbatible translates by canvas centre minus half a leaf. Offset
                        // -width/2 therefore puts its box over leaf 1 and +width/2 over leaf 2.
                        DibuixaAbatible(width, height, 0 - (width / 2));
                        DibuixaAbatible(width, height, 0 + (width / 2));
                    }

                    if (_obertura == 2)
                    {
                        DibuixaAbatible(width, height, 0 - (width / 2));
                        DibuixaAbatible(width, height, 0 + (width / 2));
                    }

                    if (_obertura == 3)
                    {
                        DibuixaProjectant(width, height, 0 - (width / 2));
                        DibuixaProjectant(width, height, 0 + (width / 2));
                    }

                    if (_obertura == 4)
                    {
                        DibuixaPivotant(width, height, 0 - (width / 2));
                        DibuixaPivotant(width, height, 0 + (width / 2));
                    }

                    break;
                case 3:
                    // For three leaves the centres sit at -W/3, 0 and +W/3 from the canvas centre,
                    // where W is the full width. Each leaf is W/3 wide.
                    _centerX1 = _canvas.Width / 2 - width / 3;
                    _centerY1 = _canvas.Height / 2;
                    _centerX2 = _canvas.Width / 2;
                    _centerY2 = _canvas.Height / 2;
                    _centerX3 = _canvas.Width / 2 + width / 3;
                    _centerY3 = _canvas.Height / 2;
                    width = width / _numfulles;
                    _pintafulla1 = true;
                    _pintafulla2 = true;
                    _pintafulla3 = true;
                    _pintafulla4 = false;
                    if (_obertura == 0 | _obertura == 1)
                    {
                        // Offsets -width and +width with the Esquerra helper cover leaves 1 and 3.
                        // The Dreta helper at -width lands on the middle leaf because of its extra
                        // half-width translation. The pattern is left, right, left.
                        DibuixaOberturaEsquerra(width, height, 0 - width);
                        DibuixaOberturaDreta(width, height, 0 - width);
                        DibuixaOberturaEsquerra(width, height, 0 + width);
                    }

                    if (_obertura == 1)
                    {
                        // Offsets -width, 0 and +width span leaves 1, 2 and 3 in turn. No pivotant
                        // branch exists for three leaves.
                        DibuixaAbatible(width, height, 0 - width);
                        DibuixaAbatible(width, height, 0);
                        DibuixaAbatible(width, height, 0 + width);
                    }

                    if (_obertura == 2)
                    {
                        DibuixaAbatible(width, height, 0 - width);
                        DibuixaAbatible(width, height, 0);
                        DibuixaAbatible(width, height, 0 + width);
                    }

                    if (_obertura == 3)
                    {
                        DibuixaProjectant(width, height, 0 - width);
                        DibuixaProjectant(width, height, 0);
                        DibuixaProjectant(width, height, 0 + width);
                    }

                    break;
                case 4:
                    // For four leaves the centres sit at -3W/8, -W/8, +W/8 and +3W/8 from the
                    // canvas centre, where W is the full width. On a 1000-wide canvas with width
                    // 800 this gives 200, 400, 600 and 800, and each leaf is 200 wide.
                    _centerX1 = _canvas.Width / 2 - (3 * width / 8);
                    _centerY1 = _canvas.Height / 2;
                    _centerX2 = _canvas.Width / 2 - (width / 8);
                    _centerY2 = _canvas.Height / 2;
                    _centerX3 = _canvas.Width / 2 + (width / 8);
                    _centerY3 = _canvas.Height / 2;
                    _centerX4 = _canvas.Width / 2 + (3 * width / 8);
                    _centerY4 = _canvas.Height / 2;
                    width = width / _numfulles;
                    _pintafulla1 = true;
                    _pintafulla2 = true;
                    _pintafulla3 = true;
                    _pintafulla4 = true;
                    if (_obertura == 0 | _obertura == 1)
                    {
                        // The first Esquerra/Dreta pair at -1.5 leaf widths covers leaves 1 and 2.
                        // The second pair at +0.5 covers leaves 3 and 4, because the Dreta helper
                        // is shifted one leaf further right.
                        DibuixaOberturaEsquerra(width, height, 0 - (2 * width) + (width / 2));
                        DibuixaOberturaDreta(width, height, 0 - (2 * width) + (width / 2));
                        DibuixaOberturaEsquerra(width, height, 0 + (width / 2));
                        DibuixaOberturaDreta(width, height, 0 + (width / 2));
                    }

                    if (_obertura == 1)
                    {
                        // The offsets -1.5, +1.5, -0.5 and +0.5 leaf widths place the abatible
                        // symbols on leaves 1, 4, 2 and 3, in that call order.
                        DibuixaAbatible(width, height, 0 - (2 * width) + (width / 2));
                        DibuixaAbatible(width, height, 0 + width + (width / 2));
                        DibuixaAbatible(width, height, 0 - (width / 2));
                        DibuixaAbatible(width, height, 0 + (width / 2));
                    }

                    if (_obertura == 2)
                    {
                        DibuixaAbatible(width, height, 0 - (2 * width) + (width / 2));
                        DibuixaAbatible(width, height, 0 + width + (width / 2));
                        DibuixaAbatible(width, height, 0 - (width / 2));
                        DibuixaAbatible(width, height, 0 + (width / 2));
                    }

                    if (_obertura == 3)
                    {
                        DibuixaProjectant(width, height, 0 - (2 * width) + (width / 2));
                        DibuixaProjectant(width, height, 0 + width + (width / 2));
                        DibuixaProjectant(width, height, 0 - (width / 2));
                        DibuixaProjectant(width, height, 0 + (width / 2));
                    }

                    break;
            }

            // Geometry is set for all sixteen leaf pieces on every call, including those of absent
            // leaves, which use whatever their centre fields hold. The flags below then decide
            // which pieces are painted and which are taken off the canvas.
            poligon.DibuixaRectangle(fulla11, _canvas, width, height, _centerX1, _centerY1, _midafulla, 0, 45, 45, false);
            poligon.DibuixaRectangle(fulla12, _canvas, width, height, _centerX1, _centerY1, _midafulla, 1, 45, 45, false);
            poligon.DibuixaRectangle(fulla13, _canvas, width, height, _centerX1, _centerY1, _midafulla, 2, 45, 45, false);
            poligon.DibuixaRectangle(fulla14, _canvas, width, height, _centerX1, _centerY1, _midafulla, 3, 45, 45, false);
            poligon.DibuixaRectangle(fulla21, _canvas, width, height, _centerX2, _centerY2, _midafulla, 0, 45, 45, false);
            poligon.DibuixaRectangle(fulla22, _canvas, width, height, _centerX2, _centerY2, _midafulla, 1, 45, 45, false);
            poligon.DibuixaRectangle(fulla23, _canvas, width, height, _centerX2, _centerY2, _midafulla, 2, 45, 45, false);
            poligon.DibuixaRectangle(fulla24, _canvas, width, height, _centerX2, _centerY2, _midafulla, 3, 45, 45, false);
            poligon.DibuixaRectangle(fulla31, _canvas, width, height, _centerX3, _centerY3, _midafulla, 0, 45, 45, false);
            poligon.DibuixaRectangle(fulla32, _canvas, width, height, _centerX3, _centerY3, _midafulla, 1, 45, 45, false);
            poligon.DibuixaRectangle(fulla33, _canvas, width, height, _centerX3, _centerY3, _midafulla, 2, 45, 45, false);
            poligon.DibuixaRectangle(fulla34, _canvas, width, height, _centerX3, _centerY3, _midafulla, 3, 45, 45, false);
            poligon.DibuixaRectangle(fulla41, _canvas, width, height, _centerX4, _centerY4, _midafulla, 0, 45, 45, false);
            poligon.DibuixaRectangle(fulla42, _canvas, width, height, _centerX4, _centerY4, _midafulla, 1, 45, 45, false);
            poligon.DibuixaRectangle(fulla43, _canvas, width, height, _centerX4, _centerY4, _midafulla, 2, 45, 45, false);
            poligon.DibuixaRectangle(fulla44, _canvas, width, height, _centerX4, _centerY4, _midafulla, 3, 45, 45, false);

            // In this branch the flag passed to Pinta is always true. Leaves whose flag is false
            // are removed from the canvas, and only Inicialitza adds them back.
            if (_pintafulla1)
            {
                poligon.Pinta(fulla11, color, _pintafulla1);
                poligon.Pinta(fulla12, color, _pintafulla1);
                poligon.Pinta(fulla13, color, _pintafulla1);
                poligon.Pinta(fulla14, color, _pintafulla1);
            }
            else
            {
                _canvas.Children.Remove(fulla11);
                _canvas.Children.Remove(fulla12);
                _canvas.Children.Remove(fulla13);
                _canvas.Children.Remove(fulla14);
            }

            if (_pintafulla2)
            {
                poligon.Pinta(fulla21, color, _pintafulla2);
                poligon.Pinta(fulla22, color, _pintafulla2);
                poligon.Pinta(fulla23, color, _pintafulla2);
                poligon.Pinta(fulla24, color, _pintafulla2);
            }
            else
            {
                _canvas.Children.Remove(fulla21);
                _canvas.Children.Remove(fulla22);
                _canvas.Children.Remove(fulla23);
                _canvas.Children.Remove(fulla24);
            }

            if (_pintafulla3)
            {
                poligon.Pinta(fulla31, color, _pintafulla3);
                poligon.Pinta(fulla32, color, _pintafulla3);
                poligon.Pinta(fulla33, color, _pintafulla3);
                poligon.Pinta(fulla34, color, _pintafulla3);
            }
            else
            {
                _canvas.Children.Remove(fulla31);
                _canvas.Children.Remove(fulla32);
                _canvas.Children.Remove(fulla33);
                _canvas.Children.Remove(fulla34);
            }

            if (_pintafulla4)
            {
                poligon.Pinta(fulla41, color, _pintafulla4);
                poligon.Pinta(fulla42, color, _pintafulla4);
                poligon.Pinta(fulla43, color, _pintafulla4);
                poligon.Pinta(fulla44, color, _pintafulla4);
            }
            else
            {
                _canvas.Children.Remove(fulla41);
                _canvas.Children.Remove(fulla42);
                _canvas.Children.Remove(fulla43);
                _canvas.Children.Remove(fulla44);
            }
        }

        /// <summary>
        /// Design the vidre in a rectangle.
        /// </summary>
        /// <param name="width">Width of the rectangle.</param>
        /// <param name="height">Height of the rectangle.</param>
        /// <param name="colorini">The initial color of the mirroring rectangle.</param>
        /// <param name="colorfin">The final color of the mirroring rectangle.</param>
        public void DibuixaVidre(double width, double height, Color colorini, Color colorfin)
        {
            // Flags start false, so a leaf count outside 0 to 4 ends with no glass painted and all
            // four panes removed. Next, the height loses one leaf profile at the top and one at
            // the bottom: 600 with _midafulla 25 becomes 550.
            _pintavidre1 = false;
            _pintavidre2 = false;
            _pintavidre3 = false;
            _pintavidre4 = false;

            // Reduim les mides del vidre per la fulla
            height = height - (2 * _midafulla);

            // Colors dels vidres (per poder fer el mirall color ...)
            System.Windows.Media.LinearGradientBrush radialGradientBrush;
            // The brush runs diagonally from corner to corner in relative box coordinates.
            // colorini sits at both ends and colorfin at the midpoint, giving a symmetrical sheen
            // band. One brush instance is shared by all four panes.
            radialGradientBrush = new LinearGradientBrush();
            radialGradientBrush.StartPoint = new Point(0, 0);
            radialGradientBrush.EndPoint = new Point(1, 1);
            radialGradientBrush.GradientStops.Add(new GradientStop(colorini, 0.0));
            radialGradientBrush.GradientStops.Add(new GradientStop(colorfin, 0.5));
            radialGradientBrush.GradientStops.Add(new GradientStop(colorini, 1.0));

            // En funció del número de vidres serà el dibuix (casuística)
            switch (_numfulles)
            {
                case 0:
                    _centerX1 = _canvas.Width / 2;
                    _centerY1 = _canvas.Height / 2;
                    // With no leaf, the two profiles just taken off the height are added back, and
                    // the width is not reduced either. The pane fills the whole width by height.
                    height = height + (2 * _midafulla); // Només hi ha un vidre que no té fulla.
                    _pintavidre1 = true;
                    _pintavidre2 = false;
                    _pintavidre3 = false;
                    _pintavidre4 = false;
                    break;
                case 1:
                    _centerX1 = _canvas.Width / 2;
                    _centerY1 = _canvas.Height / 2;
                    // One leaf: the pane loses a profile on each side, so 1000 becomes 950 with
                    // _midafulla 25.
                    width = width - (2 * _midafulla); // Només hi ha un vidre.
                    _pintavidre1 = true;
                    _pintavidre2 = false;
                    _pintavidre3 = false;
                    _pintavidre4 = false;
                    break;
                case 2:
                    _centerX1 = (_canvas.Width / 2) - (width / 4);
                    _centerY1 = _canvas.Height / 2;
                    _centerX2 = (_canvas.Width / 2) + (width / 4);
                    _centerY2 = _canvas.Height / 2;
                    // Two leaves: for W 1000 and _midafulla 25, (1000 - 50) / 2 - 25 = 450 per
                    // pane. The formula differs from the three- and four-leaf cases.
                    width = ((width - (2 * _midafulla)) / _numfulles) - _midafulla;
                    _pintavidre1 = true;
                    _pintavidre2 = true;
                    _pintavidre3 = false;
                    _pintavidre4 = false;
                    break;
                case 3:
                    _centerX1 = (_canvas.Width / 2) - (width / 3);
                    _centerY1 = _canvas.Height / 2;
                    _centerX2 = _canvas.Width / 2;
                    _centerY2 = _canvas.Height / 2;
                    _centerX3 = (_canvas.Width / 2) + (width / 3);
                    _centerY3 = _canvas.Height / 2;
                    // Three leaves: each pane is a third of the width minus two profiles. For W
                    // 900 and _midafulla 25 that gives 900 / 3 - 50 = 250.
                    width = (width / _numfulles) - (2 * _midafulla);
                    _pintavidre1 = true;
                    _pintavidre2 = true;
                    _pintavidre3 = true;
                    _pintavidre4 = false;
                    break;
                case 4:
                    _centerX1 = (_canvas.Width / 2) - (3 * (width / 8));
                    _centerY1 = _canvas.Height / 2;
                    _centerX2 = (_canvas.Width / 2) - (width / 8);
                    _centerY2 = _canvas.Height / 2;
                    _centerX3 = (_canvas.Width / 2) + (width / 8);
                    _centerY3 = _canvas.Height / 2;
                    _centerX4 = (_canvas.Width / 2) + (3 * (width / 8));
                    _centerY4 = _canvas.Height / 2;
                    // Four leaves: each pane is a quarter of the width minus two profiles. For W
                    // 800 and _midafulla 25 that gives 800 / 4 - 50 = 150.
                    width = (width / _numfulles) - (2 * _midafulla);
                    _pintavidre1 = true;
                    _pintavidre2 = true;
                    _pintavidre3 = true;
                    _pintavidre4 = true;
                    break;
            }

            // Dibuixam els vidres (ja estan a un meitat de l'alçada de la finestra ...)
            poligon.DibuixaRectangle(vidre1, _canvas, width, height, _centerX1, _centerY1, 0, -1, 45, 45, false);
            // All four panes get geometry with profile size 0 and side index -1, unlike the 0 to 3
            // indices used for the frame, leaf and trim pieces. Panes beyond the count use
            // whatever their centre fields hold.
            poligon.DibuixaRectangle(vidre2, _canvas, width, height, _centerX2, _centerY2, 0, -1, 45, 45, false);
            poligon.DibuixaRectangle(vidre3, _canvas, width, height, _centerX3, _centerY3, 0, -1, 45, 45, false);
            poligon.DibuixaRectangle(vidre4, _canvas, width, height, _centerX4, _centerY4, 0, -1, 45, 45, false);
            // Each Pinta call receives that pane's flag. Panes not needed are also removed from
            // the canvas just below, so only Inicialitza adds them back.
            poligon.Pinta(vidre1, radialGradientBrush, _pintavidre1);
            poligon.Pinta(vidre2, radialGradientBrush, _pintavidre2);
            poligon.Pinta(vidre3, radialGradientBrush, _pintavidre3);
            poligon.Pinta(vidre4, radialGradientBrush, _pintavidre4);
            if (!_pintavidre1)
                _canvas.Children.Remove(vidre1);
            if (!_pintavidre2)
                _canvas.Children.Remove(vidre2);
            if (!_pintavidre3)
                _canvas.Children.Remove(vidre3);
            if (!_pintavidre4)
                _canvas.Children.Remove(vidre4);
        }

        /// <summary>
        /// Draws the side-opening symbol: two lines from the bottom-left and top-left corners of
        /// the box to a point at mid-height on the right edge, inset by _midafulla. Coordinates are
        /// local to a width by height box whose left edge sits at puntini. Each call adds two new
        /// Line objects, which stay on the canvas until Inicialitza clears it.
        /// </summary>
        private void DibuixaOberturaEsquerra(double width, double height, double puntini)
        {
            Line LineaPracticable1 = new Line();
            LineaPracticable1.Stroke = System.Windows.Media.Brushes.DarkBlue;
            LineaPracticable1.StrokeThickness = 1;
            LineaPracticable1.X1 = 0 + puntini;
            LineaPracticable1.Y1 = height;
            LineaPracticable1.X2 = width + puntini - _midafulla;
            LineaPracticable1.Y2 = height / 2;

            Line LineaPracticable12 = new Line();
            LineaPracticable12.Stroke = System.Windows.Media.Brushes.DarkBlue;
            LineaPracticable12.StrokeThickness = 1;
            LineaPracticable12.X1 = 0 + puntini;
            LineaPracticable12.Y1 = 0;
            LineaPracticable12.X2 = width + puntini - _midafulla;
            LineaPracticable12.Y2 = height / 2;

            TransformGroup transformGroup1 = new TransformGroup();
            // Moves the local origin so that a box with offset 0 is centred on the canvas. For a
            // 1200 by 800 canvas with width 500 and height 600, the translation is (350, 100).
            TranslateTransform tt1 = new TranslateTransform(_canvas.Width / 2 - width / 2, _canvas.Height / 2 - height / 2);

            transformGroup1.Children.Add(tt1);
            LineaPracticable1.RenderTransform = transformGroup1;
            LineaPracticable12.RenderTransform = transformGroup1;

            Canvas.Children.Add(LineaPracticable1);
            Canvas.Children.Add(LineaPracticable12);
        }

        /// <summary>
        /// Mirror of DibuixaOberturaEsquerra: the lines run from mid-height on the left edge, inset
        /// by _midafulla, to the bottom-right and top-right corners. Its translation is one full
        /// width further right than the Esquerra one.
        /// </summary>
        private void DibuixaOberturaDreta(double width, double height, double puntini)
        {
            Line LineaPracticable1 = new Line();
            LineaPracticable1.Stroke = System.Windows.Media.Brushes.DarkBlue;
            LineaPracticable1.StrokeThickness = 1;
            LineaPracticable1.X1 = 0 + _midafulla + puntini;
            LineaPracticable1.Y1 = height / 2;
            LineaPracticable1.X2 = width + puntini;
            LineaPracticable1.Y2 = height;

            Line LineaPracticable12 = new Line();
            LineaPracticable12.Stroke = System.Windows.Media.Brushes.DarkBlue;
            LineaPracticable12.StrokeThickness = 1;
            LineaPracticable12.X2 = 0 + _midafulla + puntini;
            LineaPracticable12.Y2 = height / 2;
            LineaPracticable12.X1 = width + puntini;
            LineaPracticable12.Y1 = 0;

            TransformGroup transformGroup1 = new TransformGroup();
            // For a 1200 by 800 canvas with width 500 and height 600, the translation is (850,
            // 100), compared with 350 for the left-hand symbol.
            TranslateTransform tt1 = new TranslateTransform(_canvas.Width / 2 + width / 2, _canvas.Height / 2 - height / 2);

            transformGroup1.Children.Add(tt1);
            LineaPracticable1.RenderTransform = transformGroup1;
            LineaPracticable12.RenderTransform = transformGroup1;

            Canvas.Children.Add(LineaPracticable1);
            Canvas.Children.Add(LineaPracticable12);
        }

        /// <summary>
        /// Draws the abatible symbol: an inverted V from both bottom corners up to the top middle,
        /// inset downward by _midafulla. Like the other symbol helpers, it adds two new lines on
        /// each call.
        /// </summary>
        private void DibuixaAbatible(double width, double height, double puntini)
        {
            Line LineaPracticable1 = new Line();
            LineaPracticable1.Stroke = System.Windows.Media.Brushes.DarkBlue;
            LineaPracticable1.StrokeThickness = 1;
            LineaPracticable1.X1 = 0 + puntini;
            LineaPracticable1.Y1 = height;
            LineaPracticable1.X2 = width / 2 + puntini;
            // The apex sits _midafulla below the top edge, so it stops at the inner edge of the
            // leaf profile.
            LineaPracticable1.Y2 = 0 + _midafulla;

            Line LineaPracticable12 = new Line();
            LineaPracticable12.Stroke = System.Windows.Media.Brushes.DarkBlue;
            LineaPracticable12.StrokeThickness = 1;
            LineaPracticable12.X1 = width / 2 + puntini;
            LineaPracticable12.Y1 = 0 + _midafulla;
            LineaPracticable12.X2 = width + puntini;
            LineaPracticable12.Y2 = height;

            TransformGroup transformGroup1 = new TransformGroup();
            TranslateTransform tt1 = new TranslateTransform(_canvas.Width / 2 - width / 2, _canvas.Height / 2 - height / 2);

            transformGroup1.Children.Add(tt1);
            LineaPracticable1.RenderTransform = transformGroup1;
            LineaPracticable12.RenderTransform = transformGroup1;

            Canvas.Children.Add(LineaPracticable1);
            Canvas.Children.Add(LineaPracticable12);
        }

        /// <summary>
        /// Draws the projectant symbol: a V from both top corners down to the bottom middle, inset
        /// upward by _midafulla.
        /// </summary>
        private void DibuixaProjectant(double width, double height, double puntini)
        {
            Line LineaPracticable1 = new Line();
            LineaPracticable1.Stroke = System.Windows.Media.Brushes.DarkBlue;
            LineaPracticable1.StrokeThickness = 1;
            LineaPracticable1.X1 = 0 + puntini;
            LineaPracticable1.Y1 = 0;
            LineaPracticable1.X2 = (width / 2) + puntini;
            LineaPracticable1.Y2 = height - _midafulla;

            Line LineaPracticable12 = new Line();
            LineaPracticable12.Stroke = System.Windows.Media.Brushes.DarkBlue;
            LineaPracticable12.StrokeThickness = 1;
            LineaPracticable12.X1 = (width / 2) + puntini;
            LineaPracticable12.Y1 = height - _midafulla;
            LineaPracticable12.X2 = width + puntini;
            LineaPracticable12.Y2 = 0;

            TransformGroup transformGroup1 = new TransformGroup();
            TranslateTransform tt1 = new TranslateTransform(_canvas.Width / 2 - width / 2, _canvas.Height / 2 - height / 2);

            transformGroup1.Children.Add(tt1);
            LineaPracticable1.RenderTransform = transformGroup1;
            LineaPracticable12.RenderTransform = transformGroup1;

            Canvas.Children.Add(LineaPracticable1);
            Canvas.Children.Add(LineaPracticable12);
        }

        /// <summary>
        /// Draws the pivotant symbol: a diamond joining the midpoints of the four edges of the box,
        /// with no inset. It adds four new lines on each call.
        /// </summary>
        private void DibuixaPivotant(double width, double height, double puntini)
        {
            Line LineaPracticable1 = new Line();
            LineaPracticable1.Stroke = System.Windows.Media.Brushes.DarkBlue;
            LineaPracticable1.StrokeThickness = 1;
            LineaPracticable1.X1 = 0 + puntini;
            LineaPracticable1.Y1 = height / 2;
            LineaPracticable1.X2 = width / 2 + puntini;
            LineaPracticable1.Y2 = 0;

            Line LineaPracticable12 = new Line();
            LineaPracticable12.Stroke = System.Windows.Media.Brushes.DarkBlue;
            LineaPracticable12.StrokeThickness = 1;
            LineaPracticable12.X1 = 0 + puntini;
            LineaPracticable12.Y1 = height / 2;
            LineaPracticable12.X2 = width / 2 + puntini;
            LineaPracticable12.Y2 = height;

            Line LineaPracticable13 = new Line();
            LineaPracticable13.Stroke = System.Windows.Media.Brushes.DarkBlue;
            LineaPracticable13.StrokeThickness = 1;
            LineaPracticable13.X1 = width / 2 + puntini;
            LineaPracticable13.Y1 = 0;
            LineaPracticable13.X2 = width + puntini;
            LineaPracticable13.Y2 = height / 2;

            Line LineaPracticable122 = new Line();
            LineaPracticable122.Stroke = System.Windows.Media.Brushes.DarkBlue;
            LineaPracticable122.StrokeThickness = 1;
            LineaPracticable122.X1 = width + puntini;
            LineaPracticable122.Y1 = height / 2;
            LineaPracticable122.X2 = width / 2 + puntini;
            LineaPracticable122.Y2 = height;

            TransformGroup transformGroup1 = new TransformGroup();
            // One translation transform is shared by all four lines, so they move together as a
            // single box.
            TranslateTransform tt1 = new TranslateTransform(_canvas.Width / 2 - width / 2, _canvas.Height / 2 - height / 2);

            transformGroup1.Children.Add(tt1);
            LineaPracticable1.RenderTransform = transformGroup1;
            LineaPracticable12.RenderTransform = transformGroup1;
            LineaPracticable13.RenderTransform = transformGroup1;
            LineaPracticable122.RenderTransform = transformGroup1;

            Canvas.Children.Add(LineaPracticable1);
            Canvas.Children.Add(LineaPracticable12);
            Canvas.Children.Add(LineaPracticable13);
            Canvas.Children.Add(LineaPracticable122);
        }

        /// <summary>
        /// Realitza proves sobre la mida o tipus de pintura que es dibuixa.
        /// </summary>
        /// <param name="e">MouseEventArgs triats.</param>
        public void mouseClicked(System.Windows.Input.MouseEventArgs e)
        {
            // Hit-tests the mouse position against fulla11 alone. RenderedGeometry is in the
            // shape's own coordinate space, which is why the position is taken relative to fulla11
            // and not to the canvas.
            Point p = e.GetPosition(fulla11);

            Geometry geometry = fulla11.RenderedGeometry;

            // FillContains is true only inside the filled area of the piece's geometry, so a click
            // elsewhere on the canvas shows nothing.
            bool result = geometry.FillContains(e.GetPosition(fulla11));

            // Check result
            if (result)
                MessageBox.Show("Hola");
        }
    }
}
