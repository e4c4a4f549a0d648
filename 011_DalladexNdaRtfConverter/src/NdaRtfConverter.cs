/*
 * Exposes RTF writing to COM clients: the class forwards its three arguments unchanged to
 * RtfGenerator.GenerateRtfFile through the dual interface.
 */
namespace Dalladex.NdaRtfConverter {
    #region Using Directives

    using System.Runtime.InteropServices;

    #endregion

    /// <summary>
    /// With no class interface generated, COM clients reach the method only through
    /// INdaRtfConverter.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("CB8EA98B-DD1F-4f50-8D58-8BC280DBF5DD")]
    [ComVisible(true)]
    public class NdaRtfConverter : INdaRtfConverter {
        #region Methods

        // INdaRtfConverter methods

        public bool WriteNdaToRtf(string rtfText, string signatureFileName, string outputRtfFileName) {
            // True whenever the write finishes; a failed save throws instead of returning false.
            return RtfGenerator.GenerateRtfFile(rtfText, signatureFileName, outputRtfFileName);
        }
        #endregion Methods
    }
    #region Interfaces

    /// <summary>
    /// First, the interface itself:
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("D5B39555-FBFD-4ef9-A804-221895150A33")]
    [ComVisible(true)]
    public interface INdaRtfConverter {
        bool WriteNdaToRtf(string rtfText, string signatureFileName, string outputRtfFileName);
    }

    #endregion

}
