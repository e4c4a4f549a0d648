/*
 * Multiplies every double among the bound values and skips any other value, so an empty array or
 * one with no doubles gives 1.0; for example, {2.0, "x", 3.0} gives 6.0.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Dalladex.CardSource.Ui
{
    public class MultiplyConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var val = 1.0;

            for (var i = 0; i < values.Length; i++)
            {
                if (values[i] is double)
                    val = val * (double)values[i];
            }

            return val;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new Exception("Not implemented");
        }
    }
}
