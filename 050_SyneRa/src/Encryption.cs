/*
 * String encryption uses DES with Passkey as both key and IV, prefixes the sentinel, and
 * base64-encodes the result. DecryptString passes unmarked text through unchanged. Registry
 * storage serializes an object with BinaryFormatter, encrypts it with TripleDES under Key and Iv,
 * and writes the bytes as a binary value. The public DES and TripleDES helpers run CBC without
 * padding on raw blocks.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace SyneRa
{
    public static class Encryption
    {
        /// <summary>
        /// Marks strings produced by EncryptString, which lets DecryptString tell ciphertext from
        /// plain text.
        /// </summary>
        private const string EncryptedSentinel = "#@$!%~!@#$@@#";
        /// <summary>
        /// Key and Iv are used only by the private TripleDES serialize-and-registry path.
        /// </summary>
        private static readonly byte[] Key = { 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F, 0x10 };
        private static readonly byte[] Iv = { 0x11, 0x12, 0x13, 0x14, 0x15, 0x16, 0x17, 0x18, 0x19, 0x1A, 0x1B, 0x1C, 0x1D, 0x1E, 0x1F, 0x20 };

        /// <summary>
        /// Null or empty input gives an empty string, and text without the sentinel is returned as
        /// is. Otherwise the text is base64-decoded, DES-decrypted and read as text. Invalid base64
        /// or a wrong key throws out of the method.
        /// </summary>
        public static string DecryptString(this string encryptedData)
        {
            if (string.IsNullOrEmpty(encryptedData))
                return string.Empty;

            if (!encryptedData.StartsWith(EncryptedSentinel))
                return encryptedData;

            // Replace removes every occurrence of the sentinel, not only the leading one.
            var encryptedDataWithoutSentinel = encryptedData.Replace(EncryptedSentinel, string.Empty);

            using (var key = new DESCryptoServiceProvider())
            {
                var memoryStream = new MemoryStream(Convert.FromBase64String(encryptedDataWithoutSentinel));
                var cryptoStream = new CryptoStream(memoryStream, key.CreateDecryptor(Passkey, Passkey), CryptoStreamMode.Read);
                var streamReader = new StreamReader(cryptoStream);

                return streamReader.ReadToEnd();
            }
        }

        public static string EncryptString(this string data)
        {
            if (string.IsNullOrEmpty(data))
                return string.Empty;

            using (var key = new DESCryptoServiceProvider())
            {
                var memoryStream = new MemoryStream();
                var cryptoStream = new CryptoStream(memoryStream, key.CreateEncryptor(Passkey, Passkey), CryptoStreamMode.Write);
                var streamWriter = new StreamWriter(cryptoStream);

                streamWriter.Write(data);
                // The first Flush pushes the writer's buffered characters into the crypto stream
                // before FlushFinalBlock pads and writes the last block. Without it, text still
                // held in the writer would be lost.
                streamWriter.Flush();
                cryptoStream.FlushFinalBlock();
                streamWriter.Flush();

                // GetBuffer can be longer than the data written, so Length bounds the encoding.
                // Example: "abc" pads to one 8-byte block, giving 12 base64 characters after the
                // sentinel.
                string encodedData = EncryptedSentinel + Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);

                return encodedData;
            }
        }

        /// <summary>
        /// registryKey must be a full path starting with a root key name. The stored bytes are also
        /// returned.
        /// </summary>
        public static byte[] EncryptRegistryKey(object objectToEncrypt, string registryKey, string registryValueName)
        {
            var encryptedObject = Encrypt(objectToEncrypt);
            Registry.SetValue(registryKey, registryValueName, encryptedObject, RegistryValueKind.Binary);

            return encryptedObject;
        }

        public static object DecryptRegistryKey(string registryKey, string registryValueName)
        {
            // A missing key or value gives null here, and Decrypt then returns null. A non-binary
            // value makes the cast throw.
            var encryptedObject = (byte[])Registry.GetValue(registryKey, registryValueName, null);

            return Decrypt(encryptedObject);
        }

        /// <summary>
        /// With no padding, plain must be a multiple of 8 bytes, the DES block size, and key and iv
        /// must each be 8 bytes, or the call throws.
        /// </summary>
        public static byte[] EncryptDes(byte[] plain, byte[] key, byte[] iv) 
        {
            var cryptoProvider = new DESCryptoServiceProvider
                                     {
                                         Key = key,
                                         IV = iv,
                                         Mode = CipherMode.CBC,
                                         Padding = PaddingMode.None
                                     };
            var encryptor = cryptoProvider.CreateEncryptor(cryptoProvider.Key, cryptoProvider.IV);
		    
		    return encryptor.TransformFinalBlock(plain, 0, plain.Length);
	    }

        /// <summary>
        /// Same block rule as the DES helper, with a 16 or 24 byte key and an 8 byte iv.
        /// </summary>
        public static byte[] EncryptTripleDes(byte[] plain, byte[] key, byte[] iv)
        {
            var cryptoProvider = new TripleDESCryptoServiceProvider
                                     {
                                         Key = key,
                                         IV = iv,
                                         Mode = CipherMode.CBC,
                                         Padding = PaddingMode.None
                                     };
            var encryptor = cryptoProvider.CreateEncryptor(cryptoProvider.Key, cryptoProvider.IV);

            return encryptor.TransformFinalBlock(plain, 0, plain.Length);
        }

        /// <summary>
        /// The input here is ciphertext, and its length must be a multiple of 8 bytes.
        /// </summary>
        public static byte[] DecryptTripleDes(byte[] plain, byte[] key, byte[] iv)
        {
            var cryptoProvider = new TripleDESCryptoServiceProvider
                                     {
                                         Key = key,
                                         IV = iv,
                                         Mode = CipherMode.CBC,
                                         Padding = PaddingMode.None
                                     };
            var decryptor = cryptoProvider.CreateDecryptor(cryptoProvider.Key, cryptoProvider.IV);

            return decryptor.TransformFinalBlock(plain, 0, plain.Length);
        }

        /// <summary>
        /// The inner call closes the crypto stream and with it this MemoryStream; ToArray still
        /// works on a closed MemoryStream.
        /// </summary>
        private static byte[] Encrypt(object objectToEncrypt)
        {
            var encryptedObjectStream = new MemoryStream();
            Encrypt(objectToEncrypt, encryptedObjectStream);

            return encryptedObjectStream.ToArray();
        }

        private static void Encrypt(object objectToEncrypt, Stream encryptedObjectStream)
        {
            var cryptoProvider = new TripleDESCryptoServiceProvider();
            CryptoStream cryptoStream = null;

            try
            {
                cryptoStream = new CryptoStream(encryptedObjectStream, cryptoProvider.CreateEncryptor(Key, Iv), CryptoStreamMode.Write);
                var binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(cryptoStream, objectToEncrypt);
                // Writes the final padded block; the finally block closes the stream even when
                // serialization fails.
                cryptoStream.FlushFinalBlock();
            }
            finally
            {
                if (cryptoStream != null)
                    cryptoStream.Close();
            }
        }

        /// <summary>
        /// Null input gives null, so an absent registry value decrypts to null.
        /// </summary>
        private static object Decrypt(byte[] objectToDecrypt)
        {
            object decryptedObject = null;

            if (objectToDecrypt != null)
                decryptedObject = Decrypt(new MemoryStream(objectToDecrypt));

            return decryptedObject;
        }

        private static object Decrypt(Stream encryptedObjectStream)
        {
            var cryptoProvider = new TripleDESCryptoServiceProvider();
            CryptoStream cryptoStream = null;

            try
            {
                // Closing the crypto stream afterwards also disposes the caller's stream.
                cryptoStream = new CryptoStream(encryptedObjectStream, cryptoProvider.CreateDecryptor(Key, Iv), CryptoStreamMode.Read);
                var binaryFormatter = new BinaryFormatter();
                var objectToDecrypt = binaryFormatter.Deserialize(cryptoStream);

                return objectToDecrypt;
            }
            finally
            {
                if (cryptoStream != null)
                    cryptoStream.Close();
            }
        }
        
        /// <summary>
        /// Eight ASCII bytes, matching the DES key and block size. Static initializers run before
        /// any member is first used, so the field is set before the string methods use it despite
        /// its position.
        /// </summary>
        private static readonly byte[] Passkey = ASCIIEncoding.ASCII.GetBytes("PASSKEY1");
    }
}
