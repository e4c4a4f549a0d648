/*
 * A COM-visible server configuration with a string Id, reachable only through
 * IPrdServerConfiguration.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("A263AD1E-9ADF-4890-BBA9-43201B27BB18")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Vb6PrdServerConfiguration : IPrdServerConfiguration
    {
        public string Id { get; set; }

        public byte[] Configuration { get; set; }
    }
}
