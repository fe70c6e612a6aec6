/*
 * Covers suppliers. A new supplier is saved with a colour group and a colour inside it. It is read
 * back through getProveidor and through the lookups by colour group, colour and code, then
 * deleted. A second test shows an entity shared by a supplier and a client keeping its data when
 * the supplier row goes. The group and colour lookups report Loaded before the supplier is deleted
 * and not after.
 */
using System.Linq;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.GrupColors;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.DAL.Entitats;
using Xunit;

namespace TelleZo.Tests.Entities
{
    public class ProveidorTests
    {
        public ProveidorTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void ANewSupplierKeepsItsColourGroupsAndTheirColours()
        {
            GrupColors grupColors = new GrupColors();
            grupColors.CreateNewMainObject();
            grupColors.FilaGrupColors.Nom = "Lacats proveidor test";
            Assert.True(grupColors.Save());
            int idGrup = grupColors.FilaGrupColors.Id_GrupColors;

            Proveidor gestor = new Proveidor();
            Assert.True(gestor.CreateNewProveidorAndEntitat());
            gestor.FilaEntitat.NomFiscal = "Perfils Test SA";
            gestor.FilaProveidor.CodiProveidor = "PT-01";
            DSEntitats.ProveidorsGrupsColorsRow grup = gestor.DataSet.ProveidorsGrupsColors.NewProveidorsGrupsColorsRow();
            // The group row takes the new supplier's id before anything is saved. The colour row
            // below takes this group row's id the same way, so one Save writes the supplier, the
            // group link and the colour link.
            grup.Id_Proveidor = gestor.FilaProveidor.Id_Proveidor;
            grup.Id_GrupColors = idGrup;
            gestor.DataSet.ProveidorsGrupsColors.AddProveidorsGrupsColorsRow(grup);
            DSEntitats.RelacioGrupColorProveidorColorRow color = gestor.DataSet.RelacioGrupColorProveidorColor.NewRelacioGrupColorProveidorColorRow();
            color.Id_ProveidorsGrupsColors = grup.Id_ProveidorsGrupsColors;
            color.Id_Color = 902;
            color.PerDefecte = true;
            gestor.DataSet.RelacioGrupColorProveidorColor.AddRelacioGrupColorProveidorColorRow(color);
            Assert.True(gestor.Save());
            long id = gestor.FilaProveidor.Id_Proveidor;

            DSEntitats ds = new Proveidor().getProveidor(id);
            Assert.Equal("Perfils Test SA", ds.Proveidors.Single().EntitatRow.NomFiscal);
            // The colour is reached from the group row through the relation to its colour rows.
            Assert.Equal(902, ds.ProveidorsGrupsColors.Single(g => g.Id_GrupColors == idGrup).GetRelacioGrupColorProveidorColorRows().Single().Id_Color);

            Proveidor other = new Proveidor();
            other.fillGrupColors(idGrup);
            Assert.True(other.Loaded);
            other.fillColor(902);
            Assert.True(other.Loaded);

            other.fillProveidorByCodi("PT-01");
            Assert.True(other.Loaded);
            // LlistaProveidorsGrupsColors carries the group's name from the colour group saved at
            // the start.
            Assert.Equal("Lacats proveidor test", other.DataSet.LlistaProveidorsGrupsColors.Single(g => g.Id_GrupColors == idGrup).Nom);
            other.FilaProveidor.Delete();
            Assert.True(other.Save());
            // With the supplier deleted, the group and colour lookups find nothing, so its group
            // and colour links are expected to go with it.
            other.fillGrupColors(idGrup);
            Assert.False(other.Loaded);
            other.fillColor(902);
            Assert.False(other.Loaded);
        }

        [Fact]
        public void AnEntityThatIsAlsoAClientKeepsItsDataWhenItStopsBeingASupplier()
        {
            Proveidor gestor = new Proveidor();
            gestor.CreateNewProveidorAndEntitat();
            gestor.FilaEntitat.NomFiscal = "Vidres Test SL";
            Assert.True(gestor.Save());
            long idEntitat = gestor.FilaEntitat.Id_Entitat;
            // An entity that already has a supplier cannot be given another, so CreateFromEntitat
            // returns false.
            Assert.False(new Proveidor().CreateFromEntitat(idEntitat));

            Client client = new Client();
            Assert.True(client.CreateFromEntitat(idEntitat));
            Assert.True(client.Save());

            // Deleting the supplier must not take the shared entity with it, so the client still
            // reads its name.
            gestor.FilaProveidor.Delete();
            Assert.True(gestor.Save());
            Client other = new Client();
            other.fillClient(client.FilaClient.Id_Client);
            Assert.Equal("Vidres Test SL", other.FilaEntitat.NomFiscal);
        }
    }
}
