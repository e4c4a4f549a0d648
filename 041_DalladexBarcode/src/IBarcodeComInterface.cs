using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using SyneRa;

namespace Dalladex.Barcode
{
    /// <summary>
    /// Enum for different barcode formats supported
    /// </summary>
    public enum BarcodeType
    {
        /// <summary>
        /// UPC-A barcode
        /// </summary>
        BarcodeUpcA,
        /// <summary>
        /// POSTNET barcode
        /// </summary>
        BarcodePostNet,
        /// <summary>
        /// EAN 13 barcode
        /// </summary>
        BarcodeEan13,
        /// <summary>
        /// ISBN
        /// </summary>
        BarcodeIsbn,
        /// <summary>
        /// ISSN
        /// </summary>
        BarcodeIssn,
        /// <summary>
        /// Code 39
        /// </summary>
        BarcodeCode39,
        /// <summary>
        /// 5 Digit supplement (UPC)
        /// </summary>
        BarcodeSupplement5,
        /// <summary>
        /// 2 Digit supplement (UPC)
        /// </summary>
        BarcodeSupplement2,
        /// <summary>
        /// Code128 barcode
        /// </summary>
        BarcodeCode128,
        /// <summary>
        /// Standard 2 of 5 barcode
        /// </summary>
        BarcodeStandard2Of5,
        /// <summary>
        /// Interleaved 2 of 5 barcode
        /// </summary>
        BarcodeInterleaved2Of5,
        /// <summary>
        /// Codabar
        /// </summary>
        BarcodeCodabar,
        /// <summary>
        /// UCC 128
        /// </summary>
        BarcodeUcc128,
        /// <summary>
        /// UPC-E
        /// </summary>
        BarcodeUpcE,
        /// <summary>
        /// Code 39 with full ASCII
        /// </summary>
        BarcodeCode39FullAscii,
        /// <summary>
        /// Code 93
        /// </summary>
        BarcodeCode93,
        /// <summary>
        /// MSI
        /// </summary>
        BarcodeMsi,
        /// <summary>
        /// EAN 8
        /// </summary>
        BarcodeEan8,
        /// <summary>
        /// Code 93 with full ASCII
        /// </summary>
        BarcodeCode93FullAscii,
        /// <summary>
        /// Aus.Post.
        /// </summary>
        BarcodeAutraliaPost,
        /// <summary>
        /// RM4SCC.
        /// </summary>
        BarcodeRoyalMail,
        /// <summary>
        /// Total count of supported barcodes.
        /// This value is NEVER used, except when counting the number
        /// of supported barcodes. It MAST always be the last item in the enumeration.
        /// </summary>
        BarcodeCount
    }

    /// <summary>
    /// Barcode method for calculating check digit
    /// </summary>
    public enum CheckDigitMethod
    {
        /// <summary>
        /// Modulus 43
        /// </summary>
        Mod43,
        /// <summary>
        /// Modulus 11
        /// </summary>
        Mod11,
        /// <summary>
        /// UCC Modulus 10
        /// </summary>
        UccMod10,
        /// <summary>
        /// MSI Modulus 10
        /// </summary>
        MsiMod10,
        /// <summary>
        /// Unison Modulus 10
        /// </summary>
        UnisionMod10,
        /// <summary>
        /// Codaba Modulus 16
        /// </summary>
        CodabarMod16,
        /// <summary>
        /// Codaba Modulus 10
        /// </summary>
        CodabarMod10
    }

    /// <summary>
    /// Enum for code 128 barcode encoding set
    /// </summary>
    public enum Code128CodeSet
    {
        /// <summary>
        /// Auto comes first and so has the value 0; an unset field or default(Code128CodeSet)
        /// therefore means Auto. Inserting a member above it would change that default.
        /// </summary>
        Auto,
        /// <summary>
        /// In Code 128, set A covers uppercase letters, digits, punctuation and ASCII control
        /// characters, but no lowercase letters.
        /// </summary>
        A,
        /// <summary>
        /// Set B covers printable ASCII, including lowercase letters, but no control characters.
        /// </summary>
        B,
        /// <summary>
        /// Set C encodes two digits per symbol, so it only takes digit pairs. An odd-length run
        /// needs one digit in A or B.
        /// </summary>
        C
    }

