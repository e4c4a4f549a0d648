/*
 * Pairs a category's displayed caption with the int value reported for it.
 */
namespace Dalladex.CategoryExpander
{
    public class CategoryItem
    {
        public string Caption { get; set; }
        public int EnumValue { get; set; }
    }
}
