namespace Dalladex.Barcode.Symbologies1D
{
	using System;
	using System.Xml;
	using SyneRa.Exceptions;

	/// <summary>
	/// Represents the implementation of the Australia Post 4-state customer barcode.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Each bar is full height, ascender, descender or tracker (the values 0 to 3). The barcode holds the
	/// start bars, the format control code (FCC), the 8 digit delivery point identifier (DPID), for the
	/// customer formats a customer information field, filler bars, four Reed-Solomon parity symbols and
	/// the stop bars: 37 bars for the standard customer and reply paid barcodes, 52 for customer barcode 2
	/// and 67 for customer barcode 3.
	/// </para>
	/// <para>
	/// Digits take two bars (N table); the customer information is written with the N table when it is
	/// numeric, otherwise three bars a character (C table). Every three bars form one 6 bit symbol, and the
	/// parity symbols are those of the Reed-Solomon code over GF(64) (x^6 + x + 1) whose generator has the
	/// roots α to α^4.
	/// </para>
	/// <para>
	/// In the bar stream the bars are written as in <see cref="RoyalMail"/>: 6 ascender, 7 descender,
	/// 8 tracker and 9 full height.
	/// </para>
	/// </remarks>
	internal class AustrailiaPost : Barcode
	{
		#region Fields and Constants...
		private const string StartStopBars = "13";
		private const char FillerBar = '3';
		private const int DpidLength = 8;
		private const int ParitySymbols = 4;
		private const int GaloisFieldSize = 64;
		private const int PrimitivePolynomial = 0x43;

		/// <summary>
		/// The bar stream character of the bar values 0 to 3.
		/// </summary>
		private const string BarTypes = "9678";

		/// <summary>
		/// Bars of the digits 0 to 9.
		/// </summary>
		private static readonly string[] NTable = { "00", "01", "02", "10", "11", "12", "20", "21", "22", "30" };

		/// <summary>
		/// Characters of the C table, in the order of <see cref="CTable"/>.
		/// </summary>
		private const string CharacterSet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789abcdefghijklmnopqrstuvwxyz #";

		/// <summary>
		/// Bars of the C table characters.
		/// </summary>
		private static readonly string[] CTable =
			{
				"000", "001", "002", "010", "011", "012", "020", "021", "022", "100", "101", "102", "110",
				"111", "112", "120", "121", "122", "200", "201", "202", "210", "211", "212", "220", "221",
				"222", "300", "301", "302", "310", "311", "312", "320", "321", "322",
				"023", "030", "031", "032", "033", "103", "113", "123", "130", "131", "132", "133", "203",
				"213", "223", "230", "231", "232", "233", "303", "313", "323", "330", "331", "332", "333",
				"003", "013"
			};
		#endregion

		#region Constructors...
		public AustrailiaPost()
		{
			Format = AustrailianPostFormat.StandardCustomer;
		}
		#endregion

		#region Properties...
		public AustrailianPostFormat Format { get; set; }
		#endregion

		#region Methods...
		/// <summary>
		/// Returns the bars of the four Reed-Solomon parity symbols.
		/// </summary>
		/// <param name="refinedData">The refined data whose parity is to be calculated.</param>
		public override string GetCheckDigit(string refinedData)
		{
			return ToBarTypes(GenerateParityBars(GetInformationBars(refinedData)));
		}

		/// <summary>
		/// Refines the data: the 8 digit DPID, padded in front with zeroes, then for the customer formats
		/// the customer information (digits, or characters of the C table) that fits the field.
		/// </summary>
		/// <param name="barcodeData">The barcode data to be refined.</param>
		public override string GetRefinedData(string barcodeData)
		{
			if (string.IsNullOrEmpty(barcodeData))
			{
				barcodeData = string.Empty;
			}

			var dpid = string.Empty;
			var index = 0;
			for (; (index < barcodeData.Length) && (dpid.Length < DpidLength); index++)
			{
				if (char.IsDigit(barcodeData[index]) && (barcodeData[index] <= '9'))
				{
					dpid += barcodeData[index];
				}
			}
			dpid = PadText(dpid, PaddingPosition.Front, DpidLength, PaddingOption.Zeroes);

			var customerInformation = string.Empty;
			for (; index < barcodeData.Length; index++)
			{
				if (CharacterSet.IndexOf(barcodeData[index]) >= 0)
				{
					customerInformation += barcodeData[index];
				}
			}
			var fieldBars = GetCustomerFieldBars();
			var isNumeric = FilterNumbers(customerInformation).Length == customerInformation.Length;
			var maximumLength = isNumeric ? fieldBars / 2 : fieldBars / 3;
			if (customerInformation.Length > maximumLength)
			{
				customerInformation = customerInformation.Substring(0, maximumLength);
			}
			return dpid + customerInformation;
		}

