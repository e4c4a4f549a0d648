// Stands in for WPF (windows, the controls 095's settings and results XAML names, message boxes, localization, converters,
// the wizard step base of 101 and the parts of the windows and the results step that their XAML generates), which does
// not run under Mono: the tests compile 095's settings windows, controller, connectors and results step against it, and
// the double plays the user.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dalladex.RecordLookup
{
    /// <summary>
    /// Only Visible, Hidden and Collapsed are offered, so any code compiled against these types can
    /// use just these three states.
    /// </summary>
    public enum Visibility { Visible, Hidden, Collapsed }

    public class RoutedEventArgs : EventArgs { }

    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public class TextChangedEventArgs : RoutedEventArgs { }

    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Each event args object gets its own two empty lists, so a handler that reads them sees
        /// nothing until the caller adds items.
        /// </summary>
        public IList AddedItems { get; } = new ArrayList();
        public IList RemovedItems { get; } = new ArrayList();
    }

    public class MouseButtonEventArgs : RoutedEventArgs { }

    public enum Key { Return, Down, Up }

    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; set; }
        public bool Handled { get; set; }
    }

    public class UiElement
    {
        public Visibility Visibility { get; set; }
        /// <summary>
        /// Controls start enabled, so a window that never sets IsEnabled finds every control
        /// usable.
        /// </summary>
        public bool IsEnabled { get; set; } = true;
        public object DataContext { get; set; }
        public object Content { get; set; }
        public object Header { get; set; }
        /// <summary>
        /// Focus moves nothing and always reports success, so focus logic in the windows runs
        /// without a real input system.
        /// </summary>
        public bool Focus() => true;
        /// <summary>
        /// Handlers passed here are not kept, so they are never called.
        /// </summary>
        public void AddHandler(object routedEvent, Delegate handler) { }
    }

    public class TextBox : UiElement
    {
        public static readonly object TextChangedEvent = new object();
        public string Text { get; set; } = string.Empty;
    }

    /// <summary>
    /// Deriving from TextBox gives text blocks a settable Text that starts as an empty string
    /// rather than null.
    /// </summary>
    public class TextBlock : TextBox { }
    public class Button : UiElement { }
    public class GroupBox : UiElement { }

    public class RadioButton : UiElement
    {
        /// <summary>
        /// The state starts as false, not null, so setting false on a fresh button raises no event.
        /// </summary>
        private bool? _isChecked = false;
        public event RoutedEventHandler Checked;
        public event RoutedEventHandler Unchecked;

        public bool? IsChecked
        {
            get { return _isChecked; }
            set
            {
                // Assigning the current value returns early and raises nothing; a real change
                // raises Checked only for true, and Unchecked for false or null, e.g. true to null
                // raises Unchecked.
                if (_isChecked == value) return;
                _isChecked = value;
                (value == true ? Checked : Unchecked)?.Invoke(this, new RoutedEventArgs());
            }
        }
    }

    /// <summary>Items are the dictionaries the windows bind (Key the value, Value the text); a value not among them selects nothing.</summary>
    public class ComboBox : UiElement
    {
        /// <summary>
        /// Holds either a value found among the item keys or null, never a value the items lack.
        /// </summary>
        private object _selectedValue;
        public object ItemsSource { get; set; }
        public string SelectedValuePath { get; set; }
        public string DisplayMemberPath { get; set; }
        public bool IsEditable { get; set; }
        public string Text { get; set; } = string.Empty;

        /// <summary>
        /// A value counts only when ItemsSource is a string-to-string dictionary holding
        /// value.ToString() as a key: with items {"lastname": "LastName"}, setting "lastname" keeps
        /// it and sets Text to "LastName", while setting "nope" stores null and clears Text unless
        /// the box is editable, where the typed text stays.
        /// </summary>
        public object SelectedValue
        {
            get { return _selectedValue; }
            set
            {
                var items = ItemsSource as IDictionary<string, string>;
                _selectedValue = value != null && items != null && items.ContainsKey(value.ToString()) ? value : null;
                if (_selectedValue != null) Text = items[value.ToString()];
                else if (!IsEditable) Text = string.Empty;
            }
        }

        /// <summary>
        /// Returns the selected key as text; when nothing is selected and the box is editable it
        /// falls back to the trimmed Text, so an editable box holding " Sales " with no selection
        /// gives "Sales", and a non-editable one gives an empty string.
        /// </summary>
        public string GetSelectedValueString()
        {
            var result = SelectedValue == null ? string.Empty : SelectedValue.ToString();
            return string.IsNullOrEmpty(result) && IsEditable ? Text?.Trim() : result;
        }
    }

    public class DataGrid : UiElement
    {
        public ArrayList Items { get; } = new ArrayList();
        public ArrayList Columns { get; } = new ArrayList();
        public object ItemsSource { get; set; }
        /// <summary>
        /// SelectedIndex starts at -1 for no selection; SelectedIndex and SelectedItem are separate
        /// properties, and setting one does not change the other.
        /// </summary>
        public int SelectedIndex { get; set; } = -1;
        public object SelectedItem { get; set; }
        public bool CanUserAddRows { get; set; }
        public bool CanUserDeleteRows { get; set; }
        public void BeginEdit(RoutedEventArgs e) { }
        public void ScrollIntoView(object item) { }
    }

    public class Binding
    {
        public Binding(string path) { }
    }

    public enum DataGridLengthUnitType { Auto, Star }

    public struct DataGridLength
    {
        /// <summary>
        /// Both arguments are discarded, so every width compares equal to any other.
        /// </summary>
        public DataGridLength(double value, DataGridLengthUnitType type) { }
    }

    public class DataGridTextColumn : UiElement
    {
        public Binding Binding { get; set; }
        public bool IsReadOnly { get; set; }
        public DataGridLength Width { get; set; }
    }

    public class DataGridCheckBoxColumn : DataGridTextColumn
    {
        public bool IsThreeState { get; set; }
    }

    public class FilterEventArgs : EventArgs
    {
        public object Item { get; set; }
        public bool Accepted { get; set; }
    }

    public delegate void FilterEventHandler(object sender, FilterEventArgs e);

    public class CollectionView
    {
        public void Refresh() { }
    }

    public class CollectionViewSource
    {
        /// <summary>
        /// Filter is never raised by this class, and View.Refresh does nothing, so filter handlers
        /// that are attached do not run here.
        /// </summary>
        public object Source { get; set; }
        public CollectionView View { get; } = new CollectionView();
        public event FilterEventHandler Filter;
    }

    public class SearchControl : TextBox
    {
        public bool SearchOnKeyStrokes { get; set; }
        public void Initialize() { }
    }

    public static class GridMethods
    {
        public static void CheckRowSelection(object sender, MouseButtonEventArgs e) { }
    }

    public static class Cursors
    {
        public static readonly object Wait = new object();
    }

    public static class Mouse
    {
        public static object OverrideCursor { get; set; }
    }

    /// <summary>The parts of 101's wizard step that the results step uses; the record check is asked as 101 asks it.</summary>
    public class UiWizardStepControl : UiElement
    {
        /// <summary>
        /// The answer travels by ref, so each handler can overwrite the one shared flag.
        /// </summary>
        public delegate void RequestRecordCheckEventHandler(bool isAdding, ref bool response);
        public event RequestRecordCheckEventHandler RequestRecordCheck;
        public virtual void Initialize() { }
        public virtual void ShowStep() { }
        public virtual void SetFocus() { }
        public virtual bool DoesFirstControlHaveFocus() => true;
        public virtual bool DoesLastControlHaveFocus() => true;
        public virtual bool IsNextButtonEnabled() => true;
        public virtual bool IsNextButtonAllowed() => true;
        public virtual bool ProcessData() => true;
        protected void SendRequestEnableNextButton(bool enable) { }
        protected void SendRequestMoveForward() { }

        /// <summary>
        /// The flag starts true and every subscriber receives the same variable, so with no
        /// subscriber the check passes and with several the last write decides.
        /// </summary>
        protected bool SendRequestRecordCheck(bool isadding)
        {
            var isValid = true;
            RequestRecordCheck?.Invoke(isadding, ref isValid);
            return isValid;
        }
    }

    public static class ArrayListExtension
    {
        public static void Refresh(this ArrayList items) { }
    }

    public enum MessageBoxButton { OK }

    public static class MessageBox
    {
        /// <summary>
        /// The list is static and keeps growing across dialogs, so each test clears it before it
        /// runs to make its own assertions exact.
        /// </summary>
        public static readonly List<string> Shown = new List<string>();
        /// <summary>
        /// Only the title is recorded; the message and the button are dropped, so assertions
        /// compare titles.
        /// </summary>
        public static void Show(string message, string title, MessageBoxButton button) => Shown.Add(title);
    }

    public static class UiLocalizationUtilities
    {
        /// <summary>
        /// Translation goes to the shared localization library, so translated text matches what the
        /// product produces.
        /// </summary>
        public static string Translate(string text, params string[] values) => Dalladex.UiLocalization.UiLocalizationUtilities.Translate(text, values);
        public static void LocalizeWindow(DalladexWindow window) { }
        public static void LocalizeUserControl(UiElement control) { }
    }

    public interface IValueConverter { }
    public interface IMultiValueConverter { }

    public abstract class MarkupExtension
    {
        public abstract object ProvideValue(IServiceProvider serviceProvider);
    }

    /// <summary>ShowDialog lets the user act on the window (the action registered for its type), then returns its result.</summary>
    public class DalladexWindow
    {
        /// <summary>
        /// Keys are exact runtime types: ShowDialog looks up GetType(), so a subclass needs its own
        /// entry, and a type without one throws KeyNotFoundException when shown.
        /// </summary>
        public static readonly Dictionary<Type, Action<object>> Users = new Dictionary<Type, Action<object>>();
        public string Title { get; set; }
        public bool? DialogResult { get; set; }
        public void Hide() { }
        public void LocalizeWindow() { }

        /// <summary>
        /// The registered action runs to completion before this returns, and the result is whatever
        /// DialogResult the action left, null if it never set one.
        /// </summary>
        public bool? ShowDialog()
        {
            Users[GetType()](this);
            return DialogResult;
        }
    }
}

