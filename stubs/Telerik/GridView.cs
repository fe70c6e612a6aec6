// Stand-in for Telerik UI for WPF, written from the program's callers: RadGridView and its rows and cells.
// The grid shows its rows through a WPF DataGrid in its template (child rows in a nested grid below each row)
// and exports the rows it holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls.GridView
{
    public class GridViewDataControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(object), typeof(GridViewDataControl), new PropertyMetadata(null, (d, e) => ((GridViewDataControl)d).OnItemsSourceChanged(e.OldValue, e.NewValue)));

        public static readonly DependencyProperty SelectedItemProperty = DependencyProperty.Register(
            "SelectedItem", typeof(object), typeof(GridViewDataControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((GridViewDataControl)d).OnSelectedItemChanged(e.OldValue, e.NewValue)));

        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            "IsReadOnly", typeof(bool), typeof(GridViewDataControl), new PropertyMetadata(false));

        private DataGrid _grid;

        public GridViewDataControl()
        {
            AutoGenerateColumns = true;
            ShowGroupPanel = true;
            IsFilteringAllowed = true;
            SelectionMode = SelectionMode.Single;
            Columns.CollectionChanged += (s, e) => BuildColumns();
            FrameworkElementFactory grid = new FrameworkElementFactory(typeof(DataGrid), "PART_Grid");
            Template = new ControlTemplate(typeof(GridViewDataControl)) { VisualTree = grid };
            // Column settings changed after the columns were added (IsVisible, Header) show once loaded or rebound.
            Loaded += (s, e) => BuildColumns();
        }

        public GridViewColumnCollection Columns { get; } = new GridViewColumnCollection();
        public DataItemCollection Items { get; } = new DataItemCollection();
        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();
        /// <summary>
        /// Descriptors added here filter nothing, and the grid shows every row of its source,
        /// unlike Telerik, whose FilterDescriptors hide the rows that fail them.
        /// </summary>
        public FilterDescriptorCollection FilterDescriptors { get; } = new FilterDescriptorCollection();

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        public object CurrentItem { get { return SelectedItem; } set { SelectedItem = value; } }
        public GridViewCell CurrentCell { get; private set; }
        public GridViewRow ParentRow { get; internal set; }
        public bool AutoGenerateColumns { get; set; }
        /// <summary>
        /// ShowGroupPanel and IsFilteringAllowed are only stored, and no group panel or filter row
        /// is ever shown, unlike Telerik, which shows them when they are true.
        /// </summary>
        public bool ShowGroupPanel { get; set; }
        public bool IsFilteringAllowed { get; set; }
        /// <summary>
        /// SelectionMode reaches the DataGrid only when the template is applied, so a later change
        /// has no effect, unlike Telerik, where it is a dependency property that takes effect at
        /// once.
        /// </summary>
        public SelectionMode SelectionMode { get; set; }

        public event EventHandler<GridViewRowEditEndedEventArgs> RowEditEnded;
        public event EventHandler<GridViewCellEditEndedEventArgs> CellEditEnded;
        public event EventHandler<SelectionChangeEventArgs> SelectionChanged;
        public event EventHandler<GridViewDataLoadingEventArgs> DataLoading;
        public event EventHandler<RowLoadedEventArgs> RowLoaded;

        /// <summary>Reads the rows of the items source again.</summary>
        public void Rebind()
        {
            if (DataLoading != null) DataLoading(this, new GridViewDataLoadingEventArgs());
            object selected = SelectedItem;
            Items.Clear();
            IEnumerable source = RowsOf(ItemsSource);
            if (source != null)
                foreach (object item in source) Items.Add(item);
            if (selected != null && !Items.Contains(selected)) SelectedItem = null;
            BuildColumns();
        }

        public bool CommitEdit()
        {
            return _grid == null || _grid.CommitEdit(DataGridEditingUnit.Row, true);
        }

        /// <summary>The items shown: a typed table (itself an IEnumerable of its rows) gives its live typed rows, as
        /// Telerik enumerates it and the screens cast them; any other source gives its list.</summary>
        private static IEnumerable RowsOf(object source)
        {
            DataTable table = source as DataTable;
            if (table is IEnumerable) return table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached);
            return AsEnumerable(source);
        }

        private static IEnumerable AsEnumerable(object source)
        {
            IListSource listSource = source as IListSource;
            if (listSource != null) return listSource.GetList();
            return source as IEnumerable;
        }

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            INotifyCollectionChanged oldNotify = AsEnumerable(oldValue) as INotifyCollectionChanged;
            if (oldNotify != null) oldNotify.CollectionChanged -= Source_CollectionChanged;
            IBindingList oldList = AsEnumerable(oldValue) as IBindingList;
            if (oldList != null) oldList.ListChanged -= Source_ListChanged;
            INotifyCollectionChanged newNotify = AsEnumerable(newValue) as INotifyCollectionChanged;
            if (newNotify != null) newNotify.CollectionChanged += Source_CollectionChanged;
            IBindingList newList = AsEnumerable(newValue) as IBindingList;
            if (newList != null && newNotify == null) newList.ListChanged += Source_ListChanged;
            Rebind();
        }

        private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) { Rebind(); }

        private void Source_ListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemChanged) Rebind();
        }

        private void OnSelectedItemChanged(object oldValue, object newValue)
        {
            if (_grid != null && !Equals(_grid.SelectedItem, newValue)) _grid.SelectedItem = newValue;
            // SelectionChanged carries at most one added and one removed item and fires only when
            // SelectedItem changes, unlike Telerik, which lists every row that entered or left the
            // selection.
            if (SelectionChanged != null)
                SelectionChanged(this, new SelectionChangeEventArgs(
                    oldValue == null ? new List<object>() : new List<object> { oldValue },
                    newValue == null ? new List<object>() : new List<object> { newValue }));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _grid = GetTemplateChild("PART_Grid") as DataGrid;
            if (_grid == null) return;
            _grid.CanUserAddRows = false;
            _grid.SelectionMode = SelectionMode == SelectionMode.Single ? DataGridSelectionMode.Single : DataGridSelectionMode.Extended;
            _grid.SetBinding(DataGrid.IsReadOnlyProperty, new Binding("IsReadOnly") { Source = this });
            _grid.ItemsSource = Items;
            _grid.SelectedItem = SelectedItem;
            _grid.SelectionChanged += Grid_SelectionChanged;
            _grid.LoadingRow += Grid_LoadingRow;
            _grid.CellEditEnding += Grid_CellEditEnding;
            _grid.RowEditEnding += Grid_RowEditEnding;
            _grid.LoadingRowDetails += Grid_LoadingRowDetails;
            BuildColumns();
        }

        private void BuildColumns()
        {
            if (_grid == null) return;
            // Rows with child tables show their child rows below them, in a nested grid.
            RadGridView hierarchy = this as RadGridView;
            if (hierarchy != null && hierarchy.TableDefinition.ChildTableDefinitions.Count > 0 && _grid.RowDetailsTemplate == null)
            {
                _grid.RowDetailsTemplate = new DataTemplate { VisualTree = new FrameworkElementFactory(typeof(RadGridView)) };
                // Child rows are always shown below their row and cannot be collapsed, unlike
                // Telerik, where each row with children has an expand button and starts collapsed.
                _grid.RowDetailsVisibilityMode = DataGridRowDetailsVisibilityMode.Visible;
            }
            // With no columns of its own the grid shows every member of its items, as AutoGenerateColumns asks.
            _grid.AutoGenerateColumns = AutoGenerateColumns && Columns.Count == 0;
            if (_grid.AutoGenerateColumns) return;
            _grid.Columns.Clear();
            foreach (GridViewColumn column in Columns.Where(c => c.IsVisible))
            {
                GridViewBoundColumnBase bound = column as GridViewBoundColumnBase;
                DataGridColumn shown;
                if (column is GridViewCheckBoxColumn)
                    shown = new DataGridCheckBoxColumn { Binding = WithFormat(bound) };
                else if (column is GridViewComboBoxColumn)
                    // The cell shows the display member of the matching item of the column's ItemsSource, as the export does.
                    shown = new DataGridTextColumn { Binding = new Binding { Mode = BindingMode.OneWay, Converter = new TextOf(column) } };
                else if (column.CellTemplate != null)
                    shown = new DataGridTemplateColumn { CellTemplate = column.CellTemplate };
                else
                    shown = new DataGridTextColumn { Binding = bound != null ? WithFormat(bound) : null };
                shown.Header = column.Header;
                shown.IsReadOnly = column.IsReadOnly;
                shown.CellStyle = ForCells(column.CellStyle);
                shown.Width = ToDataGridLength(column.Width);
                _grid.Columns.Add(shown);
            }
        }

        /// <summary>A cell style written for GridViewCell is given to the shown DataGridCell (a style only applies to its TargetType).</summary>
        private static Style ForCells(Style style)
        {
            if (style == null || style.TargetType == null || style.TargetType.IsAssignableFrom(typeof(DataGridCell))) return style;
            Style cells = new Style(typeof(DataGridCell));
            foreach (Setter setter in style.Setters.OfType<Setter>()) cells.Setters.Add(new Setter(setter.Property, setter.Value));
            return cells;
        }

        /// <summary>The column's binding with its format; a member the typed rows have no property for binds the row's column of that name.</summary>
        private BindingBase WithFormat(GridViewBoundColumnBase column)
        {
            Binding binding = column.DataMemberBinding;
            DataRow row = Items.OfType<DataRow>().FirstOrDefault();
            bool byColumn = binding != null && binding.Path != null && row != null && row.Table.Columns.Contains(binding.Path.Path)
                && TypeDescriptor.GetProperties(row).Find(binding.Path.Path, false) == null;
            if (binding == null || string.IsNullOrEmpty(column.DataFormatString) && !byColumn) return binding;
            return new Binding { Path = byColumn ? new PropertyPath("[" + binding.Path.Path + "]") : binding.Path, Mode = binding.Mode, StringFormat = column.DataFormatString };
        }

        /// <summary>Shows a column's text for the row (GridViewColumn.GetText).</summary>
        private class TextOf : IValueConverter
        {
            private readonly GridViewColumn _column;
            public TextOf(GridViewColumn column) { _column = column; }
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) { return _column.GetText(value); }
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) { return Binding.DoNothing; }
        }

        private static DataGridLength ToDataGridLength(GridViewLength length)
        {
            switch (length.UnitType)
            {
                case GridViewLengthUnitType.Star: return new DataGridLength(length.Value, DataGridLengthUnitType.Star);
                case GridViewLengthUnitType.Pixel: return new DataGridLength(length.Value);
                default: return DataGridLength.Auto;
            }
        }

        private void Grid_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            e.Handled = true;
            SelectedItems.Clear();
            foreach (object item in _grid.SelectedItems) SelectedItems.Add(item);
            SelectedItem = _grid.SelectedItem;
        }

        private void Grid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // The GridViewRow passed here is new and not part of the visual tree, so styling it
            // changes nothing on screen, unlike Telerik, which passes the row container it shows.
            if (RowLoaded != null) RowLoaded(this, new RowLoadedEventArgs(new GridViewRow(e.Row.Item), e.Row.Item));
        }

        /// <summary>A row's child rows (those of the first child table whose related fields equal the row's) in the
        /// nested grid: its ParentRow is the row and it raises this grid's DataLoading, as the screens expect.</summary>
        private void Grid_LoadingRowDetails(object sender, DataGridRowDetailsEventArgs e)
        {
            GridViewTableDefinition child = ((RadGridView)this).TableDefinition.ChildTableDefinitions[0];
            GridViewDataControl nested = (GridViewDataControl)e.DetailsElement;
            nested.ParentRow = new GridViewRow(e.Row.Item);
            nested.DataLoading = DataLoading;
            nested.ItemsSource = AsEnumerable(child.DataSource).Cast<object>().Where(item => child.Relation.FieldNames.All(f =>
                Equals(Convert.ToString(GridViewBoundColumnBase.MemberOf(e.Row.Item, f.ParentFieldDescriptorName)),
                       Convert.ToString(GridViewBoundColumnBase.MemberOf(item, f.ChildFieldDescriptorName))))).ToList();
        }

        private GridViewColumn ColumnOf(DataGridColumn shown)
        {
            int index = _grid.Columns.IndexOf(shown);
            return Columns.Where(c => c.IsVisible).ElementAtOrDefault(index);
        }

        private void Grid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction != DataGridEditAction.Commit || CellEditEnded == null) return;
            GridViewRow row = new GridViewRow(e.Row.Item);
            GridViewCell cell = new GridViewCell(ColumnOf(e.Column), row);
            CurrentCell = cell;
            Dispatcher.BeginInvoke(new Action(() => CellEditEnded(this, new GridViewCellEditEndedEventArgs(cell, e.EditingElement))));
        }

        private void Grid_RowEditEnding(object sender, DataGridRowEditEndingEventArgs e)
        {
            if (RowEditEnded == null) return;
            GridViewEditAction action = e.EditAction == DataGridEditAction.Commit ? GridViewEditAction.Commit : GridViewEditAction.Cancel;
            GridViewRow row = new GridViewRow(e.Row.Item);
            Dispatcher.BeginInvoke(new Action(() => RowEditEnded(this, new GridViewRowEditEndedEventArgs(row, action))));
        }

        /// <summary>Writes the given items (or the grid's rows) with the visible columns as HTML, CSV or text.</summary>
        public void Export(Stream stream, GridViewExportOptions options)
        {
            IEnumerable items = options.Items ?? Items;
            List<GridViewColumn> columns = Columns.Where(c => c.IsVisible).ToList();
            StreamWriter writer = new StreamWriter(stream, options.Encoding ?? System.Text.Encoding.UTF8);
            if (options.Format == ExportFormat.Html)
            {
                writer.WriteLine("<table>");
                if (options.ShowColumnHeaders)
                    writer.WriteLine("<tr>" + string.Concat(columns.Select(c => "<th>" + WebUtility.HtmlEncode(c.HeaderText) + "</th>")) + "</tr>");
                foreach (object item in items)
                    writer.WriteLine("<tr>" + string.Concat(columns.Select(c => "<td>" + WebUtility.HtmlEncode(c.GetText(item)) + "</td>")) + "</tr>");
                writer.WriteLine("</table>");
            }
            else
            {
                string separator = options.Format == ExportFormat.Csv ? "," : "\t";
                Func<string, string> quote = text => options.Format == ExportFormat.Csv ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;
                if (options.ShowColumnHeaders)
                    writer.WriteLine(string.Join(separator, columns.Select(c => quote(c.HeaderText))));
                foreach (object item in items)
                    writer.WriteLine(string.Join(separator, columns.Select(c => quote(c.GetText(item)))));
            }
            writer.Flush();
        }
    }

    public class GridViewRowItem : RadRowItem
    {
        public GridViewRowItem() { }
        public GridViewRowItem(object item) : base(item) { }
    }

    public class GridViewRow : GridViewRowItem
    {
        public GridViewRow() { }
        public GridViewRow(object item) : base(item) { DataContext = item; }

        /// <summary>
        /// Cells stays empty in this stub, unlike Telerik, where it lists the row's cells.
        /// </summary>
        public IList<GridViewCellBase> Cells { get; } = new List<GridViewCellBase>();
        public bool IsExpandable { get; set; }
    }

    public class GridViewCellBase : ContentControl
    {
        public GridViewCellBase() { }

        public GridViewCellBase(GridViewColumn column, GridViewRowItem parentRow)
        {
            Column = column;
            ParentRow = parentRow;
        }

        public GridViewColumn Column { get; private set; }
        public GridViewRowItem ParentRow { get; private set; }
    }

    public class GridViewCell : GridViewCellBase
    {
        public GridViewCell() { }
        public GridViewCell(GridViewColumn column, GridViewRowItem parentRow) : base(column, parentRow) { }

        /// <summary>The bound value of the cell's row.</summary>
        public object Value
        {
            get
            {
                GridViewBoundColumnBase bound = Column as GridViewBoundColumnBase;
                return bound != null && ParentRow != null ? bound.GetValue(ParentRow.Item) : null;
            }
            set
            {
                GridViewBoundColumnBase bound = Column as GridViewBoundColumnBase;
                if (bound == null || ParentRow == null || bound.DataMemberBinding == null) return;
                PropertyDescriptor pd = TypeDescriptor.GetProperties(ParentRow.Item).Find(bound.DataMemberBinding.Path.Path, true);
                if (pd != null) pd.SetValue(ParentRow.Item, value ?? DBNull.Value);
            }
        }
    }

    public class GridViewHeaderCell : GridViewCellBase { }

    public class GridViewDataLoadingEventArgs : EventArgs { }

    public class RowLoadedEventArgs : EventArgs
    {
        public RowLoadedEventArgs(GridViewRowItem row, object dataElement)
        {
            Row = row;
            DataElement = dataElement;
        }

        public GridViewRowItem Row { get; private set; }
        public object DataElement { get; private set; }
    }

    public enum GridViewEditAction { Commit, Cancel }

    public enum GridViewSelectionUnit { FullRow, Cell, Mixed }
}

