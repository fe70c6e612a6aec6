/*
 * Saves one audit entry and reads it back by the number 4242, which is given in the same argument
 * position when the entry is created.
 */
using Sys.CoreGestor.BLL.Auditoria;
using Xunit;

namespace TelleZo.Tests.Security
{
    public class AuditoriaTests
    {
        public AuditoriaTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void APriceChangeEntryIsReadBackByItsArticle()
        {
            Auditoria auditoria = new Auditoria();
            Assert.True(auditoria.CreateNewMainObject("Increment ArticleTarifa", "Increment 10 %", "ArticleTarifa", "PreuVenda", 4242, 7, null, 3, null, 5, 2, 1, "10", "11", ""));
            Assert.True(auditoria.Save());

            Auditoria historial = new Auditoria();
            historial.FillById(4242);
            // Assert.Single requires exactly one entry with that number in the run's database.
            Assert.Equal("Increment ArticleTarifa", Assert.Single(historial.DataSet.Auditoria).TipusEvent);
        }
    }
}
