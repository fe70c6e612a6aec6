/*
 * Shows that a bank with an account held there cannot be deleted. Saving the delete returns false
 * until the client's account row that points to the bank is removed and saved. The bank is also
 * found again by its tax id, and fillEntitatBanc finds the entities holding accounts at it.
 */
using Sys.CoreGestor.BLL.Bancs;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Entitats;
using Sys.CoreGestor.DAL.Entitats;
using Xunit;

namespace TelleZo.Tests.Entities
{
    public class BancTests
    {
        public BancTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void ABankIsNotDeletedWhileAnAccountIsHeldThere()
        {
            Banc gestor = new Banc();
            Assert.True(gestor.CreateNewBancAndEntitat());
            gestor.FilaEntitat.NomFiscal = "Banc Test";
            gestor.FilaEntitat.DNI = "A08000001";
            gestor.FilaBanc.Codi = "9901";
            Assert.True(gestor.Save());
            int id = gestor.FilaBanc.Id_Banc;

            Client client = new Client();
            client.CreateNewClientAndEntitat("Client amb compte");
            DSEntitats.BancsEntitatsRow compte = client.DataSet.BancsEntitats.NewBancsEntitatsRow();
            compte.Id_Entitat = client.FilaEntitat.Id_Entitat;
            // This account row links the client to the bank, and its presence is what makes the
            // first delete fail.
            compte.Id_Banc = id;
            client.DataSet.BancsEntitats.AddBancsEntitatsRow(compte);
            Assert.True(client.Save());

            Entitat entitats = new Entitat();
            entitats.fillEntitatBanc(id);
            Assert.True(entitats.Loaded);

            Banc other = new Banc();
            other.fillBancByNIF("A08000001");
            Assert.Equal("9901", other.FilaBanc.Codi);
            other.FilaBanc.Delete();
            Assert.False(other.Save());

            compte.Delete();
            Assert.True(client.Save());
            // The delete is marked again before the second save, which is expected to succeed now
            // that no account remains.
            other.FilaBanc.Delete();
            Assert.True(other.Save());
            gestor.fillBanc(id);
            Assert.False(gestor.Loaded);
        }
    }
}
