using System;
using System.IO;
using System.Xml;
using Dalladex.Barcode.Symbologies1D;

namespace Dalladex.Barcode
{
    /// <summary>
    /// Factory methods of Barcode, used to make creating Barcode objects easier.
    /// </summary>
    public abstract partial class Barcode
    {
        /// <summary>
        /// Factory method of creating a Barcode instance of type Barcode.
        /// This method creates an instance that you can then cast into
        /// its proper type.
        /// </summary>
        /// <param name="barcodeType">Type of Barcode</param>
        /// <returns>Barcode instance</returns>
        public static Barcode CreateBarcodeObject(BarcodeType barcodeType)
        {
            // Each type is created with its parameterless constructor; IncludeCheckDigit and
            // BarRatio keep their defaults until ReadXmlData is called.
            Barcode barcodeObject;

            switch (barcodeType)
            {
                case BarcodeType.BarcodeAutraliaPost:
                    barcodeObject = new AustrailiaPost();
                    break;

                case BarcodeType.BarcodeCodabar:
                    barcodeObject = new Codabar();
                    break;

                case BarcodeType.BarcodeCode39:
                    barcodeObject = new Code39();
                    break;

                case BarcodeType.BarcodeCode39FullAscii:
                    barcodeObject = new Code39FullAscii();
                    break;

                case BarcodeType.BarcodeCode93:
                    barcodeObject = new Code93();
                    break;

                case BarcodeType.BarcodeCode93FullAscii:
                    barcodeObject = new Code93FullAscii();
                    break;

                case BarcodeType.BarcodeCode128:
                    barcodeObject = new Code128();
                    break;

                case BarcodeType.BarcodeEan13:
                    barcodeObject = new Ean13();
                    break;

                case BarcodeType.BarcodeEan8:
                    barcodeObject = new Ean8();
                    break;

                case BarcodeType.BarcodeInterleaved2Of5:
                    barcodeObject = new Interleaved2Of5();
                    break;

                case BarcodeType.BarcodeIssn:
                    barcodeObject = new Issn();
                    break;

                case BarcodeType.BarcodeIsbn:
                    barcodeObject = new Isbn();
                    break;

                case BarcodeType.BarcodeMsi:
                    barcodeObject = new Msi();
                    break;

                case BarcodeType.BarcodePostNet:
                    barcodeObject = new Postnet();
                    break;

                case BarcodeType.BarcodeRoyalMail:
                    barcodeObject = new RoyalMail();
                    break;

                case BarcodeType.BarcodeStandard2Of5:
                    barcodeObject = new Standard2Of5();
                    break;

                case BarcodeType.BarcodeSupplement2:
                    barcodeObject = new Supplement2();
                    break;

                case BarcodeType.BarcodeSupplement5:
                    barcodeObject = new Supplement5();
                    break;

                case BarcodeType.BarcodeUcc128:
                    barcodeObject = new Ucc128();
                    break;

                case BarcodeType.BarcodeUpcA:
                    barcodeObject = new UpcA();
                    break;

                case BarcodeType.BarcodeUpcE:
                    barcodeObject = new UpcE();
                    break;

                // Any value not listed, such as BarcodeCount, returns null, so callers must check
                // before casting.
                default:
                    barcodeObject = null;   // there is no barcode at this enum
                    break;
            }

            return barcodeObject;
        }

        /// <summary>
        /// Factory method to create Xml Node representing the Barcode from the markup.
        /// </summary>
        /// <param name="xmlDataString">Well formatted markup string in the form of Xml</param>
        /// <returns>Xml Node containing the Barcode</returns>
        public static XmlNode CreateBarcodeXmlNodeFromString(string xmlDataString)
        {
            try
            {
                // A null string makes StringReader throw, and the catch below turns that into a
                // null return.
                using (XmlReader objReader = XmlReader.Create(new StringReader(xmlDataString)))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(objReader);

                    // The root element must be named "Barcode", the same text as
                    // Constants.BarcodeSaveTag; any other root gives null.
                    XmlNode rootNode = doc.SelectSingleNode("/Barcode");

                    // close up the objReader
                    objReader.Close();

                    return rootNode;
                }
            }
            catch (Exception)
            {
                // Malformed markup returns null instead of throwing, so callers cannot tell a
                // parse error from a wrong root.
                return null;
            }
        }

    }
}
