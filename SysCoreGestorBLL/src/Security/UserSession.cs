/*
 * Holds one shared login session for the whole process and keeps the `CoreSettings` singleton's
 * `LogOff` flag and `ConnectionString` in step with it. `Login` loads a user by login name and
 * compares the given password with the deciphered stored one. It then requires the user to be
 * active and not already marked as logged in, and loads the company data to take the working
 * connection string from it. Every failing path resets `CoreSettings` and clears the user's
 * DataSet. `LogOff` releases the documents that user has locked and clears their stored logged-in
 * flag. `UsuariHasPermisos` answers only while a login is active.
 */
using System;
using System.Collections.Generic;

using Sys.CoreControls;

using Sys.CoreGestor.BLL.Security;

using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Empreses;

namespace Sys.CoreGestor.BLL.Security
{
    /// <summary>
    /// <seealso cref="Sys.CoreGestor.BLL.Security.Permiso"/>
    /// <seealso cref="Sys.CoreGestor.BLL.Security.Usuari"/>
    /// <seealso cref="Sys.CoreGestor.BLL.Security.UserSession"/>
    /// </summary>
    public class UserSession
    {
        #region Constructors y Atributs básics
        /// <summary>
        /// The constructor is private, so `instance()` is the only way to get a session.
        /// </summary>
        private UserSession()
        {
            _currentUserGestor = new Usuari(CoreSettings.instance().AdministrationWriteConnectionString);
            _login = false;
        }

        static UserSession _MyInstance = null;

        /// <summary>
        /// The first call creates the session and every later call returns that same object, so the
        /// current user and login flag are shared by all callers.
        /// </summary>
        public static UserSession instance()
        {
            if (_MyInstance == null)
            {
                _MyInstance = new UserSession();
            }
            return _MyInstance;
        }

        Usuari _currentUserGestor = new Usuari(CoreSettings.instance().AdministrationWriteConnectionString);
        private bool _login = false;

        List<long> _llistaLiniaPressupost;
        public List<long> LlistaLiniaPressupost
        {
            get
            {
                return _llistaLiniaPressupost;
            }
        }

        #endregion

        #region Propietats Publiques
        public Usuari CurrentUserGestor
        {
            get
            {
                return _currentUserGestor;
            }
        }

        /// <summary>
        /// <remarks>
        /// Logined
        /// 
        /// Retorna si estamos en login o no
        /// </remarks>
        /// </summary>
        public bool Logined
        {
            get
            {
                return _login;
            }
        }
        #endregion

        #region Funciones Publicas
        /// <summary>
        /// <remarks>
        /// Login
        /// 
        /// Efectua el login comprobando que el user y el pasword corresponden a un usuario en la bd de gestor
        /// </remarks>
        /// <params>
        /// string user            //Nombre del usuario
        /// string pasword          //contraseña del Usuario
        /// </params>
        /// </summary>
        public bool Login(string user, string pasword, ref string Mensaje)
        {
            // Reset to the logged-off state before any check, so every return path starts from no
            // connection string and no active login.
            _login = false;
            CoreSettings.instance().LogOff = true;
            CoreSettings.instance().ConnectionString = string.Empty;

            // Clearing first stops rows from a previous user from staying in the DataSet that
            // `fillUsuariByLogin` fills.
            _currentUserGestor.ClearDataSet();
            _currentUserGestor.fillUsuariByLogin(user);

            // `Loaded` is tested first, so `FilaUsuari` is read only when a row was found. A user
            // whose stored `Logined` flag is already true is rejected here.
            if (_currentUserGestor.Loaded && pasword == _Cipher.UnCipher(_currentUserGestor.FilaUsuari.passwd) && 
                _currentUserGestor.FilaUsuari.Active && !_currentUserGestor.FilaUsuari.Logined)
            {
                long _idEmpresa = _currentUserGestor.FilaUsuari.Id_UsuariEmpresa;
                _currentUserGestor.fillUsuariLoginInfo(_idEmpresa);
                if (_currentUserGestor.Loaded)
                {
                    try
                    {
                        // `LogOff` is lowered before the connection string is checked; if that
                        // check throws, the catch block raises it again.
                        CoreSettings.instance().LogOff = false;
                        // Only the first `EmpresesConf` row of the company is consulted. A null
                        // `CadenaConexion` throws, and the catch records it through `putError`
                        // rather than through `Mensaje`.
                        if (! _currentUserGestor.FilaEmpresa.GetEmpresesConfRows()[0].IsCadenaConexionNull())
                            CoreSettings.instance().ConnectionString = _currentUserGestor.FilaEmpresa.GetEmpresesConfRows()[0].CadenaConexion; 
                        else throw new Exception("La cadena de conexión no esta definida correctamente en la empresa");

                        // When the first permission group has `Locking` set, the `Logined` flag is
                        // not saved. The check above then never blocks that user from logging in
                        // again.
                        if (!_currentUserGestor.DataSet.PermisosGrups[0].Locking)
                        {
                            _currentUserGestor.FilaUsuari.Logined = true;
                            _currentUserGestor.Save();
                        }

                        // Set only after the connection string is in place and the flag is saved.
                        _login = true;
                    }
                    catch (Exception ex)
                    {
                        CoreSettings.instance().LogOff = true;
                        CoreSettings.instance().ConnectionString = string.Empty;
                        _currentUserGestor.putError(ex, "UserSession.cs", "Login");
                        _currentUserGestor.ClearDataSet();
                    }

                }
                else
                {
                    CoreSettings.instance().LogOff = true;
                    CoreSettings.instance().ConnectionString = string.Empty;
                    _currentUserGestor.ClearDataSet();
                    Mensaje = "El usuario usuario no se ha cargado correctamente";
                }
            }
            else
            {
                // The first matching case sets the message. A loaded user with a wrong password
                // gets the credentials message even if inactive. A correct password on a user who
                // is both logged in and inactive gets the "en uso" message.
                if (_currentUserGestor.Loaded && pasword != _Cipher.UnCipher(_currentUserGestor.FilaUsuari.passwd))
                    Mensaje = "Nombre de usuario o contraseña incorrectos";
                else if (!_currentUserGestor.Loaded)
                    Mensaje = "Nombre de usuario o contraseña incorrectos";
                else if (_currentUserGestor.Loaded && _currentUserGestor.FilaUsuari.Logined)
                    Mensaje ="Usuario en uso, consulte con su administrador de sistemas.";
                else if (_currentUserGestor.Loaded && !_currentUserGestor.FilaUsuari.Active)
                    Mensaje = "Usuario inactivo, consulte con su administrador de sistemas.";

                _currentUserGestor.ClearDataSet();
                CoreSettings.instance().LogOff = true;
                CoreSettings.instance().ConnectionString = string.Empty;
            }
            return _login;
        }


