using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Xml;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.DataDiver
{
    /// <summary>
    /// Screens a person through the DataDiver web API.
    /// </summary>
    public class Driver : WatchListDriver<DataDiverConnectionSettings, DataDiverSearchData, DataDiverSetup>
    {
        /// <summary>
        /// Posts the login and each field searched (FirstName, LastName, DateOfBirth) as a form. The API answers with
        /// a list of the records that match, empty when none do.
        /// </summary>
        public override WatchListResultCodes PerformWatchListCheck(DataDiverSetup settings, bool useRelaxedCheck, bool showMatchingRecords)
        {
            var form = new NameValueCollection
            {
                { "UserName", settings.ConnectionSettings.UserName },
                { "Password", settings.ConnectionSettings.Password }
            };
            foreach (var criterion in settings.SearchData.SearchCriteria1)
            {
                form.Add(criterion.Key, criterion.Value);
            }

            var watchListResults = new XmlDocument();
            using (var webClient = new WebClient())
            {
                watchListResults.LoadXml(Encoding.UTF8.GetString(webClient.UploadValues(settings.ConnectionSettings.Website, form)));
            }

            if (watchListResults.DocumentElement.SelectNodes("*").Count == 0)
            {
                return WatchListResultCodes.PersonNotOnWatchList;
            }

            return showMatchingRecords
                ? ShowDialogs.ShowMatchingRecords(watchListResults)
                : WatchListResultCodes.PersonOnWatchListDenied;
        }
    }
}
