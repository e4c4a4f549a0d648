/*
 * Exposes the Encryption class's string encryption and decryption to COM callers, forwarding each
 * call unchanged.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;

namespace SyneRa
{
    /// <summary>
    /// ClassInterfaceType.None makes COM see only the interface members, and the fixed Guid keeps
    /// the class ID stable.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("29892A66-62AD-4C78-A810-41E2D7D674C5")]
    [ComVisible(true)]
    public class Vb6Encrypt : IVb6Encrypt
    {
        #region IVb6Encrypt Members

        public string EncryptString(string data)
        {
            return Encryption.EncryptString(data);
        }

        public string DecryptString(string encryptedData)
        {
            return Encryption.DecryptString(encryptedData);
        }

        #endregion
    }
}
