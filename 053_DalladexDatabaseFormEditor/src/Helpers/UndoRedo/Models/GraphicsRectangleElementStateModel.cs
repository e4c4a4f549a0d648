/*
 * Adds nothing to the rectangle base state; the class only also implements IGraphicsRectangle.
 */
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Helpers.UndoRedo.Models
{
	public class GraphicsRectangleElementStateModel : GraphicsRectangleBaseElementStateModel, IGraphicsRectangle
	{
	}
}
