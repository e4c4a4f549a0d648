/*
 * Undo/redo entry for property edits on a set of canvas elements. The constructor keeps the
 * elements and takes a before snapshot through FillList; NewState takes the after snapshot once
 * the edit is done. Undo and Redo copy geometry, border and background values from the chosen
 * snapshot back onto the live elements, matching them by position.
 */
using System.Collections.Generic;
using System.Linq;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Helpers.UndoRedo
{
	/// <summary>
	/// Command for editing the properties of the Elements X,Y, Width, Height, BorderWidth, BorderStyle, BorderColor, BackgroundColor,
	/// if element IGraphicsRectangleBase interface, add also StartGradientColor, EndGradientColor, BackgroundGradientBrushType, BackgroundPatternBrushType
	/// </summary>
	class ChangeStateCommand : CommandBase
	{
		public IList<IGraphicsBase> GraphicsElements { get; set; }

		private readonly List<IGraphicsBase> _listBefore;

		private List<IGraphicsBase> _listAfter;

		public ChangeStateCommand(IEnumerable<IBox> boxes)
		{
			// Cast requires every box to implement IGraphicsBase, and this copy fixes the order
			// that the snapshots are matched against.
			this.GraphicsElements = new List<IGraphicsBase>(boxes.Cast<IGraphicsBase>());
			Controls.DrawingCanvas.Helpers.PanelHelperFunctions.FillList(this.GraphicsElements, ref this._listBefore);
		}

		public void NewState()
		{
			Controls.DrawingCanvas.Helpers.PanelHelperFunctions.FillList(this.GraphicsElements, ref this._listAfter);
		}

		public override void Undo(IPanel drawingCanvas)
		{
			ChangeState(GraphicsElements, this._listBefore);
		}

		public override void Redo(IPanel drawingCanvas)
		{
			ChangeState(GraphicsElements, _listAfter);
		}

		/// <summary>
		/// Works by index, so changedList must hold at least as many entries as graphicsList, in
		/// the same order. For rectangle elements, the snapshot entry at the same index is also
		/// cast to IGraphicsRectangleBase, so it has to implement that interface too.
		/// </summary>
		private static void ChangeState(IList<IGraphicsBase> graphicsList, IList<IGraphicsBase> changedList)
		{
			for (int i = 0; i < graphicsList.Count; i++)
			{
				graphicsList[i].X = changedList[i].X;
				graphicsList[i].Y = changedList[i].Y;
				graphicsList[i].Width = changedList[i].Width;
				graphicsList[i].Height = changedList[i].Height;
				graphicsList[i].BorderWidth = changedList[i].BorderWidth;
				graphicsList[i].BorderStyle = changedList[i].BorderStyle;
				graphicsList[i].BorderColor = changedList[i].BorderColor;
				graphicsList[i].BackgroundColor = changedList[i].BackgroundColor;
				// Only elements that implement IGraphicsRectangleBase get their gradient colours
				// and brush types restored.
				if (graphicsList[i] is IGraphicsRectangleBase)
				{
					((IGraphicsRectangleBase)graphicsList[i]).StartGradientColor = ((IGraphicsRectangleBase)changedList[i]).StartGradientColor;
					((IGraphicsRectangleBase)graphicsList[i]).EndGradientColor = ((IGraphicsRectangleBase)changedList[i]).EndGradientColor;
					((IGraphicsRectangleBase)graphicsList[i]).BackgroundGradientBrushType = ((IGraphicsRectangleBase)changedList[i]).BackgroundGradientBrushType;
					((IGraphicsRectangleBase)graphicsList[i]).BackgroundPatternBrushType = ((IGraphicsRectangleBase)changedList[i]).BackgroundPatternBrushType;
				}
			}
		}
	}
}
