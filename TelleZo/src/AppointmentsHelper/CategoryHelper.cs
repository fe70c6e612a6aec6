/*
 * Holds the fixed agenda categories in one static list shared by the process; CalendarManager
 * matches stored names against it.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Telerik.Windows.Controls.Scheduler;

namespace TelleZo.AppointmentsHelper
{
    /// <summary>The categories an appointment of the agenda can have.</summary>
    public static class CategoryHelper
    {
        private static readonly List<Category> _categories = new List<Category>();

        public static IList<Category> Categories
        {
            get { return _categories; }
        }

        public static void InitializeCategories()
        {
            // Later calls return early, so the four categories are never added twice.
            if (_categories.Count > 0) return;
            _categories.Add(new Category("Visita", Brushes.LightGreen));
            _categories.Add(new Category("Medicion", Brushes.LightBlue));
            _categories.Add(new Category("Instalacion", Brushes.Orange));
            _categories.Add(new Category("Llamada", Brushes.Khaki));
        }
    }
}
