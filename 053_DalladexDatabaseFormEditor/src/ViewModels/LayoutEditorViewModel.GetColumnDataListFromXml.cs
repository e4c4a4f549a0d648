using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.ViewModels.Template;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel
    {
        /// <summary>
        /// Take a FormEditor XML from file and convert it to <see cref="ColumnData"/> collection
        /// and returns result.
        /// </summary>
        /// <param name="filePath"> Path of the XML file.</param>
        /// <returns>An instance of <see cref="ObservableCollection{ColumnData}"/>.</returns>
        public ObservableCollection<ColumnData> GetColumnDataListFromXml(string filePath)
        {
            // Field sizes from the file are normalized before the layout is used.
            var columnDataList = Adapter.ConvertToCommonData(
                GetRecordViewFromXml(filePath))
                .ColumnDataList;

            foreach (var item in columnDataList)
            {
                // Any height under 25 becomes 50, so fields stay tall enough to select; a width of
                // exactly 0 becomes 300, while other small widths are kept.
                if (item.Height < 25)
                {
                    item.Height = 50;
                }

                if (item.Width == 0)
                {
                    item.Width = 300;
                }
            }

            return columnDataList;
        }

        /// <summary>
        /// Takes a FormEditor XML from file and deserialize it. 
        /// </summary>
        /// <param name="filePath"> Path of the XML file.</param>
        /// <returns>An instance of <see cref="RecordView"/>.</returns>
        public RecordView GetRecordViewFromXml(string filePath)
        {
            // A missing file gives a layout with no fields.
            if (!File.Exists(filePath))
            {
                return Adapter.ConvertToRecordView(new CommonData
                {
                    ColumnDataList = DataAdapter.GetColumnDataList(),
                    DropDownListDataList = new ObservableCollection<DropDownListData>()
                });
            }

            var serializer = new XmlSerializer(typeof(RecordView));
            // If deserialization throws, Close is skipped and the reader stays open.
            TextReader reader = new StreamReader(filePath);
            var recordViewItem = (RecordView)serializer.Deserialize(reader);

            reader.Close();
            return recordViewItem;
        }

        /// <summary>
        /// Serializes the layout, its fields and drop-down lists, to a FormEditor XML file, the
        /// counterpart of <see cref="GetRecordViewFromXml"/>.
        /// </summary>
        /// <param name="filePath"> Path of the XML file.</param>
        public void SaveRecordViewToXml(string filePath)
        {
            var recordView = Adapter.ConvertToRecordView(new CommonData
            {
                ColumnDataList = ColumnDataList,
                DropDownListDataList = DropDownListDatas ?? new ObservableCollection<DropDownListData>()
            });

            var serializer = new XmlSerializer(typeof(RecordView));
            using (TextWriter writer = new StreamWriter(filePath))
            {
                serializer.Serialize(writer, recordView);
            }
        }
    }
}
