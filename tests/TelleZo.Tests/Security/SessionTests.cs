/*
 * Tests the login cycle against the seeded company. NewUser adds a user to company 1 and returns
 * its key. One test logs in as the seeded admin, writes an audit entry, locks a document and logs
 * off, which clears the user's logged-in flag and the document lock. Another test shows the
 * refusal messages for a wrong password, an inactive user and a user already logged in, and frees
 * the last as the Locked screen does. A third changes a password.
 */
using System.Linq;
using Sys.CoreControls;
using Sys.CoreGestor.BLL.Auditoria;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.Empreses;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters;
using Sys.CoreGestor.DAL.Empreses;
using Xunit;

namespace TelleZo.Tests.Security
{
    public class SessionTests
    {
        public SessionTests()
        {
            TestDatabase.Ensure();
        }

        /// <summary>
        /// The administration write connection is used by the gestors that change users outside a
        /// session.
        /// </summary>
        private static string Admin
        {
            get { return CoreSettings.instance().AdministrationWriteConnectionString; }
        }

        /// <summary>A user of the seeded company, in the group "Administradores"; its id.</summary>
        internal static long NewUser(string login, string password, bool active, bool logined = false, int id_Grup = 1)
        {
            Empresa empresa = new Empresa();
            empresa.fillEmpresa(1);
            DSEmpreses.UsuarisEmpresesRow user = empresa.DataSet.UsuarisEmpreses.NewUsuarisEmpresesRow();
            user.Id_Empresa = 1;
            user.NomUsuari = login;
            user.Login = login;
            // The password is stored in its ciphered form. Login takes the plain text.
            user.passwd = new CryptoSystem().Cipher(password);
            user.Active = active;
            user.Logined = logined;
            empresa.DataSet.UsuarisEmpreses.AddUsuarisEmpresesRow(user);
            DSEmpreses.UsuarisEmpresesGrupsRow grup = empresa.DataSet.UsuarisEmpresesGrups.NewUsuarisEmpresesGrupsRow();
            grup.Id_UsuariEmpresa = user.Id_UsuariEmpresa;
            grup.Id_Grup = id_Grup;
            empresa.DataSet.UsuarisEmpresesGrups.AddUsuarisEmpresesGrupsRow(grup);
            Assert.True(empresa.Save());
            // The key is read after the save, so it is the stored key and not the temporary one.
            return user.Id_UsuariEmpresa;
        }

        [Fact]
        public void LogInAsTheSeededUserAuditItAndLogOffFreeingItsDocuments()
        {
            string message = string.Empty;
            UserSession session = UserSession.instance();
            Assert.True(session.Login("admin", "admin", ref message), message);
            try
            {
                Assert.Equal(TestDatabase.Company, CoreSettings.instance().ConnectionString);
                // The session's LogOff flag reads false while the user is logged in.
                Assert.False(CoreSettings.instance().LogOff);
                Assert.True(session.UsuariHasPermisos("P000000001", Permiso.AccessLevel.FullControl));
                long id = session.CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa;

                // Principal's login entry, read back as the login history shows it.
                using (Auditoria auditoria = new Auditoria())
                {
                    Assert.True(auditoria.CreateNewMainObject("Inici Sessió", "Cuenta: admin"));
                    Assert.True(auditoria.Save());
                }
                Auditoria historial = new Auditoria();
                historial.FillByTipusEvent("Inici Sessió");
                // The entry was created without a user key, yet it records the logged-in user as
                // Id_Responsable.
                Assert.Contains(historial.DataSet.Auditoria, a => a.Id_Responsable == id && a.Descripcio == "Cuenta: admin");

                // A document the user is editing.
                DocumentsTableAdapter ta = new DocumentsTableAdapter();
                // The document is written straight through the table adapter to the company
                // database, locked by the current user.
                ta.Connection.ConnectionString = TestDatabase.Company;
                DSDocuments ds = new DSDocuments();
                DSDocuments.DocumentsRow doc = ds.Documents.NewDocumentsRow();
                doc.TipusDocument = 0;
                doc.Id_UsuariBloqueig = id;
                ds.Documents.AddDocumentsRow(doc);
                ta.Update(ds.Documents);

                Usuari stored = new Usuari();
                stored.fillUsuari(id);
                // The stored flag is true while the session is open. The other test shows that a
                // user stored with this flag is refused at login.
                Assert.True(stored.FilaUsuari.Logined);

                UserSession.instance().LogOff();
                stored.fillUsuari(id);
                // After logging off, the flag is cleared and no document is still locked by the
                // user.
                Assert.False(stored.FilaUsuari.Logined);
                Document documents = new Document(TestDatabase.Company);
                documents.fillDocumentsByUsuariBloqueig(id);
                Assert.False(documents.Loaded);
            }
            finally
            {
                // This runs even when an assertion fails. It clears admin's stored flag so that
                // later logins as admin are not refused as already in use.
                UserSession.instance().LogOff();
                FreeUser("admin");
            }
        }

