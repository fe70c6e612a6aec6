/*
 * Checks the ReportDades helpers that the print preview relies on. They cover line order and line
 * discounts from a delivery note, whether prices are printed, the company print settings read for
 * the logged-in session, and an amount written in words. Every test builds its own data except the
 * company one, which changes the configuration of the session user's company.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Sys.CoreControls;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.Empreses;
using Sys.CoreGestor.BLL.Security;
using TelleZo.Reports.Documents;
using Xunit;

namespace TelleZo.Tests.Documents
{
    /// <summary>What the print preview (ReportDocument) shows of a document, through ReportDades.</summary>
    public class ReportDocumentTests
    {
        public ReportDocumentTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void ADeliveryNoteIsPrintedWithItsLinesInPositionOrderAndItsLineDiscounts()
        {
            AlbaraVenda albara = new AlbaraVenda();
            // The delivery note is built from a quote made by the DocumentsVendaTests helper, so
            // it starts with that quote's lines.
            Assert.True(albara.CreateNewAlbaranFromComanda(DocumentsVendaTests.NewQuote("P-REP-1"), 5, 2, "A-REP-1"));
            long id = albara.FilaDocument.Id_Document;
            // The editor moves the second line to the top and gives it 10 % off.
            albara.DataSet.AlbaransVendaLinies[1].Posicio = 0;
            albara.DataSet.AlbaransVendaLinies[1].ImportUnitari = 100m;
            albara.DataSet.AlbaransVendaLinies[1].DescompteLinia = 0.1m;
            Assert.True(albara.Save());

            albara.fillAlbaranByDocument(id);
            List<DataRow> linies = ReportDades.Linies(albara.DataSet.AlbaransVendaLinies);
            Assert.Equal(new object[] { "Ventana 2", "Ventana 1" }, linies.Select(l => l["Descripcio"]));
            Assert.True(ReportDades.AmbDescomptes(linies));
            // 20 is the discount total expected over all the lines Linies returns.
            Assert.Equal(20m, ReportDades.DescompteLinies(linies));

            // The row is only deleted in the DataSet, with no save, and Linies is expected to
            // leave it out.
            linies[0].Delete();
            Assert.Equal(new object[] { "Ventana 1" }, ReportDades.Linies(albara.DataSet.AlbaransVendaLinies).Select(l => l["Descripcio"]));
        }

        [Fact]
        public void OnlyADeliveryNoteCanBePrintedWithoutPrices()
        {
            // The editor passes "not valued" for quotes, orders and invoices, which have no such option.
            Assert.False(ReportDades.AmbPreus(3, false));
            // Type 3 prints prices only when valued is passed, while types 1 and 4 print them
            // whatever the flag.
            Assert.True(ReportDades.AmbPreus(3, true));
            Assert.True(ReportDades.AmbPreus(1, false));
            Assert.True(ReportDades.AmbPreus(4, false));
        }

        [Fact]
        public void ThePrintCarriesTheDocumentConfigurationOfTheSessionsCompany()
        {
            string message = string.Empty;
            // DadesEmpresa reads the company of the logged-in user, so a login comes first. The
            // finally block logs off so later tests do not run under this session.
            Assert.True(UserSession.instance().Login("admin", "admin", ref message), message);
            try
            {
                // As ConfiguracioEmpresa saves it.
                using (Empresa empresa = new Empresa(CoreSettings.instance().AdministrationWriteConnectionString))
                {
                    empresa.fillEmpresa(UserSession.instance().CurrentUserGestor.FilaUsuari.Id_Empresa);
                    empresa.FilaEmpresaConf.LOPD = "Sus datos están protegidos.";
                    empresa.FilaEmpresaConf.RGBFooter = "#eaeaea";
                    Assert.True(empresa.Save());
                }

                ReportDades.Empresa albara = ReportDades.DadesEmpresa(3);
                Assert.Equal("Sus datos están protegidos.", albara.LOPD);
                Assert.Equal("#eaeaea", albara.RGBFooter);
            }
            finally
            {
                UserSession.instance().LogOff();
            }
        }

        [Fact]
        public void AReceiptGivesItsAmountInWords()
        {
            // Units and cents are written separately, with the cents after the word amb.
            Assert.Equal("dos mil trescents quaranta-tres € amb quaranta centims", ReportDades.ImportEnLletres(2343.40m));
        }
    }
}
