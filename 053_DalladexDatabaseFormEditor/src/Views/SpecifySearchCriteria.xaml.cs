/*
 * Exposes the search-criteria dialog's result by reading through to
 * SpecifySearchCriteriaViewModel: the incoming criteria go to the view model at construction, and
 * the OK flag and chosen field, match and case setting are read back from it on demand.
 */
using SyneRa;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Interaction logic for SpecifySearchCriteria.xaml
    /// </summary>
    public partial class SpecifySearchCriteria
    {
        /// <summary>
        /// Used to Hold SpecifySearchCriteriaViewModel.
        /// </summary>
        private readonly SpecifySearchCriteriaViewModel _specifySearchCriteriaViewModel;

        public bool IsOkPressed
        {
            get
            {
                // Holds no state of its own; the value is whatever the view model has when read.
                return _specifySearchCriteriaViewModel.IsOkPressed;
            }
        }

        public SearchCriteriaData SearchCriteriaData
        {
            get
            {
                // Built fresh on every read from the view model's current selections, so two reads
                // give separate objects and changes to the returned one never reach the dialog.
                return new SearchCriteriaData
                       {
                           DatabaseField = _specifySearchCriteriaViewModel.SelectedDatabaseField,
                           Match = _specifySearchCriteriaViewModel.SelectedMatche,
                           MatchCase = _specifySearchCriteriaViewModel.MatchCase,
                       };
            }
        }

        /// <summary>
        /// Overloaded Constructor.
        /// </summary>
        public SpecifySearchCriteria(SearchCriteriaData searchCriteriaData)
        {
            _specifySearchCriteriaViewModel = new SpecifySearchCriteriaViewModel(this, searchCriteriaData);
            InitializeComponent();

            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Form);
            UiLocalizationUtilities.LocalizeWindow(this);

            DataContext = _specifySearchCriteriaViewModel;
        }
    }
}
