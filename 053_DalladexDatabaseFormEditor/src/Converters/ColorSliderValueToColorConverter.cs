/*
 * A binding converter that reads a slider value as a hue in degrees and returns a fully saturated,
 * full-brightness System.Drawing.Color; converting back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Color = System.Drawing.Color;

namespace Dalladex.Database.FormEditor.Converters
{
	public class ColorSliderValueToColorConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			return value == null ? null : (object)ColorFromHsv((double)value, 1d, 1d);
		}

		public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
		{
			throw new NotSupportedException();
		}

		private Color ColorFromHsv(double hue, double saturation, double value)
		{
			// hi is the 60-degree sector of the colour wheel (0–5) and f is the position inside
			// that sector; hue 90 gives hi 1 and f 0.5.
			var hi = System.Convert.ToInt32(Math.Floor(hue / 60)) % 6;
			var f = hue / 60 - Math.Floor(hue / 60);

			// With saturation and value fixed at 1, v is 255 and p is 0. For hue 90, q is 127
			// (127.5 truncated by the byte cast), so case 1 yields (127, 255, 0).
			value = value * 255;
			var v = (byte)value;
			var p = (byte)(value * (1 - saturation));
			var q = (byte)(value * (1 - f * saturation));
			var t = (byte)(value * (1 - (1 - f) * saturation));

			switch (hi)
			{
				case 0:
					return Color.FromArgb(255, v, t, p);
				case 1:
					return Color.FromArgb(255, q, v, p);
				case 2:
					return Color.FromArgb(255, p, v, t);
				case 3:
					return Color.FromArgb(255, p, q, v);
				case 4:
					return Color.FromArgb(255, t, p, v);
				// Covers sector 5; hue 360 wraps back to sector 0 through the % 6.
				default:
					return Color.FromArgb(255, v, p, q);
			}
		}
	}
}
