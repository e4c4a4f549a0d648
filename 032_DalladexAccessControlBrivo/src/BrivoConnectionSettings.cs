/*
 * Holds the login, account id, chosen group and base address for the remote access-control
 * service. Driver builds each request URL from WebService, Username and Password, and fills an
 * empty AccountId with the first account the service lists.
 */
namespace Dalladex.AccessControl.Brivo
{
    public class BrivoConnectionSettings
    {
        public BrivoConnectionSettings()
        {
            Username    = string.Empty;
            Password    = string.Empty;
            AccountId   = string.Empty;
            BrivoGroup  = new BrivoGroup();
            WebService  = "https://" + Constants.WebService;
        }

        public string Username { get; set; }

        public string Password { get; set; }

        public string AccountId { get; set; }

        public BrivoGroup BrivoGroup { get; set; }

        /// <summary>
        /// Scheme and host of the service; Constants.WebServiceUri is added as the path.
        /// </summary>
        public string WebService { get; set; }

        /// <summary>
        /// cf must not be null. BrivoGroup is copied by reference, so both settings share one group
        /// object afterwards.
        /// </summary>
        public void Assign(BrivoConnectionSettings cf)
        {
            Username    = cf.Username;
            Password    = cf.Password;
            AccountId   = cf.AccountId;
            BrivoGroup  = cf.BrivoGroup;
            WebService  = cf.WebService;
        }
    }
}
