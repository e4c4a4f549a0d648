/*
 * Holds one custom field as an id struct plus a string value, and converts it to and from an
 * XML-RPC struct with id and value members.
 */
using CookComputing.XmlRpc;

namespace Dalladex.AccessControl.Brivo
{
    public class StructCustomField
    {
        public BrivoStructId Id;
        public string Value { get; set; }

        public StructCustomField()
        {
            Id      = new BrivoStructId();
            Value   = string.Empty;
        }

        public XmlRpcStruct BuildXmlRpcStructure()
        {
            return new XmlRpcStruct
            {
                ["id"]      = Id.BuildXmlRpcStructure(),
                ["value"]   = Value     //  Can be null
            };
        }

        /// <summary>
        /// Returns false only for a null struct. An id entry that is not a struct, or a non-null
        /// value that is not a string, makes the casts throw.
        /// </summary>
        public bool ReadFromXmlRpcStructure(XmlRpcStruct theStruct)
        {
            if (theStruct == null)
                return false;
            Id.ReadFromXmlRpcStructure((XmlRpcStruct)theStruct["id"]);
            Value = (string)theStruct["value"];
            return true;
        }
    }
}
