using System.Runtime.InteropServices;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
    /// <summary>
    /// Named, saved filter that only applies to records of the card source in CardSourceId.
    /// </summary>
    [Guid("25A53740-4820-486C-A7EA-564121029DE7")]
    public interface IVbFilter
    {
        string Id { get; set; }

        /// <summary>
        /// Defines the CardSource to which this VbFilter applies
        /// </summary>
        string CardSourceId { get; set; }

        string Name { get; set; }

        /// <summary>
        /// VbRecordFilter comes from Dalladex.Database and holds the filter conditions.
        /// </summary>
        VbRecordFilter RecordFilter { get; set; }
    }
}
