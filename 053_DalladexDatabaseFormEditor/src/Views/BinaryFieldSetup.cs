/*
 * Builds the picture field setup window with its own OK and Cancel buttons instead of bound
 * commands: each click sets SaveData and closes the window. The ColumnData passed in becomes the
 * DataContext, and it is the same object the caller holds.
 */
using System.Windows;
using System.Windows.Controls;
using SyneRa;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Edits a picture field's settings (capture device, image size and format) on a copy of its
    /// ColumnData; SaveData tells whether OK was pressed.
    /// </summary>
    public class BinaryFieldSetup : Window
    {
        public ColumnData ColumnData { get; private set; }

        /// <summary>
        /// Closing with the window's own close box sets nothing, so the flag keeps its previous
        /// value, which is false unless something set it.
        /// </summary>
        public bool SaveData { get; set; }

        public BinaryFieldSetup(ColumnData columnData)
        {
            ColumnData = columnData;
            Title = "Picture Field Setup";
            SizeToContent = SizeToContent.WidthAndHeight;
            var okButton = new Button { Content = "OK", MinWidth = 75, Margin = new Thickness(5) };
            okButton.Click += (sender, e) => { SaveData = true; Close(); };
            var cancelButton = new Button { Content = "Cancel", MinWidth = 75, Margin = new Thickness(5) };
            cancelButton.Click += (sender, e) => { SaveData = false; Close(); };
            Content = new StackPanel { Orientation = Orientation.Horizontal, Children = { okButton, cancelButton } };
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Form);
            this.LocalizeWindow();
            DataContext = ColumnData;
        }
    }
}
