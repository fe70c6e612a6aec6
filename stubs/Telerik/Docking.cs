// Stand-in for Telerik UI for WPF, written from the program's callers: the docking layout (RadDocking, split
// containers, pane groups and panes). Panes of a group show as tabs.
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace Telerik.Windows.Controls.Docking
{
    public enum DockPosition { Center, Left, Top, Right, Bottom }

    public enum DockState { DockedLeft, DockedRight, DockedTop, DockedBottom, Floating }
}

namespace Telerik.Windows.Controls
{
    /// <summary>Lays its split containers side by side, the document host last (filling the rest).</summary>
    public class RadDocking : ItemsControl
    {
        private object _documentHost;

        public RadDocking()
        {
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(DockPanel)));
        }

        public object DocumentHost
        {
            get { return _documentHost; }
            set
            {
                if (_documentHost != null) Items.Remove(_documentHost);
                _documentHost = value;
                if (value != null) Items.Add(value);
            }
        }
    }

    public class RadSplitContainer : ItemsControl
    {
        public DockState InitialPosition
        {
            get { return _initialPosition; }
            set
            {
                _initialPosition = value;
                DockPanel.SetDock(this, value == DockState.DockedRight ? Dock.Right : value == DockState.DockedTop ? Dock.Top : value == DockState.DockedBottom ? Dock.Bottom : Dock.Left);
            }
        }

        private DockState _initialPosition;
    }

    public class RadPaneGroup : RadTabControl
    {
        /// <summary>Adds the pane as a tab of this group.</summary>
        public void AddItem(RadPane pane, DockPosition dockPosition)
        {
            Items.Add(pane);
        }
    }

    /// <summary>A pane: a tab (header and content) of a RadPaneGroup.</summary>
    public class RadPane : TabItem
    {
        public bool CanFloat { get; set; }
        public bool CanUserClose { get; set; }
        public bool CanUserPin { get; set; }

        public bool IsHidden
        {
            get { return Visibility != Visibility.Visible; }
            set { Visibility = value ? Visibility.Collapsed : Visibility.Visible; }
        }
    }

    public class RadDocumentPane : RadPane { }
}
