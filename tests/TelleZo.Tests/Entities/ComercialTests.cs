/*
 * Shows that a sales rep cannot be deleted while a client names it in Id_Comercial1. While that
 * holds, the save fails and the row keeps its state. Once the client's column is cleared to DBNull
 * and saved, the delete succeeds and the rep no longer loads. The rep is also found by tax id and
 * in the ComercialsVista list.
 */
using System.Linq;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Comercials;
using Xunit;

namespace TelleZo.Tests.Entities
{
    public class ComercialTests
    {
        public ComercialTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void ASalesRepIsNotDeletedWhileAClientNamesIt()
        {
            Comercial gestor = new Comercial();
            Assert.True(gestor.CreateNewComercialAndEntitat());
            gestor.FilaEntitat.NomFiscal = "Joan Comercial";
            gestor.FilaEntitat.DNI = "40000000A";
            Assert.True(gestor.Save());
            long id = gestor.FilaComercial.Id_Comercial;

            Client client = new Client();
            client.CreateNewClientAndEntitat("Client del comercial");
            // The column is set through the string indexer here and cleared the same way later
            // with DBNull.Value.
            client.FilaClient["Id_Comercial1"] = id;
            Assert.True(client.Save());

            Comercial other = new Comercial();
            other.fillComercialByNIF("40000000A");
            Assert.True(other.Loaded);
            other.fillAllComercials();
            Assert.Contains(other.DataSet.ComercialsVista, c => c.Id_Comercial == id && c.NomFiscal == "Joan Comercial");

            other.fillComercial(id);
            other.FilaComercial.Delete();
            Assert.False(other.Save());
            Assert.NotEqual(System.Data.DataRowState.Deleted, other.FilaComercial.RowState);

            client.FilaClient["Id_Comercial1"] = System.DBNull.Value;
            Assert.True(client.Save());
            // Marked again on the same loader after the failed save, now with no client referring
            // to it.
            other.FilaComercial.Delete();
            Assert.True(other.Save());
            gestor.fillComercial(id);
            Assert.False(gestor.Loaded);
        }
    }
}
