/*
 * Draws a sliding-window elevation onto a WPF Canvas from stacked Polygon groups and Line glyphs.
 * Inicialitza empties the canvas and adds the trim, frame, sash and glass polygons, adding sash
 * and glass only for two, three or four sashes. DibuixaTapajunts, DibuixaMarc, DibuixaFulla and
 * DibuixaVidre then lay out those polygons through the shared PaintPoligon helper, all centred on
 * the canvas's Width and Height. DibuixaFulla and DibuixaVidre each compute the sash centres and
 * store them in the _centerX/_centerY fields. The draw methods take unused polygons off the
 * canvas, and each DibuixaFulla call adds new arrow Lines that only Inicialitza's Clear removes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace Sys.Desing
{
    /// <summary>
    /// The same Polygon instances are kept for the life of the object and are reshaped on every
    /// redraw, so the draw methods update existing canvas children instead of creating new ones.
    /// </summary>
    class Corredera
    {
        #region Propietats
        /// <summary>
        /// Inicialitza clears and refills whichever canvas is current. The polygon fields are
        /// shared, and WPF lets an element sit in only one panel at a time, so a canvas swap must
        /// come before Inicialitza runs again.
        /// </summary>
        public Canvas Canvas
        {
            get { return _canvas; }
            set { _canvas = value; }
        }
        /// <summary>
        /// Passed to DibuixaRectangle for each of the four tapa polygons in DibuixaTapajunts.
        /// </summary>
        public double MidaTapajunts
        {
            get { return _midatapajunts; }
            set { _midatapajunts = value; }
        }
        /// <summary>
        /// Passed to DibuixaRectangle for each of the four marc polygons in DibuixaMarc.
        /// </summary>
        public double MidaMarc
        {
            get { return _midamarc; }
            set { _midamarc = value; }
        }
        /// <summary>
        /// Used as the sash profile size and also inside the centre, width and arrow-offset
        /// formulas of DibuixaFulla, DibuixaVidre and the arrow methods, so changing it moves the
        /// sashes, the glass and the arrows as well as resizing them.
        /// </summary>
        public double MidaFulla
        {
            get { return _midafulla; }
            set { _midafulla = value; }
        }
        /// <summary>
        /// Only 2, 3 and 4 have cases in Inicialitza, DibuixaFulla and DibuixaVidre. Any other
        /// value puts no sash or glass polygons on the canvas, and DibuixaVidre then removes all
        /// four glass polygons.
        /// </summary>
        public int NumFulles
        {
            get { return _numfulles; }
            set { _numfulles = value; }
        }
        public int TipusFinestra
        {
            get { return _tipusfinestra; }
            set { _tipusfinestra = value; }
        }
        /// <summary>
        /// DibuixaFulla draws the Corredera arrows for 0 and the Elevable arrows for 1. Any other
        /// value draws no arrows.
        /// </summary>
        public int Obertura
        {
            get { return _obertura; }
            set { _obertura = value; }
        }
        public int FullaPrincipal
        {
            get { return _fullaprincipal; }
            set { _fullaprincipal = value; }
        }
        #endregion Propietats

        /// <summary>
        /// The default of 2 sashes matches the first case of every switch, so a fresh object draws
        /// a two-sash layout.
        /// </summary>
        private int _numfulles = 2;
        private int _tipusfinestra = 0;
        private int _obertura = 0;
        private int _fullaprincipal = 0;

        /// <summary>
        /// Default sizes, in the same units as the canvas coordinates they are added to.
        /// </summary>
        private double _midatapajunts = 15;
        private double _midamarc = 25;
        private double _midafulla = 25;

        /// <summary>
        /// A new Canvas has Width and Height of NaN, and every position here is derived from
        /// _canvas.Width / 2 and _canvas.Height / 2. The caller must give the canvas explicit
        /// sizes, or all the computed coordinates come out NaN.
        /// </summary>
        private Canvas _canvas = new Canvas();
        /// <summary>
        /// Sash centres in canvas coordinates, one X/Y pair for each sash. DibuixaFulla and
        /// DibuixaVidre both overwrite them with the same formulas. Pairs that the current sash
        /// count does not use keep their previous values, which start at 0.
        /// </summary>
        private double _centerX1 = 0;
        private double _centerY1 = 0;
        private double _centerX2 = 0;
        private double _centerY2 = 0;
        private double _centerX3 = 0;
        private double _centerY3 = 0;
        private double _centerX4 = 0;
        private double _centerY4 = 0;
        /// <summary>
        /// The single helper that shapes and paints every polygon in this class.
        /// </summary>
        private PaintPoligon poligon = new PaintPoligon();

        /// <summary>
        /// The four trim pieces. The index passed with them to DibuixaRectangle runs 0 to 3 in the
        /// order inf, right, sup, left, as set by DibuixaTapajunts.
        /// </summary>
        Polygon tapa1 = new Polygon();
        Polygon tapa2 = new Polygon();
        Polygon tapa3 = new Polygon();
        Polygon tapa4 = new Polygon();

        /// <summary>
        /// The four frame pieces, passed with the same 0 to 3 index order as the trim.
        /// </summary>
        Polygon marc1 = new Polygon();
        Polygon marc2 = new Polygon();
        Polygon marc3 = new Polygon();
        Polygon marc4 = new Polygon();

        /// <summary>
        /// Four polygons per sash, named fullaNM where N is the sash and M is the piece. Each
        /// _pintafullaN flag decides whether sash N is painted or removed at the end of
        /// DibuixaFulla.
        /// </summary>
        Polygon fulla11 = new Polygon();
        Polygon fulla12 = new Polygon();
        Polygon fulla13 = new Polygon();
        Polygon fulla14 = new Polygon();
        bool _pintafulla1 = false;
        Polygon fulla21 = new Polygon();
        Polygon fulla22 = new Polygon();
        Polygon fulla23 = new Polygon();
        Polygon fulla24 = new Polygon();
        bool _pintafulla2 = false;
        Polygon fulla31 = new Polygon();
        Polygon fulla32 = new Polygon();
        Polygon fulla33 = new Polygon();
        Polygon fulla34 = new Polygon();
        bool _pintafulla3 = false;
        Polygon fulla41 = new Polygon();
        Polygon fulla42 = new Polygon();
        Polygon fulla43 = new Polygon();
        Polygon fulla44 = new Polygon();
        bool _pintafulla4 = false;

        /// <summary>
        /// One glass polygon per sash. Each _pintavidreN flag decides whether it is painted or
        /// removed at the end of DibuixaVidre.
        /// </summary>
        Polygon vidre1 = new Polygon();
        bool _pintavidre1 = false;
        Polygon vidre2 = new Polygon();
        bool _pintavidre2 = false;
        Polygon vidre3 = new Polygon();
        bool _pintavidre3 = false;
        Polygon vidre4 = new Polygon();
        bool _pintavidre4 = false;
        #region Public
        /// <summary>
        /// Must run before the Dibuixa methods on a new layout. Those methods paint or remove
        /// polygons but never add sash or glass polygons themselves.
        /// </summary>
        public void Inicialitza()
        {
            // Clear also drops the arrow Lines added by earlier DibuixaFulla calls, which nothing
            // else removes.
            _canvas.Children.Clear();
            _canvas.Children.Add(tapa1);
            _canvas.Children.Add(tapa2);
            _canvas.Children.Add(tapa3);
            _canvas.Children.Add(tapa4);
            _canvas.Children.Add(marc1);
            _canvas.Children.Add(marc2);
            _canvas.Children.Add(marc3);
            _canvas.Children.Add(marc4);
            // Add order sets the stacking order, since children with equal ZIndex draw in
            // collection order: trim, then frame, then sashes, then glass on top. Arrows that
            // DibuixaFulla adds later sit above all of these.
            switch (_numfulles)
            {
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
        /// Each flag turns one trim side on or off, in the order inf, right, sup, left. A side that
        /// is off is taken off the canvas, and this method never adds it back, so bringing it back
        /// needs Inicialitza.
        /// </summary>
        public void DibuixaTapajunts(double width, double height, SolidColorBrush color, bool inf, bool right, bool sup, bool left)
        {
            double angle1, angle2;
            // Each side's two end angles depend on its neighbours in the cycle inf, right, sup,
            // left. angle1 looks at the previous side and angle2 at the next, using 45 when that
            // neighbour is drawn and 90 when it is not. For example, inf with left on and right
            // off gets angle1 45 and angle2 90.
            if (inf)
            {
                if (!right) angle2 = 90; else angle2 = 45;
                if (!left) angle1 = 90; else angle1 = 45;
                poligon.DibuixaRectangle(tapa1, _canvas, width, height, _canvas.Width / 2, _canvas.Height / 2,
                       _midatapajunts, 0, angle1, angle2, true);
                poligon.Pinta(tapa1, color, true);
            }
            else
            {
                // Removing an element that is not in the collection does nothing, so repeated
                // calls with a side off are harmless.
                _canvas.Children.Remove(tapa1);
            }
            if (right)
            {
                if (!sup) angle2 = 90; else angle2 = 45;
                if (!inf) angle1 = 90; else angle1 = 45;
                poligon.DibuixaRectangle(tapa2, _canvas, width, height, _canvas.Width / 2, _canvas.Height / 2,
                       _midatapajunts, 1, angle1, angle2, true);
                poligon.Pinta(tapa2, color, true);
            }
            else
            {
                _canvas.Children.Remove(tapa2);
            }
            if (sup)
            {
                if (!left) angle2 = 90; else angle2 = 45;
                if (!right) angle1 = 90; else angle1 = 45;
                poligon.DibuixaRectangle(tapa3, _canvas, width, height, _canvas.Width / 2, _canvas.Height / 2,
                       _midatapajunts, 2, angle1, angle2, true);
                poligon.Pinta(tapa3, color, true);
            }
            else
            {
                _canvas.Children.Remove(tapa3);
            }
            if (left)
            {
                if (!inf) angle2 = 90; else angle2 = 45;
                if (!sup) angle1 = 90; else angle1 = 45;
                poligon.DibuixaRectangle(tapa4, _canvas, width, height, _canvas.Width / 2, _canvas.Height / 2,
                       _midatapajunts, 3, angle1, angle2, true);
                poligon.Pinta(tapa4, color, true);
            }
            else
            {
                _canvas.Children.Remove(tapa4);
            }
        }
        /// <summary>
        /// All four frame pieces are always drawn, with 45 at both ends and the last argument
        /// false, unlike the trim, which passes true.
        /// </summary>
        public void DibuixaMarc(double width, double height, SolidColorBrush color)
        {
            poligon.DibuixaRectangle(marc1, _canvas, width, height, _canvas.Width / 2, _canvas.Height / 2,
                   _midamarc, 0, 45, 45, false);
            poligon.DibuixaRectangle(marc2, _canvas, width, height, _canvas.Width / 2, _canvas.Height / 2,
                   _midamarc, 1, 45, 45, false);
            poligon.DibuixaRectangle(marc3, _canvas, width, height, _canvas.Width / 2, _canvas.Height / 2,
                   _midamarc, 2, 45, 45, false);
            poligon.DibuixaRectangle(marc4, _canvas, width, height, _canvas.Width / 2, _canvas.Height / 2,
                   _midamarc, 3, 45, 45, false);
            poligon.Pinta(marc1, color, true);
            poligon.Pinta(marc2, color, true);
            poligon.Pinta(marc3, color, true);
            poligon.Pinta(marc4, color, true);
        }
        /// <summary>
        /// Uses the full opening width to place the sash centres, then turns width into one sash's
        /// width before drawing the arrows and the sixteen sash polygons. The arrows are new Line
        /// objects on every call, so calling this twice without Inicialitza leaves two sets on the
        /// canvas.
        /// </summary>
        public void DibuixaFulla(double width, double height, SolidColorBrush color)
        {
            switch (_numfulles)
            {
                case 2:
                    // Example with canvas width 400, width 300 and _midafulla 25: centre 1 is 200
                    // - 75 + 6.25 - 1 = 130.25, and centre 2 is 200 + 75 - 6.25 + 1 = 269.75,
                    // placed symmetrically about 200.
                    _centerX1 = (_canvas.Width / 2) - (width / 4) + (_midafulla / 4) - 1;
                    _centerY1 = _canvas.Height / 2;
                    _centerX2 = (_canvas.Width / 2) + (width / 4) - (_midafulla / 4) + 1;
                    _centerY2 = _canvas.Height / 2;

                    // This reassignment must come after the centres above, which need the full
                    // width. Continuing the example, the sash width is 150 + 12.5 - 2 = 160.5, so
                    // the two sashes overlap across the middle.
                    width = (width / _numfulles) + (_midafulla / 2) - 2;

                    _pintafulla1 = true;
                    _pintafulla2 = true;
                    _pintafulla3 = false;
                    _pintafulla4 = false;

                    // puntini here is -width/2, which is -80.25 in the example. Both arrows are
                    // drawn in a sash-wide box centred on the canvas, so they land symmetrically
                    // about the canvas centre.
                    if (_obertura == 0)
                    {
                        DibuixaCorrederaEsquerra(width, height, 0 - (width / 2));
                        DibuixaCorrederaDreta(width, height, 0 - (width / 2));
                    }
                    if (_obertura == 1)
                    {
                        DibuixaElevableEsquerra(width, height, 0 - (width / 2));
                        DibuixaElevableDreta(width, height, 0 - (width / 2));
                    }
                    break;
                case 3:
                    // With width 300 and _midafulla 25, the centres are 106.25, 200 and 293.75 on
                    // a 400-wide canvas. The middle sash sits exactly at the canvas centre, and
                    // this case has none of the -1/+1 nudges used for two sashes.
                    _centerX1 = (_canvas.Width / 2) - (width / 3) + (_midafulla / 4);
                    _centerY1 = _canvas.Height / 2;
                    _centerX2 = (_canvas.Width / 2);
                    _centerY2 = _canvas.Height / 2;
                    _centerX3 = (_canvas.Width / 2) + (width / 3) - (_midafulla / 4);
                    _centerY3 = _canvas.Height / 2;

                    // The sash width is 100 + 12.5 = 112.5 here, and the arrows get puntini
                    // -112.5, one full sash width to the left.
                    width = (width / _numfulles) + (_midafulla / 2);

                    _pintafulla1 = true;
                    _pintafulla2 = true;
                    _pintafulla3 = true;
                    _pintafulla4 = false;

                    if (_obertura == 0)
                    {
                        DibuixaCorrederaEsquerra(width, height, 0 - width);
                        DibuixaCorrederaDreta(width, height, 0 - width);
                    }
                    if (_obertura == 1)
                    {
                        DibuixaElevableEsquerra(width, height, 0 - width);
                        DibuixaElevableDreta(width, height, 0 - width);
                    }

                    break;
                case 4:
                    // Example with canvas width 500, width 400 and _midafulla 25: the centres are
                    // 105.25, 203.25, 295.75 and 394.75. The small constants -1, -3, +2 and +1
                    // shift each sash by a fixed amount.
                    _centerX1 = (_canvas.Width / 2) - 3 * (width / 8) + (_midafulla / 4) - 1;
                    _centerY1 = _canvas.Height / 2;
                    _centerX2 = (_canvas.Width / 2) - (width / 8) + (_midafulla / 4) - 3;
                    _centerY2 = _canvas.Height / 2;
                    _centerX3 = (_canvas.Width / 2) + (width / 8) - (_midafulla / 4) + 2;
                    _centerY3 = _canvas.Height / 2;
                    _centerX4 = (_canvas.Width / 2) + 3 * (width / 8) - (_midafulla / 4) + 1;
                    _centerY4 = _canvas.Height / 2;

                    // Per-sash width in the example: 100 + 12.5 - 2 = 110.5.
                    width = (width / _numfulles) + (_midafulla / 2) - 2;

                    _pintafulla1 = true;
                    _pintafulla2 = true;
                    _pintafulla3 = true;
                    _pintafulla4 = true;
                    if (_obertura == 0)
                    {
                        // Draws two arrow pairs. The first and last calls use puntini -2*110.5 +
                        // 55.25 = -165.75 in the example, and the middle calls use +_midafulla, so
                        // the Esquerra and Dreta arrows point both ways from the outer and the
                        // inner positions.
                        DibuixaCorrederaEsquerra(width, height, 0 - 2*width + width/2);
                        DibuixaCorrederaDreta(width, height, 0 + _midafulla);
                        DibuixaCorrederaEsquerra(width, height, 0 + _midafulla);
                        DibuixaCorrederaDreta(width, height, 0 - 2*width + width/2);
                    }
                    if (_obertura == 1)
                    {
                        DibuixaElevableEsquerra(width, height, 0 - 2 * width + width / 2);
                        DibuixaElevableDreta(width, height, 0 + _midafulla);
                        DibuixaElevableEsquerra(width, height, 0 + _midafulla);
                        DibuixaElevableDreta(width, height, 0 - 2 * width + width / 2);
                    }

                    break;
            }
            // All sixteen sash polygons are reshaped whatever the sash count. Sashes beyond the
            // count still get a centre left in the fields, which is 0 if never set, and are then
            // taken off the canvas by the flag checks below.
            poligon.DibuixaRectangle(fulla11, _canvas, width, height, _centerX1, _centerY1,
                   _midafulla, 0, 45, 45, false);
            poligon.DibuixaRectangle(fulla12, _canvas, width, height, _centerX1, _centerY1,
                   _midafulla, 1, 45, 45, false);
            poligon.DibuixaRectangle(fulla13, _canvas, width, height, _centerX1, _centerY1,
                   _midafulla, 2, 45, 45, false);
            poligon.DibuixaRectangle(fulla14, _canvas, width, height, _centerX1, _centerY1,
                   _midafulla, 3, 45, 45, false);
            poligon.DibuixaRectangle(fulla21, _canvas, width, height, _centerX2, _centerY2,
                   _midafulla, 0, 45, 45, false);
            poligon.DibuixaRectangle(fulla22, _canvas, width, height, _centerX2, _centerY2,
                   _midafulla, 1, 45, 45, false);
            poligon.DibuixaRectangle(fulla23, _canvas, width, height, _centerX2, _centerY2,
                   _midafulla, 2, 45, 45, false);
            poligon.DibuixaRectangle(fulla24, _canvas, width, height, _centerX2, _centerY2,
                   _midafulla, 3, 45, 45, false);
            poligon.DibuixaRectangle(fulla31, _canvas, width, height, _centerX3, _centerY3,
                   _midafulla, 0, 45, 45, false);
            poligon.DibuixaRectangle(fulla32, _canvas, width, height, _centerX3, _centerY3,
                   _midafulla, 1, 45, 45, false);
            poligon.DibuixaRectangle(fulla33, _canvas, width, height, _centerX3, _centerY3,
                   _midafulla, 2, 45, 45, false);
            poligon.DibuixaRectangle(fulla34, _canvas, width, height, _centerX3, _centerY3,
                   _midafulla, 3, 45, 45, false);
            poligon.DibuixaRectangle(fulla41, _canvas, width, height, _centerX4, _centerY4,
                   _midafulla, 0, 45, 45, false);
            poligon.DibuixaRectangle(fulla42, _canvas, width, height, _centerX4, _centerY4,
                   _midafulla, 1, 45, 45, false);
            poligon.DibuixaRectangle(fulla43, _canvas, width, height, _centerX4, _centerY4,
                   _midafulla, 2, 45, 45, false);
            poligon.DibuixaRectangle(fulla44, _canvas, width, height, _centerX4, _centerY4,
                   _midafulla, 3, 45, 45, false);
            // The flags come from the switch above. For a sash count outside 2 to 4 they keep
            // their previous values, which start false.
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
        /// Uses the same centre formulas as DibuixaFulla but a narrower and shorter rectangle, so
        /// the glass fits inside each sash profile. Glass for sashes beyond the count is removed at
        /// the end.
        /// </summary>
        public void DibuixaVidre(double width, double height, Color colorini, Color colorfin)
        {
            _pintavidre1 = false;
            _pintavidre2 = false;
            _pintavidre3 = false;
            _pintavidre4 = false;
            // Takes one sash profile off the top and one off the bottom. For example, height 500
            // with _midafulla 25 gives 450.
            height = height - (2 * _midafulla);

            // The brush runs diagonally from the shape's top-left to its bottom-right in relative
            // bounding-box coordinates, going colorini, then colorfin at the midpoint, then
            // colorini again. One brush is shared by all the glass panes.
            LinearGradientBrush myBrush = new LinearGradientBrush();
            myBrush.StartPoint = new Point(0, 0);
            myBrush.EndPoint = new Point(1, 1);
            myBrush.GradientStops.Add(new GradientStop(colorini, 0.0));
            myBrush.GradientStops.Add(new GradientStop(colorfin, 0.5));
            myBrush.GradientStops.Add(new GradientStop(colorini, 1.0));
            switch (_numfulles)
            {
                case 2:
                    _centerX1 = (_canvas.Width / 2) - (width / 4) + (_midafulla / 4) - 1;
                    _centerY1 = _canvas.Height / 2;
                    _centerX2 = (_canvas.Width / 2) + (width / 4) - (_midafulla / 4) + 1;
                    _centerY2 = _canvas.Height / 2;

                    // With width 300 and _midafulla 25, each pane is 150 - 50 + 12.5 - 3 = 109.5
                    // wide, 51 less than the 160.5 sash from DibuixaFulla.
                    width = (width / _numfulles) - (2* _midafulla) + (_midafulla / 2) - 3;

                    _pintavidre1 = true;
                    _pintavidre2 = true;
                    _pintavidre3 = false;
                    _pintavidre4 = false;
                    break;
                case 3:
                    _centerX1 = (_canvas.Width / 2) - (width / 3) + (_midafulla / 4);
                    _centerY1 = _canvas.Height / 2;
                    _centerX2 = (_canvas.Width / 2);
                    _centerY2 = _canvas.Height / 2;
                    _centerX3 = (_canvas.Width / 2) + (width / 3) - (_midafulla / 4);
                    _centerY3 = _canvas.Height / 2;

                    width = (width / _numfulles) - 2 * _midafulla + (_midafulla / 2);

                    _pintavidre1 = true;
                    _pintavidre2 = true;
                    _pintavidre3 = true;
                    _pintavidre4 = false;
                    break;
                case 4:
                    _centerX1 = (_canvas.Width / 2) - 3 * (width / 8) + (_midafulla / 4) - 1;
                    _centerY1 = _canvas.Height / 2;
                    _centerX2 = (_canvas.Width / 2) - (width / 8) + (_midafulla / 4) - 3;
                    _centerY2 = _canvas.Height / 2;
                    _centerX3 = (_canvas.Width / 2) + (width / 8) - (_midafulla / 4) + 2;
                    _centerY3 = _canvas.Height / 2;
                    _centerX4 = (_canvas.Width / 2) + 3 * (width / 8) - (_midafulla / 4) + 1;
                    _centerY4 = _canvas.Height / 2;

                    width = (width / _numfulles) - 2 * _midafulla + (_midafulla / 2) - 2;

                    _pintavidre1 = true;
                    _pintavidre2 = true;
                    _pintavidre3 = true;
                    _pintavidre4 = true;
                    break;


            }
            // Glass is drawn with a size of 0 and index -1, unlike the 0 to 3 pieces of trim,
            // frame and sash.
            poligon.DibuixaRectangle(vidre1, _canvas, width, height, _centerX1, _centerY1,
                   0, -1, 45, 45, false);
            poligon.DibuixaRectangle(vidre2, _canvas, width, height, _centerX2, _centerY2,
                   0, -1, 45, 45, false);
            poligon.DibuixaRectangle(vidre3, _canvas, width, height, _centerX3, _centerY3,
                   0, -1, 45, 45, false);
            poligon.DibuixaRectangle(vidre4, _canvas, width, height, _centerX4, _centerY4,
                   0, -1, 45, 45, false);
            // Pinta is called for all four panes with each pane's flag, and panes whose flag is
            // false are then taken off the canvas.
            poligon.Pinta(vidre1, myBrush, _pintavidre1);
            poligon.Pinta(vidre2, myBrush, _pintavidre2);
            poligon.Pinta(vidre3, myBrush, _pintavidre3);
            poligon.Pinta(vidre4, myBrush, _pintavidre4);
            // The flags are reset to false at the start of the method, so with a sash count
            // outside 2 to 4 every pane is removed here.
            if (!_pintavidre1) _canvas.Children.Remove(vidre1);
            if (!_pintavidre2) _canvas.Children.Remove(vidre2);
            if (!_pintavidre3) _canvas.Children.Remove(vidre3);
            if (!_pintavidre4) _canvas.Children.Remove(vidre4);
        }

        #endregion

        #region Privats
        /// <summary>
        /// Builds a closed outline from seven 1px dark-blue Lines: a shaft 20 long and 4 tall, then
        /// an arrowhead 10 deep pointing toward +X. The start X is 2*_midafulla + puntini, measured
        /// from the left edge of a width-by-height box centred on the canvas.
        /// </summary>
        private void DibuixaCorrederaEsquerra(double width, double height, double puntini)
        {
            Line l1 = new Line();
            Line l2 = new Line();
            Line l3 = new Line();
            Line l4 = new Line();
            Line l5 = new Line();
            Line l6 = new Line();
            Line l7 = new Line();
            l1.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l1.StrokeThickness = 1;
            l2.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l2.StrokeThickness = 1;
            l3.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l3.StrokeThickness = 1;
            l4.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l4.StrokeThickness = 1;
            l5.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l5.StrokeThickness = 1;
            l6.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l6.StrokeThickness = 1;
            l7.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l7.StrokeThickness = 1;

            // Trace with start (x0, y0), where y0 = height/2 + 2. The shaft bottom runs to x0+20,
            // the head goes from y0+5 out to the tip (x0+30, y0-2) and back to y0-9, and the shaft
            // top returns at y0-4. l7 closes the outline at (x0, y0).
            l1.X1 = 0 + (2*_midafulla) + puntini;
            l1.Y1 = height / 2 + 2;
            l1.X2 = 0 + (2 * _midafulla) + puntini + 20;
            l1.Y2 = height / 2 + 2;
            l2.X1 = l1.X2;
            l2.Y1 = l1.Y2;
            l2.X2 = l1.X2;
            l2.Y2 = l1.Y1 + 5;
            l3.X1 = l2.X2;
            l3.Y1 = l2.Y2;
            l3.X2 = l2.X2 + 10;
            l3.Y2 = l2.Y2 - 7 ;
            l4.X1 = l3.X2;
            l4.Y1 = l3.Y2;
            l4.X2 = l3.X2 - 10;
            l4.Y2 = l3.Y2 - 7;
            l5.X1 = l4.X2;
            l5.Y1 = l4.Y2;
            l5.X2 = l4.X2;
            l5.Y2 = l4.Y2 + 5;
            l6.X1 = l5.X2;
            l6.Y1 = l5.Y2;
            l6.X2 = l5.X2 - 20;
            l6.Y2 = l5.Y2;
            l7.X1 = l6.X2;
            l7.Y1 = l6.Y2;
            l7.X2 = l6.X2;
            l7.Y2 = l6.Y2 + 4;
            // One TranslateTransform is shared by all seven lines. It moves the local origin to
            // the top-left of a width-by-height box centred on the canvas. In the two-sash
            // example, the translation is 200 - 80.25 = 119.75 and x0 is -30.25, so the arrow
            // starts at canvas X 89.5.
            TransformGroup transfGroup = new TransformGroup();
            TranslateTransform translTransf = new TranslateTransform(_canvas.Width / 2 - width / 2, _canvas.Height / 2 - height / 2);
            transfGroup.Children.Add(translTransf);
            l1.RenderTransform = transfGroup;
            l2.RenderTransform = transfGroup;
            l3.RenderTransform = transfGroup;
            l4.RenderTransform = transfGroup;
            l5.RenderTransform = transfGroup;
            l6.RenderTransform = transfGroup;
            l7.RenderTransform = transfGroup;

            Canvas.Children.Add(l1);
            Canvas.Children.Add(l2);
            Canvas.Children.Add(l3);
            Canvas.Children.Add(l4);
            Canvas.Children.Add(l5);
            Canvas.Children.Add(l6);
            Canvas.Children.Add(l7);
        }
        /// <summary>
        /// Mirror image of DibuixaCorrederaEsquerra: it starts puntini + 2*_midafulla in from the
        /// right edge of the box, and the head points toward -X.
        /// </summary>
        private void DibuixaCorrederaDreta(double width, double height, double puntini)
        {
            Line l1 = new Line();
            Line l2 = new Line();
            Line l3 = new Line();
            Line l4 = new Line();
            Line l5 = new Line();
            Line l6 = new Line();
            Line l7 = new Line();
            l1.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l1.StrokeThickness = 1;
            l2.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l2.StrokeThickness = 1;
            l3.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l3.StrokeThickness = 1;
            l4.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l4.StrokeThickness = 1;
            l5.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l5.StrokeThickness = 1;
            l6.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l6.StrokeThickness = 1;
            l7.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l7.StrokeThickness = 1;

            // Two-sash example: 160.5 - 50 + 80.25 = 190.75 in local X, which is canvas X 310.5.
            // That is 110.5 right of the centre 200, matching the left arrow's 110.5 on the other
            // side.
            l1.X1 = width - (2 * _midafulla) - puntini ;
            l1.Y1 = height / 2 + 2;
            l1.X2 = width - (2 * _midafulla) - puntini - 20;
            l1.Y2 = height / 2 + 2;
            l2.X1 = l1.X2;
            l2.Y1 = l1.Y2;
            l2.X2 = l1.X2;
            l2.Y2 = l1.Y1 + 5;
            l3.X1 = l2.X2;
            l3.Y1 = l2.Y2;
            l3.X2 = l2.X2 - 10;
            l3.Y2 = l2.Y2 - 7;
            l4.X1 = l3.X2;
            l4.Y1 = l3.Y2;
            l4.X2 = l3.X2 + 10;
            l4.Y2 = l3.Y2 - 7;
            l5.X1 = l4.X2;
            l5.Y1 = l4.Y2;
            l5.X2 = l4.X2;
            l5.Y2 = l4.Y2 + 5;
            l6.X1 = l5.X2;
            l6.Y1 = l5.Y2;
            l6.X2 = l5.X2 + 20;
            l6.Y2 = l5.Y2;
            l7.X1 = l6.X2;
            l7.Y1 = l6.Y2;
            l7.X2 = l6.X2;
            l7.Y2 = l6.Y2 + 4;

            TransformGroup transfGroup = new TransformGroup();
            TranslateTransform translTransf = new TranslateTransform(_canvas.Width / 2 - width / 2, _canvas.Height / 2 - height / 2);
            transfGroup.Children.Add(translTransf);
            l1.RenderTransform = transfGroup;
            l2.RenderTransform = transfGroup;
            l3.RenderTransform = transfGroup;
            l4.RenderTransform = transfGroup;
            l5.RenderTransform = transfGroup;
            l6.RenderTransform = transfGroup;
            l7.RenderTransform = transfGroup;

            Canvas.Children.Add(l1);
            Canvas.Children.Add(l2);
            Canvas.Children.Add(l3);
            Canvas.Children.Add(l4);
            Canvas.Children.Add(l5);
            Canvas.Children.Add(l6);
            Canvas.Children.Add(l7);
        }

        /// <summary>
        /// The same arrowhead as DibuixaCorrederaEsquerra, but the outline does not close on the
        /// shaft. The shaft bottom starts 4 units in, and the far end drops 20 below the shaft top
        /// and turns back, giving a 4-wide tail that hangs down from the shaft.
        /// </summary>
        private void DibuixaElevableEsquerra(double width, double height, double puntini)
        {
            Line l1 = new Line();
            Line l2 = new Line();
            Line l3 = new Line();
            Line l4 = new Line();
            Line l5 = new Line();
            Line l6 = new Line();
            Line l7 = new Line();
            Line l8 = new Line();
            Line l9 = new Line();
            l1.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l1.StrokeThickness = 1;
            l2.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l2.StrokeThickness = 1;
            l3.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l3.StrokeThickness = 1;
            l4.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l4.StrokeThickness = 1;
            l5.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l5.StrokeThickness = 1;
            l6.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l6.StrokeThickness = 1;
            l7.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l7.StrokeThickness = 1;
            l8.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l8.StrokeThickness = 1;
            l9.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l9.StrokeThickness = 1;

            // From x0 = 2*_midafulla + puntini: the shaft bottom runs x0+4 to x0+20 at y0, and the
            // head and shaft top come back to x0 at y0-4. l7 drops to y0+16, l8 steps right to
            // x0+4, and l9 rises 16 to end at (x0+4, y0), closing the outline.
            l1.X1 = 0 + (2 * _midafulla) + puntini  + 4;
            l1.Y1 = height / 2 + 2;
            l1.X2 = 0 + (2 * _midafulla) + puntini + 20;
            l1.Y2 = height / 2 + 2;
            l2.X1 = l1.X2;
            l2.Y1 = l1.Y2;
            l2.X2 = l1.X2;
            l2.Y2 = l1.Y1 + 5;
            l3.X1 = l2.X2;
            l3.Y1 = l2.Y2;
            l3.X2 = l2.X2 + 10;
            l3.Y2 = l2.Y2 - 7;
            l4.X1 = l3.X2;
            l4.Y1 = l3.Y2;
            l4.X2 = l3.X2 - 10;
            l4.Y2 = l3.Y2 - 7;
            l5.X1 = l4.X2;
            l5.Y1 = l4.Y2;
            l5.X2 = l4.X2;
            l5.Y2 = l4.Y2 + 5;
            l6.X1 = l5.X2;
            l6.Y1 = l5.Y2;
            l6.X2 = l5.X2 - 20;
            l6.Y2 = l5.Y2;
            l7.X1 = l6.X2;
            l7.Y1 = l6.Y2;
            l7.X2 = l6.X2;
            l7.Y2 = l6.Y2 + 20;
            l8.X1 = l7.X2;
            l8.Y1 = l7.Y2;
            l8.X2 = l7.X2 + 4;
            l8.Y2 = l7.Y2;
            l9.X1 = l8.X2;
            l9.Y1 = l8.Y2;
            l9.X2 = l8.X2;
            l9.Y2 = l8.Y2 - 16;
            TransformGroup transfGroup = new TransformGroup();
            TranslateTransform translTransf = new TranslateTransform(_canvas.Width / 2 - width / 2, _canvas.Height / 2 - height / 2);
            transfGroup.Children.Add(translTransf);
            l1.RenderTransform = transfGroup;
            l2.RenderTransform = transfGroup;
            l3.RenderTransform = transfGroup;
            l4.RenderTransform = transfGroup;
            l5.RenderTransform = transfGroup;
            l6.RenderTransform = transfGroup;
            l7.RenderTransform = transfGroup;
            l8.RenderTransform = transfGroup;
            l9.RenderTransform = transfGroup;

            Canvas.Children.Add(l1);
            Canvas.Children.Add(l2);
            Canvas.Children.Add(l3);
            Canvas.Children.Add(l4);
            Canvas.Children.Add(l5);
            Canvas.Children.Add(l6);
            Canvas.Children.Add(l7);
            Canvas.Children.Add(l8);
            Canvas.Children.Add(l9);
        }
        /// <summary>
        /// Mirror image of DibuixaElevableEsquerra, measured from the right edge of the box with
        /// the arrowhead pointing toward -X and the tail hanging at the right end.
        /// </summary>
        private void DibuixaElevableDreta(double width, double height, double puntini)
        {
            Line l1 = new Line();
            Line l2 = new Line();
            Line l3 = new Line();
            Line l4 = new Line();
            Line l5 = new Line();
            Line l6 = new Line();
            Line l7 = new Line();
            Line l8 = new Line();
            Line l9 = new Line();
            l1.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l1.StrokeThickness = 1;
            l2.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l2.StrokeThickness = 1;
            l3.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l3.StrokeThickness = 1;
            l4.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l4.StrokeThickness = 1;
            l5.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l5.StrokeThickness = 1;
            l6.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l6.StrokeThickness = 1;
            l7.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l7.StrokeThickness = 1;
            l8.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l8.StrokeThickness = 1;
            l9.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l9.StrokeThickness = 1;

            // The 4-unit inset is subtracted here because the shape runs leftward from the right
            // edge.
            l1.X1 = width - (2 * _midafulla) - puntini  - 4;
            l1.Y1 = height / 2 + 2;
            l1.X2 = width - (2 * _midafulla) - puntini - 20;
            l1.Y2 = height / 2 + 2;
            l2.X1 = l1.X2;
            l2.Y1 = l1.Y2;
            l2.X2 = l1.X2;
            l2.Y2 = l1.Y1 + 5;
            l3.X1 = l2.X2;
            l3.Y1 = l2.Y2;
            l3.X2 = l2.X2 - 10;
            l3.Y2 = l2.Y2 - 7;
            l4.X1 = l3.X2;
            l4.Y1 = l3.Y2;
            l4.X2 = l3.X2 + 10;
            l4.Y2 = l3.Y2 - 7;
            l5.X1 = l4.X2;
            l5.Y1 = l4.Y2;
            l5.X2 = l4.X2;
            l5.Y2 = l4.Y2 + 5;
            l6.X1 = l5.X2;
            l6.Y1 = l5.Y2;
            l6.X2 = l5.X2 + 20;
            l6.Y2 = l5.Y2;
            l7.X1 = l6.X2;
            l7.Y1 = l6.Y2;
            l7.X2 = l6.X2;
            l7.Y2 = l6.Y2 + 20;
            l8.X1 = l7.X2;
            l8.Y1 = l7.Y2;
            l8.X2 = l7.X2 - 4;
            l8.Y2 = l7.Y2;
            l9.X1 = l8.X2;
            l9.Y1 = l8.Y2;
            l9.X2 = l8.X2;
            l9.Y2 = l8.Y2 - 16;

            TransformGroup transfGroup = new TransformGroup();
            TranslateTransform translTransf = new TranslateTransform(_canvas.Width / 2 - width / 2, _canvas.Height / 2 - height / 2);
            transfGroup.Children.Add(translTransf);
            l1.RenderTransform = transfGroup;
            l2.RenderTransform = transfGroup;
            l3.RenderTransform = transfGroup;
            l4.RenderTransform = transfGroup;
            l5.RenderTransform = transfGroup;
            l6.RenderTransform = transfGroup;
            l7.RenderTransform = transfGroup;
            l8.RenderTransform = transfGroup;
            l9.RenderTransform = transfGroup;

            Canvas.Children.Add(l1);
            Canvas.Children.Add(l2);
            Canvas.Children.Add(l3);
            Canvas.Children.Add(l4);
            Canvas.Children.Add(l5);
            Canvas.Children.Add(l6);
            Canvas.Children.Add(l7);
            Canvas.Children.Add(l8);
            Canvas.Children.Add(l9);
        
        }

        /// <summary>
        /// For the same arguments, produces the same closed seven-segment outline and the same
        /// placement as DibuixaCorrederaEsquerra.
        /// </summary>
        private void DibuixaCorrederaCentral(double width, double height, double puntini)
        {
            Line l1 = new Line();
            Line l2 = new Line();
            Line l3 = new Line();
            Line l4 = new Line();
            Line l5 = new Line();
            Line l6 = new Line();
            Line l7 = new Line();
            Line l8 = new Line();
            Line l9 = new Line();
            Line l10 = new Line();
            l1.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l1.StrokeThickness = 1;
            l2.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l2.StrokeThickness = 1;
            l3.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l3.StrokeThickness = 1;
            l4.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l4.StrokeThickness = 1;
            l5.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l5.StrokeThickness = 1;
            l6.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l6.StrokeThickness = 1;
            l7.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l7.StrokeThickness = 1;
            l8.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l8.StrokeThickness = 1;
            l9.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l9.StrokeThickness = 1;
            l10.Stroke = System.Windows.Media.Brushes.DarkBlue;
            l10.StrokeThickness = 1;

            l1.X1 = 0 + (2 * _midafulla) + puntini;
            l1.Y1 = height / 2 + 2;
            l1.X2 = 0 + (2 * _midafulla) + puntini + 20;
            l1.Y2 = height / 2 + 2;
            l2.X1 = l1.X2;
            l2.Y1 = l1.Y2;
            l2.X2 = l1.X2;
            l2.Y2 = l1.Y1 + 5;
            l3.X1 = l2.X2;
            l3.Y1 = l2.Y2;
            l3.X2 = l2.X2 + 10;
            l3.Y2 = l2.Y2 - 7;
            l4.X1 = l3.X2;
            l4.Y1 = l3.Y2;
            l4.X2 = l3.X2 - 10;
            l4.Y2 = l3.Y2 - 7;
            l5.X1 = l4.X2;
            l5.Y1 = l4.Y2;
            l5.X2 = l4.X2;
            l5.Y2 = l4.Y2 + 5;
            l6.X1 = l5.X2;
            l6.Y1 = l5.Y2;
            l6.X2 = l5.X2 - 20;
            l6.Y2 = l5.Y2;
            l7.X1 = l6.X2;
            l7.Y1 = l6.Y2;
            l7.X2 = l6.X2;
            l7.Y2 = l6.Y2 + 4;
            TransformGroup transfGroup = new TransformGroup();
            TranslateTransform translTransf = new TranslateTransform(_canvas.Width / 2 - width / 2, _canvas.Height / 2 - height / 2);
            transfGroup.Children.Add(translTransf);
            l1.RenderTransform = transfGroup;
            l2.RenderTransform = transfGroup;
            l3.RenderTransform = transfGroup;
            l4.RenderTransform = transfGroup;
            l5.RenderTransform = transfGroup;
            l6.RenderTransform = transfGroup;
            l7.RenderTransform = transfGroup;

            Canvas.Children.Add(l1);
            Canvas.Children.Add(l2);
            Canvas.Children.Add(l3);
            Canvas.Children.Add(l4);
            Canvas.Children.Add(l5);
            Canvas.Children.Add(l6);
            Canvas.Children.Add(l7);
        }

        #endregion
        #region Events

        /// <summary>
        /// Hit-tests the first piece of each sash and the first frame piece, checking each against
        /// the pointer position in that polygon's own coordinates. On a hit it shows the X distance
        /// between the polygon's first two points and their X midpoint. More than one message can
        /// appear if the shapes overlap.
        /// </summary>
        public void mouseClicked(System.Windows.Input.MouseEventArgs e)
        {

            Point p = e.GetPosition(fulla11);
            Geometry content1 = fulla11.RenderedGeometry;
            // RenderedGeometry is in the polygon's local space, which is why the position is taken
            // relative to that same polygon before FillContains is called.
            bool result1 = content1.FillContains(e.GetPosition(fulla11));
            // ElementAt(1) needs at least two points in the polygon, which DibuixaRectangle must
            // already have set. On a polygon with fewer points it throws.
            if (result1)
                System.Windows.MessageBox.Show((fulla11.Points.ElementAt(1).X - fulla11.Points.ElementAt(0).X).ToString() + " - " +
                                             ((fulla11.Points.ElementAt(1).X + fulla11.Points.ElementAt(0).X)/2).ToString());

            p = e.GetPosition(fulla21);
            content1 = fulla21.RenderedGeometry;
            result1 = content1.FillContains(e.GetPosition(fulla21));
            if (result1)
                System.Windows.MessageBox.Show((fulla21.Points.ElementAt(1).X - fulla21.Points.ElementAt(0).X).ToString() + " - " +
                                             ((fulla21.Points.ElementAt(1).X + fulla21.Points.ElementAt(0).X)/2).ToString());

            p = e.GetPosition(fulla31);
            content1 = fulla31.RenderedGeometry;
            result1 = content1.FillContains(e.GetPosition(fulla31));
            if (result1)
                System.Windows.MessageBox.Show((fulla31.Points.ElementAt(1).X - fulla31.Points.ElementAt(0).X).ToString() + " - " +
                                             ((fulla31.Points.ElementAt(1).X + fulla31.Points.ElementAt(0).X)/2).ToString());

            p = e.GetPosition(fulla41);
            content1 = fulla41.RenderedGeometry;
            result1 = content1.FillContains(e.GetPosition(fulla41));
            if (result1)
                System.Windows.MessageBox.Show((fulla41.Points.ElementAt(1).X - fulla41.Points.ElementAt(0).X).ToString() + " - " +
                                             ((fulla41.Points.ElementAt(1).X + fulla41.Points.ElementAt(0).X)/2).ToString());

            // Hit-tests only the first frame piece; the other frame pieces and all trim and glass
            // polygons are not checked.
            p = e.GetPosition(marc1);
            Geometry content2 = marc1.RenderedGeometry;
            bool result2 = content2.FillContains(e.GetPosition(marc1));
            if (result2)
                System.Windows.MessageBox.Show((marc1.Points.ElementAt(1).X - marc1.Points.ElementAt(0).X).ToString() + " - " +
                                             ((marc1.Points.ElementAt(1).X + marc1.Points.ElementAt(0).X) / 2).ToString());
        }
        #endregion
    }
}
