// Stand-in for Telerik UI for WPF, written from the program's callers: RadGridView columns, their width type,
// and the grid's event arguments and export options.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    /// <summary>A grid column: a content element (so that bindings can be set and cleared on it).</summary>
    public class GridViewColumn : FrameworkContentElement
    {
        private string _uniqueName;

        public GridViewColumn()
        {
            IsVisible = true;
            IsFilterable = true;
            IsGroupable = true;
            IsSortable = true;
            Width = new GridViewLength(1, GridViewLengthUnitType.Auto);
        }

        public string UniqueName
        {
            get { return _uniqueName ?? DefaultUniqueName(); }
            set { _uniqueName = value; }
        }

        protected virtual string DefaultUniqueName() { return Name; }

        /// <summary>The UniqueName as set (null when it is derived).</summary>
        internal string GivenUniqueName { get { return _uniqueName; } }

        public object Header { get; set; }
        public bool IsVisible { get; set; }
        public bool IsReadOnly { get; set; }
        public bool IsFilterable { get; set; }
        public bool IsGroupable { get; set; }
        public bool IsSortable { get; set; }
        public GridViewLength Width { get; set; }
        public Style CellStyle { get; set; }
        public DataTemplate CellTemplate { get; set; }
        public TextAlignment TextAlignment { get; set; }
        public TextAlignment HeaderTextAlignment { get; set; }
        public TextAlignment FooterTextAlignment { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public AggregateFunctionCollection AggregateFunctions { get; } = new AggregateFunctionCollection();

        /// <summary>The header as text (a TextBlock header gives its Text).</summary>
        internal string HeaderText
        {
            get
            {
                TextBlock tb = Header as TextBlock;
                if (tb != null) return tb.Text;
                return Header != null ? Header.ToString() : UniqueName;
            }
        }

        /// <summary>The value this column shows for one item, as text.</summary>
        internal virtual string GetText(object item) { return string.Empty; }
    }

    public class GridViewBoundColumnBase : GridViewColumn
    {
        private Binding _dataMemberBinding;

        /// <summary>Without a binding of its own the column binds the member its UniqueName names, as Telerik does.</summary>
        public Binding DataMemberBinding
        {
            get { return _dataMemberBinding ?? (string.IsNullOrEmpty(GivenUniqueName) ? null : new Binding(GivenUniqueName)); }
            set { _dataMemberBinding = value; }
        }
        public string DataFormatString { get; set; }

        protected override string DefaultUniqueName()
        {
            if (DataMemberBinding != null && DataMemberBinding.Path != null && !string.IsNullOrEmpty(DataMemberBinding.Path.Path))
                return DataMemberBinding.Path.Path;
            return base.DefaultUniqueName();
        }

        /// <summary>Reads the bound member (a dotted path) of an item: DataRowView columns and properties alike.</summary>
        internal object GetValue(object item)
        {
            if (DataMemberBinding == null || DataMemberBinding.Path == null || string.IsNullOrEmpty(DataMemberBinding.Path.Path))
                return item;
            object value = item;
            foreach (string part in DataMemberBinding.Path.Path.Split('.'))
            {
                if (value == null || value == DBNull.Value) return null;
                value = MemberOf(value, part);
            }
            return value == DBNull.Value ? null : value;
        }

        /// <summary>One member of an item: a DataRow's column of that name, else its property (null when none);
        /// an indexer path "[Col]" reads the column or property Col.</summary>
        internal static object MemberOf(object item, string name)
        {
            if (name.StartsWith("[") && name.EndsWith("]")) name = name.Substring(1, name.Length - 2);
            System.Data.DataRow row = item as System.Data.DataRow;
            if (row != null && row.Table.Columns.Contains(name)) return row[name];
            PropertyDescriptor pd = TypeDescriptor.GetProperties(item).Find(name, true);
            return pd == null ? null : pd.GetValue(item);
        }

        internal override string GetText(object item)
        {
            object value = GetValue(item);
            if (value == null) return string.Empty;
            if (!string.IsNullOrEmpty(DataFormatString))
            {
                // A bare format ("dd/MM/yyyy") formats the value, as "{0:dd/MM/yyyy}" does.
                string format = DataFormatString.StartsWith("{}") ? DataFormatString.Substring(2) : DataFormatString;
                return string.Format(CultureInfo.CurrentCulture, format.Contains("{") ? format : "{0:" + format + "}", value);
            }
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }
    }

    public class GridViewDataColumn : GridViewBoundColumnBase { }

    public class GridViewImageColumn : GridViewDataColumn { }

    public class GridViewCheckBoxColumn : GridViewBoundColumnBase { }

    public class GridViewComboBoxColumn : GridViewBoundColumnBase
    {
        public IEnumerable ItemsSource { get; set; }
        public string DisplayMemberPath { get; set; }
        public string SelectedValueMemberPath { get; set; }

        /// <summary>Shows the display member of the item whose value member equals the bound value.</summary>
        internal override string GetText(object item)
        {
            object value = GetValue(item);
            if (value != null && ItemsSource != null && !string.IsNullOrEmpty(SelectedValueMemberPath) && !string.IsNullOrEmpty(DisplayMemberPath))
            {
                foreach (object option in ItemsSource)
                {
                    if (Equals(Convert.ToString(MemberOf(option, SelectedValueMemberPath)), Convert.ToString(value)))
                        return Convert.ToString(MemberOf(option, DisplayMemberPath), CultureInfo.CurrentCulture);
                }
            }
            return base.GetText(item);
        }
    }

    public enum MaskType { None, Standard, DateTime, Numeric }

    public class GridViewMaskedTextBoxColumn : GridViewBoundColumnBase
    {
        /// <summary>
        /// Mask and MaskType are only stored: cells show and export the plain formatted value,
        /// whereas Telerik's column edits the value through a masked input.
        /// </summary>
        public string Mask { get; set; }
        public MaskType MaskType { get; set; }
    }

    public class GridViewColumnCollection : ObservableCollection<GridViewColumn>
    {
        public GridViewColumn this[string uniqueName]
        {
            get { return this.FirstOrDefault(c => c.UniqueName == uniqueName); }
        }
    }

    public enum GridViewLengthUnitType { Auto, Pixel, SizeToCells, SizeToHeader, Star }

    [TypeConverter(typeof(GridViewLengthConverter))]
    public struct GridViewLength
    {
        public GridViewLength(double value) : this(value, GridViewLengthUnitType.Pixel) { }

        public GridViewLength(double value, GridViewLengthUnitType type)
        {
            Value = value;
            UnitType = type;
        }

        public double Value { get; private set; }
        public GridViewLengthUnitType UnitType { get; private set; }

        public static implicit operator GridViewLength(double value) { return new GridViewLength(value); }

        public override string ToString()
        {
            switch (UnitType)
            {
                case GridViewLengthUnitType.Auto: return "Auto";
                case GridViewLengthUnitType.Star: return Value == 1 ? "*" : Value.ToString(CultureInfo.InvariantCulture) + "*";
                default: return Value.ToString(CultureInfo.InvariantCulture);
            }
        }
    }

    /// <summary>Reads "*", "2*", "Auto" and "60" as XAML writes them.</summary>
    public class GridViewLengthConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Only "Auto", star and plain number forms are read; "SizeToCells" or "SizeToHeader" reach
        /// double.Parse and throw a FormatException, whereas Telerik's converter accepts those
        /// names for the matching unit types.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text == null) return base.ConvertFrom(context, culture, value);
            text = text.Trim();
            if (string.Equals(text, "Auto", StringComparison.OrdinalIgnoreCase))
                return new GridViewLength(1, GridViewLengthUnitType.Auto);
            if (text.EndsWith("*"))
            {
                string factor = text.Substring(0, text.Length - 1);
                return new GridViewLength(factor.Length == 0 ? 1 : double.Parse(factor, CultureInfo.InvariantCulture), GridViewLengthUnitType.Star);
            }
            return new GridViewLength(double.Parse(text, CultureInfo.InvariantCulture), GridViewLengthUnitType.Pixel);
        }
    }

    public class GridViewTableDefinition
    {
        public object DataSource { get; set; }
        public TableRelation Relation { get; set; }
        public Collection<GridViewTableDefinition> ChildTableDefinitions { get; } = new Collection<GridViewTableDefinition>();
    }

    public class GridViewRowEditEndedEventArgs : RadRoutedEventArgs
    {
        public GridViewRowEditEndedEventArgs(GridViewRowItem row, GridViewEditAction editAction)
        {
            Row = row;
            EditAction = editAction;
        }

        public GridViewRowItem Row { get; private set; }
        public GridViewEditAction EditAction { get; private set; }
    }

    public class GridViewCellEditEndedEventArgs : RadRoutedEventArgs
    {
        public GridViewCellEditEndedEventArgs(GridViewCell cell, FrameworkElement editingElement)
        {
            Cell = cell;
            EditingElement = editingElement;
        }

        public GridViewCell Cell { get; private set; }
        public FrameworkElement EditingElement { get; private set; }
    }

    public class SelectionChangeEventArgs : RadRoutedEventArgs
    {
        public SelectionChangeEventArgs(IList<object> removedItems, IList<object> addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList<object> AddedItems { get; private set; }
        public IList<object> RemovedItems { get; private set; }
    }

    public enum ExportFormat { Csv, Html, Text }

    public class GridViewExportOptions
    {
        public GridViewExportOptions()
        {
            Format = ExportFormat.Csv;
            Encoding = System.Text.Encoding.Unicode;
        }

        public ExportFormat Format { get; set; }
        public System.Text.Encoding Encoding { get; set; }
        public IEnumerable Items { get; set; }
        public bool ShowColumnHeaders { get; set; }
    }
}
