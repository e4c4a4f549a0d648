// Stands in for WPF (the controls 096's wizard steps and settings windows name, brushes, message boxes, localization,
// the wizard step base of 101, 059's date-time picker and hyperlabel, the Xceed up-down and time picker, and the parts
// of the steps and windows that their XAML generates), which does not run under Mono: the tests compile 096's steps,
// settings windows, controller and connector against it, and the double plays the user.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Dalladex.TaskWizards.LibraryCheckOut
{
    public enum Visibility { Visible, Hidden, Collapsed }

    public class RoutedEventArgs : EventArgs { }
    public class KeyEventArgs : RoutedEventArgs { }
    public class TextChangedEventArgs : RoutedEventArgs { }
    public class SelectionChangedEventArgs : RoutedEventArgs { }

    /// <summary>
    /// CheckAccess always answers true, so code that asks whether it is on the UI thread takes its
    /// direct path. Invoke runs the delegate at once, on the calling thread, through DynamicInvoke
    /// with the given arguments.
    /// </summary>
    public class Dispatcher
    {
        public bool CheckAccess() => true;
        public object Invoke(Delegate method, params object[] args) => method.DynamicInvoke(args);
    }

    public class UiElement
    {
        /// <summary>
        /// Visibility is the enum's first member by default, so every element starts Visible until
        /// code collapses or hides it.
        /// </summary>
        public Visibility Visibility { get; set; }
        public bool IsEnabled { get; set; } = true;
        public bool IsFocused { get; private set; }
        public Dispatcher Dispatcher { get; } = new Dispatcher();
        /// <summary>
        /// Focus sets IsFocused and returns the assigned value, true. Nothing clears the flag, so
        /// an element that was focused once stays focused.
        /// </summary>
        public bool Focus() => IsFocused = true;
    }

    public class TextBox : UiElement
    {
        public string Text { get; set; } = string.Empty;
        public void SelectAll() { }
        /// <summary>
        /// Clear leaves an empty string, not null, matching Text's initial value.
        /// </summary>
        public void Clear() => Text = string.Empty;
    }

    /// <summary>
    /// TextBlock derives from TextBox, so labels and boxes share one Text property, which starts
    /// empty.
    /// </summary>
    public class TextBlock : TextBox { }
    public class FrameworkElement : UiElement { public object DataContext { get; set; } }
    public class Button : FrameworkElement { }
    public class Popup : UiElement { public bool IsOpen { get; set; } }
    public class Hyperlabel : UiElement { public Action OnClick; }
    public class CheckBox : UiElement { public bool? IsChecked { get; set; } }
    public class IntegerUpDown : UiElement { public int? Value { get; set; } }
    public class TimePicker : UiElement { public DateTime? Value { get; set; } }

    /// <summary>Items and values are read through the paths the windows set; a value not among the items selects nothing.</summary>
    public class Selector : UiElement
    {
        /// <summary>
        /// Holds only an item found in ItemsSource, or null.
        /// </summary>
        private object _selectedItem;
        public IEnumerable ItemsSource { get; set; }
        public string SelectedValuePath { get; set; }
        public string DisplayMemberPath { get; set; }
        public string Text { get; set; } = string.Empty;

        public object SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // The value is looked up among the items with Equals. If ItemsSource is null or
                // holds no equal item, the selection becomes null. For example, setting "Status"
                // on a combo whose items are "Title" and "Status" selects the string "Status".
                _selectedItem = ItemsSource?.Cast<object>().FirstOrDefault(item => Equals(item, value));
                // Text follows the selection. It is the display property's ToString, or the item's
                // own ToString when DisplayMemberPath is empty, and empty when nothing is
                // selected.
                Text = _selectedItem == null ? string.Empty : Path(_selectedItem, DisplayMemberPath).ToString();
            }
        }

        public object SelectedValue
        {
            // The value is the selected item's SelectedValuePath property, or null when nothing is
            // selected.
            get { return _selectedItem == null ? null : Path(_selectedItem, SelectedValuePath); }
            // Finds the first item whose SelectedValuePath property equals the value, then goes
            // through SelectedItem so Text is updated too. Boxed enum options compare equal by
            // value here.
            set { SelectedItem = ItemsSource?.Cast<object>().FirstOrDefault(item => Equals(Path(item, SelectedValuePath), value)); }
        }

        /// <summary>
        /// A null or empty path means the item itself. Otherwise reflection reads the public
        /// property of that name; a name the item's type lacks makes GetProperty return null, and
        /// the call then throws.
        /// </summary>
        private static object Path(object item, string path) => string.IsNullOrEmpty(path) ? item : item.GetType().GetProperty(path).GetValue(item);
    }

    public class ComboBox : Selector { }

    public class ItemCollection
    {
        private readonly DataGrid _grid;
        public ItemCollection(DataGrid grid) { _grid = grid; }
        /// <summary>
        /// Count is read live from the grid's current ItemsSource, so it follows a reassigned list
        /// without Refresh. A source that is null or not an ICollection counts 0.
        /// </summary>
        public int Count => (_grid.ItemsSource as ICollection)?.Count ?? 0;
        public void Refresh() { }
    }

    public class DataGrid : UiElement
    {
        /// <summary>
        /// Items is built over this grid, so its Count reads this grid's source.
        /// </summary>
        public DataGrid() { Items = new ItemCollection(this); }
        public ItemCollection Items { get; }
        public List<DataGridColumn> Columns { get; } = new List<DataGridColumn>();
        public IEnumerable ItemsSource { get; set; }
        /// <summary>
        /// -1 means no row is selected.
        /// </summary>
        public int SelectedIndex { get; set; } = -1;
        public bool CanUserAddRows { get; set; }
        public bool CanUserDeleteRows { get; set; }
        public bool IsReadOnly { get; set; }
    }

    public enum DataGridLengthUnitType { Auto, Star }

    public struct DataGridLength
    {
        public DataGridLength(double value, DataGridLengthUnitType type) { }
    }

    public class DataTemplate { }

    public class DataGridColumn
    {
        public object Header { get; set; }
        public DataGridLength Width { get; set; }
        public double MinWidth { get; set; }
    }

    public class DataGridTextColumn : DataGridColumn { public object Binding { get; set; } }
    public class DataGridTemplateColumn : DataGridColumn { public DataTemplate CellTemplate { get; set; } }

    public struct Point
    {
        public Point(double x, double y) { }
    }

    /// <summary>
    /// A Color keeps only the hex string it was made from. ConvertFromString wraps any string
    /// unchecked and returns it as object, so callers cast it to Color.
    /// </summary>
    public struct Color { public string Hex; }

    public static class Colors { public static Color White => new Color { Hex = "#FFFFFFFF" }; }

    public static class ColorConverter { public static object ConvertFromString(string hex) => new Color { Hex = hex }; }

    public class Brush { }

    public class GradientStop
    {
        /// <summary>
        /// Only the color is kept; the offset is not.
        /// </summary>
        public GradientStop(Color color, double offset) { Color = color; }
        public Color Color { get; }
    }

    public class LinearGradientBrush : Brush
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public List<GradientStop> GradientStops { get; } = new List<GradientStop>();
    }

    public class DispatcherTimer
    {
        public TimeSpan Interval { get; set; }
        public bool IsEnabled { get; private set; }
        /// <summary>
        /// The timer never ticks. Start only sets IsEnabled, which is how a test sees that a step
        /// started it.
        /// </summary>
        public void Start() => IsEnabled = true;
    }

    /// <summary>The date and the hour and minute, as 059's picker keeps them.</summary>
    public class DateTimePicker : UiElement
    {
        private DateTime? _value;
        public delegate void DateChangedEventHandler();
        public event DateChangedEventHandler DateChanged;
        /// <summary>
        /// Only the date, hour and minute are kept, so 14:37:52 is stored as 14:37:00. Seconds and
        /// smaller are dropped.
        /// </summary>
        public void SetValues(DateTime date) => _value = date.Date.AddHours(date.Hour).AddMinutes(date.Minute);
        public DateTime? GetTime() => _value;
        /// <summary>
        /// Both focus queries report the picker's single IsFocused flag.
        /// </summary>
        public bool DoesFirstControlHaveFocus() => IsFocused;
        public bool DoesLastControlHaveFocus() => IsFocused;

        /// <summary>
        /// Acts as the user: the value is stored first, so handlers of DateChanged read the new
        /// date through GetTime.
        /// </summary>
        public void Pick(DateTime date)
        {
            SetValues(date);
            DateChanged?.Invoke();
        }
    }

    /// <summary>The parts of 101's wizard step that 096's steps use; the requests they send to the wizard are kept.</summary>
    public class UiWizardStepControl : UiElement
    {
        public Brush Background { get; set; }
        /// <summary>
        /// False until a step sends a request; it keeps the last request.
        /// </summary>
        public bool NextButtonEnabled { get; private set; }
        public bool BackButtonShown { get; private set; }
        protected DispatcherTimer AutoTransitionTimer { get; } = new DispatcherTimer();
        public virtual void Initialize() { }
        /// <summary>
        /// Each virtual member does nothing or answers true, so a step overrides only what it uses
        /// and otherwise lets the wizard go on.
        /// </summary>
        public virtual bool ProcessData() => true;
        public virtual void ShowStep() { }
        public virtual void SetFocus() { }
        public virtual bool IsStepAllowed() => true;
        public virtual bool AutomaticallySetBackButton() => true;
        public virtual bool IsNextButtonEnabled() => true;
        public virtual bool DoesFirstControlHaveFocus() => true;
        public virtual bool DoesLastControlHaveFocus() => true;
        protected void SendRequestEnableNextButton(bool enableButton) => NextButtonEnabled = enableButton;
        protected void SendRequestSetBackButton(bool showButton) => BackButtonShown = showButton;
        /// <summary>
        /// Every key finds null.
        /// </summary>
        protected object FindResource(object key) => null;
    }

    public enum MessageBoxButton { OK }

    public static class MessageBox
    {
        /// <summary>
        /// Static and shared by all tests; it collects each message's title, not its text, and is
        /// cleared before each test.
        /// </summary>
        public static readonly List<string> Shown = new List<string>();
        public static void Show(string message, string title, MessageBoxButton button) => Shown.Add(title);
    }

    public static class UiLocalizationUtilities
    {
        /// <summary>
        /// Forwards the text and values unchanged to Dalladex.UiLocalization's Translate.
        /// </summary>
        public static string Translate(string text, params string[] values) => Dalladex.UiLocalization.UiLocalizationUtilities.Translate(text, values);
        public static void LocalizeWindow(object window) { }
        public static void LocalizeUserControl(object control) { }
    }

    /// <summary>ShowDialog lets the user act on the window (the action registered for its type), then returns its result.</summary>
    public class DalladexWindow
    {
        /// <summary>
        /// Maps a window's runtime type to the action that plays the user. It is static, so tests
        /// clear it when done.
        /// </summary>
        public static readonly Dictionary<Type, Action<object>> Users = new Dictionary<Type, Action<object>>();
        public bool? DialogResult { get; set; }
        public void Hide() { }

        public bool? ShowDialog()
        {
            // Looks up the exact runtime type, so a window type with no registered action throws
            // KeyNotFoundException. The result is whatever DialogResult the action left, which is
            // null if nothing set it.
            Users[GetType()](this);
            return DialogResult;
        }
    }
}

