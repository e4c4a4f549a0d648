// Stand-in for the DataDiver web API: a form post of UserName, Password, FirstName, LastName and DateOfBirth, answered with the matching records.
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace WatchListServices
{
    /// <summary>
    /// A person matches on first and last name, and on the date of birth where both sides have one. A wrong login is
    /// refused with 401.
    /// </summary>
    public class DataDiverServer : ScreeningServer
    {
        public DataDiverServer(string userName, string password) : base(userName, password)
        {
        }

        protected override string Answer(HttpListenerRequest request, string body, HttpListenerResponse response)
        {
            var form = ParseForm(body);
            if (!form.TryGetValue("UserName", out var user) || user != UserName || !form.TryGetValue("Password", out var password) || password != Password)
            {
                response.StatusCode = 401;
                return null;
            }

            form.TryGetValue("FirstName", out var firstName);
            form.TryGetValue("LastName", out var lastName);
            form.TryGetValue("DateOfBirth", out var dateOfBirth);
            var records = FindByName(firstName + " " + lastName)
                .Where(person => string.IsNullOrEmpty(person.DateOfBirth) || string.IsNullOrEmpty(dateOfBirth) || person.DateOfBirth == dateOfBirth);
            return new XElement("Records", records.Select(person => new XElement("Record",
                new XElement("FirstName", person.FirstName),
                new XElement("LastName", person.LastName),
                new XElement("DateOfBirth", person.DateOfBirth ?? string.Empty),
                new XElement("Source", person.List ?? string.Empty)))).ToString();
        }
    }
}
