using System;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Sys.CoreGestor.DAL._base
{
    /// <summary>
    /// Base of the typed DataSets. Every nested DataTable class of the DataSet (they may stand in several
    /// partial files) is created and added here; then each table adds the relations where it is the child.
    /// </summary>
    public abstract class TypedDataSet : DataSet
    {
        protected TypedDataSet()
        {
            DataSetName = GetType().Name;
            var tables = GetType().GetNestedTypes(BindingFlags.Public)
                .Where(t => typeof(DataTable).IsAssignableFrom(t) && !t.IsAbstract)
                .OrderBy(t => t.Name)
                .Select(t => (DataTable)Activator.CreateInstance(t))
                .ToList();
            foreach (DataTable table in tables) Tables.Add(table);
            foreach (ITypedTable table in tables.OfType<ITypedTable>()) table.InitRelations();
        }

        /// <summary>The table of that type in this DataSet.</summary>
        protected T Table<T>() where T : DataTable
        {
            return Tables.OfType<T>().First();
        }
    }

    internal interface ITypedTable
    {
        void InitRelations();
    }
}
