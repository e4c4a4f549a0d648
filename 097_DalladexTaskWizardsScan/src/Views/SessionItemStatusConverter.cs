using System;
using System.Globalization;
using System.Windows.Data;
using Dalladex.VeldaVio.Models;

namespace Dalladex.TaskWizards.Scan.Views
{
    /// <summary>
    /// Shows a session item's status as its translated caption; an empty status shows nothing.
    /// </summary>
    public class SessionItemStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is ActivitySessionItemStatus ? Localization.GetCaptionForSessionItemStatus((ActivitySessionItemStatus)value) : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
