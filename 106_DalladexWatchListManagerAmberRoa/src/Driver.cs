using System.Data;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using SyneRa;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.AmberRoad
{
    /// <summary>
    /// Screens a person through Amber Road's restricted party screening (XML integration).
    /// </summary>
    public class Driver : WatchListDriver<AmberRoadConnectionSettings, AmberRoadSearchData, AmberRoadSetup>
    {
        /// <summary>
        /// The Decision of a screening that found nothing.
        /// </summary>
        public const string DecisionClear = "Clear";

        /// <summary>
        /// Posts the login, OrgCode, PartnerID and the person (Name made of first and last name, and the address
        /// fields mapped) as XML. The answer holds a Decision and, under Matches, one Match for each restricted party
        /// found.
        /// </summary>
        public override WatchListResultCodes PerformWatchListCheck(AmberRoadSetup settings, bool useRelaxedCheck, bool showMatchingRecords)
        {
            var connectionSettings = settings.ConnectionSettings;
            var searchCriteria = settings.SearchData.SearchCriteria1;

            string name = DalladexKeyValuePairUtilities.GetValueFromList(searchCriteria, Constants.AmberRoadFieldFirstName) + " " +
                          DalladexKeyValuePairUtilities.GetValueFromList(searchCriteria, Constants.AmberRoadFieldLastName);
            var request = new XElement("RpsRequest",
                new XElement("UserName", connectionSettings.UserName ?? string.Empty),
                new XElement("Password", connectionSettings.Password ?? string.Empty),
                new XElement(Constants.AmberRoadFieldOrgCode, connectionSettings.OrgCode ?? string.Empty),
                new XElement(Constants.AmberRoadFieldPartnerID, connectionSettings.PartnerID ?? string.Empty),
                new XElement(Constants.AmberRoadFieldFullName, name.Trim()),
                searchCriteria.Where(pair => pair.Key != Constants.AmberRoadFieldFirstName && pair.Key != Constants.AmberRoadFieldLastName)
                              .Select(pair => new XElement(pair.Key, pair.Value)));

            XElement response;
            using (var webClient = new WebClient { Encoding = Encoding.UTF8 })
            {
                webClient.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                response = XElement.Parse(webClient.UploadString(connectionSettings.Website, request.ToString()));
            }

            if ((string)response.Element(Constants.AmberRoadFieldDecision) == DecisionClear)
            {
                return WatchListResultCodes.PersonNotOnWatchList;
            }

            if (!showMatchingRecords)
            {
                return WatchListResultCodes.PersonOnWatchListDenied;
            }

            // The parties found, one row each, for the operator to decide on.
            var searchResults = new DataSet();
            var matches = response.Element("Matches");
            if (matches != null)
            {
                searchResults.ReadXml(matches.CreateReader());
            }
            return ShowDialogs.ShowMatchingRecords(searchResults);
        }
    }
}
