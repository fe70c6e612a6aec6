/*
 * Manages projects in a DSProjectes through one table adapter, with FilaProjecte as the current
 * row after fillProjecte or CreateNewMainObject. Save checks each deleted project for dependent
 * records before writing the whole table in one Update. It stops, with the row restored, at the
 * first project still in use. Dispose releases the dataset and the adapter once.
 */
using System;
using System.Data;
using System.Linq;
using Sys.CoreGestor.DAL.Projectes;
using Sys.CoreGestor.DAL.Projectes.DSProjectesTableAdapters;

namespace Sys.CoreGestor.BLL.Projectes
{
    /// <summary>Projects; FilaProjecte is the current project after a single fill or a create.</summary>
    [System.ComponentModel.DataObject]
    public class Projecte : CoreObject, IDisposable
    {
        private DSProjectes _dsProjectes = new DSProjectes();
        private ProjectesTableAdapter _taProjectes = new ProjectesTableAdapter();
        private DSProjectes.ProjectesRow _filaProjecte = null;

        /// <summary>
        /// Guards Dispose(bool) so the dataset and adapter are released only on the first call.
        /// </summary>
        private bool disposed = false;

        #region Constructors

        public Projecte()
            : base()
        { }

        public Projecte(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString)) _taProjectes.Connection.ConnectionString = pConnectionString;
        }

        /// <summary>
        /// A project still used by documents is not deleted: its row is restored and nothing is
        /// written. Also true when there was nothing to save.
        /// </summary>
        public override Boolean Save()
        {
            Boolean res = false;

            try
            {
                // ToArray takes a snapshot, so restoring a row inside the loop cannot change the
                // sequence being enumerated. Only deleted rows are checked, by their Original id,
                // since a deleted row's current values cannot be read.
                foreach (DSProjectes.ProjectesRow row in _dsProjectes.Projectes.Where(p => p.RowState == DataRowState.Deleted).ToArray())
                {
                    // The cast needs the Original Id_Projecte boxed as an int; any other type
                    // throws and ends in putError.
                    if (HaveDependencies((int)row["Id_Projecte", DataRowVersion.Original]))
                    {
                        row.RejectChanges();
                        // Returning here skips the Update, so no pending change of the table is
                        // written.
                        return res;
                    }
                }

                // Update runs only when the table has something to write.
                if (_dsProjectes.Projectes.GetChanges() != null) _taProjectes.Update(_dsProjectes.Projectes);
                res = true;
            }
            catch (Exception e)
            {
                putError(e, "Projecte.cs", "Save");
            }

            return res;
        }

        public override Boolean ClearDataSet()
        {
            _filaProjecte = null;
            _dsProjectes.Clear();
            return true;
        }

        /// <summary>A new project, which becomes FilaProjecte.</summary>
        public override bool CreateNewMainObject()
        {
            try
            {
                DSProjectes.ProjectesRow row = _dsProjectes.Projectes.NewProjectesRow();
                row.Nom = String.Empty;
                _dsProjectes.Projectes.AddProjectesRow(row);
                _filaProjecte = row;
                return true;
            }
            catch (Exception e)
            {
                putError(e, "Projecte.cs", "CreateNewMainObject");
                return false;
            }
        }

        public DSProjectes.ProjectesRow FilaProjecte
        {
            get { return _filaProjecte; }
        }

        /// <summary>
        /// Overrides the base DataSet, so a caller holding a CoreObject reference also gets the
        /// projects dataset.
        /// </summary>
        public override System.Data.DataSet DataSet
        {
            get { return _dsProjectes; }
        }

        #endregion

        #region Dependencies

        private Boolean HaveDependencies(int Id_Projecte)
        {
            Object count = _taProjectes.getCountsOfChilds(Id_Projecte);
            // Null means no dependencies; any positive count, such as 1, blocks the delete.
            return count != null && Int64.Parse(count.ToString()) > 0;
        }

        #endregion

        #region FillData

        public void fillAllProjectes()
        {
            _taProjectes.Fill(_dsProjectes.Projectes);
            // Loaded is true when the table holds any row after the fill.
            _loaded = _dsProjectes.Projectes.Count > 0;
        }

        public void fillProjecte(int Id_Projecte)
        {
            // ClearDataSet empties the table and resets FilaProjecte, so a failed lookup leaves no
            // current project.
            ClearDataSet();
            _taProjectes.FillByProjecte(_dsProjectes.Projectes, Id_Projecte);
            _loaded = _dsProjectes.Projectes.Count == 1;
            if (_loaded) _filaProjecte = _dsProjectes.Projectes[0];
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed && disposing)
            {
                _dsProjectes.Dispose();
                _taProjectes.Dispose();
            }

            disposed = true;
        }

        #endregion
    }
}
