using System.Collections.ObjectModel;
using System.Xml.Serialization;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.ViewModels.Template.VbDropDownListsData;

namespace Dalladex.Database.FormEditor.ViewModels.Template
{
    /// <summary>
    /// The stored record layout (the form editor's XML file): the column attributes, the drop-down
    /// lists, the preview bounds and the record view options.
    /// </summary>
    [XmlRoot("RecordView")]
    public class RecordView
    {
        public JDOColumnAttributesList.JDOColumnAttributesList JDOColumnAttributesList { get; set; }

        public JDOColumnAttributesList.BoundingBox PreviewBounds { get; set; }

        public VbDropDownLists VbDropDownLists { get; set; }

        public bool ShowDesignPreview { get; set; }

        public bool UseDefaultPositions { get; set; }

        public int RecordsPerPage { get; set; }

        public ObservableCollection<FilterData> FilterDataList { get; set; }
    }
}
