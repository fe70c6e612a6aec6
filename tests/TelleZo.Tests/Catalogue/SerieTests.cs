/*
 * Tests series: create, find by name, edit through another instance, and reuse one manager for a
 * second new series. A series linked to a supplier article is kept on delete until that link row,
 * inserted and removed by raw SQL, is gone.
 */
using Sys.CoreGestor.BLL.Series;
using Xunit;

namespace TelleZo.Tests.Catalogue
{
    public class SerieTests
    {
        public SerieTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void CreateFindByNameAndChangeASeries()
        {
            Serie gestor = new Serie();
            Assert.True(gestor.CreateNewMainObject("Serie 70 test"));
            gestor.FilaSerie.DescripcioPressupost = "Perfil 70 mm";
            Assert.True(gestor.Save());
            int id = gestor.FilaSerie.Id_Serie;

            Serie other = new Serie();
            // This fill takes the series name; the fill further down takes the id.
            other.fillSerie("Serie 70 test");
            Assert.True(other.Loaded);
            Assert.Equal(id, other.FilaSerie.Id_Serie);
            other.FilaSerie.Descripcio = "changed";
            Assert.True(other.Save());
            Assert.Equal("changed", new Serie().getSerie(id).Series[0].Descripcio);
        }

        [Fact]
        public void ANewSeriesMadeAfterAnotherIsTheOneEdited()
        {
            Serie gestor = new Serie();
            gestor.CreateNewMainObject("Serie existent test");
            Assert.True(gestor.Save());
            int id = gestor.FilaSerie.Id_Serie;

            // The same manager starts a second series, and Save inserts it as a new row with its
            // own id.
            Assert.True(gestor.CreateNewMainObject("Serie nova test"));
            gestor.FilaSerie.Descripcio = "nova";
            Assert.True(gestor.Save());
            Assert.NotEqual(id, gestor.FilaSerie.Id_Serie);
            Assert.Equal("nova", new Serie().getSerie(gestor.FilaSerie.Id_Serie).Series[0].Descripcio);
        }

        [Fact]
        public void ASeriesIsDeletedOnlyWhenNoSupplierArticleUsesIt()
        {
            Serie gestor = new Serie();
            gestor.CreateNewMainObject("Serie en uso test");
            Assert.True(gestor.Save());
            int id = gestor.FilaSerie.Id_Serie;
            CatalogueSql.Execute("INSERT INTO \"ArticleProveidorSerie\" (\"Id_ArticleProveidor\", \"Id_Serie\") VALUES (-1, @p0)", id);

            gestor.FilaSerie.Delete();
            // Save reports success here even though the series is in use; the row count below
            // shows it was kept.
            Assert.True(gestor.Save());
            Assert.Equal(1, gestor.getSerie(id).Series.Count);

            CatalogueSql.Execute("DELETE FROM \"ArticleProveidorSerie\" WHERE \"Id_Serie\" = @p0", id);
            // The series is reloaded because the earlier Delete was already saved; the new Delete
            // then removes the row.
            gestor.fillSerie(id);
            gestor.FilaSerie.Delete();
            Assert.True(gestor.Save());
            Assert.Equal(0, gestor.getSerie(id).Series.Count);
        }
    }
}