namespace Dalladex.TaskWizards.LibraryCheckOut.Views
{
    public partial class ScanItemsWizardStep : UiWizardStepControl
    {
        public TextBlock titleTextBlock, descriptionTextBlock, IdFieldTextBlock, messageTextBlock, noDataTextBlock;
        public TextBox recordIdTextBox;
        public Button searchButton;
        public DataGrid itemsDataGrid;
        public Hyperlabel MoreOptionsTextBlock, AdvancedSearchTextBlock, SelectFromListTextBlock, ImportItemsTextBlock;
        public Popup MoreOptionsPopup;

        /// <summary>
        /// Creates every named part, so step code finds none of them null.
        /// </summary>
        private void InitializeComponent()
        {
            titleTextBlock = new TextBlock(); descriptionTextBlock = new TextBlock(); IdFieldTextBlock = new TextBlock();
            messageTextBlock = new TextBlock(); noDataTextBlock = new TextBlock(); recordIdTextBox = new TextBox(); searchButton = new Button();
            itemsDataGrid = new DataGrid(); MoreOptionsTextBlock = new Hyperlabel(); AdvancedSearchTextBlock = new Hyperlabel();
            SelectFromListTextBlock = new Hyperlabel(); ImportItemsTextBlock = new Hyperlabel(); MoreOptionsPopup = new Popup();
        }