    /// <summary>
    /// Enum for different extension formats for EAN-13 barcodes.
    /// </summary>
    public enum Ean13Extension
    {
        /// <summary>
        /// No extension digits.
        /// </summary>
        Ean13ExtNone,
        /// <summary>
        /// 2 digit extension.
        /// </summary>
        Ean13Ext2Digit,
        /// <summary>
        /// 5 digit extension.
        /// </summary>
        Ean13Ext5Digit,
        /// <summary>
        /// Other extension.
        /// </summary>
        Ean13ExtOther
    }

    /// <summary>
    /// Enum for encoding set for data in an EAN 13 barcode
    /// </summary>
    public enum Ean13EncodingSet
    {
        /// <summary>
        /// Code Set A
        /// </summary>
        CodeSetA,
        /// <summary>
        /// Code Set B
        /// </summary>
        CodeSetB,
        /// <summary>
        /// Code Set C
        /// </summary>
        CodeSetC,
        /// <summary>
        /// Check Digit
        /// </summary>
        CodeSetCheckDigit
    }

    /// <summary>
    /// Enum for padding option
    /// </summary>
    public enum PaddingOption
    {
        /// <summary>
        /// Zeroes is 0, so it is the default padding. Reordering these members changes the meaning
        /// of any numeric value already stored or passed in.
        /// </summary>
        Zeroes,
        Spaces,
        /// <summary>
        /// Compact is left as the last member so the existing values of Zeroes and Spaces stay
        /// fixed.
        /// </summary>
        Compact
    }

    /// <summary>
    /// Enum for padding position
    /// </summary>
    public enum PaddingPosition
    {
        /// <summary>
        /// Front is 0, so it is the default padding position. Members are numbered by order, so new
        /// positions belong after End.
        /// </summary>
        Front,
        End
    }

    /// <summary>
    /// Enum for encoding set for data in a supplement (UPC or EAN) barcode
    /// </summary>
    public enum SupplementEncodingSet
    {
        /// <summary>
        /// Code Set A
        /// </summary>
        CodeSetA,
        /// <summary>
        /// Code Set B
        /// </summary>
        CodeSetB,
        /// <summary>
        /// Check Digit
        /// </summary>
        CodeSetCheckDigit
    }

    /// <summary>
    /// Component Object Model (COM) interface that could be passed a one byte
    /// barcode command token followed by one of the command specific parameters:
    /// <UL TYPE=SQUARE>
    /// <li>Data to encode.</li>
    /// <li>Barcode XML data filename (full path).</li>
    /// <li>Database to check before encoding process (full path).</li>
    /// </UL>
    /// The content of the barcode returned as TIFF, PDF or BMP encoded base-64 string
    /// in case of successful encode, or an null string on failure.
    /// </summary>
    [GuidAttribute("226F8681-3AC7-4b74-8BA8-1569C8602A6F"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IBarcodeComInterface
    {
        /// <summary>
        /// Generate a barcode using the provided input parameters.
        /// </summary>
        /// <param name="barcodeCommand">Barcode command.</param>
        /// <param name="barcodeType">Barcode type.</param>
        /// <param name="encodedData">Data to encode.</param>
        /// <param name="barcodeXml">Full path to an Barcode XML data file.</param>
        /// <param name="databasePath">Full path to a database</param>
        /// <returns>Returns TIF formatted barcode data.</returns>
        string ExecuteBarcodeCommand(int barcodeCommand, int barcodeType, string encodedData, string barcodeXml, string databasePath);

        /// <summary>
        /// Generate a 2D barcode using the provided input parameters.
        /// </summary>
        /// <param name="barcode2DType">The 2D barcode type (QR codes or RSS Composite Codes).</param>
        /// <param name="encodedData">Data to encode.</param>
        /// <returns>Returns BMP formatted barcode data.</returns>
        string GenerateBarcode2DArray(int barcode2DType, string encodedData);
    }
}
