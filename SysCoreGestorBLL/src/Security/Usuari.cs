/*
 * Reads and saves company users and their links to groups and entities, and prepares what a login
 * session needs. A single-user fill, by id or by login, sets FilaUsuari. fillUsuariLoginInfo then
 * finds that same user in the DataSet and loads its company, configuration, groups and permission
 * rows. UserHasPermission answers from those loaded rows without going to the database. Save
 * writes the users table and both link tables in a fixed order, and the static helpers each open
 * and dispose their own Usuari.
 */
using System;
using System.Linq;
using Sys.CoreControls;
using Sys.CoreGestor.DAL.Empreses;
using Sys.CoreGestor.DAL.Empreses.DSEmpresesTableAdapters;

namespace Sys.CoreGestor.BLL.Security
{
    /// <summary>
    /// The users of the companies (administration database). FilaUsuari is the current user after a
    /// single-user fill; after fillUsuariLoginInfo, FilaEmpresa/FilaEmpresaConf are the user's company and
    /// the DataSet holds the permissions of the user's groups.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class Usuari : CoreObject, IDisposable
    {
        /// <summary>
        /// Shared by every fill method. Each method clears only the tables it refills, so rows left
        /// by earlier fills can remain in the others.
        /// </summary>
        private DSEmpreses _dsEmpreses = new DSEmpreses();
        private UsuarisEmpresesTableAdapter _taUsuaris = new UsuarisEmpresesTableAdapter();
        private UsuarisEmpresesGrupsTableAdapter _taUsuarisGrups = new UsuarisEmpresesGrupsTableAdapter();
        private EmpresesUsuarisEntitatsTableAdapter _taUsuarisEntitats = new EmpresesUsuarisEntitatsTableAdapter();
        private EmpresesTableAdapter _taEmpreses = new EmpresesTableAdapter();
        private EmpresesConfTableAdapter _taEmpresesConf = new EmpresesConfTableAdapter();
        private GrupsTableAdapter _taGrups = new GrupsTableAdapter();
        private PermisosTableAdapter _taPermisos = new PermisosTableAdapter();
        private PermisosGrupsTableAdapter _taPermisosGrups = new PermisosGrupsTableAdapter();

        private DSEmpreses.UsuarisEmpresesRow _filaUsuari = null;
        private DSEmpreses.EmpresesRow _filaEmpresa = null;
        private DSEmpreses.EmpresesConfRow _filaEmpresaConf = null;

        /// <summary>
        /// One generator is shared by all instances; generatePassword locks it because Random is
        /// not safe for concurrent use.
        /// </summary>
        private static readonly Random _random = new Random();

        #region Constructors

        /// <summary>Users live in the administration database.</summary>
        public Usuari()
            : base(CoreSettings.instance().AdministrationWriteConnectionString)
        { }

        public Usuari(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // An invalid string changes none of the eight adapters.
            if (CoreSettings.IsValidConnectionString(pConnectionString))
            {
                _taUsuaris.Connection.ConnectionString = pConnectionString;
                _taUsuarisGrups.Connection.ConnectionString = pConnectionString;
                _taUsuarisEntitats.Connection.ConnectionString = pConnectionString;
                _taEmpreses.Connection.ConnectionString = pConnectionString;
                _taEmpresesConf.Connection.ConnectionString = pConnectionString;
                _taGrups.Connection.ConnectionString = pConnectionString;
                _taPermisos.Connection.ConnectionString = pConnectionString;
                _taPermisosGrups.Connection.ConnectionString = pConnectionString;
            }
        }

        public override Boolean Save()
        {
            Boolean res = false;
            try
            {
                // Users are written before their group links and entity links; each table is sent
                // only when it has pending changes.
                if (_dsEmpreses.UsuarisEmpreses.GetChanges() != null) _taUsuaris.Update(_dsEmpreses.UsuarisEmpreses);
                if (_dsEmpreses.UsuarisEmpresesGrups.GetChanges() != null) _taUsuarisGrups.Update(_dsEmpreses.UsuarisEmpresesGrups);
                if (_dsEmpreses.EmpresesUsuarisEntitats.GetChanges() != null) _taUsuarisEntitats.Update(_dsEmpreses.EmpresesUsuarisEntitats);
                res = true;
            }
            catch (Exception e)
            {
                putError(e, "Usuari.cs", "Save");
            }
            return res;
        }

        public override Boolean ClearDataSet()
        {
            // Unlike the fill methods, this also resets Loaded and every current row.
            _filaUsuari = null;
            _filaEmpresa = null;
            _filaEmpresaConf = null;
            _loaded = false;
            _dsEmpreses.Clear();
            return true;
        }

        /// <summary>Users are created from their company (Empreses.Empresa).</summary>
        public override bool CreateNewMainObject()
        {
            // Always false: no row is created here.
            return false;
        }

        public new DSEmpreses DataSet
        {
            get { return _dsEmpreses; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsEmpreses; }
        }

        public DSEmpreses.UsuarisEmpresesRow FilaUsuari
        {
            get { return _filaUsuari; }
        }

        public DSEmpreses.EmpresesRow FilaEmpresa
        {
            get { return _filaEmpresa; }
        }

        public DSEmpreses.EmpresesConfRow FilaEmpresaConf
        {
            get { return _filaEmpresaConf; }
        }

        /// <summary>UserSession logs its errors through the user it holds.</summary>
        public new void putError(Exception e, string file, string method)
        {
            // Only forwards to the inherited putError, through a public member.
            base.putError(e, file, method);
        }

        /// <summary>
        /// True when one of the user's groups holds the access code at that level: FullAccess gives every
        /// level; otherwise the group needs Access plus Selecting to read, Updating to write, and both for
        /// ReadWrite. Needs fillUsuariLoginInfo first.
        /// </summary>
        public bool UserHasPermission(string CodiAccess, Permiso.AccessLevel level)
        {
            // Each row here belongs to one of the user's groups. The first row that grants the
            // level ends the search, so one group is enough.
            foreach (DSEmpreses.PermisosGrupsRow pg in _dsEmpreses.PermisosGrups)
            {
                // Rows whose permission is missing from the loaded catalogue are skipped, as are
                // rows for other codes.
                DSEmpreses.PermisosRow permis = _dsEmpreses.Permisos.FindById_Permiso(pg.Id_Permiso);
                if (permis == null || permis.CodiAccess != CodiAccess) continue;
                // FullAccess grants every level, even with Access off.
                if (pg.FullAccess) return true;
                // Without Access the row grants nothing, whatever its other flags say.
                if (!pg.Access) continue;
                // Example: with Access and Selecting set and Updating clear, Read and ReadOnly
                // give true, while Write and ReadWrite move on to the next row.
                switch (level)
                {
                    case Permiso.AccessLevel.Read:
                    case Permiso.AccessLevel.ReadOnly:
                        if (pg.Selecting) return true;
                        break;
                    case Permiso.AccessLevel.Write:
                        if (pg.Updating) return true;
                        break;
                    case Permiso.AccessLevel.ReadWrite:
                        if (pg.Selecting && pg.Updating) return true;
                        break;
                }
            }
            return false;
        }

        /// <summary>A new random password of 8 letters and digits, ciphered as passwd is stored.</summary>
        public string generatePassword()
        {
            const string chars = "abcdefghijkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";
            char[] pass = new char[8];
            // The lock covers the whole loop, so concurrent callers never interleave draws from
            // the shared generator.
            lock (_random)
                for (int i = 0; i < pass.Length; i++) pass[i] = chars[_random.Next(chars.Length)];
            // Only the ciphered text is returned; this method does not keep the clear password
            // anywhere.
            return new CryptoSystem().Cipher(new string(pass));
        }

        /// <summary>Links the current user to an entity of the company database and saves the link.</summary>
        public bool AssociateEntitatUsuari(long Id_Entitat)
        {
            // Needs a loaded user: with FilaUsuari null, the next line throws a
            // NullReferenceException outside any try.
            DSEmpreses.EmpresesUsuarisEntitatsRow row = _dsEmpreses.EmpresesUsuarisEntitats.NewEmpresesUsuarisEntitatsRow();
            row.Id_UsuariEmpresa = _filaUsuari.Id_UsuariEmpresa;
            row.Id_Entitat = Id_Entitat;
            _dsEmpreses.EmpresesUsuarisEntitats.AddEmpresesUsuarisEntitatsRow(row);
            // Save sends every pending change in the three tables, not only this new link.
            return Save();
        }

        /// <summary>Stores the user's new password (given in clear, stored ciphered).</summary>
        public static bool ChangePasswordUsuari(string ConnectionString, long Id_UsuariEmpresa, string Password)
        {
            using (Usuari gestor = new Usuari(ConnectionString))
            {
                // The user is read by id through the given connection; unless exactly one row
                // matches, nothing is changed and false is returned.
                gestor.fillUsuari(Id_UsuariEmpresa);
                if (!gestor.Loaded) return false;
                gestor.FilaUsuari.passwd = new CryptoSystem().Cipher(Password);
                return gestor.Save();
            }
        }

        /// <summary>
        /// True when the login is not empty and no other user has it, neither among the rows of the DataSet
        /// being edited nor in the database.
        /// </summary>
        public static bool correctLogin(string Login, DSEmpreses ds, long Id_Empresa, long Id_UsuariEmpresa)
        {
            if (string.IsNullOrWhiteSpace(Login)) return false;
            // The edited DataSet is checked first, comparing the trimmed login with rows that are
            // not marked deleted and belong to another user. Example: Login " ana " against
            // another user's row "ana" gives false.
            if (ds.UsuarisEmpreses.Any(u => u.RowState != System.Data.DataRowState.Deleted && u.Id_UsuariEmpresa != Id_UsuariEmpresa && u.Login == Login.Trim()))
                return false;
            // The database check uses a default Usuari on the administration connection, whatever
            // connection the DataSet came from.
            using (Usuari gestor = new Usuari())
            {
                gestor.fillUsuariByLogin(Login.Trim());
                // A login found for the same user id still counts as correct, so a user can keep
                // its own login.
                return !gestor.Loaded || gestor.FilaUsuari.Id_UsuariEmpresa == Id_UsuariEmpresa;
            }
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
                if (_taUsuaris != null) _taUsuaris.Dispose();
                if (_taUsuarisGrups != null) _taUsuarisGrups.Dispose();
                if (_taUsuarisEntitats != null) _taUsuarisEntitats.Dispose();
                if (_taEmpreses != null) _taEmpreses.Dispose();
                if (_taEmpresesConf != null) _taEmpresesConf.Dispose();
                if (_taGrups != null) _taGrups.Dispose();
                if (_taPermisos != null) _taPermisos.Dispose();
                if (_taPermisosGrups != null) _taPermisosGrups.Dispose();
                _loaded = false;
            }
        }

