using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using SyneRa;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.MKDenial
{
    /// <summary>
    /// Screens a person through the MK Denial web service.
    /// </summary>
    public class Driver : WatchListDriver<MkDenialConnectionSettings, MkDenialSearchData, MkDenialSetup>
    {
        /// <summary>
        /// Posts the login and the person (Name made of first and last name, Street, City, State, Country) to the
        /// service as XML. It answers with one Denial element for each entry of its denial lists that matches.
        /// </summary>
        public override WatchListResultCodes PerformWatchListCheck(MkDenialSetup settings, bool useRelaxedCheck, bool showMatchingRecords)
        {
            var connectionSettings = settings.ConnectionSettings;
            var searchCriteria = settings.SearchData.SearchCriteria1;

            string name = DalladexKeyValuePairUtilities.GetValueFromList(searchCriteria, Constants.MkDenialXmlFieldFirstName) + " " +
                          DalladexKeyValuePairUtilities.GetValueFromList(searchCriteria, Constants.MkDenialXmlFieldLastName);
            var request = new XElement("DenialSearch",
                new XElement("UserName", connectionSettings.UserName ?? string.Empty),
                new XElement("Password", connectionSettings.Password ?? string.Empty),
                new XElement(Constants.MkDenialFieldName, name.Trim()),
                new[] { Constants.MkDenialFieldStreet, Constants.MkDenialFieldCity, Constants.MkDenialFieldState, Constants.MkDenialFieldCountry }
                    .Select(field => new XElement(field, DalladexKeyValuePairUtilities.GetValueFromList(searchCriteria, field))));

            XElement response;
            using (var webClient = new WebClient { Encoding = Encoding.UTF8 })
            {
                webClient.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                response = XElement.Parse(webClient.UploadString(connectionSettings.Website, request.ToString()));
            }

            return response.Elements("Denial").Any()
                ? WatchListResultCodes.PersonOnWatchListDenied
                : WatchListResultCodes.PersonNotOnWatchList;
        }
    }
}
