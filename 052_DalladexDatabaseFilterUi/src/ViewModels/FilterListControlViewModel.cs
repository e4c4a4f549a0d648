using System.Collections.Generic;
using SyneRa;
using Dalladex.Database.FilterUi.Controllers;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Filters;
using Dalladex.VeldaVio.Transactions;

namespace Dalladex.Database.FilterUi.ViewModels
{
    /// <summary>
    /// Holds the named filters of one card source. RefreshFilterList replaces the list object, so a
    /// FilterList reference taken earlier goes stale after any call that may refresh.
    /// </summary>
    public class FilterListControlViewModel
    {
        private List<RecordFilter> _filterList;
        private List<DalladexSchemaColumn> _columnList; //Filters can use any column, regardless of display status, which is why it's necessary for the client to know all of the source's columns
        private int _cardSourceId;
        private int _userId;

        public List<RecordFilter> FilterList { get { return _filterList; } }

        public bool InWizard { get; internal set; }


        /// <summary>
        /// Leaves the source and user IDs at zero and the column list null; only the filter list is
        /// set, so lookups and Count checks do not throw.
        /// </summary>
        public FilterListControlViewModel()
        {
            _filterList = new List<RecordFilter>();
        }

        /// <param name="cardSourceId">The source ID of the data source to operate over.</param>
        public FilterListControlViewModel(int cardSourceId, int userId, List<DalladexSchemaColumn> columnList, bool inWizard)
        {
            _cardSourceId = cardSourceId;
            _userId = userId;
            _columnList = columnList;
            InWizard = inWizard;

            // Constructing with a source ID loads the filters from the server straight away.
            RefreshFilterList();
        }


        /// <summary>
        /// Returns the filter associated with the specified name. Will return null if nothing was found.
        /// </summary>
        public RecordFilter GetFilterByName(string name)
        {
            if (_filterList == null || string.IsNullOrEmpty(name)) {
                return null;
            }

            // Names match ordinally and case-sensitively; if two filters share a name, the first
            // in list order is returned.
            foreach (RecordFilter filter in _filterList) {
                if (string.Equals(filter.Name, name)) {
                    return filter;
                }
            }

            return null;
        }


        /// <summary>
        /// Adds a new filter to the selected display group. Prompts the user for a name, does not allow the same name to be used twice. Returns false if the user cancels.
        /// </summary>
        public bool AddNewFilter(out RecordFilter addedFilter)
        {
            bool result = FilterUiController.AddNewFilter(_cardSourceId, _userId, _columnList, out addedFilter);
            if (result) {
                _filterList.Add(addedFilter);
            }
            return result;
        }

        /// <summary>
        /// Deletes the filter at the specified index in the list. Returns false if the user cancels.
        /// </summary>
        public bool DeleteFilter(int index, out bool noObjectFound)
        {
            noObjectFound = false;
            if (index < 0 || index >= _filterList.Count) {
                return false;
            }

            // The local entry is removed only when the controller reports success, so the list
            // follows the server without a full reload.
            bool result = DeleteFilter(_filterList[index], out noObjectFound);
            if (result) {
                _filterList.RemoveAt(index);
            }
            return result;
        }


        public bool DeleteFilter(RecordFilter filter, out bool noObjectFound)
        {
            noObjectFound = false;
            if (filter == null) {
                return false;
            }
            bool result = FilterUiController.DeleteFilter(filter, _cardSourceId, _userId, out noObjectFound);
            // A filter missing on the server means the local list is out of date, so it is
            // reloaded.
            if (noObjectFound) {
                RefreshFilterList();
            }
            return result;
        }

        /// <summary>
        /// Edits the filter at the specified index in the list. Returns false if the user cancels the edit.
        /// </summary>
        public bool EditFilter(int index, out bool noObjectFound)
        {
            noObjectFound = false;
            if (index < 0 || index >= _filterList.Count) {
                return false;
            }

            // The edit works on a deep copy, so a cancelled or failed edit leaves the listed
            // filter untouched.
            RecordFilter recordFilter =  _filterList[index].DeepClone();

            bool result = FilterUiController.EditFilter(ref recordFilter, _cardSourceId, _userId, out noObjectFound, _columnList);
            if (result) {
                // Another copy is stored so the list entry shares no state with the instance the
                // controller edited.
                _filterList[index] = recordFilter.DeepClone();
            }
            if (noObjectFound) {
                RefreshFilterList();
            }
            return result;
        }

        public void RefreshFilterList()
        {
            // Every loaded filter goes through CorrectValueTypes before any caller sees the list.
            _filterList = VeldaVioDataManager.Instance().GetRecordFilterListForCardSource(_cardSourceId);
            foreach (var f in _filterList)
            {
                f.CorrectValueTypes();
            }
        }
    }
}
