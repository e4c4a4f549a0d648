/*
 * Exposes UniqueIdGenerator's alphanumeric and numeric key builders to COM callers, passing the
 * requested length through as the key size.
 */
using System.Runtime.InteropServices;

namespace SyneRa
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("358DD3BD-4A2B-4872-9D11-EBD7E917A534")]
    [ComVisible(true)]
    public class Vb6UniqueIdGenerator : IVb6UniqueIdGenerator
    {
        #region IVb6UniqueIdGenerator Members

        /// <summary>
        /// There is no guard on length: zero yields an empty key, and a negative length makes the
        /// byte-array allocation throw.
        /// </summary>
        public string GetUniqueAlphanumericKey(int length)
        {
            return UniqueIdGenerator.GetUniqueAlphanumericKey(length);
        }

        public string GetUniqueNumericKey(int length)
        {
            return UniqueIdGenerator.GetUniqueNumericKey(length);
        }

        #endregion
    }
}
