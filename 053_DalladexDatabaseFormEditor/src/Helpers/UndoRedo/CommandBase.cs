namespace Dalladex.Database.FormEditor.Helpers.UndoRedo
{
    using Dalladex.Database.FormEditor.Interfaces;

    /// <summary>
    /// One undoable change. The shown commands restore stored snapshots, so Undo and Redo can
    /// repeat in either order.
    /// </summary>
    public abstract class CommandBase
    {
        /// <summary>
        /// Undo
        /// </summary>
        /// <param name="drawingCanvas"></param>
        public abstract void Undo(IPanel drawingCanvas);

		/// <summary>
		/// Redo
		/// </summary>
		/// <param name="drawingCanvas"></param>
        public abstract void Redo(IPanel drawingCanvas);
    }
}
