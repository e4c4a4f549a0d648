/*
 * String constants shared by the rest of the program. They cover remote method names, request
 * parameter names, search keyword and operator values, a host and two path strings, the XML indent
 * width, default mapped-field names, and XML node names. Other code pulls them in with `using
 * static`, so each name is used unqualified.
 */
namespace Dalladex.AccessControl.Brivo
{
	public static class Constants
	{
		/// <summary>
		/// Method-name strings. Changing a value, not just a constant's name, changes the text that
		/// every user of the constant receives.
		/// </summary>
		public const string MethodListGroups = "list_groups";
		public const string MethodRetrieveGroup = "retrieve_group";
		public const string MethodCreateUser = "create_user";
		public const string MethodStoreUser = "store_user";
		public const string MethodDeleteUser = "delete_user";
		public const string MethodListUsers = "list_users";
		public const string MethodRetrieveUser = "retrieve_user";
		public const string MethodListCustomFields = "list_custom_field_definitions";
		public const string MethodListAccounts = "list_accounts";
		public const string MethodListCards = "list_cards";

		/// <summary>
		/// Parameter and member names. Several differ from the similarly named defaults further
		/// down, for example "first_name" here versus "firstname" below.
		/// </summary>
		public const string XmlParamBrivoId = "brivo_id";
		public const string XmlParamExternalId = "external_id";
		public const string XmlParamId = "id";
		public const string XmlParamCardId = "card_id";
		public const string XmlParamCardIds = "card_ids";
		public const string XmlParamGroupIds = "group_ids";
		public const string XmlParamPin = "pin";
		public const string XmlParamName = "name";
		public const string XmlParamFirstName = "first_name";
		public const string XmlParamLastName = "last_name";
		public const string XmlParamEnabledDate = "enabled";
		public const string XmlParamExpiresDate = "expires";
		public const string XmlParamValue = "value";
		public const string XmlParamType = "type";
		/// <summary>
		/// The keyword and operator parameters are meant to be paired with the values declared
		/// below: KeywordCardValue or KeywordUserId for the keyword, and LogicalOperatorEquals or
		/// LogicalOperatorIsEmpty for the operator.
		/// </summary>
		public const string XmlParamKeyword = "keyword";
		public const string XmlParamLogicalOperator = "operator";
        public const string XmlParamMemberCount = "member_count";
        public const string XmlParamCustomFields = "custom_fields";
        public const string XmlParamFacility = "facility";
        public const string XmlParamFormatId = "format_id";
        /// <summary>
        /// A keyword value rather than a parameter name, despite being grouped with the parameter
        /// names.
        /// </summary>
        public const string KeywordCardValue = "card_value";

    public const string KeywordUserId = "user_id";
		public const string LogicalOperatorEquals = "eq";
		public const string LogicalOperatorIsEmpty = "empty";

		/// <summary>
		/// The host is kept separate from the path strings, so callers must join host and path
		/// themselves.
		/// </summary>
		public const string WebService = "api.brivo.com";

		public const string WebServiceUri = "/sso/xml-rpc";

		/// <summary>
		/// A second path string, distinct from WebServiceUri, for the same kind of joining.
		/// </summary>
		public const string OnSiteUri = "/cgi-bin/acs.fcgi";
		/// <summary>
		/// How many spaces to indent the generated XML.
		/// </summary>
		public const int Indentsize = 2;


		#region Brivo default field names		
		/// <summary>
		/// Default field names, all lowercase with no separators.
		/// </summary>
		public const string BrivoParamLobbyTrackRecordId = "recordid";
		public const string BrivoParamCardNumber = "cardnumber";
		public const string BrivoParamFirstName = "firstname";
		public const string BrivoParamLastName = "lastname";
		public const string BrivoParamEnableDate = "enabledate";
		public const string BrivoParamExpirationDate = "expirationdate";
		#endregion

		#region Brivo Xml Response field names
		/// <summary>
		/// Element names for the settings and response XML.
		/// </summary>
		public const string XmlNodeData = "data";
		public const string XmlNodeGroups = "groups";
		public const string XmlNodeGroup = "group";

		public const string XmlNodeConnection = "connection";
		public const string XmlNodeUsername = "username";
		public const string XmlNodePassword = "password";
		public const string XmlNodeAccountId = "accountid";

		public const string XmlNodeMapping = "mapping";
		public const string XmlNodeGroupName = "groupname"; 

		public const string XmlNodeTime = "time";
		public const string XmlNodeSystem = "system";
		public const string XmlNodeTransfer = "transfer";

		public const string XmlNodeResult = "result";
		public const string XmlNodeErrorMessage = "errormessage";

		/// <summary>
		/// A text value, not an element name, although it sits among the node constants.
		/// </summary>
		public const string XmlRequestSuccess = "success";
		public const string XmlNodeBrivoConnector = "connector";

		#endregion
	}
}
