/*
 * Implements the layout editor's toolbar commands as pairs of CanExecute and Execute methods. Each
 * pair works on the panel held in PanelsManager.SelectedPanel, mainly its CurrentSelection and
 * ActiveItem. Copy and Cut fill the shared _buferedObjects list, and Paste reads from it.
 * Reordering commands and most sizing commands build an undo command before they change anything,
 * call NewState after the change, and then push the command onto the panel's UndoManager. Zoom
 * commands step through GridManager.Instance.ZoomValues.
 */
using Dalladex.Database.FormEditor.Controls.DrawingCanvas;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.Helpers;
using Dalladex.Database.FormEditor.Enums;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Helpers.UndoRedo;
using Dalladex.Database.FormEditor.Helpers.UndoRedo.Models;
using Dalladex.Database.FormEditor.Interfaces;
using Dalladex.Database.FormEditor.ViewModels.Base;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel : ViewModelBase
    {
        #region  Delegates

        /// <summary>
        /// Handler signature that receives the sender and a SaveLayoutArgs payload.
        /// </summary>
        public delegate void SaveRecordLayoutHandler(object sender, SaveLayoutArgs eventArgs);

        #endregion

        #region  Commands

        #region  Paste command

        private bool PasteCommandCanExecute(object obj)
        {
            // Only the buffer is checked here, so Paste stays enabled for as long as something has
            // been copied or cut.
            return _buferedObjects.Any();
        }

        private void PasteCommandExecute(object obj)
        {
            // The buffer is not cleared after pasting, so the same contents can be pasted again
            // and again, each time into whichever panel is selected at that moment.
            foreach (var bufferedObject in _buferedObjects)
            {
                PanelHelperFunctions.AddNewObject(PanelsManager.SelectedPanel, bufferedObject);
            }
        }

        #endregion

        #region  Copy command

        private bool CopyCommandCanExecute(object obj)
        {
            // Requires a selected panel, a non-null and non-empty selection, and an active item.
            // Cut and Delete use the same check.
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   PanelsManager.SelectedPanel.ActiveItem != null &&
                   PanelsManager.SelectedPanel.CurrentSelection.Any();
        }

        private void CopyCommandExecute(object obj)
        {
            // Clearing first means a copy replaces the previous buffer rather than adding to it.
            _buferedObjects.Clear();
            // The selection is materialised with ToList before FillList runs, so FillList gets a
            // fixed list instead of the live selection. Every selected item must implement
            // IGraphicsBase, or Cast throws.
            PanelHelperFunctions.FillList(PanelsManager.SelectedPanel.CurrentSelection.Cast<IGraphicsBase>().ToList(),
                ref _buferedObjects);
        }

        #endregion

        #region  Cut command

        private bool CutCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   PanelsManager.SelectedPanel.ActiveItem != null &&
                   PanelsManager.SelectedPanel.CurrentSelection.Any();
        }

        private void CutCommandExecute(object obj)
        {
            // Cut is Copy followed by removal. The buffer is filled before RemoveObjects runs,
            // while CurrentSelection still describes the items being removed.
            _buferedObjects.Clear();
            PanelHelperFunctions.FillList(PanelsManager.SelectedPanel.CurrentSelection.Cast<IGraphicsBase>().ToList(),
                ref _buferedObjects);
            PanelHelperFunctions.RemoveObjects(PanelsManager.SelectedPanel,
                PanelsManager.SelectedPanel.CurrentSelection);
        }

        #endregion

        #region  Delete command

        private bool DeleteCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   PanelsManager.SelectedPanel.ActiveItem != null &&
                   PanelsManager.SelectedPanel.CurrentSelection.Any();
        }

        private void DeleteCommandExecute(object obj)
        {
            // Removes the whole current selection from the selected panel. Nothing is placed in
            // the paste buffer.
            PanelHelperFunctions.RemoveObjects(PanelsManager.SelectedPanel,
                PanelsManager.SelectedPanel.CurrentSelection);
        }

        #endregion

        #region  Send to back command

        private bool SendToBackCommandCanExecute(object obj)
        {
            // Enabled only for a single selected item whose index from GetLastChildObjectIndex is
            // above 0. An item already at index 0 has nothing beneath it to go behind.
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   PanelsManager.SelectedPanel.CurrentSelection.Count == 1 &&
                   PanelHelperFunctions.GetLastChildObjectIndex(PanelsManager.SelectedPanel,
                       PanelsManager.SelectedPanel.ActiveItem) > 0;
        }

        private void SendToBackCommandExecute(object obj)
        {
            // The command is created before the reorder and NewState is called after it, so the
            // recorded pair brackets exactly this change. Creating it after SendToBack would
            // capture the already-changed order as the starting state.
            var command = new ChangeOrderCommand(PanelsManager.SelectedPanel);
            PanelHelperFunctions.SendToBack(PanelsManager.SelectedPanel, PanelsManager.SelectedPanel.ActiveItem);
            command.NewState(PanelsManager.SelectedPanel);
            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(command);
        }

        #endregion

        #region lower object command

        private bool LowerObjectCommandCanExecute(object obj)
        {
            // Same test as Send to back. Lowering is impossible once the item's index from
            // GetLastChildObjectIndex is 0.
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   PanelsManager.SelectedPanel.CurrentSelection.Count == 1 &&
                   PanelHelperFunctions.GetLastChildObjectIndex(PanelsManager.SelectedPanel,
                       PanelsManager.SelectedPanel.ActiveItem) > 0;
        }

        private void LowerObjectCommandExecute(object obj)
        {
            // Same undo bracketing as Send to back, but LowerObject is applied in between.
            var command = new ChangeOrderCommand(PanelsManager.SelectedPanel);
            PanelHelperFunctions.LowerObject(PanelsManager.SelectedPanel, PanelsManager.SelectedPanel.ActiveItem);
            command.NewState(PanelsManager.SelectedPanel);
            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(command);
        }

        #endregion

        #region Raise object command

        private bool RaiseObjectCommandCanExecute(object obj)
        {
            // Enabled only while the single selected item is not at the top. For example, with
            // Count 5 an item at index 4 equals Count - 1, so the command is disabled.
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   PanelsManager.SelectedPanel.CurrentSelection.Count == 1 &&
                   PanelHelperFunctions.GetObjectIndex(PanelsManager.SelectedPanel,
                       PanelsManager.SelectedPanel.ActiveItem) < PanelsManager.SelectedPanel.Count - 1;
        }

        private void RaiseObjectCommandExecute(object obj)
        {
            // Old order is captured, RaiseObject runs, the new order is captured, and the pair is
            // recorded for undo.
            var command = new ChangeOrderCommand(PanelsManager.SelectedPanel);
            PanelHelperFunctions.RaiseObject(PanelsManager.SelectedPanel, PanelsManager.SelectedPanel.ActiveItem);
            command.NewState(PanelsManager.SelectedPanel);
            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(command);
        }

        #endregion

        #region  Bring to front command

        private bool BringToFrontCommandCanExecute(object obj)
        {
            // Same upper-bound test as Raise, using GetObjectIndex against the panel's item count.
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   PanelsManager.SelectedPanel.CurrentSelection.Count == 1 &&
                   PanelHelperFunctions.GetObjectIndex(PanelsManager.SelectedPanel,
                       PanelsManager.SelectedPanel.ActiveItem) < PanelsManager.SelectedPanel.Count - 1;
        }

        private void BringToFrontCommandExecute(object obj)
        {
            // Same undo bracketing as the other reorder commands, but BringToFront is applied in
            // between.
            var command = new ChangeOrderCommand(PanelsManager.SelectedPanel);
            PanelHelperFunctions.BringToFront(PanelsManager.SelectedPanel, PanelsManager.SelectedPanel.ActiveItem);
            command.NewState(PanelsManager.SelectedPanel);
            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(command);
        }

        #endregion

        #region  Object vertical spacing command

        private bool ObjectVerticalSpacingCommandCanExecute(object obj)
        {
            // Spacing needs at least two selected items.
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
        }

        private void ObjectVerticalSpacingCommandExecute(object obj)
        {
        }

        #endregion

        #region  Object horizontal spacing command

        private bool ObjectHorizontalSpacingCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
        }

        private void ObjectHorizontalSpacingCommandExecute(object obj)
        {
        }

        #endregion

        #region  Group command

        private bool GroupCommandCanExecute(object obj)
        {
            // Grouping needs two or more selected items.
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
        }

        private void GroupCommandExecute(object obj)
        {
            // Every selected item must implement IBox, or Cast throws when ToList runs.
            PanelHelperFunctions.GroupObjects(PanelsManager.SelectedPanel,
                PanelsManager.SelectedPanel.CurrentSelection.Cast<IBox>().ToList());
        }

        #endregion

        #region un group command

        private bool UnGroupCommandCanExecute(object obj)
        {
            // The final test casts ActiveItem directly to IGroupable, so an active item that does
            // not implement that interface throws instead of returning false. The command is
            // enabled only when the active item is a group root.
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.ActiveItem != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   ((IGroupable)PanelsManager.SelectedPanel.ActiveItem).IsRoot;
        }

        private void UnGroupCommandExecute(object obj)
        {
            // Ungrouping starts from the active item, not from the whole selection.
            PanelHelperFunctions.UngroupObjects(PanelsManager.SelectedPanel, PanelsManager.SelectedPanel.ActiveItem);
        }

        #endregion

        #region  Unselect all command

        private bool UnselectAllCommandCanExecute(object obj)
        {
            // Like the other checks, this one and Select all first make sure that SelectedPanel
            // and CurrentSelection are not null.
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   PanelsManager.SelectedPanel.CurrentSelection.Any();
        }

        private void UnselectAllCommandExecute(object obj)
        {
            // Selection clearing is delegated to the panel's SelectionService.
            PanelsManager.SelectedPanel.SelectionService.ClearSelection();
        }

        #endregion

        #region  Select all command

        private bool SelectAllCommandCanExecute(object obj)
        {
            // Select all needs only a panel with at least one item. It does not depend on any
            // current selection.
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.Count > 0;
        }

        private void SelectAllCommandExecute(object obj)
        {
            PanelsManager.SelectedPanel.SelectionService.SelectAll();
        }

        #endregion

        #region  make same both command

        private bool MakeSameBothCommandCanExecute(object obj)
        {
            // At least two items must be selected, because the active item is the size reference
            // the others copy.
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   PanelsManager.SelectedPanel.ActiveItem != null &&
                   PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
        }

        private void MakeSameBothCommandExecute(object obj)
        {
            // A separate list is taken from the selection so the loop below and the undo snapshot
            // both work from the same fixed set of boxes.
            var currentSelection = PanelsManager.SelectedPanel.CurrentSelection.Cast<IBox>().ToList();
            // The snapshot is built before any size changes, so it captures the old sizes.
            // NewState afterwards records the new ones.
            var command = new ChangeStateCommand(new ObservableCollection<IBox>(currentSelection.ToList()));
            // Every selected box, including the active item, takes the active item's size. For
            // example, with an active item of 100x40, a 60x20 box becomes 100x40, and the active
            // item keeps its own size.
            foreach (var b in currentSelection)
            {
                b.Width = PanelsManager.SelectedPanel.ActiveItem.Width;
                b.Height = PanelsManager.SelectedPanel.ActiveItem.Height;
            }

            command.NewState();
            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(command);
        }

        #endregion

        #region  make same height command

        private bool MakeSameHeightCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   PanelsManager.SelectedPanel.ActiveItem != null &&
                   PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
        }

        private void MakeSameHeightCommandExecute(object obj)
        {
            // Same pattern as Make same both, but only Height is copied from the active item.
            var currentSelection = PanelsManager.SelectedPanel.CurrentSelection.Cast<IBox>().ToList();
            var command = new ChangeStateCommand(new ObservableCollection<IBox>(currentSelection.ToList()));
            foreach (var b in currentSelection)
            {
                b.Height = PanelsManager.SelectedPanel.ActiveItem.Height;
            }

            command.NewState();
            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(command);
        }

        #endregion

        #region  make same width command

        private bool MakeSameWidthCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   PanelsManager.SelectedPanel.ActiveItem != null &&
                   PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
        }

        private void MakeSameWidthCommandExecute(object obj)
        {
            // IsMakeSameWidthExecute is true only while the widths are being rewritten and the
            // selection state is refreshed, then reset to false. Code that reads it can tell this
            // bulk change apart from single edits.
            IsMakeSameWidthExecute = true;
            // Width is set on each item's ColumnData, not on the box itself. The reference width
            // comes from the view model's ActiveItem, not from the panel's ActiveItem.
            foreach (ISelectableAndVisible b in PanelsManager.SelectedPanel.CurrentSelection)
            {
                b.ColumnData.Width = ActiveItem.ColumnData.Width;
            }

            // The selection's state is refreshed once after all widths have changed.
            PanelsManager.SelectedPanel.SelectionService.ChangeSelectedState();
            IsMakeSameWidthExecute = false;
        }

        #endregion

        #region  make adust height command

        private bool AdjustHeightCommandCanExecute(object obj)
        {
            // Enabled for exactly one selected item.
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   PanelsManager.SelectedPanel.ActiveItem != null &&
                   PanelsManager.SelectedPanel.CurrentSelection.Count == 1;
        }

        private void AdjustHeightCommandExecute(object obj)
        {
            // The one-item selection is snapshotted for undo before the active item is resized.
            var command =
                new ChangeStateCommand(
                    new ObservableCollection<IBox>(PanelsManager.SelectedPanel.CurrentSelection.Cast<IBox>().ToList()
                        .ToList()));
            // Makes the item square by copying its width into its height. For example, 40 wide by
            // 20 high becomes 40 by 40.
            PanelsManager.SelectedPanel.ActiveItem.Height = PanelsManager.SelectedPanel.ActiveItem.Width;
            command.NewState();
            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(command);
        }

        #endregion

        #region make adjust width command

        private bool AdjustWidthCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                   PanelsManager.SelectedPanel.CurrentSelection != null &&
                   PanelsManager.SelectedPanel.ActiveItem != null &&
                   PanelsManager.SelectedPanel.CurrentSelection.Count == 1;
        }

        private void AdjustWidthCommandExecute(object obj)
        {
            // Same undo snapshot as Adjust height, but for the width change that follows.
            var command =
                new ChangeStateCommand(
                    new ObservableCollection<IBox>(PanelsManager.SelectedPanel.CurrentSelection.Cast<IBox>().ToList()
                        .ToList()));
            // Opposite of Adjust height: the width takes the height's value. For example, 40 by 20
            // becomes 20 by 20.
            PanelsManager.SelectedPanel.ActiveItem.Width = PanelsManager.SelectedPanel.ActiveItem.Height;
            command.NewState();
            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(command);
        }

        #endregion

        #region Zoom in command

        private bool ZoomInCommandCanExecute(object obj)
        {
            // Zoom in is allowed while the current value is not the last entry of ZoomValues. For
            // example, with values 0.5, 1 and 2 at zoom 2 the index is 2, which equals Count - 1,
            // so the command is disabled. If Zoom is not in the list, IndexOf gives -1 and the
            // command stays enabled.
            return GridManager.Instance.ZoomValues.IndexOf(GridManager.Instance.Zoom) <
                   GridManager.Instance.ZoomValues.Count - 1;
        }

        private void ZoomInCommandExecute(object obj)
        {
            // Moves one step up the ZoomValues list. From -1 this lands on the first entry.
            GridManager.Instance.Zoom =
                GridManager.Instance.ZoomValues[GridManager.Instance.ZoomValues.IndexOf(GridManager.Instance.Zoom) + 1];
        }

        #endregion

        #region Zoom out command

        private bool ZoomOutCommandCanExecute(object obj)
        {
            // Zoom out is allowed only while the current value is found in the list and is not its
            // first entry.
            return GridManager.Instance.ZoomValues.IndexOf(GridManager.Instance.Zoom) > 0;
        }

        private void ZoomOutCommandExecute(object obj)
        {
            // Moves one step down the ZoomValues list. CanExecute guarantees the index stays at 0
            // or above.
            GridManager.Instance.Zoom =
                GridManager.Instance.ZoomValues[GridManager.Instance.ZoomValues.IndexOf(GridManager.Instance.Zoom) - 1];
        }

        #endregion

        #region  Add graph object command

        private void AddCommandExecute(object obj)
        {
            // The command parameter must be a boxed GraphicsElementType. Unboxing throws if it is
            // null or of another type.
            GraphicsElementType elementType = (GraphicsElementType) obj;
            switch (elementType)
            {
                case GraphicsElementType.Rectangle:
                    // The new rectangle is half the grid's width and height and is centred in the
                    // container. For example, with ContainerSize 800 and GridManager.Width 400,
                    // the rectangle is 200 wide at X = (800 - 200) / 2 = 300, so it spans 300 to
                    // 500. Its border and background settings are taken from the selected panel,
                    // with a solid pattern brush.
                    GraphicsRectangleElementStateModel rect = new GraphicsRectangleElementStateModel()
                    {
                        X = (GridManager.ContainerSize - GridManager.Width / 2d) / 2d,
                        Y = (GridManager.ContainerSize - GridManager.Height / 2d) / 2d,
                        Width = GridManager.Width / 2d,
                        Height = GridManager.Height / 2d,
                        BorderWidth = PanelsManager.SelectedPanel.BorderWidth,
                        BorderStyle = PanelsManager.SelectedPanel.BorderStyle,
                        BorderColor = PanelsManager.SelectedPanel.BorderColor,
                        BackgroundColor = PanelsManager.SelectedPanel.BackgroundColor,
                        BackgroundPatternBrushType = PatternBrushType.Solid

                    };
                    PanelHelperFunctions.AddNewObject(PanelsManager.SelectedPanel, rect);
                    break;
                // Element types other than Rectangle are accepted but add nothing.
                default:
                    break;
            }
        }

        #endregion

        #region  Move object command

        private bool MovedObjectsCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null && PanelsManager.SelectedPanel.ActiveItem != null;
        }

        private void MovedObjectsCommandExecute(object obj)
        {
            // The parameter is the target panel. Nothing happens when it is the panel that is
            // already selected.
            if (!PanelsManager.SelectedPanel.Equals(obj))
            {
                // The list starts null and is passed by ref. The loop below relies on FillList
                // having assigned it.
                List<IGraphicsBase> objectsToMove = null;
                PanelHelperFunctions.FillList(PanelsManager.SelectedPanel.CurrentSelection.Cast<IGraphicsBase>().ToList(),
                  ref objectsToMove);
                // The selected items are captured into objectsToMove before being removed from the
                // source panel, so they can still be added to the target afterwards.
                PanelHelperFunctions.RemoveObjects(PanelsManager.SelectedPanel, PanelsManager.SelectedPanel.CurrentSelection);
                foreach (var objectToMove in objectsToMove)
                {
                    // Each captured item is added to the target panel, which is passed explicitly
                    // because SelectedPanel still refers to the source at this point.
                    PanelHelperFunctions.AddNewObject((IPanel)obj, objectToMove);
                }
                // The target becomes the selected panel only after the move is complete, so the
                // removal above still acted on the source panel.
                PanelsManager.SelectedPanel = (IPanel)obj;
            }
        }

        #endregion

        #endregion
    }
}
