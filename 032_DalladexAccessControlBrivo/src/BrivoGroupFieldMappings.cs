/*
 * Holds seven visitor fields as strings, all empty by default. Driver uses the same shape in two
 * roles. The instance from DriverManager holds local column names, so its CardNumber serves as a
 * column key. The instance passed to ExecuteCommand holds one visitor's values, which are sent to
 * the remote service.
 */
namespace Dalladex.AccessControl.Brivo
{
    public class BrivoGroupFieldMappings
    {
        public string LobbyTrackRecordId { get; set; }

        public string CardNumber { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string StartDate { get; set; }

        public string EndDate { get; set; }

        public string Pin { get; set; }

        public BrivoGroupFieldMappings()
        {
            LobbyTrackRecordId  = string.Empty;
            CardNumber          = string.Empty;
            FirstName           = string.Empty;
            LastName            = string.Empty;
            StartDate           = string.Empty;
            EndDate             = string.Empty;
            Pin                 = string.Empty;
        }

        /// <summary>
        /// A null source resets every field to empty instead of throwing, so Assign(null) clears
        /// the mappings.
        /// </summary>
        public void Assign(BrivoGroupFieldMappings mp)
        {
            if (mp != null)
            {
                LobbyTrackRecordId  = mp.LobbyTrackRecordId;
                CardNumber          = mp.CardNumber;
                FirstName           = mp.FirstName;
                LastName            = mp.LastName;
                StartDate           = mp.StartDate;
                EndDate             = mp.EndDate;
                Pin                 = mp.Pin;
            }
            else
            {
                LobbyTrackRecordId  = string.Empty;
                CardNumber          = string.Empty;
                FirstName           = string.Empty;
                LastName            = string.Empty;
                StartDate           = string.Empty;
                EndDate             = string.Empty;
                Pin                 = string.Empty;
            }
        }
    }
}
