using System.Windows;
using System.Windows.Input;
using Dalladex.Desktop.Common;
using Dalladex.UiLocalization;
using Dalladex.UiWizard;

namespace Dalladex.GlobalSearch.Views
{
	/// <summary>Interaction logic for GlobalSearchBox.xaml</summary>
	/// <seealso cref="System.Windows.Controls.UserControl" />
	/// <seealso cref="Dalladex.Desktop.Common.IVb6CompatWpfControl" />
	public partial class GlobalSearchBox : IVb6CompatWpfControl
	{
	    /// <summary>Initializes a new instance of the <see cref="GlobalSearchBox"/> class.</summary>
	    public GlobalSearchBox()
		{
			// Localization runs after InitializeComponent because it walks the named elements that
			// InitializeComponent creates.
			InitializeComponent();
            UiLocalizationUtilities.LocalizeUserControl(this);
            // The "no records" message starts collapsed so it only appears after a search reports
            // no match.
            ShowErrorMessage(false);
        }

		/// <summary>Initializes this instance.</summary>
		public void Initialize()
		{
		    SearchControlGlobal.Initialize();
            ShowErrorMessage(false);
		}

		/// <summary>Shows the error message.</summary>
		public void ShowErrorMessage(bool show)
		{
			// Collapsed rather than Hidden, so the empty second row takes no height while the
			// message is off.
			noRecordsFoundTextBlock.Visibility = (show) ? Visibility.Visible : Visibility.Collapsed;

			if (show)
			{
			    // On a failed search, focus returns to the box and the text is selected so the
			    // next keystroke replaces it.
			    SearchControlGlobal.Focus();
			    SearchControlGlobal.SelectAll();
			}
		}

		/// <summary>Executes the search.</summary>
		public event ExecuteSearchDelegate ExecuteSearch;

		/// <summary>Called when [executeSearch].</summary>
		/// <param name="searchText"></param>
		private void OnExecuteSearch(string searchText)
		{
		    // With no subscriber or an empty search text, no search is raised at all.
		    if (ExecuteSearch == null || string.IsNullOrEmpty(searchText))
		    {
                return;
            }

			ExecuteSearch(searchText);
		}

		/// <summary>Does the first control have focus.</summary>
		/// <returns></returns>
		public bool DoesFirstControlHaveFocus()
		{
		    return SearchControlGlobal.DoesFirstControlHaveFocus();
		}

        ///<summary>Does the last control have focus.</summary>
		/// <returns></returns>
		public bool DoesLastControlHaveFocus()
		{
		    return SearchControlGlobal.DoesLastControlHaveFocus();
		}

        #region Event Handlers

        /// <summary>Handles the LostFocus event of the user control.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void UserControlLostFocus(object sender, RoutedEventArgs e)
        {
	        // LostFocus bubbles up from inner elements, so the message is kept while focus only
	        // moves inside this control.
	        if (IsKeyboardFocusWithin)
	        {
	            return;
	        }

	        ShowErrorMessage(false);
        }

        /// <summary>Handles the ExecuteSearch event of the SearchControlGlobal control.</summary>
        /// <param name="searchText">The search text.</param>
        private void SearchControlGlobal_ExecuteSearch(string searchText)
        {
            // The old "no records" message is cleared before the new search runs; the host shows
            // it again if this search also finds nothing.
            ShowErrorMessage(false);
            OnExecuteSearch(searchText);
        }

        /// <summary>Handles the PreviewKeyDown event of the SearchControlGlobal control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="KeyEventArgs"/> instance containing the event data.</param>
        private void SearchControlGlobal_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Any key press in the box clears the message, so it never stays visible next to
            // edited text.
            ShowErrorMessage(false);
        }

        #endregion

        #region Interface Delegates

        /// <summary>Represents the method that handles a search request.</summary>
        /// <param name="searchText">The search text.</param>
        public delegate void ExecuteSearchDelegate(string searchText);

        #endregion
    }
}
