// Stands in for WPF (the controls 075's XAML names, 059's search box, the wizard step and container of 101, localization
// and the parts of the views that their XAML generates), which does not run under Mono: the tests compile 075's views,
// view model, models and status window controller against it, and the double plays the user.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dalladex.GlobalSearch
{
    public enum Visibility { Visible, Hidden, Collapsed }

    public enum Key { Return, Down, Up, Tab, A }

    public class RoutedEventArgs : EventArgs { }

    /// <summary>
    /// Handled starts false. A PreviewKeyDown handler sets it to claim the key, and DataGrid.Press
    /// returns it to the caller.
    /// </summary>
    public class KeyEventArgs : RoutedEventArgs
    {
        public Key Key { get; set; }
        public bool Handled { get; set; }
    }

    public class MouseButtonEventArgs : RoutedEventArgs { }

    /// <summary>
    /// Both lists start empty. DataGrid.SelectedItem puts at most one item in each: the old one in
    /// RemovedItems, the new one in AddedItems.
    /// </summary>
    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public IList AddedItems { get; } = new ArrayList();
        public IList RemovedItems { get; } = new ArrayList();
    }

    public interface IVb6CompatWpfControl
    {
        bool DoesFirstControlHaveFocus();
        bool DoesLastControlHaveFocus();
    }

    /// <summary>
    /// Focus is only a flag: setting it on one element never clears it on another. LoseFocus is the
    /// one place in this code that clears it.
    /// </summary>
    public class UiElement
    {
        public Visibility Visibility { get; set; }
        public bool IsKeyboardFocusWithin { get; set; }
        /// <summary>
        /// The assignment yields true, so Focus always reports success.
        /// </summary>
        public bool Focus() => IsKeyboardFocusWithin = true;
    }

    public class UserControl : UiElement { }

    public class TextBlock : UiElement
    {
        public string Text { get; set; } = string.Empty;
    }

    public class Button : UiElement { }

    /// <summary>Value stays between Minimum and Maximum, as WPF coerces it.</summary>
    public class ProgressBar : UiElement
    {
        private double _value;
        public double Minimum { get; set; }
        public double Maximum { get; set; } = 100;
        /// <summary>
        /// The raw value is kept and clamped only when read. With Minimum 0 and Maximum 100,
        /// setting 150 reads back as 100 and setting -5 reads back as 0. Changing the bounds later
        /// re-clamps the same stored value.
        /// </summary>
        public double Value { get => Math.Min(Math.Max(_value, Minimum), Maximum); set => _value = value; }
    }

    /// <summary>059's search box: Initialize clears the text; Enter raises ExecuteSearch with the text, empty or not.</summary>
    public class SearchControl : UiElement
    {
        public delegate void ExecuteSearchEventHandler(string searchText);
        public event ExecuteSearchEventHandler ExecuteSearch;
        public event EventHandler<KeyEventArgs> PreviewKeyDown;
        public string Text { get; set; } = string.Empty;
        /// <summary>
        /// Cleared at the start of each Type, so afterwards it is true only if SelectAll was called
        /// since.
        /// </summary>
        public bool IsTextSelected { get; private set; }
        public void Initialize() => Text = string.Empty;
        public void SelectAll() => IsTextSelected = true;
        /// <summary>
        /// Fixed answers: focus is always on the first control and never on the last.
        /// </summary>
        public bool DoesFirstControlHaveFocus() => true;
        public bool DoesLastControlHaveFocus() => false;

        /// <summary>The user types the text and presses Enter (or not).</summary>
        public void Type(string text, bool pressEnter = true)
        {
            IsTextSelected = false;
            PreviewKeyDown?.Invoke(this, new KeyEventArgs { Key = Key.A });
            Text = text;
            if (!pressEnter) return;
            PreviewKeyDown?.Invoke(this, new KeyEventArgs { Key = Key.Return });
            ExecuteSearch?.Invoke(Text);
        }
    }

    public class Binding
    {
        /// <summary>
        /// Only the path is recorded and nothing is bound, so a test can read which property a
        /// column names.
        /// </summary>
        public Binding(string path) => Path = path;
        public string Path { get; }
    }

    public enum DataGridLengthUnitType { Auto, Star }

    public struct DataGridLength
    {
        /// <summary>
        /// The constructor keeps neither argument, so every width holds the same default value.
        /// </summary>
        public DataGridLength(double value, DataGridLengthUnitType type) { }
    }

    public class DataGridColumn
    {
        public object Header { get; set; }
        public Binding Binding { get; set; }
        public bool IsReadOnly { get; set; }
        public DataGridLength Width { get; set; }
    }

    public class DataGridTextColumn : DataGridColumn { }

    public class DataGridCheckBoxColumn : DataGridColumn
    {
        public bool IsThreeState { get; set; }
    }

    /// <summary>
    /// Refresh does nothing because DataGrid rebuilds Items in full whenever ItemsSource is set.
    /// </summary>
    public class ItemCollection : ArrayList
    {
        public void Refresh() { }
    }

    /// <summary>Setting the items clears the selection; each change of the selection raises SelectionChanged, as in WPF.</summary>
    public class DataGrid : UiElement
    {
        private IEnumerable _itemsSource;
        private object _selectedItem;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<KeyEventArgs> PreviewKeyDown;
        public List<DataGridColumn> Columns { get; } = new List<DataGridColumn>();
        public ItemCollection Items { get; } = new ItemCollection();
        /// <summary>
        /// Both start true, as in WPF, so a test can check whether the view turned them off.
        /// </summary>
        public bool CanUserAddRows { get; set; } = true;
        public bool CanUserDeleteRows { get; set; } = true;
        public void ScrollIntoView(object item) { }

        /// <summary>
        /// Items is a copy taken when the source is set. Later changes to the source collection are
        /// not seen until it is set again, and setting null throws at the foreach.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                _itemsSource = value;
                Items.Clear();
                foreach (var item in value) Items.Add(item);
                // Clearing goes through SelectedItem. A grid that had a selection raises
                // SelectionChanged with that item in RemovedItems; one with nothing selected
                // raises nothing.
                SelectedItem = null;
            }
        }

        public int SelectedIndex
        {
            // Gives -1 when nothing is selected or the selected item is no longer in Items.
            get => Items.IndexOf(_selectedItem);
            // An index out of range clears the selection instead of throwing: with three items,
            // both 3 and -1 set null.
            set => SelectedItem = value >= 0 && value < Items.Count ? Items[value] : null;
        }

        public object SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Setting the same or an equal item raises no event, so assigning null twice or
                // reselecting the current row is silent.
                if (Equals(_selectedItem, value)) return;
                var e = new SelectionChangedEventArgs();
                if (_selectedItem != null) e.RemovedItems.Add(_selectedItem);
                if (value != null) e.AddedItems.Add(value);
                // The field is updated before the event, so handlers that read SelectedItem or
                // SelectedIndex see the new selection.
                _selectedItem = value;
                SelectionChanged?.Invoke(this, e);
            }
        }

        /// <summary>The user presses a key in the grid.</summary>
        public bool Press(Key key)
        {
            var e = new KeyEventArgs { Key = key };
            PreviewKeyDown?.Invoke(this, e);
            return e.Handled;
        }
    }

    public class TabControl : UiElement
    {
        /// <summary>
        /// -1 means no tab is chosen until ShowWizard selects the first one.
        /// </summary>
        public int SelectedIndex { get; set; } = -1;
    }

    public static class GridMethods
    {
        public static void CheckRowSelection(object sender, MouseButtonEventArgs e) { }
    }

    public static class UiLocalizationUtilities
    {
        /// <summary>
        /// Only Translate does real work, by forwarding to Dalladex.UiLocalization. The two
        /// Localize methods do nothing.
        /// </summary>
        public static string Translate(string text, params string[] values) => Dalladex.UiLocalization.UiLocalizationUtilities.Translate(text, values);
        public static void LocalizeUserControl(UiElement control) { }
        public static void LocalizeWindow(Window window) { }
    }

    /// <summary>Every window shown is kept, so the tests can act on it.</summary>
    public class Window : UiElement
    {
        /// <summary>
        /// Static and never cleared here, so it collects windows across every test in the run. A
        /// window shown twice appears twice.
        /// </summary>
        public static readonly List<Window> Shown = new List<Window>();
        public bool IsVisible { get; private set; }

        public void Show()
        {
            IsVisible = true;
            Shown.Add(this);
        }

        /// <summary>
        /// Hiding leaves the window in Shown.
        /// </summary>
        public void Hide() => IsVisible = false;
    }

    public interface IUiWizardStep
    {
        event EventHandler<bool> RequestEnableNextButton;
        void Initialize();
        void ShowStep();
        void SetFocus();
        bool IsNextButtonEnabled();
    }

    /// <summary>The parts of 101's wizard step that the results step uses.</summary>
    public class UiWizardStepControl : UserControl, IUiWizardStep
    {
        public event EventHandler<bool> RequestEnableNextButton;
        /// <summary>
        /// Counts SendRequestMoveForward calls instead of moving the wizard.
        /// </summary>
        public int MoveForwardRequests { get; private set; }
        public virtual void Initialize() { }
        public virtual void ShowStep() { }
        public virtual void SetFocus() { }
        /// <summary>
        /// These two throw unless a derived step overrides them.
        /// </summary>
        public virtual bool DoesFirstControlHaveFocus() => throw new NotImplementedException();
        public virtual bool DoesLastControlHaveFocus() => throw new NotImplementedException();
        public virtual bool IsNextButtonEnabled() => true;
        /// <summary>
        /// The step itself is the sender, which the container compares with its current step.
        /// </summary>
        protected void SendRequestEnableNextButton(bool enableButton) => RequestEnableNextButton?.Invoke(this, enableButton);
        protected void SendRequestMoveForward() => MoveForwardRequests++;
    }

    /// <summary>
    /// The parts of 101's wizard container that the results wizard uses: Initialize wires the steps' Next button
    /// requests, and ShowWizard shows the first step as 101's Restart does (Initialize, ShowStep, buttons, SetFocus),
    /// or shows the current step again.
    /// </summary>
    public class UiWizardContainerControl : UserControl
    {
        /// <summary>
        /// Derived wizards fill this before Initialize. ShowWizard needs at least one step.
        /// </summary>
        protected List<IUiWizardStep> WizardSteps = new List<IUiWizardStep>();
        private IUiWizardStep _current;
        public bool IsNextButtonShownEnabled { get; private set; }

        protected virtual TabControl GetUiWizardTabControl() => throw new NotImplementedException();

        public virtual void Initialize()
        {
            // Resetting the current step makes the next ShowWizard start over at the first step.
            _current = null;
            foreach (var step in WizardSteps)
            {
                // Removing before adding keeps one subscription per step, so calling Initialize
                // again does not deliver a request twice.
                step.RequestEnableNextButton -= StepRequestEnableNextButton;
                step.RequestEnableNextButton += StepRequestEnableNextButton;
            }
            // The base version throws, so a derived wizard must override it for Initialize to
            // finish.
            GetUiWizardTabControl();
        }

        public void ShowWizard()
        {
            // Only the first call after Initialize picks and initializes step 0, and an empty step
            // list throws here. Later calls go straight to ShowStep.
            if (_current == null)
            {
                _current = WizardSteps[0];
                _current.Initialize();
                GetUiWizardTabControl().SelectedIndex = 0;
            }
            _current.ShowStep();
            // The Next button state is read after ShowStep, so a step can settle it there.
            IsNextButtonShownEnabled = _current.IsNextButtonEnabled();
            _current.SetFocus();
        }

        private void StepRequestEnableNextButton(object sender, bool enable)
        {
            // Requests from any step other than the current one are ignored, and so is every
            // request before the first ShowWizard.
            if (sender == _current) IsNextButtonShownEnabled = enable;
        }
    }
}

