using System.Collections.ObjectModel;
using System.Windows;
using SyneRa;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Adds, edits and deletes the layout's drop-down lists; see
    /// <see cref="DropDownListsSetupViewModel"/>.
    /// </summary>
    public class DropDownListsSetup : Window
    {
        private readonly DropDownListsSetupViewModel _dropDownListsSetupViewModel;

        public DropDownListsSetup(ObservableCollection<DropDownListData> dropDownListDatas)
        {
            Title = "Drop-Down Lists";
            SizeToContent = SizeToContent.WidthAndHeight;
            Content = DialogButtons.Create("Add...", "AddListCommand", "Edit...", "EditListCommand", "Delete", "DeleteListCaommand");
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Form);
            this.LocalizeWindow();
            _dropDownListsSetupViewModel = new DropDownListsSetupViewModel(this, dropDownListDatas);
            DataContext = _dropDownListsSetupViewModel;
        }

        public ObservableCollection<DropDownListData> GetDropDownListDataCollection()
        {
            return _dropDownListsSetupViewModel.DropDownListDataCollection;
        }
    }
}
