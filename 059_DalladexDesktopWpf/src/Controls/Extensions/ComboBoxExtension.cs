/*
 * Extension methods that read and write a ComboBox's selection as a string, falling back to the
 * typed text of editable boxes, and that select or read items by the Tag of their ComboBoxItem
 * entries.
 */
using System.Windows.Controls;

namespace Dalladex.Desktop.Wpf.Controls.Extensions
{
    public static class ComboBoxExtension
    {
        public static string GetSelectedValueString(this ComboBox comboBox)
        {
            var result = string.Empty;

            if (comboBox.SelectedValue != null) {
                result = comboBox.SelectedValue.ToString();
            }

            // Text typed into an editable box that matches no item leaves SelectedValue null, so
            // the trimmed Text is returned instead.
            if (string.IsNullOrEmpty(result) && comboBox.IsEditable) {
                result = comboBox.Text?.Trim();
            }

            return result;
        }

        public static void SetSelectedValue(this ComboBox comboBox, string value)
        {
            comboBox.SelectedValue = value;
            // A value with no matching item does not change Text, so editable boxes get the text
            // set directly; null becomes an empty string.
            if (comboBox.Text != value && comboBox.IsEditable) {
                comboBox.Text = value ?? string.Empty;
            }
        }
        
        public static void SelectIndexByItemTag(this ComboBox comboBox, string tag)
        {
            for (var i = 0; i < comboBox.Items.Count; i++) {
                // Every item must be a ComboBoxItem; any other item type makes this cast throw.
                var comboBoxItem = (ComboBoxItem) comboBox.Items[i];
                if (comboBoxItem != null && comboBoxItem.Tag != null && comboBoxItem.Tag.ToString() == tag) {
                    comboBox.SelectedIndex = i;
                    return;
                }
            }
            // select the first item if nothing matches
            comboBox.SelectedIndex = 0;
        }


        public static string GetTagFromSelectedItem(this ComboBox combobox)
        {
            var selectedItem = (ComboBoxItem)combobox.SelectedItem;

            if (selectedItem == null || selectedItem.Tag == null) {
                return string.Empty;
            }

            return selectedItem.Tag.ToString();
        }
    }
}
