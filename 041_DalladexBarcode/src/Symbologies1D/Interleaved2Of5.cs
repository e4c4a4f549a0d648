namespace Dalladex.Barcode.Symbologies1D
{
	using System;
	using System.Xml;
	using SyneRa.Exceptions;

	/// <summary>
	/// Represents the implementation of the Interleaved 2 of 5 barcode symbology.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The digits are encoded in pairs: the five bars carry the first digit of a pair and the five spaces
	/// between them the second, two of each five elements being wide. The count of digits must be even,
	/// so odd data gets a leading zero.
	/// </para>
	/// <para>
	/// The barcode starts with narrow bar, narrow space, narrow bar, narrow space and stops with wide bar,
	/// narrow space, narrow bar. The check digit is the modulo 10 digit of <see cref="Standard2Of5"/>,
	/// the rightmost digit weighing 3.
	/// </para>
	/// </remarks>
	internal class Interleaved2Of5 : Barcode
	{
		#region Fields and Constants...
		private const string StartNwPattern = "NNNN";
		private const string EndNwPattern = "WNN";

		private static readonly string[] NwPatterns =
		{
			"NNWWN", "WNNNW", "NWNNW", "WWNNN", "NNWNW", "WNWNN", "NWWNN", "NNNWW", "WNNWN", "NWNWN"
		};
		#endregion

		#region Constructors...
		public Interleaved2Of5()
		{
			ShowCheckDigit = false;
		}
		#endregion

		#region Properties...
		/// <summary>
		/// Indicates whether or not to show the check digit when the barcode data is formatted or printed.
		/// </summary>
		public bool ShowCheckDigit { get; set; }
		#endregion

		#region Methods...
		public override string GetCheckDigit(string refinedData)
		{
			var checksum = GenerateCheckDigit(refinedData);
			if (checksum > -1)
			{
				return checksum.ToString();
			}
			return string.Empty;
		}

		public override string GetRefinedData(string barcodeData)
		{
			return FilterNumbers(barcodeData);
		}

		public override string GetBarStream(string refinedData)
		{
			var finalData = GetFinalData(refinedData);
			if (string.IsNullOrEmpty(finalData))
			{
				return string.Empty;
			}

			var nwStream = StartNwPattern;
			for (var i = 0; (i + 1) < finalData.Length; i += 2)
			{
				var barPattern = NwPatterns[ParseInt(finalData[i].ToString())];
				var spacePattern = NwPatterns[ParseInt(finalData[i + 1].ToString())];
				for (var j = 0; j < barPattern.Length; j++)
				{
					nwStream += barPattern[j].ToString() + spacePattern[j];
				}
			}
			return ExpandNwToBits(nwStream + EndNwPattern, BarRatio, "1");
		}

		public override string GetFormattedData(string barcodeData)
		{
			var returnValue = GetRefinedData(barcodeData);
			if (IncludeCheckDigit && ShowCheckDigit)
			{
				returnValue += GetCheckDigit(returnValue);
			}
			return returnValue;
		}

		public override int GetTotalItemsInBarStream(string originalData)
		{
			return GetBarStream(GetRefinedData(originalData)).Length;
		}

		public override void ReadXmlData(XmlNode node)
		{
			base.ReadXmlData(node);
			var showCheckDigitNode = node.SelectSingleNode("BarcodeProperties/HRTextProperties/ShowCheckDigit");
			if (showCheckDigitNode == null)
			{
				return;
			}
			ShowCheckDigit = Convert.ToBoolean(showCheckDigitNode.InnerText);
		}

		/// <summary>
		/// Returns the refined data with its check digit, if included, and a leading zero where the count
		/// of digits would be odd.
		/// </summary>
		public override string GetFinalData(string refinedData)
		{
			if (string.IsNullOrEmpty(refinedData))
			{
				return string.Empty;
			}

			var returnValue = refinedData;
			if (!IsEven(returnValue.Length + (IncludeCheckDigit ? 1 : 0)))
			{
				returnValue = "0" + returnValue;
			}
			if (IncludeCheckDigit)
			{
				returnValue += GetCheckDigit(returnValue);
			}
			return returnValue;
		}

		private static int GenerateCheckDigit(string refinedData)
		{
			try
			{
				if (string.IsNullOrEmpty(refinedData))
				{
					return -1;
				}

				var weight = 3;
				var checkSum = 0;
				for (var i = refinedData.Length - 1; i >= 0; i--)
				{
					checkSum += weight * ParseInt(refinedData[i].ToString());
					weight = 4 - weight;
				}
				return (10 - (checkSum % 10)) % 10;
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
