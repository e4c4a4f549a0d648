namespace Dalladex.Barcode.Symbologies1D
{
	using System;
	using System.Collections.Generic;
	using System.Xml;
	using SyneRa.Exceptions;

	/// <summary>
	/// Represents the implementation of the Code128 barcode symbology.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Each symbol is 11 modules wide: three bars and three spaces of 1 to 4 modules. The symbol values
	/// 0 to 102 mean a character (or pair of digits) of the current code set A, B or C, or a function or
	/// switch code; 103 to 105 start the barcode in set A, B or C, and 106 is the 13 module stop.
	/// </para>
	/// <para>
	/// The refined ASCII data is the list of symbol values, separated by spaces and led by the start value;
	/// the check value is the start value plus each following value times its position, modulo 103.
	/// </para>
	/// </remarks>
	internal class Code128 : Barcode
	{
		#region Fields and Constants...
		private const int StartCodeA = 103;
		private const int StartCodeB = 104;
		private const int StartCodeC = 105;
		private const int StopCode = 106;
		private const int Fnc1Code = 102;
		private const int CodeA = 101;
		private const int CodeB = 100;
		private const int CodeC = 99;
		private const int CheckDigitModulo = 103;
		private const char ValueSeparator = ' ';

		/// <summary>
		/// Bar and space widths of the symbol values 0 to 106, bar first.
		/// </summary>
		private static readonly string[] WidthPatterns =
		{
			"212222", "222122", "222221", "121223", "121322", "131222", "122213", "122312", "132212", "221213",
			"221312", "231212", "112232", "122132", "122231", "113222", "123122", "123221", "223211", "221132",
			"221231", "213212", "223112", "312131", "311222", "321122", "321221", "312212", "322112", "322211",
			"212123", "212321", "232121", "111323", "131123", "131321", "112313", "132113", "132311", "211313",
			"231113", "231311", "112133", "112331", "132131", "113123", "113321", "133121", "313121", "211331",
			"231131", "213113", "213311", "213131", "311123", "311321", "331121", "312113", "312311", "332111",
			"314111", "221411", "431111", "111224", "111422", "121124", "121421", "141122", "141221", "112214",
			"112412", "122114", "122411", "142112", "142211", "241211", "221114", "413111", "241112", "134111",
			"111242", "121142", "121241", "114212", "124112", "124211", "411212", "421112", "421211", "212141",
			"214121", "412121", "111143", "111341", "131141", "114113", "114311", "411113", "411311", "113141",
			"114131", "311141", "411131", "211412", "211214", "211232", "2331112"
		};

		/// <summary>
		/// The character shown for each symbol value: values 0 to 94 are the printable ASCII characters
		/// of code set B, the values from 95 on the characters 195 to 206.
		/// </summary>
		public static readonly int[] AsciiCharacterSet = GetAsciiCharacterSet();
		#endregion

		#region Constructors...
		public Code128()
		{
			CodeSet = Code128CodeSet.Auto;
		}
		#endregion

		#region Properties...
		public Code128CodeSet CodeSet { get; set; }
		#endregion

		#region Methods...
		public override string GetCheckDigit(string refinedData)
		{
			var checksum = GetCheckDigitIndex(RefineAsciiData(refinedData, CodeSet));
			return Convert.ToChar(AsciiCharacterSet[checksum]).ToString();
		}

		public override string GetRefinedData(string barcodeData)
		{
			return RefineData(barcodeData, CodeSet, true);
		}

		public override string GetBarStream(string refinedData)
		{
			if (string.IsNullOrEmpty(refinedData))
			{
				return string.Empty;
			}
			return GenerateBarStream(GetFinalData(refinedData));
		}

		public override string GetFormattedData(string barcodeData)
		{
			return GetRefinedData(barcodeData);
		}

		public override int GetTotalItemsInBarStream(string originalData)
		{
			return GetBarStream(GetRefinedData(originalData)).Length;
		}

		public override void ReadXmlData(XmlNode node)
		{
			base.ReadXmlData(node);

			var codeSetNode = node.SelectSingleNode("Code128/Code128CodeSet");
			if (codeSetNode == null)
			{
				return;
			}
			CodeSet = (Code128CodeSet)ParseInt(codeSetNode.InnerText);
		}

		public override string GetFinalData(string refinedData)
		{
			var refinedCode128Data = RefineAsciiData(refinedData, CodeSet);
			// Append the check digit index and the stop code index.
			return refinedCode128Data + ValueSeparator + GetCheckDigitIndex(refinedCode128Data) + ValueSeparator + StopCode;
		}

		/// <summary>
		/// Returns the character that stands for the FNC1 function code in the data.
		/// </summary>
		public static char GetFnc1ShortcutChar()
		{
			return Convert.ToChar(AsciiCharacterSet[Fnc1Code]);
		}

		/// <summary>
		/// Keeps the characters of the data that the code set can encode (and the FNC1 character).
		/// </summary>
		/// <param name="barcodeData">The original data to be refined.</param>
		/// <param name="codeSet">The code set whose characters are kept.</param>
		/// <param name="padCodeSetCData">Whether an odd count of digits for code set C gets a leading zero.</param>
		public static string RefineData(string barcodeData, Code128CodeSet codeSet, bool padCodeSetCData)
		{
			if (string.IsNullOrEmpty(barcodeData))
			{
				return string.Empty;
			}

			var fnc1Char = GetFnc1ShortcutChar();
			var returnValue = string.Empty;
			foreach (var character in barcodeData)
			{
				if ((character == fnc1Char) || IsInCodeSet(character, codeSet))
				{
					returnValue += character;
				}
			}

			if ((codeSet == Code128CodeSet.C) && padCodeSetCData && !IsEven(FilterNumbers(returnValue).Length))
			{
				returnValue = "0" + returnValue;
			}
			return returnValue;
		}

		/// <summary>
		/// Converts the refined data into the symbol values, led by the start value, that encode it in the
		/// code set; with <see cref="Code128CodeSet.Auto"/> the code set changes to C for runs of four or
		/// more digits and to A only for control characters.
		/// </summary>
		/// <param name="refinedData">The refined data.</param>
		/// <param name="codeSet">The code set to use.</param>
		public static string RefineAsciiData(string refinedData, Code128CodeSet codeSet)
		{
			var values = new List<int>();
			try
			{
				if (string.IsNullOrEmpty(refinedData))
				{
					return string.Empty;
				}

				var fnc1Char = GetFnc1ShortcutChar();
				var currentSet = (codeSet == Code128CodeSet.Auto) ? GetAutoCodeSet(refinedData, 0) : codeSet;
				values.Add(currentSet == Code128CodeSet.A ? StartCodeA : currentSet == Code128CodeSet.B ? StartCodeB : StartCodeC);

				var index = 0;
				while (index < refinedData.Length)
				{
					var character = refinedData[index];
					var digitRun = GetDigitRun(refinedData, index);
					var nextSet = currentSet;
					if ((codeSet == Code128CodeSet.Auto) && (currentSet != Code128CodeSet.C) && (digitRun >= 4) && IsEven(digitRun))
					{
						nextSet = Code128CodeSet.C;
					}
					else if (!CanEncode(refinedData, index, currentSet))
					{
						nextSet = GetAutoCodeSet(refinedData, index);
					}

					if (nextSet != currentSet)
					{
						values.Add(nextSet == Code128CodeSet.A ? CodeA : nextSet == Code128CodeSet.B ? CodeB : CodeC);
						currentSet = nextSet;
					}

					if (character == fnc1Char)
					{
						values.Add(Fnc1Code);
						index++;
					}
					else if (!CanEncode(refinedData, index, currentSet))
					{
						// A character no code set holds is left out.
						index++;
					}
					else if (currentSet == Code128CodeSet.C)
					{
						values.Add(ParseInt(refinedData.Substring(index, 2)));
						index += 2;
					}
					else
					{
						values.Add((currentSet == Code128CodeSet.A) && (character < ' ') ? character + 64 : character - 32);
						index++;
					}
				}

				return string.Join(ValueSeparator.ToString(), values);
			}
			catch (Exception e)
			{
				e.HandleException();
				return string.Join(ValueSeparator.ToString(), values);
			}
		}

		/// <summary>
		/// Returns the check value of the symbol values: the start value plus each value times its
		/// position, modulo 103.
		/// </summary>
		/// <param name="refinedAsciiData">The symbol values, led by the start value.</param>
		public static int GetCheckDigitIndex(string refinedAsciiData)
		{
			if (string.IsNullOrEmpty(refinedAsciiData))
			{
				return 0;
			}

			var values = refinedAsciiData.Split(new[] { ValueSeparator }, StringSplitOptions.RemoveEmptyEntries);
			long sum = ParseInt(values[0]);
			for (var i = 1; i < values.Length; i++)
			{
				sum += i * ParseLong(values[i]);
			}
			return (int)(sum % CheckDigitModulo);
		}

		/// <summary>
		/// Converts the symbol values of the final data into the bar stream, a 1 for each bar module and a
		/// 0 for each space module.
		/// </summary>
		/// <param name="finalData">The symbol values, separated by spaces.</param>
		public static string GenerateBarStream(string finalData)
		{
			var returnValue = string.Empty;
			if (string.IsNullOrEmpty(finalData))
			{
				return string.Empty;
			}

			foreach (var value in finalData.Split(new[] { ValueSeparator }, StringSplitOptions.RemoveEmptyEntries))
			{
				var index = ParseInt(value);
				if ((index < 0) || (index >= WidthPatterns.Length))
				{
					continue;
				}

				var widths = WidthPatterns[index];
				for (var i = 0; i < widths.Length; i++)
				{
					returnValue += ReplicateBit(IsEven(i) ? "1" : "0", ParseInt(widths[i].ToString()));
				}
			}
			return returnValue;
		}

		private static int[] GetAsciiCharacterSet()
		{
			var characterSet = new int[WidthPatterns.Length];
			for (var i = 0; i < characterSet.Length; i++)
			{
				characterSet[i] = (i < 95) ? i + 32 : i + 100;
			}
			return characterSet;
		}

		private static bool IsInCodeSet(char character, Code128CodeSet codeSet)
		{
			switch (codeSet)
			{
				case Code128CodeSet.A:
					return character <= '_';
				case Code128CodeSet.B:
					return (character >= ' ') && (character <= (char)127);
				case Code128CodeSet.C:
					return char.IsDigit(character) && (character <= '9');
				default:
					return character <= (char)127;
			}
		}

		private static bool CanEncode(string data, int index, Code128CodeSet codeSet)
		{
			if (data[index] == GetFnc1ShortcutChar())
			{
				return true;
			}
			if (codeSet == Code128CodeSet.C)
			{
				return GetDigitRun(data, index) >= 2;
			}
			return IsInCodeSet(data[index], codeSet);
		}

		private static int GetDigitRun(string data, int index)
		{
			var count = 0;
			while (((index + count) < data.Length) && IsInCodeSet(data[index + count], Code128CodeSet.C))
			{
				count++;
			}
			return count;
		}

		/// <summary>
		/// Picks the code set for the data from the given position: C for four or more digits (or for data
		/// that ends in two or more digits), A when a control character comes before any lower case
		/// character, otherwise B.
		/// </summary>
		private static Code128CodeSet GetAutoCodeSet(string data, int index)
		{
			var fnc1Char = GetFnc1ShortcutChar();
			while ((index < data.Length - 1) && (data[index] == fnc1Char))
			{
				index++;
			}

			var digitRun = GetDigitRun(data, index);
			if ((digitRun >= 4) || ((digitRun >= 2) && (index + digitRun == data.Length)))
			{
				return Code128CodeSet.C;
			}

			for (var i = index; i < data.Length; i++)
			{
				if (data[i] < ' ')
				{
					return Code128CodeSet.A;
				}
				if ((data[i] >= '`') && (data[i] <= (char)127))
				{
					return Code128CodeSet.B;
				}
			}
			return Code128CodeSet.B;
		}
		#endregion
	}
}
