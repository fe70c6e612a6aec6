/*
 * Gives every table adapter one Npgsql connection, a lazily built Adapter for saving changes, and
 * helpers that run parameterised SQL. Reads go through FillQuery, which wraps each call in its own
 * NpgsqlDataAdapter. Update goes through Adapter, whose commands BuildAdapter writes from a fresh
 * TTable's columns and primary key. Replacing Connection discards the Adapter so that its commands
 * are rebuilt on the new connection. Scalar and Execute open the connection only when it is
 * closed, and close it again only in that case.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Linq;
using Npgsql;
using NpgsqlTypes;

namespace Sys.CoreGestor.DAL._base
{
    /// <summary>
    /// The data adapter the table adapters hand out. Npgsql's own adapter refuses any batch size but 1;
    /// this one takes the value the callers set, and still sends the rows one by one, so that each
    /// insert gives its new key back.
    /// </summary>
    public class Adapter : DbDataAdapter
    {
        /// <summary>
        /// The getter always returns 1 whatever was set: after UpdateBatchSize = 50, reading it
        /// back still gives 1.
        /// </summary>
        public override int UpdateBatchSize
        {
            get { return 1; }
            // The setter only rejects negative values; any other value is dropped.
            set { if (value < 0) throw new ArgumentOutOfRangeException("value"); }
        }
    }

    /// <summary>
    /// Shared base of the table adapters: the connection, the <see cref="Adapter"/> whose select, insert,
    /// update and delete commands are built from the table's columns and key (an insert gives the new key
    /// back), fill and get by a parameterised query, and update. A derived adapter names its table and
    /// writes its FillBy…/GetDataBy… queries with the parameters @p0, @p1, …
    /// </summary>
    [DesignerCategory("code")]
    public abstract class TableAdapterBase<TTable> : Component where TTable : DataTable, new()
    {
        /// <summary>
        /// The database table or view name, which From quotes for every generated statement.
        /// </summary>
        private readonly string _dbTable;
        private NpgsqlConnection _connection;
        private Adapter _adapter;

        /// <param name="dbTable">The table (or view) in the database; its columns have the DataTable's column names.</param>
        protected TableAdapterBase(string dbTable)
        {
            _dbTable = dbTable;
            // By default each fill replaces the table's contents; set this to false to keep the
            // existing rows.
            ClearBeforeFill = true;
        }

        public bool ClearBeforeFill { get; set; }

        public NpgsqlConnection Connection
        {
            get
            {
                // Created on first access without a connection string, so one has to be set before
                // any query runs.
                if (_connection == null) _connection = new NpgsqlConnection();
                return _connection;
            }
            set
            {
                _connection = value;
                // The old Adapter's commands are bound to the previous connection; clearing it
                // makes the next Adapter access rebuild them on the new one.
                _adapter = null;
            }
        }

        public Adapter Adapter
        {
            get
            {
                // Built on first use and then reused until Connection is replaced.
                if (_adapter == null) _adapter = BuildAdapter();
                return _adapter;
            }
        }

        /// <summary>The quoted name of the database table.</summary>
        protected string From
        {
            get { return Quote(_dbTable); }
        }

        protected static string Quote(string name)
        {
            // PostgreSQL folds unquoted names to lower case; the double quotes keep mixed-case
            // names such as Id_Serie exactly as written.
            return "\"" + name + "\"";
        }

        public virtual int Fill(TTable dataTable)
        {
            // SELECT * works here because FillQuery ignores database columns the DataTable lacks
            // and matches the rest by name.
            return FillQuery(dataTable, "SELECT * FROM " + From);
        }

        public virtual TTable GetData()
        {
            TTable table = new TTable();
            Fill(table);
            return table;
        }

        public virtual int Update(TTable dataTable)
        {
            return Adapter.Update(dataTable);
        }

        public virtual int Update(DataSet dataSet)
        {
            // This throwaway table only supplies the name of the DataTable to pick out of the
            // DataSet; its rows are not used.
            TTable template = new TTable();
            return Adapter.Update(dataSet, template.TableName);
        }

        public virtual int Update(DataRow dataRow)
        {
            return Adapter.Update(new[] { dataRow });
        }

        public virtual int Update(DataRow[] dataRows)
        {
            return Adapter.Update(dataRows);
        }

        /// <summary>Fills the table with the rows of the database table that match the condition.</summary>
        protected int FillWhere(TTable dataTable, string condition, params object[] args)
        {
            // The condition is pasted into the SQL as it is; values reach it only through args,
            // bound as @p0, @p1, … in order.
            return FillQuery(dataTable, "SELECT * FROM " + From + " WHERE " + condition, args);
        }

        protected TTable GetDataWhere(string condition, params object[] args)
        {
            TTable table = new TTable();
            FillWhere(table, condition, args);
            return table;
        }

        /// <summary>Fills the table with the rows of a whole query; its columns are matched by name.</summary>
        protected int FillQuery(DataTable dataTable, string sql, params object[] args)
        {
            // Reads use a separate NpgsqlDataAdapter, not the cached Adapter. DbDataAdapter.Fill
            // opens a closed connection and closes it afterwards, and leaves an already open one
            // open.
            using (NpgsqlCommand command = NewCommand(sql, args))
            using (NpgsqlDataAdapter adapter = new NpgsqlDataAdapter(command))
            {
                // Columns of the query that the DataTable lacks are dropped instead of being added
                // to it.
                adapter.MissingSchemaAction = MissingSchemaAction.Ignore;
                if (ClearBeforeFill) dataTable.Clear();
                // Returns the number of rows the fill added or refreshed.
                return adapter.Fill(dataTable);
            }
        }

        protected TTable GetDataQuery(string sql, params object[] args)
        {
            TTable table = new TTable();
            FillQuery(table, sql, args);
            return table;
        }

        /// <summary>The first value of a query's first row, or null.</summary>
        protected object Scalar(string sql, params object[] args)
        {
            using (NpgsqlCommand command = NewCommand(sql, args))
            {
                // Records whether this call opened the connection. The finally block then closes
                // only a connection this call opened, and leaves open one the caller had already
                // opened, for example for a transaction.
                bool opened = OpenConnection();
                try
                {
                    object value = command.ExecuteScalar();
                    // A SQL NULL result becomes null; when the query returns no rows,
                    // ExecuteScalar already gives null.
                    return value == DBNull.Value ? null : value;
                }
                finally
                {
                    if (opened) Connection.Close();
                }
            }
        }

        /// <summary>Runs a statement and gives the number of rows it touched.</summary>
        protected int Execute(string sql, params object[] args)
        {
            using (NpgsqlCommand command = NewCommand(sql, args))
            {
                bool opened = OpenConnection();
                try
                {
                    return command.ExecuteNonQuery();
                }
                finally
                {
                    if (opened) Connection.Close();
                }
            }
        }

        private bool OpenConnection()
        {
            if (Connection.State == ConnectionState.Open) return false;
            Connection.Open();
            return true;
        }

        private NpgsqlCommand NewCommand(string sql, object[] args)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, Connection);
            // Parameters are named by position: for args (5, "ca") the command gets p0 = 5 and p1
            // = "ca", which the SQL refers to as @p0 and @p1.
            for (int i = 0; i < args.Length; i++)
            {
                object value = args[i] ?? DBNull.Value;
                NpgsqlParameter parameter = new NpgsqlParameter("p" + i, value);
                // A null has no CLR type to infer a database type from, so the parameter is given
                // type text.
                if (value == DBNull.Value) parameter.NpgsqlDbType = NpgsqlDbType.Text;
                command.Parameters.Add(parameter);
            }
            return command;
        }

        private Adapter BuildAdapter()
        {
            TTable template = new TTable();
            // Comes from however the typed table declared its key; when it is empty, no update or
            // delete commands are built below.
            DataColumn[] key = template.PrimaryKey;
            DataColumn[] columns = template.Columns.Cast<DataColumn>().ToArray();
            // Auto-increment columns are left out of INSERT and SET so that the database generates
            // their values.
            DataColumn[] written = columns.Where(c => !c.AutoIncrement).ToArray();
            string all = string.Join(", ", columns.Select(c => Quote(c.ColumnName)));

            Adapter adapter = new Adapter();
            adapter.MissingSchemaAction = MissingSchemaAction.Ignore;
            adapter.SelectCommand = new NpgsqlCommand("SELECT " + all + " FROM " + From, Connection);

            // For columns A (auto-increment), B and C this gives INSERT INTO "T" ("B", "C") VALUES
            // (@c0, @c1) RETURNING "A", "B", "C".
            NpgsqlCommand insert = new NpgsqlCommand(
                "INSERT INTO " + From + " (" + string.Join(", ", written.Select(c => Quote(c.ColumnName))) + ") VALUES (" +
                string.Join(", ", written.Select((c, i) => "@c" + i)) + ") RETURNING " + all, Connection);
            for (int i = 0; i < written.Length; i++) insert.Parameters.Add(ColumnParameter("c" + i, written[i], DataRowVersion.Current));
            // Copies the returned row back into the DataRow, so the key the database generated
            // shows up in the row after Update.
            insert.UpdatedRowSource = UpdateRowSource.FirstReturnedRecord;
            adapter.InsertCommand = insert;

            // Without a key the adapter has no UpdateCommand or DeleteCommand, and
            // DbDataAdapter.Update throws when it meets a modified or deleted row.
            if (key.Length > 0)
            {
                string where = string.Join(" AND ", key.Select((c, i) => Quote(c.ColumnName) + " = @k" + i));
                NpgsqlCommand update = new NpgsqlCommand(
                    "UPDATE " + From + " SET " + string.Join(", ", written.Select((c, i) => Quote(c.ColumnName) + " = @c" + i)) +
                    " WHERE " + where + " RETURNING " + all, Connection);
                for (int i = 0; i < written.Length; i++) update.Parameters.Add(ColumnParameter("c" + i, written[i], DataRowVersion.Current));
                // Key parameters take the row's Original values, so a row whose key was edited is
                // still found under the key it was stored with.
                for (int i = 0; i < key.Length; i++) update.Parameters.Add(ColumnParameter("k" + i, key[i], DataRowVersion.Original));
                update.UpdatedRowSource = UpdateRowSource.FirstReturnedRecord;
                adapter.UpdateCommand = update;

                NpgsqlCommand delete = new NpgsqlCommand("DELETE FROM " + From + " WHERE " + where, Connection);
                for (int i = 0; i < key.Length; i++) delete.Parameters.Add(ColumnParameter("k" + i, key[i], DataRowVersion.Original));
                // A delete returns nothing to copy back into the row.
                delete.UpdatedRowSource = UpdateRowSource.None;
                adapter.DeleteCommand = delete;
            }
            return adapter;
        }

        private static NpgsqlParameter ColumnParameter(string name, DataColumn column, DataRowVersion version)
        {
            // Each parameter reads its value from the named column of the row being saved, in the
            // row version given.
            return new NpgsqlParameter(name, DbType(column.DataType))
            {
                SourceColumn = column.ColumnName,
                SourceVersion = version,
                IsNullable = true
            };
        }

        private static NpgsqlDbType DbType(Type type)
        {
            if (type == typeof(long)) return NpgsqlDbType.Bigint;
            if (type == typeof(int)) return NpgsqlDbType.Integer;
            if (type == typeof(short) || type == typeof(byte)) return NpgsqlDbType.Smallint;
            if (type == typeof(decimal)) return NpgsqlDbType.Numeric;
            if (type == typeof(double)) return NpgsqlDbType.Double;
            if (type == typeof(float)) return NpgsqlDbType.Real;
            if (type == typeof(bool)) return NpgsqlDbType.Boolean;
            // DateTime is sent as timestamp without time zone.
            if (type == typeof(DateTime)) return NpgsqlDbType.Timestamp;
            if (type == typeof(TimeSpan)) return NpgsqlDbType.Interval;
            if (type == typeof(Guid)) return NpgsqlDbType.Uuid;
            if (type == typeof(byte[])) return NpgsqlDbType.Bytea;
            // Any other type, string included, is sent as text.
            return NpgsqlDbType.Text;
        }
    }
}
