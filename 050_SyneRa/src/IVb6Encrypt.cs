using System.Runtime.InteropServices;

namespace SyneRa
{
    /// <summary>
    /// The COM face of Vb6Encrypt.
    /// </summary>
    [ComVisible(true)]
    public interface IVb6Encrypt
    {
        string EncryptString(string data);
        string DecryptString(string encryptedData);
    }
}
