/*
 * Declares the commands the layout editor exposes to its view. Each property is a public, settable
 * System.Windows.Input.ICommand, so controls bind to it by name while the behaviour comes from
 * whatever command object is assigned. They are plain auto-properties with no logic. Each one is
 * null until something sets it, and its setter raises no property-change notification.
 */
using Dalladex.Database.FormEditor.ViewModels.Base;
using System.Windows.Input;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel : ViewModelBase
    {
        #region Button Custom Commands
        /// <summary>
        /// Assign each command before the view reads it. A binding that has already read null here
        /// will not see a later assignment, because this setter raises no PropertyChanged.
        /// </summary>
        public ICommand TimeStyleEnabledCheckedCommand { get; set; }
        public ICommand DateAvailableCheckedCommand { get; set; }
        public ICommand TimeStyleListChangedCommand { get; set; }
        public ICommand DateStyleListChangedCommand { get; set; }
        public ICommand DateStyleEnabledCommand { get; set; }
        public ICommand NumericFormatStyleChangedCommand { get; set; }
        public ICommand BooleanFormatStyleChangedCommand { get; set; }
        public ICommand TextFormatStyleChangedCommand { get; set; }
        public ICommand SettingsCommand { get; set; }
        public ICommand DataFormatChangedCommand { get; set; }
        public ICommand LeftButtonUpCommand { get; set; }
        /// <summary>
        /// This property, the next three and SaveAndClose drop the Command suffix the others use.
        /// Binding paths must match these exact names. Renaming any property here breaks a XAML
        /// binding silently at runtime, not at compile time.
        /// </summary>
        public ICommand DataFontStyleChanged { get; set; }
        public ICommand PositionStyleChanged { get; set; }
        public ICommand FontStyleChanged { get; set; }
        public ICommand ColumnDataNameChanged { get; set; }
        public ICommand IncreaseHorizontalSpacingCommand { get; set; }
        public ICommand DecreaseHorizontalSpacingCommand { get; set; }
        public ICommand RemoveHorizontalSpacingCommand { get; set; }
        public ICommand MakeHorizontalSpacingEqualCommand { get; set; }
        public ICommand IncreaseVerticalSpacingCommand { get; set; }
        public ICommand DecreaseVerticalSpacingCommand { get; set; }
        public ICommand RemoveVerticalSpacingCommand { get; set; }
        public ICommand MakeVerticalSpacingEqualCommand { get; set; }
        public ICommand SaveAndClose { get; set; }
        public ICommand UndoCommand { get; set; }
        public ICommand RedoCommand { get; set; }
        /// <summary>
        /// The plural commands (AlignLefts through AlignMiddles) and the singular ones from
        /// AlignLeftCommand onward are separate properties. Each needs its own assignment and its
        /// own binding, and none of them forwards to another.
        /// </summary>
        public ICommand AlignLeftsCommand { get; set; }
        public ICommand AlignRightsCommand { get; set; }
        public ICommand AlignTopsCommand { get; set; }
        public ICommand AlignBottomsCommand { get; set; }
        public ICommand AlignCentersCommand { get; set; }
        public ICommand AlignMiddlesCommand { get; set; }
        public ICommand AlignLeftCommand { get; set; }
        public ICommand AlignRightCommand { get; set; }
        public ICommand AlignTopCommand { get; set; }
        public ICommand AlignBottomCommand { get; set; }
        public ICommand AlignCenterCommand { get; set; }
        public ICommand AlignMiddleCommand { get; set; }
        public ICommand StretchToWidthCommand { get; set; }
        public ICommand StretchToHeightCommand { get; set; }
        public ICommand StretchToBothCommand { get; set; }
        public ICommand CutCommand { get; set; }
        public ICommand CopyCommand { get; set; }
        public ICommand PasteCommand { get; set; }
        public ICommand DeleteCommand { get; set; }
        public ICommand BringToFrontCommand { get; set; }
        public ICommand RaiseObjectCommand { get; set; }
        public ICommand LowerObjectCommand { get; set; }
        public ICommand SendToBackCommand { get; set; }
        public ICommand SelectAllCommand { get; set; }
        public ICommand UnselectAllCommand { get; set; }
        public ICommand AdjustWidthCommand { get; set; }
        public ICommand AdjustHeightCommand { get; set; }
        public ICommand MakeSameWidthCommand { get; set; }
        public ICommand MakeSameHeightCommand { get; set; }
        public ICommand MakeSameBothCommand { get; set; }
        public ICommand ObjectHorizontalSpacingCommand { get; set; }
        public ICommand ObjectVerticalSpacingCommand { get; set; }
        public ICommand GroupCommand { get; set; }
        public ICommand UngroupCommand { get; set; }
        public ICommand ChangeBorderColorCommand { get; set; }
        public ICommand ChangeBackgroundColorCommand { get; set; }
        public ICommand ShowPropertiesDialogCommand { get; set; }
        public ICommand ShowGridPropertiesDialogCommand { get; set; }
        public ICommand ShowPageSetupDialogCommand { get; set; }
        public ICommand ZoomInCommand { get; set; }
        public ICommand ZoomOutCommand { get; set; }
        public ICommand AddCommand { get; set; }
        /// <summary>
        /// Because the setter is public, any caller can replace this command, like every other one
        /// here. Controls already bound keep the old command unless the view reads the property
        /// again.
        /// </summary>
        public ICommand MovedObjectsCommand { get; set; }
        #endregion
    }
}
