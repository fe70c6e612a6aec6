/*
 * Tests company administration and access rights. The first test creates a company with one user,
 * logs in with that user and checks which database the session points at. It then deletes the
 * company and finds the user gone. The other tests show that a permission code must be unique and
 * that a permission or a group in use cannot be deleted. A group's read right is checked to reach
 * its user through UserSession.
 */
using System.Linq;
using Sys.CoreControls;
using Sys.CoreGestor.BLL.Empreses;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.DAL.Empreses;
using Xunit;

namespace TelleZo.Tests.Security
{
    public class AdministrationTests
    {
        public AdministrationTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void ANewCompanyWithAUserWhoLogsInWithTheSavedPassword()
        {
            Empresa empresa = new Empresa();
            Assert.True(empresa.CreateNewMainObject());
            empresa.FilaEmpresa.NomEmpresa = "Segona";
            empresa.FilaEmpresa.Alias = "segona";
            // On login the session takes this string as its connection string, as checked further
            // down.
            empresa.FilaEmpresaConf.CadenaConexion = TestDatabase.Company + ";Application Name=segona";
            // The generated value is stored in passwd as it is, and the login below uses it after
            // UnCipher. So passwd holds the ciphered form, as in SessionTests.NewUser.
            string pass = empresa.GestorUsuaris.generatePassword();
            DSEmpreses.UsuarisEmpresesRow user = empresa.DataSet.UsuarisEmpreses.NewUsuarisEmpresesRow();
            // The user and group rows take keys from rows not yet saved. The single save at the
            // end stores all of them together.
            user.Id_Empresa = empresa.FilaEmpresa.Id_Empresa;
            user.NomUsuari = "Nou";
            user.Login = "nou@segona";
            user.passwd = pass;
            user.Active = true;
            user.Logined = false;
            empresa.DataSet.UsuarisEmpreses.AddUsuarisEmpresesRow(user);
            DSEmpreses.UsuarisEmpresesGrupsRow grup = empresa.DataSet.UsuarisEmpresesGrups.NewUsuarisEmpresesGrupsRow();
            grup.Id_UsuariEmpresa = user.Id_UsuariEmpresa;
            grup.Id_Grup = 1;
            empresa.DataSet.UsuarisEmpresesGrups.AddUsuarisEmpresesGrupsRow(grup);
            Assert.True(empresa.Save());
            long id = empresa.FilaEmpresa.Id_Empresa;
            // Another company, represented by key 0, may not take an alias this company already
            // holds.
            Assert.False(empresa.IsAliasFree(0, "segona"));
            // A company's own alias does not count against it.
            Assert.True(empresa.IsAliasFree(id, "segona"));

            Empresa llista = new Empresa();
            llista.fillAllEmpreses();
            Assert.Contains(llista.DataSet.EmpresesVista, e => e.Id_Empresa == id && e.NomEmpresa == "Segona");

            string message = string.Empty;
            // The message from Login is passed as the assertion text, so a refused login shows why
            // it failed.
            Assert.True(UserSession.instance().Login("nou@segona", new CryptoSystem().UnCipher(pass), ref message), message);
            Assert.Equal(TestDatabase.Company + ";Application Name=segona", CoreSettings.instance().ConnectionString);
            Assert.Equal(id, UserSession.instance().CurrentUserGestor.FilaEmpresa.Id_Empresa);
            // Logging off stops the session from carrying over into the next test, which shares
            // the same UserSession instance.
            UserSession.instance().LogOff();

            Empresa esborrar = new Empresa();
            esborrar.fillEmpresa(id);
            // The company is deleted with its single user. Afterwards no user is found by that
            // login.
            Assert.Single(esborrar.DataSet.UsuarisEmpreses);
            esborrar.FilaEmpresa.Delete();
            Assert.True(esborrar.Save());
            Usuari usuari = new Usuari();
            usuari.fillUsuariByLogin("nou@segona");
            Assert.False(usuari.Loaded);
        }

        [Fact]
        public void APermissionNeedsAUniqueCodeAndCannotBeDeletedWhileAGroupHoldsIt()
        {
            Permiso permiso = new Permiso();
            Assert.True(permiso.CreateNewMainObject());
            permiso.FilaPermiso.CodiAccess = "P000000099";
            permiso.FilaPermiso.Nom = "Prova";
            Assert.True(permiso.Save());
            // The uniqueness check mirrors IsAliasFree. The code is taken for any other key but
            // free for the permission's own key.
            Assert.False(permiso.IsUnicoCodiAccess("P000000099", 0));
            Assert.True(permiso.IsUnicoCodiAccess("P000000099", permiso.FilaPermiso.Id_Permiso));

            Permiso total = new Permiso();
            total.fillAllPermisos();
            int idTotal = total.DataSet.Permisos.First(p => p.CodiAccess == "P000000001").Id_Permiso;
            total.fillPermiso(idTotal);
            total.FilaPermiso.Delete();
            // The test name gives the reason: a group holds this permission, so the delete fails
            // and the reload still finds it.
            Assert.False(total.Save());
            total.fillPermiso(idTotal);
            Assert.True(total.Loaded);
        }

        [Fact]
        public void AGroupWithReadAccessGivesItsUsersReadButNotFullControl()
        {
            Permiso permisos = new Permiso();
            permisos.fillAllPermisos();
            int idConsulta = permisos.DataSet.Permisos.First(p => p.CodiAccess == "P000000003").Id_Permiso;

            Grup grup = new Grup();
            Assert.True(grup.CreateNewMainObject());
            grup.FilaGrup.Nom = "Consulta";
            // The permission link is added to the new group in memory. The Access and Selecting
            // flags on that link are what grant the read level.
            Assert.True(grup.AddPermisoToGrup(grup.DataSet, grup.FilaGrup.Id_Grup, idConsulta));
            DSEmpreses.PermisosGrupsRow permis = grup.FilaGrup.GetPermisosGrupsRows()[0];
            permis.Access = true;
            permis.Selecting = true;
            Assert.True(grup.Save());
            int id = grup.FilaGrup.Id_Grup;

            Grup llegit = new Grup();
            llegit.fillGrup(id);
            // Reading the group back shows exactly one permission, reached through its
            // PermisosRow.
            Assert.Equal("P000000003", llegit.FilaGrup.GetPermisosGrupsRows().Single().PermisosRow.CodiAccess);

            // The user is put in the new group instead of the default group 1, so it holds only
            // this group's rights.
            SessionTests.NewUser("consulta", "secret", true, false, id);
            string message = string.Empty;
            Assert.True(UserSession.instance().Login("consulta", "secret", ref message), message);
            Assert.True(UserSession.instance().UsuariHasPermisos("P000000003", Permiso.AccessLevel.Read));
            Assert.False(UserSession.instance().UsuariHasPermisos("P000000003", Permiso.AccessLevel.Write));
            Assert.False(UserSession.instance().UsuariHasPermisos("P000000001", Permiso.AccessLevel.FullControl));
            UserSession.instance().LogOff();

            // A group with users cannot be deleted.
            llegit.FilaGrup.Delete();
            // The user created above belongs to the group, so this save fails.
            Assert.False(llegit.Save());
        }
    }
}
