/*
 * A plain pair of untyped properties holding a value and its display description.
 */
namespace SyneRa
{
    public class ValueDescription
    {
        public object Value { get; set; }
        public object Description { get; set; }
    }
}
