namespace Dalladex.Barcode.Symbologies1D
{
	using System;
	using SyneRa.Exceptions;
	using Dalladex.Barcode.Database;
	using System.Xml;

	/// <summary>
	/// Represents the implementation of the Uniform Code Council (UCC or GS1) 128.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The UCC128 barcode is a GS1-128 symbology, that is, a Code128 barcode
	/// that uses a function 1 character (FNC1), also known as the start mode indicator <see cref="Code128CodeSet.FNC1Code"/>.
	/// </para>
	/// <para>
	/// In order to help translate codes (application identifiers)
	/// to data we provide an instance of the <see cref="UccAiDb"/>
	/// class.
	/// </para>
	/// </remarks>
	internal class Ucc128 : Barcode
	{
		#region Fields and Constants...
		private const string DefaultApplicationCode = "00";
		#endregion

		#region Constructors...
		public Ucc128()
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
			// The checksum is taken over the data after FNC1 insertion and bracket removal, the
			// same form GetFinalData encodes.
			var checksum = Code128.GetCheckDigitIndex(RefineAsciiData(refinedData, CodeSet));
			return Convert.ToChar(Code128.AsciiCharacterSet[checksum]).ToString();
		}

		public override string GetRefinedData(string barcodeData)
		{
			return RefineData(barcodeData);
		}

		public override string GetBarStream(string refinedData)
		{
			if (string.IsNullOrEmpty(refinedData))
			{
				return string.Empty;
			}
			return Code128.GenerateBarStream(GetFinalData(refinedData));
		}

		public override string GetFormattedData(string barcodeData)
		{
			// We already format the data in GetRefinedData, so just return that
			return GetRefinedData(barcodeData);
		}

		public override int GetTotalItemsInBarStream(string originalData)
		{
			return GetBarStream(GetRefinedData(originalData)).Length;
		}

		public override void ReadXmlData(XmlNode node)
		{
			base.ReadXmlData(node);

			var codeSetNode = node.SelectSingleNode("UCC128/Code128CodeSet");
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
			return refinedCode128Data + " " + Code128.GetCheckDigitIndex(refinedCode128Data) + " " + 106;
		}

		/// <summary>
		/// Verifies if the Application Code Spec. pertaining to the Application Identifier supplied
		/// requires the FNC1 character.
		/// </summary>
		/// <param name="aiData">The application data which is preceded by an application code.</param>
		public static bool IsFnc1CharRequired(string aiData)
		{
			try
			{
				if (string.IsNullOrEmpty(aiData))
				{
					return false;
				}

				// The text before ')' is the application identifier; input without ')' uses the
				// whole token as the identifier.
				var valueHolder = aiData.Split(new[] {')'});
				UccAiSpec aiSpec = null;
				if (UccAiDb.IsAiPresent(valueHolder[0]))
				{
					aiSpec = UccAiDb.GetAiSpec(valueHolder[0]);
				}
				if (aiSpec == null)
				{
					return false;
				}

				// Only identifiers without a predefined length need an FNC1 after their data, so a
				// reader can tell where the field ends.
				return !aiSpec.HasPredefinedLength;
			}
			catch (Exception e)
			{
				e.HandleException();
				return false;
			}
		}

		/// <summary>
		/// Refines the supplied barcode data, filtering invalid characters in the data.
		/// </summary>
		/// <param name="barcodeData">The original data to be refined.</param>
		private string RefineData(string barcodeData)
		{
			try
			{
				// Return nothing if nothing is supplied.
				if (string.IsNullOrEmpty(barcodeData))
				{
					return string.Empty;
				}

				// Split the barcode data into tokens.
				var tokens = barcodeData.Split(new[] { '(' });

				// Construct the scaffold.
				var returnValue = string.Empty;
				for (var i = 0; i < tokens.Length; i++)
				{
					if (!string.IsNullOrEmpty(tokens[i]))
					{
						returnValue += GetRefinedAiSpec(tokens[i], false);
					}
				}

				// Code set C packs two digits per symbol, so an odd digit count sends the data
				// through PadCodeSetCData.
				if ((CodeSet == Code128CodeSet.C) && !IsEven(FilterNumbers(returnValue).Length))
				{
					returnValue = PadCodeSetCData(returnValue);
				}
				return returnValue;
			}
			catch (Exception e)
			{
				e.HandleException();
				return string.Empty;
			}
		}

		/// <summary>
		/// Refines the ASCII Code128 data depending on the Code Set passed in the parameter.
		/// </summary>
		/// <param name="refinedData">The data to be refined</param>
		/// <param name="codeSet">The Code Set whose specifications will be used for refining the data.</param>
		private static string RefineAsciiData(string refinedData, Code128CodeSet codeSet)
		{
			return Code128.RefineAsciiData(InsertFnc1CharsAndRemoveBrackets(refinedData), codeSet);
		}

