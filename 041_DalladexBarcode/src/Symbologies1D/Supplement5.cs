namespace Dalladex.Barcode.Symbologies1D
{
	using System;
	using SyneRa.Exceptions;

	/// <summary>
	/// Represents the implementation of the Supplement 5 barcode symbology.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The Supplement five (5) symbology is an add on barcode and typically used in
	/// conjunction with the EAN - 13 or UPC - A barcodes,
	/// also referred to as Add-5.
	/// </para>
	/// <para>
	/// Supplements are encoded using an Left/Right pairing sequence, let us call them set A and B.
	/// Based on the check digit, the following options exist.
	/// </para>
	/// <para>
	/// BBAAA    BABAA    BAABA    BAAAB    ABBAA    AABBA    AAABB    ABABA    ABAAB    AABAB
	/// </para>
	/// <para>Each digit is separated by a '01' bit pattern.</para>
	/// </remarks>
	internal class Supplement5 : Barcode
	{
		#region Fields and Constants...
		private const string StartBitPattern = "1011";
		private const string SeparatorBitPattern = "01";
		/// <summary>
		/// Fixed length: the start pattern, five 7-bit characters and four separators.
		/// </summary>
		private const int TotalBarsInBarcode = 47;
		private const int MaximumLengthOfCode = 5;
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
		private static readonly string[] CharacterSetCheckDigit =
			{
				"BBAAA", "BABAA", "BAABA", "BAAAB", "ABBAA", "AABBA", "AAABB", "ABABA", "ABAAB",
				"AABAB"
			};
		#endregion

		#region Methods...
		public override string GetCheckDigit(string refinedData)
		{
			if (string.IsNullOrEmpty(refinedData))
			{
				return string.Empty;
			}
			// For "12345" the check digit is ((2 + 4) * 3 + (1 + 3 + 5) * 9) % 10 = 99 % 10 = 9,
			// provided GetEvenSum sums the second and fourth digits.
			var sumEven = GetEvenSum(refinedData);
			var sumOdd = GetOddSum(refinedData);
			var checkDigit = ((sumEven * 3) + (sumOdd * 9)) % 10;
			return checkDigit.ToString();
		}

		public override string GetRefinedData(string barcodeData)
		{
			var returnValue = FilterNumbers(barcodeData);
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
			return GenerateBarStream(GetFinalData(refinedData));
		}

		public override string GetFormattedData(string barcodeData)
		{
			return GetRefinedData(barcodeData);
		}

		public override int GetTotalItemsInBarStream(string originalData)
		{
			return TotalBarsInBarcode;
		}

		public override string GetFinalData(string refinedData)
		{
			return PadText(refinedData, PaddingPosition.Front, MaximumLengthOfCode, PaddingOption.Zeroes);
		}

		private string GenerateBarStream(string finalData)
		{
			// The check digit picks one of ten five-letter A/B parity sequences; it is never drawn
			// as a character of its own.
			var codeSetSequence = GetCharacterEncoding(GetCheckDigit(finalData), SupplementEncodingSet.CodeSetCheckDigit);
			var dataLength = finalData.Length;
			var returnValue = StartBitPattern;
			try
			{
				for (var i = 0; i < dataLength; i++)
				{
					var codeSet = codeSetSequence[i] == 'A' ? SupplementEncodingSet.CodeSetA : SupplementEncodingSet.CodeSetB;
					returnValue += GetCharacterEncoding(finalData[i].ToString(), codeSet);
					if (i < (dataLength - 1))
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
		/// Gets the encoding sequence for the supplied data.
		/// </summary>
		/// <param name="dataDigit">The digit whose value will be returned.</param>
		/// <param name="codeSet">The encoding set in which the digit is looked up.</param>
		private static string GetCharacterEncoding(string dataDigit, SupplementEncodingSet codeSet)
		{
			var posValue = ParseInt(dataDigit);
			switch (codeSet)
			{
				case SupplementEncodingSet.CodeSetA:
					return CharacterSetA[posValue];
				case SupplementEncodingSet.CodeSetB:
					return CharacterSetB[posValue];
				case SupplementEncodingSet.CodeSetCheckDigit:
					return CharacterSetCheckDigit[posValue];
				default:
					return string.Empty;
			}
		}
		#endregion
	}
}
