/*
 * Tests the colour-group manager: create, rename through a second instance, list all groups, and
 * delete. A group named by a supplier link, inserted directly with SQL, is refused on delete and
 * stays loadable.
 */
using Sys.CoreGestor.BLL.GrupColors;
using Xunit;

namespace TelleZo.Tests.Catalogue
{
    public class GrupColorsTests
    {
        public GrupColorsTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void CreateRenameAndDeleteAColourGroup()
        {
            GrupColors gestor = new GrupColors();
            Assert.True(gestor.CreateNewMainObject());
            gestor.FilaGrupColors.Nom = "Lacados test";
            Assert.True(gestor.Save());
            int id = gestor.FilaGrupColors.Id_GrupColors;

            GrupColors other = new GrupColors();
            other.fillGrupColors(id);
            Assert.True(other.Loaded);
            other.FilaGrupColors.Nom = "Anodizados test";
            Assert.True(other.Save());
            // The full list must show the group under its new name, proving the rename reached the
            // database.
            other.fillAllGrupColors();
            Assert.Contains(other.DataSet.GrupColors, row => row.Id_GrupColors == id && row.Nom == "Anodizados test");

            // The group is reloaded by id before deleting, so the row removed is this group and
            // not one from the full list.
            other.fillGrupColors(id);
            other.FilaGrupColors.Delete();
            Assert.True(other.Save());
            other.fillGrupColors(id);
            Assert.False(other.Loaded);
        }

        [Fact]
        public void AGroupIsNotDeletedWhileASupplierUsesIt()
        {
            GrupColors gestor = new GrupColors();
            gestor.CreateNewMainObject();
            gestor.FilaGrupColors.Nom = "En uso test";
            Assert.True(gestor.Save());
            int id = gestor.FilaGrupColors.Id_GrupColors;
            // The supplier id -1 is used only to put the group in use; the check depends only on
            // Id_GrupColors.
            CatalogueSql.Execute("INSERT INTO \"ProveidorsGrupsColors\" (\"Id_Proveidor\", \"Id_GrupColors\") VALUES (-1, @p0)", id);

            gestor.FilaGrupColors.Delete();
            Assert.False(gestor.Save());
            gestor.fillGrupColors(id);
            // The refused delete leaves the group in the database.
            Assert.True(gestor.Loaded);
        }
    }
}
