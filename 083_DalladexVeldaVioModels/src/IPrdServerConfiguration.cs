/*
 * Holds a string Id and a raw Configuration byte array behind a fixed COM Guid.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("CF613EBD-187D-4160-8D48-7DE2EB10D4ED")]
    public interface IPrdServerConfiguration
    {
        string Id { get; set; }

        byte[] Configuration { get; set; }
    }
}
