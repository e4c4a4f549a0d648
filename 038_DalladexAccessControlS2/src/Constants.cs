using System;

namespace Dalladex.AccessControl.S2
{
    /// <summary>
    /// Constants for use by S2 Adapter, its operations, and NetBox software
    /// </summary>
    public static class Constants
    {
        // XML elements
        #region Xml Constants : Elements
        /// <summary>
        /// XML "NETBOX-API" Element
        /// </summary>
        public const string XmlNodeNetboxApi   = "NETBOX-API";
        /// <summary>
        /// XML "COMMAND" Element
        /// </summary>
        public const string XmlNodeCommand     = "COMMAND";
        /// <summary>
        /// XML "PARAMS" Element
        /// </summary>
        public const string XmlNodeParams      = "PARAMS";
        /// <summary>
        /// XML "USERNAME" Element
        /// </summary>
        public const string XmlNodeUsername    = "USERNAME";
        /// <summary>
        /// XML "PASSWORD" Element
        /// </summary>
        public const string XmlNodePassword    = "PASSWORD";
        /// <summary>
        /// XML "ENCODEDNUM" Element
        /// </summary>
        public const string XmlNodeEncodedCardNumber = "ENCODEDNUM";
        /// <summary>
        /// XML "HOTSTAMP" Element
        /// </summary>
        public const string XmlNodeCardId = "HOTSTAMP";
        /// <summary>
        /// XML "CARDFORMAT" Element
        /// </summary>
        public const string XmlNodeCardFormat = "CARDFORMAT";
        /// <summary>
        /// XML "CARDFORMATS" Element
        /// </summary>
        public const string XmlNodeCardFormats = "CARDFORMATS";
        /// <summary>
        /// XML "WANTKEY" Element
        /// </summary>
        public const string XmlNodeWantKey     = "WANTKEY";
        /// <summary>
        /// XML "FIRSTNAME" Element
        /// </summary>
        public const string XmlNodeFirstName   = "FIRSTNAME";
        /// <summary>
        /// XML "LASTNAME" Element
        /// </summary>
        public const string XmlNodeLastName    = "LASTNAME";
        /// <summary>
        /// XML "MIDDLENAME" Element
        /// </summary>
        public const string XmlNodeMiddleName  = "MIDDLENAME";
        /// <summary>
        /// XML "EXPDATE" Element
        /// </summary>
        public const string XmlNodeExpirationDate  = "EXPDATE";
        /// <summary>
        /// XML "ACTDATE" Element
        /// </summary>
        public const string XmlNodeActivationDate  = "ACTDATE";
        /// <summary>
        /// XML "PERSONID" Element
        /// </summary>
        public const string XmlNodeS2RecordId  = "PERSONID";
        /// <summary>
        /// XML "ACCESSLEVELS" Element
        /// </summary>
        public const string XmlNodeAccessLevels = "ACCESSLEVELS";
        /// <summary>
        /// XML "ACCESSLEVEL" Element
        /// </summary>
        public const string XmlNodeAccessLevel = "ACCESSLEVEL";
        /// <summary>
        /// XML "NETBOX" Element
        /// </summary>
        public const string XmlNodeNetbox      = "NETBOX";
        /// <summary>
        /// XML "RESPONSE" Element
        /// </summary>
        public const string XmlNodeResponse    = "RESPONSE";
        /// <summary>
        /// XML "CODE" Element
        /// </summary>
        public const string XmlNodeCode        = "CODE";
        /// <summary>
        /// XML "DETAILS" Element
        /// </summary>
        public const string XmlNodeDetails     = "DETAILS";
        /// <summary>
        /// XML "ERRMSG" Element
        /// </summary>
        public const string XmlNodeErrorMessage = "ERRMSG";
        #endregion

        // XML "CODE" Element Values
        #region Xml Constants : Element Attribute Values
        /// <summary>
        /// XML "SUCCESS" Attribute Value
        /// </summary> 
        public const string XmlResponseSuccess = "SUCCESS";
        /// <summary>
        /// XML "FAIL" Attribute Value
        /// </summary>
        public const string XmlResponseFail    = "FAIL";
        #endregion

        // XML attributes
        #region Xml Constants : Attributes
        /// <summary>
        /// Name of Session ID Attribute
        /// </summary>
        public const string XmlAttributeSessionId   = "sessionid";
        /// <summary>
        /// Name of Command Attribute
        /// </summary>
        public const string XmlAttributeCommand     = "command";
        /// <summary>
        /// Name of the "Name" attribute
        /// </summary>
        public const string XmlAttributeName        = "name";
        /// <summary>
        /// Name of the "Num" attribute
        /// </summary>
        public const string XmlAttributeNum         = "num";        
        #endregion

        // S2 Commands
        #region Xml Constants : Command Attribute Values
        #region Legacy (V1) Command Attribute Value Names
        /// <summary>
        /// Legacy (V1) "Login" Command
        /// </summary>
        public const string S2CommandLogin          = "Login";
        /// <summary>
        /// Legacy (V1) "AddPerson" Command
        /// </summary>
        public const string S2CommandAddPerson      = "AddPerson";
        /// <summary>
        /// Legacy (V1) "ModifyPerson" Command
        /// </summary>
        public const string S2CommandModifyPerson   = "ModifyPerson";
        /// <summary>
        /// Legacy (V1) "RemovePerson" Command
        /// </summary>
        public const string S2CommandDeletePerson   = "RemovePerson";
        /// <summary>
        /// Legacy (V1) "GetPerson" Command
        /// </summary>
        public const string S2CommandGetPerson      = "GetPerson";
        /// <summary>
        /// Legacy (V1) "GetAccessLevels" Command
        /// </summary>
        public const string S2CommandGetAccessLevels = "GetAccessLevels";
        /// <summary>
        /// Legacy (V1) "GetCardFormats" Command
        /// </summary>
        public const string S2CommandGetCardFormats = "GetCardFormats";
        /// <summary>
        /// Legacy (V1) "AddCredential" Command
        /// </summary>
        public const string S2CommandAddCredential  = "AddCredential";
        /// <summary>
        /// Legacy (V1) "RemoveCredential" Command
        /// </summary>
        public const string S2CommandDeleteCredential   = "RemoveCredential";
        /// <summary>
        /// Legacy (V1) "Logout" Command
        /// </summary>
        public const string S2CommandLogout         = "Logout";
        #endregion
        #endregion

        // XML elements
        #region Xml Constants : S2-specific Element Names
        /// <summary>
        /// XML "connector" Element
        /// </summary>
        public const string XmlNodeS2Connector = "connector";
        /// <summary>
        /// XML "cardsourceproperties" Element
        /// </summary>
        public const string XmlNodeCardSourceProperties = "cardsourceproperties";
        #endregion

        #region URL Parameters
        /// <summary>
        /// Parameter Name for the API command over HTTP(s)
        /// </summary>
        public const string UrlParameterApiCommand  = "APIcommand=";
        #endregion

    }
}
