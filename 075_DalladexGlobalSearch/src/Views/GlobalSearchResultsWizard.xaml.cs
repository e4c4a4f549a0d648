using System.Collections.Generic;
using System.Windows.Controls;
using Dalladex.GlobalSearch.Models;
using Dalladex.GlobalSearch.ViewModels;
using Dalladex.UiWizard;

namespace Dalladex.GlobalSearch.Views
{
	/// <summary>Interaction logic for GlobalSearchResultsWizard.xaml</summary>
	/// <seealso cref="Dalladex.UiWizard.UiWizardContainerControl" />
	/// <seealso cref="System.Windows.Markup.IComponentConnector" />
	public partial class GlobalSearchResultsWizard
	{
		/// <summary>Initializes a new instance of the <see cref="GlobalSearchResultsWizard"/> class.</summary>
		public GlobalSearchResultsWizard()
		{
			InitializeComponent();
		}

		/// <summary>Initializes this instance.</summary>
		public override void Initialize()
		{
		    // The step list has to be set before base.Initialize, which works from WizardSteps.
		    WizardSteps = new List<IUiWizardStep>
		    {
		        globalSearchResultsWizardStep
		    };

		    base.Initialize();
        }

		/// <summary>Gets the UI wizard tab control.</summary>
		/// <returns></returns>
		protected override TabControl GetUiWizardTabControl()
		{
			return tabControl1;
		}

        /// <summary>Loads the records.</summary>
        /// <param name="searchResults">The search results.</param>
        public void LoadRecords(GlobalSearchResultsList searchResults)
        {
            // Loading goes straight to the single step, which rebuilds its view model and grid
            // from these results.
            globalSearchResultsWizardStep.LoadRecords(searchResults);
        }

        /// <summary>Gets the selected record.</summary>
        /// <returns></returns>
        public GlobalSearchResult GetSelectedRecord()
        {
            // Returns the step's choice; with exactly one result that result is returned even when
            // nothing is selected.
            return globalSearchResultsWizardStep.GetSelectedRecord();
        }
    }
}
