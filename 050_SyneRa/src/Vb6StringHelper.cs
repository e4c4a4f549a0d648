/*
 * Wraps base64 and StringHelper conversions for COM callers, catching each exception and passing
 * it to HandleException; when that call returns, each method hands back a fallback value instead
 * of a result.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;

namespace SyneRa
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("FF1CC588-1355-41AA-B95D-891051CD215C")]
    [ComVisible(true)]
    public class Vb6StringHelper : IVb6StringHelper
    {
        #region IVb6StringHelper Members

        public string BytesToBase64String(ref byte[] byteData)
        {
            try
            {
                return byteData.ToBase64String();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }

            // Reached only after a handled failure, so callers get an empty string rather than an
            // exception.
            return String.Empty;
        }

        public byte[] Base64StringToBytes(string base64String)
        {
            try
            {
                return base64String.FromBase64String();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }

            // Null here lets a caller tell failed decoding apart from valid input that decodes to
            // an empty array.
            return null;
        }

        public string ConvertVb6ArrayBlocksToXmlArrayBlocks(string vb6SaveString)
        {
            try
            {
                return StringHelper.ConvertVbArrayBlocksToXmlArrayBlocks(vb6SaveString);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }

            // On failure the input comes back unconverted, so a caller cannot tell from the result
            // alone whether conversion happened.
            return vb6SaveString;
        }

        public string InsertSpacesBetweenCapitals(string initialString, bool maintainAcronyms)
        {
            try
            {
                return StringHelper.InsertSpacesBetweenCapitals(initialString, maintainAcronyms);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }

            // As above, the original text is returned unchanged when insertion fails.
            return initialString;
        }
        #endregion
    }
}
