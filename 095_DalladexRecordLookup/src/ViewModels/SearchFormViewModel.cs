/*
 * Holds the text and options that a search form is built from: a title and description, a barcode
 * column, four search columns and flags for masking, messages, blank fields and a skip button. The
 * constructor fills every column slot with a new ColumnAttributes, so callers can index
 * SearchColumnList[0] through [3] without null checks.
 */
using Dalladex.Database;
namespace Dalladex.RecordLookup.ViewModels
{
    /// <summary>
    /// ViewModel settings for the Search Fields wizard step
    /// </summary>
    public class SearchFormViewModel
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public ColumnAttributes BarcodeColumn { get; set; }

        public bool MaskBarcodeValue { get; set; }

        public ColumnAttributes[] SearchColumnList { get; set; }

        public bool ShowTooManyMatchesError { get; set; }

        public bool ShowNoRecordsFoundMessage { get; set; }

        public bool AllowBlankSearchFields { get; set; }

        public bool UseSearchFieldsOnly { get; set; }

        public bool AllRecordsOptionAvailable { get; set; }

        public bool ShowSkipButton { get; set; }

        public SearchFormViewModel()
        {
            BarcodeColumn = new ColumnAttributes();
            SearchColumnList = new ColumnAttributes[4];

            for (int i = 0; i < 4; i++)
            {
                SearchColumnList[i] = new ColumnAttributes();
            }

            // Blank search fields are allowed by default, while every other flag starts at false.
            AllowBlankSearchFields = true;
            UseSearchFieldsOnly = false;
        }
    }
}
