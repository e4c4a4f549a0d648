using System;
using System.Globalization;
using System.Windows.Data;
using Dalladex.Cloud.TaskWizard.Controllers;

namespace Dalladex.Cloud.TaskWizard.Views
{
    /// <summary>
    /// Shows an event date, which the service sends as en-US text, in the wizard's date format;
    /// text that does not parse shows as empty, as on the event details step.
    /// </summary>
    public class DateConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DateTime date;
            if (DateTime.TryParse(value as string, new CultureInfo("en-US"), DateTimeStyles.AssumeLocal, out date))
            {
                return date.ToString(ImportEventController.DefaultCSharpDateTimeFormat);
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