        #endregion

        #region FillData

        /// <summary>The user with that login; Loaded only when exactly one is found.</summary>
        public void fillUsuariByLogin(string Login)
        {
            // Only the users table is cleared; the link tables keep whatever an earlier fill left.
            _dsEmpreses.UsuarisEmpreses.Clear();
            _taUsuaris.FillByLogin(_dsEmpreses.UsuarisEmpreses, Login);
            SetFilaUsuari();
        }

        /// <summary>The user with its links to groups and entities.</summary>
        public void fillUsuari(long Id_UsuariEmpresa)
        {
            // The two link tables are emptied before the users table, and all three are then
            // refilled for the same id.
            _dsEmpreses.EmpresesUsuarisEntitats.Clear();
            _dsEmpreses.UsuarisEmpresesGrups.Clear();
            _dsEmpreses.UsuarisEmpreses.Clear();
            _taUsuaris.FillByUsuari(_dsEmpreses.UsuarisEmpreses, Id_UsuariEmpresa);
            _taUsuarisGrups.FillByUsuari(_dsEmpreses.UsuarisEmpresesGrups, Id_UsuariEmpresa);
            _taUsuarisEntitats.FillByUsuari(_dsEmpreses.EmpresesUsuarisEntitats, Id_UsuariEmpresa);
            SetFilaUsuari();
        }