		/// <summary>
		/// Returns the refined Application Identifier specification.
		/// </summary>
		/// <param name="data">The data whose refined specification will be returned.</param>
		private string GetRefinedAiSpec(string data, bool padData)
		{
			try
			{
				if (string.IsNullOrEmpty(data))
				{
					return string.Empty;
				}

				UccAiSpec codeSpec;
				string aiCode;
				
				var valueHolder = data.Split(new[] { ')' });

				string aiPartOfData;
				// An unknown identifier falls back to AI "00" and the whole token is treated as
				// its data.
				if(!UccAiDb.IsAiPresent(valueHolder[0]))
				{
					codeSpec = UccAiDb.GetAiSpec(DefaultApplicationCode);
					aiCode = DefaultApplicationCode;
					aiPartOfData = RefineAiSpecPart(codeSpec, ref aiCode, padData, data);
				}
				else
				{
					codeSpec = UccAiDb.GetAiSpec(valueHolder[0]);
					// The identifier is cut or zero-padded to the spec's length, so "1" under a
					// two-digit spec becomes "01".
					aiCode = valueHolder[0].Length >= codeSpec.Ai.Length ?
							FilterNumbers(valueHolder[0].Substring(0, codeSpec.Ai.Length)) :
							FilterNumbers(valueHolder[0]);
					
					if (aiCode.Length < codeSpec.Ai.Length)
					{
						aiCode = PadText(aiCode, PaddingPosition.Front, codeSpec.Ai.Length, PaddingOption.Zeroes);
					}
					// Assumes the token contains ')', otherwise valueHolder[1] throws and the
					// handler returns an empty group.
					aiPartOfData = RefineAiSpecPart(codeSpec, ref aiCode, padData, valueHolder[1]);
				}
				return "(" + aiCode + ")" + aiPartOfData;
			}
			catch (Exception e)
			{
				e.HandleException();
				return string.Empty;
			}
		}

		/// <summary>
		/// Refines the specified portion of the UCC/AI data.
		/// </summary>
		/// <param name="codeSpec">The code specification which the data complies with.</param>
		/// <param name="aiCode">The application identifier or code which the data belongs to.</param>
		/// <param name="padData">Indicates whether or not we need to pad the final data, e.g. fill it with zeroes</param>
		/// <param name="data">The data to be refined.</param>
		private string RefineAiSpecPart(UccAiSpec codeSpec, ref string aiCode, bool padData, string data)
		{
			try
			{
				if ((codeSpec == null) || string.IsNullOrEmpty(aiCode))
				{
					return string.Empty;
				}
				
				var dataPart = Code128.RefineData(data, CodeSet, false);

				if (codeSpec.ContainsDecimalInfo())
				{
					// For identifiers with a decimal-position digit, that last digit is kept at
					// most MaxLength, the number of data digits.
					if (ParseInt(aiCode.Substring(aiCode.Length - 1)) > codeSpec.MaxLength)
					{
						aiCode = aiCode.Substring(0, aiCode.Length - 1) + codeSpec.MaxLength;
					}
				}

				if (codeSpec.IsDataNumeric)
				{
					dataPart = FilterNumbers(dataPart);
				}
				if (dataPart.Length > codeSpec.MaxLength)
				{
					dataPart = dataPart.Substring(0, codeSpec.MaxLength);
				}

				if (!codeSpec.IsVariableLength())
				{
					if (codeSpec.UsesDataCheckDigit)
					{
						// The last of MaxLength positions is kept for the check character, so data
						// is cut or front-padded to MaxLength - 1.
						if (dataPart.Length > (codeSpec.MaxLength - 1))
						{
							dataPart = dataPart.Substring(0, (codeSpec.MaxLength - 1));
						}
						else
						{
							dataPart = PadText(dataPart, PaddingPosition.Front, (codeSpec.MaxLength - 1), PaddingOption.Zeroes);
						}
						dataPart += GenerateDataCheckChar(dataPart);
					}
					else
					{
						// Numeric data is padded in front so its value is kept; other data is
						// padded at the back.
						dataPart = PadText(dataPart, codeSpec.IsDataNumeric ? PaddingPosition.Front : PaddingPosition.End, codeSpec.MaxLength, PaddingOption.Zeroes);
					}
				}
				else
				{
					if (codeSpec.ContainsLotNumber())
					{
						// Even-length data gets a leading zero so the length is odd before the lot
						// number is derived.
						if (IsEven(dataPart.Length))
						{
							dataPart = "0" + dataPart;
						}
						var lotNumber = GetLotNumber(dataPart);
						if (ParseInt(aiCode.Substring(1)) != lotNumber)
						{
							aiCode = aiCode.Substring(0, aiCode.Length - 1) + lotNumber;
						}
					}
					else
					{
						var oldLength = dataPart.Length;
						if ((dataPart.Length < codeSpec.MinLength))
						{
							dataPart = PadText(dataPart, (codeSpec.IsDataNumeric ? PaddingPosition.Front : PaddingPosition.End), codeSpec.MinLength, PaddingOption.Zeroes);
						}
                        if (padData)
                        {
                            // With padData set, one extra leading zero is added when
                            // minimum-length padding added an even count of characters, to turn an
                            // odd digit count even for code set C.
                            if ((dataPart.Length < codeSpec.MaxLength) && IsEven(dataPart.Length - oldLength))
                            {
                                dataPart = PadText(dataPart, PaddingPosition.Front, dataPart.Length + 1, PaddingOption.Zeroes);
                            }
                        }
					}
				}
				return dataPart;
			}
			catch (Exception e)
			{
				e.HandleException();
				return string.Empty;
			}
		}

