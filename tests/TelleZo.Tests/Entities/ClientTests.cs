/*
 * Covers the client lifecycle: creating a client with its entity, address and bank account,
 * finding it by code, tax id and id, then changing and deleting it. Further tests create a client
 * inside a DSEntitats passed in, block deletion while a quote refers to the client, and build a
 * client from an existing entity. Entities are also found by a name with spelling differences.
 * Client holds an entity row and a client row in one DataSet, and one Save writes both with their
 * child rows.
 */
using System.Linq;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.Entitats;
using Sys.CoreGestor.DAL.Entitats;
using Xunit;

namespace TelleZo.Tests.Entities
{
    public class ClientTests
    {
        public ClientTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void CreateAClientWithAddressAndBankAccountThenChangeAndDeleteIt()
        {
            Client gestor = new Client();
            Assert.True(gestor.CreateNewClientAndEntitat());
            gestor.FilaEntitat.NomFiscal = "Fusteria Test SL";
            gestor.FilaEntitat.DNI = "B11111111";
            gestor.FilaEntitat.Imatge = new byte[] { 1, 2, 3 };
            gestor.FilaClient.CodiClient = "CT-0001";
            // AddNewEntitatDireccio adds the address row that the next line fills. When read back,
            // it is expected to be the default address even though PerDefecte is not set here.
            gestor.AddNewEntitatDireccio(gestor.FilaEntitat.Id_Entitat);
            gestor.FilaEntitat.GetEntitatDireccioRows().Single().Domicili = "Carrer Major 1";
            DSEntitats.BancsEntitatsRow compte = gestor.DataSet.BancsEntitats.NewBancsEntitatsRow();
            compte.Id_Entitat = gestor.FilaEntitat.Id_Entitat;
            compte.IBAN = "ES7620770024003102575766";
            compte.PerDefecte = true;
            gestor.DataSet.BancsEntitats.AddBancsEntitatsRow(compte);
            Assert.True(gestor.Save());
            long idClient = gestor.FilaClient.Id_Client;
            // The entity id is kept so the test can check that deleting the client also removes
            // the entity's addresses.
            long idEntitat = gestor.FilaClient.Id_Entitat;
            Assert.True(idEntitat > 0);

            Client other = new Client();
            other.fillClientByCodi("CT-0001");
            Assert.True(other.Loaded);
            Assert.Equal(idClient, other.FilaClient.Id_Client);
            Assert.Equal("Fusteria Test SL", other.FilaEntitat.NomFiscal);
            Assert.Equal(new byte[] { 1, 2, 3 }, other.FilaEntitat.Imatge);
            Assert.True(other.FilaEntitat.GetEntitatDireccioRows().Single().PerDefecte);
            Assert.Equal("ES7620770024003102575766", other.FilaEntitat.GetBancsEntitatsRows().Single().IBAN);
            other.fillAllClients();
            // ClientsVista carries the address's Domicili column, read by name through the row
            // indexer.
            Assert.Equal("Carrer Major 1", other.DataSet.ClientsVista.Single(c => c.Id_Client == idClient)["Domicili"]);

            // A second loader, found by tax id, changes fields on both the client row and the
            // entity row, and one Save writes both.
            other.fillClientByNIF("B11111111");
            other.FilaClient.Bloquejat = true;
            other.FilaClient.Retencio2 = 15;
            other.FilaEntitat.NomComercial = "Fusteria";
            Assert.True(other.Save());
            // Loading without the image leaves Imatge null even though the stored entity has one.
            gestor.fillClientSenseImatge(idClient);
            Assert.True(gestor.FilaEntitat.IsImatgeNull());
            gestor.fillClient(idClient);
            Assert.True(gestor.FilaClient.Bloquejat);
            Assert.Equal(15m, gestor.FilaClient.Retencio2);
            Assert.Equal("Fusteria", gestor.FilaEntitat.NomComercial);

            // Deleting the client row and saving is expected to remove the entity's addresses as
            // well, which is checked below through a fresh Entitat.
            gestor.FilaClient.Delete();
            Assert.True(gestor.Save());
            other = new Client();
            other.fillClient(idClient);
            Assert.False(other.Loaded);
            Assert.Equal(0, new Entitat().getEntitat(idEntitat).EntitatDireccio.Count);
        }

