using Dalladex.CategoryExpander;
using Xunit;

namespace Dalladex.Tests.CategoryExpanderList
{
    /// <summary>
    /// 046's expander list (J050's navigator): while the host reports the current category's input invalid, the user can
    /// neither open another group nor pick another category. The WPF parts run against CategoryExpanderDouble.cs.
    /// </summary>
    public class CategoryExpanderTests
    {
        [Fact]
        public void InvalidInputHoldsTheUserInTheCurrentCategory()
        {
            var list = new CategoryExpanderListControl();
            list.InitializeControl(new[]
            {
                new CategoryGroup { Header = "A", HeaderEnumValue = 0, Items = { new CategoryItem { Caption = "a1", EnumValue = 0 }, new CategoryItem { Caption = "a2", EnumValue = 1 } } },
                new CategoryGroup { Header = "B", HeaderEnumValue = 1, Items = { new CategoryItem { Caption = "b1", EnumValue = 2 } } }
            });
            var valid = true;
            list.IsInputValidForCurrentCategoryEvent += (out bool isValid) => isValid = valid;

            list.Group("B").GroupExpander.Click();
            valid = false;
            list.Group("A").GroupExpander.Click();
            Assert.Equal("A: a1, a2 | B+: b1*", list.Shown);

            valid = true;
            list.Group("A").GroupExpander.Click();
            list.Group("A").Category("a2").Click();
            valid = false;
            list.Group("A").Category("a1").Click();
            list.Group("B").GroupExpander.Click();
            Assert.Equal("A+: a1, a2* | B: b1*", list.Shown);
        }
    }
}
