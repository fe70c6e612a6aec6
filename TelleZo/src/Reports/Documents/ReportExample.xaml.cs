/*
 * A Grid-derived WPF control whose constructor does nothing beyond loading its XAML layout through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace TelleZo.Reports.Documents
{
    public partial class ReportExample : Grid
    {
        public ReportExample()
        {
            InitializeComponent();           
        }
    }
}