        [Fact]
        public void AClientMadeInItsOwnDataSetIsSavedWithItsNewEntityAndAddress()
        {
            Client gestor = new Client();
            DSEntitats ds = new DSEntitats();
            // The client and entity are created in the DataSet passed in rather than the gestor's
            // own, and Save(ds) then writes that DataSet.
            Assert.True(gestor.CreateNewClientAndEntitat(ds, "Client en un altre DataSet"));
            DSEntitats.EntitatDireccioRow direccio = ds.EntitatDireccio.NewEntitatDireccioRow();
            // The address is tied to the new entity by its id before anything is saved.
            direccio.Id_Entitat = ds.Entitat[0].Id_Entitat;
            direccio.PerDefecte = true;
            ds.EntitatDireccio.AddEntitatDireccioRow(direccio);
            Assert.True(gestor.Save(ds));

            Client other = new Client();
            other.fillClient(ds.Clients[0].Id_Client);
            Assert.Equal(ds.Entitat[0].Id_Entitat, other.FilaClient.Id_Entitat);
            Assert.Equal("Client en un altre DataSet", other.FilaEntitat.NomFiscal);
            // Exactly the one address added above is stored.
            Assert.Single(other.DataSet.EntitatDireccio);
        }

        [Fact]
        public void AClientIsNotDeletedWhileAQuoteIsItsOwn()
        {
            Client gestor = new Client();
            gestor.CreateNewClientAndEntitat("Client amb pressupost");
            Assert.True(gestor.Save());
            using (PressupostVenda pressupost = new PressupostVenda())
            {
                // The quote belongs to the client through Id_Client. It is saved and disposed
                // before the delete is tried.
                pressupost.CreateNewPressupost(5, 1, "P-CLIENT-1");
                pressupost.FilaPressupost.Id_Client = gestor.FilaClient.Id_Client;
                Assert.True(pressupost.Save());
            }

            gestor.FilaClient.Delete();
            // The failed save is expected to leave the client row out of the Deleted state.
            Assert.False(gestor.Save());
            Assert.NotEqual(System.Data.DataRowState.Deleted, gestor.FilaClient.RowState);
        }

        [Fact]
        public void AClientMadeFromAnExistingEntityStartsWithPaymentDaysTheEditorCanRead()
        {
            Entitat entitat = new Entitat();
            entitat.CreateNewMainObject();
            entitat.FilaEntitat.NomFiscal = "Entitat sense client";
            Assert.True(entitat.Save());

            Client gestor = new Client();
            Assert.True(gestor.CreateFromEntitat(entitat.FilaEntitat.Id_Entitat));
            // The three payment days are expected to add up to zero, values the editor can read.
            Assert.Equal(0, gestor.FilaClient.DiaPago1 + gestor.FilaClient.DiaPago2 + gestor.FilaClient.DiaPago3);
            Assert.True(gestor.Save());
        }

        [Fact]
        public void SimilarEntitiesAreFoundByAMisspelledName()
        {
            Entitat gestor = new Entitat();
            gestor.CreateNewMainObject();
            gestor.FilaEntitat.NomFiscal = "Alumínios Garrotxa SA";
            Assert.True(gestor.Save());

            // Matches are expected despite a missing accent and a single r, and also for a
            // lower-case part of the name. An unrelated name must not match.
            Assert.Contains(new Entitat().getEntitatsSimilar("Aluminios Garotxa SA"), e => e.Id_Entitat == gestor.FilaEntitat.Id_Entitat);
            Assert.Contains(new Entitat().getEntitatsSimilar("garrotxa"), e => e.Id_Entitat == gestor.FilaEntitat.Id_Entitat);
            Assert.DoesNotContain(new Entitat().getEntitatsSimilar("Vidres Empordà"), e => e.Id_Entitat == gestor.FilaEntitat.Id_Entitat);
        }
    }
}
