/*
 * A rectangle state snapshot that also carries the group's member boxes, which fulfils
 * IGraphicsGroupRectangle through GroupObjects.
 */
using System.Collections.Generic;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Helpers.UndoRedo.Models
{
	public class GraphicsGroupRectangleElementStateModel : GraphicsRectangleBaseElementStateModel, IGraphicsGroupRectangle
	{
		public IEnumerable<IBox> GroupObjects { get; set; }
	}
}
