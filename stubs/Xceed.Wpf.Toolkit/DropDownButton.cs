// Stands in for the Xceed WPF Toolkit's DropDownButton: a button that opens its drop-down menu below itself when clicked.
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Xceed.Wpf.Toolkit
{
    public class DropDownButton : Button
    {
        public ContextMenu DropDown { get; set; }

        protected override void OnClick()
        {
            base.OnClick();
            if (DropDown != null)
            {
                DropDown.PlacementTarget = this;
                DropDown.Placement = PlacementMode.Bottom;
                DropDown.IsOpen = true;
            }
        }
    }
}
