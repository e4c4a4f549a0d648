using System.Runtime.InteropServices;
using Dalladex.AccessControl.Base;
using SyneRa;

namespace Dalladex.AccessControl.AccessConnector
{
    /// <summary>
    /// VB6 wrapper interface - IVbAcsResults
    /// </summary>
    [Guid("5ED095F0-C3C5-46A4-A362-D8E0D1DF0102")]
    [ComVisible(true)]
    public interface IVbAcsResults
    {
        /// <summary>
        /// Gets the result code.
        /// </summary>
        AcsCommandResultCodes ResultCode { get; }

        /// <summary>
        /// Gets the command.
        /// </summary>
        AcsCommands Command { get; }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        string ErrorMessage { get; }

        /// <summary>
        /// Gets the result text.
        /// </summary>
        string ResultText { get; }

        /// <summary>
        /// Gets the VB6 interface of db column updates.
        /// </summary>
        IVb6TokenValueDictionary DbColumnUpdates { get; }
    }
}