namespace Dalladex.RecordLookup.SettingsWindows
{
    public partial class SettingsWindow
    {
        /// <summary>
        /// Public fields let the user action read and set controls directly, as the test does with
        /// combo boxes and text boxes.
        /// </summary>
        public TextBlock DescriptionTextBlock, HostIdDescriptionTextBlock, SearchFieldsDescTextBlock, AdditionalLogFieldsDescTextBlock;
        public Button ButtonHelp, ButtonCancel, ButtonOk, ButtonConfigureActiveDirectory, ButtonConfigureDatabase, ButtonConfigureHostLookupFields,
                      ButtonConfigureLogFields, buttonFieldMappings;
        public GroupBox DataSourceGroupBox, HostIdGroupBox, SearchFieldsGroupBox, AdditionalLogFieldsGroupBox;
        public RadioButton ActiveDirectoryRadioButton, HostDatabaseRadioButton;
        public ComboBox HostPrimaryKeyComboBox;

        /// <summary>
        /// Each call builds new controls in their default state, with no items, no selection and
        /// empty text.
        /// </summary>
        private void InitializeComponent()
        {
            DescriptionTextBlock = new TextBlock(); HostIdDescriptionTextBlock = new TextBlock(); SearchFieldsDescTextBlock = new TextBlock();
            AdditionalLogFieldsDescTextBlock = new TextBlock();
            ButtonHelp = new Button(); ButtonCancel = new Button(); ButtonOk = new Button(); ButtonConfigureActiveDirectory = new Button();
            ButtonConfigureDatabase = new Button(); ButtonConfigureHostLookupFields = new Button(); ButtonConfigureLogFields = new Button();
            buttonFieldMappings = new Button();
            DataSourceGroupBox = new GroupBox(); HostIdGroupBox = new GroupBox(); SearchFieldsGroupBox = new GroupBox(); AdditionalLogFieldsGroupBox = new GroupBox();
            ActiveDirectoryRadioButton = new RadioButton(); HostDatabaseRadioButton = new RadioButton();
            HostPrimaryKeyComboBox = new ComboBox();
        }