        /// <summary>
        /// What the session needs of the (already loaded) user: its company and configuration, its groups
        /// and their permissions. Loaded when the company and its configuration are found.
        /// </summary>
        public void fillUsuariLoginInfo(long Id_UsuariEmpresa)
        {
            _dsEmpreses.PermisosGrups.Clear();
            _dsEmpreses.Permisos.Clear();
            _dsEmpreses.UsuarisEmpresesGrups.Clear();
            _dsEmpreses.EmpresesConf.Clear();
            _dsEmpreses.Empreses.Clear();
            _filaEmpresa = null;
            _filaEmpresaConf = null;

            // The user must already be in UsuarisEmpreses from fillUsuari or fillUsuariByLogin;
            // that table is neither cleared nor reloaded here.
            DSEmpreses.UsuarisEmpresesRow usuari = _dsEmpreses.UsuarisEmpreses.FindById_UsuariEmpresa(Id_UsuariEmpresa);
            if (usuari != null)
            {
                _taEmpreses.FillByEmpresa(_dsEmpreses.Empreses, usuari.Id_Empresa);
                _taEmpresesConf.FillByEmpresa(_dsEmpreses.EmpresesConf, usuari.Id_Empresa);
                _taUsuarisGrups.FillByUsuari(_dsEmpreses.UsuarisEmpresesGrups, Id_UsuariEmpresa);
                // The whole permission catalogue is loaded so UserHasPermission can turn each
                // permission id into its access code.
                _taPermisos.Fill(_dsEmpreses.Permisos);
                // Only the permission rows of this user's groups are read.
                _taPermisosGrups.FillByUsuari(_dsEmpreses.PermisosGrups, Id_UsuariEmpresa);
                // A company is taken only when exactly one row came back, while the configuration
                // takes the first of any rows.
                if (_dsEmpreses.Empreses.Count == 1) _filaEmpresa = _dsEmpreses.Empreses[0];
                if (_dsEmpreses.EmpresesConf.Count > 0) _filaEmpresaConf = _dsEmpreses.EmpresesConf[0];
            }
            // Loaded now reflects the company data, not the user load, so an unknown user ends
            // with Loaded false and every login table empty.
            _loaded = _filaEmpresa != null && _filaEmpresaConf != null;
        }

        public void fillAllUsuaris()
        {
            _dsEmpreses.UsuarisEmpreses.Clear();
            _taUsuaris.Fill(_dsEmpreses.UsuarisEmpreses);
            // FilaUsuari is cleared even when only one user comes back; Loaded is true when any
            // user exists.
            _filaUsuari = null;
            _loaded = _dsEmpreses.UsuarisEmpreses.Count > 0;
        }

        public void fillUsuarisByEmpresa(long Id_Empresa)
        {
            _dsEmpreses.UsuarisEmpreses.Clear();
            _taUsuaris.FillByEmpresa(_dsEmpreses.UsuarisEmpreses, Id_Empresa);
            _filaUsuari = null;
            _loaded = _dsEmpreses.UsuarisEmpreses.Count > 0;
        }

        private void SetFilaUsuari()
        {
            // Example: a login matching two rows gives Loaded false and a null FilaUsuari.
            _loaded = _dsEmpreses.UsuarisEmpreses.Count == 1;
            _filaUsuari = _loaded ? _dsEmpreses.UsuarisEmpreses[0] : null;
        }

        #endregion
    }
}
