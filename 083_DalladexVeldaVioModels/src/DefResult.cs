/*
 * Holds one result definition: a nullable Id, which IDefResult sees as text, and its Result text.
 */
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
    public class DefResult : IHasId, IDefResult
    {
        public int? Id { get; set; }

        string IDefResult.Id
        {
            get { return Id.ToString(); }
            set { }
        }

        public string Result { get; set; }
    }
}
