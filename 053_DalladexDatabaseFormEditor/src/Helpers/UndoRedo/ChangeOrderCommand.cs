/*
 * Snapshots the stacking order of every element in a panel's GraphicsList so that a reordering can
 * be undone and redone. The constructor records the order before the change, and NewState must be
 * called after the change (and before Redo) to record the order after it. Undo and Redo restore
 * one snapshot or the other.
 */
using System.Collections.Generic;
using System.Linq;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements.Base;
using Dalladex.Database.FormEditor.Helpers.UndoRedo.Models;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Helpers.UndoRedo
{
    internal class ChangeOrderCommand : CommandBase
    {
        private readonly IList<GraphicsElementOrderModel> _listBefore; 
        private IList<GraphicsElementOrderModel> _listAfter;

        public ChangeOrderCommand(IPanel panel)
        {
            // _listBefore is readonly, and passing it by ref is allowed only inside the
            // constructor.
            FillList(panel.GraphicsList, ref _listBefore);
        }

        public void NewState(IPanel panel)
        {
            FillList(panel.GraphicsList, ref _listAfter);
        }

        public override void Undo(IPanel panel)
        {
            ChangeOrder(panel.GraphicsList, _listBefore);
        }

        public override void Redo(IPanel drawingCanvas)
        {
            ChangeOrder(drawingCanvas.GraphicsList, _listAfter);
        }

        private static void FillList(
            VisualCollectionWrapper graphicsList,
            ref IList<GraphicsElementOrderModel> listToFill)
        {
            // Each model pairs an element with its position, and the models are produced in list
            // order, so snapshots come out sorted by ascending Index.
            listToFill = graphicsList.Cast<GraphicsBase>()
                .Select(
                    graphicsBase =>
                    new GraphicsElementOrderModel
                    {
                        Element = graphicsBase, Index = graphicsList.IndexOf(graphicsBase)
                    })
                .ToList();
        }

        /// <summary>
        /// Removes every element whose current index differs from its recorded one, then reinserts
        /// the removed elements in ascending recorded index so that earlier slots are settled
        /// first. For example, snapshot A0 B1 C2 against a current order of C A B: A is removed (C
        /// B remains), B is already at 1 and stays, C is removed (B remains), then A is inserted at
        /// 0 and C at 2, giving A B C.
        /// </summary>
        private static void ChangeOrder(
            VisualCollectionWrapper graphicsList, IEnumerable<GraphicsElementOrderModel> indexList)
        {
            var movedElements = new List<GraphicsElementOrderModel>();
            foreach (GraphicsElementOrderModel model in indexList)
            {
                GraphicsElementOrderModel model2 = null;
                // Indices are checked against the list as it stands after the earlier removals in
                // this loop.
                if (Enumerable.Any(graphicsList.Cast<GraphicsBase>(),
                                   graphicsBase => model.Element.Equals(graphicsBase) && model.Index != graphicsList.IndexOf(graphicsBase)))
                {
                    model2 = model;
                }

                if (model2 == null)
                {
                    continue;
                }
                movedElements.Add(model2);
                graphicsList.Remove(model2.Element);
            }

            foreach (GraphicsElementOrderModel model in movedElements)
            {
                graphicsList.Insert(model.Index, model.Element);
            }
        }
    }
}
