/*
 * Tests sales documents end to end. NewQuote saves a quote of two lines and one content row, and
 * the tests read it back and delete it, which removes the document, its lines and the content by
 * every lookup used. Other tests hold and release an edit lock per user and accept a quote and
 * undo the acceptance. They also derive a delivery note from the order and an invoice from that
 * note or straight from the order, following each line back to its source. The last test finds an
 * article that appears only in line contents, across all three document kinds.
 */
using System;
using System.Linq;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.DAL.Documents;
using Xunit;

namespace TelleZo.Tests.Documents
{
    public class DocumentsVendaTests
    {
        public DocumentsVendaTests()
        {
            TestDatabase.Ensure();
        }

        /// <summary>A saved quote of user 5 with two lines, the first with one content row; gives its Id_Document.</summary>
        internal static long NewQuote(string numero)
        {
            using (PressupostVenda gestor = new PressupostVenda())
            {
                // The quote is created for user 5, as the remarks say; the number given becomes
                // the document's NumeroDocument.
                Assert.True(gestor.CreateNewPressupost(5, 1, numero));
                gestor.FilaPressupost.Id_Client = 11;
                gestor.FilaPressupost.Id_FormaPagament = 3;
                // The document total 121 is later expected, unchanged, on the delivery note made
                // from this order.
                gestor.FilaDocument.Import = 121m;
                // With i = 1 and 2, the lines get positions 1 and 2, quantities 1 and 2, and
                // amounts 50 and 100.
                for (short i = 1; i <= 2; i++)
                {
                    DSDocuments.PressupostosVendaLiniesRow linia = gestor.DataSet.PressupostosVendaLinies.NewPressupostosVendaLiniesRow();
                    // Each line is tied to the new quote's id before anything is saved.
                    linia.Id_PressupostVenda = gestor.FilaPressupost.Id_PressupostVenda;
                    linia.Posicio = i;
                    linia.Descripcio = "Ventana " + i;
                    linia.Quantitat = i;
                    linia.ImportLinia = 50m * i;
                    // The lines use article 4242; the content row below uses 42, so a search for
                    // 42 can match only through content rows.
                    linia.Id_Article = 4242;
                    gestor.DataSet.PressupostosVendaLinies.AddPressupostosVendaLiniesRow(linia);
                }
                // As the wizard does: the business class of the kind adds the content and saves the editor's DataSet.
                using (Document wizard = Document.getGestor(Document.TipusDocument.Pressupostos))
                {
                    // The content row goes on the first line only.
                    wizard.newRowLineaContent(gestor.DataSet, gestor.DataSet.PressupostosVendaLinies[0].Id_PressupostVendaLinia, 42);
                    // A single Save on the wizard writes the header, both lines and the content
                    // from the editor's DataSet.
                    Assert.True(wizard.Save(gestor.DataSet));
                }
                // Callers get the document id, which every fill...ByDocument call below expects,
                // not the quote's own id.
                return gestor.FilaDocument.Id_Document;
            }
        }

        [Fact]
        public void CreateReadAndDeleteAQuoteWithLines()
        {
            long id = NewQuote("P-TEST-1");

            PressupostVenda gestor = new PressupostVenda();
            gestor.fillPressupostByDocument(id);
            Assert.True(gestor.Loaded);
            Assert.Equal("P-TEST-1", gestor.FilaDocument.NumeroDocument);
            Assert.Equal(11, gestor.FilaPressupost.Id_Client);
            // The lines come back with their descriptions in position order.
            Assert.Equal(new[] { "Ventana 1", "Ventana 2" }, gestor.DataSet.PressupostosVendaLinies.Select(l => l.Descripcio));
            DSDocuments.PressupostosVendaLiniesContentRow content = gestor.DataSet.PressupostosVendaLiniesContent.Single();
            long idLinia = content.Id_PressupostVendaLinia;
            // The one content row belongs to the first line.
            Assert.Equal(gestor.DataSet.PressupostosVendaLinies[0].Id_PressupostVendaLinia, idLinia);

            gestor.FilaPressupost.Delete();
            // After this Save, each lookup below (by document, by line, by line article, and by
            // document number) must find nothing.
            Assert.True(gestor.Save());
            PressupostVenda other = new PressupostVenda();
            other.fillPressupostByDocument(id);
            Assert.False(other.Loaded);
            other.fillDocumentByLinia(idLinia);
            Assert.False(other.Loaded);
            other.fillPressupostosLiniesByArticle(4242);
            Assert.DoesNotContain(other.DataSet.PressupostosVendaLinies, l => l.Id_PressupostVendaLinia == idLinia);
            Document document = new Document();
            document.fillDocumentByNumeroDocument("P-TEST-1");
            Assert.False(document.Loaded);
        }

        [Fact]
        public void TheEditLockIsKeptPerUserAndGivenBackAtLogOff()
        {
            long id = NewQuote("P-TEST-2");
            PressupostVenda gestor = new PressupostVenda();
            gestor.fillPressupostByDocument(id);
            // InitSave is used instead of Save; the lookup by user that follows shows the lock
            // reached the database.
            gestor.FilaDocument.Id_UsuariBloqueig = 77;
            gestor.InitSave();

            Document document = new Document();
            document.fillDocumentsByUsuariBloqueig(77);
            Assert.Equal(id, document.DataSet.Documents.Single().Id_Document);
            // Setting the lock to -1 clears it, so user 77 no longer holds any document.
            document.DataSet.Documents[0].Id_UsuariBloqueig = -1;
            Assert.True(document.Save());

            document.fillDocumentsByUsuariBloqueig(77);
            Assert.False(document.Loaded);
        }

