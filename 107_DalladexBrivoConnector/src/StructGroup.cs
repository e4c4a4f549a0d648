/*
 * Represents a group with a name, a nested BrivoStructId and a member count, and converts it to
 * and from an XML-RPC struct; both directions use the keys "name", "brivo_id" and "member_count",
 * so a built struct reads back to the same values.
 */
#region Using Directives

using CookComputing.XmlRpc;

#endregion

namespace Dalladex.BrivoConnector
{
    public class StructGroup
    {
        #region Constructors

        public StructGroup()
        {
            Name = string.Empty;
            BrivoId = new BrivoStructId();
            MemberCount = 0;
        }

        #endregion

        #region Properties

        public string Name { get; set; }

        public BrivoStructId BrivoId { get; set; }

        public int MemberCount { get; set; }

        #endregion

        #region Public

        public XmlRpcStruct BuildXmlRpcStructure()
        {
            var theStruct = new XmlRpcStruct();
            theStruct["name"] = Name;
            theStruct["brivo_id"] = BrivoId.BuildXmlRpcStructure();
            theStruct["member_count"] = MemberCount;

            return theStruct;
        }

        /// <summary>
        /// Returns false for a null struct and true otherwise; member_count is cast to int, so an
        /// entry holding another type throws.
        /// </summary>
        public bool ReadFromXmlRpcStructure(XmlRpcStruct theStruct)
        {
            if (theStruct == null)
                return false;

            Name = (string) theStruct["name"];
            BrivoId.ReadFromXmlRpcStructure((XmlRpcStruct) theStruct["brivo_id"]);
            MemberCount = (int) theStruct["member_count"];

            return true;
        }

        #endregion
    }
}
