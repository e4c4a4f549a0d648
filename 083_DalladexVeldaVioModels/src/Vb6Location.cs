/*
 * COM-exposed location record whose Id is text; LocationTable's constructor parses that Id into an
 * integer.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("B1764C6E-7F32-47DF-B3C1-7453D00AB5F1")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Vb6Location : ILocation
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public byte[] Content { get; set; }
    }
}
