using System.Globalization;
using System.Threading;

namespace TelleZo.Resources.idiomas
{
    /// <summary>
    /// Switches the language of the program's texts (<see cref="idiomas"/>) and of the current thread.
    /// </summary>
    public static class WrapperIdiomas
    {
        public static void ChangeCulture(CultureInfo culture)
        {
            idiomas.Culture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }
    }
}
