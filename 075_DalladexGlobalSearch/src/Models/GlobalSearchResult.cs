using System.Runtime.InteropServices;
using Dalladex.WorkstationTaskSettings;

namespace Dalladex.GlobalSearch.Models
{
  /// <summary>
  /// With no class interface, COM clients see only what IGlobalSearchResult exposes.
  /// </summary>
  [Guid("4AB90B25-86C4-4391-B28B-DC623F4154FF")]
  [ClassInterface(ClassInterfaceType.None)]
  public class GlobalSearchResult: IGlobalSearchResult
  {
    /// <summary>
    /// Each constant equals a property name, so renaming a property means changing its constant
    /// too. CardSourceId has no column constant.
    /// </summary>
    internal const string SelectedColumn = "Selected";
    internal const string CardSourceNameColumn = "CardSourceName";
    internal const string CardHolderIdColumn = "CardHolderId";
    internal const string LookupField1Column = "LookupField1";
    internal const string LookupField2Column = "LookupField2";
    internal const string LookupField3Column = "LookupField3";
    internal const string LookupField4Column = "LookupField4";

    /// <summary>
    /// Column declared for binding in the view
    /// </summary>
    public bool Selected { get; set; }

    /// <summary>
    /// The property should be invisible from the VB6 client.
    /// Need this property to pass from GlobalSearchProxy to the selectioness client
    /// </summary>
    public string CardSourceId { get; set; }

    /// <summary>
    /// Display property for a Card Source Name (for Facilities and Quicklist 
    /// this corresponds to table defined names in the metadata)
    /// </summary>
    public string CardSourceName { get; set; }

    /// <summary>
    /// Database identifier of the associated record
    /// </summary>
    public string CardHolderId { get; set; }

    /// <summary>
    /// "First" column
    /// </summary>
    public string LookupField1 { get; set; }

    /// <summary>
    /// "Second" column
    /// </summary>
    public string LookupField2 { get; set; }

    /// <summary>
    /// "Third" column
    /// </summary>
    public string LookupField3 { get; set; }

    /// <summary>
    /// "Fourth" column. Used for display purposes only.
    /// </summary>
    public string LookupField4 { get; set; }

    /// <summary>
    /// Leaves every string null and Selected false.
    /// </summary>
    public GlobalSearchResult()
    {
    }

    public GlobalSearchResult(string cardSourceId, string cardSourceName, string cardHolderId, string lookupField1, string lookupField2, string lookupField3, string lookupField4)
    {
      // Every result built from values starts unselected.
      Selected = false;
      CardSourceId = cardSourceId;
      CardSourceName = cardSourceName;
      CardHolderId = cardHolderId;
      LookupField1 = lookupField1;
      LookupField2 = lookupField2;
      LookupField3 = lookupField3;
      LookupField4 = lookupField4;
    }

  }
}