        /// <summary>
        /// <remarks>
        /// LogOff
        /// 
        /// Cierra la sesión del usuario y libera los documentos que tenía bloqueados.
        /// </remarks>
        /// </summary>
        public void LogOff()
        {
            //Cerramos sesión de usuario
            if (_currentUserGestor.Loaded)
            {
                //Es necesario desmarcar los documentos bloqueados por el usuario
                using (Documents.Document documentBLL = new Sys.CoreGestor.BLL.Documents.Document())
                {
                    // Fills the documents whose lock user equals this user's `Id_UsuariEmpresa`.
                    documentBLL.fillDocumentsByUsuariBloqueig(_currentUserGestor.FilaUsuari.Id_UsuariEmpresa);
                    DSDocuments ds = documentBLL.DataSet;
                    for (int i = 0; i < ds.Documents.Rows.Count; i++)
                    {
                        // Writing -1 into `Id_UsuariBloqueig` releases the lock; `Save` below
                        // writes every changed row.
                        documentBLL.DataSet.Documents[i].Id_UsuariBloqueig = -1;
                    }                    
                    documentBLL.Save();
                }

                //guardamos la información de sessión para el usuario
                using (Usuari user = new Usuari())
                {
                    // A separate `Usuari` on the administration write connection reloads the row
                    // by id and clears `Logined`, so the next `Login` is not refused as "en uso".
                    user.initializeConnections(CoreSettings.instance().AdministrationWriteConnectionString);
                    user.fillUsuari(_currentUserGestor.FilaUsuari.Id_UsuariEmpresa);
                    user.FilaUsuari.Logined = false;
                    user.Save();
                }
            }

            // Runs even when no user was loaded, so `LogOff` always leaves `CoreSettings` logged
            // off.
            CoreSettings.instance().LogOff = true;
            CoreSettings.instance().ConnectionString = string.Empty;
            _login = false;
            _currentUserGestor.ClearDataSet();
        }


        /// <summary>
        /// <remarks>
        /// UsuariHasPermisos
        /// 
        /// Retorna si el usuario tiene los permisos necesarios para el acceso a un formulario
        /// </remarks>
        /// <params>
        /// string CodiAccess              //codigo de permiso de la opción del menú
        /// </params>
        /// </summary>
        public bool UsuariHasPermisos(string CodiAccess, Permiso.AccessLevel level)
        {
            // Before a successful `Login`, or after `LogOff`, every permission query returns false
            // without consulting the user's data.
            if (!_login)
                return false;
            else
                return _currentUserGestor.UserHasPermission(CodiAccess, level);
        }

        public void Dispose()
        {
            Dispose(true);
            // Forces a full garbage collection after releasing the user object.
            GC.Collect();
        }

        protected virtual void Dispose(bool disposing)
        {
            // The `disposed` flag makes a second call a no-op.
            if ((!this.disposed))
            {
                if (disposing)
                {
                    if ((_currentUserGestor != null))
                    {
                        _currentUserGestor.Dispose();
                    }
                }
            }
            this.disposed = true;
        }
        #endregion
        private bool disposed = false;
        /// <summary>
        /// Deciphers the stored password so `Login` can compare it with the plain text it receives.
        /// </summary>
        Sys.CoreControls.CryptoSystem _Cipher = new Sys.CoreControls.CryptoSystem();
    }
}
