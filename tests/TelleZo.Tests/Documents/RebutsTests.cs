/*
 * Exercises sales-invoice receipts against the test database. Payment methods with day-offset
 * terms are saved first. Invoices then get receipts through AddRebutsToDocument, and the results
 * are read back through fresh FacturaVenda and Rebut loaders by document, client, bank account and
 * project. Payments are added as RebutsPagaments rows in the same DataSet as the receipts and are
 * saved together with them. Each test uses its own document number so its rows can be told apart.
 */
using System;
using System.Linq;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Documents.Rebuts;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.FormesPagaments;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FormesPagaments;
using Xunit;

namespace TelleZo.Tests.Documents
{
    public class RebutsTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so Ensure runs before each one.
        /// </summary>
        public RebutsTests()
        {
            TestDatabase.Ensure();
        }

        /// <summary>
        /// Saves a payment method with one term per entry of dies, each term taking an equal share,
        /// and returns its id. With no arguments the loop never runs, so the division by
        /// dies.Length is never reached and the method has no terms.
        /// </summary>
        private static int NewFormaPagament(params int[] dies)
        {
            FormaPagament gestor = new FormaPagament();
            gestor.CreateNewMainObject();
            gestor.FilaFormaPagament.NomFormaPagament = "Rebuts test";
            foreach (int d in dies)
            {
                DSFormesPagaments.FormesPagamentsTerminisRow termini = gestor.DataSet.FormesPagamentsTerminis.NewFormesPagamentsTerminisRow();
                termini.Id_FormaPagament = gestor.FilaFormaPagament.Id_FormaPagament;
                // Share of the total per term: two terms give 0.5 each, while three give 0.3333…
                // each, which does not add back to exactly 1.
                termini.TantxCent = 1m / dies.Length;
                termini.Dies = d;
                gestor.DataSet.FormesPagamentsTerminis.AddFormesPagamentsTerminisRow(termini);
            }
            Assert.True(gestor.Save());
            return gestor.FilaFormaPagament.Id_FormaPagament;
        }

        /// <summary>A saved client with a default bank account; gives the client and the account.</summary>
        private static long NewClient(out long idBancEntitat)
        {
            Client client = new Client();
            client.CreateNewClientAndEntitat("Client rebuts");
            DSEntitats.BancsEntitatsRow compte = client.DataSet.BancsEntitats.NewBancsEntitatsRow();
            compte.Id_Entitat = client.FilaEntitat.Id_Entitat;
            // The client's only account, marked as default; the receipts of this client's invoice
            // are later found under it.
            compte.PerDefecte = true;
            client.DataSet.BancsEntitats.AddBancsEntitatsRow(compte);
            Assert.True(client.Save());
            idBancEntitat = compte.Id_BancEntitat;
            return client.FilaClient.Id_Client;
        }

