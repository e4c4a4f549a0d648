using System.Collections.ObjectModel;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    /// <summary>
    /// View model of the load filter dialog: the stored filters and the one chosen.
    /// </summary>
    public class LoadFilterViewModel : ViewModelBase
    {
        private readonly LoadFilter _loadFilter;

        public ObservableCollection<FilterData> Filters { get; set; }

        public FilterData SelectedFilter { get; set; }

        public LoadFilterViewModel(LoadFilter loadFilter)
        {
            _loadFilter = loadFilter;
            Filters = new ObservableCollection<FilterData>();
        }

        /// <summary>
        /// The filter chosen in the dialog, or null when none was.
        /// </summary>
        public FilterData GetLoadFilter()
        {
            return SelectedFilter;
        }
    }
}
