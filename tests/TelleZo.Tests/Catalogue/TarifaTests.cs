/*
 * Tests tariffs: a sale tariff hung under a cost tariff and marked default is the one the default
 * lookup finds, with its parent and sales increment. A parent tariff cannot be deleted while a
 * child points at it, and can be once the child is gone. NewTarifa creates and saves a tariff and
 * returns its id.
 */
using Sys.CoreGestor.BLL.Tarifes;
using Xunit;

namespace TelleZo.Tests.Catalogue
{
    public class TarifaTests
    {
        public TarifaTests()
        {
            TestDatabase.Ensure();
        }

        private static int NewTarifa(string nom, bool cost, int? idPare)
        {
            Tarifa gestor = new Tarifa();
            Assert.True(gestor.CreateNewMainObject());
            gestor.FilaTarifa.Nom = nom;
            gestor.FilaTarifa.Cost = cost;
            // Without a parent the column keeps its default and the tariff is top-level.
            if (idPare.HasValue) gestor.FilaTarifa.Id_TarifaPare = idPare.Value;
            Assert.True(gestor.Save());
            return gestor.FilaTarifa.Id_Tarifa;
        }

        [Fact]
        public void SaleTariffUnderACostTariffBecomesTheDefault()
        {
            int idCost = NewTarifa("Coste test", true, null);
            Tarifa gestor = new Tarifa();
            gestor.CreateNewMainObject();
            gestor.FilaTarifa.Nom = "PVP test";
            gestor.FilaTarifa.Id_TarifaPare = idCost;
            gestor.FilaTarifa.TarifaPerDefecte = true;
            // Takes the first calculation type the manager offers, so the test does not depend on
            // a fixed id.
            gestor.FilaTarifa.Id_TipoCalculPreu = gestor.getListTipoCalculPreu()[0].ValueInt;
            gestor.FilaTarifa.IncrementVenta = 0.25m;
            Assert.True(gestor.Save());

            Tarifa perDefecte = new Tarifa();
            perDefecte.fillByTarifaPerDefecte(false);
            Assert.True(perDefecte.Loaded);
            // The lookup with false loads the new default sale tariff, with its cost parent and
            // its 0.25 increment unchanged.
            Assert.Equal(gestor.FilaTarifa.Id_Tarifa, perDefecte.FilaTarifa.Id_Tarifa);
            Assert.Equal(idCost, perDefecte.FilaTarifa.Id_TarifaPare);
            Assert.Equal(0.25m, perDefecte.FilaTarifa.IncrementVenta);
            perDefecte.fillAllTarifaPerDefecte(true);
            // With true the lookup is expected to load nothing.
            Assert.False(perDefecte.Loaded);
        }

        [Fact]
        public void AParentTariffIsNotDeletedWhileAChildUsesIt()
        {
            int idPare = NewTarifa("Pare test", true, null);
            int idFill = NewTarifa("Fill test", false, idPare);

            Tarifa pare = new Tarifa();
            pare.fillTarifa(idPare);
            pare.FilaTarifa.Delete();
            Assert.False(pare.Save());
            // After the refused delete the DataSet holds no pending changes, so the manager can be
            // reused without the deletion lingering.
            Assert.False(pare.DataSet.HasChanges());

            Tarifa fill = new Tarifa();
            fill.fillTarifa(idFill);
            fill.FilaTarifa.Delete();
            // The child goes first; only after that is the parent reloaded and its delete
            // accepted.
            Assert.True(fill.Save());
            pare.fillTarifa(idPare);
            pare.FilaTarifa.Delete();
            Assert.True(pare.Save());
            pare.fillTarifa(idPare);
            Assert.False(pare.Loaded);
        }
    }
}
