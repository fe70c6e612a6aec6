// Stand-in for Telerik UI for WPF, written from the program's callers: the ribbon, on WPF's own Ribbon controls.
using System.Windows;
using System.Windows.Controls.Ribbon;

namespace Telerik.Windows.Controls
{
    public class RadRibbonBar : Ribbon
    {
        public event RadRoutedEventHandler HelpRequested;

        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == System.Windows.Input.Key.F1 && HelpRequested != null) HelpRequested(this, new RadRoutedEventArgs());
        }
    }

    public class RadRibbonTab : RibbonTab { }

    public class RadRibbonGroup : RibbonGroup { }

    public class QuickAccessToolBar : RibbonQuickAccessToolBar { }

    /// <summary>A ribbon button whose Text is its label, shown in the quick-access bar too.</summary>
    public class RadRibbonButton : RibbonButton
    {
        public RadRibbonButton()
        {
            QuickAccessToolBarControlSizeDefinition = new RibbonControlSizeDefinition { ImageSize = RibbonImageSize.Small, IsLabelVisible = true };
        }

        public string Text
        {
            get { return Label; }
            set { Label = value; }
        }
    }
}
