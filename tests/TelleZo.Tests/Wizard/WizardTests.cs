/*
 * xUnit tests of the business calls behind the quote wizard, run against the test database:
 * pricing an article by its sizes and colour group, saving quotes and invoices with their lines
 * and material content rows, and storing an article's drawing. Each test builds its data through
 * BLL gestor objects and saves it. It then reads the data back through a new gestor, so the
 * assertions check what was stored rather than the rows still in memory. The only state the tests
 * share is the database, and they use fixed ids such as client 11, payment method 1 and articles
 * 4243 and 4244.
 */
using System.Linq;
using System.Xml;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Xunit;

namespace TelleZo.Tests.Wizard
{
    /// <summary>
    /// The business calls the quote wizard (TelleZo.Assistent, a WPF window) makes: the price of a
    /// line for its sizes, the quote it saves, the drawing it leaves in an article.
    /// </summary>
    public class WizardTests
    {
        /// <summary>
        /// A two-leaf window model of 1000 by 1200. It is stored as a quote line's Imatge and
        /// compared there by exact string equality, and stored as an article's Imatge and parsed as
        /// XML there.
        /// </summary>
        const string Drawing = "<Modelo><Name>V2</Name><TipoModelo>Ventana</TipoModelo><TipoApertura>Practicable</TipoApertura><NumeroHojas>2</NumeroHojas>"
            + "<Dimensiones><X>1000</X><Y>1200</Y><Z>0</Z></Dimensiones><RegisterPoligons /></Modelo>";

        public WizardTests()
        {
            // xUnit creates a new instance of the class for each fact, so the database is ensured
            // before every test.
            TestDatabase.Ensure();
        }

        /// <summary>
        /// Creates and saves an article with the given reference, material type and calculation
        /// type, and returns its new id; a false return from create or save fails the calling test.
        /// </summary>
        static long NewArticle(string referencia, Article.TipusMaterial tipus, Article.TipoCalculo calcul)
        {
            Article gestor = new Article();
            Assert.True(gestor.CreateNewMainObject(referencia));
            gestor.FilaArticle.Id_TipusMaterial = (short)tipus;
            gestor.FilaArticle.Id_TipusCalcul = (int)calcul;
            Assert.True(gestor.Save());
            return gestor.FilaArticle.Id_Article;
        }

        /// <summary>A glass priced per m² costs its surface: 1200 x 1000 mm at 50 is 60 (CalculPreuLineaDocument, FillVidrePreu).</summary>
        [Fact]
        public void AGlassLineIsPricedByTheSizesOfTheWindow()
        {
            // A cost tariff, so the price rows added below are cost prices that getPreuArticle can
            // look up by this tariff's id.
            Tarifa cost = new Tarifa();
            cost.CreateNewMainObject();
            cost.FilaTarifa.Nom = "Coste asistente";
            cost.FilaTarifa.Cost = true;
            Assert.True(cost.Save());
            long id = NewArticle("VIDRE-M2", Article.TipusMaterial.Vidre, Article.TipoCalculo.Superficie);
            Article gestor = new Article();
            // Reloads the saved article so the price row is added to its dataset; the article is
            // new and has no price rows yet, so index 0 is the row just added.
            gestor.fillArticle(id, true);
            gestor.AddNewArticleTarifa(id);
            DSFamiliesArticles.ArticlesTarifesRow preu = gestor.DataSet.ArticlesTarifes[0];
            preu.Id_Tarifa = cost.FilaTarifa.Id_Tarifa;
            preu.Id_Proveidor = 604;
            preu.Id_GrupColors = 6;
            preu.PrecioCost = 50;
            Assert.True(gestor.Save());

            // Trace of the expected price: 1200 x 1000 mm is 1.2 m², and 1.2 m² at a cost of 50 is
            // 60. The assertions expect the sale price to equal the cost price here.
            PreuArticle calculat = new CalculPreuArticle().getPreuArticle(id, cost.FilaTarifa.Id_Tarifa, 604, 11, null, 6, 1200m, 1000m);
            Assert.Equal(60m, calculat.PreuCost);
            Assert.Equal(60m, calculat.PreuVenda);
        }

