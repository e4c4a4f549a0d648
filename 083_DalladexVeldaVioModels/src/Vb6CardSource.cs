/*
 * A COM-visible card source that keeps Id and LastModified as strings. ClassInterfaceType.None
 * exposes it to COM only through ICardSource.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("B01429E2-6074-4854-9EAF-B6F86A22C0D6")]
    [ClassInterface(ClassInterfaceType.None)]
    public class Vb6CardSource : ICardSource
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public byte[] Contents { get; set; }

        public byte[] Document { get; set; }

        public string Visibility { get; set; }

        public string LastModified { get; set; }
    }
}
