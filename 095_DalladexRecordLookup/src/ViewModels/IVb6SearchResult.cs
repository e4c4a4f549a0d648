using System.Runtime.InteropServices;

namespace Dalladex.RecordLookup.ViewModels
{
    /// <summary>
    /// Vb6SearchResult generates the appropriate values to pass back the VB6.
    ///  Intended only to be used in the VB6 world for a return value of an individual selected returned record from a search
    /// </summary>
    [Guid("DEFB46AF-12BC-4C92-BA40-3CD228B8FCB8")]
    public interface IVb6SearchResult
    {
        /// <summary>
        /// These properties carry no DispId attributes. DispIds are therefore assigned by
        /// declaration order, so new members belong at the end of the list.
        /// </summary>
        bool Selected { get; set; }

        string PrimaryKey { get; set; }

        /// <summary>
        /// The four search field slots and eight log field slots are flattened into fixed
        /// properties, because the older client cannot read typed collections.
        /// </summary>
        string RecordLookupField1 { get; set; }

        string RecordLookupField2 { get; set; }

        string RecordLookupField3 { get; set; }

        string RecordLookupField4 { get; set; }

        string LogField1 { get; set; }

        string LogField2 { get; set; }

        string LogField3 { get; set; }

        string LogField4 { get; set; }

        string LogField5 { get; set; }

        string LogField6 { get; set; }

        string LogField7 { get; set; }

        string LogField8 { get; set; }
    }
}
