/*
 * COM-visible string calls for VB6: Base64 conversion of byte arrays, renaming of VB6 array-block
 * items to valid XML, and spacing of capitalised names.
 */
using System.Runtime.InteropServices;

namespace SyneRa
{
    /// <summary>
    /// The COM face of Vb6StringHelper.
    /// </summary>
    [ComVisible(true)]
    public interface IVb6StringHelper
    {
        string BytesToBase64String(ref byte[] byteData);
        byte[] Base64StringToBytes(string base64String);
        string ConvertVb6ArrayBlocksToXmlArrayBlocks(string vb6SaveString);
        string InsertSpacesBetweenCapitals(string initialString, bool maintainAcronyms);
    }
}
