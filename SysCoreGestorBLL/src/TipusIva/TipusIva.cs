/*
 * Keeps the VAT types in an in-memory typed dataset that a table adapter fills from the database
 * and writes back to it. After initializeConnections, a caller loads every type, one type, or the
 * type that replaces a given one, or adds a row with CreateNewMainObject, then edits and calls
 * Save. Save refuses a deletion when the type has a replacement or is still used by other records,
 * and then writes nothing. The single-row fills set FilaTipusIva and _loaded, and the
 * parameterless create sets FilaTipusIva.
 */
using System;
using Sys.CoreGestor.DAL.TipusIva;
using Sys.CoreGestor.DAL.TipusIva.DSTipusIvaTableAdapters;

namespace Sys.CoreGestor.BLL.TipusIva
{
    /// <summary>
    /// VAT types with their validity dates. Holds one DSTipusIva; FilaTipusIva is the current row after a single-row fill or a create.
    /// </summary>
    public class TipusIva : CoreObject, IDisposable
    {
        private DSTipusIva _dsTipusIva = new DSTipusIva();
        private TipusIvaTableAdapter _taTipusIva = new TipusIvaTableAdapter();
        private DSTipusIva.TipusIvaRow _filaTipusIva = null;

        #region Constructors

        public TipusIva()
            : base()
        { }

        public TipusIva(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // An invalid connection string is ignored, and the adapter keeps its previous
            // connection.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString)) _taTipusIva.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            return Save(_dsTipusIva);
        }

        /// <summary>
        /// A type that some client, supplier, article, family or sales document uses, or that a newer type replaces, is not deleted: its row is restored and nothing is written.
        /// </summary>
        public Boolean Save(DSTipusIva ds)
        {
            Boolean res = false;

            try
            {
                // When no row changed, Save returns true without touching the database.
                if (ds.TipusIva.GetChanges() != null)
                {
                    foreach (DSTipusIva.TipusIvaRow row in ds.TipusIva)
                    {
                        if (row.RowState == System.Data.DataRowState.Deleted)
                        {
                            // Deleted rows keep only their original values, so the id is read from
                            // that version.
                            Int32 id = Int32.Parse(row["Id_TipusIva", System.Data.DataRowVersion.Original].ToString());
                            if (HaveDependencies(id))
                            {
                                // The first blocked row is restored to unchanged and Save returns
                                // false immediately, leaving all other pending changes in the
                                // table unwritten.
                                row.RejectChanges();
                                return res;
                            }
                        }
                    }

                    // One Update call writes every insert, update and delete of the table.
                    if (ds.TipusIva.GetChanges() != null) _taTipusIva.Update(ds.TipusIva);
                }

                res = true;
            }
            catch (Exception e)
            {
                // Exceptions go to putError with the file and method names, and Save returns
                // false.
                putError(e, "TipusIva.cs", "Save");
            }

            return res;
        }

        public override Boolean ClearDataSet()
        {
            _filaTipusIva = null;
            // Rows are dropped without being marked deleted, so a later Save writes nothing for
            // them.
            _dsTipusIva.Clear();
            return true;
        }

        public override bool CreateNewMainObject()
        {
            bool res = CreateNewMainObject(_dsTipusIva);
            // The new row is appended, so it is at the end of the table: with 5 types loaded, its
            // index is 5.
            if (res) _filaTipusIva = _dsTipusIva.TipusIva[_dsTipusIva.TipusIva.Count - 1];

            return res;
        }

        /// <summary>
        /// Adds the row to the dataset passed in and leaves FilaTipusIva to the parameterless
        /// overload.
        /// </summary>
        public Boolean CreateNewMainObject(DSTipusIva ds)
        {
            Boolean fgRet = false;

            try
            {
                DSTipusIva.TipusIvaRow row = ds.TipusIva.NewTipusIvaRow();

                row.Nom = String.Empty;
                row.Percentatge = 0;
                // FechaInicio starts at today's date at midnight, taken from the local clock, and
                // Percentatge starts at 0.
                row.FechaInicio = DateTime.Today;

                ds.TipusIva.AddTipusIvaRow(row);

                fgRet = true;
            }
            catch (Exception e)
            {
                putError(e, "TipusIva.cs", "CreateNewMainObject");
            }

            return fgRet;
        }

        public new DSTipusIva DataSet
        {
            get { return _dsTipusIva; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsTipusIva; }
        }

        public DSTipusIva.TipusIvaRow FilaTipusIva
        {
            get { return _filaTipusIva; }
        }

        #endregion

        #region SubObjectes

        protected Boolean HaveDependencies(Int32 id)
        {
            // Replacements are checked first: a type with any successor is blocked without its
            // uses being counted.
            Object oSucesors = _taTipusIva.getCountsOfSucesors(id);
            if (oSucesors != null && Int32.Parse(oSucesors.ToString()) > 0) return true;

            // Then its uses by other records are counted; a null result means none, and a count
            // such as 2 blocks the delete.
            Object oCount = _taTipusIva.getCountsOfChilds(id);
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
                if (_dsTipusIva != null) _dsTipusIva.Dispose();
                if (_taTipusIva != null) _taTipusIva.Dispose();

                // Once the dataset is released, the object reads as not loaded.
                _loaded = false;
            }
        }

        #endregion

        #region FillData

        public void fillAllTipusIva()
        {
            // Clearing first leaves only this query's rows in the table.
            _dsTipusIva.TipusIva.Clear();
            _taTipusIva.Fill(_dsTipusIva.TipusIva);

            // An empty result leaves _loaded unchanged.
            if (_dsTipusIva.TipusIva.Count > 0)
            {
                _loaded = true;
            }
        }

        public void fillTipusIva(Int32 id)
        {
            _dsTipusIva.TipusIva.Clear();
            _taTipusIva.FillByTipusIva(_dsTipusIva.TipusIva, id);

            // Exactly one row marks the object loaded and sets FilaTipusIva; none found leaves
            // both as they were.
            if (_dsTipusIva.TipusIva.Count == 1)
            {
                _loaded = true;
                _filaTipusIva = _dsTipusIva.TipusIva[0];
            }
        }

        /// <summary>
        /// Loads the type that replaces the given one. Unlike the other single-row fills, finding
        /// none sets Loaded to false, so that callers walking the chain of replacements stop.
        /// </summary>
        public void fillTipuIvaBySucesor(Int32 id)
        {
            _dsTipusIva.TipusIva.Clear();
            _taTipusIva.FillBySucesor(_dsTipusIva.TipusIva, id);

            // Here _loaded is assigned in both cases, so a missing replacement resets it to false
            // even after an earlier successful load.
            _loaded = _dsTipusIva.TipusIva.Count == 1;
            if (_loaded) _filaTipusIva = _dsTipusIva.TipusIva[0];
        }

        #endregion
    }
}
