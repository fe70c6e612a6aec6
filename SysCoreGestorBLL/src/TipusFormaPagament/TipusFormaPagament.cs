/*
 * Keeps the payment-method types in an in-memory typed dataset that a table adapter fills from the
 * database and writes back to it. After initializeConnections, a caller loads every type or one
 * type, or adds a row with CreateNewMainObject, edits the rows and calls Save. Save rejects the
 * first deletion of a type still used by a payment method and then writes nothing. The single-row
 * fill and the parameterless create set FilaTipusFormaPagament, and each fill sets the inherited
 * _loaded flag only when it finds rows.
 */
using System;
using Sys.CoreGestor.DAL.TipusFormaPagament;
using Sys.CoreGestor.DAL.TipusFormaPagament.DSTipusFormaPagamentTableAdapters;

namespace Sys.CoreGestor.BLL.TipusFormaPagament
{
    /// <summary>
    /// Payment-method types. Holds one DSTipusFormaPagament; FilaTipusFormaPagament is the current row after a single-row fill or a create.
    /// </summary>
    public class TipusFormaPagament : CoreObject, IDisposable
    {
        private DSTipusFormaPagament _dsTipusFormaPagament = new DSTipusFormaPagament();
        private TipusFormaPagamentTableAdapter _taTipusFormaPagament = new TipusFormaPagamentTableAdapter();
        private DSTipusFormaPagament.TipusFormaPagamentRow _filaTipusFormaPagament = null;

        #region Constructors

        public TipusFormaPagament()
            : base()
        { }

        public TipusFormaPagament(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // A connection string that fails the check is ignored, and the adapter keeps its
            // previous connection.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString)) _taTipusFormaPagament.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            return Save(_dsTipusFormaPagament);
        }

        /// <summary>
        /// A type that some payment method has is not deleted: its row is restored and nothing is written.
        /// </summary>
        public Boolean Save(DSTipusFormaPagament ds)
        {
            Boolean res = false;

            try
            {
                // GetChanges is null when nothing was added, changed or deleted, and that case
                // returns true with no database call.
                if (ds.TipusFormaPagament.GetChanges() != null)
                {
                    foreach (DSTipusFormaPagament.TipusFormaPagamentRow row in ds.TipusFormaPagament)
                    {
                        if (row.RowState == System.Data.DataRowState.Deleted)
                        {
                            // The id is taken from the original version, the only one a deleted
                            // row still has.
                            Int32 id = Int32.Parse(row["Id_TipusFormaPagament", System.Data.DataRowVersion.Original].ToString());
                            if (HaveDependencies(id))
                            {
                                // RejectChanges restores the deleted type, and returning here
                                // means none of the table's other pending changes is written
                                // either.
                                row.RejectChanges();
                                return res;
                            }
                        }
                    }

                    // All inserts, updates and deletes of the table are sent in this one Update
                    // call.
                    if (ds.TipusFormaPagament.GetChanges() != null) _taTipusFormaPagament.Update(ds.TipusFormaPagament);
                }

                res = true;
            }
            catch (Exception e)
            {
                // Failures are passed to putError with the file and method names, and Save reports
                // false.
                putError(e, "TipusFormaPagament.cs", "Save");
            }

            return res;
        }

        public override Boolean ClearDataSet()
        {
            _filaTipusFormaPagament = null;
            // Clearing the dataset drops the rows without marking them deleted, so Save afterwards
            // writes nothing for them.
            _dsTipusFormaPagament.Clear();
            return true;
        }

        public override bool CreateNewMainObject()
        {
            bool res = CreateNewMainObject(_dsTipusFormaPagament);
            // New rows are appended, so the last row is the one just added: with 3 types loaded,
            // it is at index 3.
            if (res) _filaTipusFormaPagament = _dsTipusFormaPagament.TipusFormaPagament[_dsTipusFormaPagament.TipusFormaPagament.Count - 1];

            return res;
        }

        /// <summary>
        /// Adds to the dataset it is given rather than always to the object's own, and does not
        /// change FilaTipusFormaPagament.
        /// </summary>
        public Boolean CreateNewMainObject(DSTipusFormaPagament ds)
        {
            Boolean fgRet = false;

            try
            {
                DSTipusFormaPagament.TipusFormaPagamentRow row = ds.TipusFormaPagament.NewTipusFormaPagamentRow();

                // Only Remesable gets a starting value, false here; every other column keeps its
                // dataset default until the caller fills it in before Save.
                row.Remesable = false;

                ds.TipusFormaPagament.AddTipusFormaPagamentRow(row);

                fgRet = true;
            }
            catch (Exception e)
            {
                putError(e, "TipusFormaPagament.cs", "CreateNewMainObject");
            }

            return fgRet;
        }

        /// <summary>
        /// Hides the base DataSet with the typed one, so callers use typed rows without casting.
        /// </summary>
        public new DSTipusFormaPagament DataSet
        {
            get { return _dsTipusFormaPagament; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsTipusFormaPagament; }
        }

        public DSTipusFormaPagament.TipusFormaPagamentRow FilaTipusFormaPagament
        {
            get { return _filaTipusFormaPagament; }
        }

        #endregion

        #region SubObjectes

        protected Boolean HaveDependencies(Int32 id)
        {
            // A null scalar means no payment method uses the type; any other value is parsed, and
            // a count such as 2 blocks the delete.
            Object oCount = _taTipusFormaPagament.getCountsOfChilds(id);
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
                if (_dsTipusFormaPagament != null) _dsTipusFormaPagament.Dispose();
                if (_taTipusFormaPagament != null) _taTipusFormaPagament.Dispose();

                // Once the dataset is released, the object is marked as not loaded.
                _loaded = false;
            }
        }

        #endregion

        #region FillData

        public void fillAllTipusFormaPagament()
        {
            // Clearing first keeps only the rows this query returns.
            _dsTipusFormaPagament.TipusFormaPagament.Clear();
            _taTipusFormaPagament.Fill(_dsTipusFormaPagament.TipusFormaPagament);

            // With no rows returned, _loaded is left as it was.
            if (_dsTipusFormaPagament.TipusFormaPagament.Count > 0)
            {
                _loaded = true;
            }
        }

        public void fillTipusFormaPagament(Int32 id)
        {
            _dsTipusFormaPagament.TipusFormaPagament.Clear();
            _taTipusFormaPagament.FillByTipusFormaPagament(_dsTipusFormaPagament.TipusFormaPagament, id);

            // A single matching row marks the object loaded and becomes FilaTipusFormaPagament;
            // zero rows leave both unchanged.
            if (_dsTipusFormaPagament.TipusFormaPagament.Count == 1)
            {
                _loaded = true;
                _filaTipusFormaPagament = _dsTipusFormaPagament.TipusFormaPagament[0];
            }
        }

        #endregion
    }
}
