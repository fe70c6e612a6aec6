using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace Sys.CoreGestor.DAL._base
{
    /// <summary>
    /// Base of the typed DataTables: the table declares its columns and key in <see cref="Build"/>,
    /// and gets typed rows, indexer, count and enumeration from here.
    /// </summary>
    public abstract class TypedTable<TRow> : DataTable, ITypedTable, IEnumerable<TRow> where TRow : DataRow
    {
        protected TypedTable(string tableName) : base(tableName)
        {
            BeginInit();
            Build();
            EndInit();
        }

        /// <summary>Declares the columns (<see cref="Col{T}"/>) and the key (<see cref="Key{T}"/>).</summary>
        protected abstract void Build();

        /// <summary>Adds the relations in which this table is the child (the parent tables are already in the DataSet).</summary>
        protected virtual void InitRelations() { }

        void ITypedTable.InitRelations() { InitRelations(); }

        protected DataColumn Col<T>(string name)
        {
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            return Columns.Add(name, type);
        }

        /// <summary>A key column; an integer key is numbered by the database (new rows take temporary negative values).</summary>
        protected DataColumn Key<T>(params string[] names)
        {
            DataColumn first = null;
            var keys = new List<DataColumn>();
            foreach (string name in names)
            {
                DataColumn column = Columns.Contains(name) ? Columns[name] : Col<T>(name);
                column.AllowDBNull = false;
                if (names.Length == 1 && (typeof(T) == typeof(int) || typeof(T) == typeof(long) || typeof(T) == typeof(short)))
                {
                    column.AutoIncrement = true;
                    column.AutoIncrementSeed = -1;
                    column.AutoIncrementStep = -1;
                }
                keys.Add(column);
                if (first == null) first = column;
            }
            PrimaryKey = keys.ToArray();
            return first;
        }

        /// <summary>Relation parent (in another table of the DataSet) to child (this table).</summary>
        protected void Relation(string name, DataColumn parent, DataColumn child)
        {
            if (DataSet != null && !DataSet.Relations.Contains(name))
                DataSet.Relations.Add(new DataRelation(name, parent, child, false));
        }

        protected DataTable Other(string tableName)
        {
            return DataSet.Tables[tableName];
        }

        public TRow this[int index]
        {
            get { return (TRow)Rows[index]; }
        }

        public int Count
        {
            get { return Rows.Count; }
        }

        protected TRow NewTypedRow()
        {
            return (TRow)NewRow();
        }

        protected TRow FindTyped(params object[] key)
        {
            return (TRow)Rows.Find(key);
        }

        /// <summary>The rows as the given row type, as a generated typed table gives them.</summary>
        public EnumerableRowCollection<TResult> Cast<TResult>()
        {
            return DataTableExtensions.AsEnumerable(this).Cast<TResult>();
        }

        public IEnumerator<TRow> GetEnumerator()
        {
            return Rows.Cast<TRow>().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        protected override Type GetRowType()
        {
            return typeof(TRow);
        }

        protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
        {
            return (TRow)Activator.CreateInstance(typeof(TRow), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { builder }, null);
        }

        protected override DataTable CreateInstance()
        {
            return (DataTable)Activator.CreateInstance(GetType());
        }
    }

    /// <summary>Base of the typed rows: typed reads that refuse a null value, as generated rows do.</summary>
    public abstract class TypedRow : DataRow
    {
        protected TypedRow(DataRowBuilder builder) : base(builder) { }

        protected T Get<T>(string column)
        {
            object value = this[column];
            if (value == DBNull.Value)
            {
                if (Nullable.GetUnderlyingType(typeof(T)) != null) return default(T);
                throw new StrongTypingException("The value for column '" + column + "' in table '" + Table.TableName + "' is DBNull.", null);
            }
            return (T)value;
        }

        protected void Set(string column, object value)
        {
            this[column] = value ?? DBNull.Value;
        }

        protected void SetNull(string column)
        {
            this[column] = DBNull.Value;
        }

        protected T[] Children<T>(string relation) where T : DataRow
        {
            return Table.ChildRelations.Contains(relation) ? GetChildRows(relation).Cast<T>().ToArray() : new T[0];
        }

        protected T Parent<T>(string relation) where T : DataRow
        {
            return (T)GetParentRow(relation);
        }
    }
}
