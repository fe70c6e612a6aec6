/*
 * Shows a message box for each appointment whose reminder time has come and whose start is still
 * ahead, recording it in a static set for the life of the process so it shows at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls.Scheduler;

namespace TelleZo.AppointmentsHelper
{
    /// <summary>Shows the reminders that are due, once each.</summary>
    public static class CalendarPopUps
    {
        private static readonly HashSet<object> _shown = new HashSet<object>();

        public static void ShowPopUps(IEnumerable<object> appointments)
        {
            DateTime now = DateTime.Now;
            foreach (Appointment appointment in appointments.OfType<Appointment>().ToList())
            {
                int? minuts = CalendarManager.MinutsAvisOf(appointment);
                // Keyed by UniqueId, or by the object itself while unsaved.
                object key = appointment.UniqueId ?? appointment;
                if (minuts == null || appointment.Start < now || _shown.Contains(key)) continue;
                // E.g. a start of 10:00 with 15 minutes shows from 9:45 until 10:00.
                if (appointment.Start.AddMinutes(-minuts.Value) <= now)
                {
                    _shown.Add(key);
                    MessageBox.Show(Application.Current.MainWindow, appointment.Start.ToString("g") + Environment.NewLine + appointment.Subject,
                        "Agenda", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }
    }
}
