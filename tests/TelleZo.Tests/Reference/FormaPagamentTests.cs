/*
 * Tests payment methods, their instalments and the payment types they belong to, all against the
 * shared test database. CreateTipus saves a type and returns its key, so that a method can point
 * at it. One test saves a method together with its instalments, reloads it, changes it and reloads
 * it again. The other shows that a type cannot be deleted while a method uses it, but can be once
 * it is unused.
 */
using System.Linq;
using Sys.CoreGestor.BLL.FormesPagaments;
using Sys.CoreGestor.DAL.FormesPagaments;
using Xunit;
using TipusFormaPagamentGestor = Sys.CoreGestor.BLL.TipusFormaPagament.TipusFormaPagament;

namespace TelleZo.Tests.Reference
{
    public class FormaPagamentTests
    {
        public FormaPagamentTests()
        {
            TestDatabase.Ensure();
        }

        /// <summary>
        /// Saves a payment type with the given code, marked Remesable, and returns its stored key.
        /// </summary>
        private static int CreateTipus(string codi)
        {
            TipusFormaPagamentGestor gestor = new TipusFormaPagamentGestor();
            gestor.CreateNewMainObject();
            gestor.FilaTipusFormaPagament.Codi = codi;
            gestor.FilaTipusFormaPagament.Descripcio = "Rebut domiciliat";
            gestor.FilaTipusFormaPagament.Remesable = true;
            Assert.True(gestor.Save());
            return gestor.FilaTipusFormaPagament.Id_TipusFormaPagament;
        }

        [Fact]
        public void APaymentMethodIsSavedWithItsInstalments()
        {
            int tipus = CreateTipus("RD");

            // As the editor does: the instalments of a new method carry its temporary key.
            FormaPagament gestor = new FormaPagament();
            gestor.CreateNewMainObject();
            gestor.FilaFormaPagament.Id_TipusFormaPagament = tipus;
            gestor.FilaFormaPagament.Codi = "3060";
            gestor.FilaFormaPagament.NomFormaPagament = "30 i 60 dies";
            foreach (int dies in new[] { 30, 60 })
            {
                DSFormesPagaments.FormesPagamentsTerminisRow termini = gestor.DataSet.FormesPagamentsTerminis.NewFormesPagamentsTerminisRow();
                termini.Id_FormaPagament = gestor.FilaFormaPagament.Id_FormaPagament;
                // Each of the two instalments takes 0.5, so together they come to 1.0.
                termini.TantxCent = 0.5m;
                termini.Dies = dies;
                gestor.DataSet.FormesPagamentsTerminis.AddFormesPagamentsTerminisRow(termini);
            }
            // One save stores both the method and its instalments.
            Assert.True(gestor.Save());
            int id = gestor.FilaFormaPagament.Id_FormaPagament;

            FormaPagament other = new FormaPagament();
            other.fillFormaPagament(id);
            Assert.True(other.Loaded);
            // The instalments read back in the order 30, then 60.
            Assert.Equal(new[] { 30, 60 }, other.DataSet.FormesPagamentsTerminis.Select(t => t.Dies).ToArray());
            // Every instalment holds the stored key, so the save replaced the temporary key the
            // rows were given.
            Assert.All(other.DataSet.FormesPagamentsTerminis, t => Assert.Equal(id, t.Id_FormaPagament));
            other.FilaFormaPagament.DteAviatPagament = 2m;
            // A header field change and the removal of the 60-day instalment go through in one
            // save. The third reload shows both: a discount of 2 and one instalment left.
            other.DataSet.FormesPagamentsTerminis[1].Delete();
            Assert.True(other.Save());

            FormaPagament third = new FormaPagament();
            third.fillFormaPagament(id);
            Assert.Equal(2m, third.FilaFormaPagament.DteAviatPagament);
            Assert.Equal(1, third.DataSet.FormesPagamentsTerminis.Count);
        }

        [Fact]
        public void APaymentTypeIsDeletedOnlyWhenNoMethodHasIt()
        {
            int usat = CreateTipus("TR");
            FormaPagament metode = new FormaPagament();
            metode.CreateNewMainObject();
            metode.FilaFormaPagament.Id_TipusFormaPagament = usat;
            metode.FilaFormaPagament.NomFormaPagament = "Transferència";
            Assert.True(metode.Save());

            TipusFormaPagamentGestor gestor = new TipusFormaPagamentGestor();
            gestor.fillTipusFormaPagament(usat);
            gestor.FilaTipusFormaPagament.Delete();
            // The type is still used by the method saved above, so the save fails.
            Assert.False(gestor.Save());
            // Reloading from the database still finds code "TR", which shows the refused delete
            // left the row stored.
            gestor.fillTipusFormaPagament(usat);
            Assert.Equal("TR", gestor.FilaTipusFormaPagament.Codi);

            // "EF" has no method pointing at it, so its delete is accepted.
            int lliure = CreateTipus("EF");
            TipusFormaPagamentGestor other = new TipusFormaPagamentGestor();
            other.fillTipusFormaPagament(lliure);
            other.FilaTipusFormaPagament.Delete();
            Assert.True(other.Save());
            other.fillAllTipusFormaPagament();
            // After the full list is reloaded, the deleted key is no longer in it.
            Assert.Null(other.DataSet.TipusFormaPagament.FindById_TipusFormaPagament(lliure));
        }
    }
}
