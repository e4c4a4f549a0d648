/*
 * Builds the colour window in code with Pick, OK and Cancel buttons bound by command name. The
 * view model is created from the previous colour, and the window closes when the view model raises
 * RequestClose.
 */
using System.Windows;
using System.Windows.Media;
using SyneRa;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Picks a colour; see <see cref="ColorPickerDialogViewModel"/>. It closes when its view model
    /// asks.
    /// </summary>
    public class ColorPickerDialog : Window
    {
        public ColorPickerDialogViewModel ColorPickerDialogViewModel { get; private set; }

        public ColorPickerDialog(Color previousColor)
        {
            Title = "Color";
            SizeToContent = SizeToContent.WidthAndHeight;
            Content = DialogButtons.Create("Pick", "PickColorCommand", "OK", "OkCommand", "Cancel", "CancelCommand");
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.dalladex);
            this.LocalizeWindow();
            ColorPickerDialogViewModel = new ColorPickerDialogViewModel(previousColor);
            // The view model is given no reference to this window, so this handler is how its
            // commands close it.
            ColorPickerDialogViewModel.RequestClose += (sender, e) => Close();
            DataContext = ColorPickerDialogViewModel;
        }
    }
}
