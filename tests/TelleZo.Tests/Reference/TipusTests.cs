/*
 * Runs three tests that share one pattern. A first gestor saves a new name-only item, and a second
 * reloads it by key, renames it and saves. A third fills the whole list and finds the new name
 * under the same key, which shows the rename reached the database.
 */
using Sys.CoreGestor.BLL.TipusClients;
using Sys.CoreGestor.BLL.TipusComercials;
using Xunit;
using PublicitatGestor = Sys.CoreGestor.BLL.Publicitat.Publicitat;

namespace TelleZo.Tests.Reference
{
    /// <summary>Sales-rep types, client types and advertising sources: name-only lists.</summary>
    public class TipusTests
    {
        public TipusTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void CreateReadAndChangeASalesRepType()
        {
            TipusComercial gestor = new TipusComercial();
            gestor.CreateNewMainObject();
            gestor.FilaTipusComercial.Nom = "Extern";
            Assert.True(gestor.Save());
            int id = gestor.FilaTipusComercial.Id_TipusComercial;

            TipusComercial other = new TipusComercial();
            // The method name is used as the gestor spells it.
            other.fillTipuComercial(id);
            Assert.True(other.Loaded);
            other.FilaTipusComercial.Nom = "Intern";
            Assert.True(other.Save());

            TipusComercial all = new TipusComercial();
            all.fillAllTipusComercials();
            // Reading through the full list, and not through the gestor that did the rename,
            // proves the change was stored.
            Assert.Equal("Intern", all.DataSet.TipusComercials.FindById_TipusComercial(id).Nom);
        }

        [Fact]
        public void CreateReadAndChangeAClientType()
        {
            TipusClient gestor = new TipusClient();
            gestor.CreateNewMainObject();
            gestor.FilaTipusClient.Nom = "Particular";
            Assert.True(gestor.Save());
            int id = gestor.FilaTipusClient.Id_TipusClient;

            TipusClient other = new TipusClient();
            other.fillTipusClient(id);
            Assert.Equal("Particular", other.FilaTipusClient.Nom);
            other.FilaTipusClient.Nom = "Empresa";
            Assert.True(other.Save());

            TipusClient all = new TipusClient();
            all.fillAllTipusClient();
            Assert.Equal("Empresa", all.DataSet.TipusClients.FindById_TipusClient(id).Nom);
        }

        [Fact]
        public void CreateReadAndChangeAnAdvertisingSource()
        {
            PublicitatGestor gestor = new PublicitatGestor();
            gestor.CreateNewMainObject();
            gestor.FilaPublicitat.Nom = "Radio";
            Assert.True(gestor.Save());
            int id = gestor.FilaPublicitat.Id_Publicitat;

            PublicitatGestor other = new PublicitatGestor();
            other.fillPublicitat(id);
            Assert.Equal("Radio", other.FilaPublicitat.Nom);
            other.FilaPublicitat.Nom = "Premsa";
            Assert.True(other.Save());

            PublicitatGestor all = new PublicitatGestor();
            all.fillAllPublicitat();
            Assert.Equal("Premsa", all.DataSet.Publicitat.FindById_Publicitat(id).Nom);
        }
    }
}
