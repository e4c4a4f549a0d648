using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Dalladex.Desktop.Common.Views
{
    /// <summary>
    /// Lists the installed font families. A font name that is not installed here still shows
    /// and reads back, so a stored setting is not lost.
    /// </summary>
    public class FontComboCtl : ComboBox
    {
        public FontComboCtl()
        {
            DropDownStyle = ComboBoxStyle.DropDown;
            AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            AutoCompleteSource = AutoCompleteSource.ListItems;
            Items.AddRange(FontFamily.Families.Select(f => (object)f.Name).ToArray());
        }

        public string FontName
        {
            get { return Text; }
            set { Text = value; }
        }
    }
}
