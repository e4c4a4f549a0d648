/*
 * Dialog for editing a drop-down list's caption, options and items, bound to a view model built
 * from the given DropDownListData. OK closes the window only when the view model's validation
 * passes, and then sets SaveData to true. Cancel sets SaveData to false before closing.
 * GetNewDropDownList copies the edited values into a new model.
 */
using System.Collections.Generic;
using System.Windows;
using SyneRa;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Dialog handling the properties of drop down lists
    /// </summary>
    public partial class DropDownListProperties
    {
        private readonly DropDownListPropertiesViewModel _dropDownListPropertiesViewModel;

        #region PROPERTIES

        public bool IsItemsListValid { get; set; }
        public bool IsCaptionValid { get; set; }
        public bool SaveData { get; set; }
        #endregion PROPERTIES

        public DropDownListProperties(DropDownListData dropDownListData)
        {
            // The view model is created before InitializeComponent and is given this window, so it
            // already exists when the XAML loads.
            _dropDownListPropertiesViewModel = new DropDownListPropertiesViewModel(dropDownListData, this);

            InitializeComponent();

            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.DALLADEX_YELLOW_ICON);

            // Localize the window
            UiLocalizationUtilities.LocalizeWindow(this);

            DataContext = _dropDownListPropertiesViewModel;
        }
        /// <summary>
        /// Conversion of the information: of the view model <see cref="DropDownListPropertiesViewModel"/> → to the model <see cref="DropDownListData"/>
        /// </summary>
        /// <returns></returns>
        public DropDownListData GetNewDropDownList()
        {
            // A new DropDownListData is built here. Items receives only each list item's Name, in
            // the view model's order.
            var newDropDownList = new DropDownListData
            {
                ListName = _dropDownListPropertiesViewModel.Caption,
                AllowNonListEntries = _dropDownListPropertiesViewModel.IsAllownonListEntries,
                SortListAlphabetically = _dropDownListPropertiesViewModel.IsSortList,
                Items = new List<string>(),
            };
            foreach (var newItem in _dropDownListPropertiesViewModel.ListItems)
            {
                newDropDownList.Items.Add(newItem.Name);
            }
            return newDropDownList;
        }

        /// <summary>
        /// If validation fails, the dialog stays open and SaveData keeps its current value.
        /// </summary>
        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            // Validate
            if (_dropDownListPropertiesViewModel.ValidateData())
            {
                SaveData = true;
                Close();
            }
        }
        
        private void ButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Marks the edits as not to be saved before closing.
            SaveData = false;
            Close();
        }
    }
}
