/*
 * Saves the current filter either under a new name or over an existing stored filter, handing the
 * work to SaveFilterViewModel. The constructor fills the list with DeepClone results of the view
 * model's FilterList, checks the New option with a default name, and RearrangeUi shows the name
 * grid or the list to match the chosen option. Saving, from the button or a double-click in
 * overwrite mode, first validates and then calls OverwriteFilter with the list index or
 * SaveNewFilter with the trimmed name. DialogResult is set only when that call succeeds. If an
 * overwrite fails and the view model asks for a refresh, the list is rebuilt and New is checked
 * again.
 */
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.Database.FilterUi.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalladex.Desktop.Wpf.Controls;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FilterUi.Views
{
    public partial class SaveFilterWindow : DalladexWindow
    {
        private SaveFilterViewModel _viewModel;

        public SaveFilterWindow()
        {
            this.InitializeComponent();
            this.LocalizeWindow();
        }

        public SaveFilterWindow(SaveFilterViewModel viewModel)
        {
            // Constructor
            this.InitializeComponent();
            this.LocalizeWindow();
            _viewModel = viewModel;

            // Each list item shows its Name property.
            listBoxExistingFilters.DisplayMemberPath = "Name";

            WriteValuesToUi();
            RearrangeUi();
        }

        private void WriteValuesToUi()
        {
            FillFilterList();

            // Default check new file radio button, and set name
            this.radioButtonNew.IsChecked = true;
            textBoxNewName.Text = UiLocalizationUtilities.Translate("New Filter");
        }

        private void RearrangeUi()
        {
            // With nothing to overwrite, New is forced on and the Overwrite option is disabled.
            if (listBoxExistingFilters.Items.Count < 1)
            {
                radioButtonNew.IsChecked = true;
                radioButtonOverwrite.IsEnabled = false;
            }
            else
            {
                radioButtonOverwrite.IsEnabled = true;
            }


            if (radioButtonNew.IsChecked == true)
            {
                gridName.Visibility = Visibility.Visible;
                listBoxExistingFilters.Visibility = Visibility.Collapsed;
            }
            else
            {
                gridName.Visibility = Visibility.Collapsed;
                listBoxExistingFilters.Visibility = Visibility.Visible;
            }
        }

        private void FillFilterList()
        {
            listBoxExistingFilters.Items.Clear();
            // A null FilterList is treated as empty; items are added in FilterList order, which is
            // why the selected index can be passed to OverwriteFilter.
            foreach (var filter in _viewModel.FilterList ?? new System.Collections.Generic.List<RecordFilter>())
            {
                listBoxExistingFilters.Items.Add(filter.DeepClone());
            }
            if (listBoxExistingFilters.Items.Count > 0)
                listBoxExistingFilters.SelectedIndex = 0;
        }

        private void SaveAndClose()
        {
            if (!IsInputValid()) return;
            if (!SaveStoredFilter()) return;

            DialogResult = true;
            this.Hide();
        }


        private bool IsInputValid()
        {
            // A name made only of spaces counts as missing.
            if (radioButtonNew.IsChecked == true && string.IsNullOrEmpty(textBoxNewName.Text.Trim()))
            {
                MessageBox.Show(UiLocalizationUtilities.Translate("Please enter a name for the filter."),
                    "Filter Name Missing", MessageBoxButton.OK);
                return false;
            }

            if (radioButtonOverwrite.IsChecked == true && listBoxExistingFilters.SelectedIndex < 0)
            {
                MessageBox.Show(UiLocalizationUtilities.Translate("Please select a filter from the list."), 
                                UiLocalizationUtilities.Translate("Select Filter"),
                    MessageBoxButton.OK);
                return false;
            }

            return true;
        }

        private bool SaveStoredFilter()
        {
            if (radioButtonOverwrite.IsChecked == true)
            {
                // refreshList is read only when the overwrite fails; it then rebuilds the list and
                // resets the form to New.
                var success = _viewModel.OverwriteFilter(listBoxExistingFilters.SelectedIndex, out var refreshList);
                if (!success && refreshList)
                    WriteValuesToUi();

                return success;
            }
            else
            {
                return _viewModel.SaveNewFilter(textBoxNewName.Text.Trim());
            }
        }

        #region UI Events

        private void NewOverwriteToggled(object sender, RoutedEventArgs e)
        {
            RearrangeUi();
        }

        private void ListBoxExistingFiltersMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click saves only in overwrite mode, so it cannot trigger a save under the
            // new name.
            if (radioButtonOverwrite.IsChecked != true) return;
            SaveAndClose();
        }

        private void ButtonSaveClick(object sender, RoutedEventArgs e)
        {
            SaveAndClose();
        }

        private void ButtonHelpClick(object sender, RoutedEventArgs e)
        {
            DalladexHelp.OpenHelp(HelpContextId.FilterSave);
        }

        #endregion
    }
}
