/*
 * Checks the article-family manager against the database: families are built into a three-level
 * tree, and the tests read back the descendant list, the parent names and the values a family
 * inherits. They then save tariff and supplier child rows with a family, delete it, and confirm
 * that a family whose branch holds an article is refused on delete. Every family is created
 * through NewFamilia, which saves immediately, so each id used later already exists in the
 * database.
 */
using System.Linq;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Families;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Xunit;

namespace TelleZo.Tests.Articles
{
    public class FamiliaTests
    {
        public FamiliaTests()
        {
            // xUnit builds a new instance of the class for every test, so this runs before each
            // one.
            TestDatabase.Ensure();
        }

        /// <summary>
        /// Creates, saves and returns the id of a family; any failure to create or save fails the
        /// calling test at once.
        /// </summary>
        private static long NewFamilia(string nom, long? pare, decimal? minim = null)
        {
            Familia gestor = new Familia();
            Assert.True(gestor.CreateNewMainObject());
            gestor.FilaFamilia.NomFamilia = nom;
            // Without a parent the column keeps its default, which makes the family a root of the
            // tree.
            if (pare.HasValue) gestor.FilaFamilia.Id_FamiliaPare = pare.Value;
            if (minim.HasValue) gestor.FilaFamilia.MinimAFacturar = minim.Value;
            Assert.True(gestor.Save());
            // The id is read only after Save, so callers get the value the saved row holds.
            return gestor.FilaFamilia.Id_Familia;
        }

        [Fact]
        public void FamiliesTreeWithInheritanceTariffsAndSuppliers()
        {
            long arrel = NewFamilia("Ventanas", null, 1.5m);
            long fill = NewFamilia("Correderas", arrel);
            long net = NewFamilia("Correderas PVC", fill);

            // For the middle family the list holds that family itself and its child, but not the
            // root above it; it is sorted because the call's order is not what is being checked.
            Assert.Equal(new[] { fill, net }, Familia.getListFamiliesFills(fill).OrderBy(x => x).ToArray());
            Familia llista = new Familia();
            llista.fillLlistatFamilies();
            // The flat listing carries each family's parent name, so the grandchild shows its
            // direct parent "Correderas", not the root.
            Assert.Equal("Correderas", llista.DataSet.LlistaFamilies.Single(f => f.Id_Familia == net).NomFamiliaPare);

            // An empty value is taken from the nearest ancestor that has one.
            Familia gestor = new Familia();
            gestor.fillFamilia(net);
            // Neither the grandchild nor its parent has a minimum set, so the 1.5 comes two levels
            // up from the root.
            Assert.Equal(1.5m, gestor.FilaFamilia.MinimAFacturar);
            // The flag only acts on the next fill, which is why the same family is loaded again
            // straight after.
            gestor.SenseHerencia = true;
            gestor.fillFamilia(net);
            Assert.True(gestor.FilaFamilia.IsNull("MinimAFacturar"));

            DSFamiliesArticles.FamiliesTarifasRow tarifa = gestor.DataSet.FamiliesTarifas.NewFamiliesTarifasRow();
            tarifa.Id_Familia = net;
            tarifa.Id_Tarifa = 2;
            tarifa.DtoProp = 10;
            gestor.DataSet.FamiliesTarifas.AddFamiliesTarifasRow(tarifa);
            DSFamiliesArticles.FamiliesProveidoresRow prov = gestor.DataSet.FamiliesProveidores.NewFamiliesProveidoresRow();
            prov.Id_Familia = net;
            prov.Id_Proveidor = 701;
            gestor.DataSet.FamiliesProveidores.AddFamiliesProveidoresRow(prov);
            // One Save writes the family together with the tariff and supplier rows added to its
            // DataSet; the reload then proves both came back linked to it.
            Assert.True(gestor.Save());
            gestor.fillFamilia(net);
            Assert.Equal(10m, gestor.DataSet.FamiliesTarifas.Single().DtoProp);
            Assert.Equal(701, gestor.DataSet.FamiliesProveidores.Single().Id_Proveidor);

            gestor.FilaFamilia.Delete();
            Assert.True(gestor.Save());
            gestor.fillFamilia(net);
            // After the delete is saved, a fill of the same id finds nothing.
            Assert.False(gestor.Loaded);
        }

        [Fact]
        public void AFamilyInUseIsNotDeleted()
        {
            long pare = NewFamilia("Puertas", null);
            long fill = NewFamilia("Puertas correderas", pare);
            Article article = new Article();
            article.CreateNewMainObject("FAM-ART");
            article.FilaArticle.Id_Familia = fill;
            Assert.True(article.Save());

            // The parent has no article of its own, yet its child does, so both deletes are
            // expected to be refused.
            foreach (long id in new[] { pare, fill })
            {
                Familia gestor = new Familia();
                gestor.fillFamilia(id);
                gestor.FilaFamilia.Delete();
                Assert.False(gestor.Save());
                // Reloading proves the row is still in the database and not merely still in
                // memory.
                gestor.fillFamilia(id);
                Assert.True(gestor.Loaded);
            }
        }
    }
}
