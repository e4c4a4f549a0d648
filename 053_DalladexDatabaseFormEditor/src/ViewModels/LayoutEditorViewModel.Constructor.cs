/*
 * Builds the layout editor's view model: it keeps the window and canvas it is given, passes the
 * selected panel's current selection to PanelHelperFunctions.RemoveObjects, and creates a
 * RelayCommand for each toolbar, property and dialog action. It then loads the column data from
 * DataAdapter and keeps two cloned copies of it, one named for reverting and one for real bounds.
 * Last, it empties the selected panel's graphics list and rebuilds it with one element per column.
 * Each element is normalized, marked as created and pushed onto the panel's undo history. The
 * commands and style lists are set up before any column data is read.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas;
using Dalladex.Database.FormEditor.Views;
using Dalladex.Database.FormEditor.Interfaces;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.Helpers;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.Helpers.UndoRedo;
using Xceed.Wpf.Toolkit;
using Microsoft.Practices.EnterpriseLibrary.Data;
using SyneRa;
using System.Windows.Media;
using System.Xml.Linq;
using System.Security.Cryptography;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements;
using Dalladex.UiLocalization;
using Dalladex.CardSource;

namespace Dalladex.Database.FormEditor.ViewModels
{
    #region Public_Methods

    public partial class LayoutEditorViewModel : ViewModelBase
    {
        #region Constructor

        /// <summary>
        /// Takes the editor window and its drawing canvas, and reads the current panel through
        /// PanelsManager rather than through a parameter. Neither argument is checked for null
        /// here; both are only stored.
        /// </summary>
        public LayoutEditorViewModel(LayoutEditor layoutEditorWindow, DrawingCanvas drawingCanvas)
        {
            // These references are kept as given; nothing else in this constructor reads them
            // back.
            this.LayoutEditorWindow = layoutEditorWindow;
            this.DrawingCanvas = drawingCanvas;

            // Both lists start empty. They are assigned before any command exists, so a later step
            // that reads them finds a collection instead of null.
            DropDownList = new ObservableCollection<string>();
            FormatList = new ObservableCollection<string>();

            // This goes through the static PanelsManager.SelectedPanel, while the column loading
            // below goes through PanelsManager.Instance.SelectedPanel. It runs before the panel's
            // graphics list is cleared and refilled.
            PanelHelperFunctions.RemoveObjects(PanelsManager.SelectedPanel,
                PanelsManager.SelectedPanel.CurrentSelection);

            this.IsMainWindowHitTestVisible = true;
            // Starts each editor session with an empty _buferedObjects list and no
            // ManualyAddedFields entries.
            this._buferedObjects = new List<IGraphicsBase>();
            ManualyAddedFields = new List<string>();

            /* FieldEdittorToolbar Commands Creation */
            this.UndoCommand = new RelayCommand(this.UndoCommandExecute, this.UndoCommandCanExecute);
            // Each RelayCommand pairs an Execute method with a CanExecute predicate. The commands
            // built with a single argument, such as AddFieldCommand and AddCommand, get no
            // predicate at all.
            this.RedoCommand = new RelayCommand(this.RedoCommandExecute, this.RedoCommandCanExecute);
            this.AlignLeftsCommand = new RelayCommand(this.AlignLeftsCommandExecute, this.AlignLeftsCommandCanExecute);
            this.AlignRightsCommand = new RelayCommand(this.AlignRightsCommandExecute, this.AlignRightsCommandCanExecute);
            this.AlignTopsCommand = new RelayCommand(this.AlignTopsCommandExecute, this.AlignTopsCommandCanExecute);
            this.AlignBottomsCommand = new RelayCommand(this.AlignBottomsCommandExecute, this.AlignBottomsCommandCanExecute);
            this.AlignCentersCommand = new RelayCommand(this.AlignCentersCommandExecute, this.AlignCentersCommandCanExecute);
            this.AlignMiddlesCommand = new RelayCommand(this.AlignMiddlesCommandExecute, this.AlignMiddlesCommandCanExecute);

            this.AlignLeftCommand = new RelayCommand(this.AlignLeftCommandExecute, this.AlignLeftCommandCanExecute);
            this.AlignRightCommand = new RelayCommand(this.AlignRightCommandExecute, this.AlignRightCommandCanExecute);
            this.AlignTopCommand = new RelayCommand(this.AlignTopCommandExecute, this.AlignTopCommandCanExecute);
            this.AlignBottomCommand = new RelayCommand(this.AlignBottomCommandExecute, this.AlignBottomCommandCanExecute);
            this.AlignCenterCommand = new RelayCommand(this.AlignCenterCommandExecute, this.AlignCenterCommandCanExecute);
            this.AlignMiddleCommand = new RelayCommand(this.AlignMiddleCommandExecute, this.AlignMiddleCommandCanExecute);

            this.StretchToWidthCommand = new RelayCommand(this.StretchToWidthCommandExecute, this.StretchToWidthCommandCanExecute);
            this.StretchToHeightCommand = new RelayCommand(this.StretchToHeightCommandExecute, this.StretchToHeightCommandCanExecute);
            this.StretchToBothCommand = new RelayCommand(this.StretchToBothCommandExecute, this.StretchToBothCommandCanExecute);

            this.IncreaseHorizontalSpacingCommand = new RelayCommand(this.IncreaseHorizontalSpacingExecute, this.IncreaseHorizontalSpacingCanExecute);
            this.DecreaseHorizontalSpacingCommand = new RelayCommand(this.DecreaseHorizontalSpacingExecute, this.DecreaseHorizontalSpacingCanExecute);
            this.RemoveHorizontalSpacingCommand = new RelayCommand(this.RemoveHorizontalSpacingExecute, this.RemoveHorizontalSpacingCanExecute);
            this.MakeHorizontalSpacingEqualCommand = new RelayCommand(this.MakeHorizontalSpacingEqualExecute, this.MakeHorizontalSpacingEqualCanExecute);

            this.IncreaseVerticalSpacingCommand = new RelayCommand(this.IncreaseVerticalSpacingExecute, this.IncreaseVerticalSpacingCanExecute);
            this.DecreaseVerticalSpacingCommand = new RelayCommand(this.DecreaseVerticalSpacingExecute, this.DecreaseVerticalSpacingCanExecute);
            this.RemoveVerticalSpacingCommand = new RelayCommand(this.RemoveVerticalSpacingExecute, this.RemoveVerticalSpacingCanExecute);
            this.MakeVerticalSpacingEqualCommand = new RelayCommand(this.MakeVerticalSpacingEqualExecute, this.MakeVerticalSpacingEqualCanExecute);

            // AddFieldCommand is created without a CanExecute method, unlike the cut, copy, paste
            // and ordering commands around it.
            this.AddFieldCommand = new RelayCommand(this.AddFieldCommandExecute);
            this.CutCommand = new RelayCommand(this.CutCommandExecute, this.CutCommandCanExecute);
            this.CopyCommand = new RelayCommand(this.CopyCommandExecute, this.CopyCommandCanExecute);
            this.PasteCommand = new RelayCommand(this.PasteCommandExecute, this.PasteCommandCanExecute);
            this.DeleteCommand = new RelayCommand(this.DeleteCommandExecute, this.DeleteCommandCanExecute);
            this.BringToFrontCommand = new RelayCommand(this.BringToFrontCommandExecute, this.BringToFrontCommandCanExecute);
            this.RaiseObjectCommand = new RelayCommand(this.RaiseObjectCommandExecute, this.RaiseObjectCommandCanExecute);
            this.LowerObjectCommand = new RelayCommand(this.LowerObjectCommandExecute, this.LowerObjectCommandCanExecute);
            this.SendToBackCommand = new RelayCommand(this.SendToBackCommandExecute, this.SendToBackCommandCanExecute);

            this.SelectAllCommand = new RelayCommand(this.SelectAllCommandExecute, this.SelectAllCommandCanExecute);
            this.UnselectAllCommand = new RelayCommand(this.UnselectAllCommandExecute, this.UnselectAllCommandCanExecute);

            this.AdjustWidthCommand = new RelayCommand(this.AdjustWidthCommandExecute, this.AdjustWidthCommandCanExecute);
            this.AdjustHeightCommand = new RelayCommand(this.AdjustHeightCommandExecute, this.AdjustHeightCommandCanExecute);

            this.MakeSameWidthCommand = new RelayCommand(this.MakeSameWidthCommandExecute, this.MakeSameWidthCommandCanExecute);
            this.MakeSameHeightCommand = new RelayCommand(this.MakeSameHeightCommandExecute, this.MakeSameHeightCommandCanExecute);
            this.MakeSameBothCommand = new RelayCommand(this.MakeSameBothCommandExecute, this.MakeSameBothCommandCanExecute);

            this.ColumnDataNameChanged = new RelayCommand(this.ColumnDataNameChangedExecute, this.ColumnDataNameChangedCanExecute);
            // The execute method is passed without "this." here. It is still the same instance
            // method group, so the command behaves as it would with the prefix.
            this.ObjectHorizontalSpacingCommand = new RelayCommand(ObjectHorizontalSpacingCommandExecute, this.ObjectHorizontalSpacingCommandCanExecute);
            this.ObjectVerticalSpacingCommand = new RelayCommand(this.ObjectVerticalSpacingCommandExecute, this.ObjectVerticalSpacingCommandCanExecute);

            this.GroupCommand = new RelayCommand(this.GroupCommandExecute, this.GroupCommandCanExecute);
            this.UngroupCommand = new RelayCommand(this.UnGroupCommandExecute, this.UnGroupCommandCanExecute);

            this.ZoomInCommand = new RelayCommand(this.ZoomInCommandExecute, this.ZoomInCommandCanExecute);
            this.ZoomOutCommand = new RelayCommand(this.ZoomOutCommandExecute, this.ZoomOutCommandCanExecute);

            this.AddCommand = new RelayCommand(this.AddCommandExecute);
            // MovedObjectsCommand also omits "this." but binds to this instance's methods, like
            // the others.
            this.MovedObjectsCommand = new RelayCommand(MovedObjectsCommandExecute, MovedObjectsCommandCanExecute);
            this.CaptionChangedCommand = new RelayCommand(CaptionChangedExecute);

            this.FontStyleChanged = new RelayCommand(this.FontStyleChangedExecute, this.FontStyleChangedCanExecute);
            this.PositionStyleChanged = new RelayCommand(this.PositionStyleChangedexecute, this.PositionStyleChangedCanExecute);
            this.DataFontStyleChanged = new RelayCommand(this.DataFontStyleChangedExecute, this.DataFontStyleChangedCanExecute);

            this.LeftButtonUpCommand = new RelayCommand(this.LeftButtonUpExecute);
            this.DataFormatChangedCommand = new RelayCommand(this.DataFormatChangedExecute, this.DataFormatChangedCanExecute);

            this.TextFormatStyleChangedCommand = new RelayCommand(this.TextFormatStyleChangedExecute, this.TextFormatStyleChangedCanExecute);
            this.NumericFormatStyleChangedCommand = new RelayCommand(this.NumericFormatStyleChangedExecute, this.NumericFormatStyleChangedCanExecute);
            this.BooleanFormatStyleChangedCommand = new RelayCommand(this.BooleanFormatStyleChangedExecute, this.BooleanFormatStyleChangedCanExecute);
            this.SettingsCommand = new RelayCommand(this.SettingsCommandExecute, this.SettingsCommandCanExecute);

            this.EditListsCommand = new RelayCommand(this.EditListsExecute);

            this.DateStyleListChangedCommand = new RelayCommand(this.DateStyleListChangedExecute);
            this.TimeStyleListChangedCommand = new RelayCommand(this.TimeStyleListChangedExecute);
            this.DateAvailableCheckedCommand = new RelayCommand(this.DateAvailableCheckedExecute);
            this.TimeStyleEnabledCheckedCommand = new RelayCommand(this.TimeStyleEnabledCheckedExecute);
            this.DropDownListChangedCommand = new RelayCommand(this.DropDownListChangedExecute);
            this.DefaultValueListChangedCommand = new RelayCommand(this.DefaultValueChangedExecute);

            this.ChooseDataFontColorCommand = new RelayCommand(this.ChooseDataFontColorExecute, this.ChooseDataFontColorCanExecute);
            this.ChooseColumnBackgroundCommand = new RelayCommand(this.ChooseColumnBackgroundExecute, this.ChooseColumnBackgroundCanExecute);
            this.ChooseColumnFontColorCommand = new RelayCommand(this.ChooseColumnFontColorExecute, this.ChooseColumnFontColorCanExecute);
            this.ChooseDataRowBackgroundCommand = new RelayCommand(this.ChooseDataRowBackgroundExecute, this.ChooseDataRowBackgroundCanExecute);
            // The colour commands above each carry a CanExecute predicate, but
            // ResetToDefaultLayoutCommand has none.
            this.ResetToDefaultLayoutCommand = new RelayCommand(this.ResetToDefaultLayoutExecute);

            //This is called here because it's dependent on the dropdownlist.
            this.CreateStyleLists();

            // These commands are assigned only after CreateStyleLists returns, so that call runs
            // before they are set in this constructor.
            this.SetTabOrderCommand = new RelayCommand(this.SetTabOrderExecute);
            this.RevertLayoutCommand = new RelayCommand(this.RevertLayoutExecute);

            this.ExportCommand = new RelayCommand(this.ExportCommandExecute);
            this.ImportCommand = new RelayCommand(this.ImportCommandExecute);

            this.BackgroundOptionsCommand = new RelayCommand(this.BackgroundOptionsExecute);
            this.FontStyleCommand = new RelayCommand(this.FontStyleExecute);
            this.SetCaptionFontStyleCommand = new RelayCommand(this.SetCaptionFontStyleExecute);

            // Both offsets start at zero whenever a new editor view model is built.
            XOffSet = 0;
            YOffSet = 0;

            this.IsVisible = true;

            // The adapter's column data passes through ConvertIntToTime before it is stored.
            // Everything below, including both copies and the panel elements, is built from this
            // converted list.
            this.ColumnDataList = ConvertIntToTime(DataAdapter.GetAllColumnsData());

            // Filled in the same order as ColumnDataList by passing each entry through
            // CloneColumndata. Index i here therefore matches index i in ColumnDataList when the
            // layout is reverted.
            this._revertColumnDataList = new ObservableCollection<ColumnData>();
            foreach (ColumnData revertColumnData in this.ColumnDataList)
            {
                this._revertColumnDataList.Add(this.CloneColumndata(revertColumnData));
            }

            // Built in the same way and order as the revert copy, so the two copies and
            // ColumnDataList line up index for index.
            this.RealBoundsColumnData = new ObservableCollection<ColumnData>();
            foreach (ColumnData realBounds in this.ColumnDataList)
            {
                this.RealBoundsColumnData.Add(this.CloneColumndata(realBounds));
            }

            //load columndata to panel
            (PanelsManager.Instance.SelectedPanel as Panel).GraphicsList.Clear();
            // The panel is cast with "as Panel" throughout. If the selected panel is not a Panel,
            // the cast yields null and the Clear call above throws a NullReferenceException before
            // this loop starts. Clearing first means the panel ends up showing only the columns
            // loaded now.
            foreach (var column in ColumnDataList)
            {
                // A column whose Type is null matches no case label, so it falls to the default
                // branch. The labels are compared by exact, case-sensitive string match.
                string s = column.Type;
                switch (s)
                {
                    // Only "Binary" columns get a GraphicsRectangleBinary element; every other
                    // type becomes a GraphicsRectangleText.
                    case "Binary":
                        // The first four arguments are left, top, right and bottom, built from the
                        // column's position and size. For example, X=10, Y=20, Width=100,
                        // Height=30 gives 10, 20, 110, 50. The clip spans from 0,0 to the panel's
                        // ActualWidth and ActualHeight as they are at this moment.
                        var imageElement = new GraphicsRectangleBinary(column.X, column.Y, column.X + column.Width, column.Y + column.Height, 1, 
                            PanelsManager.Instance.SelectedPanel.BorderStyle, PanelsManager.Instance.SelectedPanel.BorderColor, PanelsManager.Instance.SelectedPanel.BackgroundColor, 
                            PanelsManager.Instance.SelectedPanel.BackgroundPatternBrushType, column) { Clip = new RectangleGeometry(new Rect(0, 0, (PanelsManager.Instance.SelectedPanel as Panel).ActualWidth, (PanelsManager.Instance.SelectedPanel as Panel).ActualHeight)) };
                        (PanelsManager.Instance.SelectedPanel as Panel).GraphicsList.Add(imageElement);
                        // The element just added is reached by the panel's last index, so this
                        // line must follow the Add. Normalize and IsCreated are both applied to
                        // that newest item.
                        PanelsManager.Instance.SelectedPanel[PanelsManager.Instance.SelectedPanel.Count - 1].Normalize();
                        // IsCreated is set only after Normalize has run on the element.
                        PanelsManager.Instance.SelectedPanel[PanelsManager.Instance.SelectedPanel.Count - 1].IsCreated = true;
                        (PanelsManager.Instance.SelectedPanel as Panel).UndoManager.AddCommandToHistory(new AddCommand(imageElement));
                        // The element goes into the undo history only after it has been added to
                        // the graphics list and normalized.
                        break;
                    // In C# the position of a default label does not affect matching. The
                    // "IDNumber" and "Date" cases below are still chosen for their exact values,
                    // and default is taken only when no label matches.
                    default:
                        // Text, numeric and any other non-binary types all produce a
                        // GraphicsRectangleText, using the same geometry, panel styling and clip
                        // as the binary branch.
                        var textBlockElement = new GraphicsRectangleText(column.X, column.Y, column.X + column.Width, column.Y + column.Height, 1,
                            PanelsManager.Instance.SelectedPanel.BorderStyle, PanelsManager.Instance.SelectedPanel.BorderColor, PanelsManager.Instance.SelectedPanel.BackgroundColor, 
                            PanelsManager.Instance.SelectedPanel.BackgroundPatternBrushType, column) { Clip = new RectangleGeometry(new Rect(0, 0, (PanelsManager.Instance.SelectedPanel as Panel).ActualWidth, (PanelsManager.Instance.SelectedPanel as Panel).ActualHeight)) };
                        (PanelsManager.Instance.SelectedPanel as Panel).GraphicsList.Add(textBlockElement);
                        PanelsManager.Instance.SelectedPanel[PanelsManager.Instance.SelectedPanel.Count - 1].Normalize();
                        PanelsManager.Instance.SelectedPanel[PanelsManager.Instance.SelectedPanel.Count - 1].IsCreated = true;
                        (PanelsManager.Instance.SelectedPanel as Panel).UndoManager.AddCommandToHistory(new AddCommand(textBlockElement));
                        break;
                    // "IDNumber" builds the same GraphicsRectangleText as the default branch, so
                    // it gives the same result as if the label were absent.
                    case "IDNumber":
                        var idNumberElement = new GraphicsRectangleText(column.X, column.Y, column.X + column.Width, column.Y + column.Height, 1,
                            PanelsManager.Instance.SelectedPanel.BorderStyle, PanelsManager.Instance.SelectedPanel.BorderColor, PanelsManager.Instance.SelectedPanel.BackgroundColor,
                            PanelsManager.Instance.SelectedPanel.BackgroundPatternBrushType, column) { Clip = new RectangleGeometry(new Rect(0, 0, (PanelsManager.Instance.SelectedPanel as Panel).ActualWidth, (PanelsManager.Instance.SelectedPanel as Panel).ActualHeight)) };
                        (PanelsManager.Instance.SelectedPanel as Panel).GraphicsList.Add(idNumberElement);
                        // Same order as in the other branches: add, then normalize the last item,
                        // then mark it created.
                        PanelsManager.Instance.SelectedPanel[PanelsManager.Instance.SelectedPanel.Count - 1].Normalize();
                        PanelsManager.Instance.SelectedPanel[PanelsManager.Instance.SelectedPanel.Count - 1].IsCreated = true;
                        (PanelsManager.Instance.SelectedPanel as Panel).UndoManager.AddCommandToHistory(new AddCommand(idNumberElement));
                        break;
                    // "Date" also builds a GraphicsRectangleText identical to the default branch.
                    // Any later change meant only for dates must be made here.
                    case "Date":
                        var dateElement = new GraphicsRectangleText(column.X, column.Y, column.X + column.Width, column.Y + column.Height, 1, 
                            PanelsManager.Instance.SelectedPanel.BorderStyle, PanelsManager.Instance.SelectedPanel.BorderColor, PanelsManager.Instance.SelectedPanel.BackgroundColor, 
                            PanelsManager.Instance.SelectedPanel.BackgroundPatternBrushType, column) { Clip = new RectangleGeometry(new Rect(0, 0, (PanelsManager.Instance.SelectedPanel as Panel).ActualWidth, (PanelsManager.Instance.SelectedPanel as Panel).ActualHeight)) };
                        (PanelsManager.Instance.SelectedPanel as Panel).GraphicsList.Add(dateElement);
                        // As in each branch, the last index is only valid because the Add on the
                        // line above has just run.
                        PanelsManager.Instance.SelectedPanel[PanelsManager.Instance.SelectedPanel.Count - 1].Normalize();
                        PanelsManager.Instance.SelectedPanel[PanelsManager.Instance.SelectedPanel.Count - 1].IsCreated = true;
                        (PanelsManager.Instance.SelectedPanel as Panel).UndoManager.AddCommandToHistory(new AddCommand(dateElement));
                        // Each branch ends with an AddCommand in the undo history, so after the
                        // constructor the panel's history holds one entry per loaded column, in
                        // ColumnDataList order.
                        break;
                }
            }
        }

        #endregion

        #endregion
    }
}
