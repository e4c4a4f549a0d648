namespace Dalladex.Barcode.Symbologies1D
{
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
	/// narrow space, narrow bar. The digit patterns, the check digit and the text are those of
	/// <see cref="Standard2Of5"/>.
	/// </para>
	/// </remarks>
	internal class Interleaved2Of5 : Standard2Of5
	{
		#region Fields and Constants...
		private const string StartNwPattern = "NNNN";
		private const string EndNwPattern = "WNN";
		#endregion

		#region Methods...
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

		/// <summary>
		/// Returns the refined data with its check digit, if included, and a leading zero where the count
		/// of digits would be odd.
		/// </summary>
		public override string GetFinalData(string refinedData)
		{
			if (!string.IsNullOrEmpty(refinedData) && !IsEven(refinedData.Length + (IncludeCheckDigit ? 1 : 0)))
			{
				refinedData = "0" + refinedData;
			}
			return base.GetFinalData(refinedData);
		}
		#endregion
	}
}
