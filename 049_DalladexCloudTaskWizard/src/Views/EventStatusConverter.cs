/*
 * Turns a boolean published flag into a localized "Published" or "Not Published" label for WPF
 * bindings. Because ProvideValue returns a new converter, it can be used directly as a markup
 * extension in XAML.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using Dalladex.UiLocalization;

namespace Dalladex.Cloud.TaskWizard.Views
{
    public class EventStatusConverter : MarkupExtension, IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed bool; null or any other type makes this cast throw before
            // any label is chosen.
            if ((bool)value == false)
            {
                return UiLocalizationUtilities.Translate("Not Published");
            }

            return UiLocalizationUtilities.Translate("Published");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region MarkupExtension Members

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return new EventStatusConverter();
        }

        #endregion
    }
}
