/*
 * Holds organization data with no logic: a nullable Id plus name, address, phone and website text.
 */
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
    public class Organization : IHasId
    {
        public Organization()
        {
        }

        // IHasId implementation
        public int? Id { get; set; }

        // Organization members
        public string OrganizationName { get; set; }
        public string Address { get; set; }
        public string Phone { get; set; }
        public string Website { get; set; }
    }
}
