using System.Linq;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Xunit;

namespace TelleZo.Tests.Articles
{
    public class ArticleTests
    {
        public ArticleTests()
        {
            TestDatabase.Ensure();
        }

        private static long NewArticle(string referencia, Article.TipoCalculo calcul)
        {
            Article gestor = new Article();
            Assert.True(gestor.CreateNewMainObject(referencia));
            gestor.FilaArticle.Id_TipusMaterial = (short)Article.TipusMaterial.Model;
            gestor.FilaArticle.Id_TipusCalcul = (int)calcul;
            Assert.True(gestor.Save());
            return gestor.FilaArticle.Id_Article;
        }

        [Fact]
        public void CreateEditListAndDeleteAnArticle()
        {
            long id = NewArticle("ART-1", Article.TipoCalculo.Directe);
            Assert.True(id > 0);

            Article gestor = new Article();
            gestor.fillArticle(id, true);
            Assert.True(gestor.Loaded);
            gestor.FilaArticle.Descripcio = "Ventana corredera";
            Assert.True(gestor.Save());

            Article llista = new Article();
            llista.fillLlistatArticles();
            Assert.Contains(llista.DataSet.LlistaArticles, r => r.Id_Article == id && r.Referencia == "ART-1");

            gestor.fillArticle(id, true);
            Assert.Equal("Ventana corredera", gestor.FilaArticle.Descripcio);
            gestor.FilaArticle.Delete();
            Assert.True(gestor.Save());
            gestor.fillArticle(id, true);
            Assert.False(gestor.Loaded);
        }
    }
}
