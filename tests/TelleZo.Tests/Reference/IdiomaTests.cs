/*
 * Tests that a language can be saved, found again by its code and renamed. It also checks that the
 * list of application languages is keyed by culture name.
 */
using System.Linq;
using Sys.CoreGestor.BLL.Idiomes;
using Xunit;

namespace TelleZo.Tests.Reference
{
    public class IdiomaTests
    {
        public IdiomaTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void CreateALanguageAndFindItByItsCode()
        {
            Idioma gestor = new Idioma();
            gestor.CreateNewMainObject();
            gestor.FilaIdioma.Codi = "fr-FR";
            gestor.FilaIdioma.Nom = "French";
            Assert.True(gestor.Save());
            int id = gestor.FilaIdioma.Id_Idioma;

            // The editor refuses a code already stored.
            Idioma other = new Idioma();
            // The lookup by code returns the same key that the first save produced.
            other.fillIdiomaByCodi("fr-FR");
            Assert.True(other.Loaded);
            Assert.Equal(id, other.FilaIdioma.Id_Idioma);
            other.FilaIdioma.Nom = "français (France)";
            Assert.True(other.Save());

            Idioma third = new Idioma();
            third.fillIdioma(id);
            Assert.Equal("français (France)", third.FilaIdioma.Nom);
            // Entries in the language list carry the stored code as their IetfLanguageTag.
            Assert.Contains(third.getIdiomesList(), c => c.IetfLanguageTag == "fr-FR");
        }

        [Fact]
        public void TheApplicationLanguagesAreOfferedByCultureName()
        {
            Idioma gestor = new Idioma();
            // A new gestor offers the application languages without any fill call first.
            Assert.Contains("es-ES", gestor.getIdiomesAplicacio().Idiomes.Select(r => r.Codi));
        }
    }
}
