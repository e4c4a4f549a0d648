using System;
using System.Net;
using System.Xml;
using SyneRa;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.FirstAdvantage
{
    /// <summary>
    /// Screens a person through the First Advantage gateway.
    /// </summary>
    public class Driver : WatchListDriver<FirstAdvantageConnectionSettings, FirstAdvantageSearchData, FirstAdvantageSetup>
    {
        /// <summary>
        /// Sends the login, the person's names and date of birth and the package to the gateway's search page. It answers
        /// with a WDDX packet whose array starts with HIT (on a list), CLEAR (not on a list) or ERROR and its reason.
        /// </summary>
        public override WatchListResultCodes PerformWatchListCheck(FirstAdvantageSetup settings, bool useRelaxedCheck, bool showMatchingRecords)
        {
            var connectionSettings = settings.ConnectionSettings;
            var searchCriteria = settings.SearchData.SearchCriteria1;

            string url = connectionSettings.Website.TrimEnd('/') + Constants.FirstAdvantageUrlSuffixForSearch
                         + Constants.FirstAdvantageUrlFieldUserId + Uri.EscapeDataString(connectionSettings.UserName ?? string.Empty)
                         + Constants.FirstAdvantageUrlFieldPassword + Uri.EscapeDataString(connectionSettings.Password ?? string.Empty)
                         + Constants.FirstAdvantageUrlFieldFirstName + Uri.EscapeDataString(DalladexKeyValuePairUtilities.GetValueFromList(searchCriteria, Constants.FirstAdvantageXmlFieldFirstName))
                         + Constants.FirstAdvantageUrlFieldLastName + Uri.EscapeDataString(DalladexKeyValuePairUtilities.GetValueFromList(searchCriteria, Constants.FirstAdvantageXmlFieldLastName))
                         + Constants.FirstAdvantageUrlFieldDateOfBirth + Uri.EscapeDataString(DalladexKeyValuePairUtilities.GetValueFromList(searchCriteria, Constants.FirstAdvantageXmlFieldDateOfBirth))
                         + Constants.FirstAdvantageUrlFieldPackageId + Uri.EscapeDataString(connectionSettings.PackageId ?? string.Empty)
                         + Constants.FirstAdvantageUrlParameterPurpose;

            var response = new XmlDocument();
            using (var webClient = new WebClient())
            {
                response.LoadXml(webClient.DownloadString(url));
            }

            var values = response.SelectNodes("/" + Constants.XmlResponseNodeWddxPacket + "/" + Constants.XmlResponseNodeData + "/" + Constants.XmlResponseNodeArray + "/*");
            string status = values.Count > 0 ? values[0].InnerText : string.Empty;
            switch (status)
            {
                case Constants.XmlResponseValueHit:
                    return WatchListResultCodes.PersonOnWatchListDenied;
                case Constants.XmlResponseValueClear:
                    return WatchListResultCodes.PersonNotOnWatchList;
                default:
                    // ERROR comes with the gateway's reason; any other answer is passed on as it came.
                    ErrorMessage = status == Constants.XmlResponseValueError && values.Count > 1 ? values[1].InnerText : response.OuterXml;
                    return WatchListResultCodes.ErrorOccured;
            }
        }
    }
}
