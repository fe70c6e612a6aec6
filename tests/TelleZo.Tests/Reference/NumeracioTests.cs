/*
 * Tests that a document numbering series is saved, is listed by its document type, and can have
 * its counter moved on by a later save.
 */
using System.Linq;
using Sys.CoreGestor.BLL.Numeracions;
using Xunit;

namespace TelleZo.Tests.Reference
{
    public class NumeracioTests
    {
        public NumeracioTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void CreateASeriesAndMoveItsCounterOn()
        {
            Numeracio gestor = new Numeracio();
            Assert.True(gestor.CreateNewMainObject());
            gestor.FilaNumeracio.Nom = "Clients test";
            gestor.FilaNumeracio.TipusDocument = (short)Numeracio.TipusNumeracio.Client;
            gestor.FilaNumeracio.Lletres = "C";
            // The counter is stored as text, so its leading zeros survive: "C" plus "00041" reads
            // back as "C00041".
            gestor.FilaNumeracio.Numeracio = "00041";
            Assert.True(gestor.Save());
            int id = gestor.FilaNumeracio.Id_Numeracio;

            // The client editor finds the series by type, then takes its number and moves it on.
            Numeracio other = new Numeracio();
            other.fillAllNumeracions();
            Assert.Contains(other.DataSet.Numeracions, r => r.Id_Numeracio == id && r.TipusDocument == (short)Numeracio.TipusNumeracio.Client);
            other.fillNumeracio(id);
            Assert.True(other.Loaded);
            // Numeros was never set, so it reads back as null.
            Assert.True(other.FilaNumeracio.IsNumerosNull());
            Assert.Equal("C00041", other.FilaNumeracio.Lletres + other.FilaNumeracio.Numeracio);
            // The caller works out the next value itself. The test then checks the stored text is
            // exactly "00042".
            other.FilaNumeracio.Numeracio = "00042";
            Assert.True(other.Save());

            Numeracio third = new Numeracio();
            third.fillNumeracio(id);
            Assert.Equal("00042", third.FilaNumeracio.Numeracio);
        }
    }
}
