using Telerik.Windows.Controls;

namespace TelleZo.Layout
{
    /// <summary>
    /// A grid column for dates: a data column that the program's grids and Projectes.xaml use for
    /// date fields (their DataFormatString gives the date format).
    /// </summary>
    public class GridViewDateColumn : GridViewDataColumn
    {
    }
}
