/*
 * Builds four-point WPF polygons for straight bands along the edges of a rectangular area and
 * colours them. DibuixaRectangle picks the four corners from an edge position and two corner
 * angles, then moves the polygon so its reference point lands on a given centre. The Pinta
 * overloads set the stroke and fill afterwards, with a solid or gradient brush.
 */
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows;
namespace Sys.Desing
{
    public class PaintPoligon
    {
        /// <summary>
        /// Replaces the polygon's Points and RenderTransform on every call. Positions 0 to 3 choose
        /// the edge and any other value gives a plain width by height rectangle. mida is the band
        /// thickness. angleA and angleB shape the two ends of the band.
        /// </summary>
        public void DibuixaRectangle(Polygon polygon, Canvas canvas, double width, double height, double centerX, double centerY, double mida, int pos, double angleA, double angleB, bool ext)
        {
          // determinem si es exterior o interior del camp de joc
          if (ext)
          {
            // Negating the thickness moves the inset corners to the other side of the edge line,
            // so the band is drawn on the opposite side.
            mida = (-mida);
          }
            // Any corner whose branch needs angleA or angleB to be exactly 45 or 90 stays at (0,0)
            // when the angle has another value.
            double X1 = 0.0;
            double Y1 = 0.0;
            double X2 = 0.0;
            double Y2 = 0.0;
            double X3 = 0.0;
            double Y3 = 0.0;
            double X4 = 0.0;
            double Y4 = 0.0;
            double PCX = 0.0;
            double PCY = 0.0;
          // figures exteriors fetes des de la posicio 0
            switch (pos)
            {
                // Edge 0 runs along y=0 and extends to y=-mida, which is why PCY is negative. With
                // width 100, mida 10 and both angles 90, the corners are (10,0), (90,0), (90,-10),
                // (10,-10). With both angles 45 they are (0,0), (100,0), (90,-10), (10,-10), a
                // trapezoid with mitred ends.
                case (0):
                    PCX = width / 2;
                    PCY = -height / 2;
                    if (angleA == 45)
                    {
                        X1 = 0;
                        Y1 = 0;
                    }
                    else if (angleA == 90)
                    {
                        X1 = mida;
                        Y1 = 0;
                    }
                    if (angleB == 45)
                    {
                        X2 = width;
                        Y2 = 0;
                    }
                    else if (angleB == 90)
                    {
                        X2 = width - mida;
                        Y2 = 0;
                    }
                    // Both angle branches give the same inner corners here, so only the outer
                    // corners at y=0 depend on the angles.
                    if (angleA == 45)
                    {
                        X3 = width - mida;
                        Y3 = -mida;
                    }
                    else if (angleA == 90)
                    {
                        X3 = width - mida;
                        Y3 = -mida;
                    }
                    if (angleB == 45)
                    {
                        X4 = mida;
                        Y4 = -mida;
                    }
                    else if (angleB == 90)
                    {
                        X4 = mida;
                        Y4 = -mida;
                    }
                    break;
                // Edge 1 is the vertical line x=width. Its outer corners are fixed, and a 45 angle
                // pulls the matching inner corner mida along the edge.
                case (1):
                    PCX = width / 2;
                    PCY = height / 2;
                    X1 = width;
                    Y1 = height;
                    X2 = width;
                    Y2 = 0;
                    if (angleB == 45)
                    {
                        X3 = width - mida;
                        Y3 = mida;
                    }
                    else if (angleB == 90)
                    {
                        X3 = width - mida;
                        Y3 = 0;
                    }
                    if (angleA == 45)
                    {
                        X4 = width - mida;
                        Y4 = height - mida;
                    }
                    else if (angleA == 90)
                    {
                        X4 = width - mida;
                        Y4 = height;
                    }
                    break;
                // Edge 2 lies along y=0 and its inner corners are at y=+mida. The outer corners
                // are trimmed by mida only when the angle is 90.
                case (2):
                    PCX = width / 2;
                    PCY = height / 2;
                    if (angleA == 45)
                    {
                        X1 = width;
                        Y1 = 0;
                    }
                    else if (angleA == 90)
                    {
                        X1 = width - mida;
                        Y1 = 0;
                    }
                    if (angleB == 45)
                    {
                        X2 = 0;
                        Y2 = 0;
                    }
                    else if (angleB == 90)
                    {
                        X2 = mida;
                        Y2 = 0;
                    }
                    X3 = mida;
                    Y3 = mida;
                    X4 = width - mida;
                    Y4 = mida;
                    break;
                // Edge 3 mirrors edge 1 on the line x=0, with its inner corners at x=mida.
                case (3):
                    PCX = width / 2;
                    PCY = height / 2;
                    X1 = 0;
                    Y1 = 0;
                    X2 = 0;
                    Y2 = height;
                    if (angleB == 45)
                    {
                        X3 = mida;
                        Y3 = height - mida;
                    }
                    else if (angleB == 90)
                    {
                        X3 = mida;
                        Y3 = height;
                    }
                    if (angleA == 45)
                    {
                        X4 = mida;
                        Y4 = mida;
                    }
                    else if (angleA == 90)
                    {
                        X4 = mida;
                        Y4 = 0;
                    }
                    break;
                // Any other pos value gives a full rectangle that ignores mida and both angles.
                default:
                    PCX = width / 2;
                    PCY = height / 2;
                    X1 = 0;
                    Y1 = 0;
                    X2 = width;
                    Y2 = 0;
                    X3 = width;
                    Y3 = height;
                    X4 = 0;
                    Y4 = height;
                    break;
            }
            Point P1 = new Point(X1, Y1);
            Point P2 = new Point(X2, Y2);
            Point P3 = new Point(X3, Y3);
            Point P4 = new Point(X4, Y4);
            PointCollection PS = new PointCollection();
            PS.Add(P1);
            PS.Add(P2);
            PS.Add(P3);
            PS.Add(P4);
            polygon.Points = PS;
            // The translation places polygon point (PCX,PCY) on (centerX,centerY). For example,
            // width 100, height 20, pos 1 and centre (200,150) give PCX 50 and PCY 10, so the
            // offset is (150,140).
            TransformGroup transformGroup = new TransformGroup();
            TranslateTransform origenTranslate = new TranslateTransform(centerX - PCX, centerY - PCY);
            transformGroup.Children.Add(origenTranslate);
            polygon.RenderTransform = transformGroup;
        }
        /// <summary>
        /// When dibuixa is true, the band gets a black outline and the given fill. Otherwise it is
        /// painted entirely white.
        /// </summary>
        public void Pinta(Polygon polygon, SolidColorBrush color, bool dibuixa)
        {        
            if (dibuixa)
            {
                polygon.Stroke = System.Windows.Media.Brushes.Black;
                polygon.Fill = color;
            }
            else
            {
              // White stroke and white fill make the band look erased on a white background while
              // it stays in the visual tree.
              polygon.Stroke = System.Windows.Media.Brushes.White;
              polygon.Fill = System.Windows.Media.Brushes.White;
            }
        }
        /// <summary>
        /// Unlike the solid-brush overload, a false dibuixa changes nothing here, so the previous
        /// stroke and fill stay in place.
        /// </summary>
        public void Pinta(Polygon polygon, LinearGradientBrush color, bool dibuixa)
        {
            if (dibuixa)
            {
                polygon.Stroke = System.Windows.Media.Brushes.Black;
                polygon.Fill = color;
            }
        }
    }
}
