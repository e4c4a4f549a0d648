// Stand-in for the MK Denial web service: a DenialSearch (login, Name, Street, City, State, Country) answered with the matching entries of its denial lists.
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace WatchListServices
{
    /// <summary>
    /// One Denial for each listed person of the name. A wrong login is refused with 401.
    /// </summary>
    public class MkDenialServer : ScreeningServer
    {
        public MkDenialServer(string userName, string password) : base(userName, password)
        {
        }

        protected override string Answer(HttpListenerRequest request, string body, HttpListenerResponse response)
        {
            var search = XElement.Parse(body);
            if ((string)search.Element("UserName") != UserName || (string)search.Element("Password") != Password)
            {
                response.StatusCode = 401;
                return null;
            }

            return new XElement("DenialResult", FindByName((string)search.Element("Name")).Select(person => new XElement("Denial",
                new XElement("Name", person.Name),
                new XElement("Country", person.Country ?? string.Empty),
                new XElement("List", person.List ?? string.Empty)))).ToString();
        }
    }
}
