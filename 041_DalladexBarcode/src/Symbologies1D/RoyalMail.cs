namespace Dalladex.Barcode.Symbologies1D
{
	using System;
	using SyneRa.Exceptions;
	using System.Xml;

	/// <summary>
	/// Represents the implementation of the Royal Mail barcode symbology.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The Royal Mail barcode is especially designed to be read by barcode readers at the
	/// automated mail sorting facility in the United Kingdom. It automates mail sorting
	/// by decoding the destination data, looking up a mail planner database, and formatting
	/// and printing the destination address label.
	/// </para>
	/// </remarks>
	internal class RoyalMail : Barcode
	{
		#region Fields and Constants...
		/// <summary>
		/// Each entry holds four bar types, one per bar, for the character at the same index in
		/// CharacterSet, so the 36 entries must stay aligned with its 36 characters.
		/// </summary>
		private static readonly string[] BarPatterns =
			{
		     "8899", "8769", "8796", "7869", "7896", "7766", "8679", "8989", "8976", "7689",
		     "7676", "7986", "8697", "8967", "8998", "7667", "7698", "7968", "6879", "6789",
		     "6776", "9889", "9876", "9786", "6897", "6767", "6798", "9867", "9898", "9768",
		     "6677", "6987", "6978", "9687", "9678", "9988"
		 };
		/// <summary>
		/// Indexed as [ascender sum mod 6, descender sum mod 6], so both dimensions must stay 6
		/// wide.
		/// </summary>
		private static readonly string[,] CheckSumTable =
			{
		     {"Z", "U", "V", "W", "X", "Y"}, {"5", "0", "1", "2", "3", "4"},
		     {"B", "6", "7", "8", "9", "A"}, {"H", "C", "D", "E", "F", "G"},
		     {"N", "I", "J", "K", "L", "M"}, {"T", "O", "P", "Q", "R", "S"}
		 };
		/// <summary>
		/// The values are the digits used in BarPatterns, so the bit stream can be cast digit by
		/// digit to this enum.
		/// </summary>
		private enum BarType
		{
			Ascender = 6,
			Descender = 7,
			FullHeight = 9
		}
		private const string StartBitPattern = "(";
		private const string EndBitPattern = ")";
		private const int MinimumLengthOfCode = 7;
		private const int MaximumLengthOfCode = 12;
		private const string StartEncoding = "6";
		private const string EndEncoding = "9";
		private const string CharacterSet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
		#endregion

		#region Constructors...
		public RoyalMail()
		{
			ShowCheckDigit = false;
			ShowStartStopBits = false;
		}
		#endregion


		#region Properties...
		public bool ShowCheckDigit { get; set; }

		public bool ShowStartStopBits { get; set; }
		#endregion


		#region Methods...
		/// <summary>
		/// Generates the check digit for the supplied refined data.
		/// </summary>
		/// <param name="refinedData">The refined data whose check digit is to be calculated.</param>
		/// <returns>A string representing a character value.</returns>
		public override string GetCheckDigit(string refinedData)
		{
			return GenerateCheckDigit(refinedData);
		}

		/// <summary>
		/// Refines the supplied barcode data.
		/// </summary>
		/// <remarks>
		/// If you want to retrieve the properly formatted data use <see cref="GetFormattedData"/>.
		/// </remarks>
		/// <param name="barcodeData">The barcode data to be refined.</param>
		public override string GetRefinedData(string barcodeData)
		{
			var refinedData = RefineData(barcodeData);

			// Longer input is cut to 12 characters before short input is padded, so the result is
			// always 7 to 12 characters unless refining failed.
			if (refinedData.Length > MaximumLengthOfCode)
			{
				refinedData = refinedData.Substring(0, MaximumLengthOfCode);
			}
			if (refinedData.Length < MinimumLengthOfCode)
			{
				// Zeroes go in front, so "ABC12" becomes "00ABC12".
				refinedData = PadText(refinedData, PaddingPosition.Front, MinimumLengthOfCode, PaddingOption.Zeroes);
			}
			return refinedData;
		}

		/// <summary>
		/// Generates the format needed for drawing and displaying a barcode, in simple terms,
		/// converts the supplied refined data into the format needed to draw/display a barcode.
		/// </summary>
		/// <param name="refinedData">The refined data to be used for generating the bar encoding stream.</param>
		/// <returns>A string representing a pattern of bar types.</returns>
		public override string GetBarStream(string refinedData)
		{
			// The check character is appended before the bit stream is built, so it gets its own
			// four bars.
			var bitStream = GenerateBitStream(GetFinalData(refinedData));
			return GenerateBarStream(bitStream);
		}

		/// <summary>
		/// Constructs a barcode data with proper formatting.
		/// </summary>
		/// <param name="barcodeData">The barcode data to which the formatting will be applied.</param>
		/// <remarks>
		/// This method is very useful when you want to display a barcode along with some HR text, but want to
		/// omit some special characters and codes like those pertaining to Start, Stop, Shift, and Check Codes.
		/// For example, if you generate a Code128 barcode using the data "ABCDE", a Code128 barcode using code set B
		/// on implicit mode will be created, and the actual data encoded will be "210ABCDE10", see <see cref="Symbologies1D.Code128.GetFinalData"/>,
		/// which is quite different from the original one, however you can format the barcode data to remove the unnecessary
		/// characters, so the HR text will still contains "ABCDE" after calling <see cref="GetFormattedData"/>. You should not
		/// use the formatted data to encode a barcode without any character special formatting, if your destination has no idea
		/// about those special characters or codes, you will end up with problems when decoding the barcode.
		/// </remarks>
		public override string GetFormattedData(string barcodeData)
		{
			string returnValue = barcodeData;
			if (ShowCheckDigit == true)
			{
				// The check character is worked out from the refined data, so it matches the one
				// encoded in the bars.
				returnValue = returnValue + GetCheckDigit(GetRefinedData(barcodeData));
			}
			if (ShowStartStopBits == true)
			{
				returnValue = StartBitPattern + returnValue + EndBitPattern;
			}
			return returnValue;
		}

		/// <summary>
		/// Calculates the sum of the bars of all characters of the generated bar stream.
		/// </summary>
		/// <param name="originalData">The original, unmanipulated data.</param>
		/// <returns>An integer with the total outsie bars of the barcode.</returns>
		/// <remarks>
		/// This method is essential to determine the total bars of the barcode, because the generated refined
		/// data can be greater than the actual data supplied. For example, say you supplied 5 characters to a
		/// RoyalMail barcode, this means padding them to 7, so if you
		/// use the original data to determine the total bars you will simple have a wrong (smaller) number of bars of
		/// the barcode.
		/// </remarks>
		public override int GetTotalItemsInBarStream(string originalData)
		{
			// Counts after refining and padding, so five characters give 7 data characters, one
			// check character and the start and stop bars: 8 * 4 + 2 = 34.
			return GetBarStream(GetRefinedData(originalData)).Length;
		}

		/// <summary>
		/// Initializes the object using the passed in Xml data.
		/// </summary>
		/// <param name="node">The Xml data is an XmlNode object.</param>
		/// <exception cref="System.ArgumentNullException">
		/// <para>When <paramref name="node"/> is a null object (Nothing in Visual Basic).</para>
		/// </exception>
		/// <remarks>
		/// At the moment, this method is used by the <see cref="Diagram"/> class for
		///  reading information about the barcode.
		/// </remarks>
		public override void ReadXmlData(XmlNode node)
		{
			base.ReadXmlData(node);
			XmlNode childNode = node.SelectSingleNode("BarcodeProperties/HRTextProperties");
			if (childNode == null)
			{
				return;
			}
			XmlNode showCheckDigitNode = childNode.SelectSingleNode("ShowCheckDigit");
			// Each missing node returns early and leaves both flags unchanged, so ShowCheckDigit
			// is only read when ShowStartStopBit is present as well.
			if (showCheckDigitNode == null)
			{
				return;
			}
			XmlNode showStartStopBitNode = childNode.SelectSingleNode("ShowStartStopBit");
			if (showStartStopBitNode == null)
			{
				return;
			}
			// Convert.ToBoolean throws FormatException on text other than "True" or "False".
			ShowCheckDigit = Convert.ToBoolean(showCheckDigitNode.InnerText);
			ShowStartStopBits = Convert.ToBoolean(showStartStopBitNode.InnerText);
		}

		/// <summary>
		/// Constructs the data suitable for generating a barcode, in particular,
		/// concatenes the refined data with its corresponding check digit and
		/// all the pertinent code words or characters.
		/// </summary>
		/// <param name="refinedData">The refined data to which the final modification needed for generating
		/// a barcode will be applied.</param>
		/// <returns>A string representing the supplied refine data affixed with a check digit.</returns>
		public override string GetFinalData(string refinedData)
		{
			if (string.IsNullOrEmpty(refinedData))
			{
				return string.Empty;
			}
			return refinedData + GetCheckDigit(refinedData);
		}

		/// <summary>
		/// Generates the check digit of the supplied refined data.
		/// </summary>
		/// <param name="refinedData">The refined barcode data to be used for generating the check sum.</param>
		private static string GenerateCheckDigit(string refinedData)
		{
			try
			{
				// Generate the bit stream from the refined data
				var bitStream = GenerateBitStream(refinedData);
				// The weights run 4, 2, 1, 0 over the four bars of each character, then start
				// again at 8 / 2.
				var mask = 8;
				var ascenderSum = 0;
				var descenderSum = 0;

				for (var i = 0; i < bitStream.Length; i++)
				{
					// Halving before use means the fourth bar of each character gets weight 0 and
					// adds nothing.
					mask /= 2;
					var bit = ParseInt(bitStream[i].ToString());
					var hasAscender = HasAscender((BarType)bit) ? 1 : 0 ;
					var hasDescender = HasDescender((BarType)bit) ? 1 : 0 ;
					ascenderSum += (mask * hasAscender);
					descenderSum += (mask * hasDescender);
					if (mask == 0)
					{
						mask = 8;
					}
				}
				// For "0", bars 8899 give ascender 4 + 2 + 1 = 7 and descender 4 + 2 = 6, so row 7
				// % 6 = 1 and column 0, which is "5".
				ascenderSum = ascenderSum % 6;
				descenderSum = descenderSum % 6;
				return CheckSumTable[ascenderSum, descenderSum];
			}
			catch (Exception e)
			{
				e.HandleException();
				return string.Empty;
			}
		}

		/// <summary>
		/// Refines the supplied barcode data filtering invalid characters in the data.
		/// </summary>
		/// <param name="originalData">The original data to be refined.</param>
		private static string RefineData(string originalData)
		{
			var returnValue = string.Empty;
			try
			{
				// Return nothing if no data is supplied
				if (string.IsNullOrEmpty(originalData))
				{
					return string.Empty;
				}

				// Format the data as specified by this implementation
				for (var i = 0; i < originalData.Length; i++)
				{
					// Lower-case letters are accepted by upper-casing them; any other character is
					// dropped silently.
					var dataDigit = char.ToUpper(originalData[i]);
					var index = GetDataDigitIndex(dataDigit);
					if (index > -1)
					{
						returnValue += dataDigit;
					}
				}

				return returnValue;
			}
			catch (Exception e)
			{
				e.HandleException();
				return returnValue;
			}
		}

		/// <summary>
		/// Converts the supplied final data into its bar type patterns.
		/// </summary>
		/// <param name="finalData">The final data to be converted into bar type representations.</param>
		private static string GenerateBitStream(string finalData)
		{
			var returnValue = string.Empty;
			try
			{
				// Return nothing if no data is supplied
				if (string.IsNullOrEmpty(finalData))
				{
					return string.Empty;
				}

				// Convert the final data into a bit stream representation
				for (var i = 0; i < finalData.Length; i++)
				{
					var index = GetDataDigitIndex(finalData[i]);
					// The range check keeps an unknown character from indexing past BarPatterns;
					// such a character is simply skipped.
					if (index >= 0 && index < BarPatterns.Length)
					{
						returnValue += BarPatterns[index];
					}
				}

				return returnValue;
			}
			catch (Exception e)
			{
				e.HandleException();
				return returnValue;
			}
		}

		/// <summary>
		/// Constructs the bar stream from the supplied bit stream.
		/// </summary>
		/// <param name="bitStream">The stream of bar types which determines the
		/// skeleton of the barcode.</param>
		private static string GenerateBarStream(string bitStream)
		{
			// The start and stop bars sit outside the bit stream, so they are never counted in the
			// check character.
			return StartEncoding + bitStream + EndEncoding;
		}

		private static bool HasAscender(BarType barType)
		{
			return barType == BarType.Ascender ||
			       barType == BarType.FullHeight;
		}

		private static bool HasDescender(BarType barType)
		{
			return barType == BarType.Descender ||
			       barType == BarType.FullHeight;
		}

		/// <summary>
		/// Returns the index value the supplied data digit has in the Character Set.
		/// </summary>
		/// <param name="dataDigit">The digit whose index will be returned.</param>
		private static int GetDataDigitIndex(char dataDigit)
		{
			try
			{
				for (var i = 0; i < CharacterSet.Length; i++)
				{
					if (dataDigit == CharacterSet[i])
					{
						return i;
					}
				}

				return -1;
			}
			catch (Exception e)
			{
				e.HandleException();
				return -1;
			}
		}
		#endregion
	}
}