        /// <summary>Checks one data source option; the other one of the group is unchecked.</summary>
        public void ChooseDatabase()
        {
            // Unchecking first and then checking raises at most one Unchecked and then one
            // Checked, leaving the database option as the only checked one.
            ActiveDirectoryRadioButton.IsChecked = false;
            HostDatabaseRadioButton.IsChecked = true;
        }

        /// <summary>
        /// Each helper calls the window's own handler with the matching button as sender, just as a
        /// click on that button would.
        /// </summary>
        public void ClickConfigureDatabase() => ButtonConfigureDatabaseClick(ButtonConfigureDatabase, new RoutedEventArgs());
        public void ClickSearchFields() => ButtonConfigureHostLookupFieldsClick(ButtonConfigureHostLookupFields, new RoutedEventArgs());
        public void ClickLogFields() => ButtonConfigureLogFieldsClick(ButtonConfigureLogFields, new RoutedEventArgs());
        public void ClickOk() => ButtonOkClick(ButtonOk, new RoutedEventArgs());
        /// <summary>
        /// Cancel only sets DialogResult to false, so ShowDialog returns false and no window
        /// handler runs.
        /// </summary>
        public void ClickCancel() => DialogResult = false;
    }

    public partial class RecordLookupSearchFieldsWindow : DalladexWindow
    {
        public TextBlock TextBoxDescription;
        public ComboBox SearchField0ComboBox, SearchField1ComboBox, SearchField2ComboBox, SearchField3ComboBox;
        public TextBox TextBoxSearchFieldCaption0, TextBoxSearchFieldCaption1, TextBoxSearchFieldCaption2, TextBoxSearchFieldCaption3;

