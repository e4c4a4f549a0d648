/*
 * Plain data holder for a card source record, with a nullable Id and LastModified and raw byte
 * arrays for Contents and Document.
 */
using System;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
    public class CardSource : IHasId, IHasName
    {
        public int? Id { get; set; }

        public string Name { get; set; }

        public byte[] Contents { get; set; }

        public byte[] Document { get; set; }

        public string Visibility { get; set; }

        public DateTime? LastModified { get; set; }
    }
}
