using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.General;
using Sys.CoreGestor.BLL.Configuration;
using Telerik.Windows.Data;
using Sys.CoreGestor.Control;
using Sys.CoreGestor.BLL.Administracion.Configuration;

namespace TelleZo.Reports.Documents
{
    public partial class ReportExample : Grid
    {
        /// <summary>
        /// The header, line grid and VAT totals are all laid out in the markup; this constructor
        /// only loads it.
        /// </summary>
        public ReportExample()
        {
            InitializeComponent();           
        }
    }
}