        private void InitializeComponent()
        {
            TextBoxDescription = new TextBlock();
            SearchField0ComboBox = new ComboBox(); SearchField1ComboBox = new ComboBox(); SearchField2ComboBox = new ComboBox(); SearchField3ComboBox = new ComboBox();
            TextBoxSearchFieldCaption0 = new TextBox(); TextBoxSearchFieldCaption1 = new TextBox(); TextBoxSearchFieldCaption2 = new TextBox();
            TextBoxSearchFieldCaption3 = new TextBox();
        }

        /// <summary>
        /// The handler gets a null sender, so it must not depend on which button was clicked.
        /// </summary>
        public void ClickOk() => ButtonOkClick(null, new RoutedEventArgs());
    }

    public partial class RecordLookupLogFieldsWindow
    {
        public ComboBox ComboBoxLogField0, ComboBoxLogField1, ComboBoxLogField2, ComboBoxLogField3, ComboBoxLogField4, ComboBoxLogField5, ComboBoxLogField6,
                        ComboBoxLogField7;

        private void InitializeComponent()
        {
            ComboBoxLogField0 = new ComboBox(); ComboBoxLogField1 = new ComboBox(); ComboBoxLogField2 = new ComboBox(); ComboBoxLogField3 = new ComboBox();
            ComboBoxLogField4 = new ComboBox(); ComboBoxLogField5 = new ComboBox(); ComboBoxLogField6 = new ComboBox(); ComboBoxLogField7 = new ComboBox();
        }

        /// <summary>
        /// EventArgs.Empty compiles here, so this window's OK handler takes plain EventArgs rather
        /// than routed ones.
        /// </summary>
        public void ClickOk() => ButtonOkClick(null, EventArgs.Empty);
    }

    public partial class ImportFieldMappingsWindow : DalladexWindow
    {
        public DataGrid dataGrid1;

        private void InitializeComponent()
        {
            dataGrid1 = new DataGrid();
        }
    }
}

namespace Dalladex.RecordLookup.WizardSteps
{
    public partial class SearchResultsWizardStep : UiWizardStepControl
    {
        /// <summary>
        /// These match the controls that the results step declares in its XAML, created empty so
        /// the step's code can set their text and items.
        /// </summary>
        public TextBlock titleLabel, descriptionLabel;
        public SearchControl SearchControlFilter;
        public DataGrid dataGridSearchResults;
        public UiElement BorderNoRecords;
        public Button ButtonNewRecord;

        private void InitializeComponent()
        {
            titleLabel = new TextBlock(); descriptionLabel = new TextBlock(); SearchControlFilter = new SearchControl();
            dataGridSearchResults = new DataGrid(); BorderNoRecords = new UiElement(); ButtonNewRecord = new Button();
        }
    }
}
