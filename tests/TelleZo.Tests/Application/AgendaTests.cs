/*
 * Checks one appointment's round trip for user 77. One Agenda manager creates and saves it. A
 * second manager finds it among the user's appointments by the key assigned on save and changes
 * its end. The first manager reloads to see that change, then deletes it.
 */
using System;
using Sys.CoreGestor.BLL.Agenda;
using Sys.CoreGestor.DAL.Agenda;
using Xunit;

namespace TelleZo.Tests.Application
{
    public class AgendaTests
    {
        public AgendaTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void AddEditAndDeleteAnAppointmentOfAUser()
        {
            DateTime inici = new DateTime(2026, 12, 14, 9, 0, 0);
            Agenda gestor = new Agenda();
            Assert.True(gestor.CreateNewMainObject(77, "Medir ventanas", inici, inici.AddHours(1)));
            gestor.FilaAgenda.Avis = "15";
            Assert.True(gestor.Save());
            long id = gestor.FilaAgenda.Id_Agenda;

            Agenda other = new Agenda();
            other.fillAgendaByUsuari(77);
            Assert.True(other.Loaded);
            Assert.Equal("Medir ventanas", ((DSAgenda)other.DataSet).Agenda.FindById_Agenda(id).Assumpte);

            other.fillAgenda(id);
            other.FilaAgenda.Fi = inici.AddHours(2);
            Assert.True(other.Save());
            gestor.fillAgenda(id);
            Assert.Equal(inici.AddHours(2), gestor.FilaAgenda.Fi);

            gestor.FilaAgenda.Delete();
            Assert.True(gestor.Save());
            other.fillAgenda(id);
            // Once the deletion is saved, loading the same key leaves the manager not Loaded.
            Assert.False(other.Loaded);
        }
    }
}
