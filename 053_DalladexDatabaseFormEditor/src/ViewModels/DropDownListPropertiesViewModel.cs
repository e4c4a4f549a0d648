/*
 * Backs the dialog that edits one drop-down list's properties. The constructor copies the list
 * name, the sort and non-list-entry flags and the item names out of the DropDownListData into
 * bindable properties. The commands then edit the ListItems collection in place by adding,
 * deleting, moving and sorting items, and each CanExecute turns off the selection-based commands
 * when they would fail. ValidateData rejects an empty name and duplicate item names, showing a
 * message box for the first problem it finds. The database command confirms a long scan and then
 * opens a field-selection dialog owned by this window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;
using MessageBox = System.Windows.MessageBox;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public class DropDownListPropertiesViewModel : ViewModelBase
    {
        public bool IsItemsListValid { get; set; }
        public bool IsCaptionValid { get; set; }
        public DropDownListData DropDownListData { get; set; }
        private string _caption;

        private Dictionary<string, string> _list;
        private bool _isSelected;
        private ObservableCollection<ListItem> _listItems;

        public ObservableCollection<ListItem> ListItems
        {
            get { return _listItems; }
            set
            {
                if (_listItems == value) return;
                _listItems = value;
                OnPropertyChanged(() => ListItems);
            }
        }

        private ListItem _selectedListItem;
        private bool _isSortList;
        private bool _isAllownonListEntries;

        private SelectDatabaseField _selectDatabaseField;
        /// <summary>
        /// Used as Owner of the field-selection dialog so that it opens modally over this window.
        /// </summary>
        private readonly Window _dropDownListPropertiesWindow;

        public ListItem SelectedListItem
        {
            get { return _selectedListItem; }
            set
            {
                if (_selectedListItem == value) return;
                _selectedListItem = value;
                OnPropertyChanged(() => SelectedListItem);
            }
        }

        public bool IsAllownonListEntries
        {
            get { return _isAllownonListEntries; }
            set
            {
                if (_isAllownonListEntries == value) return;
                _isAllownonListEntries = value;
                OnPropertyChanged(() => IsAllownonListEntries);
            }
        }

        public bool IsSortList
        {
            get { return _isSortList; }
            set
            {
                if (_isSortList == value) return;
                _isSortList = value;
                OnPropertyChanged(() => IsSortList);
            }
        }

        /// <summary>
        /// Boolean to hold the Is Selected Property
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                if (_isSelected == value) return;
                _isSelected = value;
                OnPropertyChanged(() => IsSelected);
            }
        }

        public Dictionary<string, string> List
        {
            get => _list;
            set
            {
                if (_list == value) return;
                _list = value;
                OnPropertyChanged(() => List);
            }
        }

        /// <summary>
        /// String Property to hold the Drop-Down-List Name
        /// </summary>
        public string Caption
        {
            get => _caption;
            set
            {
                if (_caption == value)
                    return;
                _caption = value;
                OnPropertyChanged(() => Caption);
            }
        }
        public System.Windows.Input.ICommand AddItemCommand { get; set; }
        public System.Windows.Input.ICommand DeleteItemCommand { get; set; }
        public System.Windows.Input.ICommand PushUpCommand { get; set; }
        public System.Windows.Input.ICommand PushDownCommand { get; set; }
        public System.Windows.Input.ICommand SortListCommand { get; set; }
        public System.Windows.Input.ICommand ItemTextChangedCommand { get; set; }
        public System.Windows.Input.ICommand PopulateFromDatabaseCommand { get; set; }
        
       public DropDownListPropertiesViewModel(DropDownListData dropDownListData, Window window)
        {
            _dropDownListPropertiesWindow = window;
            DropDownListData = dropDownListData;
            // Must exist before the loop below adds to it; when DropDownListData.Items is null the
            // list simply starts empty.
            ListItems = new ObservableCollection<ListItem>();
            AddItemCommand = new RelayCommand(AddItemExecute);
            DeleteItemCommand = new RelayCommand(DeleteItemExecute, DeleteItemCanExecute);
            PushUpCommand = new RelayCommand(PushUpExecute, PushUpCanExecute);
            PushDownCommand = new RelayCommand(PushDownExecute, PushDownCanExecute);
            SortListCommand = new RelayCommand(SortListExecute);
            PopulateFromDatabaseCommand = new RelayCommand(PopulateFromDatabaseExecute);

            // Editing happens on these copies; nothing in this class writes them back to
            // DropDownListData.
            Caption = DropDownListData.ListName;
            IsSortList = DropDownListData.SortListAlphabetically;
            IsAllownonListEntries = DropDownListData.AllowNonListEntries;
            if (DropDownListData.Items != null)
            {
                foreach (var item in DropDownListData.Items)
                {
                    ListItems.Add(new ListItem { Name = item });
                }
            }
        }

        /// <summary>
        /// Returns false on a null or empty Caption, and checks items only if the caption passed.
        /// Each item is compared by position against every other item, using ordinal,
        /// case-sensitive Name equality. For example, with A, B, A the outer pass at index 0 meets
        /// the A at index 2, the message names A, and both loops stop, so only the first duplicate
        /// is reported.
        /// </summary>
        public bool ValidateData()
        {
            IsCaptionValid = true;IsItemsListValid = true;
            if (string.IsNullOrEmpty(Caption))
            {
                IsCaptionValid = false;
                MessageBox.Show("Please enter a name for the drop-down list.");
            }
            // Lets the inner loop's break also end the outer loop once one duplicate has been
            // reported.
            var breakParent=false;
            if (IsCaptionValid)
            {
                foreach (var listItem in ListItems)
                {
                    var currentListValueIndex = ListItems.IndexOf(listItem);
                    foreach (var item in ListItems)
                    {

                        if (ListItems.IndexOf(item) != currentListValueIndex)
                        {
                            if (item.Name == listItem.Name)
                            {
                                IsItemsListValid = false;
                            }
                        }

                        // Checked after every comparison so that the message appears once, at the
                        // moment the first duplicate is found.
                        if (!IsItemsListValid)
                        {
                            MessageBox.Show("The value\"" + listItem.Name + "\" is already present in the list.Please enter a different value.");
                            breakParent = true;
                            break;
                        }
                    }

                    if (breakParent)
                    {
                        break;

                    }
                }

            }

            return IsCaptionValid && IsItemsListValid;
        }

        private void PopulateFromDatabaseExecute(object obj)
        {
            var result=MessageBox.Show("To build the list of items, Lobby Track will scan the entire database table. This process may take several minutes depending on the number of records in your database table. \n \nDo you want to continue?", "Confirm Database Scan", MessageBoxButton.YesNo);
            if (result==MessageBoxResult.Yes)
            {
                // ShowDialog blocks until the field-selection window closes; Owner keeps it above
                // this window, and ShowInTaskbar false hides its taskbar entry.
                _selectDatabaseField = new SelectDatabaseField
                {
                    ShowInTaskbar = false,
                    Owner = _dropDownListPropertiesWindow
                };
                _selectDatabaseField.ShowDialog();
            }
        }

        /// <summary>
        /// Acts only when the sort option is on. Names are copied out, sorted with the default
        /// string comparer and written back as new ListItem objects that carry just the Name, so
        /// the collection raises a reset and then one add per item.
        /// </summary>
        private void SortListExecute(object obj)
        {
            if (IsSortList)
            {
                var preSortedList = ListItems.Select(item => item.Name).ToList();
                preSortedList.Sort();
                ListItems.Clear();
                foreach (var item in preSortedList)
                {
                    ListItems.Add(new ListItem { Name = item });
                }
            }
        }

        private void AddItemExecute(object obj)
        {
            // Each new item is named New and becomes the selection; adding two without renaming
            // one makes ValidateData report New as a duplicate.
            ListItems.Add(new ListItem { Name = "New" });
            SelectedListItem = ListItems[ListItems.Count - 1];
        }

        private void DeleteItemExecute(object obj)
        {
            ListItems.Remove(SelectedListItem);

        }
        /// <summary>
        /// Keeps at least one item: with a single item, or with nothing selected, delete is
        /// disabled.
        /// </summary>
        private bool DeleteItemCanExecute(object obj)
        {
            return ListItems.Count > 1 && SelectedListItem!=null;

        }
        /// <summary>
        /// Moves the selected item one place up and keeps it selected. For example, with A, B, C
        /// and C selected at index 2, removing C and inserting it at 1 gives A, C, B.
        /// PushUpCanExecute keeps index 0 and a null selection out.
        /// </summary>
        private void PushUpExecute(object obj)
        {
            var indexOfSelectedListItem = ListItems.IndexOf(SelectedListItem);
            var selectedListItem = ListItems[indexOfSelectedListItem];
            ListItems.Remove(SelectedListItem);
            ListItems.Insert(indexOfSelectedListItem - 1, selectedListItem);
            SelectedListItem = ListItems[indexOfSelectedListItem - 1];
        }

        private bool PushUpCanExecute(object obj)
        {
            // IndexOf of a null selection is -1, so the null check, not the index test, is what
            // disables the command when nothing is selected.
            return ListItems.IndexOf(SelectedListItem) != 0 && SelectedListItem != null;
        }
        /// <summary>
        /// After the removal, inserting at the old index plus one puts the item past its next
        /// neighbour; for example, A, B, C with A selected becomes B, A, C.
        /// </summary>
        private void PushDownExecute(object obj)
        {
            var indexOfSelectedListItem = ListItems.IndexOf(SelectedListItem);
            var selected = ListItems[indexOfSelectedListItem];
            ListItems.Remove(SelectedListItem);
            ListItems.Insert(indexOfSelectedListItem + 1, selected);
            SelectedListItem = ListItems[indexOfSelectedListItem + 1];
        }

        private bool PushDownCanExecute(object obj)
        {
            // Disabled on the last item, where the insert at index plus one would fall past the
            // end, and when nothing is selected.
            return ListItems.IndexOf(SelectedListItem) != ListItems.Count - 1 && SelectedListItem != null;
        }

    }
}
