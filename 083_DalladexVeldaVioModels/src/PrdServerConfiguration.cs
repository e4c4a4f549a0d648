/*
 * Holds a server configuration as a raw byte array under a nullable Id, which
 * IPrdServerConfiguration sees as text.
 */
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
    public class PrdServerConfiguration : IHasId, IPrdServerConfiguration
    {
        public int? Id { get; set; }

        string IPrdServerConfiguration.Id
        {
            get { return Id.ToString(); }
            set { }
        }

        public byte[] Configuration { get; set; }
    }
}
