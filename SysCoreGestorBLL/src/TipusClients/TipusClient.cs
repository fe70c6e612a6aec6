/*
 * Keeps the client types in an in-memory typed dataset that a table adapter fills from the
 * database and writes back to it. After initializeConnections, a caller loads all types or one
 * type, or adds a blank row with CreateNewMainObject, then edits and calls Save. Save refuses to
 * delete a type that is still in use. The single-row fill and the parameterless create set
 * FilaTipusClient, and each fill sets the inherited _loaded flag only when it finds what it looked
 * for.
 */
using System;
using Sys.CoreGestor.DAL.TipusClients;
using Sys.CoreGestor.DAL.TipusClients.DSTipusClientsTableAdapters;

namespace Sys.CoreGestor.BLL.TipusClients
{
    /// <summary>
    /// Client types. Holds one DSTipusClients; FilaTipusClient is the current row after a single-row fill or a create.
    /// </summary>
    public class TipusClient : CoreObject, IDisposable
    {
        private DSTipusClients _dsTipusClients = new DSTipusClients();
        private TipusClientsTableAdapter _taTipusClients = new TipusClientsTableAdapter();
        private DSTipusClients.TipusClientsRow _filaTipusClient = null;

        #region Constructors

        public TipusClient()
            : base()
        { }

        public TipusClient(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // An invalid connection string is ignored, and the adapter keeps its previous
            // connection.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString)) _taTipusClients.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            return Save(_dsTipusClients);
        }

        /// <summary>
        /// A type that some client has is not deleted: its row is restored and nothing is written.
        /// </summary>
        public Boolean Save(DSTipusClients ds)
        {
            Boolean res = false;

            try
            {
                // With no pending change, Save succeeds without touching the database.
                if (ds.TipusClients.GetChanges() != null)
                {
                    foreach (DSTipusClients.TipusClientsRow row in ds.TipusClients)
                    {
                        if (row.RowState == System.Data.DataRowState.Deleted)
                        {
                            // The id comes from the original values because a deleted row has no
                            // current version to read.
                            Int32 id = Int32.Parse(row["Id_TipusClient", System.Data.DataRowVersion.Original].ToString());
                            if (HaveDependencies(id))
                            {
                                // The first type still in use is restored to unchanged and Save
                                // returns false at once, so nothing in the table is written, not
                                // even other deletions or edits.
                                row.RejectChanges();
                                return res;
                            }
                        }
                    }

                    // Inserts, updates and deletes all go to the database in this single Update
                    // call.
                    if (ds.TipusClients.GetChanges() != null) _taTipusClients.Update(ds.TipusClients);
                }

                res = true;
            }
            catch (Exception e)
            {
                // Errors go to putError with the file and method names, and Save returns false.
                putError(e, "TipusClient.cs", "Save");
            }

            return res;
        }

        public override Boolean ClearDataSet()
        {
            _filaTipusClient = null;
            // Rows are removed without being marked deleted, so a later Save writes nothing for
            // them.
            _dsTipusClients.Clear();
            return true;
        }

        public override bool CreateNewMainObject()
        {
            bool res = CreateNewMainObject(_dsTipusClients);
            // AddTipusClientsRow appends the row, so the new row is the last one: with 4 loaded
            // types it sits at index 4.
            if (res) _filaTipusClient = _dsTipusClients.TipusClients[_dsTipusClients.TipusClients.Count - 1];

            return res;
        }

        /// <summary>
        /// Adds the blank row to whichever dataset is passed, so a caller can build rows in its own
        /// DSTipusClients; FilaTipusClient is not touched here.
        /// </summary>
        public Boolean CreateNewMainObject(DSTipusClients ds)
        {
            Boolean fgRet = false;

            try
            {
                DSTipusClients.TipusClientsRow row = ds.TipusClients.NewTipusClientsRow();

                // Nom starts empty, other columns keep their dataset defaults, and nothing reaches
                // the database until Save.
                row.Nom = String.Empty;

                ds.TipusClients.AddTipusClientsRow(row);

                fgRet = true;
            }
            catch (Exception e)
            {
                putError(e, "TipusClient.cs", "CreateNewMainObject");
            }

            return fgRet;
        }

        /// <summary>
        /// Hides the base DataSet with the typed dataset, so callers get typed rows without casts.
        /// </summary>
        public new DSTipusClients DataSet
        {
            get { return _dsTipusClients; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsTipusClients; }
        }

        public DSTipusClients.TipusClientsRow FilaTipusClient
        {
            get { return _filaTipusClient; }
        }

        #endregion

        #region SubObjectes

        protected Boolean HaveDependencies(Int32 id)
        {
            // A null count means no client has the type. Otherwise the scalar is parsed, and any
            // count above zero, such as 1, blocks the delete.
            Object oCount = _taTipusClients.getCountsOfChilds(id);
            if (oCount == null)
                return false;
            else
                return Int32.Parse(oCount.ToString()) > 0;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_dsTipusClients != null) _dsTipusClients.Dispose();
                if (_taTipusClients != null) _taTipusClients.Dispose();

                // Once the dataset is released, the object reads as not loaded.
                _loaded = false;
            }
        }

        #endregion

        #region FillData

        public void fillAllTipusClient()
        {
            // Clearing first leaves only this query's rows in the table.
            _dsTipusClients.TipusClients.Clear();
            _taTipusClients.Fill(_dsTipusClients.TipusClients);

            // An empty result leaves _loaded as it was before the call.
            if (_dsTipusClients.TipusClients.Count > 0)
            {
                _loaded = true;
            }
        }

        public void fillTipusClient(Int32 id)
        {
            _dsTipusClients.TipusClients.Clear();
            _taTipusClients.FillByTipusClient(_dsTipusClients.TipusClients, id);

            // Only exactly one row marks the object loaded and sets FilaTipusClient; when none is
            // found, both stay as they were.
            if (_dsTipusClients.TipusClients.Count == 1)
            {
                _loaded = true;
                _filaTipusClient = _dsTipusClients.TipusClients[0];
            }
        }

        #endregion
    }
}
