/*
 * Undo/redo entry for edits to the grid's size and corner radii. The constructor captures the
 * current GridManager values as the before state. The caller then makes the change and calls
 * NewState to capture the after state. Undo and Redo write one snapshot or the other back onto the
 * same GridManager and ignore the canvas argument.
 */
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements.Base;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.Helpers;
using Dalladex.Database.FormEditor.Helpers.UndoRedo.Models;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Helpers.UndoRedo
{
	/// <summary>
	/// Command for editing the grid properties
	/// Height, Width, CornerRadius
	/// </summary>
	class ChangeGridStateCommand : CommandBase
	{
		/// <summary>
		/// Taken at construction, so the command has to be created before the grid is changed.
		/// </summary>
		private readonly GridStateModel _previousState;

		/// <summary>
		/// Null until NewState runs; Redo reads it, so NewState has to be called first.
		/// </summary>
		private GridStateModel _currentState;

		private GridManager GridManager { get; set; }

		public ChangeGridStateCommand(GridManager gridManager)
		{
			this.GridManager = gridManager;
			this._previousState = new GridStateModel()
			{
				Height = this.GridManager.Height,
				Width = this.GridManager.Width,
				LeftTopCornerRadius = this.GridManager.LeftTopCornerRadius,
				RightTopCornerRadius = this.GridManager.RightTopCornerRadius,
				LeftBottomCornerRadius = this.GridManager.LeftBottomCornerRadius,
				RightBottomCornerRadius = this.GridManager.RightBottomCornerRadius,
				CornerRadius = this.GridManager.CornerRadius
			};
		}

		public void NewState()
		{
			this._currentState = new GridStateModel()
			{
				Height = this.GridManager.Height,
				Width = this.GridManager.Width,
				LeftTopCornerRadius = this.GridManager.LeftTopCornerRadius,
				RightTopCornerRadius = this.GridManager.RightTopCornerRadius,
				LeftBottomCornerRadius = this.GridManager.LeftBottomCornerRadius,
				RightBottomCornerRadius = this.GridManager.RightBottomCornerRadius,
				CornerRadius = this.GridManager.CornerRadius
			};
		}

		public override void Undo(IPanel drawingCanvas)
		{
			ChangeState(this.GridManager, _previousState);
		}

		public override void Redo(IPanel drawingCanvas)
		{
			ChangeState(this.GridManager, _currentState);
		}

		/// <summary>
		/// Copies all seven values, the four per-corner radii as well as the overall CornerRadius,
		/// always in this order with Height and Width first.
		/// </summary>
		private static void ChangeState(GridManager gridManager, GridStateModel changedState)
		{
			gridManager.Height = changedState.Height;
			gridManager.Width = changedState.Width;
			gridManager.LeftTopCornerRadius = changedState.LeftTopCornerRadius;
			gridManager.RightTopCornerRadius = changedState.RightTopCornerRadius;
			gridManager.LeftBottomCornerRadius = changedState.LeftBottomCornerRadius;
			gridManager.RightBottomCornerRadius = changedState.RightBottomCornerRadius;
			gridManager.CornerRadius = changedState.CornerRadius;
		}
	}
}
