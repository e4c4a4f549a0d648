using System.Collections.ObjectModel;
using System.Windows.Controls;

using SyneRa;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Interaction logic for SortSetupDialog.xaml.
    /// </summary>
    public partial class SortSetupDialog
    {
        /// <summary>
        /// Used to Hold SortSetupViewModel.
        /// </summary>
        private readonly SortSetupViewModel _sortSetupViewModel;

        /// <summary>
        /// Gets or sets SortRecordDataCollection.
        /// </summary>
        public ObservableCollection<SortRecordData> SortRecordDataCollection { get; set; }

        /// <summary>
        /// Overloaded Constructor.
        /// </summary>
        public SortSetupDialog()
        {
            SortRecordDataCollection = new ObservableCollection<SortRecordData>();
            // The view model receives this same collection instance, so the dialog and the view
            // model see the same rows.
            _sortSetupViewModel = new SortSetupViewModel(SortRecordDataCollection, this);

            InitializeComponent();

            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Form);
            UiLocalizationUtilities.LocalizeWindow(this);

            DataContext = _sortSetupViewModel;
        }

        /// <summary>
        /// Used to Add Rows on Selection change in combo.
        /// </summary>
        /// <param name="sender">
        /// Specifies Source Object.
        /// </param>
        /// <param name="e">
        /// Used to get Event Data.
        /// </param>
        private void Combine_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // RowNumber of the selected grid row is the index into the collection. It must match
            // the row's position, and the selected row must be the one whose combo fired.
            var comboBox = sender as ComboBox;
            // A row is added only when "And" is newly chosen. Reselecting the value already shown
            // in the combo's text adds nothing.
            if (comboBox != null && comboBox.SelectedItem.ToString() == "And" && comboBox.SelectedItem.ToString() != comboBox.Text)
            {
                _sortSetupViewModel.AddRow(_sortSetupViewModel.SelectedSortRecordData.RowNumber);
            }

            // Later rows are deleted only when the stored Combine value is not already "End", so
            // choosing "End" again deletes nothing.
            if (comboBox != null
                && comboBox.SelectedItem.ToString() == "End"
                && comboBox.SelectedItem.ToString() != _sortSetupViewModel.SortRecordDataCollection[_sortSetupViewModel.SelectedSortRecordData.RowNumber].Combine)
            {
                _sortSetupViewModel.DeleteRows(_sortSetupViewModel.SelectedSortRecordData.RowNumber);
            }

            // Combine is written last because both checks above compare against the previous
            // value. Writing it first would stop the "End" check from ever passing.
            if (comboBox != null)
            {
                _sortSetupViewModel.SortRecordDataCollection[_sortSetupViewModel.SelectedSortRecordData.RowNumber].Combine =
                    comboBox.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// Used to Assign values to Corresponding Property on Selection change in combo.
        /// </summary>
        /// <param name="sender">
        /// Specifies Source Object.
        /// </param>
        /// <param name="e">
        /// Used to get Event Data.
        /// </param>
        private void SortingOrder_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                _sortSetupViewModel.SortRecordDataCollection[_sortSetupViewModel.SelectedSortRecordData.RowNumber].SortingOrder =
                    comboBox.SelectedItem.ToString();
            }
        }

        /// <summary>
        /// Used to Assign values to Corresponding Property on Selection change in combo.
        /// </summary>
        /// <param name="sender">
        /// Specifies Source Object.
        /// </param>
        /// <param name="e">
        /// Used to get Event Data.
        /// </param>
        private void SortOnField_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                _sortSetupViewModel.SortRecordDataCollection[_sortSetupViewModel.SelectedSortRecordData.RowNumber].SortOnField =
                    comboBox.SelectedItem.ToString();
            }
        }
    }
}
