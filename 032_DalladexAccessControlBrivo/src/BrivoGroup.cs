/*
 * Holds a group's name and id, both empty strings until set.
 */
namespace Dalladex.AccessControl.Brivo
{
    public class BrivoGroup
    {
        public string Name { get; set; }
        public string Id { get; set; }

        public BrivoGroup()
        {
            Name = string.Empty;
            Id   = string.Empty;
        }
    }
}