		public override string GetBarStream(string refinedData)
		{
			var informationBars = GetInformationBars(refinedData);
			return ToBarTypes(StartStopBars + informationBars + GenerateParityBars(informationBars) + StartStopBars);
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
			var formatNode = node.SelectSingleNode("AustrailiaPost/AustrailianPostFormat");
			if (formatNode == null)
			{
				return;
			}
			Format = (AustrailianPostFormat)ParseInt(formatNode.InnerText);
		}

		/// <summary>
		/// Returns the format control code followed by the refined data.
		/// </summary>
		/// <param name="refinedData">The refined data.</param>
		public override string GetFinalData(string refinedData)
		{
			return GetFormatControlCode() + refinedData;
		}

		/// <summary>
		/// Returns the bar values 0 to 3 of the FCC, the DPID, the customer information and the filler bars.
		/// </summary>
		private string GetInformationBars(string refinedData)
		{
			var returnValue = string.Empty;
			try
			{
				var finalData = GetFinalData(refinedData);
				var codeLength = GetFormatControlCode().Length + DpidLength;
				for (var i = 0; (i < finalData.Length) && (i < codeLength); i++)
				{
					returnValue += NTable[ParseInt(finalData[i].ToString())];
				}

				var customerInformation = finalData.Length > codeLength ? finalData.Substring(codeLength) : string.Empty;
				var isNumeric = FilterNumbers(customerInformation).Length == customerInformation.Length;
				foreach (var character in customerInformation)
				{
					returnValue += isNumeric ? NTable[ParseInt(character.ToString())] : CTable[CharacterSet.IndexOf(character)];
				}

				var informationLength = 4 + (DpidLength * 2) + GetCustomerFieldBars();
				while (returnValue.Length < informationLength)
				{
					returnValue += FillerBar;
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
		/// Returns the bars of the Reed-Solomon parity symbols of the information bars, taken as 6 bit
		/// symbols of three bars each.
		/// </summary>
		private static string GenerateParityBars(string informationBars)
		{
			// Logarithm and antilogarithm tables of GF(64).
			var exponents = new int[GaloisFieldSize * 2];
			var logarithms = new int[GaloisFieldSize];
			var value = 1;
			for (var i = 0; i < GaloisFieldSize - 1; i++)
			{
				exponents[i] = exponents[i + GaloisFieldSize - 1] = value;
				logarithms[value] = i;
				value <<= 1;
				if (value >= GaloisFieldSize)
				{
					value ^= PrimitivePolynomial;
				}
			}
			Func<int, int, int> multiply = (a, b) => (a == 0 || b == 0) ? 0 : exponents[logarithms[a] + logarithms[b]];

			// The generator (x - α)(x - α^2)(x - α^3)(x - α^4), highest power first.
			var generator = new int[ParitySymbols + 1];
			generator[0] = 1;
			for (var root = 1; root <= ParitySymbols; root++)
			{
				for (var i = root; i > 0; i--)
				{
					generator[i] ^= multiply(generator[i - 1], exponents[root]);
				}
			}

			// The remainder of the information symbols times x^4, divided by the generator.
			var parity = new int[ParitySymbols];
			for (var i = 0; (i + 2) < informationBars.Length; i += 3)
			{
				var symbol = (ParseInt(informationBars[i].ToString()) * 16) + (ParseInt(informationBars[i + 1].ToString()) * 4) + ParseInt(informationBars[i + 2].ToString());
				var feedback = symbol ^ parity[0];
				for (var j = 0; j < ParitySymbols - 1; j++)
				{
					parity[j] = parity[j + 1] ^ multiply(feedback, generator[j + 1]);
				}
				parity[ParitySymbols - 1] = multiply(feedback, generator[ParitySymbols]);
			}

			var returnValue = string.Empty;
			foreach (var symbol in parity)
			{
				returnValue += (symbol / 16).ToString() + ((symbol / 4) % 4) + (symbol % 4);
			}
			return returnValue;
		}

		private static string ToBarTypes(string bars)
		{
			var returnValue = string.Empty;
			foreach (var bar in bars)
			{
				returnValue += BarTypes[ParseInt(bar.ToString())];
			}
			return returnValue;
		}

		private string GetFormatControlCode()
		{
			switch (Format)
			{
				case AustrailianPostFormat.Customer2:
					return "59";
				case AustrailianPostFormat.Customer3:
					return "62";
				case AustrailianPostFormat.ReplyPaid:
					return "45";
				default:
					return "11";
			}
		}

		/// <summary>
		/// Returns the bars of the customer information field with its filler bars: 1 for the standard
		/// customer and reply paid barcodes, 16 for customer barcode 2, 31 for customer barcode 3.
		/// </summary>
		private int GetCustomerFieldBars()
		{
			switch (Format)
			{
				case AustrailianPostFormat.Customer2:
					return 16;
				case AustrailianPostFormat.Customer3:
					return 31;
				default:
					return 1;
			}
		}
		#endregion
	}
}
