/*
 * Holds a location's Id, Name and Description as strings, plus raw Content bytes, behind a fixed
 * COM Guid.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("20A07437-9150-4DE2-9449-8C5CF1DDFE18")]
    public interface ILocation
    {
        string Id { get; set; }

        string Name { get; set; }

        string Description { get; set; }

        byte[] Content { get; set; }
    }
}