        /// <summary>Initialize also lays out the grid's columns with WPF bindings, which Mono cannot load: this starts the list as it does.</summary>
        public void StartList() => LoadDataGrid();

        public void Scan(string barcode)
        {
            // Types the barcode, then takes the same handler path as a click on the search button.
            recordIdTextBox.Text = barcode;
            SearchButtonClick(searchButton, new RoutedEventArgs());
        }

        public void DeleteRow(int index)
        {
            // The handler gets a null sender, so it must find the row through SelectedIndex.
            itemsDataGrid.SelectedIndex = index;
            DeleteButtonOnClick(null, new RoutedEventArgs());
        }

        /// <summary>Clicks the delete button in a row's cell (its DataContext is the row's item), leaving the selection as it is.</summary>
        public void ClickDeleteButtonOfRow(int index)
        {
            DeleteButtonOnClick(new Button { DataContext = _itemsList[index] }, new RoutedEventArgs());
        }
    }

    public partial class ManualUpdatesWizardStep : UiWizardStepControl
    {
        public TextBlock FieldName1TextBlock, FieldName2TextBlock, FieldName3TextBlock, FieldName4TextBlock, FieldName5TextBlock, FieldName6TextBlock,
                         FieldName7TextBlock, FieldName8TextBlock;
        public TextBox FieldValue1TextBox, FieldValue2TextBox, FieldValue3TextBox, FieldValue4TextBox, FieldValue5TextBox, FieldValue6TextBox,
                       FieldValue7TextBox, FieldValue8TextBox;

