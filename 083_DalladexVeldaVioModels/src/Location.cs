/*
 * Plain data holder for a location: nullable Id, name, description and binary content.
 */
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
    public class Location : IHasId, IHasName
    {
        public int? Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public byte[] Content { get; set; }
    }
}
