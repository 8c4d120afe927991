using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ObroRo.Common.Presentation.Resources;

namespace ObroRo.Common.Presentation.Controls
{
    /// <summary>
    /// Keeps ActualSelectedDate in step with both the typed text and SelectedDate. Text that cannot
    /// be parsed keeps the previous date, and empty text gives null. Assigning ActualSelectedDate
    /// from outside pushes the value into SelectedDate.
    /// </summary>
    public class DatePickerEx : DatePicker
    {
        /// <summary>
        /// Two-way by default, so a plain binding writes typed dates back to the source.
        /// </summary>
        public static readonly DependencyProperty ActualSelectedDateProperty =
            DependencyProperty.Register("ActualSelectedDate", typeof(DateTime?), typeof(DatePickerEx),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ActualSelectedDateProperty_OnChanged));

        public DateTime? ActualSelectedDate
        {
            get => (DateTime?)GetValue(ActualSelectedDateProperty);
            set => SetValue(ActualSelectedDateProperty, value);
        }

        public DatePickerEx()
        {
            // Watches the base class properties through descriptors, without overriding their
            // metadata.
            DependencyPropertyDescriptor dpDescriptor1 = DependencyPropertyDescriptor.FromProperty(TextProperty, typeof(DatePicker));
            dpDescriptor1.AddValueChanged(this, OnTextChanged);

            DependencyPropertyDescriptor dpDescriptor2 = DependencyPropertyDescriptor.FromProperty(SelectedDateProperty, typeof(DatePicker));
            dpDescriptor2.AddValueChanged(this, OnSelectedDateChanged);

            DependencyPropertyDescriptor dpDescriptor3 = DependencyPropertyDescriptor.FromProperty(LanguageProperty, typeof(DatePicker));
            dpDescriptor3.AddValueChanged(this, OnLanguageChanged);
            _descriptorHandlersAttached = true;

            // The descriptors hold the control strongly, so their handlers are removed while the
            // control is unloaded and added again when it is loaded.
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;

            // Starts in step with whatever SelectedDate holds at construction.
            ActualSelectedDate = SelectedDate;
        }

        private static void OnLanguageChanged(object sender, System.EventArgs e)
        {
            // Parsing below uses CurrentCulture, not Language, so any change of Language is
            // rejected. This also fires when an inherited Language changes on an ancestor after
            // the control exists.
            throw new InvalidOperationException(NonLocalizableStrings.LanguagePropertyShouldNotBeChanged);
        }

