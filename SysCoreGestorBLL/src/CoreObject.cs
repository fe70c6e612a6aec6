using System;
using System.Data;
using System.Diagnostics;
using Sys.CoreControls;

namespace Sys.CoreGestor.BLL
{
    /// <summary>
    /// Base of every business class: one typed DataSet, its adapters' connections, the load state and
    /// the error log. Without a connection string the company database of the session is used.
    /// </summary>
    public abstract class CoreObject
    {
        protected bool _loaded = false;

        protected CoreObject()
            : this(CoreSettings.instance().ConnectionString)
        { }

        protected CoreObject(string conn)
        {
            initializeConnections(conn);
        }

        /// <summary>True when the last fill found what it looked for.</summary>
        public bool Loaded
        {
            get { return _loaded; }
        }

        /// <summary>
        /// The class's DataSet. A class whose callers read its tables without a cast hides this with its
        /// typed DataSet (<c>public new DSxxx DataSet</c>) and gives it here through <see cref="MainDataSet"/>.
        /// </summary>
        public virtual DataSet DataSet
        {
            get { return MainDataSet; }
        }

        protected virtual DataSet MainDataSet
        {
            get { return null; }
        }

        public abstract void initializeConnections(string pConnectionString);

        public abstract bool Save();

        public abstract bool ClearDataSet();

        public abstract bool CreateNewMainObject();

        /// <summary>Writes an error that a business method caught to the trace log.</summary>
        protected void putError(Exception e, string file, string method)
        {
            Trace.TraceError("{0} {1}: {2}", file, method, e);
        }
    }
}
