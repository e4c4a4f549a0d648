// Stands in for the Xceed WPF Toolkit's TimePicker: a text box holding a time of day (Value, a DateTime?), typed as text.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public class TimePicker : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            "Value", typeof(DateTime?), typeof(TimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var picker = (TimePicker)d;
            var value = (DateTime?)e.NewValue;
            var text = value.HasValue ? value.Value.ToString("t", CultureInfo.CurrentCulture) : string.Empty;
            if (picker.Text != text)
                picker.Text = text;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            DateTime parsed;
            if (!DateTime.TryParse(Text, CultureInfo.CurrentCulture, DateTimeStyles.NoCurrentDateDefault, out parsed))
            {
                Value = null;
                return;
            }
            // The typed time on the date the value already had (today for a new value).
            Value = (Value ?? DateTime.Today).Date + parsed.TimeOfDay;
        }
    }
}
