using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SyneRa;

namespace Dalladex.Desktop.Common.Extensions
{
    public static class ComboBoxExtensions
    {
        /// <summary>
        /// The text of every item, in list order.
        /// </summary>
        public static List<string> GetListItems(this ComboBox comboBox)
        {
            return comboBox.Items.Cast<object>().Select(comboBox.GetItemText).ToList();
        }

        /// <summary>
        /// A box the user types in gives its trimmed text; a drop-down list its selected item.
        /// </summary>
        public static string GetSelectedValueString(this ComboBox comboBox)
        {
            if (comboBox.DropDownStyle != ComboBoxStyle.DropDownList)
            {
                return (comboBox.Text ?? string.Empty).Trim();
            }
            return comboBox.SelectedItem == null ? string.Empty : comboBox.GetItemText(comboBox.SelectedItem);
        }

        /// <summary>
        /// The value as the only item, selected (a drop-down list shows only its items).
        /// </summary>
        public static void InitializeWithDefaultValue(this ComboBox comboBox, string value)
        {
            comboBox.DataSource = null;
            comboBox.Items.Clear();
            comboBox.Items.Add(value ?? string.Empty);
            comboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Empties the list; a box the user types in keeps the text typed.
        /// </summary>
        public static void Reset(this ComboBox comboBox)
        {
            var text = comboBox.Text;
            comboBox.DataSource = null;
            comboBox.Items.Clear();
            if (comboBox.DropDownStyle != ComboBoxStyle.DropDownList)
            {
                comboBox.Text = text;
                comboBox.SelectionStart = comboBox.Text.Length;
            }
        }

        /// <summary>
        /// Selects the DalladexKeyValuePair item with the key; when no item has it, the first item
        /// if selectFirstItemIfNotFound, else nothing.
        /// </summary>
        public static void SelectItemByKey(this ComboBox comboBox, int key, bool selectFirstItemIfNotFound = false)
        {
            for (var i = 0; i < comboBox.Items.Count; i++)
            {
                var pair = comboBox.Items[i] as DalladexKeyValuePair<int, string>;
                if (pair != null && pair.Key == key)
                {
                    comboBox.SelectedIndex = i;
                    return;
                }
            }
            comboBox.SelectedIndex = selectFirstItemIfNotFound && comboBox.Items.Count > 0 ? 0 : -1;
        }
    }
}
