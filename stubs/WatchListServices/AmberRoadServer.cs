// Stand-in for Amber Road's restricted party screening XML integration: an RpsRequest (login, OrgCode, PartnerID, Name, address) answered with a Decision and the matching parties.
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace WatchListServices
{
    /// <summary>
    /// Decision Hold with one Match for each listed party of the name, else Clear. A wrong login, org code or partner
    /// ID is refused with 401.
    /// </summary>
    public class AmberRoadServer : ScreeningServer
    {
        public AmberRoadServer(string userName, string password, string orgCode, string partnerId) : base(userName, password)
        {
            OrgCode = orgCode;
            PartnerId = partnerId;
        }

        public string OrgCode { get; }
        public string PartnerId { get; }

        protected override string Answer(HttpListenerRequest request, string body, HttpListenerResponse response)
        {
            var screening = XElement.Parse(body);
            if ((string)screening.Element("UserName") != UserName || (string)screening.Element("Password") != Password ||
                (string)screening.Element("OrgCode") != OrgCode || (string)screening.Element("PartnerID") != PartnerId)
            {
                response.StatusCode = 401;
                return null;
            }

            var parties = FindByName((string)screening.Element("Name")).ToList();
            return new XElement("RpsResponse",
                new XElement("Decision", parties.Count > 0 ? "Hold" : "Clear"),
                new XElement("Matches", parties.Select(party => new XElement("Match",
                    new XElement("Name", party.Name),
                    new XElement("EntityID", People.IndexOf(party) + 1),
                    new XElement("RplType", party.List ?? string.Empty),
                    new XElement("RplCtryCode", party.Country ?? string.Empty))))).ToString();
        }
    }
}
