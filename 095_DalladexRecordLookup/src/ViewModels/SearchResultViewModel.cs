/*
 * Carries what the search results wizard step displays: heading texts, the result rows, the
 * configured search and log fields, and the add-new button's caption and visibility.
 */
using System.Collections.Generic;
using System.Data;
using Dalladex.RecordLookup.Settings;
namespace Dalladex.RecordLookup.ViewModels
{
    public class SearchResultViewModel
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public RecordLookupSettings.UsageOptions Usage { get; set; }

        public List<SearchResult> SearchResultsList { get; private set; }

        public DataTable SearchResultsTable { get; set; }

        /// <summary>
        /// The wizard step reads entries 0 to 3 of SearchFields and entries 0 to 7 of LogFields, so
        /// both collections need at least that many items.
        /// </summary>
        public RecordLookupFieldCollection SearchFields { get; set; }

        public RecordLookupFieldCollection LogFields { get; set; }

        public string AddNewButtonText { get; set; }

        public bool ShowAddNewButton { get; set; }

        public SearchResultViewModel()
        {
            // The list has a private setter, so it starts empty rather than null and callers fill
            // it instead of replacing it.
            SearchResultsList = new List<SearchResult>();
            SearchResultsTable = new DataTable();
        }
    }
}
