/*
 * Holds user data with no logic: a string Id, names, a built-in flag, raw byte content and
 * preference text.
 */
using SyneRa.Exceptions;
using System;
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    /// <summary>
    /// The fixed Guid keeps the COM class id stable, and ClassInterfaceType.None makes COM callers
    /// use the implemented interfaces.
    /// </summary>
    [Guid("ADC2D9C2-1B05-45FE-A922-3BE50F58B541")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Vb6User : IUser
    {
        public Vb6User()
        {
        }

        /// <summary>
        /// IUser implementation
        /// </summary>
        public string Id { get; set; }
        public string FullName { get; set; }
        public string UserName { get; set; }
        public bool IsBuiltIn { get; set; }
        public string ExternalUserAccount { get; set; }
        public byte[] Content { get; set; }
        public string UserPreferences { get; set; }
    }
}
