// Stand-in for Telerik UI for WPF, written from the program's callers: busy indicator, expander, tabs, tree view,
// data pager, buttons, context menu and window.
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Telerik.Windows.Controls
{
    /// <summary>Shows its content; while IsBusy, the content is disabled and BusyContent is shown over it.</summary>
    public class RadBusyIndicator : ContentControl
    {
        public static readonly DependencyProperty IsBusyProperty = DependencyProperty.Register(
            "IsBusy", typeof(bool), typeof(RadBusyIndicator), new PropertyMetadata(false));

        public static readonly DependencyProperty BusyContentProperty = DependencyProperty.Register(
            "BusyContent", typeof(object), typeof(RadBusyIndicator), new PropertyMetadata("Loading..."));

        public RadBusyIndicator()
        {
            FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));
            FrameworkElementFactory content = new FrameworkElementFactory(typeof(ContentPresenter));
            content.SetBinding(UIElement.IsEnabledProperty, new Binding("IsBusy") { RelativeSource = RelativeSource.TemplatedParent, Converter = new NotConverter() });
            grid.AppendChild(content);
            FrameworkElementFactory busy = new FrameworkElementFactory(typeof(ContentPresenter));
            busy.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            busy.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Center);
            busy.SetBinding(ContentPresenter.ContentProperty, new Binding("BusyContent") { RelativeSource = RelativeSource.TemplatedParent });
            busy.SetBinding(UIElement.VisibilityProperty, new Binding("IsBusy") { RelativeSource = RelativeSource.TemplatedParent, Converter = new BooleanToVisibilityConverter() });
            grid.AppendChild(busy);
            Template = new ControlTemplate(typeof(RadBusyIndicator)) { VisualTree = grid };
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        public object BusyContent
        {
            get { return GetValue(BusyContentProperty); }
            set { SetValue(BusyContentProperty, value); }
        }

        private class NotConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) { return !(bool)value; }
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) { return !(bool)value; }
        }
    }

    public class RadExpander : Expander { }

    public class RadTabControl : TabControl { }

    public class RadTabItem : TabItem { }

    /// <summary>A tree view whose SelectedItem can be set (a RadTreeViewItem, or null to clear the selection).</summary>
    public class RadTreeView : TreeView
    {
        /// <summary>
        /// Only a TreeViewItem container can be selected; any other non-null value, such as a bound
        /// data item, is ignored, whereas Telerik's tree also selects by data item.
        /// </summary>
        public new object SelectedItem
        {
            get { return base.SelectedItem; }
            set
            {
                TreeViewItem item = value as TreeViewItem;
                if (item != null) item.IsSelected = true;
                else if (value == null)
                {
                    TreeViewItem selected = base.SelectedItem as TreeViewItem;
                    if (selected != null) selected.IsSelected = false;
                }
            }
        }

        public event SelectionChangedEventHandler SelectionChanged;

        protected override void OnSelectedItemChanged(RoutedPropertyChangedEventArgs<object> e)
        {
            base.OnSelectedItemChanged(e);
            if (SelectionChanged != null)
                SelectionChanged(this, new SelectionChangedEventArgs(Selector.SelectionChangedEvent,
                    e.OldValue == null ? new object[0] : new[] { e.OldValue },
                    e.NewValue == null ? new object[0] : new[] { e.NewValue }));
        }
    }

    public class RadTreeViewItem : TreeViewItem
    {
        public string DefaultImageSrc { get; set; }
    }

    [Flags]
    public enum PagerDisplayModes { First = 1, Last = 2, Previous = 4, Next = 8, Numeric = 16, Text = 32, FirstLastPreviousNextNumeric = 31 }

    public enum AutoEllipsisModes { None, Before, After, Both }

    /// <summary>
    /// Source and the paging settings are only stored: no pages are built and no page buttons are
    /// drawn, whereas Telerik's pager splits its source into pages of PageSize items.
    /// </summary>
    public class RadDataPager : Control
    {
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            "Source", typeof(IEnumerable), typeof(RadDataPager));

        public RadDataPager()
        {
            PageSize = 0;
        }

        public IEnumerable Source
        {
            get { return (IEnumerable)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public int PageSize { get; set; }
        public PagerDisplayModes DisplayMode { get; set; }
        public AutoEllipsisModes AutoEllipsisMode { get; set; }
        public bool IsTotalItemCountFixed { get; set; }
    }

    public class RadButton : Button { }

    /// <summary>A button that opens its DropDownContent in a popup below it.</summary>
    public class RadDropDownButton : RadButton
    {
        private readonly Popup _popup;

        public RadDropDownButton()
        {
            _popup = new Popup { PlacementTarget = this, Placement = PlacementMode.Bottom, StaysOpen = false };
            Click += (s, e) => IsOpen = !IsOpen;
        }

        public object DropDownContent
        {
            get { return _popup.Child; }
            // Content that is not a UIElement, such as a string, is dropped here, whereas
            // Telerik's button shows any object as drop-down content.
            set { _popup.Child = value as UIElement; }
        }

        public bool IsOpen
        {
            get { return _popup.IsOpen; }
            set { _popup.IsOpen = value; }
        }
    }

    /// <summary>A context menu, set on an element through the attached RadContextMenu.ContextMenu.</summary>
    public class RadContextMenu : ContextMenu
    {
        public static new readonly DependencyProperty ContextMenuProperty = DependencyProperty.RegisterAttached(
            "ContextMenu", typeof(RadContextMenu), typeof(RadContextMenu), new PropertyMetadata(null, OnContextMenuChanged));

        public RadContextMenu()
        {
            AddHandler(MenuItem.ClickEvent, new RoutedEventHandler((s, e) =>
            {
                if (ItemClick != null) ItemClick(this, new RadRoutedEventArgs(e.RoutedEvent, e.OriginalSource));
            }));
        }

        public static RadContextMenu GetContextMenu(DependencyObject element) { return (RadContextMenu)element.GetValue(ContextMenuProperty); }

        public static void SetContextMenu(DependencyObject element, RadContextMenu value) { element.SetValue(ContextMenuProperty, value); }

        private static void OnContextMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = d as FrameworkElement;
            if (element != null) element.ContextMenu = (ContextMenu)e.NewValue;
        }

        public event RadRoutedEventHandler ItemClick;
    }

    /// <summary>
    /// This derives from the WPF Window, while Telerik's RadWindow is not a Window subclass.
    /// </summary>
    public class RadWindow : Window { }
}
