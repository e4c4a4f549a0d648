/*
 * Holds the Kantech driver's shared constants: the number of card info fields, the XML element
 * names the driver's code refers to, and an enum that names nine Kantech server commands.
 */
namespace Dalladex.AccessControl.Kantech
{
    public static class Constants
    {

        #region misc constants & enums

        /// <summary>
        /// Loop bound for the card info labels: AccessManagerUi looks up LABELCARDINFO1 through
        /// LABELCARDINFO6. SetCardInfoLabel only has cases 1 to 6, so raising this value alone
        /// shows no extra labels.
        /// </summary>
        public const int NumberOfCardInfoFields = 6;

        #endregion


        #region xml convenience constants

        public const string XmlNodeStandardFault = "StandardFault";
        public const string XmlNodeMessage = "Message";
        public const string XmlNodeType = "Type";
        public const string XmlNodeOperator = "Operator";
        /// <summary>
        /// The element name is SessionKey even though the constant is called SessionId; it is
        /// separate from the Session element below.
        /// </summary>
        public const string XmlNodeSessionId = "SessionKey";


        // card xml parsing
        public const string XmlNodeLabelCardInfoBase = "LABELCARDINFO";
        public const string XmlNodeCard = "Card";
        public const string XmlNodeCardNumberBase = "CardNumber";
        public const string XmlNodeCardUserName = "UserName";
        public const string XmlNodeCardInfoBase = "CardInfo";
        public const string XmlNodeStartDate = "StartDate";
        public const string XmlNodeEndDate = "EndDate";
        public const string XmlNodeUseEndDate = "UsingEndDate";
        public const string XmlNodeCardState = "CardState";
        public const string XmlNodeCardType = "CardType";
        public const string XmlNodeAccessLevel = "AccessLevel";
        public const string XmlNodeAccessLevelList = "CardAccessLevels";
        public const string XmlNodeCardAccessLevel = "CardAccessLevel";
        public const string XmlNodeAccessLevelId = "AccessLevelID";
        public const string XmlNodeSecondaryAccessLevels = "CardSecondaryAccessLevels";
        public const string XmlNodeLightAccessLevelList = "ArrayOfLightComponentOfAccessLevel";
        public const string XmlNodeLighAccessLevel = "LightComponentOfAccessLevel";
        public const string XmlNodeDescription = "Description";


        // access level & card type xml parsing
        public const string XmlNodeId = "ID";
        public const string XmlNodeState = "State";
        public const string XmlNodeGateWaySiteId = "GatewaySiteID";

        public const string XmlNodeSession = "Session";
        #endregion

    }
    public enum KantechCommands
    {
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
}
