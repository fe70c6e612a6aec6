// Stand-in for Telerik UI for WPF, written from the program's callers: Telerik.Windows.Data
// (grid items, aggregate functions, table relations, filter descriptors).
using System;
using System.Collections.ObjectModel;

namespace Telerik.Windows.Data
{
    public abstract class AggregateFunction
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public string ResultFormatString { get; set; }
    }

    public abstract class EnumerableAggregateFunction : AggregateFunction
    {
        public string SourceField { get; set; }
        public Type SourceFieldType { get; set; }
    }

    /// <summary>
    /// CountFunction and SumFunction only hold their settings and compute nothing in this stub,
    /// unlike Telerik, where they give a column's count or sum.
    /// </summary>
    public class CountFunction : AggregateFunction { }

    public class SumFunction : EnumerableAggregateFunction { }

    public class AggregateFunctionCollection : Collection<AggregateFunction> { }

    public class FieldDescriptorNamePair
    {
        public FieldDescriptorNamePair(string parentFieldDescriptorName, string childFieldDescriptorName)
        {
            ParentFieldDescriptorName = parentFieldDescriptorName;
            ChildFieldDescriptorName = childFieldDescriptorName;
        }

        public string ParentFieldDescriptorName { get; private set; }
        public string ChildFieldDescriptorName { get; private set; }
    }

    public class FieldDescriptorNamePairCollection : Collection<FieldDescriptorNamePair> { }

    public class TableRelation
    {
        public string Name { get; set; }
        public FieldDescriptorNamePairCollection FieldNames { get; } = new FieldDescriptorNamePairCollection();
    }

    public class FilterDescriptorCollection : ObservableCollection<object> { }

    /// <summary>The grid's items (the rows it shows), with a public CollectionChanged event.</summary>
    public class DataItemCollection : ObservableCollection<object> { }
}
