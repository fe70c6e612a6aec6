/*
 * Checks translations stored per element, language, table and field. An article is saved, its
 * description is translated and then changed, and it is read back through the filled manager and
 * through a returned DataSet, with another language yielding nothing. The lists of translatable
 * tables and fields are checked, and a company text is translated for the company of a logged-in
 * session.
 */
using System.Linq;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.DAL.Traduccions;
using Xunit;

namespace TelleZo.Tests.Articles
{
    public class TraduccionsTests
    {
        public TraduccionsTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void TranslateAnArticleDescription()
        {
            Article article = new Article();
            article.CreateNewMainObject("TRAD-1");
            article.FilaArticle.DescripcioPressupost = "Ventana";
            Assert.True(article.Save());
            long id = article.FilaArticle.Id_Article;

            Sys.CoreGestor.BLL.Traduccions.Traduccions gestor = new Sys.CoreGestor.BLL.Traduccions.Traduccions();
            // The arguments are the element's id, the language, the table, the field, and the
            // translated text.
            Assert.True(gestor.CreateNewMainObject(id, "ca-ES", "Articles", "DescripcioPressupost", "Finestra"));
            Assert.True(gestor.Save());

            // The fill is given an empty field and still loads the Catalan translation, along with
            // the article row holding the original text.
            gestor.fillByParameters(id, "ca-ES", "Articles", "");
            Assert.True(gestor.Loaded);
            Assert.Equal("Ventana", gestor.FilaArticle.DescripcioPressupost);
            Assert.Equal("Finestra", gestor.FilaTraduccio.Traduccio);

            gestor.FilaTraduccio.Traduccio = "Finestra corredissa";
            Assert.True(gestor.Save());
            // The edit above was saved first; no English translation exists, so the translation
            // row is null.
            gestor.fillByParameters(id, "en-GB", "Articles", "");
            Assert.Null(gestor.FilaTraduccio);
            // Loads every Catalan translation of the table across all elements, so the article
            // must appear among the others.
            gestor.fillByIdiomaTaulaCamp("ca-ES", "Articles", "");
            Assert.Contains(((DSTraduccions)gestor.DataSet).Articles, a => a.Id_Article == id);
            Assert.Equal("Finestra corredissa", ((DSTraduccions)gestor.DataSet).Traduccions.Single(t => t.Id_Element == id).Traduccio);
            // getByParameters returns its data rather than filling the manager, and for a missing
            // language the Traduccions table is empty.
            Assert.Empty(gestor.getByParameters(id, "en-GB", "Articles", "").Traduccions);
        }

        [Fact]
        public void ListsOfTablesAndFieldsAreTheResourceTexts()
        {
            Assert.DoesNotContain(null, Sys.CoreGestor.BLL.Traduccions.Traduccions.getListTaules());
            // The company-texts resource yields exactly five translatable fields.
            Assert.Equal(5, Sys.CoreGestor.BLL.Traduccions.Traduccions.getListCamps(Sys.CoreGestor.Resources.Idiomas.Traducciones_TextosEmpresa).Count);
        }

        [Fact]
        public void TranslateACompanyTextOfTheSessionsCompany()
        {
            string message = string.Empty;
            // The message filled by Login becomes the assertion text if the login fails.
            Assert.True(UserSession.instance().Login("admin", "admin", ref message), message);
            // The session is shared through instance(), so LogOff sits in finally to end it even
            // when an assertion fails and keep it out of other tests.
            try
            {
                Sys.CoreGestor.BLL.Traduccions.Traduccions gestor = new Sys.CoreGestor.BLL.Traduccions.Traduccions();
                // The element id is the company of the logged-in user's configuration, not a fixed
                // number.
                long idEmpresa = UserSession.instance().CurrentUserGestor.FilaEmpresaConf.Id_Empresa;
                Assert.True(gestor.CreateNewMainObject(idEmpresa, "en-GB", "Empresa", "TextFactura", "Thank you"));
                Assert.True(gestor.Save());

                gestor.fillByParameters(idEmpresa, "en-GB", "Empresa", "TextFactura");
                Assert.Equal(idEmpresa, gestor.FilaEmpresa.Id_Empresa);
                Assert.Equal("Thank you", gestor.FilaTraduccio.Traduccio);
            }
            finally
            {
                UserSession.instance().LogOff();
            }
        }
    }
}