        private static void ActualSelectedDateProperty_OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var datePicker = (DatePickerEx)d;
            // Only outside writes reach SelectedDate. Updates coming from the text or from
            // SelectedDate set the flag, so they are not fed back into SelectedDate while the user
            // types.
            if (!datePicker._suppressActualSelectedDateChangedHandling)
            {
                datePicker.SelectedDate = datePicker.ActualSelectedDate;
            }
        }

        private void OnTextChanged(object sender, System.EventArgs e)
        {
            // Runs on every keystroke, before the entry is confirmed.
            SetSelectedDateSilently(GetEnteredDate());
        }

        private void OnSelectedDateChanged(object sender, System.EventArgs e)
        {
            SetSelectedDateSilently(SelectedDate);
        }

        private bool _suppressActualSelectedDateChangedHandling;

        private TextBox _textBox;

        private bool _descriptorHandlersAttached;

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_descriptorHandlersAttached)
                return;
            DependencyPropertyDescriptor.FromProperty(TextProperty, typeof(DatePicker)).AddValueChanged(this, OnTextChanged);
            DependencyPropertyDescriptor.FromProperty(SelectedDateProperty, typeof(DatePicker)).AddValueChanged(this, OnSelectedDateChanged);
            DependencyPropertyDescriptor.FromProperty(LanguageProperty, typeof(DatePicker)).AddValueChanged(this, OnLanguageChanged);
            _descriptorHandlersAttached = true;
            SetSelectedDateSilently(SelectedDate);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (!_descriptorHandlersAttached)
                return;
            DependencyPropertyDescriptor.FromProperty(TextProperty, typeof(DatePicker)).RemoveValueChanged(this, OnTextChanged);
            DependencyPropertyDescriptor.FromProperty(SelectedDateProperty, typeof(DatePicker)).RemoveValueChanged(this, OnSelectedDateChanged);
            DependencyPropertyDescriptor.FromProperty(LanguageProperty, typeof(DatePicker)).RemoveValueChanged(this, OnLanguageChanged);
            _descriptorHandlersAttached = false;
        }

        private void SetSelectedDateSilently(DateTime? newValue)
        {
            // The finally block clears the flag even when a bound setter throws, so later outside
            // writes still reach SelectedDate.
            _suppressActualSelectedDateChangedHandling = true;
            try
            {
                ActualSelectedDate = newValue;
            }
            finally
            {
                _suppressActualSelectedDateChangedHandling = false;
            }
        }

        private DateTime? GetEnteredDate()
        {
            var currentText = Text;
            var parseResult = TryParseEnteredDate(currentText);
            // A half-typed date keeps the last valid value. Only an empty box clears it to null.
            if (parseResult == null && !String.IsNullOrEmpty(currentText))
            {
                return ActualSelectedDate;
            }

            return parseResult;
        }

        public override void OnApplyTemplate()
        {
            // Clean up old text box handlers
            if (_textBox != null)
                _textBox.RemoveHandler(PreviewLostKeyboardFocusEvent, new KeyboardFocusChangedEventHandler(TextBox_OnPreviewLostKeyboardFocus));

            _textBox = GetTemplateChild("PART_TextBox") as TextBox;

            // Passing true for handledEventsToo makes the handler run even if the text box has
            // already marked the focus change as handled.
            if (_textBox != null)
                _textBox.AddHandler(
                    PreviewLostKeyboardFocusEvent,
                    new KeyboardFocusChangedEventHandler(TextBox_OnPreviewLostKeyboardFocus), true);

            base.OnApplyTemplate();
        }

        private void TextBox_OnPreviewLostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // If the date is entered by hand but not confirmed by Enter then the event 
            // PreviewLostKeyboardFocus uses to be invoked in order to roll back wrong date entry.
            SelectedDate = ActualSelectedDate;
        }

        private static DateTime? TryParseEnteredDate(string text)
        {
            DateTime enteredDate;
            // Any text the format rejects yields null rather than an exception.
            return (DateTime.TryParse(text, 
                GetDateFormat(), 
                DateTimeStyles.None, 
                out enteredDate))
              ? new DateTime?(enteredDate)
              : null;
        }

        /// <summary>
        /// Takes into account cultures whose default calendar is not Gregorian (e.g. the Thai Buddhist calendar).
        /// </summary>
        private static IFormatProvider GetDateFormat()
        {
            return GetDateFormat(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Always returns a format whose calendar is Gregorian.
        /// </summary>
        private static IFormatProvider GetDateFormat(CultureInfo culture)
        {
            // Best effort is to not call the Calendar property unless we need to.
            if (culture.Calendar is GregorianCalendar)
            {
                return culture.DateTimeFormat;
            }

            // But we cannot set the calendar, only read it so most of the time can't give a 
            // non gregorian culture back since that would cause a crash later when using the format.
            // So try to find the best fit calendar for the specified culture.
            // Look at OptionalCalendar objects of culture. 
            // If one of them is a GregorianCalendar with CalendarTypes equal to Localized, return it.
            // Otherwise, return the first one from the OptionalCalendars list that is a GregorianCalendar.
            var gregorianCalendars = culture.OptionalCalendars.OfType<GregorianCalendar>().ToArray();
            // Prefers a Localized Gregorian calendar, otherwise takes the first Gregorian one. If
            // the culture offers none, DefaultIfEmpty supplies null, so First does not throw.
            var bestFitCalendar = gregorianCalendars
                                  .Where(c => c.CalendarType == GregorianCalendarTypes.Localized)
                                  .DefaultIfEmpty(gregorianCalendars.FirstOrDefault())
                                  .First();

            return GetDateFormat(culture, bestFitCalendar);
        }

        private static IFormatProvider GetDateFormat(CultureInfo culture, GregorianCalendar calendar)
        {
            if (calendar != null)
            {
                // Cloning gives a writable copy, so setting Calendar neither fails on a read-only
                // format nor changes the shared culture.
                DateTimeFormatInfo format = ((CultureInfo)culture.Clone()).DateTimeFormat;
                format.Calendar = calendar;
                return format;
            }

            // Here we use Gregorian.
            DateTimeFormatInfo result = ((CultureInfo)CultureInfo.InvariantCulture.Clone()).DateTimeFormat;
            result.Calendar = new GregorianCalendar();
            return result;
        }
    }
}
