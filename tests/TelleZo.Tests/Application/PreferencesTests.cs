using System.Collections.Generic;
using System.Linq;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.Empreses;
using Sys.CoreGestor.BLL.Idiomes;
using Sys.CoreGestor.BLL.Security;
using Xunit;

namespace TelleZo.Tests.Application
{
    /// <summary>The user's and the company's preferences, saved as their screens save them.</summary>
    public class PreferencesTests
    {
        public PreferencesTests()
        {
            TestDatabase.Ensure();
        }

        private static long LogIn(string login)
        {
            long id = Security.SessionTests.NewUser(login, "secret", true);
            string message = string.Empty;
            Assert.True(UserSession.instance().Login(login, "secret", ref message), message);
            return id;
        }

        /// <summary>A property read as the combo's binding reads it.</summary>
        private static object Value(object item, string property)
        {
            return item.GetType().GetProperty(property).GetValue(item);
        }

        private static Usuari Stored(long id)
        {
            Usuari stored = new Usuari();
            stored.fillUsuari(id);
            return stored;
        }

        [Fact]
        public void DefaultPrintOptionsOfADeliveryNoteAreSavedOnTheUser()
        {
            long id = LogIn("impressio");
            try
            {
                // ConfiguracioDocumentsUsuari: the combo's SelectedValue ("Impressio") becomes the user's field.
                object senseDades = Document.getListConfigAlbara().Cast<object>().Single(o => (string)Value(o, "Nom") == "SenseDades");
                UserSession.instance().CurrentUserGestor.FilaUsuari.ImpressioAlbara = (int)Value(senseDades, "Impressio");
                Assert.True(UserSession.instance().CurrentUserGestor.Save());
                Assert.Equal(4, Stored(id).FilaUsuari.ImpressioAlbara);
            }
            finally
            {
                UserSession.instance().LogOff();
            }
        }

        [Fact]
        public void ChosenApplicationLanguageIsSavedOnTheUser()
        {
            long id = LogIn("idioma");
            try
            {
                // Frm_Idioma offers the application languages and saves the chosen one.
                List<string> codis = new Idioma().getIdiomesAplicacio().Idiomes.Select(i => i.Codi).ToList();
                Assert.Contains("es-ES", codis);
                UserSession.instance().CurrentUserGestor.FilaUsuari.IdiomaAplicacio = codis.Last();
                Assert.True(UserSession.instance().CurrentUserGestor.Save());
                Assert.Equal(codis.Last(), Stored(id).FilaUsuari.IdiomaAplicacio);
            }
            finally
            {
                UserSession.instance().LogOff();
            }
        }

        [Fact]
        public void CompanyDocumentConfigurationIsSaved()
        {
            // ConfiguracioEmpresa on the administration database: colours, texts and logo of the documents.
            Empresa empresa = new Empresa(Sys.CoreControls.CoreSettings.instance().AdministrationWriteConnectionString);
            empresa.fillEmpresa(1);
            Assert.True(empresa.Loaded);
            empresa.FilaEmpresaConf.RGBHeader = "#112233";
            empresa.FilaEmpresaConf.TextPressupost = "Validez 30 días";
            empresa.FilaEmpresaConf.Logo = new byte[] { 1, 2, 3 };
            Assert.True(empresa.Save());

            Empresa stored = new Empresa(Sys.CoreControls.CoreSettings.instance().AdministrationWriteConnectionString);
            stored.fillEmpresa(1);
            Assert.Equal("#112233", stored.FilaEmpresaConf.RGBHeader);
            Assert.Equal("Validez 30 días", stored.FilaEmpresaConf.TextPressupost);
            Assert.Equal(new byte[] { 1, 2, 3 }, stored.FilaEmpresaConf.Logo);
        }
    }
}
