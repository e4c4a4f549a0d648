/*
 * Combines a date picker with hour and minute combo boxes and an AM/PM selector into one 12-hour
 * date-time editor. SetValues splits a DateTime across those controls, and GetTime puts them back
 * together, returning null when any part is missing or out of range. Typed text is filtered to at
 * most two digits per box as it changes. It is normalized only on focus loss after typing, and the
 * _textboxChange flag links those two handlers. Each edit path calls the stored value- or
 * text-changed callback and then raises DateChanged, while the colour, font, lock and visibility
 * setters apply one setting across the child controls.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Wpf.Controls.Extensions;
using Dalladex.UiLocalization;

namespace Dalladex.Desktop.Wpf.Views
{
    /// <summary>
    /// Interaction logic for DateTimePicker.xaml
    /// </summary>
    public partial class DateTimePicker : IVb6CompatWpfControl
    {
        /// <summary>
        /// Raised by every edit handler, after the stored ValueChanged or TextChanged callback has
        /// run.
        /// </summary>
        public delegate void DateChangedEventHandler();
        public event DateChangedEventHandler DateChanged;
        private void OnDateChanged()
        {
            DateChanged?.Invoke();
        }
        /// <summary>
        /// Red marks an error and black clears it; this covers the date picker, the AM/PM selector
        /// and the hour and minute boxes, not colonBox.
        /// </summary>
        public void SetErrors( bool error)
        {
            var foregroundColor = error ? Brushes.Red : Brushes.Black;
            DatePicker.Foreground = foregroundColor;
            TimeAMPMSelector.Foreground = foregroundColor;
            Hours.Foreground = foregroundColor;
            Minutes.Foreground = foregroundColor;
        }
        /// <summary>
        /// Converts 24-hour time to the 12-hour display: hour 0 becomes 12, hours 1–12 stay, and
        /// 13–23 drop by 12. For 13:05 this shows "1", "05" and PM; for 12:30 it shows "12" with
        /// PM, because only hours below 12 select index 0.
        /// </summary>
        public void SetValues(DateTime date)
        {
            DatePicker.SelectedDate = date.Date;
            int hour;
            if (date.Hour == 0)
            {
                hour = 12;
            }
            else if (date.Hour < 13)
            {
                hour = date.Hour;
            }
            else
            {
                hour = date.Hour - 12;
            }
            Hours.Text = hour.ToString(CultureInfo.InvariantCulture);
            var min = date.Minute.ToString(CultureInfo.InvariantCulture);
            // Pads single-digit minutes, so 7 shows as "07" and matches the two-digit items in the
            // minute list.
            if (date.Minute < 10)
            {
                min = "0" + min;
            }
            Minutes.Text = min;

            // Index 0 is the AM entry and index 1 the PM entry, in the order FillAmPmBox adds
            // them.
            TimeAMPMSelector.SelectedIndex = date.Hour < 12 ? 0 : 1;
        }
        /// <summary>
        /// Returns null when no date is chosen, when either box fails to parse, when the hour is
        /// outside 1–12 or the minute outside 0–59, or when nothing is selected in the AM/PM box.
        /// </summary>
        public DateTime? GetTime()
        {
            var datePickerDate = DatePicker.SelectedDate;
            if (datePickerDate == null)
            {
                return null;
            }
            var date = (DateTime) datePickerDate;
            var hourString = Hours.Text;
            var minString = Minutes.Text;
            int hours;
            int mins;
            if (!int.TryParse(hourString, out hours) || !int.TryParse(minString, out mins))
            {
                return null;
            }

            if ((hours > 12) || (hours < 1))
            {
                return null;
            }
            // 12 maps to 0 before the PM offset is added, so 12 AM gives 0:00 and 12 PM gives
            // 12:00, while 3 PM gives 3 + 12 = 15.
            if (hours == 12)
            {
                hours = 0;
            }
            if (( mins > 59) || (mins < 0))
            {
                return null;
            }
            if (TimeAMPMSelector.SelectedValue == null)
            {
                return null;
            }
            if (TimeAMPMSelector.SelectedIndex == 1)
            {
                hours = hours + 12;
            }

            // The hours and minutes are added to whatever DateTime the picker holds as its
            // selected date.
            return date.AddHours(hours).AddMinutes(mins);
        }

        public delegate void ValueChanged();

        public delegate void TextChanged();

        /// <summary>
        /// Each setter keeps one delegate, so a later SetValueChanged or SetTextChanged call
        /// replaces the earlier callback.
        /// </summary>
        private ValueChanged _valueChanged;
        /// <summary>
        /// Set by TimeSelector_OnTextChanged and cleared by TimeSelector_OnLostFocus, so
        /// normalization on focus loss runs only after typing.
        /// </summary>
        private bool _textboxChange;
        private TextChanged _textChanged;
        private bool _dateVisible;
        private bool _timeVisible;
        /// <summary>
        /// The setters store the flag and update child visibility at once, so an assignment takes
        /// visible effect immediately.
        /// </summary>
        public bool DateVisible
        {
            get => _dateVisible;
            set 
            {
                _dateVisible = value;
                SetDateVisibility(value);
            }
        }
        public bool TimeVisible
        {
            get => _timeVisible;
            set 
            {
                _timeVisible = value;
                SetTimeVisibility(value);
            }
        }

        public void SetValueChanged(ValueChanged valueChanged)
        {
            _valueChanged = valueChanged;

        }

        public void SetTextChanged(TextChanged textChanged)
        {
            _textChanged = textChanged;
        }

        /// <summary>
        /// Applies the same digit and range rules as the focus-loss normalization, but without the
        /// date and AM/PM checks that GetTime adds.
        /// </summary>
        public bool TimesValid()
        {
            return AcceptableHour(Hours.Text) && AcceptableMinute(Minutes.Text);
        }

        /// <summary>
        /// DateTime.Parse follows the current culture; text it cannot parse falls back to the
        /// default DateTime, which displays as 12:00 AM on 1 January of year 1.
        /// </summary>
        public void SetValues(string timeString)
        {
            try
            {
                var nativeDate = DateTime.Parse(timeString);
                SetValues(nativeDate);
            }
            catch (FormatException)
            {
                SetValues(new DateTime());
            }
        }

        /// <summary>
        /// Gives an empty string whenever GetTime returns null; otherwise it gives the short date
        /// and short time in the current culture, joined by a space.
        /// </summary>
        public string GetFormattedTime()
        {
            var t = GetTime();
            if (t == null)
            {
                return "";
            }
            return t.Value.ToShortDateString() + " " + t.Value.ToShortTimeString();
        }

        /// <summary>
        /// Date shows only the date picker, Time only the time controls and DateTime both; any
        /// other value hides both.
        /// </summary>
        public void SetDateTimeOption(Enums.DateTimeOption option)
        {
            DateVisible = (option == Enums.DateTimeOption.Date) || (option == Enums.DateTimeOption.DateTime);
            TimeVisible = (option == Enums.DateTimeOption.Time) || (option == Enums.DateTimeOption.DateTime);
        }

        public void SetDateVisibility(bool visible)
        {
            DatePicker.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// colonBox is hidden with the time boxes, so no separator is left when only the date
        /// shows.
        /// </summary>
        public void SetTimeVisibility(bool visible)
        {
            Hours.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            Minutes.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            TimeAMPMSelector.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
            colonBox.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The low byte is passed first to Color.FromRgb and so becomes the red channel, and bits
        /// 16–23 become blue: 0x0000FF yields pure red and 0xFF0000 pure blue.
        /// </summary>
        private Brush getBrush(int rgb)
        {
            var blue = (byte)(rgb & 0xFF);
            var green = (byte)((rgb & 0xFF00) >> 8);
            var red = (byte)((rgb & 0xFF0000) >> 16);

            return new SolidColorBrush(Color.FromRgb(blue,green,red));
        }

        public void SetForegroundColor(int foregroundRgb)
        {
            var color = getBrush(foregroundRgb);
            DatePicker.Foreground = color;
            TimeAMPMSelector.Foreground = color;
            Hours.Foreground = color;
            Minutes.Foreground = color;
            colonBox.Foreground = color;
        }

        /// <summary>
        /// The border brushes take the same colour, so the child boxes show no border against their
        /// own background.
        /// </summary>
        public void SetBackgroundColor(int backgroundRgb)
        {
            var color = getBrush(backgroundRgb);
            DatePicker.Background = color;
            DatePicker.BorderBrush = color;
            TimeAMPMSelector.Background = color;
            TimeAMPMSelector.BorderBrush = color;
            Hours.Background = color;
            Hours.BorderBrush = color;
            Minutes.Background = color;
            Minutes.BorderBrush = color;

        }

        /// <summary>
        /// Colours the control itself and colonBox, neither of which SetBackgroundColor touches.
        /// </summary>
        public void SetControlBackgroundColor(int backgroundRgb)
        {
            var color = getBrush(backgroundRgb);
            Background = color;

            colonBox.Background = color;
        }

        public void SetBold(bool isBold)
        {
            var boldness = isBold ? FontWeights.Bold :FontWeights.Normal;
            DatePicker.FontWeight = boldness;
            Hours.FontWeight = boldness;
            Minutes.FontWeight = boldness;
            TimeAMPMSelector.FontWeight = boldness;
            colonBox.FontWeight = boldness;

        }

        public void SetItalics(bool isItalicized)
        {
            var italics = isItalicized ? FontStyles.Italic :FontStyles.Normal;
            DatePicker.FontStyle = italics;
            Hours.FontStyle = italics;
            Minutes.FontStyle = italics;
            TimeAMPMSelector.FontStyle = italics;
            colonBox.FontStyle = italics;


        }

        /// <summary>
        /// Locking disables input but leaves the controls visible; colonBox is not changed.
        /// </summary>
        public void SetLocked(bool locked)
        {
            var enabled = !locked;

            DatePicker.IsEnabled = enabled;
            Hours.IsEnabled = enabled;
            Minutes.IsEnabled = enabled;
            TimeAMPMSelector.IsEnabled = enabled;
        }

        /// <summary>
        /// The visibility flags go through their properties, so the children start shown, and
        /// localization runs last, after the lists are filled.
        /// </summary>
        public DateTimePicker()
        {
            InitializeComponent();
            FillHourBox();
            FillMinuteBox();
            FillAmPmBox();
            Hours.SelectedIndex = 0;
            Minutes.SelectedIndex = 0;
            _textboxChange = false;
            DateVisible = true;
            TimeVisible = true;
            UiLocalizationUtilities.LocalizeUserControl(this);
        }

        private void FillHourBox()
        {
            // Adds hours 1 to 12 as strings in display order, so index 0 is "1".
            for (int i = 1; i <= 12; i++)
            {
                Hours.Items.Add(i.ToString(CultureInfo.InvariantCulture));
            }
            Hours.SelectedIndex = 0;
        }

        private void FillMinuteBox()
        {
            // Steps of 15 give the items "00", "15", "30" and "45"; other minutes can still be
            // typed.
            for (int i = 0; i < 60; i+=15)
            {
                var si = i.ToString(CultureInfo.InvariantCulture);
                if (si.Length < 2)
                {
                    si = "0" + si;
                }
                Minutes.Items.Add(si);
            }
            Minutes.SelectedIndex = 0;
        }

        private void FillAmPmBox()
        {
            // Formatting 1:00 and 13:00 with "tt" gives the current culture's AM and PM
            // designators, so the text is localized while the index order stays AM then PM.
            TimeAMPMSelector.Items.Add(DateTime.Today.AddHours(1).ToString("tt"));
            TimeAMPMSelector.Items.Add(DateTime.Today.AddHours(13).ToString("tt"));
        }
        
        /// <summary>
        /// When the date picker is hidden, focus is checked on the hour box; when that is hidden
        /// too, the result is true.
        /// </summary>
        public bool DoesFirstControlHaveFocus()
        {
            return DatePicker.Visibility == Visibility.Visible ? DatePicker.IsKeyboardFocused || DatePicker.IsKeyboardFocusWithin : 
                Hours.Visibility != Visibility.Visible || Hours.IsFocused;
        }

        /// <summary>
        /// Mirrors the first-control check: the AM/PM selector counts as last when shown, otherwise
        /// the date picker, and the result is true when neither is visible.
        /// </summary>
        public bool DoesLastControlHaveFocus()
        {
            return TimeAMPMSelector.Visibility == Visibility.Visible ? TimeAMPMSelector.IsFocused :
                DatePicker.Visibility != Visibility.Visible || (DatePicker.IsKeyboardFocused || DatePicker.IsKeyboardFocusWithin);
        }

        private bool allDigits(string s)
        {
            // The pattern needs at least one character, so empty text fails both acceptance
            // checks.
            var regex = new Regex("^[0-9]+$");
            return regex.IsMatch(s);
        }

        private bool AcceptableHour(string s)
        {
            if (!allDigits(s))
            {
                return false;
            }
            // More than two digits is rejected before parsing, so "012" fails even though it would
            // parse to 12.
            if (s.Length > 2)
            {
                return false;
            }
            // One or two ASCII digits always parse, so the ignored return value cannot leave the
            // result unset.
            int.TryParse(s, out var hour);

            return (hour > 0) && (hour <= 12);
        }

        private bool AcceptableMinute(string s)
        {
            if (!allDigits(s))
            {
                return false;
            }
            if (s.Length > 2)
            {
                return false;
            }
            int.TryParse(s, out var minute);

            return (minute >= 0) && (minute <= 59);
        }

        /// <summary>
        /// A date change goes to the value-changed callback, not the text-changed one.
        /// </summary>
        private void DatePicker_OnSelectedDateChanged(object sender, SelectionChangedEventArgs e)
        {
            _valueChanged?.Invoke();
            OnDateChanged();
        }


        /// <summary>
        /// Returns early unless text was typed since the last focus loss, so tabbing through the
        /// boxes leaves them untouched.
        /// </summary>
        private void TimeSelector_OnLostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            if (!_textboxChange)
            {
                return;
            }
            _textboxChange = false;
            // An invalid hour resets to "12" and an invalid minute to "00"; a valid one-digit
            // minute such as "5" is padded to "05".
            if (!AcceptableHour(Hours.Text))
            {
                Hours.Text = "12";
            }
            if (!AcceptableMinute(Minutes.Text))
            {
                Minutes.Text = "00";
            }
            if (Minutes.Text.Length < 2)
            {
                Minutes.Text = "0" + Minutes.Text;
            }
            _valueChanged?.Invoke();
            OnDateChanged();

        }

        /// <summary>
        /// After a drop-down choice, each box's text is set from its selected value, and the change
        /// is reported as a value change.
        /// </summary>
        private void TimeSelector_OnDropDownClosed(object sender, EventArgs eventArgs)
        {
            Hours.Text = Hours.GetSelectedValueString();
            Minutes.Text = Minutes.GetSelectedValueString();
            _valueChanged?.Invoke();
            OnDateChanged();
        }

        /// <summary>
        /// Strips non-digits and keeps the first two digits in both boxes, so "1a23" becomes "12";
        /// it calls the text-changed callback rather than the value-changed one.
        /// </summary>
        private void TimeSelector_OnTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            _textboxChange = true;
            var hourString = Hours.Text;
            hourString = new string(hourString.Where(char.IsDigit).ToArray());
            if (hourString.Length > 2)
            {
                hourString = hourString.Substring(0, 2);
            }
            Hours.Text = hourString;
            var minString = Minutes.Text;
            minString = new string(minString.Where(char.IsDigit).ToArray());
            if (minString.Length > 2)
            {
                minString = minString.Substring(0, 2);
            }
            Minutes.Text = minString;
            _textChanged?.Invoke();
            OnDateChanged();
        }

        /// <summary>
        /// Switching between AM and PM is reported like any other value change.
        /// </summary>
        private void TimeAMPMSelector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _valueChanged?.Invoke();
            OnDateChanged();
        }

    }
}
