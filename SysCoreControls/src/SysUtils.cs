using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Sys.CoreControls
{
    public static class SysUtils
    {
        /// <summary>True while the code runs inside a XAML designer rather than the program.</summary>
        public static bool IsDesignerTime()
        {
            return DesignerProperties.GetIsInDesignMode(new DependencyObject());
        }

        /// <summary>A PNG encoder holding the control drawn at its current size (the caller saves it).</summary>
        public static PngBitmapEncoder getPngImageFromControl(Canvas control)
        {
            control.Measure(new Size(control.Width, control.Height));
            control.Arrange(new Rect(new Size(control.Width, control.Height)));
            RenderTargetBitmap bitmap = new RenderTargetBitmap((int)control.Width, (int)control.Height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(control);
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            return encoder;
        }
    }
}