        /// <summary>
        /// A window model priced per m² in two colour groups with the VAT as the program holds it (a
        /// fraction): the chosen colour's group and the sizes price it (CalculPreuLineaDocument), and
        /// the quote of two saves the header totals as "create quote" writes them
        /// (GeneratePressupostVenda): base, VAT and withholding of the quantity, total of them.
        /// </summary>
        [Fact]
        public void AWindowPricedByColourGroupAndSizesIsSavedWithTheVatOfItsQuantity()
        {
            Tarifa cost = new Tarifa();
            cost.CreateNewMainObject();
            cost.FilaTarifa.Nom = "Coste ventanas";
            cost.FilaTarifa.Cost = true;
            Assert.True(cost.Save());
            Sys.CoreGestor.BLL.TipusIva.TipusIva iva = new Sys.CoreGestor.BLL.TipusIva.TipusIva();
            iva.CreateNewMainObject();
            iva.FilaTipusIva.Nom = "General ventanas";
            // VAT is held as a fraction, so 21% is 0.21, and it multiplies amounts directly below.
            iva.FilaTipusIva.Percentatge = 0.21m;
            Assert.True(iva.Save());
            long id = NewArticle("VENTANA-M2", Article.TipusMaterial.Model, Article.TipoCalculo.Superficie);
            Article gestor = new Article();
            gestor.fillArticle(id, true);
            gestor.FilaArticle.Id_TipusIva = iva.FilaTipusIva.Id_TipusIva;
            // Adds one price row per colour group: group 7 goes to row 0 at 100 and group 8 to row
            // 1 at 120. Asking for group 8 must then return the 120 row and not the first one.
            for (int grup = 7; grup <= 8; grup++)
            {
                gestor.AddNewArticleTarifa(id);
                DSFamiliesArticles.ArticlesTarifesRow preu = gestor.DataSet.ArticlesTarifes[grup - 7];
                preu.Id_Tarifa = cost.FilaTarifa.Id_Tarifa;
                preu.Id_Proveidor = 605;
                preu.Id_GrupColors = grup;
                preu.PrecioCost = grup == 7 ? 100 : 120;
            }
            Assert.True(gestor.Save());

            // 1200 x 1000 mm of group 8: 1.2 m² at 120 is 144.
            PreuArticle calculat = new CalculPreuArticle().getPreuArticle(id, cost.FilaTarifa.Id_Tarifa, 605, 11, null, 8, 1200m, 1000m);
            Assert.Equal(144m, calculat.PreuVenda);
            // The line's VAT comes from the VAT type set on the article.
            Assert.Equal(0.21m, calculat.PercentatgeIva);

            // getGestor returns the base document type, so it is cast to reach the quote-specific
            // members.
            PressupostVenda pressupost = (PressupostVenda)Sys.CoreGestor.BLL.Documents.Document.getGestor(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.Pressupost_Venda);
            Assert.True(pressupost.CreateNewPressupost(5, 0, string.Empty));
            DSDocuments.DocumentsRow document = pressupost.DataSet.Documents[0];
            document.Id_Numeracio = 1;
            document.NumeroDocument = "P-ASIST-3";
            pressupost.FilaPressupost["Id_Client"] = 11L;
            pressupost.FilaPressupost["Id_FormaPagament"] = 1;
            // The header totals are computed here, so the test checks that Save keeps them
            // exactly. Trace: base 144 x 2 = 288; VAT 288 x 0.21 = 60.48; withholding 288 x 0.15 =
            // 43.2; total 288 + 60.48 - 43.2 = 305.28.
            decimal totalbase = calculat.PreuVenda, quantitat = 2, retencio = 0.15m;
            document.ImportIVA = totalbase * quantitat * iva.FilaTipusIva.Percentatge;
            document.ImportBaseModificat = totalbase * quantitat;
            document.ImportRetencio = document.ImportBaseModificat * retencio;
            document.Import = document.ImportBaseModificat + document.ImportIVA - document.ImportRetencio;
            Assert.True(pressupost.Save(pressupost.DataSet));

            // A new gestor loaded by the document id, so the four amounts come from the database.
            PressupostVenda llegit = new PressupostVenda();
            llegit.fillPressupostByDocument(document.Id_Document);
            Assert.Equal(288m, llegit.FilaDocument.ImportBaseModificat);
            Assert.Equal(60.48m, llegit.FilaDocument.ImportIVA);
            Assert.Equal(43.2m, llegit.FilaDocument.ImportRetencio);
            Assert.Equal(305.28m, llegit.FilaDocument.Import);
        }

