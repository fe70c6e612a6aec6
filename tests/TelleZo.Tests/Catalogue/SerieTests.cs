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
            other.fillSerie("Serie 70 test");
            Assert.True(other.Loaded);
            Assert.Equal(id, other.FilaSerie.Id_Serie);
            other.FilaSerie.Descripcio = "changed";
            Assert.True(other.Save());
            Assert.Equal("changed", new Serie().getSerie(id).Series[0].Descripcio);
        }
    }
}
