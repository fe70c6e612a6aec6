/*
 * Loads, creates and saves advertising sources through one table adapter over a DSPublicitat. The
 * fills and CreateNewMainObject choose the current row. Save writes every pending change in one
 * Update after checking each deleted source with getCountsOfChilds. It gives false, with that row
 * restored, at the first source still referenced.
 */
using System;
using Sys.CoreGestor.DAL.Publicitat;
using Sys.CoreGestor.DAL.Publicitat.DSPublicitatTableAdapters;

namespace Sys.CoreGestor.BLL.Publicitat
{
    /// <summary>
    /// Advertising sources. Holds one DSPublicitat; FilaPublicitat is the current row after a single-row fill or a create.
    /// </summary>
    public class Publicitat : CoreObject, IDisposable
    {
        private DSPublicitat _dsPublicitat = new DSPublicitat();
        private PublicitatTableAdapter _taPublicitat = new PublicitatTableAdapter();
        private DSPublicitat.PublicitatRow _filaPublicitat = null;

        #region Constructors

        public Publicitat()
            : base()
        { }

        public Publicitat(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // An invalid connection string is ignored.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString)) _taPublicitat.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            return Save(_dsPublicitat);
        }

        /// <summary>
        /// A source that some client or document names is not deleted: its row is restored and nothing is written.
        /// </summary>
        public Boolean Save(DSPublicitat ds)
        {
            Boolean res = false;

            try
            {
                // No pending change means no check and no write, and the result is still true.
                if (ds.Publicitat.GetChanges() != null)
                {
                    foreach (DSPublicitat.PublicitatRow row in ds.Publicitat)
                    {
                        if (row.RowState == System.Data.DataRowState.Deleted)
                        {
                            // The id comes from the Original version because a deleted row's
                            // current values cannot be read.
                            Int32 id = Int32.Parse(row["Id_Publicitat", System.Data.DataRowVersion.Original].ToString());
                            if (HaveDependencies(id))
                            {
                                // Returning before Update leaves every pending change of the table
                                // unwritten, not only this delete.
                                row.RejectChanges();
                                return res;
                            }
                        }
                    }

                    if (ds.Publicitat.GetChanges() != null) _taPublicitat.Update(ds.Publicitat);
                }

                res = true;
            }
            catch (Exception e)
            {
                // Errors from the parse, the count query or the Update are logged through putError
                // and give false.
                putError(e, "Publicitat.cs", "Save");
            }

            return res;
        }

        public override Boolean ClearDataSet()
        {
            _filaPublicitat = null;
            _dsPublicitat.Clear();
            return true;
        }

        public override bool CreateNewMainObject()
        {
            bool res = CreateNewMainObject(_dsPublicitat);
            // The new row is appended, so it sits at the last index: with five sources loaded, it
            // is at index 5.
            if (res) _filaPublicitat = _dsPublicitat.Publicitat[_dsPublicitat.Publicitat.Count - 1];

            return res;
        }

        public Boolean CreateNewMainObject(DSPublicitat ds)
        {
            Boolean fgRet = false;

            try
            {
                DSPublicitat.PublicitatRow row = ds.Publicitat.NewPublicitatRow();

                // The new source starts with an empty name rather than an unset one.
                row.Nom = String.Empty;

                ds.Publicitat.AddPublicitatRow(row);

                fgRet = true;
            }
            catch (Exception e)
            {
                putError(e, "Publicitat.cs", "CreateNewMainObject");
            }

            return fgRet;
        }

        /// <summary>
        /// Hides the base DataSet with the typed one; a base-typed reference still reaches the base
        /// property.
        /// </summary>
        public new DSPublicitat DataSet
        {
            get { return _dsPublicitat; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsPublicitat; }
        }

        public DSPublicitat.PublicitatRow FilaPublicitat
        {
            get { return _filaPublicitat; }
        }

        #endregion

        #region SubObjectes

        protected Boolean HaveDependencies(Int32 id)
        {
            // Null means no dependencies; a count such as 1 makes Save refuse the delete.
            Object oCount = _taPublicitat.getCountsOfChilds(id);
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
                if (_dsPublicitat != null) _dsPublicitat.Dispose();
                if (_taPublicitat != null) _taPublicitat.Dispose();

                _loaded = false;
            }
        }

        #endregion

        #region FillData

        public void fillAllPublicitat()
        {
            // Clearing first keeps only this query's rows; an empty result leaves _loaded as it
            // was.
            _dsPublicitat.Publicitat.Clear();
            _taPublicitat.Fill(_dsPublicitat.Publicitat);

            if (_dsPublicitat.Publicitat.Count > 0)
            {
                _loaded = true;
            }
        }

        public void fillPublicitat(Int32 id)
        {
            _dsPublicitat.Publicitat.Clear();
            _taPublicitat.FillByPublicitat(_dsPublicitat.Publicitat, id);

            // Only an exact single match sets _loaded and FilaPublicitat; otherwise both keep
            // their previous values.
            if (_dsPublicitat.Publicitat.Count == 1)
            {
                _loaded = true;
                _filaPublicitat = _dsPublicitat.Publicitat[0];
            }
        }

        #endregion
    }
}
