// Stand-in for Telerik UI for WPF, written from the program's callers: input controls (masked text box,
// date/time pickers, calendar, numeric up-down, colour selector).
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Telerik.Windows.Controls
{
    /// <summary>A text box whose typed Value follows its text (a number for MaskType Numeric).</summary>
    public class RadMaskedTextBox : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(object), typeof(RadMaskedTextBox),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((RadMaskedTextBox)d).OnValueChanged()));

        private bool _syncing;

        public RadMaskedTextBox()
        {
            TextChanged += (s, e) => OnTextChanged();
        }

        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        /// <summary>
        /// Mask is read only to spot a percent format; typed text is not checked against it,
        /// whereas Telerik's masked text box only accepts input that fits the mask.
        /// </summary>
        public string Mask { get; set; }
        public MaskType MaskType { get; set; }

        public event EventHandler<RadRoutedEventArgs> ValueChanged;

        // A percent mask (p, p2…) shows the value times 100 and keeps the typed percent as a fraction.
        private bool Percent
        {
            get { return MaskType == MaskType.Numeric && Mask != null && Mask.StartsWith("p", StringComparison.OrdinalIgnoreCase); }
        }

        private void OnValueChanged()
        {
            if (!_syncing)
            {
                _syncing = true;
                Text = Value == null ? string.Empty : Percent ? Convert.ToString(Convert.ToDecimal(Value) * 100, CultureInfo.CurrentCulture) : Convert.ToString(Value, CultureInfo.CurrentCulture);
                _syncing = false;
            }
            if (ValueChanged != null) ValueChanged(this, new RadRoutedEventArgs());
        }

        private void OnTextChanged()
        {
            if (_syncing) return;
            _syncing = true;
            if (MaskType == MaskType.Numeric)
            {
                decimal number;
                if (string.IsNullOrWhiteSpace(Text)) Value = null;
                else if (decimal.TryParse(Text, NumberStyles.Any, CultureInfo.CurrentCulture, out number)) Value = Percent ? number / 100 : number;
            }
            else
                Value = Text;
            _syncing = false;
        }
    }

    public enum InputMode { DatePicker, TimePicker, DateTimePicker }

    /// <summary>A date picker whose SelectedValue follows SelectedDate and that raises SelectionChanged.</summary>
    public class RadDateTimePicker : DatePicker
    {
        public static readonly DependencyProperty SelectedValueProperty = DependencyProperty.Register(
            "SelectedValue", typeof(DateTime?), typeof(RadDateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((RadDateTimePicker)d).SelectedDate = (DateTime?)e.NewValue));

        public RadDateTimePicker()
        {
            SelectedDateChanged += (s, e) =>
            {
                SelectedValue = SelectedDate;
                if (SelectionChanged != null)
                    SelectionChanged(this, new SelectionChangedEventArgs(System.Windows.Controls.Primitives.Selector.SelectionChangedEvent, e.RemovedItems, e.AddedItems));
            };
        }

        public DateTime? SelectedValue
        {
            get { return (DateTime?)GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        /// <summary>
        /// InputMode is only stored: the control is always a WPF date picker with no time part,
        /// whereas Telerik's picker shows a time or a date-and-time input for the other modes.
        /// </summary>
        public InputMode InputMode { get; set; }

        public event SelectionChangedEventHandler SelectionChanged;
    }

    public class RadDatePicker : RadDateTimePicker { }

    public class RadCalendar : System.Windows.Controls.Calendar
    {
        public event SelectionChangedEventHandler SelectionChanged;

        protected override void OnSelectedDatesChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectedDatesChanged(e);
            if (SelectionChanged != null) SelectionChanged(this, e);
        }
    }

    public class RadRangeBaseValueChangedEventArgs : RadRoutedEventArgs
    {
        public RadRangeBaseValueChangedEventArgs(double? oldValue, double? newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public double? OldValue { get; private set; }
        public double? NewValue { get; private set; }
    }

    public class RadRangeBase : Control
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(double?), typeof(RadRangeBase),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((RadRangeBase)d).OnValueChanged((double?)e.OldValue, (double?)e.NewValue), (d, v) => ((RadRangeBase)d).Coerce((double?)v)));

        public RadRangeBase()
        {
            Minimum = 0;
            Maximum = 100;
        }

        public double? Value
        {
            get { return (double?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public double Minimum { get; set; }
        public double Maximum { get; set; }

        public event EventHandler<RadRangeBaseValueChangedEventArgs> ValueChanged;

        private object Coerce(double? value)
        {
            if (value == null) return null;
            return Math.Max(Minimum, Math.Min(Maximum, value.Value));
        }

        private void OnValueChanged(double? oldValue, double? newValue)
        {
            if (ValueChanged != null) ValueChanged(this, new RadRangeBaseValueChangedEventArgs(oldValue, newValue));
        }
    }

    public class RadNumericUpDown : RadRangeBase
    {
        /// <summary>
        /// IsInteger is only stored; Telerik's control uses it to show and accept whole numbers
        /// only.
        /// </summary>
        public bool IsInteger { get; set; }
    }

    /// <summary>
    /// No template is set, so the control draws nothing and SelectedColor changes only from code or
    /// bindings, whereas Telerik's selector shows a palette to pick from.
    /// </summary>
    public class RadColorSelector : Control
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            "SelectedColor", typeof(Color), typeof(RadColorSelector),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((RadColorSelector)d).OnSelectedColorChanged()));

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public event EventHandler SelectedColorChanged;

        private void OnSelectedColorChanged()
        {
            if (SelectedColorChanged != null) SelectedColorChanged(this, EventArgs.Empty);
        }
    }
}
