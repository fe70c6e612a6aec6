using System.Windows.Controls;
using Sys.CoreGestor.DAL.Entitats;


namespace TelleZo.Editors.Entitats
{
    public partial class Entitat : Grid
    {
    }
}
