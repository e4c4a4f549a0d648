namespace Dalladex.Database.FormEditor.Enums
{
	/// <summary>
	/// Compression qulity.  Good quality = the value of 1 is low 
	/// compression and 4 is is high compression.  We have better 
	/// way to control the compression by reducing the quality
	/// </summary>
	public enum ComperssionMethods
	{
        /// <summary>
        /// NoQuality is 0x100 (256), well outside the 0 to 4 range of the quality levels below.
        /// </summary>
        NoQuality=0x100,
		BestQuality=0,
		GoodQuality=1,
		NormalQuality=2,
		AverageQuality=3,
		WorstQuality=4,
	}
}
