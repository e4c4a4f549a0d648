/*
 * Lets the user pick one event from a searchable grid before the wizard continues. ShowStep asks
 * the shared ImportEventController to load the events, and LoadDataGrid rebuilds the columns and
 * wraps the list in a CollectionViewSource whose filter reads the search box. A search refreshes
 * that view and the record-count label. Selection changes keep each row's IsSelected flag matched
 * to the grid's selected row and tell the wizard whether Next may be enabled. ProcessData hands
 * the chosen EventId back to the controller.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Dalladex.Cloud.Api.Models.Desktop;
using Dalladex.Cloud.TaskWizard.Controllers;
using SyneRa.Exceptions;
using Dalladex.Desktop.Wpf;
using Dalladex.UiLocalization;
using Dalladex.UiWizard;

namespace Dalladex.Cloud.TaskWizard.Views
{
    /// <summary>
    /// Interaction logic for ImportEventListWizardStep.xaml
    /// </summary>
    public partial class ImportEventListWizardStep : UiWizardStepControl
    {
        #region Private Properties

        /// <summary>
        /// Stays null until a load returns at least one event. The search and count methods check
        /// it before they touch the view.
        /// </summary>
        private CollectionViewSource _itemSourceList;

        private ObservableCollection<SelectableEventModel> _gridEventList;

        #endregion

        #region Constructors

        public ImportEventListWizardStep()
        {
            this.InitializeComponent();

            UiLocalizationUtilities.LocalizeUserControl(this);
            SearchControlFilter.Initialize();
            SearchControlFilter.SearchOnKeyStrokes = true;
        }

        #endregion

        #region Public Methods

        public override bool ProcessData()
        {
            // Without a selected row nothing is loaded and false is returned. Otherwise the row's
            // EventId goes to the controller's LoadEvent.
            if (eventsDataGrid.SelectedItem == null)
            {
                return false;
            }

            ImportEventController.Instance.LoadEvent(((SelectableEventModel)eventsDataGrid.SelectedItem).EventId);

            return true;
        }

        public override void ShowStep()
        {
            // set mouse cursor to hour-glass (so user knows something is happening)
            Mouse.OverrideCursor = Cursors.Wait;

            // LoadEvents must run before LoadDataGrid, because LoadDataGrid copies the
            // controller's ListOfEvents into the grid.
            ImportEventController.Instance.LoadEvents();
            LoadDataGrid();
            
            Mouse.OverrideCursor = null;
        }

        public override bool IsNextButtonEnabled()
        {
            return eventsDataGrid.SelectedItem != null;
        }

        public override bool DoesFirstControlHaveFocus()
        {
            return eventsDataGrid.IsFocused;
        }

        public override bool DoesLastControlHaveFocus()
        {
            return eventsDataGrid.IsFocused;
        }

        #endregion

        #region Private Methods

        private void LoadDataGrid()
        {
            try
            {
                // Clearing ItemsSource and Columns first lets the step be shown again and again
                // without adding duplicate columns.
                eventsDataGrid.ItemsSource = null;
                eventsDataGrid.Columns.Clear();

                // The checkbox column is read-only. Its tick comes from IsSelected, which the
                // selection handler sets, not from clicks on the box.
                eventsDataGrid.Columns.Add(new DataGridCheckBoxColumn
                {
                    IsReadOnly = true,
                    IsThreeState = false,
                    Header = "",
                    Binding = new Binding("IsSelected")
                });

                // event name
                eventsDataGrid.Columns.Add(new DataGridTextColumn
                {
                    Header = "Name",
                    Binding = new Binding("EventName")
                });

                // event start date
                eventsDataGrid.Columns.Add(new DataGridTextColumn
                {
                    Header = "Start Date",
                    Binding = new Binding("StartDate") { Converter = new DateConverter(), ConverterParameter = "StartDate" },
                });

                // event end date
                eventsDataGrid.Columns.Add(new DataGridTextColumn
                {
                    Header = "End Date",
                    Binding = new Binding("EndDate") { Converter = new DateConverter(), ConverterParameter = "EndDate" },
                });
                
                // With zero events, ItemsSource stays null and the grid shows no rows.
                var list = new ObservableCollection<SelectableEventModel>(ImportEventController.Instance.ListOfEvents);
                
                if (list.Count > 0)
                {
                    _gridEventList = list;
                    _itemSourceList = new CollectionViewSource { Source = _gridEventList };
                    // The filter is attached before View is read, so the first view already
                    // honours any text in the search box.
                    _itemSourceList.Filter += FilterGridList; // hook-up grid filter
                    var view = _itemSourceList.View;
                    eventsDataGrid.ItemsSource = view;
                }

                // highlight current event
                SelectCurrentEvent();
                this.RefreshRecordCountLabel();
            }
            catch (Exception ex)
            {
                // The exception is logged through HandleException, and the user then sees a
                // localized message box. The step stays on screen with the columns already
                // rebuilt.
                ex.HandleException();
                MessageBox.Show(UiLocalizationUtilities.Translate("An error occurred while retrieving the list of events.  See the Dalladex.log file for more information."), UiLocalizationUtilities.Translate("Unable to Retrieve Events"), MessageBoxButton.OK);
            }
        }

        private void FilterGridList(object sender, FilterEventArgs e)
        {
            // Empty or whitespace-only search text accepts every row. Otherwise a case-insensitive
            // substring test on EventName decides: the search "conf" keeps "Annual Conference" and
            // drops "Board Meeting".
            var filterText = SearchControlFilter.Text.Trim();

            if (string.IsNullOrEmpty(filterText))
            {
                e.Accepted = true;
                return;
            }

            var gridRow = e.Item as SelectableEventModel;

            // While a search is active, items that are not SelectableEventModel are always hidden.
            if (gridRow == null)
            {
                e.Accepted = false;
                return;
            }

            // Filter out columns by the filter text specified that the user has specified
            var shouldKeepRow = gridRow.EventName.ToLower().Contains(filterText.ToLower());

            if (shouldKeepRow)
            {
                e.Accepted = true;
                return;
            }

            e.Accepted = false;
        }

        private void SelectCurrentEvent()
        {
            var selectedEvent = ImportEventController.Instance.SelectedEventModel;

            if (selectedEvent == null)
            {
                return;
            }

            // Enumerating ItemsSource walks the filtered view, so the controller's event is found
            // only if the current filter shows it. It is matched by EventId, and only the first
            // match is marked and selected.
            var visits = eventsDataGrid.ItemsSource.Cast<SelectableEventModel>().ToList();
            var selectedVisit = visits.Where(selectableVisit => selectableVisit.EventId == selectedEvent.EventId).ToArray();

            foreach (var row in selectedVisit)
            {
                row.IsSelected = true;
                eventsDataGrid.SelectedItem = row;
                break;
            }
        }

        #endregion

        #region Event Handlers

        private void ScheduleDataGridSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Only the first added and the first removed item are updated, which fits single-row
            // selection. Next is then enabled exactly when a row is selected.
            if (e.AddedItems.Count > 0)
            {
                ((SelectableEventModel)e.AddedItems[0]).IsSelected = true;
            }

            if (e.RemovedItems.Count > 0)
            {
                ((SelectableEventModel)e.RemovedItems[0]).IsSelected = false;
            }

            this.SendRequestEnableNextButton(eventsDataGrid.SelectedItem != null);
        }

        private void RefreshGridItems()
        {
            // Refreshing the items makes the rows re-read their bound values, so the checkbox
            // column shows IsSelected changes. Then the selection is scrolled into view and focus
            // returns to the grid.
            eventsDataGrid.Items.Refresh();
            this.SendRequestEnableNextButton(eventsDataGrid.SelectedItem != null);

            if (eventsDataGrid.SelectedItem != null)
            {
                eventsDataGrid.ScrollIntoView(eventsDataGrid.SelectedItem, null);
            }

            eventsDataGrid.Focus();
        }

        private void ScheduleDataGridPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Enter asks the wizard to move forward, the same as a row double-click. Marking the
            // key handled keeps the grid from processing it as well.
            if (Key.Return == e.Key)//SEND TO THE NEXT STEP
            {
                SendRequestMoveForward();
                e.Handled = true; //ENTER KEY TONE
            }
            else if (e.Key == Key.Down)
            {
                // Down moves one row and stops at the last index. With 5 items, SelectedIndex 4
                // stays 4, and -1 (nothing selected) becomes 0.
                if (eventsDataGrid.SelectedIndex < (eventsDataGrid.Items.Count - 1))
                {
                    eventsDataGrid.SelectedIndex += 1;
                }
                // MOVE TO NEXT ROW OF GRID; RATHER THAN TOP = BOTTOM = TOP
                e.Handled = true; //SCROLL
            }
            else if (e.Key == Key.Up)
            {
                // Up does nothing at index 0 or when nothing is selected (-1).
                if (eventsDataGrid.SelectedIndex > 0)
                {
                    eventsDataGrid.SelectedIndex -= 1;
                }
                // MOVE TO PREVIOUS ROW OF GRID; RATHER THAN TOP = BOTTOM = TOP
                e.Handled = true; //SCROLL
            }
        }

        private void ScheduleDataGridRowDoubleClick(object sender, RoutedEventArgs e)
        {
            SendRequestMoveForward();
        }

        private void CheckRowSelection(object sender, MouseButtonEventArgs e)
        {
            GridMethods.CheckRowSelection(sender, e);
        }

        private void SearchControlFilterExecuteSearch(string searchText)
        {
            // No view exists until a non-empty list has loaded, so a search before then is
            // ignored.
            if (_itemSourceList == null)
            {
                return;
            }

            // Refreshing the view runs FilterGridList again on every row. The count label is then
            // recomputed from the rows now visible.
            _itemSourceList.View.Refresh();
            RefreshRecordCountLabel();
        }

        private void RefreshRecordCountLabel()
        {
            if (_itemSourceList == null)
            {
                // Without a view, the label shows zero records found, with the filter flag off.
                LabelRecordCount.Content = Localization.GetRecordsFoundCaption(0, false);
                LabelRecordCount.Visibility = Visibility.Visible;
                return;
            }

            // After filtering, Items.Count is the number of rows shown. The caption wording
            // depends on whether any search text is present.
            var wasFilterPassed = !string.IsNullOrEmpty(SearchControlFilter.Text.Trim());
            LabelRecordCount.Content = Localization.GetRecordsFoundCaption(eventsDataGrid.Items.Count, wasFilterPassed);
            LabelRecordCount.Visibility = Visibility.Visible;
        }

        private void ScheduleDataGridMouseUp(object sender, MouseButtonEventArgs e)
        {
            // A mouse-up on the grid goes through RefreshGridItems, which updates the checkbox
            // display, the Next button, scrolling and focus.
            RefreshGridItems();
        }

        #endregion
    }
}
