/*
 * Gathers the fixed vocabulary the connector shares with the Kantech server. The commands it can
 * issue are an enum. The XML element names it reads from responses are string constants, plus the
 * name of its settings file. Element names are grouped by the response they come from: general and
 * fault nodes, card records and their children, and login replies. Changing any string changes
 * which element name the code looks for.
 */
using System;

namespace Dalladex.KantechConnector
{
    /// <summary>
    /// Command to be performed by the connector/driver
    /// on the Kantech server.
    /// </summary>
    public enum KantechCommands
    {
        /// <summary>
        /// These members have no explicit values, so they number from 0 in declaration order: Login
        /// is 0 and GetCard is 8. Inserting or reordering members shifts the number of any command
        /// stored or compared as an integer.
        /// </summary>
        Login,
        Logout,
        GetAccessLevelList,
        GetAccessLevelFromId,
        GetCardTypes,
        AddCard,
        ModifyCard,
        DeleteCard,
        GetCard
    }

    /// <summary>
    /// General constants.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Kantech supports only 6 card information fields.
        /// </summary>
        public const int NumberOfCardInfoFields = 6;
        
        //---------------------- General Xml Response Nodes ----------------------------
        
        public const String XmlNodeStandardFault = "StandardFault";
        public const String XmlNodeMessage = "Message";
        public const String XmlNodeType = "Type";
        public const String XmlNodeOperator = "Operator";
        public const String XmlNodeSessionId = "SessionKey";
        /// <summary>
        /// The card info screen appends an index to this prefix for each index from 1 to
        /// NumberOfCardInfoFields, so index 3 looks up the label key "LABELCARDINFO3".
        /// </summary>
        public const String XmlNodeLabelCardInfoBase = "LABELCARDINFO";

        //---------------------- Card Record Response Nodes ----------------------------

        public const String XmlNodeCard = "Card";
        public const String XmlNodeCardNumberBase = "CardNumber";
        public const String XmlNodeCardUserName = "UserName";
        public const String XmlNodeCardInfoBase = "CardInfo"; 
        public const String XmlNodeStartDate = "StartDate";
        public const String XmlNodeEndDate = "EndDate";
        public const String XmlNodeUseEndDate = "UsingEndDate";
        public const String XmlNodeCardState = "CardState";
        public const String XmlNodeCardType = "CardType";
        public const String XmlNodeAccessLevel = "AccessLevel";
        public const String XmlNodeAccessLevelList = "CardAccessLevels";
        public const String XmlNodeCardAccessLevel = "CardAccessLevel";
        public const String XmlNodeAccessLevelId = "AccessLevelID";

        //---------------------- Card Record Child Nodes ----------------------------

        public const String XmlNodeSecondaryAccessLevels = "CardSecondaryAccessLevels";
        public const String XmlNodeLightAccessLevelList = "ArrayOfLightComponentOfAccessLevel";
        /// <summary>
        /// Names each item element inside the ArrayOfLightComponentOfAccessLevel list named on the
        /// line above.
        /// </summary>
        public const String XmlNodeLighAccessLevel = "LightComponentOfAccessLevel";

        public const String XmlNodeDescription = "Description";
        public const String XmlNodeId = "ID";
        public const String XmlNodeState = "State";

        //---------------------- Login Response Nodes ----------------------------        

        public const String XmlNodeGateWaySiteId = "GatewaySiteID";
        public const String XmlNodeSession = "Session";

        //---------------------- File Constants ----------------------------        

        public const String FilenameKantechXml = "kantech-config.xml";
    }
}
