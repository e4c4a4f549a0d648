using Dalladex.Database;
using System;
using System.Runtime.InteropServices;

namespace Dalladex.TaskWizards.Scan.Controllers
{
    /// <summary>
    /// The interface of the Scan wizard controller. Consists of scan-related COM-visible methods that can be used by Vb6 client code.
    /// </summary>
    [Guid("9257896F-2AB7-4BE9-B9CB-9A4FC17D0F27")]
    [ComVisible(true)]
    public interface IVb6ScanWizardController
    {
        /// <summary>
        /// Resets the scan controller to its default state velues.
        /// </summary>
        void Reset();

        /// <summary>
        /// The session name is read across COM by the host, so the return type stays a plain
        /// string.
        /// </summary>
        string GetSessionName();

        string GetSelectedRecordId();

        /// <summary>
        /// The parameter carries the name before the rename; the result reports whether the rename
        /// took place.
        /// </summary>
        bool RenameSession(string oldSessionName);

        bool MarkSelectedRecordsPresent();

        bool AreMultipleRecordsSelected();

        /// <summary>
        /// The item is marked with the time supplied by the caller, not with the time of this call.
        /// </summary>
        bool MarkSessionItemAsPresent(string sessionItemId, DateTime timeFound);
    }
}
