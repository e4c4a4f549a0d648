using System.Collections.ObjectModel;

namespace Dalladex.Database.FormEditor.Models
{
    /// <summary>
    /// A record filter: its name and its rows, each a condition on a field.
    /// </summary>
    public class FilterData
    {
        public string FilterName { get; set; }

        public ObservableCollection<FilterRow> FilterRows { get; set; }
    }
}
