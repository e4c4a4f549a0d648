/*
 * Describes one item in a named activity session behind a fixed COM Guid. It holds its card source
 * and keys, four lookup and eight report fields, and four editable fields, each with its earlier
 * value. It also has an update flag, a scan time string and a typed status.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("1875EE0E-1564-47D9-AC59-3149A52DA07D")]
    public interface IVb6ActivitySessionItem
    {
        string Id { get; set; }

        string SessionName { get; set; }

        string CardSourceId { get; set; }

        string ItemPrimaryKey { get; set; }

        string ItemId { get; set; }

        string LookupField1 { get; set; }

        string LookupField2 { get; set; }

        string LookupField3 { get; set; }

        string LookupField4 { get; set; }

        string ReportField1 { get; set; }

        string ReportField2 { get; set; }

        string ReportField3 { get; set; }

        string ReportField4 { get; set; }

        string ReportField5 { get; set; }

        string ReportField6 { get; set; }

        string ReportField7 { get; set; }

        string ReportField8 { get; set; }

        /// <summary>
        /// Each ManualUpdateFieldN has a matching ManualUpdateFieldNOriginalValue, so a current and
        /// an earlier value can be held side by side. For example, ManualUpdateField2 pairs with
        /// ManualUpdateField2OriginalValue.
        /// </summary>
        string ManualUpdateField1 { get; set; }

        string ManualUpdateField2 { get; set; }

        string ManualUpdateField3 { get; set; }

        string ManualUpdateField4 { get; set; }

        string ManualUpdateField1OriginalValue { get; set; }

        string ManualUpdateField2OriginalValue { get; set; }

        string ManualUpdateField3OriginalValue { get; set; }

        string ManualUpdateField4OriginalValue { get; set; }

        /// <summary>
        /// IsUpdated is a separate settable flag and is not computed from the manual field pairs by
        /// this type.
        /// </summary>
        bool IsUpdated { get; set; }

        string ScanDateTime { get; set; }

        ActivitySessionItemStatus StatusId { get; set; }
    }
}
