/*
 * Tests that an item cannot be deleted while another area's table points at it. Each test first
 * saves a new item so that it has a stored key. It then hands that key, the item's row and its
 * save method to RefusedWhileInUse, which inserts a row of another table naming the key and tries
 * the delete.
 */
using System;
using System.Data;
using Sys.CoreGestor.BLL.FormesPagaments;
using Sys.CoreGestor.BLL.Idiomes;
using Sys.CoreGestor.BLL.Numeracions;
using Sys.CoreGestor.BLL.TipusClients;
using Sys.CoreGestor.BLL.TipusComercials;
using TelleZo.Tests.Catalogue;
using Xunit;
using PublicitatGestor = Sys.CoreGestor.BLL.Publicitat.Publicitat;
using TipusIvaGestor = Sys.CoreGestor.BLL.TipusIva.TipusIva;

namespace TelleZo.Tests.Reference
{
    /// <summary>An item that a row of another area's table names is not deleted: the save fails and the row is restored.</summary>
    public class DeleteChecksTests
    {
        public DeleteChecksTests()
        {
            TestDatabase.Ensure();
        }

        private static void RefusedWhileInUse(string us, int id, DataRow fila, Func<bool> save)
        {
            CatalogueSql.Execute(us, id);
            fila.Delete();
            Assert.False(save());
            Assert.Equal(DataRowState.Unchanged, fila.RowState);
        }

        [Fact]
        public void ASalesRepTypeOfASalesRep()
        {
            TipusComercial g = new TipusComercial();
            g.CreateNewMainObject();
            Assert.True(g.Save());
            // The referencing row fills only the columns shown, here with Id_Entitat 0 and the new
            // type's key.
            RefusedWhileInUse("INSERT INTO \"Comercials\" (\"Id_Entitat\", \"Id_TipusComercial\") VALUES (0, @p0)", g.FilaTipusComercial.Id_TipusComercial, g.FilaTipusComercial, g.Save);
        }

        [Fact]
        public void AClientTypeOfAClient()
        {
            TipusClient g = new TipusClient();
            g.CreateNewMainObject();
            Assert.True(g.Save());
            RefusedWhileInUse("INSERT INTO \"Clients\" (\"Id_Entitat\", \"Id_TipusClient\") VALUES (0, @p0)", g.FilaTipusClient.Id_TipusClient, g.FilaTipusClient, g.Save);
        }

        [Fact]
        public void AnAdvertisingSourceOfADocument()
        {
            PublicitatGestor g = new PublicitatGestor();
            g.CreateNewMainObject();
            Assert.True(g.Save());
            RefusedWhileInUse("INSERT INTO \"Documents\" (\"Id_Publicitat\") VALUES (@p0)", g.FilaPublicitat.Id_Publicitat, g.FilaPublicitat, g.Save);
        }

        [Fact]
        public void ASeriesThatNumberedADocument()
        {
            Numeracio g = new Numeracio();
            g.CreateNewMainObject();
            Assert.True(g.Save());
            RefusedWhileInUse("INSERT INTO \"Documents\" (\"Id_Numeracio\") VALUES (@p0)", g.FilaNumeracio.Id_Numeracio, g.FilaNumeracio, g.Save);
        }

        [Fact]
        public void ALanguageOfAClient()
        {
            Idioma g = new Idioma();
            g.CreateNewMainObject();
            // Unlike the other items, a language gets its code before the first save. It differs
            // from the code IdiomaTests stores, and both tests share one database for the whole
            // run.
            g.FilaIdioma.Codi = "de-DE";
            Assert.True(g.Save());
            RefusedWhileInUse("INSERT INTO \"Clients\" (\"Id_Entitat\", \"Id_Llenguatge\") VALUES (0, @p0)", g.FilaIdioma.Id_Idioma, g.FilaIdioma, g.Save);
        }

        [Fact]
        public void APaymentMethodOfAQuote()
        {
            FormaPagament g = new FormaPagament();
            g.CreateNewMainObject();
            Assert.True(g.Save());
            RefusedWhileInUse("INSERT INTO \"PressupostosVenda\" (\"Id_FormaPagament\") VALUES (@p0)", g.FilaFormaPagament.Id_FormaPagament, g.FilaFormaPagament, g.Save);
        }

        [Fact]
        public void AVatTypeOfAnArticle()
        {
            TipusIvaGestor g = new TipusIvaGestor();
            g.CreateNewMainObject();
            Assert.True(g.Save());
            RefusedWhileInUse("INSERT INTO \"Articles\" (\"Id_TipusIva\") VALUES (@p0)", g.FilaTipusIva.Id_TipusIva, g.FilaTipusIva, g.Save);
        }
    }
}