        /// <summary>
        /// The quote is made when the wizard opens (LoadDocumentModel), gets its numbering, client,
        /// drawing and material lines when "create quote" is pressed (GeneratePressupostVenda) and is
        /// read back by its Id_Document (NumPresupuestoCreado), as the document editor opens it.
        /// </summary>
        [Fact]
        public void TheWizardSavesAQuoteWithItsLineAndMaterials()
        {
            PressupostVenda gestor = (PressupostVenda)Sys.CoreGestor.BLL.Documents.Document.getGestor(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.Pressupost_Venda);
            Assert.True(gestor.CreateNewPressupost(5, 0, string.Empty));
            DSDocuments ds = gestor.DataSet;
            // The new line is linked to the quote before it is added, and its id in the dataset is
            // what links the content row created below.
            DSDocuments.PressupostosVendaLiniesRow linia = ds.PressupostosVendaLinies.NewPressupostosVendaLiniesRow();
            linia.Id_PressupostVenda = gestor.FilaPressupost.Id_PressupostVenda;
            ds.PressupostosVendaLinies.AddPressupostosVendaLiniesRow(linia);

            ds.Documents[0].Id_Numeracio = 1;
            ds.Documents[0].NumeroDocument = "P-ASIST-1";
            gestor.FilaPressupost["Id_Client"] = 11L;
            gestor.FilaPressupost["Id_FormaPagament"] = 1;
            linia["Posicio"] = 1;
            linia["Quantitat"] = 2m;
            linia["Imatge"] = Drawing;
            linia["Wizard"] = true;
            // Creates a content row for this line with article 4243 and returns it, so its
            // material and calculation types can be set.
            System.Data.DataRow content = gestor.newRowLineaContent(ds, linia.Id_PressupostVendaLinia, 4243);
            content["Id_TipusMaterial"] = (short)Article.TipusMaterial.Vidre;
            content["Id_TipusCalcul"] = (short)Article.TipoCalculo.Superficie;
            // Saving the whole dataset stores the header, the line and its content together; the
            // read-back then matches the content to the line by Id_PressupostVendaLinia.
            Assert.True(gestor.Save(ds));
            long idDocument = ds.Documents[0].Id_Document;
            Assert.True(idDocument > 0);

            PressupostVenda editor = new PressupostVenda();
            editor.fillPressupostByDocument(idDocument);
            Assert.Equal("P-ASIST-1", editor.FilaDocument.NumeroDocument);
            DSDocuments.PressupostosVendaLiniesRow llegida = editor.DataSet.PressupostosVendaLinies.Single();
            Assert.True(llegida.Wizard);
            Assert.Equal(Drawing, llegida.Imatge);
            Assert.Equal((int)Article.TipusMaterial.Vidre, editor.DataSet.PressupostosVendaLiniesContent.Single(c => c.Id_PressupostVendaLinia == llegida.Id_PressupostVendaLinia)["Id_TipusMaterial"]);
        }