namespace Telerik.Windows.Controls
{
    public class RadRowItem : Control
    {
        public RadRowItem() { }
        public RadRowItem(object item) { Item = item; }

        public object Item { get; private set; }
    }

    public class RadGridView : GridViewDataControl
    {
        public static readonly DependencyProperty PagerStyleProperty = DependencyProperty.Register(
            "PagerStyle", typeof(Style), typeof(RadGridView));

        public GridViewTableDefinition TableDefinition { get; } = new GridViewTableDefinition();
        public GridViewSelectionUnit SelectionUnit { get; set; }
        /// <summary>
        /// These settings are only stored and reach neither the DataGrid nor the user, unlike
        /// Telerik, where they turn deleting, inserting, reordering, resizing, sorting, freezing,
        /// footers, column widths and the row indicator on or off.
        /// </summary>
        public bool CanUserDeleteRows { get; set; }
        public bool CanUserInsertRows { get; set; }
        public bool CanUserReorderColumns { get; set; }
        public bool CanUserResizeColumns { get; set; }
        public bool CanUserSortColumns { get; set; }
        public bool CanUserFreezeColumns { get; set; }
        public bool ShowColumnFooters { get; set; }
        public GridViewLength ColumnWidth { get; set; }
        public double MinColumnWidth { get; set; }
        public Visibility RowIndicatorVisibility { get; set; }

        public Style PagerStyle
        {
            get { return (Style)GetValue(PagerStyleProperty); }
            set { SetValue(PagerStyleProperty, value); }
        }
    }

    public static class ChildrenOfTypeExtensions
    {
        /// <summary>Every element of type T below the element in the visual tree.</summary>
        public static IList<T> ChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            List<T> found = new List<T>();
            Collect(element, found);
            return found;
        }

        private static void Collect<T>(DependencyObject parent, List<T> found) where T : DependencyObject
        {
            int count = parent is Visual ? VisualTreeHelper.GetChildrenCount(parent) : 0;
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                T typed = child as T;
                if (typed != null) found.Add(typed);
                Collect(child, found);
            }
        }
    }
}
