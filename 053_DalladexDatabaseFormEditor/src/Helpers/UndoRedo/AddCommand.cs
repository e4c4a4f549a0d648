using System.Windows.Media;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements.Base;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Helpers.UndoRedo
{
    /// <summary>
    /// Undo step for an element added to a panel: undo takes it off the panel, redo puts it back
    /// on top.
    /// </summary>
    internal class AddCommand : CommandBase
    {
        private readonly GraphicsBase _element;

        public AddCommand(GraphicsBase element)
        {
            _element = element;
        }

        public override void Undo(IPanel drawingCanvas)
        {
            if (drawingCanvas.GraphicsList.Contains(_element))
            {
                drawingCanvas.SelectionService.ClearSelection();
                drawingCanvas.GraphicsList.Remove(_element);
            }
        }

        public override void Redo(IPanel drawingCanvas)
        {
            if (!drawingCanvas.GraphicsList.Contains(_element))
            {
                drawingCanvas.GraphicsList.Add(_element);
            }
        }
    }
}
