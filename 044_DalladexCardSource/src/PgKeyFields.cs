using System;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;
using SyneRa.Exceptions;

namespace Dalladex.CardSource
{
    /// <summary>
    ///     Key fields for Track Info.
    /// </summary>
    public class PgKeyFields : DalladexBaseClass<PgKeyFields>
    {
        #region Fields

        /// <summary>
        ///     Count of lookup fields
        /// </summary>
        public const int LookupFieldsCount = 4;

        /// <summary>
        ///     Count of report fields
        /// </summary>
        public const int ReportFieldsCount = 8;

        #endregion

        #region StateProperties

        /// <summary>
        ///     Name of barcode field.
        /// </summary>
        public string BarcodeField { get; set; }

        /// <summary>
        ///     Caption of barcode field.
        /// </summary>
        public string BarcodeFieldCaption { get; set; }

        /// <summary>
        ///     Name of Info fields.
        /// </summary>
        public string[] LookupField { get; set; }

        /// <summary>
        ///     Caption of Info fields.
        /// </summary>
        public string[] LookupFieldCaption { get; set; }

        /// <summary>
        ///     Name of Report fields
        /// </summary>
        public string[] ReportField { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the PgKeyFields class.
        /// </summary>
        public PgKeyFields()
        {
            // The array sizes match the numbered elements: InfoField1 to 4 and ReportField1 to 8.
            LookupField = new string[LookupFieldsCount];
            LookupFieldCaption = new string[LookupFieldsCount];
            ReportField = new string[ReportFieldsCount];
        }

        #endregion

        /// <summary>
        ///     Gets xml tag
        /// </summary>
        public override string XmlTag => "PGKeyFields";

        #region Implemented Abstract Members of DalladexBaseClass

        /// <summary>
        ///     Read Xml Element
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="currentElement">current element</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Errors go to HandleException and are rethrown only if it returns true.
            try
            {
                switch (currentElement)
                {
                    case "BarcodeField":
                        BarcodeField = reader.GetElementValue();
                        break;
                    case "InfoField1":
                        // Element suffixes 1 to 4 map to indexes 0 to 3; slots with no matching
                        // element stay null.
                        LookupField[0] = reader.GetElementValue();
                        break;
                    case "InfoField2":
                        LookupField[1] = reader.GetElementValue();
                        break;
                    case "InfoField3":
                        LookupField[2] = reader.GetElementValue();
                        break;
                    case "InfoField4":
                        LookupField[3] = reader.GetElementValue();
                        break;
                    case "InfoFieldCaption1":
                        LookupFieldCaption[0] = reader.GetElementValue();
                        break;
                    case "InfoFieldCaption2":
                        LookupFieldCaption[1] = reader.GetElementValue();
                        break;
                    case "InfoFieldCaption3":
                        LookupFieldCaption[2] = reader.GetElementValue();
                        break;
                    case "InfoFieldCaption4":
                        LookupFieldCaption[3] = reader.GetElementValue();
                        break;
                    case "ReportField1":
                        ReportField[0] = reader.GetElementValue();
                        break;
                    case "ReportField2":
                        ReportField[1] = reader.GetElementValue();
                        break;
                    case "ReportField3":
                        ReportField[2] = reader.GetElementValue();
                        break;
                    case "ReportField4":
                        ReportField[3] = reader.GetElementValue();
                        break;
                    case "ReportField5":
                        ReportField[4] = reader.GetElementValue();
                        break;
                    case "ReportField6":
                        ReportField[5] = reader.GetElementValue();
                        break;
                    case "ReportField7":
                        ReportField[6] = reader.GetElementValue();
                        break;
                    case "ReportField8":
                        ReportField[7] = reader.GetElementValue();
                        break;
                    // "IDField" also sets BarcodeField; if both elements are present, the later
                    // one wins.
                    case "IDField":
                        BarcodeField = reader.GetElementValue();
                        break;
                }
            }
            catch (Exception ex)
            {
                if (ex.HandleException())
                {
                    throw;
                }
            }
        }

        /// <summary>
        ///     Write xml content
        /// </summary>
        /// <param name="xmlClassWriter">
        ///     The xml output file object.
        ///     which has data that is not to be saved in CardSourceConfig.xml
        /// </param>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // Key fields are only read from XML; writing always throws.
            throw new NotSupportedException();
        }

        #endregion

        #region Public Methods

        /// <summary>
        ///     Performs deep copy of current instance
        /// </summary>
        /// <returns>
        ///     Returns a copied copy of current instance
        /// </returns>
        public PgKeyFields DeepClone()
        {
            var cloned = new PgKeyFields();
            cloned.BarcodeField = BarcodeField;
            cloned.BarcodeFieldCaption = BarcodeFieldCaption;
            // Copies into the clone's own arrays, so changing the clone leaves this instance
            // unchanged. A replaced array shorter than the count makes Array.Copy throw.
            Array.Copy(LookupField, cloned.LookupField, LookupFieldsCount);
            Array.Copy(LookupFieldCaption, cloned.LookupFieldCaption, LookupFieldsCount);
            Array.Copy(ReportField, cloned.ReportField, ReportFieldsCount);

            return cloned;
        }

        #endregion
    }
}
