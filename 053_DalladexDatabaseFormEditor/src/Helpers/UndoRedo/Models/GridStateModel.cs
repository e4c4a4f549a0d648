using System.Windows;

namespace Dalladex.Database.FormEditor.Helpers.UndoRedo.Models
{
	/// <summary>
	/// Snapshot of the grid's size and corner radii for ChangeGridStateCommand.
	/// </summary>
	public class GridStateModel
	{
		public double Height { get; set; }

		public double Width { get; set; }

		public double LeftTopCornerRadius { get; set; }

		public double RightTopCornerRadius { get; set; }

		public double LeftBottomCornerRadius { get; set; }

		public double RightBottomCornerRadius { get; set; }

		public CornerRadius CornerRadius { get; set; }
	}
}
