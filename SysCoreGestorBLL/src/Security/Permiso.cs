/*
 * Loads, creates and saves access-permission rows through one table adapter and one typed DataSet.
 * It refuses to delete a permission while getCountsOfChilds reports rows for it. AccessLevel is
 * the scale that Usuari.UserHasPermission checks against. A typical sequence is a fill method or
 * CreateNewMainObject, then edits to FilaPermiso or DataSet, an IsUnicoCodiAccess check on the
 * code, and finally Save.
 */
using System;
using Sys.CoreControls;
using Sys.CoreGestor.DAL.Empreses;
using Sys.CoreGestor.DAL.Empreses.DSEmpresesTableAdapters;

namespace Sys.CoreGestor.BLL.Security
{
    /// <summary>The permissions (access codes such as P000000001) the groups are given (administration database).</summary>
    [System.ComponentModel.DataObject]
    public class Permiso : CoreObject, IDisposable
    {
        /// <summary>The level of access a screen asks for (Usuari.UserHasPermission).</summary>
        public enum AccessLevel
        {
            /// <summary>
            /// Read and ReadOnly are checked the same way. FullControl has no case of its own in
            /// UserHasPermission, so only a group's FullAccess grants it.
            /// </summary>
            Read,
            ReadOnly,
            Write,
            ReadWrite,
            FullControl
        }

        private DSEmpreses _dsEmpreses = new DSEmpreses();
        private PermisosTableAdapter _taPermisos = new PermisosTableAdapter();
        private DSEmpreses.PermisosRow _filaPermiso = null;

        #region Constructors

        public Permiso()
            : base(CoreSettings.instance().AdministrationWriteConnectionString)
        { }

        public Permiso(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // An invalid string leaves the adapter's connection unchanged.
            if (CoreSettings.IsValidConnectionString(pConnectionString)) _taPermisos.Connection.ConnectionString = pConnectionString;
        }

        /// <summary>A permission that some group holds cannot be deleted: the row is restored and nothing is saved.</summary>
        public override Boolean Save()
        {
            Boolean res = false;
            try
            {
                // With no pending changes, nothing is checked or sent and the result is still
                // true.
                if (_dsEmpreses.Permisos.GetChanges() != null)
                {
                    foreach (DSEmpreses.PermisosRow row in _dsEmpreses.Permisos)
                    {
                        if (row.RowState == System.Data.DataRowState.Deleted)
                        {
                            // The key is read from the Original version because a deleted row's
                            // current values cannot be read.
                            Int32 id_Permiso = Int32.Parse(row["Id_Permiso", System.Data.DataRowVersion.Original].ToString());
                            if (HaveDependencies(id_Permiso))
                            {
                                // One blocked deletion stops the whole save with false and
                                // restores that row to Unchanged.
                                row.RejectChanges();
                                return res;
                            }
                        }
                    }
                    // Sends inserts, edits and deletes in one call.
                    _taPermisos.Update(_dsEmpreses.Permisos);
                }
                res = true;
            }
            catch (Exception e)
            {
                putError(e, "Permiso.cs", "Save");
            }
            return res;
        }

        public override Boolean ClearDataSet()
        {
            _filaPermiso = null;
            _dsEmpreses.Clear();
            return true;
        }

        public override bool CreateNewMainObject()
        {
            try
            {
                DSEmpreses.PermisosRow row = _dsEmpreses.Permisos.NewPermisosRow();
                // The code and name start empty rather than DBNull.
                row.CodiAccess = String.Empty;
                row.Nom = String.Empty;
                _dsEmpreses.Permisos.AddPermisosRow(row);
                _filaPermiso = row;
                return true;
            }
            catch (Exception e)
            {
                putError(e, "Permiso.cs", "CreateNewMainObject");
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

        public DSEmpreses.PermisosRow FilaPermiso
        {
            get { return _filaPermiso; }
        }

        /// <summary>True when no other permission uses the access code.</summary>
        public bool IsUnicoCodiAccess(string CodiAccess, int Id_Permiso)
        {
            // Example: with one other permission holding the code, the count parses to 1 and the
            // result is false.
            return Int32.Parse(_taPermisos.getCountCodiAccess(CodiAccess, Id_Permiso).ToString()) == 0;
        }

        #endregion

        #region SubObjectes

        protected Boolean HaveDependencies(Int32 Id_Permiso)
        {
            // A null scalar counts as no dependent rows.
            Object count = _taPermisos.getCountsOfChilds(Id_Permiso);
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
                if (_taPermisos != null) _taPermisos.Dispose();
                _loaded = false;
            }
        }

        #endregion

        #region FillData

        public void fillAllPermisos()
        {
            _dsEmpreses.Permisos.Clear();
            _taPermisos.Fill(_dsEmpreses.Permisos);
            // Loaded is true when at least one permission exists.
            _loaded = _dsEmpreses.Permisos.Count > 0;
        }

        public void fillPermiso(int Id_Permiso)
        {
            _dsEmpreses.Permisos.Clear();
            _taPermisos.FillByPermiso(_dsEmpreses.Permisos, Id_Permiso);
            // Loaded is set only when exactly one row matches; otherwise FilaPermiso is null.
            _loaded = _dsEmpreses.Permisos.Count == 1;
            _filaPermiso = _loaded ? _dsEmpreses.Permisos[0] : null;
        }

        #endregion
    }
}
