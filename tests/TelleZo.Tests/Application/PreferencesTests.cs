/*
 * Each test changes a preference row through the manager its screen uses, saves it, and reads it
 * back through a fresh manager, so the value comes from the database. User preferences are tested
 * on a new user logged in through the UserSession singleton. Company settings are tested on the
 * company's configuration row over the administration connections. Every test that logs in logs
 * off in finally.
 */
using System.Collections.Generic;
using System.Linq;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.Empreses;
using Sys.CoreGestor.BLL.Idiomes;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreControls;
using Sys.CoreGestor.DAL.Empreses;
using Sys.CoreGestor.DAL.Traduccions;
using TelleZo.Reports.Documents;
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

        /// <summary>
        /// Creates the user with the password "secret" and logs in as it, so CurrentUserGestor
        /// manages that user's row. If Login fails, its message becomes the assertion's message.
        /// Returns the new user's key so the row can be read back.
        /// </summary>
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
            // If the item has no such public property, GetProperty gives null and the call throws,
            // which fails the test.
            return item.GetType().GetProperty(property).GetValue(item);
        }

        private static Usuari Stored(long id)
        {
            // A new Usuari filled by key reads the saved row, not the session's copy that was just
            // changed.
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
                // The value read back must be 4, the Impressio that option is expected to carry.
                Assert.Equal(4, Stored(id).FilaUsuari.ImpressioAlbara);
            }
            finally
            {
                // Logging off here ends the singleton session even when an assertion fails, so
                // later tests do not find this user still logged in.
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
                // Whatever language is last in the offered list is chosen; the es-ES check above
                // also ensures the list is not empty.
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
            // ConfiguracioEmpresa on the administration database: colours and logo of the documents.
            Empresa empresa = new Empresa(Sys.CoreControls.CoreSettings.instance().AdministrationWriteConnectionString);
            // There is no login here: company 1 is read and written directly over the
            // administration write connection.
            empresa.fillEmpresa(1);
            Assert.True(empresa.Loaded);
            empresa.FilaEmpresaConf.RGBHeader = "#112233";
            empresa.FilaEmpresaConf.Logo = new byte[] { 1, 2, 3 };
            Assert.True(empresa.Save());

            Empresa stored = new Empresa(Sys.CoreControls.CoreSettings.instance().AdministrationWriteConnectionString);
            stored.fillEmpresa(1);
            Assert.Equal("#112233", stored.FilaEmpresaConf.RGBHeader);
            Assert.Equal(new byte[] { 1, 2, 3 }, stored.FilaEmpresaConf.Logo);
        }

        [Fact]
        public void CompanyDocumentTextsReachNewDocumentsTheirPrintAndTheTranslations()
        {
            string message = string.Empty;
            Assert.True(UserSession.instance().Login("admin", "admin", ref message), message);
            try
            {
                string[] texts = { "Validez 30 días", "Pedido en firme", "Recibido conforme", "Gracias" };
                // The company edited is the logged-in admin's.
                long idEmpresa = UserSession.instance().CurrentUserGestor.FilaUsuari.Id_Empresa;
                // ConfiguracioEmpresa: its four text boxes bind these names of the configuration row.
                Empresa empresa = new Empresa(CoreSettings.instance().AdministrationWriteConnectionString);
                empresa.fillEmpresa(idEmpresa);
                string[] bindings = { "Presupuesto", "Pedido", "Albaran", "Factura" };
                // The binding names are set by reflection in pairs with the texts: Presupuesto
                // gets "Validez 30 días", Pedido "Pedido en firme", Albaran "Recibido conforme"
                // and Factura "Gracias". The assertions below expect the same four back as
                // TextPressupost, TextComanda, TextAlbara and TextFactura, in that order.
                for (int i = 0; i < 4; i++) empresa.FilaEmpresaConf.GetType().GetProperty(bindings[i]).SetValue(empresa.FilaEmpresaConf, texts[i]);
                Assert.True(empresa.Save());

                // The document editor's TextDocument, the print's data (by kind 1..4) and the translations' source.
                Empresa editor = new Empresa(CoreSettings.instance().AdministrationConnectionString);
                editor.fillEmpresa(idEmpresa);
                DSEmpreses.EmpresesConfRow conf = editor.FilaEmpresaConf;
                Assert.Equal(texts, new[] { conf.TextPressupost, conf.TextComanda, conf.TextAlbara, conf.TextFactura });
                // Kinds 1 to 4 must give texts[0] to texts[3], in that order.
                Assert.Equal(texts, new[] { 1, 2, 3, 4 }.Select(tipus => ReportDades.DadesEmpresa(tipus).Text));
                Sys.CoreGestor.BLL.Traduccions.Traduccions traduccions = new Sys.CoreGestor.BLL.Traduccions.Traduccions();
                traduccions.fillByIdiomaTaulaCamp("en-GB", "Empresa", "TextPressupost");
                // The translations' source is filtered to the admin's company; Single fails if it
                // holds no row for it, or several.
                DSTraduccions.EmpresesConfRow origen = ((DSTraduccions)traduccions.DataSet).EmpresesConf.Single(e => e.Id_Empresa == idEmpresa);
                Assert.Equal(texts, new[] { origen.TextPressupost, origen.TextComanda, origen.TextAlbara, origen.TextFactura });
            }
            finally
            {
                UserSession.instance().LogOff();
            }
        }
    }
}
