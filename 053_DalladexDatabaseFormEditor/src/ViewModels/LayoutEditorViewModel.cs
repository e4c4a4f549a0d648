/*
 * Holds the bindable state of the layout editor view model: the lists, selections, enable and
 * visibility flags and colors shown by the editor's property panel, plus command, dialog and
 * static flag slots. Nearly every property follows one pattern: the setter returns early when the
 * new value equals the old one, otherwise it stores the value and raises OnPropertyChanged. Some
 * setters also write through to the ColumnData of every item in
 * PanelsManager.SelectedPanel.CurrentSelection, so one edit changes all selected items at once;
 * IsRequired, IsReadOnly and IsVisible skip that write while _isGrouped is true. Each color string
 * setter also builds the brush for its matching button before notifying.
 */
using SyneRa;
using Dalladex.CustomerData;
using Dalladex.Database.FormEditor.Controls;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas;
using Dalladex.Database.FormEditor.Enums;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Interfaces;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Xceed.Wpf.Toolkit;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel : ViewModelBase
    {
        #region Events

        /// <summary>
        /// Because the event is static, handlers attach to the class rather than to one view model,
        /// and every subscriber stays referenced by the class until it detaches.
        /// </summary>
        public static event SaveRecordLayoutHandler SaveRecord;

        #endregion

        #region Properties

        public BackgroundOption BackgroundOption { get; set; }
        public ObservableCollection<DropDownListData> DropDownListDatas { get; set; }
        public DropDownListsSetup DropDownListsSetup { get; set; }
        public TabOrderDialog TabOrderDialog { get; set; }
        public ImagePathSetup ImagePathSetup { get; set; }
        public BinaryFieldSetup BinaryFieldSetup { get; set; }
        public LayoutEditor LayoutEditorWindow { get; set; }
        public DrawingCanvas DrawingCanvas { get; set; }
        public ColorPickerDialog ColorPickerDialog { get; set; }
        /// <summary>
        /// Static, so one list is shared by every instance; as an auto-property with no initializer
        /// here, it stays null until something assigns it.
        /// </summary>
        public static List<string> ManualyAddedFields { get; set; }
        /// <summary>
        /// Unlike the properties further down, these two setters call no OnPropertyChanged, so a
        /// binding to them does not refresh when they change.
        /// </summary>
        public double CursorLineTop { get; set; }
        public double CursorLineLeft { get; set; }
        /// <summary>
        /// Plain auto-property with no change notification, so bound views are not told when the
        /// active item changes.
        /// </summary>
        public ISelectableAndVisible ActiveItem { get; set; }
        public ObservableCollection<ColumnData> RealBoundsColumnData { get; set; }
        /// <summary>
        /// XOffSet, YOffSet and IsScroling are static, so every instance reads and writes the same
        /// offsets and scroll flag.
        /// </summary>
        public static double XOffSet { get; set; }
        public static double YOffSet { get; set; }
        public static bool IsScroling { get; set; }
        /// <summary>
        /// These are public static fields, not properties, so they raise no notification, are
        /// shared by all instances and start as false until set.
        /// </summary>
        public static bool IsMakeSameWidthExecute;
        public static bool IsFormatChangedExecute;
        public static bool IsDefaultLayoutExecute;
        public static bool IsRevertLayoutexecute;
        public static bool IsAlignToLineExecute;

        /// <summary>
        /// Shows the pattern most properties below repeat: the equality check skips both the store
        /// and the notification, so assigning the current value again does not fire
        /// PropertyChanged.
        /// </summary>
        public bool IsCaptionEnabled
        {
            get { return _isCaptionEnabled; }
            set
            {
                if (_isCaptionEnabled == value) return;

                _isCaptionEnabled = value;
                OnPropertyChanged(() => IsCaptionEnabled);
            }
        }
        /// <summary>
        /// SolidColorBrush is a reference type without its own equality operator, so this check
        /// compares references: a new brush with the same color still counts as a change and raises
        /// notification.
        /// </summary>
        public SolidColorBrush ButtonDRBBackground
        {
            get { return _buttonDRBBackground; }
            set
            {
                if (_buttonDRBBackground == value) return;

                _buttonDRBBackground = value;
                OnPropertyChanged(() => ButtonDRBBackground);
            }
        }
        public SolidColorBrush ButtonDRFBackground
        {
            get { return _buttonDRFBackground; }
            set
            {
                if (_buttonDRFBackground == value) return;

                _buttonDRFBackground = value;
                OnPropertyChanged(() => ButtonDRFBackground);
            }
        }
        public SolidColorBrush ButtonCRBBackground
        {
            get { return _buttonCRBBackgrond; }
            set
            {
                if (_buttonCRBBackgrond == value) return;

                _buttonCRBBackgrond = value;
                OnPropertyChanged(() => ButtonCRBBackground);
            }
        }
        public SolidColorBrush ButtonCRFBackground
        {
            get { return _buttonCRFBackground; }
            set
            {
                if (_buttonCRFBackground == value) return;

                _buttonCRFBackground = value;
                OnPropertyChanged(() => ButtonCRFBackground);
            }
        }
        /// <summary>
        /// String comparison here is by value. Setting "Red" stores it, rebuilds
        /// ButtonCRFBackground through GetSolidColorBrush, which raises that brush's own
        /// notification first, and then notifies for this property; setting "Red" again returns at
        /// the guard and builds no brush.
        /// </summary>
        public string ColumnNameRowFontColor
        {
            get { return _columnNameRowFontColor; }
            set
            {
                if (_columnNameRowFontColor == value) return;

                _columnNameRowFontColor = value;
                // The button brush is set before this property's notification, so a listener
                // reacting to ColumnNameRowFontColor already sees the updated brush.
                ButtonCRFBackground = GetSolidColorBrush(value);
                OnPropertyChanged(() => ColumnNameRowFontColor);
            }
        }
        /// <summary>
        /// Pairs the column name row background string with ButtonCRBBackground, in the same order
        /// as the font color setter above: brush first, then this notification.
        /// </summary>
        public string ColumnNameRowBackground
        {
            get { return _columnNameRowBackground; }
            set
            {
                if (_columnNameRowBackground == value) return;

                _columnNameRowBackground = value;
                ButtonCRBBackground = GetSolidColorBrush(value);
                OnPropertyChanged(() => ColumnNameRowBackground);
            }
        }
        /// <summary>
        /// Pairs the data row background string with ButtonDRBBackground; an unchanged string
        /// rebuilds nothing.
        /// </summary>
        public string DataRowBackground
        {
            get { return _dataRowBackground; }
            set
            {
                if (_dataRowBackground == value) return;

                _dataRowBackground = value;
                ButtonDRBBackground = GetSolidColorBrush(value);
                OnPropertyChanged(() => DataRowBackground);
            }
        }
        /// <summary>
        /// Pairs the data row font color string with ButtonDRFBackground, with the same
        /// brush-then-notify order as the other color setters.
        /// </summary>
        public string DataRowFontColor
        {
            get { return _dataRowFontColor; }
            set
            {
                if (_dataRowFontColor == value) return;
                _dataRowFontColor = value;
                ButtonDRFBackground = GetSolidColorBrush(value);
                OnPropertyChanged(() => DataRowFontColor);
            }
        }
        /// <summary>
        /// Besides storing the name, the setter copies it into DropDownListName on every selected
        /// item, so it expects PanelsManager.SelectedPanel to be set whenever it is assigned.
        /// </summary>
        public string SelectedDropDownList
        {
            get
            {
                return _selectedDropDownList;
            }
            set
            {
                if (_selectedDropDownList == value) return;

                _selectedDropDownList = value;

                // With an empty selection the loop does nothing, yet the field still changes and
                // the notification still fires; with three items selected, all three get the same
                // list name.
                foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
                    item.ColumnData.DropDownListName = value;

                OnPropertyChanged(() => SelectedDropDownList);
            }
        }
        public ObservableCollection<string> DropDownList
        {
            get { return _dropDownList; }
            set
            {
                if (_dropDownList == value) return;

                _dropDownList = value;
                OnPropertyChanged(() => DropDownList);
            }
        }
        /// <summary>
        /// Works like SelectedDropDownList: the new flag is written to SaveFormattedData on every
        /// selected item's ColumnData before notifying.
        /// </summary>
        public bool SelectedSaveFormattedData
        {
            get
            {
                return _selectedSaveFormattedData;
            }
            set
            {
                if (_selectedSaveFormattedData == value) return;

                _selectedSaveFormattedData = value;

                foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
                    item.ColumnData.SaveFormattedData = value;

                OnPropertyChanged(() => SelectedSaveFormattedData);
            }
        }
        /// <summary>
        /// Unlike the drop-down and save-formatted setters, this one only stores and notifies; it
        /// writes nothing into the selected items' ColumnData.
        /// </summary>
        public string SelectedDefaultValue
        {
            get
            {
                return _selectedDefaultValue;
            }
            set
            {
                if (_selectedDefaultValue == value) return;

                _selectedDefaultValue = value;
                OnPropertyChanged(() => SelectedDefaultValue);
            }
        }
        /// <summary>
        /// The guard compares collection references, so assigning a different list with the same
        /// strings still notifies, while adding to or removing from the current list raises only
        /// the collection's own CollectionChanged.
        /// </summary>
        public ObservableCollection<string> DefaultValueList
        {
            get { return _defaultValueList; }
            set
            {
                if (_defaultValueList == value) return;

                _defaultValueList = value;
                OnPropertyChanged(() => DefaultValueList);
            }
        }
        /// <summary>
        /// SelectedTimeStyle and SelectedDateStyle only store and notify; they do not touch the
        /// current selection.
        /// </summary>
        public string SelectedTimeStyle
        {
            get
            {
                return _selectedTimeStyle;
            }
            set
            {
                if (_selectedTimeStyle == value) return;

                _selectedTimeStyle = value;
                OnPropertyChanged(() => SelectedTimeStyle);
            }
        }
        public string SelectedDateStyle
        {
            get
            {
                return _selectedDateStyle;
            }
            set
            {
                if (_selectedDateStyle == value) return;

                _selectedDateStyle = value;
                OnPropertyChanged(() => SelectedDateStyle);
            }
        }
        public ObservableCollection<string> DateStyleList
        {
            get { return _dateStyleList; }
            set
            {
                if (_dateStyleList == value) return;

                _dateStyleList = value;
                OnPropertyChanged(() => DateStyleList);
            }
        }
        public ObservableCollection<string> TimeStyleList
        {
            get { return _timeStyleList; }
            set
            {
                if (_timeStyleList == value) return;

                _timeStyleList = value;
                OnPropertyChanged(() => TimeStyleList);
            }
        }
        /// <summary>
        /// IsDateStyleEnabled and IsTimeStyleEnabled are plain notifying flags; no setter here ties
        /// them to each other or to the selected style values.
        /// </summary>
        public bool IsDateStyleEnabled
        {
            get { return _isDateStyleEnabled; }
            set
            {
                if (_isDateStyleEnabled == value) return;

                _isDateStyleEnabled = value;
                OnPropertyChanged(() => IsDateStyleEnabled);
            }
        }
        public bool IsTimeStyleEnabled
        {
            get { return _isTimeStyleEnabled; }
            set
            {
                if (_isTimeStyleEnabled == value) return;

                _isTimeStyleEnabled = value;
                OnPropertyChanged(() => IsTimeStyleEnabled);
            }
        }
        /// <summary>
        /// Stores the chosen numeric format and notifies; it does not write into the selected
        /// items.
        /// </summary>
        public string SelectedNumericFormatStyle
        {
            get
            {
                return _selectedNumericFormatStyle;
            }
            set
            {
                if (_selectedNumericFormatStyle == value)
                    return;

                _selectedNumericFormatStyle = value;

                OnPropertyChanged(() => SelectedNumericFormatStyle);
            }
        }
        public string SelectedBooleanFormatStyle
        {
            get
            {
                return _selectedBooleanFormatStyle;
            }
            set
            {
                if (_selectedBooleanFormatStyle == value) return;

                _selectedBooleanFormatStyle = value;
                OnPropertyChanged(() => SelectedBooleanFormatStyle);
            }
        }

        /// <summary>
        /// Text, numeric and boolean format selections each have a matching list property below;
        /// nothing shown here checks that a selection is one of its list's entries.
        /// </summary>
        public string SelectedTextFormatStyle
        {
            get { return _selectedTextFormatStyle; }
            set
            {
                if (_selectedTextFormatStyle == value) return;

                _selectedTextFormatStyle = value;
                OnPropertyChanged(() => SelectedTextFormatStyle);
            }
        }
        public ObservableCollection<string> TextFormatStyleList
        {
            get
            {
                return _textFormatStyleList;
            }
            set
            {
                if (_textFormatStyleList == value) return;

                _textFormatStyleList = value;
                OnPropertyChanged(() => TextFormatStyleList);
            }
        }
        public ObservableCollection<string> NumericFormatStyleList
        {
            get { return _numericFormatStyleList; }
            set
            {
                if (_numericFormatStyleList == value) return;

                _numericFormatStyleList = value;
                OnPropertyChanged(() => NumericFormatStyleList);
            }
        }
        public ObservableCollection<string> BooleanFormatStyleList
        {
            get { return _booleanFormatStyleList; }
            set
            {
                if (_booleanFormatStyleList == value) return;

                _booleanFormatStyleList = value;
                OnPropertyChanged(() => BooleanFormatStyleList);
            }
        }
        /// <summary>
        /// The Is...Visible and Is...Enabled flags from here down only store and notify; no setter
        /// changes another flag, so any switch between control groups has to set each flag itself.
        /// </summary>
        public bool IsDropDownControlsVisible
        {
            get { return _isDropDownControlsVisible; }
            set
            {
                if (_isDropDownControlsVisible == value) return;

                _isDropDownControlsVisible = value;
                OnPropertyChanged(() => IsDropDownControlsVisible);
            }
        }
        public bool IsBooleanControlsVisible
        {
            get { return _isBooleanControlsVisible; }
            set
            {
                if (_isBooleanControlsVisible == value) return;

                _isBooleanControlsVisible = value;
                OnPropertyChanged(() => IsBooleanControlsVisible);
            }
        }
        public bool IsNumericControlsVisible
        {
            get { return _isNumericControlsVisible; }
            set
            {
                if (_isNumericControlsVisible == value) return;

                _isNumericControlsVisible = value;
                OnPropertyChanged(() => IsNumericControlsVisible);
            }
        }
        public bool IsDataFontStyleEnabled
        {
            get { return _isDataFontStyleEnabled; }
            set
            {
                if (_isDataFontStyleEnabled == value) return;

                _isDataFontStyleEnabled = value;
                OnPropertyChanged(() => IsDataFontStyleEnabled);
            }
        }
        public bool IsDataFontStyleVisible
        {
            get { return _isDataFontStyleVisible; }
            set
            {
                if (_isDataFontStyleVisible == value) return;

                _isDataFontStyleVisible = value;
                OnPropertyChanged(() => IsDataFontStyleVisible);
            }
        }
        /// <summary>
        /// Stores the data font style choice only; IsDataFontStyleEnabled and
        /// IsDataFontStyleVisible just above are separate flags and are not changed by it.
        /// </summary>
        public string SelectedDataFontStyle
        {
            get
            {
                return _selectedDataFontStyle;
            }
            set
            {
                if (_selectedDataFontStyle == value) return;

                _selectedDataFontStyle = value;
                OnPropertyChanged(() => SelectedDataFontStyle);
            }
        }
        public ObservableCollection<string> DataFontStyleList
        {
            get { return _dataFontStyleList; }
            set
            {
                if (_dataFontStyleList == value) return;

                _dataFontStyleList = value;
                OnPropertyChanged(() => DataFontStyleList);
            }
        }
        public bool IsPositionListEnabled
        {
            get { return _isPositionListEnabled; }
            set
            {
                if (_isPositionListEnabled == value) return;

                _isPositionListEnabled = value;
                OnPropertyChanged(() => IsPositionListEnabled);
            }
        }
        public bool IsDefaultValueEnabled
        {
            get { return _isDefaultValueEnabled; }
            set
            {
                if (_isDefaultValueEnabled == value) return;

                _isDefaultValueEnabled = value;
                OnPropertyChanged(() => IsDefaultValueEnabled);
            }
        }
        /// <summary>
        /// Position and font style selections each store and notify only, with their lists in
        /// PositionStyleList and FontStyleList.
        /// </summary>
        public string SelectedPositionStyle
        {
            get
            {
                return _selectedPositionStyle;
            }
            set
            {
                if (_selectedPositionStyle == value) return;

                _selectedPositionStyle = value;
                OnPropertyChanged(() => SelectedPositionStyle);
            }
        }
        public string SelectedFontStyle
        {
            get
            {
                return _selectedFontStyle;
            }
            set
            {
                if (_selectedFontStyle == value) return;

                _selectedFontStyle = value;
                OnPropertyChanged(() => SelectedFontStyle);
            }
        }
        public bool IsFontStyleListEnabled
        {
            get { return _isFontStyleListEnabled; }
            set
            {
                if (_isFontStyleListEnabled == value) return;

                _isFontStyleListEnabled = value;
                OnPropertyChanged(() => IsFontStyleListEnabled);
            }
        }
        /// <summary>
        /// The getter and setter use a backing field spelled differently from the property, so a
        /// rename has to cover both names.
        /// </summary>
        public bool IsVisibleVisibilityCheckBox
        {
            get { return _isVisibleVisbilityCheckBox; }
            set
            {
                if (_isVisibleVisbilityCheckBox == value) return;

                _isVisibleVisbilityCheckBox = value;
                OnPropertyChanged(() => IsVisibleVisibilityCheckBox);
            }
        }
        public ObservableCollection<string> FontStyleList
        {
            get { return _fontStyleList; }
            set
            {
                if (_fontStyleList == value) return;

                _fontStyleList = value;
                OnPropertyChanged(() => FontStyleList);
            }
        }
        public ObservableCollection<string> PositionStyleList
        {
            get { return _positionStyleList; }
            set
            {
                if (_positionStyleList == value) return;

                _positionStyleList = value;
                OnPropertyChanged(() => PositionStyleList);
            }
        }
        /// <summary>
        /// While _isGrouped is false, the new value is written to IsRequiredField on each selected
        /// item; with two items selected and not grouped, setting true marks both as required.
        /// While grouped, the field and the notification still change, but no ColumnData is
        /// touched.
        /// </summary>
        public bool IsRequired
        {
            get { return _isRequired; }
            set
            {
                if (_isRequired == value) return;

                _isRequired = value;
                if (!_isGrouped)
                    foreach (ISelectableAndVisible item
                        in PanelsManager.SelectedPanel.CurrentSelection)
                        item.ColumnData.IsRequiredField = value;

                OnPropertyChanged(() => IsRequired);
            }
        }
        /// <summary>
        /// Same gated write-through as IsRequired, here to ColumnData.IsReadOnly, and also done
        /// before the notification.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set
            {
                if (_isReadOnly == value) return;

                _isReadOnly = value;
                if (!_isGrouped)
                    foreach (ISelectableAndVisible item
                        in PanelsManager.SelectedPanel.CurrentSelection)
                        item.ColumnData.IsReadOnly = value;

                OnPropertyChanged(() => IsReadOnly);
            }
        }
        /// <summary>
        /// Stores the chosen format and notifies; nothing is copied into the selection here.
        /// </summary>
        public string SelectedFormat
        {
            get
            {
                return _selectedFormat;
            }
            set
            {
                if (_selectedFormat == value)
                    return;

                _selectedFormat = value;

                OnPropertyChanged(() => SelectedFormat);
            }
        }
        public bool IsFormatListEnabled
        {
            get { return _isFormatListEnabled; }
            set
            {
                if (_isFormatListEnabled == value) return;

                _isFormatListEnabled = value;
                OnPropertyChanged(() => IsFormatListEnabled);
            }
        }
        /// <summary>
        /// Stores and notifies only; the caption text is not written into the selected items by
        /// this setter.
        /// </summary>
        public string Caption
        {
            get { return _capption; }
            set
            {
                if (_capption == value) return;

                _capption = value;
                OnPropertyChanged(() => Caption);
            }
        }
        public ObservableCollection<string> FormatList
        {
            get
            {
                return _formatList;
            }
            set
            {
                if (_formatList == value) return;

                _formatList = value;
                OnPropertyChanged(() => FormatList);
            }
        }
        /// <summary>
        /// IsReadOnlyFieldsVisible, IsDefaultValueControlsVisible and the per-type visibility flags
        /// that follow are independent notifying booleans.
        /// </summary>
        public bool IsReadOnlyFieldsVisible
        {
            get { return _isReadOnlyFieldsVisible; }
            set
            {
                if (_isReadOnlyFieldsVisible == value) return;

                _isReadOnlyFieldsVisible = value;
                OnPropertyChanged(() => IsReadOnlyFieldsVisible);
            }
        }
        public bool IsDefaultValueControlsVisible
        {
            get { return _isDefaultValueControlsVisible; }
            set
            {
                if (_isDefaultValueControlsVisible == value) return;
                _isDefaultValueControlsVisible = value;
                OnPropertyChanged(() => IsDefaultValueControlsVisible);
            }
        }
        public bool IsBinaryTypeControlVisible
        {
            get { return _isBinaryTypeControlsVisible; }
            set
            {
                if (_isBinaryTypeControlsVisible == value) return;

                _isBinaryTypeControlsVisible = value;
                OnPropertyChanged(() => IsBinaryTypeControlVisible);
            }
        }
        public bool IsTextTypeControlVisible
        {
            get { return _isTextTypeControlsVisible; }
            set
            {
                if (_isTextTypeControlsVisible == value) return;

                _isTextTypeControlsVisible = value;
                OnPropertyChanged(() => IsTextTypeControlVisible);
            }
        }
        public bool IsDateTypeControlVisible
        {
            get { return _isDateTypeControlsVisible; }
            set
            {
                if (_isDateTypeControlsVisible == value) return;

                _isDateTypeControlsVisible = value;
                OnPropertyChanged(() => IsDateTypeControlVisible);
            }
        }
        public bool IsSaveFormattedDataVisible
        {
            get { return _isSaveFormattedDataVisible; }
            set
            {
                if (_isSaveFormattedDataVisible == value) return;

                _isSaveFormattedDataVisible = value;
                OnPropertyChanged(() => IsSaveFormattedDataVisible);
            }
        }
        /// <summary>
        /// Unlike IsRequired and IsReadOnly, this setter notifies before the write-through, so a
        /// PropertyChanged listener for IsVisible runs while the selected items'
        /// ColumnData.IsVisible still holds the old value.
        /// </summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set
            {
                if (_isVisible == value) return;

                _isVisible = value;
                OnPropertyChanged(() => IsVisible);
                // The same _isGrouped gate applies: while grouped, selected items keep their own
                // visibility.
                if (!_isGrouped)
                    foreach (ISelectableAndVisible item
                        in PanelsManager.SelectedPanel.CurrentSelection)
                        item.ColumnData.IsVisible = value;
            }
        }
        /// <summary>
        /// Compared by reference; assigning a different ColumnData with equal content still
        /// notifies, and the setter does not change the selection.
        /// </summary>
        public ColumnData SelectedColumnData
        {
            get
            {
                return _selectedColumnData;
            }
            set
            {
                if (_selectedColumnData == value) return;

                _selectedColumnData = value;
                OnPropertyChanged(() => SelectedColumnData);
            }
        }
        /// <summary>
        /// Replacing the list notifies only when a different collection instance is assigned;
        /// changes inside the current list surface through the collection's own events.
        /// </summary>
        public ObservableCollection<ColumnData> ColumnDataList
        {
            get
            {
                return _columndataList;
            }
            set
            {
                if (_columndataList == value) return;

                _columndataList = value;
                OnPropertyChanged(() => ColumnDataList);
            }
        }
        public bool IsMainWindowHitTestVisible
        {
            get { return _isMainWindowHitTestVisible; }
            set
            {
                if (_isMainWindowHitTestVisible == value) return;

                _isMainWindowHitTestVisible = value;
                OnPropertyChanged(() => IsMainWindowHitTestVisible);
            }
        }
        /// <summary>
        /// Returns PanelsManager.Instance on every read, so all view models share one manager, and
        /// the selection-writing setters above reach the selected panel through it.
        /// </summary>
        public PanelsManager PanelsManager
        {
            get { return PanelsManager.Instance; }
        }
        /// <summary>
        /// Like PanelsManager, this only forwards to the shared GridManager.Instance, so state
        /// changed through it is seen by every instance.
        /// </summary>
        public GridManager GridManager
        {
            get { return GridManager.Instance; }
        }
        /// <summary>
        /// The command slots are plain auto-properties: each holds null until assigned, and
        /// assigning a new command later raises no notification, so a binding that has already read
        /// one keeps the old value.
        /// </summary>
        public ICommand SetCaptionFontStyleCommand { get; set; }
        public ICommand FontStyleCommand { get; set; }
        public ICommand BackgroundOptionsCommand { get; set; }
        public ICommand AddFieldCommand { get; set; }
        public ICommand ImportCommand { get; set; }
        public ICommand ExportCommand { get; set; }
        public ICommand RevertLayoutCommand { get; set; }
        public ICommand SetTabOrderCommand { get; set; }
        public ICommand ResetToDefaultLayoutCommand { get; set; }
        public ICommand ChooseDataRowBackgroundCommand { get; set; }
        public ICommand ChooseColumnFontColorCommand { get; set; }
        public ICommand ChooseColumnBackgroundCommand { get; set; }
        public ICommand ChooseDataFontColorCommand { get; set; }
        public ICommand DefaultValueListChangedCommand { get; set; }
        public ICommand DropDownListChangedCommand { get; set; }
        public ICommand EditListsCommand { get; set; }
        public ICommand CaptionChangedCommand { get; set; }


        #endregion

        #region Variables

        private ObservableCollection<ColumnData> _columndataList;
        /// <summary>
        /// Being readonly, this field can only be assigned in a constructor or initializer; the
        /// reference then stays fixed, though items inside the collection can still change.
        /// </summary>
        private readonly ObservableCollection<ColumnData> _revertColumnDataList;
        private ObservableCollection<string> _formatList;
        private ObservableCollection<string> _fontStyleList;
        private ObservableCollection<string> _positionStyleList;
        private ObservableCollection<string> _dataFontStyleList;
        private ObservableCollection<string> _textFormatStyleList;
        private ObservableCollection<string> _numericFormatStyleList;
        private ObservableCollection<string> _booleanFormatStyleList;
        private ObservableCollection<string> _dateStyleList;
        private ObservableCollection<string> _timeStyleList;
        private ObservableCollection<string> _defaultValueList;
        private ObservableCollection<string> _dropDownList;
        /// <summary>
        /// Backing field for SelectedColumnData; its setter is the only place shown that changes
        /// it.
        /// </summary>
        private ColumnData _selectedColumnData;
        private string _selectedFormat;
        private string _selectedFontStyle;
        private string _selectedPositionStyle;
        private string _selectedDataFontStyle;
        private string _selectedTextFormatStyle;
        private string _selectedNumericFormatStyle;
        private string _selectedBooleanFormatStyle;
        private string _selectedDateStyle;
        private string _selectedTimeStyle;
        private string _selectedDefaultValue;
        private string _selectedDropDownList;
        private bool _selectedSaveFormattedData;
        /// <summary>
        /// Gates the write-through in IsRequired, IsReadOnly and IsVisible: while true, those
        /// setters update only their own field and notification.
        /// </summary>
        private bool _isGrouped;
        /// <summary>
        /// These four strings are the source values for the color setters; each is changed together
        /// with its matching brush field below.
        /// </summary>
        private string _dataRowFontColor;
        private string _dataRowBackground;
        private string _columnNameRowFontColor;
        private string _columnNameRowBackground;
        private List<IGraphicsBase> _buferedObjects;
        private bool _isVisible;
        private bool _isReadOnly;
        private bool _isRequired;
        private string _capption;
        private bool _isMainWindowHitTestVisible;
        private bool _isVisibleVisbilityCheckBox;
        private bool _isBinaryTypeControlsVisible;
        private bool _isTextTypeControlsVisible;
        private bool _isDateTypeControlsVisible;
        private bool _isSaveFormattedDataVisible;
        private bool _isNumericControlsVisible;
        private bool _isBooleanControlsVisible;
        private bool _isDropDownControlsVisible;
        private bool _isReadOnlyFieldsVisible;
        private bool _isFormatListEnabled;
        private bool _isFontStyleListEnabled;
        private bool _isPositionListEnabled;
        private bool _isDateStyleEnabled;
        private bool _isTimeStyleEnabled;
        private bool _isCaptionEnabled;
        /// <summary>
        /// Brush fields mirrored from the color strings above. The brush properties are also public
        /// setters, so setting a brush directly leaves its color string unchanged.
        /// </summary>
        private SolidColorBrush _buttonDRBBackground;
        private SolidColorBrush _buttonDRFBackground;
        private SolidColorBrush _buttonCRBBackgrond;
        private SolidColorBrush _buttonCRFBackground;
        private bool _isDefaultValueEnabled;
        private bool _isDefaultValueControlsVisible;
        private bool _isDataFontStyleEnabled;
        private bool _isDataFontStyleVisible;
        /// <summary>
        /// Private dialog references, separate from the public dialog properties at the top of the
        /// class, so they are not visible to bindings.
        /// </summary>
        private AddNewFieldDialog _addNewFieldDialog;
        private BackgroundOptionsDialog _backgroundOptionsDialog;

        #endregion
    }
}
