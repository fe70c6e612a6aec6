/*
 * Creates a project and changes its end date through a second loader. It then shows that the
 * project cannot be deleted while a quote sits in it. Once the quote is deleted, the project
 * delete saves and the project no longer loads.
 */
using System;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.Projectes;
using Xunit;

namespace TelleZo.Tests.Entities
{
    public class ProjecteTests
    {
        public ProjecteTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void CreateChangeAndDeleteAProjectOnceNoQuoteIsInIt()
        {
            Projecte gestor = new Projecte();
            Assert.True(gestor.CreateNewMainObject());
            gestor.FilaProjecte.Nom = "Obra Test";
            gestor.FilaProjecte.DataInici = new DateTime(2026, 1, 10);
            Assert.True(gestor.Save());
            int id = gestor.FilaProjecte.Id_Projecte;

            Projecte other = new Projecte();
            other.fillProjecte(id);
            Assert.True(other.Loaded);
            other.FilaProjecte.DataFin = new DateTime(2026, 3, 1);
            Assert.True(other.Save());
            gestor.fillProjecte(id);
            Assert.Equal(new DateTime(2026, 3, 1), gestor.FilaProjecte.DataFin);

            using (PressupostVenda pressupost = new PressupostVenda())
            {
                pressupost.CreateNewPressupost(5, 1, "P-PROJECTE-1");
                // The quote is tied to the project through its document row, not its quote row.
                pressupost.FilaDocument.Id_Projecte = id;
                Assert.True(pressupost.Save());
                gestor.FilaProjecte.Delete();
                // Fails while the quote exists; after the quote is deleted, the project row is
                // marked again and saved.
                Assert.False(gestor.Save());

                pressupost.FilaPressupost.Delete();
                Assert.True(pressupost.Save());
            }
            gestor.FilaProjecte.Delete();
            Assert.True(gestor.Save());
            other.fillProjecte(id);
            Assert.False(other.Loaded);
        }
    }
}