        [Fact]
        public void ReceiptsFromThePaymentTermsThenAPaymentThenTheInvoiceDeleted()
        {
            // Terms are given as 60 then 30 days, yet the assertions below expect the receipts
            // ordered by due date, with the 30-day one first.
            int formaPagament = NewFormaPagament(60, 30);
            long idBanc;
            long idClient = NewClient(out idBanc);
            FacturaVenda factura = new FacturaVenda();
            Assert.True(factura.CreateNewFactura(5, 3, "F-REB-1"));
            factura.FilaFactura.Id_Client = idClient;
            factura.FilaFactura.Id_FormaPagament = formaPagament;
            // Date and amount are set before AddRebutsToDocument because the expected receipt
            // amounts and due dates follow from them.
            factura.FilaDocument.DataDocument = new DateTime(2026, 1, 10);
            factura.FilaDocument.Import = 100.01m;
            factura.AddRebutsToDocument(factura.FilaDocument.Id_Document, formaPagament, idClient);
            Assert.True(factura.Save());
            long id = factura.FilaDocument.Id_Document;

            FacturaVenda gestor = new FacturaVenda();
            gestor.fillFacturaByDocument(id);
            DSDocuments.RebutsRow[] rebuts = gestor.DataSet.Rebuts.ToArray();
            // Each half of 100.01 is 50.005. The first receipt is expected to get 50.00 and the
            // last one the extra cent, so the parts still add up to 100.01.
            Assert.Equal(new[] { 50.00m, 50.01m }, rebuts.Select(r => r.Import));
            // Due dates are the document date plus 30 days and plus 60 days, in that order.
            Assert.Equal(new[] { new DateTime(2026, 2, 9), new DateTime(2026, 3, 11) }, rebuts.Select(r => r.DataVenciment));
            // Each receipt code is the invoice number, a slash and the receipt's position.
            Assert.Equal(new[] { "F-REB-1/1", "F-REB-1/2" }, rebuts.Select(r => r.CodiRebut));
            // Charged to the client's account, which can then not be dropped (Entitat editor).
            Rebut perCompte = new Rebut();
            perCompte.fillRebutsByBancEntitat(idBanc);
            Assert.Equal(2, perCompte.DataSet.Rebuts.Count);

            // Kept so that the paid receipt found later through other loaders can be checked to be
            // this one.
            long primer = rebuts[0].Id_Rebut;

            // A payment of the first receipt, as the receipts editor records it.
            DSDocuments.RebutsPagamentsRow pagament = gestor.DataSet.RebutsPagaments.NewRebutsPagamentsRow();
            pagament.Id_Rebut = rebuts[0].Id_Rebut;
            pagament.DataPagament = DateTime.Today;
            pagament.Import = rebuts[0].Import;
            gestor.DataSet.RebutsPagaments.AddRebutsPagamentsRow(pagament);
            // The receipt state and paid date are set by hand alongside the payment row. The
            // client view below is queried by this state value 2.
            rebuts[0].EstatRebut = 2;
            rebuts[0].DataPagat = DateTime.Today;
            gestor.FilaFactura.EstatFactura = 1;
            // One Save writes the new payment together with the changed receipt and invoice rows.
            Assert.True(gestor.Save());

            FacturaVenda perClient = new FacturaVenda();
            perClient.fillFacturesClient(idClient);
            Assert.Equal(1, perClient.DataSet.LlistaFactures.Single().EstadoFactura);
            // Pending amount is the receipt amount less its payments: 50.00 − 50.00 = 0 for the
            // first receipt, and 50.01 for the unpaid second one.
            Assert.Equal(new[] { 0m, 50.01m }, perClient.DataSet.RebutsVista.OrderBy(r => r.DataVenciment).Select(r => r.ImportPendent));
            Assert.Equal(primer, perClient.DataSet.RebutsVista.Single(r => r.EstatRebut == 2).Id_Rebut);
            // The payments shown under each receipt in the client editor.
            Assert.Equal(primer, perClient.DataSet.RebutsPagaments.Single().Id_Rebut);

            // Reloaded so the DataSet holds the saved payment, reachable back to its receipt
            // through the RebutsRow relation, before the invoice is deleted.
            gestor.fillFacturaByDocument(id);
            Assert.Equal(primer, gestor.DataSet.RebutsPagaments.Single().RebutsRow.Id_Rebut);
            // Deleting the invoice row and saving is expected to remove its receipts too, the paid
            // one included. Afterwards neither the invoice nor its receipts appear for the client.
            gestor.FilaFactura.Delete();
            Assert.True(gestor.Save());
            perClient.fillFacturesClient(idClient);
            Assert.Empty(perClient.DataSet.RebutsVista);
            Assert.Empty(perClient.DataSet.LlistaFactures);
        }

        [Fact]
        public void APaymentMethodWithoutTermsGivesOneReceiptForTheWholeInvoice()
        {
            // With no terms, one receipt is expected for the whole amount, due on the document
            // date.
            int formaPagament = NewFormaPagament();
            FacturaVenda factura = new FacturaVenda();
            Assert.True(factura.CreateNewFactura(5, 3, "F-REB-2"));
            factura.FilaDocument.Import = 80m;
            factura.AddRebutsToDocument(factura.FilaDocument.Id_Document, formaPagament, 32);
            DSDocuments.RebutsRow rebut = factura.DataSet.Rebuts.Single();
            Assert.Equal(80m, rebut.Import);
            Assert.Equal(factura.FilaDocument.DataDocument, rebut.DataVenciment);
        }

        [Fact]
        public void TheProjectsReceiptsTabGetsTheReceiptsAndPaymentsOfItsInvoices()
        {
            int formaPagament = NewFormaPagament();
            FacturaVenda factura = new FacturaVenda();
            Assert.True(factura.CreateNewFactura(5, 3, "F-REB-3"));
            factura.FilaDocument.Id_Projecte = 9031;
            factura.FilaDocument.Import = 40m;
            factura.AddRebutsToDocument(factura.FilaDocument.Id_Document, formaPagament, 32);
            Assert.True(factura.Save());
            // The payment is added after the first save and written by a second one. Paying the
            // full 40 leaves nothing pending on the receipt.
            DSDocuments.RebutsPagamentsRow pagament = factura.DataSet.RebutsPagaments.NewRebutsPagamentsRow();
            pagament.Id_Rebut = factura.DataSet.Rebuts.Single().Id_Rebut;
            pagament.DataPagament = DateTime.Today;
            pagament.Import = 40m;
            factura.DataSet.RebutsPagaments.AddRebutsPagamentsRow(pagament);
            Assert.True(factura.Save());

            FacturaVenda perProjecte = new FacturaVenda();
            // One load by project fills the invoice view, its receipts and their payments.
            perProjecte.FillFacturesByProjecte(9031);
            Assert.Equal("F-REB-3", perProjecte.DataSet.FacturesVendaVista.Single().NumeroDocument);
            Assert.Equal(0m, perProjecte.DataSet.RebutsVista.Single().ImportPendent);
            Assert.Equal(40m, perProjecte.DataSet.RebutsPagaments.Single().Import);
        }
}
}
