using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
    /// <summary>
    /// Every server-held record shares these operations, and each reports success or failure as a
    /// bool rather than by throwing.
    /// </summary>
    public interface IVeldaVioClass : IHasId
    {

        /// <summary>
        /// Adds this instance of this VeldaVioClass to the VeldaVio
        /// </summary>
        bool AddToServer();

        /// <summary>
        /// Updates this instance of this VeldaVioClass on the VeldaVio
        /// </summary>
        bool UpdateOnServer();

        /// <summary>
        /// Removes this instance of this VeldaVioClass from the VeldaVio
        /// </summary>
        bool DeleteFromServer();

        /// <summary>
        /// Gets the name of the table used when locking this row
        /// </summary>
        string GetLockTableName();

        /// <summary>
        /// Loads the latest copy of the row from the VeldaVio.  In some cases,
        /// multiple locally cached instances of a VeldaVioClass may exist, as
        /// well as the potential the server instance to have been altered since
        /// the object was last downloaded from the server. Assume that the version
        /// that resides on the server is authoritative and therefore correct.
        /// </summary>
        bool GetLatestCopyFromServer();

        /// <summary>
        /// Existence check against the server, which lets a caller choose between AddToServer and
        /// UpdateOnServer.
        /// </summary>
        bool DoesItemExistOnServer();
    }
}
