using System.Collections.ObjectModel;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.Models.DataAcess;

namespace Dalladex.Database.FormEditor.ViewModels.Template
{
    /// <summary>
    /// The layout as the editor holds it: one ColumnData per field plus the drop-down lists and the
    /// record view options. Adapter converts it to and from RecordView.
    /// </summary>
    public class CommonData
    {
        public ObservableCollection<ColumnData> ColumnDataList { get; set; }

        public ObservableCollection<DropDownListData> DropDownListDataList { get; set; }

        public JDOColumnAttributesList.BoundingBox PreviewBounds { get; set; }

        public bool ShowDesignPreview { get; set; }

        public bool UseDefaultPositions { get; set; }

        public int RecordsPerPageData { get; set; }

        public ObservableCollection<FilterData> FilterDataList { get; set; }
    }
}
