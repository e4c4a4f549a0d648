/*
 * One row of lookup results, held as plain string properties: a primary key, four lookup field
 * values, eight log field values, a selection flag and the DataRow the row came from. The
 * constants name those properties as text, so grid columns can bind to them by path, as the search
 * results wizard step does when it builds its columns.
 */
using System.Data;

namespace Dalladex.RecordLookup.ViewModels
{
    public class SearchResult
    {
        /// <summary>
        /// Each constant must equal its property name exactly. If a property is renamed and its
        /// constant is not, a binding built from the constant finds nothing and the column just
        /// shows empty cells.
        /// </summary>
        public const string PrimaryKeyColumn = "PrimaryKey";
        public const string SelectedColumn = "Selected";
        public const string RecordLookupField1Column = "RecordLookupField1";
        public const string RecordLookupField2Column = "RecordLookupField2";
        public const string RecordLookupField3Column = "RecordLookupField3";
        public const string RecordLookupField4Column = "RecordLookupField4";
        public const string LogField1Column = "LogField1";
        public const string LogField2Column = "LogField2";
        public const string LogField3Column = "LogField3";
        public const string LogField4Column = "LogField4";
        public const string LogField5Column = "LogField5";
        public const string LogField6Column = "LogField6";
        public const string LogField7Column = "LogField7";
        public const string LogField8Column = "LogField8";

        public SearchResult()
        {
            
        }

        /// <summary>
        /// The wizard step's selection handler sets this to true or false, and the step's read-only
        /// check box column displays it.
        /// </summary>
        public bool Selected { get; set; }

        public string PrimaryKey { get; set; }
        public string RecordLookupField1 { get; set; }
        public string RecordLookupField2 { get; set; }
        public string RecordLookupField3 { get; set; }
        public string RecordLookupField4 { get; set; }
        public string LogField1 { get; set; }
        public string LogField2 { get; set; }
        public string LogField3 { get; set; }
        public string LogField4 { get; set; }
        public string LogField5 { get; set; }
        public string LogField6 { get; set; }
        public string LogField7 { get; set; }
        public string LogField8 { get; set; }

        /// <summary>
        /// The Vb6SearchResult copy constructor does not carry this value over.
        /// </summary>
        public DataRow SourceDataRow { get; set; }
    }
}
