// Stand-in for Telerik UI for WPF, written from the program's callers: the (legacy) RadScheduler and its
// appointment collections, resource types and view definitions. It holds the appointments and shows them as a
// list (start, subject) with add, edit and delete; it draws no calendar.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.Scheduler;

namespace Telerik.Windows.Controls.Scheduler
{
    public class ResourceType
    {
        public string Name { get; set; }
        public RangeCollection<object> Resources { get; } = new RangeCollection<object>();
    }

    public class Resource
    {
        public Resource() { }

        public Resource(string resourceName, string resourceType)
        {
            ResourceName = resourceName;
            ResourceType = resourceType;
        }

        public string ResourceName { get; set; }
        public string ResourceType { get; set; }
        public string DisplayName { get; set; }
    }

    public class Category
    {
        public Category() { }

        public Category(string categoryName, System.Windows.Media.Brush categoryBrush)
        {
            CategoryName = categoryName;
            CategoryBrush = categoryBrush;
        }

        public string CategoryName { get; set; }
        public string DisplayName { get; set; }
        public System.Windows.Media.Brush CategoryBrush { get; set; }
    }

    public class Appointment
    {
        public object UniqueId { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public bool IsAllDayEvent { get; set; }
        public Category Category { get; set; }
        public RangeCollection<Resource> Resources { get; } = new RangeCollection<Resource>();
    }
}

namespace Telerik.Windows.Controls
{
    public class RangeCollection<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            foreach (T item in items) Add(item);
        }
    }

    public class SchedulerViewDefinition
    {
        public TimeSpan DayStartTime { get; set; }
        public TimeSpan DayEndTime { get; set; }
        public int VisibleDays { get; set; }
    }

    public class TimeSlot
    {
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
    }

    public enum SchedulerViewMode { Day, Week, Month, Timeline }

    public class AppointmentAddedEventArgs : EventArgs
    {
        public AppointmentAddedEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; private set; }
    }

    public class AppointmentEditedEventArgs : EventArgs
    {
        public AppointmentEditedEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; private set; }
    }

    public class AppointmentDeletedEventArgs : EventArgs
    {
        public AppointmentDeletedEventArgs(Appointment appointment) { Appointment = appointment; }
        public Appointment Appointment { get; private set; }
    }

    public class RadScheduler : Control
    {
        private IEnumerable _appointmentsSource;

        public RadScheduler()
        {
            Template = new ControlTemplate(typeof(RadScheduler)) { VisualTree = new FrameworkElementFactory(typeof(Border), "PART_Face") };
        }

        public RangeCollection<object> Appointments { get; } = new RangeCollection<object>();

        /// <summary>Setting the source gives its appointments to Appointments.</summary>
        public IEnumerable AppointmentsSource
        {
            get { return _appointmentsSource; }
            set
            {
                // In this stub the source is copied into Appointments once, when it is set. Items
                // later added to or removed from the source collection never reach Appointments,
                // whereas Telerik's scheduler follows a source that raises collection-change
                // notifications.
                _appointmentsSource = value;
                Appointments.Clear();
                Appointments.AddRange(value.Cast<object>());
            }
        }

        public DataTemplate AppointmentTemplate { get; set; }
        public RangeCollection<object> Categories { get; } = new RangeCollection<object>();
        /// <summary>
        /// In this stub ViewMode, SelectedTimeSlot and the Day and Week view definitions are only
        /// stored and read by nothing, so they change nothing shown. Telerik's scheduler uses them
        /// to choose and lay out its calendar views and to hold the slot the user selects.
        /// </summary>
        public SchedulerViewDefinition DayViewDefinition { get; set; } = new SchedulerViewDefinition();
        public SchedulerViewDefinition WeekViewDefinition { get; set; } = new SchedulerViewDefinition();
        public RangeCollection<ResourceType> ResourceTypes { get; } = new RangeCollection<ResourceType>();
        public TimeSlot SelectedTimeSlot { get; set; }
        public SchedulerViewMode ViewMode { get; set; }

        public event EventHandler<AppointmentAddedEventArgs> AppointmentAdded;
        public event EventHandler<AppointmentEditedEventArgs> AppointmentEdited;
        public event EventHandler<AppointmentDeletedEventArgs> AppointmentDeleted;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ((Border)GetTemplateChild("PART_Face")).Child = Face();
        }

        /// <summary>The appointments listed (start, then the AppointmentTemplate), the fields of the selected one
        /// (subject, start, end, a resource of each resource type) and Add / Edit / Delete, which raise
        /// AppointmentAdded / AppointmentEdited / AppointmentDeleted with the appointment.</summary>
        private UIElement Face()
        {
            FrameworkElementFactory start = new FrameworkElementFactory(typeof(TextBlock));
            start.SetBinding(TextBlock.TextProperty, new Binding("Start") { StringFormat = "g" });
            start.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 6, 0));
            FrameworkElementFactory subject = new FrameworkElementFactory(typeof(ContentPresenter));
            subject.SetBinding(ContentPresenter.ContentProperty, new Binding());
            subject.SetValue(ContentPresenter.ContentTemplateProperty, AppointmentTemplate);
            FrameworkElementFactory item = new FrameworkElementFactory(typeof(StackPanel));
            item.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            item.AppendChild(start);
            item.AppendChild(subject);
            ListBox list = new ListBox { ItemsSource = Appointments, ItemTemplate = new DataTemplate { VisualTree = item } };

            TextBox subjectText = new TextBox();
            TextBox startText = new TextBox { Text = DateTime.Now.ToString("g") };
            TextBox endText = new TextBox { Text = DateTime.Now.AddHours(1).ToString("g") };
            List<ComboBox> resources = ResourceTypes.Select(t => new ComboBox { ItemsSource = t.Resources, DisplayMemberPath = "DisplayName" }).ToList();
            list.SelectionChanged += (s, e) =>
            {
                Appointment selected = list.SelectedItem as Appointment;
                if (selected == null) return;
                subjectText.Text = selected.Subject;
                startText.Text = selected.Start.ToString("g");
                endText.Text = selected.End.ToString("g");
                foreach (ComboBox combo in resources)
                    combo.SelectedItem = combo.Items.OfType<Resource>().FirstOrDefault(r => selected.Resources.Any(a => a.ResourceType == r.ResourceType && a.ResourceName == r.ResourceName));
            };
            // Gives the fields to the appointment (false when a date can't be read).
            Func<Appointment, bool> read = appointment =>
            {
                DateTime from, to;
                if (!DateTime.TryParse(startText.Text, out from) || !DateTime.TryParse(endText.Text, out to)) return false;
                appointment.Subject = subjectText.Text;
                appointment.Start = from;
                appointment.End = to;
                foreach (Resource chosen in resources.Select(c => c.SelectedItem).OfType<Resource>())
                {
                    foreach (Resource old in appointment.Resources.Where(r => r.ResourceType == chosen.ResourceType).ToList()) appointment.Resources.Remove(old);
                    appointment.Resources.Add(chosen);
                }
                return true;
            };

            Button add = new Button { Content = "Add" }, edit = new Button { Content = "Edit" }, delete = new Button { Content = "Delete" };
            add.Click += (s, e) =>
            {
                Appointment added = new Appointment();
                if (!read(added)) return;
                Appointments.Add(added);
                if (AppointmentAdded != null) AppointmentAdded(this, new AppointmentAddedEventArgs(added));
            };
            edit.Click += (s, e) =>
            {
                Appointment edited = list.SelectedItem as Appointment;
                if (edited == null || !read(edited)) return;
                list.Items.Refresh();
                if (AppointmentEdited != null) AppointmentEdited(this, new AppointmentEditedEventArgs(edited));
            };
            delete.Click += (s, e) =>
            {
                Appointment deleted = list.SelectedItem as Appointment;
                if (deleted == null) return;
                Appointments.Remove(deleted);
                if (AppointmentDeleted != null) AppointmentDeleted(this, new AppointmentDeletedEventArgs(deleted));
            };

            StackPanel fields = new StackPanel();
            Action<string, UIElement> field = (label, control) => { fields.Children.Add(new TextBlock { Text = label }); fields.Children.Add(control); };
            field("Subject", subjectText);
            field("Start", startText);
            field("End", endText);
            for (int i = 0; i < resources.Count; i++) field(ResourceTypes[i].Name, resources[i]);
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal };
            foreach (Button button in new[] { add, edit, delete }) buttons.Children.Add(button);
            fields.Children.Add(buttons);
            DockPanel.SetDock(fields, Dock.Bottom);
            DockPanel face = new DockPanel();
            face.Children.Add(fields);
            face.Children.Add(list);
            return face;
        }
    }
}
