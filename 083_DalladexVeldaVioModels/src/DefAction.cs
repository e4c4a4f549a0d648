/*
 * Holds one action definition: a nullable Id, which IDefAction sees as text, and its Action text.
 */
using Dalladex.Database;

namespace Dalladex.VeldaVio.Models
{
    public class DefAction : IHasId, IDefAction
    {
        public int? Id { get; set; }

        string IDefAction.Id
        {
            get { return Id.ToString(); }
            set { }
        }

        public string Action { get; set; }
    }
}
