/*
 * Shows a collection of objects in a list box, with optional New, Edit and Delete buttons, and
 * reports selections and double clicks through events. Each button event passes an out flag back,
 * so the subscriber decides whether the action happened; only then does the control reselect an
 * item and refresh the button states. Items enter the list box only through FillListBox, called
 * from InitializeUi and RefreshList. Every lookup maps the list box index back into the stored
 * collection with ElementAt, so the two must keep the same order and count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Dalladex.Desktop.Common;
using Dalladex.UiLocalization;

namespace Dalladex.Desktop.Wpf.Views
{
    /// <summary>
    ///     Interaction logic for ObjectListControl.xaml.
    /// </summary>
    public partial class ObjectListControl: IVb6CompatWpfControl
    {
        /// <summary>
        /// Enumerated again on every ElementAt lookup, so its order must match the list box items
        /// that were filled from it.
        /// </summary>
        private IEnumerable<object> _objectList;


        public delegate void ItemSelectedHandler(object item);

        public delegate void ItemDoubleClickedHandler(object item);

        /// <summary>
        /// Handlers report through the out flags whether anything was added, edited or deleted;
        /// this control discards the new-item out value.
        /// </summary>
        public delegate void NewButtonPushedHandler(out object item, out bool addIt);

        public delegate void EditButtonPushedHandler(int selectedIndex, out bool editIt);

        public delegate void DeleteButtonPushedHandler(int selectedIndex, out bool deleteIt);


        public event ItemSelectedHandler ItemSelected;

        public event ItemDoubleClickedHandler ItemDoubleClicked;

        public event NewButtonPushedHandler NewButtonPushed;

        public event EditButtonPushedHandler EditButtonPushed;

        public event DeleteButtonPushedHandler DeleteButtonPushed;


        /// <summary>
        /// Zero or a negative value means no limit; a positive value disables New once the list box
        /// holds that many items.
        /// </summary>
        public int MaxListSize { get; set; }

        public int SelectedIndex => listBoxDictionary.SelectedIndex;

        public ObjectListControl()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeUserControl(this);
        }

        public void InitializeUi(IEnumerable<object> objectList, string nameField, bool showNew, bool showEdit,
            bool showDelete)
        {
            _objectList = objectList;
            buttonNew.Visibility = showNew ? Visibility.Visible : Visibility.Collapsed;
            buttonEdit.Visibility = showEdit ? Visibility.Visible : Visibility.Collapsed;
            buttonDelete.Visibility = showDelete ? Visibility.Visible : Visibility.Collapsed;

            // Each object is shown by the named property rather than by its ToString text.
            listBoxDictionary.DisplayMemberPath = nameField;
            FillListBox();
            ToggleUi();
        }

        public void RefreshList(IEnumerable<object> objectList)
        {
            _objectList = objectList;
            FillListBox();
            ToggleUi();
        }

        public object GetSelectedItem()
        {
            // An index of -1 means nothing is selected and gives null.
            return listBoxDictionary.SelectedIndex < 0
                ? null
                : _objectList.ElementAt(listBoxDictionary.SelectedIndex);
        }

        private void FillListBox()
        {
            listBoxDictionary.Items.Clear();
            foreach (var obj in _objectList)
            {
                listBoxDictionary.Items.Add(obj);
            }
        }

        public bool DoesFirstControlHaveFocus()
        {
            return listBoxDictionary.IsKeyboardFocusWithin;
        }

        /// <summary>
        /// Checks the last visible button in the order Delete, Edit, New, and falls back to the
        /// list box when no button is visible.
        /// </summary>
        public bool DoesLastControlHaveFocus()
        {
            return buttonDelete.IsVisible ? buttonDelete.IsFocused : 
                   buttonEdit.IsVisible ? buttonEdit.IsFocused : 
                   buttonNew.IsVisible ? buttonNew.IsFocused : listBoxDictionary.IsKeyboardFocusWithin;
        }

        /// <summary>
        /// With MaxListSize 5 and 5 items, New is disabled. An empty list hides the list box and
        /// shows the no-items group box, and Hidden keeps their layout space. Edit and Delete need
        /// a selected item.
        /// </summary>
        private void ToggleUi()
        {
            var itemsInList = listBoxDictionary.Items.Count;
            buttonNew.IsEnabled = MaxListSize > 0 ? itemsInList < MaxListSize : true;
            groupBoxNoItems.Visibility = itemsInList > 0 ? Visibility.Hidden : Visibility.Visible;
            listBoxDictionary.Visibility = itemsInList > 0 ? Visibility.Visible : Visibility.Hidden;
            buttonEdit.IsEnabled = (itemsInList > 0)
                                   && (listBoxDictionary.SelectedIndex >= 0);
            buttonDelete.IsEnabled = (itemsInList > 0) && (listBoxDictionary.SelectedIndex >= 0);
        }

        private void NotifyItemSelected(object item)
        {
            ItemSelected?.Invoke(item);
        }

        private void NotifyItemDoubleClicked(object item)
        {
            ItemDoubleClicked?.Invoke(item);
        }

        private void EditSelectedObject()
        {
            if (listBoxDictionary.SelectedIndex < 0)
            {
                return;
            }

            var oldIndex = listBoxDictionary.SelectedIndex;
            if (_objectList.ElementAt(oldIndex) == null)
            {
                return;
            }
            // A subscriber that changes the collection must call RefreshList before returning, or
            // the reselection below will not see the change.
            EditButtonPushed.Invoke(listBoxDictionary.SelectedIndex, out var doing);
            if (!doing)
            {
                return;
            }
            // Clamps the old index when the list shrank during the edit, so index 4 with 3 items
            // left becomes 2.
            if (oldIndex >= listBoxDictionary.Items.Count)
            {
                oldIndex = listBoxDictionary.Items.Count - 1;
            }
            listBoxDictionary.SelectedIndex = oldIndex;
            NotifyItemSelected(_objectList.ElementAt(oldIndex));
            ToggleUi();

        }

        private void ButtonNewClick(object sender, RoutedEventArgs e)
        {
            NewButtonPushed.Invoke(out _, out var doing);
            if (!doing)
            {
                return;
            }
            // Selects the last list box item, so a new item must already be appended and refreshed
            // by the handler.
            listBoxDictionary.SelectedIndex = listBoxDictionary.Items.Count - 1;
            NotifyItemSelected(_objectList.ElementAt(listBoxDictionary.SelectedIndex));
            ToggleUi();
        }

        private void ButtonEditClick(object sender, RoutedEventArgs e)
        {
            EditSelectedObject();
        }

        private void ButtonDeleteClick(object sender, RoutedEventArgs e)
        {
            if (listBoxDictionary.SelectedIndex < 0)
            {
                return;
            }

            var oldIndex = listBoxDictionary.SelectedIndex;
            if (_objectList.ElementAt(oldIndex) == null)
            {
                return;
            }
            DeleteButtonPushed.Invoke(listBoxDictionary.SelectedIndex, out var doing);
            if (!doing)
            {
                return;
            }
            // When the last item is removed, subscribers receive null and the buttons are updated.
            if (listBoxDictionary.Items.Count < 1)
            {
                NotifyItemSelected(null);
                ToggleUi();
                return;
            }
            // Deleting index 2 of three items leaves two, so the selection moves to index 1;
            // otherwise the same index now selects the item that followed.
            if (oldIndex >= listBoxDictionary.Items.Count)
            {
                oldIndex = listBoxDictionary.Items.Count - 1;
            }
            listBoxDictionary.SelectedIndex = oldIndex;
            NotifyItemSelected(_objectList.ElementAt(listBoxDictionary.SelectedIndex));
            ToggleUi();
        }

        /// <summary>
        /// With Edit hidden or disabled, a double click only raises ItemDoubleClicked for the
        /// selected item; otherwise it acts like pressing Edit.
        /// </summary>
        private void ListBoxDictionaryMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if ((buttonEdit.Visibility != Visibility.Visible) || !buttonEdit.IsEnabled)
            {
                if (listBoxDictionary.SelectedIndex < 0)
                {
                    return;
                }
                NotifyItemDoubleClicked(_objectList.ElementAt(listBoxDictionary.SelectedIndex));
                return;
            }
            EditSelectedObject();
        }

        private void ListBoxDictionarySelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The selection becomes -1 when FillListBox clears the items, and that change is not
            // reported.
            if (listBoxDictionary.SelectedIndex < 0)
            {
                return;
            }
            NotifyItemSelected(_objectList.ElementAt(listBoxDictionary.SelectedIndex));
            ToggleUi();
        }
    }
}
