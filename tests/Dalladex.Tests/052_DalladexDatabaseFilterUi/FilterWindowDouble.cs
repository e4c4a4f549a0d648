// Stands in for WPF (windows, the controls the filter XAML names, message boxes, window localization and the parts of
// FilterWindow and FilterControl that their XAML generates), which does not run under Mono: the tests compile 052's
// filter window, filter control, view models and controller against it, and the double plays the user.
using System;
using System.Collections;
using System.Collections.Generic;
using Dalladex.Database.FilterUi.ViewModels;
using Dalladex.Database.FilterUi.Views;

namespace Dalladex.Database.FilterUi
{
    /// <summary>
    /// Mirrors WPF's three visibility states so code that sets Visibility compiles against the
    /// double.
    /// </summary>
    public enum Visibility { Visible, Hidden, Collapsed }

    public class RoutedEventArgs
    {
        public object OriginalSource { get; set; }
        public bool Handled { get; set; }
    }

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Each event args object starts with its own empty AddedItems list. ChooseLink fills it
        /// with the chosen pair before raising the handler.
        /// </summary>
        public IList AddedItems { get; } = new ArrayList();
    }

    public class UiElement
    {
        public Visibility Visibility { get; set; }
        public bool IsEnabled { get; set; } = true;
        public object DataContext { get; set; }
        /// <summary>
        /// IsFocused is set only by Focus and is never reset to false, so it shows whether focus
        /// was ever asked for, not whether the element holds it now.
        /// </summary>
        public bool IsFocused { get; private set; }
        public bool Focus() => IsFocused = true;
    }

    public class TextBox : UiElement
    {
        public string Text { get; set; }
        public void SelectAll() { }
    }

    /// <summary>
    /// TextBlock derives from TextBox here, so a TextBlock carries Text and SelectAll just as a
    /// TextBox does.
    /// </summary>
    public class TextBlock : TextBox { }
    public class Label : UiElement { }
    public class Grid : UiElement { }
    public class Button : UiElement { }
    public class Hyperlink : UiElement { }
    public class ComboBox : UiElement { }
    public class UserControl : UiElement { }

    public class RadioButton : UiElement
    {
        public object Content { get; set; }
        public bool? IsChecked { get; set; }
    }

    public class DataGrid : UiElement
    {
        public void BeginEdit(RoutedEventArgs e) { }
    }

    /// <summary>
    /// Deriving from Controllers.Window gives DalladexWindow its Title, its DialogResult and a
    /// ShowDialog that can be overridden.
    /// </summary>
    public class DalladexWindow : Controllers.Window { }

    public interface IVb6CompatWpfControl
    {
        bool DoesFirstControlHaveFocus();
        bool DoesLastControlHaveFocus();
    }

    public enum MessageBoxButton { OK }

    public static class MessageBox
    {
        /// <summary>
        /// Writes to the same Controllers.MessageBox.Shown list in the same "title: message" form,
        /// so messages from both namespaces can be read in one place.
        /// </summary>
        public static void Show(string message, string title, MessageBoxButton button) => Controllers.MessageBox.Shown.Add(title + ": " + message);
    }

    public static class UiLocalizationUtilities
    {
        public static string Translate(string text, params string[] values) => Dalladex.UiLocalization.UiLocalizationUtilities.Translate(text, values);
        /// <summary>
        /// Leaves the window untouched.
        /// </summary>
        public static void LocalizeWindow(Controllers.Window window) { }
    }
}

namespace Dalladex.Database.FilterUi.Controllers
{
    public class Window : UiElement
    {
        public string Title { get; set; }
        public bool? DialogResult { get; set; }
        /// <summary>
        /// Shows nothing and returns DialogResult as it stands, which is null unless something set
        /// it. The doubles below override this to act as the user first.
        /// </summary>
        public virtual bool? ShowDialog() => DialogResult;
        public void Hide() { }
    }

    public enum MessageBoxButton { OK, YesNo }

    public enum MessageBoxResult { None, OK, Yes, No }

    /// <summary>Records each message; the user answers Yes.</summary>
    public static class MessageBox
    {
        /// <summary>
        /// Shown is static, so it keeps every message recorded through either MessageBox, across
        /// all windows, until something clears it.
        /// </summary>
        public static readonly List<string> Shown = new List<string>();
        public static MessageBoxResult Show(string message, string title) => Show(message, title, MessageBoxButton.OK);

        public static MessageBoxResult Show(string message, string title, MessageBoxButton button)
        {
            Shown.Add(title + ": " + message);
            // Every box is answered Yes, whatever buttons were asked for, so a box shown with OK
            // also reports Yes.
            return MessageBoxResult.Yes;
        }
    }

    public static class UiLocalizationUtilities
    {
        public static string Translate(string text, params string[] values) => Dalladex.UiLocalization.UiLocalizationUtilities.Translate(text, values);
    }
}

