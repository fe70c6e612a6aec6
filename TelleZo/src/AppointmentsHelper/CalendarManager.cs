/*
 * Bridges the scheduler's appointments and the agenda rows of the company database.
 * GetAppointments loads the logged-in user's rows and maps each one through ToAppointment. The
 * Added, Edited and Deleted handlers map scheduler changes back through ToRow and save them, using
 * a new Agenda gestor for each call. The reminder and the owning user travel as resources typed
 * Avisos and Usuaris. A category travels as a name matched against CategoryHelper.Categories, so
 * InitializeCategories must run before loading, or every appointment comes back without a
 * category. No state is kept between calls, and the current user is read again from the session
 * each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Scheduler;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.DAL.Agenda;
using Sys.CoreGestor.DAL.Empreses;
using TelleZo.Resources.idiomas;

namespace TelleZo.AppointmentsHelper
{
    /// <summary>
    /// The agenda's appointments, kept in the company database (Sys.CoreGestor.BLL.Agenda.Agenda): the
    /// logged-in user's appointments for the scheduler, and the scheduler's changes written back.
    /// An appointment's UniqueId is its Id_Agenda; its "Avisos" resource is the reminder, in minutes
    /// before the start, and its "Usuaris" resource the user it belongs to.
    /// </summary>
    public static class CalendarManager
    {
        public const string Avisos = "Avisos";
        public const string Usuaris = "Usuaris";

        /// <summary>
        /// The reminder choices offered by getRemindersList; MinutsAvisOf treats 0 as no reminder.
        /// </summary>
        private static readonly int[] MinutsAvis = { 0, 5, 15, 30, 60, 1440 };

        /// <summary>
        /// The session user's Id_UsuariEmpresa, used as the owner when rows are loaded and created.
        /// </summary>
        private static long CurrentUser
        {
            get { return UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa; }
        }

        public static List<Appointment> GetAppointments()
        {
            Sys.CoreGestor.BLL.Agenda.Agenda gestor = new Sys.CoreGestor.BLL.Agenda.Agenda();
            gestor.fillAgendaByUsuari(CurrentUser);
            // The gestor's DataSet is cast to DSAgenda to reach the typed Agenda table, and each
            // of its rows becomes one appointment.
            return ((DSAgenda)gestor.DataSet).Agenda.Select(ToAppointment).ToList();
        }

        /// <summary>The reminders an appointment can have: minutes before its start (0: none).</summary>
        public static List<Resource> getRemindersList()
        {
            // Each value becomes a reminder resource named by its number, e.g. 15 gives the name
            // "15" shown as "15 min", while 0 is shown as "-".
            return MinutsAvis.Select(m => new Resource(m.ToString(), Avisos) { DisplayName = m == 0 ? "-" : m + " min" }).ToList();
        }

        /// <summary>The users of the logged-in user's company.</summary>
        public static List<Resource> getUsersList()
        {
            // Users come from the administration database, filtered by the session user's company;
            // each becomes a Usuaris resource named by its Id_UsuariEmpresa, which ToRow parses
            // back into Id_Usuari.
            Usuari usuaris = new Usuari(Sys.CoreControls.CoreSettings.instance().AdministrationConnectionString);
            usuaris.fillUsuarisByEmpresa(UserSession.instance().CurrentUserGestor.FilaUsuari.Id_Empresa);
            return usuaris.DataSet.UsuarisEmpreses
                .Select(u => new Resource(u.Id_UsuariEmpresa.ToString(), Usuaris) { DisplayName = u.Login }).ToList();
        }

        public static void AppointmentAdded(object sender, AppointmentAddedEventArgs e)
        {
            Sys.CoreGestor.BLL.Agenda.Agenda gestor = new Sys.CoreGestor.BLL.Agenda.Agenda();
            // The row is created with owner, subject and times; only when that succeeds are the
            // other fields copied and saved.
            if (gestor.CreateNewMainObject(CurrentUser, e.Appointment.Subject, e.Appointment.Start, e.Appointment.End))
            {
                ToRow(e.Appointment, gestor.FilaAgenda);
                // The appointment gets the row's Id_Agenda as its UniqueId only after a successful
                // save; if the save fails, UniqueId keeps its earlier value.
                if (gestor.Save()) e.Appointment.UniqueId = gestor.FilaAgenda.Id_Agenda;
            }
        }

        public static void AppointmentEdited(object sender, AppointmentEditedEventArgs e)
        {
            Sys.CoreGestor.BLL.Agenda.Agenda gestor = Load(e.Appointment);
            // Nothing is written unless the gestor reports the row as loaded.
            if (gestor.Loaded)
            {
                ToRow(e.Appointment, gestor.FilaAgenda);
                gestor.Save();
            }
        }

        public static void AppointmentDeleted(object sender, AppointmentDeletedEventArgs e)
        {
            Sys.CoreGestor.BLL.Agenda.Agenda gestor = Load(e.Appointment);
            if (gestor.Loaded)
            {
                // Delete only marks the row; Save then writes the deletion.
                gestor.FilaAgenda.Delete();
                gestor.Save();
            }
        }

        /// <summary>
        /// An item of the appointment's context menu: an item named after a category gives the appointment
        /// that category.
        /// </summary>
        public static void ContextMenuItemClick(object sender, RadRoutedEventArgs e, ref RadScheduler scheduler)
        {
            System.Windows.Controls.HeaderedItemsControl item = e.OriginalSource as System.Windows.Controls.HeaderedItemsControl;
            Appointment appointment = item == null ? null : item.DataContext as Appointment;
            // The clicked item's header text is matched by name against the scheduler's own
            // categories, not CategoryHelper's list; no match, or a context that is not an
            // appointment, does nothing.
            Category category = appointment == null ? null : scheduler.Categories.OfType<Category>()
                .FirstOrDefault(c => c.CategoryName == Convert.ToString(item.Header));
            if (category != null)
            {
                appointment.Category = category;
                // Goes through the edit path, so the new category is saved at once.
                AppointmentEdited(scheduler, new AppointmentEditedEventArgs(appointment));
            }
        }

        private static Sys.CoreGestor.BLL.Agenda.Agenda Load(Appointment appointment)
        {
            Sys.CoreGestor.BLL.Agenda.Agenda gestor = new Sys.CoreGestor.BLL.Agenda.Agenda();
            // With no UniqueId the gestor is returned unfilled.
            if (appointment.UniqueId != null) gestor.fillAgenda(Convert.ToInt64(appointment.UniqueId));
            return gestor;
        }

        private static Appointment ToAppointment(DSAgenda.AgendaRow row)
        {
            Appointment appointment = new Appointment
            {
                UniqueId = row.Id_Agenda,
                Subject = row.Assumpte,
                Body = row.IsDescripcioNull() ? null : row.Descripcio,
                Start = row.Inici,
                End = row.Fi,
                IsAllDayEvent = row.TotElDia
            };
            // A stored name that is not among CategoryHelper.Categories leaves the appointment
            // without a category.
            if (!row.IsCategoriaNull()) appointment.Category = CategoryHelper.Categories.FirstOrDefault(c => c.CategoryName == row.Categoria);
            // A null Avis adds no reminder resource, so MinutsAvisOf later returns null.
            if (!row.IsAvisNull()) appointment.Resources.Add(new Resource(row.Avis, Avisos));
            appointment.Resources.Add(new Resource(row.Id_Usuari.ToString(), Usuaris));
            return appointment;
        }

        private static void ToRow(Appointment appointment, DSAgenda.AgendaRow row)
        {
            // A null subject is stored as an empty string.
            row.Assumpte = appointment.Subject ?? String.Empty;
            row.Descripcio = appointment.Body;
            row.Inici = appointment.Start;
            row.Fi = appointment.End;
            row.TotElDia = appointment.IsAllDayEvent;
            // A missing category or reminder resource clears its column; a missing user resource
            // leaves Id_Usuari unchanged, and a non-numeric user name makes Int64.Parse throw.
            if (appointment.Category == null) row.SetCategoriaNull(); else row.Categoria = appointment.Category.CategoryName;
            Resource avis = appointment.Resources.FirstOrDefault(r => r.ResourceType == Avisos);
            if (avis == null) row.SetAvisNull(); else row.Avis = avis.ResourceName;
            Resource usuari = appointment.Resources.FirstOrDefault(r => r.ResourceType == Usuaris);
            if (usuari != null) row.Id_Usuari = Int64.Parse(usuari.ResourceName);
        }

        /// <summary>The minutes before the start at which the appointment's reminder is due, or null.</summary>
        internal static int? MinutsAvisOf(Appointment appointment)
        {
            Resource avis = appointment.Resources.FirstOrDefault(r => r.ResourceType == Avisos);
            int minuts;
            // Null when there is no reminder resource, its name is not an integer, or the value is
            // 0 or less; e.g. "15" gives 15 and "0" gives null.
            return avis != null && Int32.TryParse(avis.ResourceName, out minuts) && minuts > 0 ? minuts : null;
        }
    }
}
