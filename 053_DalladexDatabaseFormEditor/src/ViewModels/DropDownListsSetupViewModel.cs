/*
 * Lets a user manage a shared collection of drop-down list definitions from a setup window: it
 * shows their names and adds, edits or deletes a definition through three commands. The collection
 * passed in is changed in place, so the caller sees each change. Add and edit open a
 * DropDownListProperties dialog owned by the setup window. The dialog's Closed handler reads
 * SaveData and writes the dialog's result back only when it is set. After each change the name
 * list is rebuilt from the collection, and the selected name is what ties the UI selection to a
 * definition.
 */
namespace Dalladex.Database.FormEditor.ViewModels
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Input;
    using Dalladex.Database.FormEditor.Models;
    using Dalladex.Database.FormEditor.ViewModels.Base;
    using Dalladex.Database.FormEditor.Views;

    internal class DropDownListsSetupViewModel : ViewModelBase
    {
        #region Fields

        private ObservableCollection<string> _listsNameList;
        private string _selectedList;
        private DropDownListProperties _dropDownListProperties;
        /// <summary>
        /// Set as the Owner of each properties dialog opened by the add and edit commands.
        /// </summary>
        private readonly Window _dropDownListSetupWindow;

        #endregion

        #region Properties

        /// <summary>
        /// Set by GetSelectedDropDownListData and read again by the edit Closed handler to find the
        /// entry to replace.
        /// </summary>
        private DropDownListData SelectedDropDownListData { get; set; }

        public ObservableCollection<DropDownListData> DropDownListDataCollection { get; set; }

        public string SelectedList
        {
            get
            {
                return _selectedList;
            }

            set
            {
                if (_selectedList == value)
                {
                    return;
                }

                _selectedList = value;
                OnPropertyChanged(() => SelectedList);
            }
        }

        public ObservableCollection<string> ListsNameList
        {
            get
            {
                return _listsNameList;
            }

            set
            {
                if (_listsNameList == value)
                {
                    return;
                }

                _listsNameList = value;
                OnPropertyChanged(() => ListsNameList);
            }
        }

        public List<string> SelectedListItemsCollection { get; set; }

        #endregion

        #region Commands

        public ICommand AddListCommand { get; set; }

        public ICommand EditListCommand { get; set; }

        public ICommand DeleteListCaommand { get; set; }

        #endregion

        #region Constructor

        public DropDownListsSetupViewModel(Window dropDownListSetupWindow, ObservableCollection<DropDownListData> dropDownListDatas)
        {
            DropDownListDataCollection = dropDownListDatas;
            _dropDownListSetupWindow = dropDownListSetupWindow;

            AddListCommand = new RelayCommand(AddListExecute);
            EditListCommand = new RelayCommand(EditListExecute);
            DeleteListCaommand = new RelayCommand(DeleteListExecute);

            // Selection starts on the first name when any exist; with an empty collection
            // SelectedList stays null, which the delete command checks for.
            RefreshListsNameList(DropDownListDataCollection);
            if (ListsNameList.Count != 0)
            {
                SelectedList = ListsNameList[0];
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Builds a new collection instead of clearing the old one, so views bound to ListsNameList
        /// take it up through the change notification; names keep collection order and duplicates
        /// are kept.
        /// </summary>
        private void RefreshListsNameList(IEnumerable<DropDownListData> dropDownListDataList)
        {
            ListsNameList = new ObservableCollection<string>();

            foreach (var dropDownList in dropDownListDataList)
            {
                ListsNameList.Add(dropDownList.ListName);
            }
            OnPropertyChanged(() => ListsNameList);
        }

        /// <summary>
        /// Matches by name, so if several entries share a name the last one wins; if none match, as
        /// when SelectedList is null, a new empty DropDownListData is returned that was never added
        /// to the collection.
        /// </summary>
        private DropDownListData GetSelectedDropDownListData()
        {
            SelectedDropDownListData = new DropDownListData();

            foreach (var dropDownList in DropDownListDataCollection)
            {
                if (dropDownList.ListName == SelectedList)
                {
                    SelectedDropDownListData = dropDownList;
                }
            }

            return SelectedDropDownListData;
        }

        #endregion

        #region Proccessing

        private void AddListExecute(object obj)
        {
            _dropDownListProperties = new DropDownListProperties(new DropDownListData())
                {
                    ShowInTaskbar = false,
                    Owner = _dropDownListSetupWindow
                };

            _dropDownListProperties.Closed += dropDownListPropertiesAdd_Closed;
            _dropDownListProperties.ShowDialog();
        }

        /// <summary>
        /// Runs when the add dialog closes; the new list is appended only when the dialog reports
        /// SaveData.
        /// </summary>
        private void dropDownListPropertiesAdd_Closed(object sender, System.EventArgs e)
        {
            if (_dropDownListProperties.SaveData)
            {
                DropDownListDataCollection.Add(_dropDownListProperties.GetNewDropDownList());
                RefreshListsNameList(DropDownListDataCollection);
            }
        }

        private void EditListExecute(object obj)
        {
            _dropDownListProperties = new DropDownListProperties(GetSelectedDropDownListData())
            {
                ShowInTaskbar = false,
                Owner = _dropDownListSetupWindow
            };

            _dropDownListProperties.Closed += dropDownListPropertiesEdit_Closed;
            _dropDownListProperties.ShowDialog();
        }

        private void dropDownListPropertiesEdit_Closed(object sender, System.EventArgs e)
        {
            if (_dropDownListProperties.SaveData)
            {
                var dropDownListDataNew = _dropDownListProperties.GetNewDropDownList();

                // The index is -1 when no collection entry equals SelectedDropDownListData, as can
                // happen with the empty placeholder; the edited list is then appended.
                var dropDownListIndex = DropDownListDataCollection.IndexOf(SelectedDropDownListData);

                if (dropDownListIndex < 0)
                {
                    DropDownListDataCollection.Add(dropDownListDataNew);
                }
                else
                {
                    // Replaces the entry in place: with index 2, the new entry goes in at 2, the
                    // old one moves to 3 and is removed there, so the order of the other lists is
                    // kept.
                    DropDownListDataCollection.Insert(dropDownListIndex, dropDownListDataNew);
                    DropDownListDataCollection.RemoveAt(dropDownListIndex + 1);
                }

                RefreshListsNameList(DropDownListDataCollection);
                // Selection goes back to the first name; the list holds at least one name here
                // because the branch above has just added or kept an entry.
                SelectedList = ListsNameList[0];
            }
        }

        private void DeleteListExecute(object obj)
        {
            if (null != SelectedList)
            {
                // Asks for a Yes/No confirmation, and any answer other than Yes leaves the
                // collection unchanged.
                var result = MessageBox.Show("Are you sure you want to delete the drop-down list \"" + SelectedList + "\"?", "Confirmation", MessageBoxButton.YesNo);

                if (result == MessageBoxResult.Yes)
                {
                    // When no name matches, the empty placeholder from GetSelectedDropDownListData
                    // is what gets passed to Remove.
                    DropDownListDataCollection.Remove(GetSelectedDropDownListData());
                    RefreshListsNameList(DropDownListDataCollection);
                }
            }
        }

        #endregion
    }
}