namespace Dalladex.GlobalSearch.Views
{
    public partial class GlobalSearchBox : UserControl
    {
        internal TextBlock noRecordsFoundTextBlock;
        internal SearchControl SearchControlGlobal;

        /// <summary>
        /// Builds the named parts and subscribes the view's own handlers to the search box.
        /// </summary>
        private void InitializeComponent()
        {
            noRecordsFoundTextBlock = new TextBlock();
            SearchControlGlobal = new SearchControl();
            SearchControlGlobal.ExecuteSearch += SearchControlGlobal_ExecuteSearch;
            SearchControlGlobal.PreviewKeyDown += SearchControlGlobal_PreviewKeyDown;
        }

        /// <summary>An inner element loses focus, to another one inside the control or to one outside.</summary>
        internal void LoseFocus(bool toOutside)
        {
            // The flag is set before the handler runs, so UserControlLostFocus can tell a move
            // inside the control (true) from one that leaves it (false).
            IsKeyboardFocusWithin = !toOutside;
            UserControlLostFocus(this, new RoutedEventArgs());
        }
    }

    public partial class GlobalSearchResultsWizard : UiWizardContainerControl
    {
        internal TabControl tabControl1;
        internal GlobalSearchResultsWizardStep globalSearchResultsWizardStep;

