namespace Dalladex.WatchListManager.AmberRoad
{
    /// <summary>
    /// Values are const, so they are compiled into each use. Go by the value, not the constant
    /// name: the full-name field is "Name", and EntityId holds "EntityID" with a capital D.
    /// Changing a value changes the field name used wherever the constant appears, while renaming a
    /// constant does not.
    /// </summary>
    internal static class Constants
    {
        #region Misc constants

        /// <summary>
        /// Holds only the file name, with no directory; where the log lands depends on the code
        /// that opens it.
        /// </summary>
        public const string FilenameAmberRoadLog = "AmberRoad-connector.log";

        #endregion

        #region AmberRoadApi Field values

        /// <summary>
        /// FirstName
        /// </summary>
        public const string AmberRoadFieldFirstName = "FirstName";

        /// <summary>
        /// LastName
        /// </summary>
        public const string AmberRoadFieldLastName = "LastName";


        /// <summary>
        /// Name
        /// </summary>
        public const string AmberRoadFieldFullName = "Name";


        /// <summary>
        /// PartnerID
        /// </summary>
        public const string AmberRoadFieldPartnerID = "PartnerID";

        /// <summary>
        /// OrgCode
        /// </summary>
        public const string AmberRoadFieldOrgCode = "OrgCode";

        /// <summary>
        /// Decision
        /// </summary>
        public const string AmberRoadFieldDecision = "Decision";

        /// <summary>
        /// EmbargoMatch
        /// </summary>
        public const string AmberRoadFieldEmbargoMatch = "EmbargoMatch";

        /// <summary>
        /// ContactName
        /// </summary>
        public const string AmberRoadFieldContactName = "ContactName";
      

        /// <summary>
        /// SecondaryContactName
        /// </summary>
        public const string AmberRoadFieldSecondaryContactName = "SecondaryContactName";

        /// <summary>
        /// Address1
        /// </summary>
        public const string AmberRoadFieldAddress1 = "Address1";


        /// <summary>
        /// Address2
        /// </summary>
        public const string AmberRoadFieldAddress2 = "Address2";


        /// <summary>
        /// Address3
        /// </summary>
        public const string AmberRoadFieldAddress3 = "Address3";


        /// <summary>
        /// City
        /// </summary>
        public const string AmberRoadFieldCity = "City";


        /// <summary>
        /// StateCode
        /// </summary>
        public const string AmberRoadFieldStateCode = "StateCode";

        /// <summary>
        /// StateName
        /// </summary>
        public const string AmberRoadFieldStateName = "StateName";


        /// <summary>
        /// PostalCode
        /// </summary>
        public const string AmberRoadFieldPostalCode = "PostalCode";


        /// <summary>
        /// CountryCode
        /// </summary>
        public const string AmberRoadFieldCountryCode = "CountryCode";

        /// <summary>
        /// CountryName
        /// </summary>
        public const string AmberRoadFieldCountryName = "CountryName";

        /// <summary>
        /// EntityID
        /// </summary>
        public const string AmberRoadFieldEntityId = "EntityID";

        /// <summary>
        /// RplType
        /// </summary>
        public const string AmberRoadFieldRplType = "RplType";

        /// <summary>
        /// RplCtryCode
        /// </summary>
        public const string AmberRoadFieldRplCtryCode = "RplCtryCode";


        /// <summary>
        /// Phrase
        /// </summary>
       public const string AmberRoadFieldPhrase = "Phrase";

        /// <summary>
        /// PhraseType
        /// </summary>
        public const string AmberRoadFieldPhraseType = "PhraseType";

        #endregion

       /// <summary>
       /// This is an endpoint address rather than a field name. Changing it points the connector at
       /// a different service host.
       /// </summary>
       public const string AmberRoadDefaultUrl = "https://rps.managementdynamics.com/rpsapp/XMLIntegration";

    }
}
