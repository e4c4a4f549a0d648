using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    /// <summary>
    /// ICardSource represents a source of card holder records.
    /// </summary>
    [Guid("CE198A86-085E-4977-9A9C-FC0870C9CE41")]
    public interface ICardSource
    {
        /// <summary>
        /// Id is held as a string, so callers compare and pass it as text rather than as a number.
        /// </summary>
        string Id { get; set; }

        string Name { get; set; }

        byte[] Contents { get; set; }

        byte[] Document { get; set; }

        string Visibility { get; set; }

        /// <summary>
        /// LastModified is a string, so any ordering or comparison depends on the format the server
        /// writes.
        /// </summary>
        string LastModified { get; set; }
    }
}