		/// <summary>
		/// Iterates through all the refined barcode specifications data and insert FNC1 characters where needed.
		/// </summary>
		/// <param name="originalData">The original data to be manipulated.</param>
		private static string InsertFnc1CharsAndRemoveBrackets(string originalData)
		{
			var returnValue = string.Empty;
			try
			{
				var tokens = originalData.Split(new[] { '(' });
				var fnc1Char = Code128.GetFnc1ShortcutChar();
				for (var i = 0; i < tokens.Length; i++)
				{
					if (!string.IsNullOrEmpty(tokens[i]))
					{
						// Insert the FNC1 character, "FNC1 COULD ONLY BE INSERTED OVER HERE ONLY IF IT'S THE FIRST CHARACTER".
						if (i == 1)
						{
							returnValue += fnc1Char;
						}
						// Append whatever data needed to the scaffold variable
						returnValue += tokens[i].Replace(")", "");
						// Insert the FNC1 character at the end of an application data part, if and only if it's not the end
						// and the correlating AI requires it.
						if (i < (tokens.Length - 1) && IsFnc1CharRequired(tokens[i]))
						{
							returnValue += fnc1Char;
						}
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
		/// Calculates the data character depending on whether the numeric data is odd or even in length.
		/// </summary>
		/// <param name="data">The numeric data whose data check character will be returned.</param>
		private static long GenerateDataCheckChar(string data)
		{
			try
			{
				if (string.IsNullOrEmpty(data))
				{
					return 0;
				}

				var tempData = data;
				// Make it even
				if (IsEven(tempData.Length))
				{
					tempData = "0" + tempData;
				}

				var oddSum = GetOddSum(tempData);
				var evenSum = GetEvenSum(tempData);

				var check = (evenSum * 3) + oddSum;

				// Outer % 10 maps a remainder of 0 to 0; a weighted sum of 57 gives 3.
				return (10 - (check % 10)) % 10;
			}
			catch (Exception e)
			{
				e.HandleException();
				return 0;
			}
		}

		/// <summary>
		/// Calculates the remainder of the division of (length - 1) / 2 since we need to add 1 to the data
		/// length for calculating the lot number otherwise you will find wrong numbers (this takes place when
		/// the data length is odd), e.g. (7 - 1) / 2 = 3 you will need to use 3 instead of 2.
		/// </summary>
		/// <param name="originalData">The numeric data whose remainder will be calculated.</param>
		private static int GetLotNumber(string originalData)
		{
			try
			{
				if (string.IsNullOrEmpty(originalData))
				{
					return 1;
				}

				// Lot number must be at least 2 digits, and no other lot numbers 1 digit exists.
				var length = originalData.Length;
				int sizeValue;
				// Lengths under 3 count as 3, so the result is never below 1; length 7 gives (7 -
				// 1) / 2 = 3 and length 8 gives (9 - 1) / 2 = 4.
				if (length < 3)
				{
					sizeValue = 3;
				}
				else if (IsEven(length))
				{
					sizeValue = length + 1;
				}
				else
				{
					sizeValue = length;
				}
				return (sizeValue - 1) / 2;
			}
			catch (Exception e)
			{
				e.HandleException();
				return 1;
			}
		}

		/// <summary>
		/// Pads the data and returns an adecquate string to encode in Code Set C.
		/// </summary>
		/// <param name="data">The data that will be padded.</param>
		private string PadCodeSetCData(string data)
		{
			try
			{
				var tokens = data.Split(new[] { '(' });
				var padRequired = true;
				string returnValue = string.Empty;
				for (var i = 0; i < tokens.Length; i++)
				{
					if (!string.IsNullOrEmpty(tokens[i]))
					{
						var length = tokens[i].Length + 1; // Ajust for paren.
						var aiSpec = GetRefinedAiSpec(tokens[i], padRequired);
						// The parity of the length change tells whether this group's padding fixed
						// the odd digit count; once it has, later groups are refined without
						// padding.
						if (!IsEven(length - aiSpec.Length))
						{
							padRequired = false;
						}
						returnValue += aiSpec;
					}
				}
				// If no group could be padded to even the digit count, the whole data is dropped
				// and an empty string returned.
				if (padRequired)
				{
					return string.Empty;
				}
				return returnValue;
			}
			catch (Exception e)
			{
				e.HandleException();
				return string.Empty;
			}
		}
		#endregion

	}
}
