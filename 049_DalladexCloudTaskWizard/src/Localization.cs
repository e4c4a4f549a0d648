using Dalladex.UiLocalization;

namespace Dalladex.Cloud.TaskWizard
{
    /// <summary>
    /// Captions of the cloud task wizards; they are translated when they are handed out.
    /// </summary>
    public static class Localization
    {
        public const string RecordsFoundCaption = "Records found: <ST>";
        public const string TotalRecordsCaption = "Total records: <ST>";

        /// <summary>
        /// The count under the search box: the rows that passed the filter, or all rows.
        /// </summary>
        public static string GetRecordsFoundCaption(int recordCount, bool wasFilterPassed)
        {
            return (wasFilterPassed ? RecordsFoundCaption : TotalRecordsCaption).Translate(recordCount.ToString());
        }
    }
}
