/*
 * Loads, creates and saves colour groups through one DSGrupColors and one table adapter. Either
 * fill clears the table first. fillGrupColors and CreateNewMainObject set FilaGrupColors. Save
 * writes every pending change unless a deleted group is still in use.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Colors.DSGrupColorsTableAdapters;

namespace Sys.CoreGestor.BLL.GrupColors
{
    /// <summary>
    /// Business class of the colour groups. FilaGrupColors is the current row after a single-row fill
    /// or a create.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class GrupColors : CoreObject, IDisposable
    {
        /// <summary>
        /// Shared by the fills, CreateNewMainObject and Save().
        /// </summary>
        private DSGrupColors _dsGrupColors = new DSGrupColors();
        private GrupColorsTableAdapter _taGrupColors = new GrupColorsTableAdapter();
        /// <summary>
        /// Null until fillGrupColors finds its group or CreateNewMainObject adds one, and null
        /// again after ClearDataSet.
        /// </summary>
        private DSGrupColors.GrupColorsRow _filaGrupColors = null;

        /// <summary>
        /// Set by Dispose(bool), so a second Dispose does not dispose the data set and adapter
        /// again.
        /// </summary>
        private bool disposed = false;

        #region Constructors

        public GrupColors()
            : base()
        { }

        public GrupColors(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // Only a valid connection string replaces the adapter's current one.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString)) _taGrupColors.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            return Save(_dsGrupColors);
        }

        /// <summary>
        /// A group that some supplier uses is not deleted: its row is restored and nothing is saved.
        /// </summary>
        public Boolean Save(DSGrupColors ds)
        {
            Boolean res = false;

            try
            {
                // With no pending changes, the save succeeds without touching the database.
                if (ds.GrupColors.GetChanges() != null)
                {
                    foreach (DSGrupColors.GrupColorsRow row in ds.GrupColors)
                    {
                        if (row.RowState == DataRowState.Deleted)
                        {
                            // A deleted row's key can only be read from its Original version.
                            Int32 id_GrupColors = Int32.Parse(row["Id_GrupColors", DataRowVersion.Original].ToString());
                            // The first group still in use restores its row and returns false
                            // before anything is written.
                            if (HaveDependencies(id_GrupColors))
                            {
                                row.RejectChanges();
                                return res;
                            }
                        }
                    }

                    if (ds.GrupColors.GetChanges() != null) _taGrupColors.Update(ds.GrupColors);
                }

                res = true;
            }
            catch (Exception e)
            {
                // A failure is passed to putError, and the save returns false.
                putError(e, "GrupColors.cs", "Save");
            }

            return res;
        }

        public override Boolean ClearDataSet()
        {
            if (_dsGrupColors == null) return false;

            _filaGrupColors = null;
            _dsGrupColors.Clear();
            return true;
        }

        public override bool CreateNewMainObject()
        {
            Boolean fgRet = false;

            try
            {
                DSGrupColors.GrupColorsRow row = _dsGrupColors.GrupColors.NewGrupColorsRow();
                // A new group starts with an empty name; it reaches the database only through a
                // later Save.
                row.Nom = String.Empty;
                _dsGrupColors.GrupColors.AddGrupColorsRow(row);
                _filaGrupColors = row;
                fgRet = true;
            }
            catch (Exception e)
            {
                putError(e, "GrupColors.cs", "CreateNewMainObject");
            }

            return fgRet;
        }

        public new DSGrupColors DataSet
        {
            get { return _dsGrupColors; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsGrupColors; }
        }

        public DSGrupColors.GrupColorsRow FilaGrupColors
        {
            get { return _filaGrupColors; }
        }

        #endregion

        #region SubObjectes

        protected Boolean HaveDependencies(Int32 IdGrupColors)
        {
            // A null count means no dependencies; any count above 0 keeps the group from being
            // deleted.
            Object count = _taGrupColors.getCountsOfChilds(IdGrupColors);
            if (count == null)
                return false;
            else
                return Int32.Parse(count.ToString()) > 0;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            // Forces a full garbage collection after the data set and adapter are released.
            System.GC.Collect();
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the first explicit Dispose releases the data set and the adapter.
            if (!disposed && disposing)
            {
                if (_dsGrupColors != null) _dsGrupColors.Dispose();
                if (_taGrupColors != null) _taGrupColors.Dispose();
                _loaded = false;
            }
            disposed = true;
        }

        #endregion

        #region FillData

        public void fillAllGrupColors()
        {
            _dsGrupColors.GrupColors.Clear();
            // Loaded is set only when at least one group comes back.
            _taGrupColors.Fill(_dsGrupColors.GrupColors);
            _loaded = _dsGrupColors.GrupColors.Count > 0;
        }

        public void fillGrupColors(Int32 IdGrupColors)
        {
            _dsGrupColors.GrupColors.Clear();
            _taGrupColors.FillByGrupColors(_dsGrupColors.GrupColors, IdGrupColors);
            // Loaded and the current row are set only when exactly one group has that id.
            _loaded = _dsGrupColors.GrupColors.Count == 1;
            if (_loaded) _filaGrupColors = _dsGrupColors.GrupColors[0];
        }

        #endregion
    }
}