namespace Dalladex.Database.FilterUi.Views
{
    public partial class FilterWindow
    {
        /// <summary>What the user does in the window; the window records the filter it was opened with.</summary>
        public static Action<FilterWindow> User;
        /// <summary>
        /// Static and shared by every FilterWindow: one entry is added for each ShowDialog call, in
        /// call order.
        /// </summary>
        public static readonly List<RecordFilter> Opened = new List<RecordFilter>();

        private TextBlock textBlockDescription;
        private Grid gridFilterName, gridQuickOptions;
        private TextBox textBoxFilterName;
        private RadioButton radioButtonAllRecords, radioButtonFilteredRecords;
        private Button buttonLoadFilter, buttonSaveFilter;
        internal FilterControl FilterControl1;

        private void InitializeComponent()
        {
            textBlockDescription = new TextBlock();
            gridFilterName = new Grid();
            gridQuickOptions = new Grid();
            textBoxFilterName = new TextBox();
            radioButtonAllRecords = new RadioButton();
            radioButtonFilteredRecords = new RadioButton();
            buttonLoadFilter = new Button();
            buttonSaveFilter = new Button();
            FilterControl1 = new FilterControl();
        }

        public override bool? ShowDialog()
        {
            // The control's Filter is recorded before User acts.
            Opened.Add(FilterControl1.Filter);
            // User must be set before any FilterWindow is shown. If it is null, this call throws
            // NullReferenceException.
            User(this);
            // Returns whatever DialogResult holds after User ran, or null if nothing set it.
            return DialogResult;
        }

        /// <summary>
        /// FilterName is write-only: setting it fills the filter name text box.
        /// </summary>
        internal string FilterName { set => textBoxFilterName.Text = value; }
        internal void ClickFilteredRecords()
        {
            // The radio states are switched before the handler runs, as a real click would leave
            // them, so ToggleFilterUi sees Filtered records checked.
            radioButtonAllRecords.IsChecked = false;
            radioButtonFilteredRecords.IsChecked = true;
            ToggleFilterUi(this, new RoutedEventArgs());
        }

        /// <summary>
        /// Each Click helper calls the window's own handler with the window as sender and fresh
        /// event args.
        /// </summary>
        internal void ClickOk() => ButtonOkClick(this, new RoutedEventArgs());
        internal void ClickCancel() => ButtonCancelClick(this, new RoutedEventArgs());
        internal void ClickLoadFilter() => ButtonLoadFilterClick(this, new RoutedEventArgs());
    }

    public partial class FilterControl
    {
        private DataGrid FilterCriteriaGrid;
        private TextBox SqlExpressionTextBox;
        private Label UseSqlExpressionLabel, UseQueryBuilderLabel;
        private Hyperlink ClearFilterHyperlink;

        private void InitializeComponent()
        {
            FilterCriteriaGrid = new DataGrid();
            SqlExpressionTextBox = new TextBox();
            UseSqlExpressionLabel = new Label();
            UseQueryBuilderLabel = new Label();
            ClearFilterHyperlink = new Hyperlink();
        }

        internal void ClickClearFilter() => ClearFilterClick(this, new RoutedEventArgs());

        /// <summary>Picks an operator in a row's Link combo, whose items are the CombineSource.</summary>
        internal void ChooseLink(JdoFilterCriteriaViewModel row, JdoFilterLogicalOperation operation)
        {
            // Searches a newly built CombineSource for the pair whose Value is the requested
            // operation.
            var item = new CombineSource().Find(pair => pair.Value == operation);
            // The row is updated before the event fires, as a bound combo would do it.
            row.LogicalOperation = item;
            // The event's source is a combo whose DataContext is the row, and AddedItems holds the
            // new pair. This lets OnConditionChanged tell which row changed and to what.
            var e = new SelectionChangedEventArgs { OriginalSource = new ComboBox { DataContext = row } };
            e.AddedItems.Add(item);
            OnConditionChanged(this, e);
        }
    }

    /// <summary>The user renames or deletes a saved filter (prompts that need WPF), then loads the first one.</summary>
    public class LoadFilterWindow : DalladexWindow
    {
        private readonly LoadFilterViewModel _viewModel;
        public LoadFilterWindow(LoadFilterViewModel viewModel) { _viewModel = viewModel; }
        public RecordFilter FilterToLoad { get; private set; }
        public bool ListModified { get; set; }

        public override bool? ShowDialog()
        {
            // ShowDialog reports the list as modified and loads the first saved filter. FilterList
            // must therefore hold at least one filter, or the indexing throws.
            ListModified = true;
            FilterToLoad = _viewModel.FilterList[0];
            return DialogResult = true;
        }
    }

    public class SaveFilterWindow : Controllers.Window
    {
        /// <summary>
        /// The view model is ignored. ShowDialog returns DialogResult, which stays null unless a
        /// caller sets it.
        /// </summary>
        public SaveFilterWindow(SaveFilterViewModel viewModel) { }
    }
}
