/*
 * Exercises the colour manager against the database. The tests cover create, read, edit and
 * delete, and reusing one manager for a second new colour. They also cover a delete refused while
 * a supplier colour-group link names the colour, with the link written by raw SQL through
 * CatalogueSql, and the refusal of a duplicate name.
 */
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.DAL.Colors;
using Xunit;

namespace TelleZo.Tests.Catalogue
{
    public class ColorTests
    {
        public ColorTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void CreateReadChangeAndDeleteAColour()
        {
            color gestor = new color();
            Assert.True(gestor.CreateNewMainObject("Blanco test"));
            gestor.FilaColor.RGB = "#FFFFFF";
            Assert.True(gestor.Save());
            int id = gestor.FilaColor.Id_Color;
            // Save leaves a positive database id on the row.
            Assert.True(id > 0);

            color other = new color();
            other.fillColor(id);
            Assert.True(other.Loaded);
            Assert.Equal("Blanco test", other.FilaColor.Nom);
            other.FilaColor.Descripcio = "changed";
            Assert.True(other.Save());
            // A fresh manager reads the row back, so the change is seen in the database and not
            // only in the editing instance.
            Assert.Equal("changed", new color().getColor(id).Colors[0].Descripcio);

            other.FilaColor.Delete();
            Assert.True(other.Save());
            // After the delete, the lookup by id returns an empty Colors table.
            Assert.Equal(0, new color().getColor(id).Colors.Count);
        }

        [Fact]
        public void ANewColourMadeAfterAnotherIsTheOneEdited()
        {
            color gestor = new color();
            gestor.CreateNewMainObject("Existent test");
            Assert.True(gestor.Save());
            int id = gestor.FilaColor.Id_Color;

            // The same manager starts a second colour; the assertions show Save inserts a new row
            // instead of overwriting the one saved just before.
            Assert.True(gestor.CreateNewMainObject("Nou test"));
            gestor.FilaColor.Descripcio = "nou";
            Assert.True(gestor.Save());
            Assert.NotEqual(id, gestor.FilaColor.Id_Color);
            Assert.Equal("nou", new color().getColor(gestor.FilaColor.Id_Color).Colors[0].Descripcio);
        }

        [Fact]
        public void AColourIsNotDeletedWhileASupplierGroupGivesIt()
        {
            color gestor = new color();
            gestor.CreateNewMainObject("En uso test");
            Assert.True(gestor.Save());
            int id = gestor.FilaColor.Id_Color;
            // The link row uses -1 as the group id; only the colour id, bound as @p0, matters for
            // the delete check.
            CatalogueSql.Execute("INSERT INTO \"RelacioGrupColorProveidorColor\" (\"Id_ProveidorsGrupsColors\", \"Id_Color\") VALUES (-1, @p0)", id);

            gestor.FilaColor.Delete();
            Assert.False(gestor.Save());
            // Save returns false and the row is still found by id.
            Assert.Equal(1, new color().getColor(id).Colors.Count);
        }

        [Fact]
        public void ASecondColourWithTheSameNameIsRefused()
        {
            color gestor = new color();
            gestor.CreateNewMainObject("Duplicado test");
            Assert.True(gestor.Save());
            color other = new color();
            other.CreateNewMainObject("Duplicado test");
            // The second colour carries the same name, so its Save is expected to fail.
            Assert.False(other.Save());
        }
    }
}
