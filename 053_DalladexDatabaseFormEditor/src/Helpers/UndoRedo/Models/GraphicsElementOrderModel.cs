/*
 * Pairs a GraphicsBase element with an integer Index, both held as plain settable properties.
 */
using System;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements.Base;

namespace Dalladex.Database.FormEditor.Helpers.UndoRedo.Models
{
	public class GraphicsElementOrderModel
	{
		public int Index { get; set; }
		public GraphicsBase Element { get; set; }
	}
}