        [Fact]
        public void LoginIsRefusedForAWrongPasswordAnInactiveUserAndAUserAlreadyLoggedInUntilFreed()
        {
            NewUser("inactiu", "secret", false);
            NewUser("enus", "secret", true, true);
            string message = string.Empty;
            Assert.False(UserSession.instance().Login("admin", "wrong", ref message));
            Assert.Equal("Nombre de usuario o contraseña incorrectos", message);
            Assert.False(UserSession.instance().Login("inactiu", "secret", ref message));
            Assert.Equal("Usuario inactivo, consulte con su administrador de sistemas.", message);
            Assert.False(UserSession.instance().Login("enus", "secret", ref message));
            Assert.Equal("Usuario en uso, consulte con su administrador de sistemas.", message);
            // Ensure set this to Company, but after the refused logins it is empty.
            Assert.Equal(string.Empty, CoreSettings.instance().ConnectionString);

            // Freed as the Locked screen does: it lists the company's logged-in users, then saves each one's flag.
            Empresa empresa = new Empresa();
            empresa.initializeConnections(CoreSettings.instance().AdministrationConnectionString);
            empresa.fillEmpresa(1);
            // The company is read through the administration connection. The logged-in user is
            // picked the way the list shows it.
            DSEmpreses.UsuarisEmpresesRow enus = empresa.DataSet.UsuarisEmpreses.Single(u => u.Logined && u.Login == "enus");
            Usuari gestor = new Usuari();
            // The flag is cleared with a gestor on the write connection and saved. After that, the
            // same credentials are accepted.
            gestor.initializeConnections(Admin);
            gestor.fillUsuari(enus.Id_UsuariEmpresa);
            gestor.FilaUsuari.Logined = false;
            Assert.True(gestor.Save());
            Assert.True(UserSession.instance().Login("enus", "secret", ref message), message);
            UserSession.instance().LogOff();
        }

        [Fact]
        public void ChangeOwnPasswordThenLogInWithIt()
        {
            long id = NewUser("canvi", "vella", true);
            // The new password is given as plain text, and afterwards only it logs in.
            Assert.True(Usuari.ChangePasswordUsuari(Admin, id, "nova"));
            string message = string.Empty;
            Assert.False(UserSession.instance().Login("canvi", "vella", ref message));
            Assert.True(UserSession.instance().Login("canvi", "nova", ref message), message);
            UserSession.instance().LogOff();
        }

        /// <summary>
        /// Saves only when the user exists and is flagged logged in, so nothing is written
        /// otherwise.
        /// </summary>
        private static void FreeUser(string login)
        {
            Usuari user = new Usuari();
            user.fillUsuariByLogin(login);
            if (user.Loaded && user.FilaUsuari.Logined)
            {
                user.FilaUsuari.Logined = false;
                user.Save();
            }
        }
    }
}
