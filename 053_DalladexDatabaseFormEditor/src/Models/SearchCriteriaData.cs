namespace Dalladex.Database.FormEditor.Models
{
    /// <summary>
    /// What the record search looks for: the field (blank for all fields), how the text must
    /// match and whether case counts.
    /// </summary>
    public class SearchCriteriaData
    {
        public string DatabaseField { get; set; }

        public string Match { get; set; }

        public bool MatchCase { get; set; }
    }
}
