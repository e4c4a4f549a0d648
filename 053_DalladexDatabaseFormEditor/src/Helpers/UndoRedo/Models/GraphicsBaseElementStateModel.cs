using System.Windows.Media;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Helpers.UndoRedo.Models
{
	/// <summary>
	/// Snapshot of an element's position, size, border and background, kept by the undo commands
	/// and by the copy buffer.
	/// </summary>
	public class GraphicsBaseElementStateModel : IGraphicsBase
	{
		public double X { get; set; }

		public double Y { get; set; }

		public double Width { get; set; }

		public double Height { get; set; }

		public double BorderWidth { get; set; }

		public DashStyle BorderStyle { get; set; }

		public Color BorderColor { get; set; }

		public Color BackgroundColor { get; set; }

		public bool IsRoot { get; set; }

		public bool IsGroup { get; set; }
	}
}
