/*
 * Represents a custom field as an id and a string value and converts it to and from an XML-RPC
 * struct with the keys "id" and "value", the id held as a nested BrivoStructId struct.
 */
#region Using Directives

using CookComputing.XmlRpc;

#endregion

namespace Dalladex.BrivoConnector
{
    public class StructCustomField
    {
        #region Members

        public BrivoStructId Id;

        #endregion

        #region Constructors

        public StructCustomField()
        {
            Id = new BrivoStructId();
            Value = string.Empty;
        }

        #endregion

        #region Properties

        public string Value { get; set; }

        #endregion

        #region Public

        public XmlRpcStruct BuildXmlRpcStructure()
        {
            var theStruct = new XmlRpcStruct();
            theStruct["id"] = Id.BuildXmlRpcStructure();
            theStruct["value"] = Value;

            return theStruct;
        }

        /// <summary>
        /// Returns false for a null struct and true otherwise; values are read with casts, so an
        /// entry of another type throws instead of returning false.
        /// </summary>
        public bool ReadFromXmlRpcStructure(XmlRpcStruct theStruct)
        {
            if (theStruct == null)
                return false;

            Id.ReadFromXmlRpcStructure((XmlRpcStruct) theStruct["id"]);
            Value = (string) theStruct["value"];

            return true;
        }

        #endregion
    }
}
