using System.Runtime.InteropServices;

namespace Dalladex.AccessControl.AccessConnector
{
    /// <summary>
    /// VB6 wrapper interface - IVbAcsAdvancedOptions
    /// </summary>
    [Guid("B2037BDD-9A82-4AB8-BB33-E74AC9592E22")]
    [ComVisible(true)]
    public interface IVbAcsAdvancedOptions
    {
        /// <summary>
        /// Gets or sets a value indicating whether [update user when editing].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [update user when editing]; otherwise, <c>false</c>.
        /// </value>
        bool UpdateUserWhenEditing { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [delete user on deactive].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [delete user on deactive]; otherwise, <c>false</c>.
        /// </value>
        bool DeleteUserOnDeactive { get; set; }

        /// <summary>
        /// Readobjects the specified buffer.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        void Readobject(string buffer);
    }
}
