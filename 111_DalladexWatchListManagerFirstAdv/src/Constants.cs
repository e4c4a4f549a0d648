/*
 * Holds the string constants for one screening connector: the log file name, the record XML field
 * names, the query-string fragments, the XML response node names and values, and the default base
 * address with its two path suffixes. The query fragments already carry their own "?" or "&"
 * separators, so a request URL is built by plain concatenation.
 */
namespace Dalladex.WatchListManager.FirstAdvantage
{
    internal static class Constants
    {
        #region Public Fields

        public const string FilenameFirstAdvantageLog = "firstAdvantage-connector.log";

        // FirstAdvantage XML field tags.
        public const string FirstAdvantageXmlFieldFirstName = "FirstName";
        public const string FirstAdvantageXmlFieldLastName = "LastName";
        public const string FirstAdvantageXmlFieldDateOfBirth = "DateOfBirth";

        // FirstAdvantage URL field tags.
        public const string FirstAdvantageUrlFieldUserId = "?userid=";
        public const string FirstAdvantageUrlFieldPassword = "&password=";
        public const string FirstAdvantageUrlFieldFirstName = "&firstname=";
        public const string FirstAdvantageUrlFieldLastName = "&lastname=";
        public const string FirstAdvantageUrlFieldDateOfBirth = "&dob=";
        public const string FirstAdvantageUrlFieldPackageId = "&packageid=";

        // URL match fields.
        public const string FirstAdvantageUrlMatchFieldFirstName = "&fna=";
        public const string FirstAdvantageUrlMatchFieldLastName = "&lna=";

        // FirstAdvantage XML response field tags.
        public const string XmlResponseNodeWddxPacket = "wddxPacket";
        public const string XmlResponseNodeData = "data";
        public const string XmlResponseNodeArray = "array";
        public const string XmlResponseValueHit = "HIT";
        public const string XmlResponseValueClear = "CLEAR";
        public const string XmlResponseValueError = "ERROR";

        // FirstAdvantage search/URL related variables.
        public const string FirstAdvantageDefaultUrl = "https://www.safevolunteers.com";
        /// <summary>
        /// One of the two suffixes is appended to the base address: the first for match tables, the
        /// second for the instant search.
        /// </summary>
        public const string FirstAdvantageUrlSuffixForMatch = "/gateway/gateway_omni_html_tables.asp";
        public const string FirstAdvantageUrlSuffixForSearch = "/gateway/gw_instant_via_form_post_xml_response.asp";
        public const string FirstAdvantageUrlParameterHiddenLinks = "&hiddenlinks=1";
        /// <summary>
        /// This carries two parameters in one fragment and starts with "&amp;", so it belongs after
        /// the "?" user id fragment.
        /// </summary>
        public const string FirstAdvantageUrlParameterPurpose = "&unique=01201210&purpose=visitor";

        #endregion
    }
}
