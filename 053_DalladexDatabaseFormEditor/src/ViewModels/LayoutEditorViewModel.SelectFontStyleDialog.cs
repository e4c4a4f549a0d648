using System;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel
    {
        /// <summary>
        /// Inizializes <see cref="SetFontStyleDialog"/> and shows dialog window for Caption.
        /// </summary>
        /// <param name="obj">Object for methode realization.</param>
        private void SetCaptionFontStyleExecute(object obj)
        {
            // The closed handler does the work, so it is attached before the modal ShowDialog
            // call.
            var setFontStyleDialog = new SetFontStyleDialog
            {
                ShowInTaskbar = false,
                Owner = LayoutEditorWindow
            };
            setFontStyleDialog.Closed += setCaptionFontStyle_Closed;
            setFontStyleDialog.ShowDialog();
        }

        /// <summary>
        /// Occures when <see cref="SetFontStyleDialog"/> is closed.
        /// </summary>
        /// <param name="sender">An instance of <see cref="SetFontStyleDialog"/>.</param>
        /// <param name="e">Instance od <see cref="EventArgs"/></param>
        private void setCaptionFontStyle_Closed(object sender, EventArgs e)
        {
            var setFontStyleDialog = sender as SetFontStyleDialog;
            // The sender is cast with "as" and used without a null check, so only a
            // SetFontStyleDialog may raise this.
            if (setFontStyleDialog.SetFontStyleViewModel.DialogResult)
            {
                foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
                {
                    item.ColumnData.CaptionFontFamily
                        = setFontStyleDialog.SetFontStyleViewModel.SelectedFontStyle;
                    // A size that does not parse as an integer falls back to 14.
                    item.ColumnData.CaptionFontSize = int.TryParse(
                        setFontStyleDialog.SetFontStyleViewModel.SelectedFontSize,
                        out var res)
                            ? res
                            : 14;
                    // The caption handler redraws each field; the data-font handler below does not
                    // call ChangeState.
                    item.ChangeState();
                }
            }
        }

        /// <summary>
        /// Inizializes <see cref="SetFontStyleDialog"/> and shows dialog window for ColumsValue.
        /// </summary>
        /// <param name="obj">Object for methode realization.</param>
        private void FontStyleExecute(object obj)
        {
            var setFontStyleDialog = new SetFontStyleDialog
            {
                ShowInTaskbar = false,
                Owner = LayoutEditorWindow
            };
            setFontStyleDialog.Closed += setFontStyle_Closed;
            setFontStyleDialog.ShowDialog();
        }

        /// <summary>
        /// Occures when <see cref="SetFontStyleDialog"/> is closed.
        /// </summary>
        /// <param name="sender">An instance of <see cref="SetFontStyleDialog"/>.</param>
        /// <param name="e">Instance od <see cref="EventArgs"/></param>
        private void setFontStyle_Closed(object sender, EventArgs e)
        {
            var setFontStyleDialog = sender as SetFontStyleDialog;
            if (setFontStyleDialog.SetFontStyleViewModel.DialogResult)
            {
                foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
                {
                    item.ColumnData.DataFontFamily = setFontStyleDialog.SetFontStyleViewModel.SelectedFontStyle;
                    // The same fallback of 14 applies to data font sizes.
                    item.ColumnData.DataFontSize = int.TryParse(
                        setFontStyleDialog.SetFontStyleViewModel.SelectedFontSize,
                        out var res)
                            ? res
                            : 14;
                }
            }
        }
    }
}
