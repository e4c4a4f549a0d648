/*
 * Lets the user choose the background of the selected canvas panel. The command handler makes sure
 * a BackgroundOption exists, passes it to the dialog's view model and calls SetOptions. It then
 * shows the dialog modally. On a positive result, the close handler stores the returned option and
 * paints the selected panel with one of two things: a solid color converted from a hex string, or
 * an image loaded from a path.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Dalladex.Database.FormEditor.Converters;
using Dalladex.Database.FormEditor.Enums;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.Views;
using CanvasPanel = Dalladex.Database.FormEditor.Controls.DrawingCanvas.Panel;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel
    {
        /// <summary>
        /// Initializes and shows dialog window.
        /// </summary>
        /// <param name="obj">Object for implementation.</param>
        private void BackgroundOptionsExecute(object obj)
        {
            _backgroundOptionsDialog = new BackgroundOptionsDialog
            {
                Owner = LayoutEditorWindow,
                ShowInTaskbar = false
            };
            // On the first opening the option starts as None, so the dialog always receives an
            // option object.
            if (BackgroundOption == null)
            {
                BackgroundOption = new BackgroundOption
                {
                    BackgroundOptions = BackgroundOptions.None
                };
            }

            // SetOptions must come after this assignment so that the dialog works from the current
            // option.
            _backgroundOptionsDialog.BackgroundOptionsViewModel.BackgroundOption = BackgroundOption;
            _backgroundOptionsDialog.BackgroundOptionsViewModel.SetOptions();
            _backgroundOptionsDialog.Closed += BackgroundOptionsDialog_Closed;
            _backgroundOptionsDialog.ShowDialog();
        }

        /// <summary>
        /// Occures when <see cref="BackgroundOptionsDialog"/> is closed.
        /// </summary>
        /// <param name="sender">An instance of <see cref="BackgroundOptionsDialog"/>.</param>
        /// <param name="e">Instance od <see cref="EventArgs"/></param>
        private void BackgroundOptionsDialog_Closed(object sender, EventArgs e)
        {
            var control = sender as BackgroundOptionsDialog;
            // The cast relies on this handler being attached only to BackgroundOptionsDialog
            // instances, as in BackgroundOptionsExecute.
            if (control.BackgroundOptionsViewModel.DialogResults)
            {
                BackgroundOption = control.BackgroundOptionsViewModel.BackgroundOption;
                // None, or any other value, matches no case and leaves the panel's current
                // background as it is.
                switch (BackgroundOption.BackgroundOptions)
                {
                    case BackgroundOptions.Color:
                        {
                            ((CanvasPanel)PanelsManager.Instance.SelectedPanel).Background =
                                new SolidColorBrush(
                                ColorHexConverter.HexToColor(
                                control.BackgroundOptionsViewModel.SelectedColor));
                            break;
                        }

                    case BackgroundOptions.Image:
                        {
                            // new Uri(string) throws on an empty or relative path, so ImagePath
                            // has to be an absolute path or URI.
                            var uri = new Uri(control.BackgroundOptionsViewModel.ImagePath);
                            var brush = new BitmapImage(uri);
                            ((CanvasPanel)PanelsManager.Instance.SelectedPanel).Background = new ImageBrush(brush);
                            break;
                        }
                }
            }
        }
    }
}
