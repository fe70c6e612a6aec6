/*
 * Tests the chain of VAT types, in which a newer type names the one it replaces through
 * Id_TipusIvaPrecedent. Create saves a type and returns its key. The first test follows the chain
 * forward from the expired type to its successor and one step further, where nothing is found. The
 * second shows that a type with a successor cannot be deleted.
 */
using System;
using System.Data;
using Xunit;
using TipusIvaGestor = Sys.CoreGestor.BLL.TipusIva.TipusIva;

namespace TelleZo.Tests.Reference
{
    public class TipusIvaTests
    {
        public TipusIvaTests()
        {
            TestDatabase.Ensure();
        }

        /// <summary>
        /// The end date and the predecessor are set only when given, so otherwise they stay null. A
        /// null end date marks a type as still current.
        /// </summary>
        private static int Create(string nom, decimal percentatge, DateTime inici, DateTime? fi, int? precedent)
        {
            TipusIvaGestor gestor = new TipusIvaGestor();
            gestor.CreateNewMainObject();
            gestor.FilaTipusIva.Nom = nom;
            gestor.FilaTipusIva.Percentatge = percentatge;
            gestor.FilaTipusIva.FechaInicio = inici;
            if (fi.HasValue) gestor.FilaTipusIva.FechaFin = fi.Value;
            if (precedent.HasValue) gestor.FilaTipusIva.Id_TipusIvaPrecedent = precedent.Value;
            Assert.True(gestor.Save());
            return gestor.FilaTipusIva.Id_TipusIva;
        }

        [Fact]
        public void AnExpiredTypeLeadsToItsReplacement()
        {
            int vell = Create("General 18", 18m, new DateTime(2010, 7, 1), new DateTime(2012, 8, 31), null);
            // This is saved at 20 and corrected below to 21 through a reload and a second save, so
            // the successor lookup later has to return the saved value.
            int nou = Create("General 21", 20m, new DateTime(2012, 9, 1), null, vell);

            TipusIvaGestor gestor = new TipusIvaGestor();
            gestor.fillTipusIva(nou);
            Assert.True(gestor.FilaTipusIva.IsFechaFinNull());
            gestor.FilaTipusIva.Percentatge = 21m;
            Assert.True(gestor.Save());

            // The documents' walk: from the expired type to the one that replaces it, and no further.
            gestor.fillTipusIva(vell);
            // The end date of 31 August 2012 lies in the past, so the old type counts as expired.
            Assert.True(gestor.FilaTipusIva.FechaFin < DateTime.Today);
            // The lookup finds the type whose predecessor is the given key, here the new type at
            // 21.
            gestor.fillTipuIvaBySucesor(gestor.FilaTipusIva.Id_TipusIva);
            Assert.True(gestor.Loaded);
            Assert.Equal(nou, gestor.FilaTipusIva.Id_TipusIva);
            Assert.Equal(21m, gestor.FilaTipusIva.Percentatge);
            // No type names the new one as its predecessor, so nothing loads and the walk stops.
            gestor.fillTipuIvaBySucesor(nou);
            Assert.False(gestor.Loaded);
        }

        [Fact]
        public void ATypeThatANewerOneReplacesIsNotDeleted()
        {
            int vell = Create("Reduit 8", 8m, new DateTime(2010, 7, 1), new DateTime(2012, 8, 31), null);
            Create("Reduit 10", 10m, new DateTime(2012, 9, 1), null, vell);

            TipusIvaGestor gestor = new TipusIvaGestor();
            gestor.fillTipusIva(vell);
            gestor.FilaTipusIva.Delete();
            // The newer type still names this one as its predecessor, so the delete is refused and
            // the row goes back to Unchanged.
            Assert.False(gestor.Save());
            Assert.Equal(DataRowState.Unchanged, gestor.FilaTipusIva.RowState);

            TipusIvaGestor other = new TipusIvaGestor();
            // A separate gestor still finds the type, so the database row survives.
            other.fillTipusIva(vell);
            Assert.True(other.Loaded);
        }
    }
}
