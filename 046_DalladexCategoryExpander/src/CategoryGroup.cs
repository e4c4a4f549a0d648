/*
 * Holds one group's header text, header background, group value and category items; by default the
 * header is opaque light grey and Items is empty.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace Dalladex.CategoryExpander
{
    public class CategoryGroup
    {
        public string Header { get; set; }

        public Brush HeaderColor { get; set; }
        public int HeaderEnumValue { get; set; }
        public List<CategoryItem> Items { get; set; }

        public CategoryGroup()
        {
            HeaderColor = new SolidColorBrush(Color.FromArgb(255, 219, 217, 217));
            Items = new List<CategoryItem>();
        }
    }
}
