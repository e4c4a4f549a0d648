using System.Windows.Controls;
using System.Windows.Input;
using Dalladex.Desktop.Common;
using Dalladex.UiLocalization;

namespace Dalladex.Desktop.Wpf.Views
{
    /// <summary>
    /// A search box: Enter or the Search button raises ExecuteSearch with the typed text; with
    /// SearchOnKeyStrokes every change of the text raises it too (an empty text included, so a
    /// filter can show everything again).
    /// </summary>
    public partial class SearchControl : IVb6CompatWpfControl
    {
        public delegate void ExecuteSearchEventHandler(string searchText);

        public event ExecuteSearchEventHandler ExecuteSearch;

        public SearchControl()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeUserControl(this);
        }

        /// <summary>
        /// Whether each change of the text starts a search.
        /// </summary>
        public bool SearchOnKeyStrokes { get; set; }

        /// <summary>
        /// The search text.
        /// </summary>
        public string Text
        {
            get { return textBoxSearch.Text; }
        }

        /// <summary>
        /// Clears the search text.
        /// </summary>
        public void Initialize()
        {
            textBoxSearch.Clear();
        }

        public void SelectAll()
        {
            textBoxSearch.SelectAll();
        }

        public bool DoesFirstControlHaveFocus()
        {
            return textBoxSearch.IsKeyboardFocused;
        }

        public bool DoesLastControlHaveFocus()
        {
            return buttonSearch.IsKeyboardFocused;
        }

        private void OnExecuteSearch()
        {
            ExecuteSearch?.Invoke(textBoxSearch.Text);
        }

        private void SearchControlGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // Focus given to the control goes on to its text box.
            if (ReferenceEquals(e.NewFocus, this))
            {
                textBoxSearch.Focus();
            }
        }

        private void TextBoxSearchKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                OnExecuteSearch();
                e.Handled = true;
            }
        }

        private void TextBoxSearchTextChanged(object sender, TextChangedEventArgs e)
        {
            if (SearchOnKeyStrokes)
            {
                OnExecuteSearch();
            }
        }

        private void ButtonSearchClick(object sender, System.Windows.RoutedEventArgs e)
        {
            OnExecuteSearch();
        }
    }
}
