using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Helpers.UndoRedo
{
    /// <summary>
    /// Undo step for elements taken off a panel (a group's children come with it): undo puts them
    /// back, redo takes them off again.
    /// </summary>
    internal class DeleteCommand : CommandBase
    {
        private readonly List<IBox> _deletedBoxes;

        public DeleteCommand(IEnumerable<IBox> deletedBoxes)
        {
            _deletedBoxes = deletedBoxes.ToList();
        }

        public override void Undo(IPanel drawingCanvas)
        {
            foreach (IBox box in _deletedBoxes.Where(box => !drawingCanvas.GraphicsList.Contains((Visual)box)))
            {
                drawingCanvas.GraphicsList.Add((Visual)box);
            }
        }

        public override void Redo(IPanel drawingCanvas)
        {
            drawingCanvas.SelectionService.ClearSelection();
            foreach (IBox box in _deletedBoxes.Where(box => drawingCanvas.GraphicsList.Contains((Visual)box)))
            {
                drawingCanvas.GraphicsList.Remove((Visual)box);
            }
        }
    }
}
