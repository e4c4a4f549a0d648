/*
 * Converts data to and from ciphertext by two independent schemes, plus standalone block helpers.
 * Strings are DES-encrypted with Passkey as both key and IV, then Base64-encoded and prefixed with
 * EncryptedSentinel, which DecryptString checks before it reverses these steps. Objects are
 * serialized with BinaryFormatter into a TripleDES stream keyed by Key and Iv, and stored as a
 * binary registry value; the registry Decrypt reads that value and undoes both steps. The three
 * public DES/TripleDES methods take the caller's key and IV, use CBC without padding and share no
 * state with the rest.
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
        /// Key and Iv are used only by the private object Encrypt/Decrypt pair, so bytes written by
        /// one can only be read back with these same arrays; 16 bytes is an accepted TripleDES key
        /// length.
        /// </summary>
        private static readonly byte[] Key =
            {
                0x00, 0x01, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07,
                0x08, 0x09, 0x0A, 0x0B, 0x0C, 0x0D, 0x0E, 0x0F,
            };

        private static readonly byte[] Iv = 
            {
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
                0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00,
            };

        /// <summary>
        /// Eight ASCII bytes, matching DES's required 8-byte key and IV length.
        /// </summary>
        private static readonly byte[] Passkey = Encoding.ASCII.GetBytes("CHANGEME");

        /// <summary>
        /// Sentinel that marks a value that was encrypted with <see cref="EncryptString"/>.
        /// Used so that <see cref="DecryptString"/> can return plain-text values that were
        /// written by older builds unchanged.
        /// </summary>
        private const string EncryptedSentinel = "#@$!%~!@#$@@#";

        /// <summary>
        /// Encrypts a string into a new encrypted string.
        /// </summary>
        /// <param name="data">The string to encrypt.</param>
        /// <returns>The encrypted string.</returns>
        public static string EncryptString(string data)
        {
            if (string.IsNullOrEmpty(data))
                return string.Empty;

            // The default DES provider uses CBC with PKCS7 padding, so "abc" (3 UTF-8 bytes)
            // becomes one 8-byte block, i.e. 12 Base64 characters after the sentinel.
            var algo = new DESCryptoServiceProvider();
            var ms = new MemoryStream();
            var crStream = new CryptoStream(ms, algo.CreateEncryptor(Passkey, Passkey), CryptoStreamMode.Write);
            // StreamWriter writes UTF-8 without a BOM by default, matching the default UTF-8
            // decoding of the StreamReader in DecryptString.
            var sw = new StreamWriter(crStream);

            sw.Write(data);
            sw.Flush();
            // Writes the final padded block; without it the tail of the ciphertext never reaches
            // ms and decryption fails.
            crStream.FlushFinalBlock();
            sw.Flush();

            // GetBuffer may return a buffer longer than the written data, so only ms.Length bytes
            // are encoded.
            return EncryptedSentinel + Convert.ToBase64String(ms.GetBuffer(), 0, (int)ms.Length);
        }

        /// <summary>
        /// Decrypts an encrypted string into a new decrypted string. Backwards compatible with
        /// plain-text strings stored using earlier implementations of the encrypt function:
        /// the value will be returned unchanged if it is not an encrypted string.
        /// </summary>
        /// <param name="encryptedData">The string to decrypt.</param>
        /// <returns>The decrypted string.</returns>
        public static string DecryptString(string encryptedData)
        {
            if (string.IsNullOrEmpty(encryptedData))
                return string.Empty;

            if (!encryptedData.StartsWith(EncryptedSentinel))
                return encryptedData;

            // FromBase64String throws FormatException if the text after the sentinel is not valid
            // Base64.
            var data = encryptedData.Replace(EncryptedSentinel, string.Empty);
            var algo = new DESCryptoServiceProvider();
            var ms = new MemoryStream(Convert.FromBase64String(data));
            var crStream = new CryptoStream(ms, algo.CreateDecryptor(Passkey, Passkey), CryptoStreamMode.Read);
            var sr = new StreamReader(crStream);

            return sr.ReadToEnd();
        }

        public static byte[] Encrypt(object objectToEncrypt, string registryKey, string registryValueName)
        {
            // registryKey must begin with a registry root name such as HKEY_CURRENT_USER; the same
            // bytes stored are returned.
            var encryptedObject = Encrypt(objectToEncrypt);
            Registry.SetValue(registryKey, registryValueName, encryptedObject, RegistryValueKind.Binary);

            return encryptedObject;
        }

        public static object Decrypt(string registryKey, string registryValueName)
        {
            // GetValue yields null when the key or value is absent, which flows through to a null
            // result; a non-binary value makes the cast throw.
            var encryptedObject = (byte[]) Registry.GetValue(registryKey, registryValueName, null);
            return Decrypt(encryptedObject);
        }

        /// <summary>
        /// With PaddingMode.None the input length must be a multiple of the 8-byte block size or
        /// TransformFinalBlock throws, and output length equals input length, e.g. 16 bytes in, 16
        /// out; key and IV must each be 8 bytes.
        /// </summary>
        public static byte[] EncryptDes(byte[] plain, byte[] key, byte[] iv)
        {
            var cryptoServiceProvider = new DESCryptoServiceProvider
                {
                    Key = key,
                    IV = iv,
                    Mode = CipherMode.CBC,
                    Padding = PaddingMode.None
                };

            var encryptor = cryptoServiceProvider.CreateEncryptor(cryptoServiceProvider.Key, cryptoServiceProvider.IV);

            return encryptor.TransformFinalBlock(plain, 0, plain.Length);
        }

        /// <summary>
        /// Same contract as EncryptDes, except the key must be 16 or 24 bytes.
        /// </summary>
        public static byte[] EncryptTripleDes(byte[] plain, byte[] key, byte[] iv)
        {
            var cryptoServiceProvider = new TripleDESCryptoServiceProvider
                {
                    Key = key,
                    IV = iv,
                    Mode = CipherMode.CBC,
                    Padding = PaddingMode.None
                };

            var encryptor = cryptoServiceProvider.CreateEncryptor(cryptoServiceProvider.Key, cryptoServiceProvider.IV);

            return encryptor.TransformFinalBlock(plain, 0, plain.Length);
        }

        /// <summary>
        /// Reverses EncryptTripleDes given the same key and IV; no padding is stripped, so output
        /// is as long as the input.
        /// </summary>
        public static byte[] DecryptTripleDes(byte[] plain, byte[] key, byte[] iv)
        {
            var cryptoServiceProvider = new TripleDESCryptoServiceProvider
            {
                Key = key,
                IV = iv,
                Mode = CipherMode.CBC,
                Padding = PaddingMode.None
            };

            var encryptor = cryptoServiceProvider.CreateDecryptor(cryptoServiceProvider.Key, cryptoServiceProvider.IV);

            return encryptor.TransformFinalBlock(plain, 0, plain.Length);
        }

        private static byte[] Encrypt(object objectToEncrypt)
        {
            var ms = new MemoryStream();

            Encrypt(objectToEncrypt, ms);

            // The callee closes the CryptoStream and with it ms; ToArray still works on a closed
            // MemoryStream.
            return ms.ToArray();
        }

        private static void Encrypt(object objectToEncrypt, Stream encryptedObjectStream)
        {
            var tripleDesProvider = new TripleDESCryptoServiceProvider();

            CryptoStream encryptionStream = null;

            try
            {
                encryptionStream = new CryptoStream(encryptedObjectStream, tripleDesProvider.CreateEncryptor(Key, Iv),
                    CryptoStreamMode.Write);
                var formatter = new BinaryFormatter();

                // The object graph must be serializable, otherwise SerializationException is
                // thrown before anything is returned.
                formatter.Serialize(encryptionStream, objectToEncrypt);

                encryptionStream.FlushFinalBlock();
            }
            finally
            {
                if (encryptionStream != null)
                    encryptionStream.Close();
            }
        }

        private static object Decrypt(byte[] objectToDecrypt)
        {
            object result = null;

            // A null array yields null instead of an exception.
            if (objectToDecrypt != null)
                result = Decrypt(new MemoryStream(objectToDecrypt));

            return result;
        }

        private static object Decrypt(Stream encryptedObjectStream)
        {
            var tripleDesProvider = new TripleDESCryptoServiceProvider();

            CryptoStream decryptionStream = null;
            object result;

            try
            {
                decryptionStream = new CryptoStream(encryptedObjectStream, tripleDesProvider.CreateDecryptor(Key, Iv),
                    CryptoStreamMode.Read);
                var formatter = new BinaryFormatter();

                // A wrong key or altered bytes usually surface here as a CryptographicException
                // from the padding check or a SerializationException.
                result = formatter.Deserialize(decryptionStream);
            }
            finally
            {
                // Closing the CryptoStream also closes the stream it wraps.
                if (decryptionStream != null)
                    decryptionStream.Close();
            }

            return result;
        }
    }
}
