/*
 * Multi-binding converter that multiplies every double among its inputs and skips other values;
 * with no doubles it returns 1.0. For example, 2.0, "x", 3.5 gives 7.0.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Dalladex.CategoryExpander
{
    public class MultiplyConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            double output = 1.0;

            for (int i = 0; i < values.Length; i++)
            {
                if (values[i] is double)
                {
                    output = output * (double) values[i];
                }
            }

            return output;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Only one-way use is supported; converting back always throws.
            throw new Exception("Not implemented");
        }
    }
}
