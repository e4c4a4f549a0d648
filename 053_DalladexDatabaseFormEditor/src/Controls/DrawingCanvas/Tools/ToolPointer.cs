/*
 * Pointer tool that works on the selected panel through a three-step drag. Mouse down picks the
 * mode: a handle of a selected element starts a resize, an element body starts a move (Control
 * toggles selection), and empty canvas clears the selection and adds a rubber band as the last
 * graphics element. Mouse move applies that mode; with no button held it only sets the cursor from
 * handles under the pointer. Mouse up selects what the band intersects, or finishes the move or
 * resize as one undo step. The fields carry the mode, the resized element and the last point from
 * one event to the next.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements.Base;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.Helpers;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Helpers.UndoRedo;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas.Tools
{
    /// <summary>
    /// Selects, moves and resizes the selected panel's elements; a drag over empty canvas selects
    /// the elements the rubber band touches. A move or resize is one undo step.
    /// </summary>
    public class ToolPointer : Tools.Base.Tool
    {
        private enum SelectionMode
        {
            None,
            Move,
            Size,
            GroupSelection
        }

        /// <summary>
        /// Reset at each press and release, so a move without a preceding press does nothing.
        /// </summary>
        private SelectionMode _selectMode = SelectionMode.None;
        private GraphicsBase _resizedObject;
        private int _resizedObjectHandle;
        /// <summary>
        /// Deltas are measured against this point, and it is updated on every drag move.
        /// </summary>
        private Point _lastPoint;
        /// <summary>
        /// Created at mouse down with the selection's state before the change, and completed and
        /// stored at mouse up.
        /// </summary>
        private ChangeStateCommand _changeStateCommand;

        /// <summary>
        /// Read on every access, so each event acts on whichever panel is selected at that moment.
        /// </summary>
        private static IPanel Panel
        {
            get { return PanelsManager.Instance.SelectedPanel; }
        }

        public override void OnMouseDown(DrawingCanvas drawingCanvas, MouseButtonEventArgs e)
        {
            Point point = e.GetPosition(drawingCanvas);
            _selectMode = SelectionMode.None;

            // A handle of a selected element, topmost first, starts a resize.
            for (int i = Panel.Count - 1; i >= 0 && _selectMode == SelectionMode.None; i--)
            {
                GraphicsBase element = Panel[i];
                if (!element.IsSelected)
                {
                    continue;
                }

                // The code treats a number above zero as a handle. The loop condition stops at the
                // first element that yields one.
                int handleNumber = element.MakeHitTest(point);
                if (handleNumber > 0)
                {
                    _selectMode = SelectionMode.Size;
                    _resizedObject = element;
                    _resizedObjectHandle = handleNumber;
                }
            }

            // Otherwise the topmost element under the pointer is selected and moved.
            if (_selectMode == SelectionMode.None)
            {
                // Walks from the top of the stack down and skips groups. A hit value of 0 counts
                // as a body hit.
                GraphicsBase element = Enumerable.Range(0, Panel.Count).Reverse().Select(i => Panel[i])
                    .FirstOrDefault(item => !item.IsGroup && item.MakeHitTest(point) == 0);
                if (element != null)
                {
                    _selectMode = SelectionMode.Move;
                    // Control on a selected element deselects it. Control or an already selected
                    // element adds to the selection, so dragging one of several selected elements
                    // moves them all. A plain click on an unselected element selects it alone.
                    if (Keyboard.Modifiers == ModifierKeys.Control && element.IsSelected)
                    {
                        Panel.SelectionService.RemoveFromSelection(element);
                    }
                    else if (Keyboard.Modifiers == ModifierKeys.Control || element.IsSelected)
                    {
                        Panel.SelectionService.AddToSelection(element);
                    }
                    else
                    {
                        Panel.SelectionService.SelectItem(element);
                    }
                    Panel.ActiveItem = element;
                }
            }

            if (_selectMode == SelectionMode.None)
            {
                Panel.SelectionService.ClearSelection();
                _selectMode = SelectionMode.GroupSelection;
                // The band starts 1 by 1 at the pointer and is added last; mouse move and mouse up
                // find it at index Count - 1.
                Panel.GraphicsList.Add(new GraphicsSelectionRectangle(point.X, point.Y, point.X + 1, point.Y + 1));
            }
            else
            {
                // Captures the state of the whole selection before anything moves, so one undo
                // restores all of it.
                _changeStateCommand = new ChangeStateCommand(new ObservableCollection<IBox>(Panel.CurrentSelection.Cast<IBox>()));
            }

            _lastPoint = point;
            drawingCanvas.CaptureMouse();
        }

        public override void OnMouseMove(DrawingCanvas drawingCanvas, MouseEventArgs e)
        {
            Point point = e.GetPosition(drawingCanvas);

            // While hovering, the topmost handle under the pointer picks the cursor; with none
            // found the default cursor is used.
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                Cursor cursor = null;
                for (int i = Panel.Count - 1; i >= 0 && cursor == null; i--)
                {
                    int handleNumber = Panel[i].MakeHitTest(point);
                    if (handleNumber > 0)
                    {
                        cursor = Panel[i].GetHandleCursor(handleNumber);
                    }
                }
                drawingCanvas.Cursor = cursor ?? PanelHelperFunctions.DefaultCursor;
                return;
            }

            // Drags that did not start with a press on this canvas are ignored.
            if (!drawingCanvas.IsMouseCaptured)
            {
                return;
            }

            double deltaX = point.X - _lastPoint.X;
            double deltaY = point.Y - _lastPoint.Y;
            // Moving from (10,10) to (13,12) shifts each selected element by (3,2), after which
            // (13,12) becomes the reference point.
            _lastPoint = point;

            switch (_selectMode)
            {
                case SelectionMode.Size:
                    if (_resizedObject != null)
                    {
                        _resizedObject.MoveHandleTo(point, _resizedObjectHandle);
                    }
                    break;
                case SelectionMode.Move:
                    foreach (GraphicsBase element in Panel.CurrentSelection.OfType<GraphicsBase>())
                    {
                        element.Move(deltaX, deltaY);
                    }
                    drawingCanvas.Cursor = Cursors.SizeAll;
                    break;
                case SelectionMode.GroupSelection:
                    // If the last element is not the band, the drag changes nothing.
                    var selectionRectangle = Panel[Panel.Count - 1] as GraphicsSelectionRectangle;
                    if (selectionRectangle != null)
                    {
                        selectionRectangle.MoveHandleTo(point, 5);
                    }
                    break;
            }
        }

        public override void OnMouseUp(DrawingCanvas drawingCanvas, MouseButtonEventArgs e)
        {
            if (_selectMode == SelectionMode.GroupSelection)
            {
                var selectionRectangle = Panel[Panel.Count - 1] as GraphicsSelectionRectangle;
                if (selectionRectangle != null)
                {
                    Rect rectangle = selectionRectangle.Rectangle;
                    // The band is removed before the test so it cannot select itself. Groups are
                    // skipped, and hits are added to the selection cleared at mouse down.
                    Panel.GraphicsList.RemoveAt(Panel.Count - 1);
                    for (int i = 0; i < Panel.Count; i++)
                    {
                        if (!Panel[i].IsGroup && Panel[i].IntersectsWith(rectangle))
                        {
                            Panel.SelectionService.AddToSelection(Panel[i]);
                        }
                    }
                }
            }
            else if (_selectMode != SelectionMode.None)
            {
                // Reading Rectangle writes the new bounds back to X, Y, Width and Height, and so to
                // the elements' ColumnData.
                foreach (GraphicsBase element in Panel.CurrentSelection.OfType<GraphicsBase>())
                {
                    element.Normalize();
                    var rectangleElement = element as GraphicsRectangleBaseBinary;
                    if (rectangleElement != null)
                    {
                        Rect bounds = rectangleElement.Rectangle;
                    }
                    var plainRectangle = element as GraphicsRectangleBase;
                    if (plainRectangle != null)
                    {
                        Rect bounds = plainRectangle.Rectangle;
                    }
                }

                if (_changeStateCommand != null)
                {
                    // NewState records the state after the drag, so the history gets a single
                    // entry holding the before and after states.
                    _changeStateCommand.NewState();
                    Panel.UndoManager.AddCommandToHistory(_changeStateCommand);
                }
            }

            // Cleared in every mode so the next press starts fresh.
            _changeStateCommand = null;
            _resizedObject = null;
            _selectMode = SelectionMode.None;
            drawingCanvas.ReleaseMouseCapture();
            drawingCanvas.Cursor = PanelHelperFunctions.DefaultCursor;
        }

        public override void SetCursor(DrawingCanvas drawingCanvas)
        {
            drawingCanvas.Cursor = PanelHelperFunctions.DefaultCursor;
        }
    }
}
