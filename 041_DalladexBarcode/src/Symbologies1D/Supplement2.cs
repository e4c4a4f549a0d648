namespace Dalladex.Barcode.Symbologies1D
{
	using System;
	using SyneRa.Exceptions;

	/// <summary>
	/// Represents the implementation of the Supplement 2 barcode symbology.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The Supplement two (2) symbology is an add on barcode and typically used in conjunction with the
	/// EAN - 13 or UPC - A barcodes, also referred to as Add-2.
	/// </para>
	/// <para>
	/// The check digit uses the modulo 4 calculation made as follows:
	/// </para>
	/// <para>
	/// To calculate the check digit, you need to do a simple Modulo 4 calculation.
	/// Divide your two character value by 4 and the resulting remainder is your check digit.
	/// For example: 37 / 4 = 9 with a remainder of 1 (that is 36 is divisible by 4).
	/// Therefore, the check digit would be '1' and the full code to encode would be "371".
	/// </para>
	/// </remarks>
	internal class Supplement2 : Barcode
	{
		#region Fields and Constants...
		private const string StartBitPattern = "1011";
		private const string SeparatorBitPattern = "01";
		/// <summary>
		/// Fixed length: the start pattern, two 7-bit characters and one separator.
		/// </summary>
		private const int TotalBarsInBarcode = 20;
		private const int MaximumLengthOfCode = 2;
		private static readonly string[] CharacterSetA =
		{
				"0001101", "0011001", "0010011", "0111101", "0100011", "0110001", "0101111",
				"0111011", "0110111", "0001011"
			};
		private static readonly string[] CharacterSetB =
		{
				"0100111", "0110011", "0011011", "0100001", "0011101", "0111001", "0000101",
				"0010001", "0001001", "0010111"
			};
		/// <summary>
		/// Indexed by the check value 0 to 3; each letter picks set A or B for the matching data
		/// digit.
		/// </summary>
		private static readonly string[] CodeSetCheckDigits = { "AA", "AB", "BA", "BB" };
		#endregion


		#region Methods...
		public override string GetCheckDigit(string refinedData)
		{
			if (string.IsNullOrEmpty(refinedData))
			{
				return string.Empty;
			}
			// The whole two-digit value is taken mod 4, so "37" gives 1.
			var checkDigit = ParseInt(refinedData) % 4;
			return checkDigit.ToString();
		}

		public override string GetRefinedData(string barcodeData)
		{
			var returnValue = FilterNumbers(barcodeData);
			// Short input is padded in front with zeroes and long input cut to the first two
			// digits, so "5" becomes "05".
			if (returnValue.Length < MaximumLengthOfCode)
			{
				returnValue = PadText(returnValue, PaddingPosition.Front, MaximumLengthOfCode, PaddingOption.Zeroes);
			}
			else if (returnValue.Length > MaximumLengthOfCode)
			{
				returnValue = returnValue.Substring(0, MaximumLengthOfCode);
			}
			return returnValue;
		}

		public override string GetBarStream(string refinedData)
		{
			var finalData = PadText(GetFinalData(refinedData), PaddingPosition.Front, MaximumLengthOfCode, PaddingOption.Zeroes);
			return GenerateBarStream(finalData);
		}

		public override string GetFormattedData(string barcodeData)
		{
			return GetRefinedData(barcodeData);
		}

		public override int GetTotalItemsInBarStream(string originalData)
		{
			// Returns the constant without looking at the data, since every encoded add-on has the
			// same length.
			return TotalBarsInBarcode;
		}

		public override string GetFinalData(string refinedData)
		{
			return PadText(refinedData, PaddingPosition.Front, MaximumLengthOfCode, PaddingOption.Zeroes);
		}

		private string GenerateBarStream(string finalData)
		{
			// The check digit is not encoded as bars; it only chooses the A/B parity of each
			// digit.
			var codeSetSequence = GetEncodedCharacterString(GetCheckDigit(finalData), SupplementEncodingSet.CodeSetCheckDigit);
			var returnValue = StartBitPattern;
			try
			{
				var dataLength = finalData.Length;
				for (int i = 0; i < dataLength; i++)
				{
					var codeSet = codeSetSequence[i] == 'A' ? SupplementEncodingSet.CodeSetA : SupplementEncodingSet.CodeSetB;
					returnValue += GetEncodedCharacterString(finalData[i].ToString(), codeSet);
					// The separator goes between digits only, never after the last one.
					if (i != (dataLength - 1))
					{
						returnValue += SeparatorBitPattern;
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
		/// Returns the value the supplied data digit has in the specified Character Set.
		/// </summary>
		/// <param name="dataDigit">The digit whose value will be returned.</param>
		/// <param name="codeSet">The encoding set in which the digit is looked up.</param>
		private static string GetEncodedCharacterString(string dataDigit, SupplementEncodingSet codeSet)
		{
			var posValue = ParseInt(dataDigit);
			switch (codeSet)
			{
				case SupplementEncodingSet.CodeSetA:
					return CharacterSetA[posValue];
				case SupplementEncodingSet.CodeSetB:
					return CharacterSetB[posValue];
				case SupplementEncodingSet.CodeSetCheckDigit:
					return CodeSetCheckDigits[posValue];
				default:
					return string.Empty;
			}
		}
		#endregion
	}
}
