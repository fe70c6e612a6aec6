// Stand-in for Telerik UI for WPF, written from the program's callers: the (legacy) RadScheduler and its
// appointment collections, resource types and view definitions. It holds the appointments; it draws no calendar.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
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
        public RangeCollection<object> Appointments { get; } = new RangeCollection<object>();
        public IEnumerable AppointmentsSource { get; set; }
        public DataTemplate AppointmentTemplate { get; set; }
        public RangeCollection<object> Categories { get; } = new RangeCollection<object>();
        public SchedulerViewDefinition DayViewDefinition { get; set; } = new SchedulerViewDefinition();
        public SchedulerViewDefinition WeekViewDefinition { get; set; } = new SchedulerViewDefinition();
        public RangeCollection<ResourceType> ResourceTypes { get; } = new RangeCollection<ResourceType>();
        public TimeSlot SelectedTimeSlot { get; set; }
        public SchedulerViewMode ViewMode { get; set; }

        public event EventHandler<AppointmentAddedEventArgs> AppointmentAdded;
        public event EventHandler<AppointmentEditedEventArgs> AppointmentEdited;
        public event EventHandler<AppointmentDeletedEventArgs> AppointmentDeleted;
    }
}
