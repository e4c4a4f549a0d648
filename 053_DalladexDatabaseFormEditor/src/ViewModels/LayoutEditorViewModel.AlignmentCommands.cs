/*
 * Turns the editor's alignment, spacing, stretch and undo/redo commands into edits of the selected
 * panel's boxes. Each Execute method copies the current selection as IBox items, wraps a copy in a
 * ChangeStateCommand, lets LayoutManager move or resize the boxes, calls NewState and then adds
 * the command to the selected panel's undo history. The matching CanExecute methods gate each
 * command on the selection: at least two boxes for relative alignment and spacing, at least one
 * box plus an active item for aligning to the area, and exactly one box for stretching. The
 * area-based commands build a temporary Panel the size of GridManager, centred in an extent passed
 * in as the command parameter.
 */
using Dalladex.Database.FormEditor.Controls.DrawingCanvas;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Helpers.UndoRedo;
using Dalladex.Database.FormEditor.Interfaces;
using Dalladex.Database.FormEditor.ViewModels.Base;
using System;
using System.Linq;
using System.Windows;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel : ViewModelBase
    {
        /// <summary>
        /// Closes the vertical gaps between the selected boxes, with the view model's ActiveItem
        /// passed to LayoutManager as the reference box.
        /// </summary>
        private void RemoveVerticalSpacingExecute(object obj)
        {
            // Cast throws if any selected item is not an IBox, and ToList takes a snapshot so
            // later changes to CurrentSelection do not alter the list being laid out.
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            // The ObservableCollection constructor copies the list's elements, so the undo command
            // holds its own collection of the same box objects that LayoutManager will move.
            var undoRedo =
                new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Interfaces.IBox>(list.ToList()));

            // The ChangeStateCommand is created before this call changes the boxes and NewState is
            // called after it; this order is kept in every Execute method in this class.
            LayoutManager.RemoveVerticalSpacing(ActiveItem, list);

            // The command is added to the history after NewState, like the align and stretch commands.
            undoRedo.NewState();

            // Undo and Redo below act only on this per-panel history, so the change can be undone
            // only while the same panel is selected.
            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }

        /// <summary>
        /// Spacing between boxes needs at least two of them, so the command stays disabled with
        /// zero or one selected box or with no selected panel.
        /// </summary>
        private bool RemoveVerticalSpacingCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
        }

        /// <summary>
        /// Takes the same snapshot, record and history steps as RemoveVerticalSpacingExecute, but
        /// asks LayoutManager to make the gaps between the boxes equal.
        /// </summary>
        private void MakeVerticalSpacingEqualExecute(object obj)
        {
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            var undoRedo = new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Dalladex.Database.FormEditor.Interfaces.IBox>(list.ToList()));

            // The reference item here is read from the selected panel rather than from the view
            // model's ActiveItem.
            LayoutManager.MakeVerticalSpacingEqual(PanelsManager.SelectedPanel.ActiveItem, list);

            undoRedo.NewState();

            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }

        /// <summary>
        /// Enabled only with a selected panel and at least two selected boxes, the same gate as
        /// removing vertical spacing.
        /// </summary>
        private bool MakeVerticalSpacingEqualCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
        }

        /// <summary>
        /// Checks SelectedPanel before reaching into UndoManager, so with no panel selected the
        /// command reports disabled instead of throwing.
        /// </summary>
        private bool RedoCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null && PanelsManager.SelectedPanel.UndoManager.CanRedo;
        }

        /// <summary>
        /// Relies on RedoCommandCanExecute having confirmed a selected panel and a redoable entry.
        /// </summary>
        private void RedoCommandExecute(object obj)
        {
            PanelsManager.SelectedPanel.UndoManager.Redo();
        }

        /// <summary>
        /// Enabled only while the selected panel's history has something to undo.
        /// </summary>
        private bool UndoCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null && PanelsManager.SelectedPanel.UndoManager.CanUndo;
        }

        /// <summary>
        /// Undoes the most recent entry in the selected panel's history, which is the last command
        /// added by one of the Execute methods here.
        /// </summary>
        private void UndoCommandExecute(object obj)
        {
            PanelsManager.SelectedPanel.UndoManager.Undo();
        }

        /// <summary>
        /// Unlike the other relative-alignment gates, this one also requires the selected panel to
        /// have an ActiveItem.
        /// </summary>
        private bool AlignMiddlesCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.ActiveItem != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
        }

        /// <summary>
        /// Aligns the middles of the selected boxes relative to ActiveItem and records the change
        /// for undo.
        /// </summary>
        private void AlignMiddlesCommandExecute(object obj)
        {
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            var undoRedo = new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Dalladex.Database.FormEditor.Interfaces.IBox>(list.ToList()));

            LayoutManager.AlignMiddles(ActiveItem, list);

            undoRedo.NewState();

            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }

        /// <summary>
        /// Enabled for two or more selected boxes; the reference box is not checked here.
        /// </summary>
        private bool AlignCentersCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
        }

        /// <summary>
        /// Aligns the centres of all selected boxes relative to ActiveItem and records the change
        /// for undo.
        /// </summary>
        private void AlignCentersCommandExecute(object obj)
        {
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            var undoRedo = new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Dalladex.Database.FormEditor.Interfaces.IBox>(list.ToList()));

            LayoutManager.AlignCenters(ActiveItem, list);

            undoRedo.NewState();

            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }

        /// <summary>
        /// Same two-box gate as the other relative alignments.
        /// </summary>
        private bool AlignBottomsCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
        }

        /// <summary>
        /// Aligns the bottoms of the selected boxes to ActiveItem through LayoutManager and records
        /// the change for undo.
        /// </summary>
        private void AlignBottomsCommandExecute(object obj)
        {
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            var undoRedo = new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Dalladex.Database.FormEditor.Interfaces.IBox>(list.ToList()));

            LayoutManager.AlignBottoms(ActiveItem, list);

            undoRedo.NewState();

            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }

        /// <summary>
        /// Enabled only with a selected panel and at least two selected boxes.
        /// </summary>
        private bool AlignTopsCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
        }

        /// <summary>
        /// Aligns the tops of the selected boxes to ActiveItem and records the change for undo.
        /// </summary>
        private void AlignTopsCommandExecute(object obj)
        {
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            var undoRedo = new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Dalladex.Database.FormEditor.Interfaces.IBox>(list.ToList()));

            LayoutManager.AlignTops(ActiveItem, list);

            undoRedo.NewState();

            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }

        private bool AlignRightsCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
        }

        /// <summary>
        /// Aligns the right edges of the selected boxes to ActiveItem and records the change for
        /// undo.
        /// </summary>
        private void AlignRightsCommandExecute(object obj)
        {
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            var undoRedo = new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Dalladex.Database.FormEditor.Interfaces.IBox>(list.ToList()));

            LayoutManager.AlignRights(ActiveItem, list);

            undoRedo.NewState();

            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }

        private bool AlignLeftsCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count() > 1;
        }

        /// <summary>
        /// Aligns the left edges of the selected boxes to ActiveItem and records the change for
        /// undo.
        /// </summary>
        private void AlignLeftsCommandExecute(object obj)
        {
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            var undoRedo = new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Dalladex.Database.FormEditor.Interfaces.IBox>(list.ToList()));

            LayoutManager.AlignLefts(ActiveItem, list);

            undoRedo.NewState();

            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }

        /// <summary>
        /// Aligning to the area works on a single box too, so one selected box is enough, but an
        /// ActiveItem is still required.
        /// </summary>
        private bool AlignMiddleCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.ActiveItem != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count() > 0;
        }

        /// <summary>
        /// The command parameter must be a number as text (or an object whose ToString parses as a
        /// double); a null parameter throws in ToString and an unparsable one throws in
        /// double.Parse.
        /// </summary>
        private void AlignMiddleCommandExecute(object obj)
        {
            // The temporary panel is grid-sized and centred vertically in the parameter's height:
            // with a parameter of 700 and a grid height of 600, Y is (700 - 600) / 2 = 50 and X
            // stays 0.
            var virtualPanel = new Panel() { X = 0, Y = (double.Parse(obj.ToString()) - GridManager.Height) / 2, Width = GridManager.Width, Height = GridManager.Height };
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            var undoRedo = new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Dalladex.Database.FormEditor.Interfaces.IBox>(list.ToList()));

            LayoutManager.AlignToMiddle(virtualPanel, list);

            undoRedo.NewState();

            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }

        private bool AlignCenterCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.ActiveItem != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count() > 0;
        }

        /// <summary>
        /// Centres the selection horizontally within a grid-sized panel that is itself centred in
        /// the width passed as the parameter.
        /// </summary>
        private void AlignCenterCommandExecute(object obj)
        {
            // With a parameter of 1000 and a grid width of 800, X is (1000 - 800) / 2 = 100; a
            // parameter smaller than the grid width gives a negative X.
            var virtualPanel = new Panel() { X = (double.Parse(obj.ToString()) - GridManager.Width) / 2, Y = 0, Width = GridManager.Width, Height = GridManager.Height };
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            var undoRedo = new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Dalladex.Database.FormEditor.Interfaces.IBox>(list.ToList()));

            LayoutManager.AlignToCenter(virtualPanel, list);

            undoRedo.NewState();

            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }

        private bool AlignBottomCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.ActiveItem != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count() > 0;
        }

        /// <summary>
        /// Builds the same vertically centred panel as AlignMiddleCommandExecute and aligns the
        /// selection to its bottom.
        /// </summary>
        private void AlignBottomCommandExecute(object obj)
        {
            var virtualPanel = new Panel() { X = 0, Y = (double.Parse(obj.ToString()) - GridManager.Height) / 2, Width = GridManager.Width, Height = GridManager.Height };
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            var undoRedo = new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Dalladex.Database.FormEditor.Interfaces.IBox>(list.ToList()));

            LayoutManager.AlignToBottom(virtualPanel, list);

            undoRedo.NewState();

            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }

        private bool AlignTopCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.ActiveItem != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count() > 0;
        }

        private void AlignTopCommandExecute(object obj)
        {
            // The parameter is read as a height, placing the panel's top edge at half the
            // difference between that height and the grid height.
            var virtualPanel = new Panel() { X = 0, Y = (double.Parse(obj.ToString()) - GridManager.Height) / 2, Width = GridManager.Width, Height = GridManager.Height };
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            var undoRedo = new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Dalladex.Database.FormEditor.Interfaces.IBox>(list.ToList()));

            LayoutManager.AlignToTop(virtualPanel, list);

            undoRedo.NewState();

            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }

        private bool AlignRightCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.ActiveItem != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count() > 0;
        }

        /// <summary>
        /// Uses the parameter as a width, so the right edge aligned to lies at X +
        /// GridManager.Width.
        /// </summary>
        private void AlignRightCommandExecute(object obj)
        {
            var virtualPanel = new Panel() { X = (double.Parse(obj.ToString()) - GridManager.Width) / 2, Y = 0, Width = GridManager.Width, Height = GridManager.Height };
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            var undoRedo = new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Dalladex.Database.FormEditor.Interfaces.IBox>(list.ToList()));

            LayoutManager.AlignToRight(virtualPanel, list);

            undoRedo.NewState();

            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }

        private bool AlignLeftCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.ActiveItem != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count() > 0;
        }

        private void AlignLeftCommandExecute(object obj)
        {
            // The parameter is treated as a width here, so the left edge LayoutManager aligns to
            // is the computed X.
            var virtualPanel = new Panel() { X = (double.Parse(obj.ToString()) - GridManager.Width) / 2, Y = 0, Width = GridManager.Width, Height = GridManager.Height };
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            var undoRedo = new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Dalladex.Database.FormEditor.Interfaces.IBox>(list.ToList()));

            LayoutManager.AlignToLeft(virtualPanel, list);

            undoRedo.NewState();

            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }

        /// <summary>
        /// Stretch commands act on one box only, so exactly one box must be selected.
        /// </summary>
        private bool StretchToBothCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count == 1;
        }

        /// <summary>
        /// Here the parameter must be a FrameworkElement rather than a number; any other type makes
        /// the cast throw InvalidCastException.
        /// </summary>
        private void StretchToBothCommandExecute(object obj)
        {
            // Both axes are centred using the element's rendered size: a 1000 by 700 element with
            // an 800 by 600 grid gives X = 100 and Y = 50.
            var virtualPanel = new Panel() { X = (((FrameworkElement)obj).ActualWidth - GridManager.Width) / 2, Y = (((FrameworkElement)obj).ActualHeight - GridManager.Height) / 2, Width = GridManager.Width, Height = GridManager.Height };
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            var undoRedo = new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Dalladex.Database.FormEditor.Interfaces.IBox>(list.ToList()));

            // With exactly one box selected, FirstOrDefault returns that box.
            LayoutManager.StretchToBoth(virtualPanel, list.FirstOrDefault());

            undoRedo.NewState();

            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }

        private bool StretchToHeightCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count == 1;
        }

        private void StretchToHeightCommandExecute(object obj)
        {
            // Centres the panel only vertically, using the numeric parameter as the height, before
            // stretching the single box to its height.
            var virtualPanel = new Panel() { X = 0, Y = (double.Parse(obj.ToString()) - GridManager.Height) / 2, Width = GridManager.Width, Height = GridManager.Height };
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            var undoRedo = new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Dalladex.Database.FormEditor.Interfaces.IBox>(list.ToList()));

            LayoutManager.StretchToHeight(virtualPanel, list.FirstOrDefault());

            undoRedo.NewState();

            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }

        private bool StretchToWidthCommandCanExecute(object obj)
        {
            return PanelsManager.SelectedPanel != null &&
                PanelsManager.SelectedPanel.CurrentSelection != null &&
                PanelsManager.SelectedPanel.CurrentSelection.Count == 1;
        }

        /// <summary>
        /// Stretches the single selected box across a grid-wide panel centred in the width given by
        /// the parameter.
        /// </summary>
        private void StretchToWidthCommandExecute(object obj)
        {
            var virtualPanel = new Panel() { X = (double.Parse(obj.ToString()) - GridManager.Width) / 2, Y = 0, Width = GridManager.Width, Height = GridManager.Height };
            var list = PanelsManager.SelectedPanel.CurrentSelection.Cast<Dalladex.Database.FormEditor.Interfaces.IBox>().ToList();
            var undoRedo = new ChangeStateCommand(new System.Collections.ObjectModel.ObservableCollection<Dalladex.Database.FormEditor.Interfaces.IBox>(list.ToList()));

            // The undo command still wraps the whole selection list, which here holds only this
            // one box.
            LayoutManager.StretchToWidth(virtualPanel, list.FirstOrDefault());

            undoRedo.NewState();

            PanelsManager.SelectedPanel.UndoManager.AddCommandToHistory(undoRedo);
        }
    }
}
