/*
 * Keeps user groups and their permission rows in one typed DataSet and writes them back through
 * three table adapters that share one connection string. A caller fills one group or all of them,
 * or creates one, then edits the rows held by DataSet and FilaGrup, then calls Save. Save first
 * removes the permission rows of deleted groups and then writes the groups. Only after that does
 * it copy each new group's key into that group's permission rows and write the remaining
 * permission rows. Dispose releases the DataSet and the adapters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Sys.CoreControls;
using Sys.CoreGestor.DAL.Empreses;
using Sys.CoreGestor.DAL.Empreses.DSEmpresesTableAdapters;

namespace Sys.CoreGestor.BLL.Security
{
    /// <summary>The user groups and the permissions each one holds (administration database).</summary>
    [System.ComponentModel.DataObject]
    public class Grup : CoreObject, IDisposable
    {
        /// <summary>
        /// Holds the Grups, PermisosGrups and Permisos tables; the fill methods,
        /// CreateNewMainObject and Save all work on this same instance.
        /// </summary>
        private DSEmpreses _dsEmpreses = new DSEmpreses();
        private GrupsTableAdapter _taGrups = new GrupsTableAdapter();
        private PermisosGrupsTableAdapter _taPermisosGrups = new PermisosGrupsTableAdapter();
        private PermisosTableAdapter _taPermisos = new PermisosTableAdapter();
        private DSEmpreses.GrupsRow _filaGrup = null;

        #region Constructors

        public Grup()
            : base(CoreSettings.instance().AdministrationWriteConnectionString)
        { }

        public Grup(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // An invalid string leaves all three adapters' connections unchanged.
            if (CoreSettings.IsValidConnectionString(pConnectionString))
            {
                _taGrups.Connection.ConnectionString = pConnectionString;
                _taPermisosGrups.Connection.ConnectionString = pConnectionString;
                _taPermisos.Connection.ConnectionString = pConnectionString;
            }
        }

        /// <summary>
        /// Saves the groups and their permissions. A group that still has users cannot be deleted: the row
        /// is restored and nothing is saved. A deleted group takes its permissions with it.
        /// </summary>
        public override Boolean Save()
        {
            Boolean res = false;
            try
            {
                foreach (DSEmpreses.GrupsRow row in _dsEmpreses.Grups)
                {
                    if (row.RowState == DataRowState.Deleted)
                    {
                        // A deleted row only exposes its Original version; reading its current
                        // values would throw DeletedRowInaccessibleException.
                        Int32 id_Grup = Int32.Parse(row["Id_Grup", DataRowVersion.Original].ToString());
                        // One positive count blocks the whole save with false; a null result
                        // counts as none.
                        if (HaveDependencies(id_Grup))
                        {
                            // RejectChanges brings the row back to Unchanged, so the next Save
                            // will not try to delete it again.
                            row.RejectChanges();
                            return res;
                        }
                        // The children are found through the Original version for the same reason.
                        // Rows already marked deleted are skipped, because calling Delete on them
                        // again would throw.
                        foreach (DataRow pg in row.GetChildRows("Grups_PermisosGrups", DataRowVersion.Original))
                            if (pg.RowState != DataRowState.Deleted) pg.Delete();
                    }
                }

                // New groups get their key from the database: their permission rows take it after the insert.
                Dictionary<DSEmpreses.GrupsRow, DSEmpreses.PermisosGrupsRow[]> nous = new Dictionary<DSEmpreses.GrupsRow, DSEmpreses.PermisosGrupsRow[]>();
                // The permission rows are captured before the group insert changes the row's key,
                // while the relation still links them to their group.
                foreach (DSEmpreses.GrupsRow row in _dsEmpreses.Grups)
                    if (row.RowState == DataRowState.Added) nous.Add(row, row.GetPermisosGrupsRows());

                // Deleted permission rows are sent first, so the rows of a deleted group leave
                // before the group row they belong to.
                if (_dsEmpreses.PermisosGrups.GetChanges(DataRowState.Deleted) != null) _taPermisosGrups.Update(_dsEmpreses.PermisosGrups.Select(null, null, DataViewRowState.Deleted));
                // Sends the inserts, edits and deletes of groups in one call.
                if (_dsEmpreses.Grups.GetChanges() != null) _taGrups.Update(_dsEmpreses.Grups);
                foreach (KeyValuePair<DSEmpreses.GrupsRow, DSEmpreses.PermisosGrupsRow[]> nou in nous)
                    foreach (DSEmpreses.PermisosGrupsRow pg in nou.Value) pg.Id_Grup = nou.Key.Id_Grup;
                // Only added and modified permission rows are still pending here, because the
                // first update already accepted the deleted ones.
                if (_dsEmpreses.PermisosGrups.GetChanges() != null) _taPermisosGrups.Update(_dsEmpreses.PermisosGrups);
                res = true;
            }
            catch (Exception e)
            {
                putError(e, "Grup.cs", "Save");
            }
            return res;
        }

        public override Boolean ClearDataSet()
        {
            _filaGrup = null;
            _dsEmpreses.Clear();
            return true;
        }

        public override bool CreateNewMainObject()
        {
            try
            {
                // The permission catalogue is read only when it is empty, so creating several
                // groups loads it once.
                if (_dsEmpreses.Permisos.Count == 0) _taPermisos.Fill(_dsEmpreses.Permisos);
                DSEmpreses.GrupsRow row = _dsEmpreses.Grups.NewGrupsRow();
                // The name starts empty instead of DBNull.
                row.Nom = String.Empty;
                _dsEmpreses.Grups.AddGrupsRow(row);
                _filaGrup = row;
                return true;
            }
            catch (Exception e)
            {
                putError(e, "Grup.cs", "CreateNewMainObject");
                return false;
            }
        }

        /// <summary>Gives the group the permission, with every access flag off.</summary>
        public bool AddPermisoToGrup(DSEmpreses ds, int Id_Grup, int Id_Permiso)
        {
            // The row is added to the DataSet passed in, which need not be this object's; the
            // method only leaves it pending there and writes nothing.
            try
            {
                DSEmpreses.PermisosGrupsRow row = ds.PermisosGrups.NewPermisosGrupsRow();
                row.Id_Grup = Id_Grup;
                row.Id_Permiso = Id_Permiso;
                row.FullAccess = false;
                row.Access = false;
                row.Inserting = false;
                row.Updating = false;
                row.Selecting = false;
                row.Deleting = false;
                row.Locking = false;
                ds.PermisosGrups.AddPermisosGrupsRow(row);
                return true;
            }
            catch (Exception e)
            {
                putError(e, "Grup.cs", "AddPermisoToGrup");
                return false;
            }
        }

        public new DSEmpreses DataSet
        {
            get { return _dsEmpreses; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsEmpreses; }
        }

        public DSEmpreses.GrupsRow FilaGrup
        {
            get { return _filaGrup; }
        }

        #endregion

        #region SubObjectes

        protected Boolean HaveDependencies(Int32 Id_Grup)
        {
            // The scalar comes back as an object and is parsed from its text form; null means no
            // dependencies.
            Object count = _taGrups.getCountsOfChilds(Id_Grup);
            return count != null && Int32.Parse(count.ToString()) > 0;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            System.GC.Collect();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_dsEmpreses != null) _dsEmpreses.Dispose();
                if (_taGrups != null) _taGrups.Dispose();
                if (_taPermisosGrups != null) _taPermisosGrups.Dispose();
                if (_taPermisos != null) _taPermisos.Dispose();
                _loaded = false;
            }
        }

        #endregion

        #region FillData

        public void fillAllGrups()
        {
            // Only Grups is cleared and refilled; Loaded is true when at least one group exists.
            _dsEmpreses.Grups.Clear();
            _taGrups.Fill(_dsEmpreses.Grups);
            _loaded = _dsEmpreses.Grups.Count > 0;
        }

        /// <summary>The group with its permissions (and every permission, for their names).</summary>
        public void fillGrup(int Id_Grup)
        {
            // PermisosGrups is emptied before Grups because clearing a parent table throws while
            // an enforced relation still has child rows in it.
            _dsEmpreses.PermisosGrups.Clear();
            _dsEmpreses.Grups.Clear();
            _dsEmpreses.Permisos.Clear();
            _taPermisos.Fill(_dsEmpreses.Permisos);
            _taGrups.FillByGrup(_dsEmpreses.Grups, Id_Grup);
            _taPermisosGrups.FillByGrup(_dsEmpreses.PermisosGrups, Id_Grup);
            // Loaded is set only when exactly one group row came back; otherwise FilaGrup is null.
            _loaded = _dsEmpreses.Grups.Count == 1;
            _filaGrup = _loaded ? _dsEmpreses.Grups[0] : null;
        }

        #endregion
    }
}