        private void InitializeComponent()
        {
            FieldName1TextBlock = new TextBlock(); FieldName2TextBlock = new TextBlock(); FieldName3TextBlock = new TextBlock(); FieldName4TextBlock = new TextBlock();
            FieldName5TextBlock = new TextBlock(); FieldName6TextBlock = new TextBlock(); FieldName7TextBlock = new TextBlock(); FieldName8TextBlock = new TextBlock();
            FieldValue1TextBox = new TextBox(); FieldValue2TextBox = new TextBox(); FieldValue3TextBox = new TextBox(); FieldValue4TextBox = new TextBox();
            FieldValue5TextBox = new TextBox(); FieldValue6TextBox = new TextBox(); FieldValue7TextBox = new TextBox(); FieldValue8TextBox = new TextBox();
        }
    }

    public partial class ReturnDateWizardStep
    {
        public DateTimePicker DueDatePicker;
        public TextBlock TextBlockDuration;

        private void InitializeComponent()
        {
            DueDatePicker = new DateTimePicker();
            TextBlockDuration = new TextBlock();
        }
    }

    public partial class ResultWizardStep : UiWizardStepControl
    {
        public TextBlock titleTextBlock, descriptionTextBlock, dueDateTextBlock;

        private void InitializeComponent()
        {
            titleTextBlock = new TextBlock(); descriptionTextBlock = new TextBlock(); dueDateTextBlock = new TextBlock();
        }

        /// <summary>
        /// True once the step has started its auto-transition timer.
        /// </summary>
        public bool AutoTransitionStarted => AutoTransitionTimer.IsEnabled;
    }

    public partial class SettingsWindow
    {
        public IntegerUpDown LoanPeriodIntegerUpDown;
        public ComboBox LoanPeriodUnitsComboBox, LoanPeriodTimeComboBox;
        public TimePicker LoanPeriodFixedTimePicker;
        public CheckBox ShowTimeCheckBox;
        public TextBlock TimeTextBlock;

        private void InitializeComponent()
        {
            LoanPeriodIntegerUpDown = new IntegerUpDown(); LoanPeriodUnitsComboBox = new ComboBox(); LoanPeriodTimeComboBox = new ComboBox();
            LoanPeriodFixedTimePicker = new TimePicker(); ShowTimeCheckBox = new CheckBox(); TimeTextBlock = new TextBlock();
        }

        public void ChooseUnit(LibraryCheckOutSettings.LoanPeriodUnitOptions unit)
        {
            // Selects by value, then raises the handler as WPF would after a selection change. A
            // value not among the items leaves nothing selected, and the handler still runs.
            LoanPeriodUnitsComboBox.SelectedValue = unit;
            LoanPeriodUnitsComboBoxSelectionChanged(LoanPeriodUnitsComboBox, new SelectionChangedEventArgs());
        }

        public void ChooseTime(LibraryCheckOutSettings.LoanPeriodTimeOptions option)
        {
            LoanPeriodTimeComboBox.SelectedValue = option;
            LoanPeriodTimeComboBoxSelectionChanged(LoanPeriodTimeComboBox, new SelectionChangedEventArgs());
        }

        /// <summary>
        /// The OK handler is called with a null sender.
        /// </summary>
        public void ClickOk() => ButtonOkClick(null, new RoutedEventArgs());
    }

    public partial class ManualUpdatesSettingsWindow : DalladexWindow
    {
        public ComboBox ComboBoxField0, ComboBoxField1, ComboBoxField2, ComboBoxField3, ComboBoxField4, ComboBoxField5, ComboBoxField6, ComboBoxField7;

        private void InitializeComponent()
        {
            ComboBoxField0 = new ComboBox(); ComboBoxField1 = new ComboBox(); ComboBoxField2 = new ComboBox(); ComboBoxField3 = new ComboBox();
            ComboBoxField4 = new ComboBox(); ComboBoxField5 = new ComboBox(); ComboBoxField6 = new ComboBox(); ComboBoxField7 = new ComboBox();
        }

        /// <summary>
        /// This window's OK handler accepts plain EventArgs, so EventArgs.Empty is passed.
        /// </summary>
        public void ClickOk() => ButtonOkClick(null, EventArgs.Empty);
    }
}
