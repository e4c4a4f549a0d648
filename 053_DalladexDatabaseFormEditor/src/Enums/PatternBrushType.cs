namespace Dalladex.Database.FormEditor.Enums
{
	/// <summary>
	/// Pattern brush types
	/// </summary>
	public enum PatternBrushType
	{
		/// <summary>
		/// Solid will fill entire area
		/// </summary>
		Solid,

		/// <summary>
		/// Transparent - leaves area unfilled
		/// </summary>
		Transparent,

		/// <summary>
		/// Horizontal line will cross the area
		/// </summary>
		HorizontalLine,

		/// <summary>
		/// Vertical line will cross the area
		/// </summary>
		VerticalLine,

		/// <summary>
		/// Upward diagonal will cross the area
		/// </summary>
		UpwardDiagonal,

		/// <summary>
		/// Downward diagonal will cross the area
		/// </summary>
		DownwardDiagonal,

		/// <summary>
		/// Cross patterns will cross the area
		/// </summary>
		Cross,

		/// <summary>
		/// Diagonal cross will cross the area
		/// </summary>
		DiagonalCross
	}
} 