        /// <summary>
        /// Accepting the wizard on a line of a quote open in the document editor (BtnContinuar)
        /// replaces the line's material lines by the wizard's; the editor then saves the quote.
        /// </summary>
        [Fact]
        public void AcceptingTheWizardOnALineReplacesItsMaterials()
        {
            // The quote from the documents tests is read back and its first line is used, so that
            // quote must have at least one line.
            long idDocument = TelleZo.Tests.Documents.DocumentsVendaTests.NewQuote("P-ASIST-2");
            PressupostVenda editor = new PressupostVenda();
            editor.fillPressupostByDocument(idDocument);
            // Table and column names come from the document definition, as the editor uses them,
            // rather than from the typed tables; Rows.Find looks the line up by primary key.
            var definicio = Sys.CoreGestor.BLL.Documents.Document.getPropertiesDefinition(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.Pressupost);
            System.Data.DataRow linia = editor.DataSet.Tables[definicio.LiniesName].Rows.Find(editor.DataSet.PressupostosVendaLinies[0].Id_PressupostVendaLinia);
            long idLinia = (long)linia[definicio.IdLiniesTableName];

            linia["Wizard"] = true;
            // Deleting marks the line's old content rows, so Save removes them. The Single call on
            // the read-back then proves that only the new row for article 4244 remains.
            foreach (System.Data.DataRow row in editor.DataSet.Tables[definicio.LiniesContentName].Select(definicio.IdLiniesTableName + " = " + idLinia))
                row.Delete();
            editor.newRowLineaContent(editor.DataSet, idLinia, 4244)["Id_TipusMaterial"] = (short)Article.TipusMaterial.Tapajunts;
            Assert.True(editor.Save(editor.DataSet));

            PressupostVenda llegit = new PressupostVenda();
            llegit.fillPressupostByDocument(idDocument);
            DSDocuments.PressupostosVendaLiniesContentRow content = llegit.DataSet.PressupostosVendaLiniesContent.Single(c => c.Id_PressupostVendaLinia == idLinia);
            Assert.Equal(4244, content.Id_Article);
            Assert.True(llegit.DataSet.PressupostosVendaLinies.Single(l => l.Id_PressupostVendaLinia == idLinia).Wizard);
        }

        /// <summary>
        /// Accepting the wizard on a line of an invoice writes its material lines with the cost VAT
        /// included (MappingMaterialItemToLineaContent), which the invoice keeps.
        /// </summary>
        [Fact]
        public void AnInvoiceLineKeepsTheCostWithVatOfItsMaterials()
        {
            FacturaVenda gestor = new FacturaVenda();
            // A saved invoice is needed because the read-back below loads it by its Id_Document.
            Assert.True(gestor.CreateNewFactura(5, 1, "F-ASIST-1"));
            DSDocuments ds = gestor.DataSet;
            DSDocuments.FacturesVendaLiniesRow linia = ds.FacturesVendaLinies.NewFacturesVendaLiniesRow();
            linia.Id_FacturaVenda = gestor.FilaFactura.Id_FacturaVenda;
            ds.FacturesVendaLinies.AddFacturesVendaLiniesRow(linia);
            System.Data.DataRow content = gestor.newRowLineaContent(ds, linia.Id_FacturaVendaLinia, 4243);
            // The cost with VAT included is set directly on the content row; the read-back checks
            // it is stored unchanged.
            content["PreuCostIvaInclos"] = 121m;
            content["Id_TipusMaterial"] = (short)Article.TipusMaterial.Vidre;
            Assert.True(gestor.Save(ds));

            FacturaVenda llegit = new FacturaVenda();
            llegit.fillFacturaByDocument(ds.Documents[0].Id_Document);
            // Single also checks that the invoice holds exactly one content row.
            Assert.Equal(121m, llegit.DataSet.FacturesVendaLiniesContent.Single()["PreuCostIvaInclos"]);
        }

        /// <summary>The drawing designed for an article is its Imatge, read back whole by the wizard (LoadModelArticle).</summary>
        [Fact]
        public void TheDrawingOfAnArticleIsKeptAsXml()
        {
            // The calculation type plays no part here; only the Imatge column is checked.
            long id = NewArticle("VENTANA-DIBUIX", Article.TipusMaterial.Model, Article.TipoCalculo.Taula);
            Article gestor = new Article();
            gestor.fillArticle(id, true);
            gestor.FilaArticle.Imatge = Drawing;
            Assert.True(gestor.Save());

            Article wizard = new Article();
            // Loads the article with its image and without price info. Parsing it as XML checks
            // that the stored text comes back whole and well formed;
            // DocumentElement["NumeroHojas"] is the first child element of that name.
            wizard.fillArticleSensePreuInfoAmbImatge(id, false);
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(wizard.FilaArticle.Imatge);
            Assert.Equal("Modelo", xml.DocumentElement.Name);
            Assert.Equal("2", xml.DocumentElement["NumeroHojas"].InnerText);
        }
    }
}
