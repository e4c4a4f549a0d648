using System;
using System.Text.RegularExpressions;
using System.Windows.Media;

namespace Dalladex.Database.FormEditor.Converters
{
	public class ColorHexConverter
	{
		/// <summary>
		/// Converts a hex string to a System.Windows.Media.Color
		/// http://stackoverflow.com/questions/8401038/how-to-convert-a-web-color-hex-to-windows-color-in-wpf-c-net-c
		/// The hex is made of 32 bits made up of 4 values between 0 and 255 (0x00 and 0xFF).  The order is
		/// is ARGB.  Meaning from left to right, alpha, red, green, and blue.  The alpha channel is how
		/// transparent the color isated so 0x00 would be fully transparent cannot be seen.  Finally the color
		/// part of the hex example 0x00FFFFFF is the absence of all color so the RGB color would be (255, 255, 255)
		/// or white.
		///
		/// The following examples are all valid hex decimals or how ever you want to call it.
		/// 0xFF0000, 0xFFFF0000, 0x00FF0000
		/// 
		/// 0xFF0000 has no alpha channel meaning its value would be FF (fully visible) and the corresponding
		/// RGB would be 255, 0, 0 or red.
		/// 
		/// 0xFFFF0000 same as above but the alpha channel is explicitly declared so the color is visible
		/// and red.
		/// 
		/// 0x00FF0000 is also the same as the two examples above but the 0x00 at the beginning means the color
		/// is not visible due to the 0x00 alpha channel illustrating text or a image associated with this
		/// hex would not be displayed because the alpha is 0.  So it can't be seen.
		/// </summary>
		/// <param name="hex">The hex to convert.</param>
		/// <returns>The given hex converted to a Windows Color type.</returns>
		public static Color HexToColor(string hex)
		{
			//Remove # if present
			hex = hex.Replace("#", "");

			// Shorthand expands by doubling each digit: "F80" becomes "FF8800".
			if (hex.Length == 3)
			{
				string tempString = "";
				foreach (char c in hex)
				{
					tempString += (c.ToString() + c.ToString());
				}
				hex = tempString;
			}

			//Make sure hex is at least 6 characters.
			while (hex.Length < 6)
			{
				// Pads on the right, so "12" becomes "120000". Only exactly eight digits carry
				// alpha; seven or more than eight use the first six as RGB.
				hex += "0";
			}

			//Alpha defaults to FF (100% opacity)
			byte a = 255;

			//Set the index pointer.  This will be set to 2 if the
			//byte a is explicitly declared in the hex.
			int index = 0;

			//if the hex is 8 digits.
			if (hex.Length == 8)
			{
				// Eight digits are AARRGGBB: "80FF0000" is red at alpha 128, about half opacity.
				a = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
				index = 2;
			}


			// byte.Parse throws FormatException on a non-hex digit; IsHexValid can check the text
			// first.
			byte r = byte.Parse(hex.Substring(index, 2), System.Globalization.NumberStyles.HexNumber);
			byte g = byte.Parse(hex.Substring(index + 2, 2), System.Globalization.NumberStyles.HexNumber);
			byte b = byte.Parse(hex.Substring(index + 4, 2), System.Globalization.NumberStyles.HexNumber);

			return Color.FromArgb(a, r, g, b);
		}

		/// <summary>
		/// Returns six uppercase RRGGBB digits without '#'. Alpha is dropped, so passing the result
		/// to HexToColor gives full opacity.
		/// </summary>
		public static string ColorToHexString(Color color)
		{
			char[] baseChars =
			{
				'0', '1', '2', '3', '4', '5', '6', '7', 
				'8', '9', 'A', 'B', 'C', 'D', 'E', 'F'
			};

			byte[] bytes = new byte[3]
			{
				color.R,
				color.G,
				color.B
			};
			var chars = new char[bytes.Length * 2];
			for (int i = 0; i < bytes.Length; i++)
			{
				int b = bytes[i];

				// High nibble first: 0xA5 gives 'A' then '5'.
				chars[i * 2] = baseChars[b >> 4];
				chars[(i * 2) + 1] = baseChars[b & 0xF];
			}
			return new string(chars);
		}

		/// <summary>
		/// Function for checking if given string is a valid color hex code
		/// (consists only of hexadecimal digits)
		/// </summary>
		/// <param name="test">
		/// Value to test
		/// </param>
		/// <returns>
		/// True if success, otherwise False
		/// </returns>
		public static bool IsHexValid(string test)
		{
			// \A and \z anchor the whole string, so empty text or a '#' fails. Length is not
			// checked, so "12345" passes.
			return Regex.IsMatch(test, @"\A\b[0-9a-fA-F]+\b\z");
		}
	}
}
