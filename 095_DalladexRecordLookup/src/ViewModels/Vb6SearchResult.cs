/*
 * Exposes a search result to COM clients. The fixed GUID keeps the class identity stable, and
 * because no class interface is generated, callers reach the class only through IVb6SearchResult.
 * The second constructor copies a SearchResult's key, selection flag and twelve field values, but
 * not its DataRow.
 */
using System.Runtime.InteropServices;

namespace Dalladex.RecordLookup.ViewModels
{
    [Guid("4C60F51E-921B-4AF3-A3D6-7318968EB733")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Vb6SearchResult : SearchResult, IVb6SearchResult
    {
        /// <summary>
        /// COM can create the class only through a public parameterless constructor.
        /// </summary>
        public Vb6SearchResult()
        {
        }

        public Vb6SearchResult(SearchResult searchResult)
        {
            // A null source leaves every property at its default instead of throwing.
            if (searchResult == null)
            {
                return;
            }

            PrimaryKey = searchResult.PrimaryKey;
            Selected = searchResult.Selected;
            RecordLookupField1 = searchResult.RecordLookupField1;
            RecordLookupField2 = searchResult.RecordLookupField2;
            RecordLookupField3 = searchResult.RecordLookupField3;
            RecordLookupField4 = searchResult.RecordLookupField4;
            LogField1 = searchResult.LogField1;
            LogField2 = searchResult.LogField2;
            LogField3 = searchResult.LogField3;
            LogField4 = searchResult.LogField4;
            LogField5 = searchResult.LogField5;
            LogField6 = searchResult.LogField6;
            LogField7 = searchResult.LogField7;
            LogField8 = searchResult.LogField8;
        }
    }
}
