using System;
using Dalladex.Database.FormEditor.Converters;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel
    {
        /// <summary>
        /// Occures when <see cref="ColorPickerDialog"/> is closed in Data Row Background case.
        /// </summary>
        /// <param name="sender">An instance of <see cref="ColorPickerDialog"/>.</param>
        /// <param name="e">Instance od <see cref="EventArgs"/></param>
        private void ColorPickerDialogDRb_Closed(object sender, EventArgs e)
        {
            // On cancel the stored color stays as it was, but it is still written to every
            // selected field below, so the whole selection ends up with one value.
            if (ColorPickerDialog.ColorPickerDialogViewModel.DialogResult)
            {
                // The picked color is kept as "#" followed by the converter's hex string.
                DataRowBackground = "#" + ColorHexConverter.ColorToHexString(
                   ColorPickerDialog.ColorPickerDialogViewModel.NewColor);
            }

            foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
            {
                item.ColumnData.DataRowBackground = DataRowBackground;
            }

            // Forces a redraw so the new color appears on the canvas.
            PanelsManager.Instance.SelectedPanel.SelectionService.ChangeSelectedState();
        }

        /// <summary>
        /// Occures when <see cref="ColorPickerDialog"/> is closed in Column Name Row Font color case.
        /// </summary>
        /// <param name="sender">An instance of <see cref="ColorPickerDialog"/>.</param>
        /// <param name="e">Instance od <see cref="EventArgs"/></param>
        private void ColorPickerDialogCRF_Closed(object sender, EventArgs e)
        {
            // Same pattern as the data-row background: update on OK, then apply to the whole
            // selection either way.
            if (ColorPickerDialog.ColorPickerDialogViewModel.DialogResult)
            {
                ColumnNameRowFontColor = "#" + ColorHexConverter.ColorToHexString(
                    ColorPickerDialog.ColorPickerDialogViewModel.NewColor);
            }

            foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
            {
                item.ColumnData.ColumnNameFontColor = ColumnNameRowFontColor;
            }

            PanelsManager.Instance.SelectedPanel.SelectionService.ChangeSelectedState();
        }

        /// <summary>
        /// Occures when <see cref="ColorPickerDialog"/> is closed in Column Name Row Background case.
        /// </summary>
        /// <param name="sender">An instance of <see cref="ColorPickerDialog"/>.</param>
        /// <param name="e">Instance od <see cref="EventArgs"/></param>
        private void ColorPickerDialogCRB_Closed(object sender, EventArgs e)
        {
            // Same pattern for the column-name row background.
            if (ColorPickerDialog.ColorPickerDialogViewModel.DialogResult)
            {
                ColumnNameRowBackground = "#" + ColorHexConverter.ColorToHexString(
                    ColorPickerDialog.ColorPickerDialogViewModel.NewColor);
            }

            foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
            {
                item.ColumnData.ColumnNameBackground = ColumnNameRowBackground;
            }

            PanelsManager.Instance.SelectedPanel.SelectionService.ChangeSelectedState();
        }

        /// <summary>
        /// Occures when <see cref="ColorPickerDialog"/> is closed in Data Row Font Color case.
        /// </summary>
        /// <param name="sender">An instance of <see cref="ColorPickerDialog"/>.</param>
        /// <param name="e">Instance od <see cref="EventArgs"/></param>
        private void ColorPickerDialogDRF_Closed(object sender, EventArgs e)
        {
            // Same pattern for the data-row font color.
            if (ColorPickerDialog.ColorPickerDialogViewModel.DialogResult)
            {
                DataRowFontColor = "#" + ColorHexConverter.ColorToHexString(
                      ColorPickerDialog.ColorPickerDialogViewModel.NewColor);
            }

            foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
            {
                item.ColumnData.DataRowFontColor = DataRowFontColor;
            }

            PanelsManager.Instance.SelectedPanel.SelectionService.ChangeSelectedState();
        }
    }
}
