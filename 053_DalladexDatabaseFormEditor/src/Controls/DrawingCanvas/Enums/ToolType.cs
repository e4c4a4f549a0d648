namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas.Enums
{
	/// <summary>
	/// Members run 0 to 3 in declared order; Max is 4, one past the last tool, so a new tool goes
	/// before Max and Max moves up.
	/// </summary>
	public enum ToolType
	{
		/// <summary>
		/// Set no tool active
		/// </summary>
		None = 0,
		/// <summary>
		/// Set selection tool as selected
		/// </summary>
		Pointer = 1,
		/// <summary>
		/// Set zoom tool as active
		/// </summary>
		Zoom = 2,
		/// <summary>
		/// Set rectangle adding tool as active
		/// </summary>
		Rectangle = 3,
		/// <summary>
		/// Number of available options
		/// </summary>
		Max = 4,
	}
} 
