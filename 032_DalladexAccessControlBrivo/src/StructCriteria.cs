/*
 * Builds one XML-RPC search filter of keyword, operator and value. Driver uses it with list_cards
 * for card_value eq and for user_id empty.
 */
using CookComputing.XmlRpc;

namespace Dalladex.AccessControl.Brivo
{
    public class StructCriteria
    {
        public StructCriteria()
        {
            Keyword         = string.Empty;
            Operator        = string.Empty;
            Value           = new object();
            CompareIdStruct = null;
        }

        public string Keyword { get; set; }

        public string Operator { get; set; }

        public object Value { get; set; }

        public BrivoStructId CompareIdStruct { get; set; }

        public XmlRpcStruct BuildXmlRpcStructure()
        {
            XmlRpcStruct brivoStructure = new XmlRpcStruct
            {
                ["keyword"]     = Keyword,
                ["operator"]    = Operator
            };

            // A set CompareIdStruct takes precedence: its id structure becomes the value and Value
            // is ignored.
            if (CompareIdStruct != null)
                brivoStructure["value"] = CompareIdStruct.BuildXmlRpcStructure();
            else
                brivoStructure["value"] = Value;
            return brivoStructure;
        }
    }
}
