/*
 * Extends the base element state with background settings that only rectangles have: optional
 * gradient and pattern brush types (null when unset) and start and end gradient colours. Because
 * it implements IGraphicsRectangleBase, ChangeStateCommand can copy these four values from it.
 */
using System.Windows.Media;
using Dalladex.Database.FormEditor.Enums;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Helpers.UndoRedo.Models
{
	public class GraphicsRectangleBaseElementStateModel : GraphicsBaseElementStateModel, IGraphicsRectangleBase
	{
		public GradientBrushType? BackgroundGradientBrushType { get; set; }

		public PatternBrushType? BackgroundPatternBrushType { get; set; }

		public Color StartGradientColor { get; set; }

		public Color EndGradientColor { get; set; }

	}
}
