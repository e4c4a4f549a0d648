namespace Dalladex.Barcode.Symbologies1D
{
	using System;
	using System.Xml;
	using SyneRa.Exceptions;

	/// <summary>
	/// Represents the implementation of the Standard 2 of 5 barcode symbology.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The Standard 2 of 5 barcode, is a symbology where each character is made up of five elements, two of
	/// which are wide. The wide elements vary in size according to the bar ratio specified.
	/// </para>
	/// <para>
	/// The check digit uses the modulo 10 calculation made as follows:
	/// </para>
	/// <para>
	/// Starting at the right and working to the left you will need to weight each character position with a value
	/// that will alternate between 3 and 1 for each character.
	/// </para>
	/// <para>
	/// Starting at the right, work across to the left multiplying each digit in your code by its associated weight
	/// you need then to find the remainder of the sum of these multiplications (i.e. modulo 10).
	/// </para>
	/// <para>
	/// To calculate the check digit you need then to subtract the modulo 10 from 10 (you can skip this step if the
	/// modulo 10 was 0)
	/// </para>
	/// </remarks>
	internal class Standard2Of5 : Barcode
	{
		#region Fields and Constants...
		/// <summary>
		/// Fixed start and stop bit runs; they are not passed through ExpandNwToBits, so they do
		/// not change with BarRatio.
		/// </summary>
		private const string StartBitPattern = "11011010";
		private const string EndBitPattern = "11010110";

		// Defines the following corresponding patterns, patterns are defined such as: "NNNWW" represents "00011" where N is a narrow bar or space denotated by "0",
		// and W is a wide bar or space denotated by "1".
		// For more information, please refer to the http://en.wikipedia.org/wiki/Interleaved_2_of_5 website.
		protected static readonly string[] NwPatterns =
		{
			"NNWWN", "WNNNW", "NWNNW", "WWNNN", "NNWNW", "WNWNN", "NWWNN", "NNNWW", "WNNWN", "NWNWN"
		};
		#endregion

		#region Constructors...
		public Standard2Of5()
		{
			ShowCheckDigit = false;
		}
		#endregion

		#region Properties...
		/// <summary>
		/// Indicates whether or not to show the check digit when the barcode data is formatted or printed.
		/// </summary>
		/// <value>A Boolean value indicating whether or not to show the check digit.</value>
		public bool ShowCheckDigit { get; set; }

		#endregion

		#region Methods...
		/// <summary>
		/// Generates the check digit for the supplied refined data.
		/// </summary>
		/// <param name="refinedData">The refined data whose check digit is to be calculated.</param>
		public override string GetCheckDigit(string refinedData)
		{
			// -1 from GenerateCheckDigit means empty or unparseable data, shown as an empty string
			// instead of "-1".
			var checksum = GenerateCheckDigit(refinedData);
			if (checksum > -1)
			{
				return checksum.ToString();
			}
			return string.Empty;
		}

		/// <summary>
		/// Refines the supplied barcode data.
		/// </summary>
		public override string GetRefinedData(string barcodeData)
		{
			return FilterNumbers(barcodeData);
		}

		/// <summary>
		/// Generates the format needed for drawing and displaying a barcode, in simple terms,
		/// converts the supplied refined data into the format needed to draw/display a barcode.
		/// </summary>
		/// <param name="refinedData">The refined data to be used for generating the bar encoding stream.</param>
		public override string GetBarStream(string refinedData)
		{
			var nwStream = GenerateNwStream(GetFinalData(refinedData));
			return GenerateBarStream(nwStream);
		}

		/// <summary>
		/// Constructs a barcode data with proper formatting.
		/// </summary>
		/// <param name="barcodeData">The barcode data to which the formatting will be applied.</param>
		public override string GetFormattedData(string barcodeData)
		{
			var returnValue = FilterNumbers(barcodeData);
			// The check digit is only shown when it is also encoded, so the text never shows a
			// digit missing from the bars.
			if (IncludeCheckDigit && ShowCheckDigit)
			{
				returnValue += GetCheckDigit(returnValue);
			}
			return returnValue;
		}

		/// <summary>
		/// Calculates the sum of the bars of all characters of the generated bar stream.
		/// </summary>
		/// <param name="originalData">The original, unmanipulated data.</param>
		public override int GetTotalItemsInBarStream(string originalData)
		{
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
		/// reading information about the barcode.
		/// </remarks>
		public override void ReadXmlData(XmlNode node)
		{
			base.ReadXmlData(node);
			var childNode = node.SelectSingleNode("BarcodeProperties/HRTextProperties");
			if (childNode == null)
			{
				return;
			}
			var showCheckDigitNode = childNode.SelectSingleNode("ShowCheckDigit");
			if (showCheckDigitNode == null)
			{
				return;
			}
			ShowCheckDigit = Convert.ToBoolean(showCheckDigitNode.InnerText);
		}

		/// <summary>
		/// Constructs the data suitable for generating a barcode, in particular,
		/// concatenes the refined data with its corresponding check digit and
		/// all the pertinent code words or characters.
		/// </summary>
		/// <param name="refinedData">The refined data to which the final modification needed for generating
		/// a barcode will be applied.</param>
		public override string GetFinalData(string refinedData)
		{
			if (string.IsNullOrEmpty(refinedData))
			{
				return string.Empty;
			}
			var returnValue = refinedData;
			if (IncludeCheckDigit)
			{
				returnValue += GetCheckDigit(returnValue);
			}
			return returnValue;
		}

		/// <summary>
		/// Generates the check digit of the supplied refined data.
		/// </summary>
		/// <param name="refinedData">The refined barcode data to be used for generating the check sum.</param>
		private static int GenerateCheckDigit(string refinedData)
		{
			try
			{
				// Return -1 if no data is supplied.
				if (string.IsNullOrEmpty(refinedData))
				{
					return -1;
				}

				// The rightmost digit weighs 3 and the weights then alternate with 1 going left.
				var weight = true;
				var checkSum = 0;

				// Calculate the check sum
				for (var i = refinedData.Length - 1; i >= 0; i--)
				{
					var start = weight == true ? 3 : 1;
					checkSum += start * ParseInt(refinedData[i].ToString());
					weight = !weight;
				}
				// The outer % 10 turns a remainder of 0 into 0 instead of 10; for "123" the sum is
				// 9 + 2 + 3 = 14, giving 6.
				return (10 - (checkSum % 10)) % 10;
			}
			catch (Exception e)
			{
				e.HandleException();
				return -1;
			}
		}

		/// <summary>
		/// Converts the supplied final data into N's and W's pattern.
		/// </summary>
		/// <param name="finalData">The final data to be converted into N and W representations.</param>
		private static string GenerateNwStream(string finalData)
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
					// Only digits are expected here; refined data has already been filtered to
					// numbers, so each value indexes NwPatterns directly.
					var index = ParseInt(finalData[i].ToString());
					returnValue += NwPatterns[index];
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
		/// Constructs the bar stream from the supplied NW stream.
		/// </summary>
		/// <param name="nwStream">The NW Stream containing N's and W's which determines the
		/// skeleton of the barcode.</param>
		private string GenerateBarStream(string nwStream)
		{
			var returnValue = string.Empty;
			try
			{
				if (string.IsNullOrEmpty(nwStream))
				{
					return string.Empty;
				}
				// Generate the starting bit pattern
				returnValue = StartBitPattern;
				// Iterate through all of the bits in the NW stream
				for (var i = 0; i < nwStream.Length; i++)
				{
					// Every N or W element is followed by the inter-character gap, expanded with
					// the same BarRatio.
					returnValue += ExpandNwToBits(nwStream[i].ToString(), BarRatio,"1") + GetInterCharacterBits(BarRatio);
				}
				// Affix the end bit pattern to the stream of bits and return it to the caller
				return returnValue + EndBitPattern;
			}
			catch (Exception e)
			{
				e.HandleException();
				return returnValue;
			}
		}
		#endregion
	}
}
