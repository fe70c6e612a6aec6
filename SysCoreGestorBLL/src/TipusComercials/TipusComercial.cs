/*
 * Keeps the sales-rep types in an in-memory typed dataset that a table adapter fills from the
 * database and writes back to it. After initializeConnections, a caller loads all types or one
 * type, or adds a blank row with CreateNewMainObject, then edits and calls Save. Save checks each
 * deletion against sales reps that still have the type and writes nothing if one is blocked. The
 * single-row fill and the parameterless create set FilaTipusComercial, and each fill sets the
 * inherited _loaded flag only when it finds rows.
 */
using System;
using Sys.CoreGestor.DAL.TipusComercials;
using Sys.CoreGestor.DAL.TipusComercials.DSTipusComercialsTableAdapters;

namespace Sys.CoreGestor.BLL.TipusComercials
{
    /// <summary>
    /// Sales-rep types. Holds one DSTipusComercials; FilaTipusComercial is the current row after a single-row fill or a create.
    /// </summary>
    public class TipusComercial : CoreObject, IDisposable
    {
        private DSTipusComercials _dsTipusComercials = new DSTipusComercials();
        private TipusComercialsTableAdapter _taTipusComercials = new TipusComercialsTableAdapter();
        private DSTipusComercials.TipusComercialsRow _filaTipusComercial = null;

        #region Constructors

        public TipusComercial()
            : base()
        { }

        public TipusComercial(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // An invalid connection string is ignored, so the adapter keeps whatever connection it
            // had before.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString)) _taTipusComercials.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            return Save(_dsTipusComercials);
        }

        /// <summary>
        /// A type that some sales rep has is not deleted: its row is restored and nothing is written.
        /// </summary>
        public Boolean Save(DSTipusComercials ds)
        {
            Boolean res = false;

            try
            {
                // A table without pending changes returns true and sends nothing to the database.
                if (ds.TipusComercials.GetChanges() != null)
                {
                    foreach (DSTipusComercials.TipusComercialsRow row in ds.TipusComercials)
                    {
                        if (row.RowState == System.Data.DataRowState.Deleted)
                        {
                            // Deleted rows only keep their original values, so the id must be read
                            // from that version; the current version would throw.
                            Int32 id = Int32.Parse(row["Id_TipusComercial", System.Data.DataRowVersion.Original].ToString());
                            if (HaveDependencies(id))
                            {
                                // The blocked row goes back to unchanged and Save returns false
                                // straight away, so every other pending insert, edit or delete
                                // stays in the table unwritten.
                                row.RejectChanges();
                                return res;
                            }
                        }
                    }

                    // A single Update call writes all the table's changes through the adapter.
                    if (ds.TipusComercials.GetChanges() != null) _taTipusComercials.Update(ds.TipusComercials);
                }

                res = true;
            }
            catch (Exception e)
            {
                // Any exception is handed to putError with the file and method names, and the
                // result stays false.
                putError(e, "TipusComercial.cs", "Save");
            }

            return res;
        }

        public override Boolean ClearDataSet()
        {
            _filaTipusComercial = null;
            // Removes the rows without recording deletions, so a Save after this writes nothing
            // for them.
            _dsTipusComercials.Clear();
            return true;
        }

        public override bool CreateNewMainObject()
        {
            bool res = CreateNewMainObject(_dsTipusComercials);
            // The added row is appended, so it is the last row: after loading 2 types, the new one
            // is at index 2.
            if (res) _filaTipusComercial = _dsTipusComercials.TipusComercials[_dsTipusComercials.TipusComercials.Count - 1];

            return res;
        }

        /// <summary>
        /// Works on any DSTipusComercials passed in and leaves FilaTipusComercial alone; only the
        /// parameterless overload sets it.
        /// </summary>
        public Boolean CreateNewMainObject(DSTipusComercials ds)
        {
            Boolean fgRet = false;

            try
            {
                DSTipusComercials.TipusComercialsRow row = ds.TipusComercials.NewTipusComercialsRow();

                // Only Nom gets a value; the rest keep the dataset defaults, and the row stays in
                // memory until Save.
                row.Nom = String.Empty;

                ds.TipusComercials.AddTipusComercialsRow(row);

                fgRet = true;
            }
            catch (Exception e)
            {
                putError(e, "TipusComercial.cs", "CreateNewMainObject");
            }

            return fgRet;
        }

        /// <summary>
        /// Hides the base DataSet with the typed dataset, so callers reach TipusComercials
        /// directly.
        /// </summary>
        public new DSTipusComercials DataSet
        {
            get { return _dsTipusComercials; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsTipusComercials; }
        }

        public DSTipusComercials.TipusComercialsRow FilaTipusComercial
        {
            get { return _filaTipusComercial; }
        }

        #endregion

        #region SubObjectes

        protected Boolean HaveDependencies(Int32 id)
        {
            // When the scalar is null, no sales rep uses the type; otherwise it is parsed, and any
            // count above zero, such as 4, stops the delete.
            Object oCount = _taTipusComercials.getCountsOfChilds(id);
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
                if (_dsTipusComercials != null) _dsTipusComercials.Dispose();
                if (_taTipusComercials != null) _taTipusComercials.Dispose();

                // The object reads as not loaded once its dataset is released.
                _loaded = false;
            }
        }

        #endregion

        #region FillData

        public void fillAllTipusComercial()
        {
            // Emptying the table first means only this query's rows remain.
            _dsTipusComercials.TipusComercials.Clear();
            _taTipusComercials.Fill(_dsTipusComercials.TipusComercials);

            // If the query returns nothing, _loaded keeps the value it had before the call.
            if (_dsTipusComercials.TipusComercials.Count > 0)
            {
                _loaded = true;
            }
        }

        /// <summary>The same as fillAllTipusComercial (the sales-rep editor calls it by this name).</summary>
        public void fillAllTipusComercials()
        {
            fillAllTipusComercial();
        }

        public void fillTipuComercial(Int32 id)
        {
            _dsTipusComercials.TipusComercials.Clear();
            _taTipusComercials.FillByTipusComercial(_dsTipusComercials.TipusComercials, id);

            // The object is marked loaded and FilaTipusComercial set only when exactly one row
            // comes back; otherwise both keep their earlier values.
            if (_dsTipusComercials.TipusComercials.Count == 1)
            {
                _loaded = true;
                _filaTipusComercial = _dsTipusComercials.TipusComercials[0];
            }
        }

        #endregion
    }
}