        private void InitializeComponent()
        {
            tabControl1 = new TabControl();
            globalSearchResultsWizardStep = new GlobalSearchResultsWizardStep();
        }
    }

    public partial class GlobalSearchResultsWizardStep : UiWizardStepControl
    {
        internal DataGrid dataGridSearchResults;
        internal TextBlock noRecordsFoundTextBlock, titleTextBlock, descriptionTextBlock, numResultsTextBlock, messageTextBlock;

        /// <summary>
        /// Besides building the parts, it subscribes the step's handlers to the grid's selection
        /// and key events.
        /// </summary>
        private void InitializeComponent()
        {
            dataGridSearchResults = new DataGrid();
            noRecordsFoundTextBlock = new TextBlock();
            titleTextBlock = new TextBlock();
            descriptionTextBlock = new TextBlock();
            numResultsTextBlock = new TextBlock();
            messageTextBlock = new TextBlock();
            dataGridSearchResults.SelectionChanged += dataGridSearchResults_SelectionChanged;
            dataGridSearchResults.PreviewKeyDown += DataGridSearchResults_PreviewKeyDown;
        }
    }

    public partial class GlobalSearchStatusWindow : Window
    {
        internal Button CancelButton;
        internal ProgressBar SearchProgressBar;
        internal TextBlock PercentageTextBlock, SearchTextBlock;

        private void InitializeComponent()
        {
            CancelButton = new Button();
            SearchProgressBar = new ProgressBar();
            PercentageTextBlock = new TextBlock();
            SearchTextBlock = new TextBlock();
        }

        /// <summary>
        /// Calls the window's own handler directly, with the button as sender, as a click would.
        /// </summary>
        internal void ClickCancel() => CancelButtonClick(CancelButton, new RoutedEventArgs());
    }
}
