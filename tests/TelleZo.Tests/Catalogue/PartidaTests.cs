/*
 * Tests budget chapters: create, find in the full list, load by id and rename. A chapter holding
 * an article, with the article row inserted by raw SQL, cannot be deleted until that article row
 * is removed.
 */
using Sys.CoreGestor.BLL.Partidas;
using Xunit;

namespace TelleZo.Tests.Catalogue
{
    public class PartidaTests
    {
        public PartidaTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void CreateListAndRenameABudgetChapter()
        {
            Partida gestor = new Partida();
            Assert.True(gestor.CreateNewMainObject());
            gestor.FilaPartidas.NomPartida = "Carpinteria test";
            Assert.True(gestor.Save());
            int id = gestor.FilaPartidas.Id_Partida;

            Partida other = new Partida();
            other.fillAllPartidas();
            // The chapter just saved must appear in the full list.
            Assert.Contains(other.DataSet.Partidas, row => row.Id_Partida == id);
            other.fillPartida(id);
            Assert.True(other.Loaded);
            other.FilaPartidas.NomPartida = "Vidrio test";
            Assert.True(other.Save());
            other.fillPartida(id);
            Assert.Equal("Vidrio test", other.FilaPartidas.NomPartida);
        }

        [Fact]
        public void AChapterIsNotDeletedWhileAnArticleIsInIt()
        {
            Partida gestor = new Partida();
            gestor.CreateNewMainObject();
            gestor.FilaPartidas.NomPartida = "Partida en uso test";
            Assert.True(gestor.Save());
            int id = gestor.FilaPartidas.Id_Partida;
            // The article row sets only Id_Partida; the rest of its columns keep their database
            // defaults.
            CatalogueSql.Execute("INSERT INTO \"Articles\" (\"Id_Partida\") VALUES (@p0)", id);

            gestor.FilaPartidas.Delete();
            Assert.False(gestor.Save());
            // The refused delete is undone by reloading, so the next Delete acts on a freshly
            // loaded row.
            gestor.fillPartida(id);
            Assert.True(gestor.Loaded);

            // Removing the article that used the chapter lets the same delete succeed.
            CatalogueSql.Execute("DELETE FROM \"Articles\" WHERE \"Id_Partida\" = @p0", id);
            gestor.FilaPartidas.Delete();
            Assert.True(gestor.Save());
            gestor.fillPartida(id);
            Assert.False(gestor.Loaded);
        }
    }
}