        [Fact]
        public void AcceptAQuoteIntoAnOrderAndUndoIt()
        {
            long id = NewQuote("P-TEST-3");
            PressupostVenda gestor = new PressupostVenda();
            gestor.fillPressupostByDocument(id);
            // Accepting means a date, no lock and a closed quote, all saved at once.
            gestor.FilaPressupost.DataAcceptacio = DateTime.Today;
            gestor.FilaDocument.Id_UsuariBloqueig = -1;
            gestor.FilaPressupost.Tancat = true;
            Assert.True(gestor.Save());

            PressupostVenda comanda = new PressupostVenda();
            comanda.fillPressupostByDocument(id);
            Assert.True(comanda.FilaPressupost.Tancat);
            Assert.Equal(DateTime.Today, comanda.FilaPressupost.DataAcceptacio);
            // Clearing the date undoes the acceptance, and a fresh load of the quote confirms it.
            comanda.FilaPressupost.SetDataAcceptacioNull();
            Assert.True(comanda.Save());

            gestor.fillPressupostByDocument(id);
            Assert.True(gestor.FilaPressupost.IsDataAcceptacioNull());
        }

        [Fact]
        public void GenerateADeliveryNoteFromAnOrderAndAnInvoiceFromTheDeliveryNote()
        {
            long idComanda = NewQuote("P-TEST-4");
            PressupostVenda comanda = new PressupostVenda();
            comanda.fillPressupostByDocument(idComanda);
            // The second line, position 2 with amount 100, is used to trace the lines of the
            // documents made from it.
            long liniaComanda = comanda.DataSet.PressupostosVendaLinies[1].Id_PressupostVendaLinia;

            AlbaraVenda albara = new AlbaraVenda();
            Assert.True(albara.CreateNewAlbaranFromComanda(idComanda, 5, 2, "A-TEST-4"));
            long idAlbara = albara.FilaDocument.Id_Document;
            albara.fillDocumentByLiniaPressupost(liniaComanda);
            Assert.True(albara.Loaded);
            Assert.Equal("A-TEST-4", albara.FilaDocument.NumeroDocument);
            Assert.Equal(3, albara.FilaDocument.TipusDocument);
            // The delivery note carries the order's total of 121.
            Assert.Equal(121m, albara.FilaDocument.Import);
            Assert.Equal(11, albara.FilaAlbaran.Id_Client);
            // Both order lines and the single content row are copied.
            Assert.Equal(2, albara.DataSet.AlbaransVendaLinies.Count);
            Assert.Single(albara.DataSet.AlbaransVendaLiniesContent);
            // Each delivery-note line keeps the id of the order line it came from, which is how
            // this one is found.
            long liniaAlbara = albara.DataSet.AlbaransVendaLinies.Single(l => l.Id_ComandaVendaLinia == liniaComanda).Id_AlbaranVendaLinia;

            FacturaVenda factura = new FacturaVenda();
            Assert.True(factura.CreateNewFacturaFromAlbaran(idAlbara, 5, 3, "F-TEST-4"));
            factura.fillDocumentByLiniaAlbara(liniaAlbara);
            Assert.True(factura.Loaded);
            Assert.Equal("F-TEST-4", factura.FilaDocument.NumeroDocument);
            Assert.Equal(0, factura.FilaFactura.EstatFactura);
            // The invoice lines keep the 50 and 100 from the delivery-note lines.
            Assert.Equal(new[] { 50m, 100m }, factura.DataSet.FacturesVendaLinies.Select(l => l.ImportLinia));
            Assert.Single(factura.DataSet.FacturesVendaLiniesContent);

            // An invoice straight from the order keeps the order lines it comes from.
            FacturaVenda directa = new FacturaVenda();
            Assert.True(directa.CreateNewFacturaFromComanda(idComanda, 5, 3, "F-TEST-5"));
            // The lookup by order line gives the direct invoice, F-TEST-5, not F-TEST-4, which
            // reaches the order only through the delivery note.
            directa.fillFacturaByLiniaPressupost(liniaComanda);
            Assert.Equal("F-TEST-5", directa.FilaDocument.NumeroDocument);
        }

        [Fact]
        public void AnArticleUsedOnlyInLineContentsIsFoundByArticle()
        {
            // The article list refuses to delete an article that these fills find (LlistatArticles).
            long idComanda = NewQuote("P-TEST-6");
            AlbaraVenda albara = new AlbaraVenda();
            Assert.True(albara.CreateNewAlbaranFromComanda(idComanda, 5, 2, "A-TEST-6"));
            FacturaVenda factura = new FacturaVenda();
            Assert.True(factura.CreateNewFacturaFromAlbaran(albara.FilaDocument.Id_Document, 5, 3, "F-TEST-6"));

            PressupostVenda pressupostos = new PressupostVenda();
            // Each kind is searched with its own fresh manager; 42 is the article of the content
            // rows copied into the delivery note and invoice.
            pressupostos.fillPressupostosLiniesByArticle(42);
            Assert.Contains(pressupostos.DataSet.PressupostosVendaLiniesContent, c => c.Id_Article == 42);
            AlbaraVenda albarans = new AlbaraVenda();
            albarans.fillAlbaransLiniesByArticle(42);
            Assert.Contains(albarans.DataSet.AlbaransVendaLiniesContent, c => c.Id_Article == 42);
            FacturaVenda factures = new FacturaVenda();
            factures.fillFacturesLiniesByArticle(42);
            Assert.Contains(factures.DataSet.FacturesVendaLiniesContent, c => c.Id_Article == 42);
        }
    }
}
