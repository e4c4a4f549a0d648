// Stand-in for the First Advantage gateway: the instant search page (query userid, password, firstname, lastname, dob, packageid) answering a WDDX packet with HIT, CLEAR or ERROR.
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace WatchListServices
{
    /// <summary>
    /// HIT when someone on the list has the first and last name (and the date of birth, where both sides have one).
    /// </summary>
    public class FirstAdvantageServer : ScreeningServer
    {
        public const string SearchPage = "/gateway/gw_instant_via_form_post_xml_response.asp";

        public FirstAdvantageServer(string userName, string password) : base(userName, password)
        {
        }

        protected override string Answer(HttpListenerRequest request, string body, HttpListenerResponse response)
        {
            if (request.Url.AbsolutePath != SearchPage)
            {
                response.StatusCode = 404;
                return null;
            }

            var query = ParseForm(request.Url.Query);
            string Field(string name) => query.TryGetValue(name, out var value) ? value : string.Empty;

            if (Field("userid") != UserName || Field("password") != Password)
            {
                return Packet("ERROR", "Invalid user id or password");
            }
            if (Field("firstname").Length == 0 || Field("lastname").Length == 0)
            {
                return Packet("ERROR", "First and last name are required");
            }

            string dateOfBirth = Field("dob");
            bool hit = FindByName(Field("firstname") + " " + Field("lastname"))
                .Any(person => string.IsNullOrEmpty(person.DateOfBirth) || dateOfBirth.Length == 0 || person.DateOfBirth == dateOfBirth);
            return Packet(hit ? "HIT" : "CLEAR");
        }

        private static string Packet(params string[] values)
        {
            return new XElement("wddxPacket", new XAttribute("version", "1.0"), new XElement("header"),
                new XElement("data", new XElement("array", new XAttribute("length", values.Length),
                    values.Select(value => new XElement("string", value))))).ToString();
        }
    }
}
