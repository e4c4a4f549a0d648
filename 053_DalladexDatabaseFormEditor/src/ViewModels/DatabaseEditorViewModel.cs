/*
 * Drives a WPF editor window over one database table. It switches between a single-record view
 * drawn on canvases and a paged spreadsheet grid, and adds single, group and new-record edit
 * modes. Record order lives in _recordIdList, which holds the key values in display order.
 * _currentId indexes that list in single view, while CurrentPage and _recordsIdsInDataView
 * describe the grid page; most commands rebuild these and then push the result to the window's
 * named controls. Grid pages are built as DataViews by ParseRecordsOnPages, and column order,
 * widths and the cross-page selection are captured before each page change and restored after it.
 * Find runs on a BackgroundWorker and walks the id list with wrap-around, remembering visited ids
 * in _searchedIds, while reads and writes go through the static DataAdapter and many menu actions
 * are raised as static events for other code to handle.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Dalladex.Database.FormEditor.Enums;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.Properties;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.ViewModels.Template.DatabaseSource;
using Dalladex.Database.FormEditor.Views;
using Dalladex.Database.FormEditor.Models.DataAcess;
using System.Configuration;
using Microsoft.Windows.Controls;
using DataGridColumn = System.Windows.Controls.DataGridColumn;

namespace Dalladex.Database.FormEditor.ViewModels
{
    /// <summary>
    /// Takes the window it controls in its constructor and reads and writes that window's named
    /// controls directly, so it depends on the window's layout as well as on bindings.
    /// </summary>
    public class DatabaseEditorViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared by every column: SortFromDataView moves it Initial → Ascending → Descending →
        /// Initial on each header click, whichever column is clicked, and ParseRecordsOnPages
        /// treats Initial as plain table order.
        /// </summary>
        public SortingMode SortingMode { get; set; }
        /// <summary>
        /// Maps a column name to a table ordinal. The constructor seeds it from ColumnData
        /// positions; the grid-capture code refills it with each grid column's DisplayIndex minus
        /// one, leaving out the column headed "#"; SetColumnsOrder and ParseRecordsOnPages apply it
        /// with SetOrdinal.
        /// </summary>
        public Dictionary<string, int> ColumnsOrder { get; set; }
        /// <summary>
        /// Keyed by column header text; GetColumnsWidth fills it before the grid is rebuilt and
        /// SetColumnsWidth applies it afterwards. It stays null until the first capture, which
        /// SetColumnsWidth tolerates.
        /// </summary>
        public Dictionary<string, double> ColumnsWidth { get; set; }
        /// <summary>
        /// Held true while a view switch rewrites CurrentRecordIndex, so the setter does not start
        /// GoToRecord or GoToPage; the same method clears it at its end.
        /// </summary>
        public bool AllowGoToRecordExecuting { get; set; }
        /// <summary>
        /// True while a page change or a search rewrites the index and selection; meanwhile the
        /// CurrentRecordIndex setter skips navigation and the SelectedRecordsText setter drops the
        /// new value.
        /// </summary>
        public bool IsChangePageExecuting { get; set; }
        /// <summary>
        /// Grid page size; starts at 5 and is replaced by the number parsed from
        /// SelectedRecordsPerPage.
        /// </summary>
        public int RecordsPerPage { get; set; }
        /// <summary>
        /// Zero-based index into _dataViewList, shown to the user as CurrentPage + 1.
        /// </summary>
        public int CurrentPage { get; set; }
        /// <summary>
        /// Record ids selected in the grid across all pages, not just the visible one.
        /// ParseSelectedRecordsString rebuilds it from the range text and
        /// RefreshSelectedRecordsList prunes ids of the current page that the grid no longer
        /// selects.
        /// </summary>
        public List<string> SelectedDataGridIds { get; set; }
        /// <summary>
        /// Ids toggled by single-row clicks in GotMouseCaptureCommandExecute; comparing its count
        /// with the record count decides IsAllSelected.
        /// </summary>
        public List<string> PreviousSelectedIds { get; set; }
        /// <summary>
        /// Copy of PreviousSelectedIds taken at the start of each mouse capture, before that
        /// click's toggle is applied.
        /// </summary>
        public List<string> PreviosChekedSelectedIds { get; set; }
        /// <summary>
        /// Column widths recorded on the first mouse move over the grid, by column position;
        /// AutoSizeColumnCommandExecute writes them back.
        /// </summary>
        public List<double> DataGridColumnsStartWidth { get; set; }
        public bool IsChecked { get; set; }
        public string DataGridSortingType { get; set; }
        public FilterData CurrentFilter { get; set; }
        public bool IsNewRecordMode { get; set; }
        public bool IsTableViewVisibible { get; set; }
        public ObservableCollection<SortRecordData> SortRecordDataCollection { get; set; }
        public bool SelectedFromDataGrid { get; set; }
        /// <summary>
        /// Static, so all instances share one adapter; the constructor replaces it with a new one
        /// whose ColumnData is loaded and whose IdColumnName is set to the key column.
        /// </summary>
        public static DataAdapter DataAdapter { get; set; }
        #region Fields
        private readonly DatabaseEditor _databaseEditor;
        /// <summary>
        /// Key values of the records as strings, in the current display order; a position in this
        /// list plus one is the record number the user sees and types.
        /// </summary>
        private List<string> _recordIdList;
        /// <summary>
        /// Zero-based position in _recordIdList of the record shown in single view; -1 when there
        /// are no records. GetCurrentId pulls it back into range before use.
        /// </summary>
        private int _currentId;
        /// <summary>
        /// Ordinal of the "No" row-number column appended to each page table, taken before hidden
        /// columns are removed; DeleteHelpColumn and SpreadsheetViewExecute derive the grid column
        /// to drop from it.
        /// </summary>
        private int _helpColumnNumber;
        /// <summary>
        /// Position the current Find pass starts scanning from.
        /// </summary>
        private int _startedSearchId;
        /// <summary>
        /// Scratch list of selected ids used while building the range text and while group editing.
        /// </summary>
        private List<string> _selectedRecordsIds;
        private ObservableCollection<string> _recordsPerPageList;
        /// <summary>
        /// One DataView per grid page, built by ParseRecordsOnPages; null until the grid has been
        /// built once.
        /// </summary>
        private List<DataView> _dataViewList;
        private DataView _recordsDataView;
        private bool _isEditRecordCanvasVisible;
        private bool _isGroupEditCanvasVisible;
        private bool _isEditRecordControlsVosible;
        private bool _isMainControlsVisible;
        private bool _isSingleRecordViewVisible;
        private bool _isSpreadsheetViewVisible;
        private bool _isSelectRecordButtonsEnabled;
        private bool _isSearchButtonsEnabled;
        private bool _isCurreRecordIndexEnabled;
        /// <summary>
        /// Set when a scan lands on a new match, so the wrap-around scan is skipped.
        /// </summary>
        private bool _isSearched;
        private bool _searchNext;
        /// <summary>
        /// True after a search finishes and false once the search text changes; the SearchNext
        /// setter uses it to keep the current record as visited when the direction flips.
        /// </summary>
        private bool _isSameText;
        private bool _isMessageGridVisible;
        private bool _isBusy;
        private bool _isEditButtonsEnabled;
        /// <summary>
        /// Remembers whether the user came from the grid, so Cancel and Save can return to it after
        /// an edit canvas has hidden both views.
        /// </summary>
        private bool _isSpreadsheetView;
        private bool _isAutoSizeColumnsButtonEnabled;
        private bool _isAllSelected;
        /// <summary>
        /// Set at the end of construction; until then changes to CurrentRecordIndex do not
        /// navigate.
        /// </summary>
        private readonly bool _isViewModelCreated;
        private string _currentRecordIndex;
        private string _searchText;
        private string _editHeader;
        private string _selectedRecordsPerPage;
        private string _message;
        private SortSetupDialog _sortSetupDialog;
        private FilterDialog _filterDialog;
        private FindDialog _findDialog;
        private DatabaseSourceDialog _databaseSourceDialog;
        private CaptureImage _captureImageDialog;
        private SpecifySearchCriteria _specifySearchCriteriaDialog;
        /// <summary>
        /// Field, match mode and case rule for Find; a DatabaseField of "&lt;All Fields&gt;" sends
        /// the search to SearchNextInAllFields.
        /// </summary>
        private SearchCriteriaData _searchCriteriaData;
        private string _selectedRecordsText;
        /// <summary>
        /// Ids of the rows on the current grid page in display order; the list object is kept and
        /// refilled in place by SetRecordsIdsDataView.
        /// </summary>
        private readonly List<string> _recordsIdsInDataView;
        /// <summary>
        /// Set when a Find pass has come back round to the first id it found; the next pass then
        /// clears the visited list and starts one past the current record.
        /// </summary>
        private bool _isAllRecordsChecked;
        /// <summary>
        /// Ids already returned in the current Find cycle, first found first; cleared whenever the
        /// current record or page changes.
        /// </summary>
        private List<string> _searchedIds;
        #endregion

        #region Delegates
        /// <summary>
        /// Each parameterless delegate here types one of the static events below.
        /// </summary>
        public delegate void PrintHandler();

        public delegate void ViewLogHandler();

        public delegate void ViewAttendanceHandler();

        public delegate void CheckInHandler();

        public delegate void CheckOutHandler();

        public delegate void ActivateCardHandler();

        public delegate void DeactivateCardHandler();

        public delegate void EncodeCardHandler();

        public delegate void ImportRecordsHandler();

        public delegate void CaptureImageHandler();

        public delegate void EditBadgeDesignHandler();

        public delegate void ModifyDatabaseSourceHandler();

        public delegate void PrintReportHandler();

        public delegate void ExportHandler();

        public delegate void ExportImagesHandler();

        public delegate void ImportImagesHandler();

        public delegate void GenerateImagePathHandler();

        public delegate void CheckInSelectedRecordsHandler();

        public delegate void CheckOutSelectedRecordsHandler();

        #endregion
        #region Events

        /// <summary>
        /// Static, so handlers attached once receive the action from every instance. The matching
        /// Click method or command raises each event with Invoke or a direct call, which throws
        /// NullReferenceException when no handler is attached.
        /// </summary>
        public static event PrintHandler Print;
        public static event ViewLogHandler ViewLog;
        public static event ViewAttendanceHandler ViewAttendance;
        public static event CheckInHandler CheckIn;
        public static event CheckOutHandler CheckOut;
        public static event ActivateCardHandler ActivateCard;
        public static event DeactivateCardHandler DeactivateCard;
        public static event EncodeCardHandler EncodeCard;
        public static event ImportRecordsHandler ImportRecords;
        public static event CaptureImageHandler CaptureImage;
        public static event EditBadgeDesignHandler EditBadgeDesign;
        public static event ModifyDatabaseSourceHandler ModifyDatabase;
        public static event PrintReportHandler PrintReport;
        public static event ExportHandler Export;
        public static event ExportImagesHandler ExportImages;
        public static event ImportImagesHandler ImportImages;
        public static event GenerateImagePathHandler GenerateImagePath;
        public static event CheckInSelectedRecordsHandler CheckInSelectedRecords;
        public static event CheckOutSelectedRecordsHandler CheckOutSelectedRecords;

        #endregion

        #region Bindable properties

        /// <summary>
        /// Like the other bindable properties, the setter returns early on an unchanged value so
        /// PropertyChanged fires only on real changes; the search commands set this flag around
        /// their background work.
        /// </summary>
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                if (_isBusy == value)
                {
                    return;
                }

                _isBusy = value;

                OnPropertyChanged(() => IsBusy);
            }
        }

        public bool IsCurreRecordIndexEnabled
        {
            get
            {
                return _isCurreRecordIndexEnabled;
            }
            set
            {
                if (_isCurreRecordIndexEnabled == value)
                {
                    return;
                }

                _isCurreRecordIndexEnabled = value;

                OnPropertyChanged(() => IsCurreRecordIndexEnabled);
            }
        }

        /// <summary>
        /// Holds a list entry such as "50 / page"; RecordsPerPageChangedCommandExecute turns it
        /// into RecordsPerPage through ConvertRecordsPerPageToInt.
        /// </summary>
        public string SelectedRecordsPerPage
        {
            get
            {
                return _selectedRecordsPerPage;
            }
            set
            {
                if (_selectedRecordsPerPage == value)
                {
                    return;
                }

                _selectedRecordsPerPage = value;

                OnPropertyChanged(() => SelectedRecordsPerPage);
            }
        }

        public ObservableCollection<string> RecordsPerPageList
        {
            get
            {
                return _recordsPerPageList;
            }
            set
            {
                if (_recordsPerPageList == value)
                {
                    return;
                }

                _recordsPerPageList = value;

                OnPropertyChanged(() => RecordsPerPageList);
            }
        }

        public bool IsAllSelected
        {
            get
            {
                return _isAllSelected;
            }
            set
            {
                if (_isAllSelected == value)
                {
                    return;
                }

                _isAllSelected = value;

                OnPropertyChanged(() => IsAllSelected);
            }
        }

        public bool IsAutoSizeColumnsButtonEnabled
        {
            get
            {
                return _isAutoSizeColumnsButtonEnabled;
            }
            set
            {
                if (_isAutoSizeColumnsButtonEnabled == value)
                {
                    return;
                }

                _isAutoSizeColumnsButtonEnabled = value;

                OnPropertyChanged(() => IsAutoSizeColumnsButtonEnabled);
            }
        }

        public bool IsMessageGridVisible
        {
            get
            {
                return _isMessageGridVisible;
            }
            set
            {
                if (_isMessageGridVisible == value)
                {
                    return;
                }

                _isMessageGridVisible = value;

                OnPropertyChanged(() => IsMessageGridVisible);
            }
        }

        public bool IsEditButtonsEnabled
        {
            get
            {
                return _isEditButtonsEnabled;
            }
            set
            {
                if (_isEditButtonsEnabled == value)
                {
                    return;
                }

                _isEditButtonsEnabled = value;

                OnPropertyChanged(() => IsEditButtonsEnabled);
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                if (_message == value)
                {
                    return;
                }

                _message = value;

                OnPropertyChanged(() => Message);
            }
        }

        /// <summary>
        /// Range text such as "1-3, 5", using 1-based record numbers across all pages.
        /// </summary>
        public string SelectedRecordsText
        {
            get
            {
                return _selectedRecordsText;
            }
            set
            {
                if (_selectedRecordsText == value)
                {
                    return;
                }

                // During a page change the new text is neither stored nor applied; the page-change
                // code reselects the rows itself.
                if (!IsChangePageExecuting)
                {
                    _selectedRecordsText = value;
                    // Reparses the text into SelectedDataGridIds and selects the rows of the
                    // current page at the returned 1-based positions.
                    _databaseEditor.SelectRecordsDataGrid(ParseSelectedRecordsString(value));
                    OnPropertyChanged(() => SelectedRecordsText);
                }
            }
        }

        public string EditHeader
        {
            get
            {
                return _editHeader;
            }
            set
            {
                if (_editHeader == value)
                {
                    return;
                }

                _editHeader = value;

                OnPropertyChanged(() => EditHeader);
            }
        }

        public bool IsEditRecordControlsVisible
        {
            get
            {
                return _isEditRecordControlsVosible;
            }
            set
            {
                if (_isEditRecordControlsVosible == value)
                {
                    return;
                }

                _isEditRecordControlsVosible = value;

                OnPropertyChanged(() => IsEditRecordControlsVisible);
            }
        }

        public bool IsGroupEditCanvasVisible
        {
            get
            {
                return _isGroupEditCanvasVisible;
            }
            set
            {
                if (_isGroupEditCanvasVisible == value)
                {
                    return;
                }

                _isGroupEditCanvasVisible = value;
                // Both edit canvases write the same controls flag, so the one assigned last
                // decides it.
                IsEditRecordControlsVisible = value;

                OnPropertyChanged(() => IsGroupEditCanvasVisible);
            }
        }

        public DataView RecordsDataView
        {
            get
            {
                return _recordsDataView;
            }
            set
            {
                if (_recordsDataView == value)
                {
                    return;
                }

                _recordsDataView = value;

                OnPropertyChanged(() => RecordsDataView);
            }
        }

        public bool IsSearchButtonsEnabled
        {
            get
            {
                return _isSearchButtonsEnabled;
            }
            set
            {
                if (_isSearchButtonsEnabled == value)
                {
                    return;
                }

                _isSearchButtonsEnabled = value;

                OnPropertyChanged(() => IsSearchButtonsEnabled);
            }
        }

        /// <summary>
        /// Direction of the last Find, true for forward; this setter raises no PropertyChanged.
        /// </summary>
        public bool SearchNext
        {
            get
            {
                return _searchNext;
            }
            set
            {
                if (_searchNext == value)
                {
                    return;
                }

                _searchNext = value;
                // A change of direction starts a new visited list; when the search text is
                // unchanged, the current record goes in first so the reversed search moves off it
                // instead of finding it again.
                RefreshSearchedIdsList();
                if (_isSameText)
                {
                    _searchedIds.Add(GetCurrentId());// добавив поточний розшукуваний запис !!! 
                }
            }
        }

        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                if (_searchText == value)
                {
                    return;
                }

                _searchText = value;
                // A new text ends the current search cycle as far as the SearchNext setter is
                // concerned.
                _isSameText = false;
                OnPropertyChanged(() => SearchText);
            }
        }

        public bool IsSelectRecordButtonsEnabled
        {
            get
            {
                return _isSelectRecordButtonsEnabled;
            }
            set
            {
                if (_isSelectRecordButtonsEnabled == value)
                {
                    return;
                }

                _isSelectRecordButtonsEnabled = value;

                OnPropertyChanged(() => IsSelectRecordButtonsEnabled);
            }
        }

        public bool IsSpreadtheetViewVisibible
        {
            get
            {
                return _isSpreadsheetViewVisible;
            }
            set
            {
                if (_isSpreadsheetViewVisible == value)
                {
                    return;
                }

                _isSpreadsheetViewVisible = value;
                // Record navigation buttons are disabled while the grid is shown and enabled again
                // when it is hidden.
                IsSelectRecordButtonsEnabled = !value;

                OnPropertyChanged(() => IsSpreadtheetViewVisibible);
            }
        }

        public bool IsSingleRecordViewVisible
        {
            get
            {
                return _isSingleRecordViewVisible;
            }
            set
            {
                if (_isSingleRecordViewVisible == value)
                {
                    return;
                }

                _isSingleRecordViewVisible = value;

                OnPropertyChanged(() => IsSingleRecordViewVisible);
            }
        }

        /// <summary>
        /// Text such as "3 of 12" in single view or "2 of 4" pages in grid view, written by
        /// RefreshCurrentRecordIndex or typed by the user.
        /// </summary>
        public string CurrentRecordIndex
        {
            get
            {
                return _currentRecordIndex;
            }
            set
            {
                if (_currentRecordIndex == value)
                {
                    return;
                }

                _currentRecordIndex = value;

                // A typed value navigates only after construction and outside page changes and
                // view switches, because those rewrite this text themselves.
                if (_isViewModelCreated && !IsChangePageExecuting && !AllowGoToRecordExecuting)
                {
                    if (!IsSpreadtheetViewVisibible)
                    {
                        // Both branches parse the text box through ParseCurrentRecordIndex rather
                        // than using value; in grid view the number is taken as a page.
                        GoToRecord(ParseCurrentRecordIndex(), new object());
                    }
                    else
                    {
                        GoToPage(ParseCurrentRecordIndex(), new object());
                    }
                }

                OnPropertyChanged(() => CurrentRecordIndex);
            }
        }

        public bool IsEditRecordCanvasVisible
        {
            get
            {
                return _isEditRecordCanvasVisible;
            }
            set
            {
                if (_isEditRecordCanvasVisible == value)
                {
                    return;
                }

                _isEditRecordCanvasVisible = value;
                IsEditRecordControlsVisible = value;

                OnPropertyChanged(() => IsEditRecordCanvasVisible);
            }
        }

        public bool IsMainControlsVisible
        {
            get
            {
                return _isMainControlsVisible;
            }
            set
            {
                if (_isMainControlsVisible == value)
                {
                    return;
                }

                _isMainControlsVisible = value;

                OnPropertyChanged(() => IsMainControlsVisible);
            }
        }

        #endregion

        #region ICommand

        public ICommand PrintCommand { get; set; }

        public ICommand NewRecordCommand { get; set; }

        public ICommand EditRecordCommand { get; set; }

        public ICommand DeleteReccordCommand { get; set; }

        public ICommand SaveRecordCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand SpreadsheetViewCommand { get; set; }

        public ICommand SingleRecordViewCommand { get; set; }

        public ICommand NextReccordCommand { get; set; }

        public ICommand PreviuosReccordCommand { get; set; }

        public ICommand FirstReccordCommand { get; set; }

        public ICommand LastReccordCommand { get; set; }

        public ICommand SortSetupCommand { get; set; }

        public ICommand FilderDialogCommand { get; set; }

        public ICommand SpecifyCriteriaCommand { get; set; }

        public ICommand SearchNextCommand { get; set; }

        public ICommand SearchPreviousCommand { get; set; }

        public ICommand SearchTextChangedCommand { get; set; }

        public ICommand SearchLostFocusCommand { get; set; }

        public ICommand SearchGotFocusCommand { get; set; }

        public ICommand GroupSelectionChangedCommand { get; set; }

        public ICommand GotMouseCaptureCommand { get; set; }

        public ICommand MouseMoveCommand { get; set; }

        public ICommand AutoSizeColumnCommand { get; set; }

        public ICommand AllSelectedChecked { get; set; }

        public ICommand RecordsPerPageChangedCommand { get; set; }

        public ICommand EnterCommand { get; set; }

        public ICommand DatabaseEditorClosed { get; set; }

        public ICommand MinimizeCommand { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Order matters here: the adapter and its column data must exist before
        /// CheckSearchCriteria and SortRecords read them, _recordIdList must be filled before
        /// RefreshCurrentRecordIndex counts it, RecordsPerPage must be set before
        /// InitializeRecordsPerPageList formats it, and _isViewModelCreated is set only after the
        /// index text has been written.
        /// </summary>
        public DatabaseEditorViewModel(DatabaseEditor databaseEditor)
        {
            // The table name comes from the DefaultTable application setting.
            DataAdapter.CurrentTable = ConfigurationManager.AppSettings["DefaultTable"];
            DataAdapter.DatabaseTypes = DatabaseTypes.InternalVeldaVio;

            _databaseEditor = databaseEditor;
            IsSearchButtonsEnabled = false;
            _searchCriteriaData = new SearchCriteriaData
            {
                DatabaseField = "",
                MatchCase = false,
                Match = ""
            };
            IsMainControlsVisible = true;
            IsSingleRecordViewVisible = true;
            IsEditRecordCanvasVisible = false;
            IsSpreadtheetViewVisibible = false;
            IsSelectRecordButtonsEnabled = true;
            IsEditButtonsEnabled = true;
            _isSpreadsheetView = false;

            DataAdapter = new DataAdapter() { ColumnData = DataAdapter.GetAllColumnsData() };
            DataAdapter.IdColumnName = DataAdapter.GetKeyColumnName();
            _currentId = 0;
            // Replaces the criteria built above; CheckSearchCriteria then sets DatabaseField to
            // "<All Fields>" unless the new object's field name matches a column's actual name.
            _searchCriteriaData = new SearchCriteriaData();
            CheckSearchCriteria();
            _searchedIds = new List<string>();
            PreviousSelectedIds = new List<string>();
            PreviosChekedSelectedIds = new List<string>();
            SortRecordDataCollection = new ObservableCollection<SortRecordData>();
            // An empty sort collection gives an empty sort string, so the ids come back in table
            // order.
            _recordIdList = SortRecords(SortRecordDataCollection);
            RefreshCurrentRecordIndex();
            RecordsPerPage = 5;
            CurrentPage = 0;
            InitializeRecordsPerPageList();
            SelectedDataGridIds = new List<string>();
            _recordsIdsInDataView = new List<string>();
            _isViewModelCreated = true;
            AllowGoToRecordExecuting = false;
            SortingMode = SortingMode.Initial;
            ColumnsOrder = new Dictionary<string, int>();
            Message = "Document does not contain any database-linked fields.";
            IsMessageGridVisible = true;

            // Seeds the column order with each column's position in ColumnData; Add throws
            // ArgumentException if two columns share an ActualColumnName.
            foreach (ColumnData columnData in DataAdapter.ColumnData)
            {
                ColumnsOrder.Add(columnData.ActualColumnName, DataAdapter.ColumnData.IndexOf(columnData));
            }

            IsCurreRecordIndexEnabled = _recordIdList.Count > 0;

            NewRecordCommand = new RelayCommand(NewRecordExecute);
            EditRecordCommand = new RelayCommand(EditRecordExecute);
            DeleteReccordCommand = new RelayCommand(DeleteReccordExecute);
            SaveRecordCommand = new RelayCommand(SaveRecordExecute);
            CancelCommand = new RelayCommand(CancelExecute);

            // First and Previous share one CanExecute, as do Next and Last, so both buttons of a
            // pair enable and disable together.
            FirstReccordCommand = new RelayCommand(FirstReccordCommandExecute, PreviuosReccordCommandCanExecute);
            PreviuosReccordCommand = new RelayCommand(PreviuosReccordCommandExecute, PreviuosReccordCommandCanExecute);
            NextReccordCommand = new RelayCommand(NextRecordCommandExecute, NextReccordCommandCanExecute);
            LastReccordCommand = new RelayCommand(LastReccordCommandExecute, NextReccordCommandCanExecute);

            SpreadsheetViewCommand = new RelayCommand(SpreadsheetViewExecute);
            SingleRecordViewCommand = new RelayCommand(SingleRecordViewExecute);

            SortSetupCommand = new RelayCommand(SortSetupExecute);
            FilderDialogCommand = new RelayCommand(FilterDialogExecute);
            SpecifyCriteriaCommand = new RelayCommand(SpecifyCriteriaCommandExecute);

            SearchNextCommand = new RelayCommand(SearchNextCommandExecute);
            SearchPreviousCommand = new RelayCommand(SearchPreviousCommandExecute);
            SearchTextChangedCommand = new RelayCommand(SearchTextChangedCommandExecute);
            SearchLostFocusCommand = new RelayCommand(SearchLostFocusCommandExecute);
            SearchGotFocusCommand = new RelayCommand(SearchGotFocusCommandExecute);

            GroupSelectionChangedCommand = new RelayCommand(GroupSelectionChangedCommandExecute);
            GotMouseCaptureCommand = new RelayCommand(GotMouseCaptureCommandExecute);
            MouseMoveCommand = new RelayCommand(MouseMoveCommandExecute);
            AutoSizeColumnCommand = new RelayCommand(AutoSizeColumnCommandExecute);
            AllSelectedChecked = new RelayCommand(AllSelectedCheckedExecute);
            RecordsPerPageChangedCommand = new RelayCommand(RecordsPerPageChangedCommandExecute);

            EnterCommand = new RelayCommand(EnterCommandExecute);
            DatabaseEditorClosed = new RelayCommand(DatabaseEditorClosedExecute);
            PrintCommand = new RelayCommand(PrintCommandExecute);
        }

        /// <summary>
        /// Each of these methods only raises its static event; the work is done by the subscribers.
        /// </summary>
        public void CheckOutSelectedRecordsClick()
        {
            CheckOutSelectedRecords.Invoke();
        }

        public void CheckInSelectedRecordsClick()
        {
            CheckInSelectedRecords.Invoke();
        }

        public void GenerateImagePathClick()
        {
            GenerateImagePath.Invoke();
        }

        public void ImportImagesClick()
        {
            ImportImages.Invoke();
        }

        public void ExportImagesClick()
        {
            ExportImages.Invoke();
        }

        public void ExportClick()
        {
            Export.Invoke();
        }

        public void PrintReportClick()
        {
            PrintReport.Invoke();
        }

        public void EditBadgeDesignClick()
        {
            EditBadgeDesign.Invoke();
        }

        public void CaptureImageClick()
        {
            CaptureImage.Invoke();
        }

        public void ImportRecordsClick()
        {
            ImportRecords.Invoke();
        }

        public void EncodeCardClick()
        {
            EncodeCard.Invoke();
        }

        public void DeactivateCardClick()
        {
            DeactivateCard.Invoke();
        }

        public void ActivateCardClick()
        {
            ActivateCard.Invoke();
        }

        public void CheckInClick()
        {
            CheckIn.Invoke();
        }

        public void CheckOutClick()
        {
            CheckOut.Invoke();
        }

        public void ViewAttendanceClick()
        {
            ViewAttendance.Invoke();
        }

        public void ViewLogClick()
        {
            ViewLog.Invoke();
        }

        /// <summary>
        /// Replaces ColumnsWidth with each grid column's current ActualWidth by header; two columns
        /// with the same header text make Add throw ArgumentException.
        /// </summary>
        public void GetColumnsWidth()
        {
            ColumnsWidth = new Dictionary<string, double>();

            foreach (DataGridColumn dataGridColumn in _databaseEditor.recordsDataGrid.Columns)
            {
                ColumnsWidth.Add(dataGridColumn.Header.ToString(), dataGridColumn.ActualWidth);
            }
        }

        /// <summary>
        /// Applies saved widths by header name, so a column keeps its width even after moving;
        /// headers with no saved width are left as they are.
        /// </summary>
        public void SetColumnsWidth()
        {
            if (ColumnsWidth != null)
            {
                foreach (KeyValuePair<string, double> width in ColumnsWidth)
                {
                    foreach (DataGridColumn column in _databaseEditor.recordsDataGrid.Columns.Where(column => column.Header.ToString() == width.Key))
                    {
                        column.Width = width.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Works on the copy ToTable makes, so the DataView passed in is not reordered; callers
        /// rebind RecordsDataView to the returned table's DefaultView. SetOrdinal throws if a saved
        /// ordinal lies outside the table's columns.
        /// </summary>
        public DataTable SetColumnsOrder(DataView currentDataView)
        {
            DataTable dataTable = currentDataView.ToTable();

            if (ColumnsOrder != null)
            {
                for (int i = 0; i < dataTable.Columns.Count; i++)
                {
                    foreach (KeyValuePair<string, int> order in ColumnsOrder)
                    {
                        if (order.Key == dataTable.Columns[i].ColumnName)
                        {
                            dataTable.Columns[i].SetOrdinal(order.Value);
                        }
                    }
                }
            }

            return dataTable;
        }

        public void DeleteHelpColumn()
        {
            // invisibleColumnsCount is the hidden-or-binary count minus one. With 10 columns of
            // which 3 are hidden or binary, it is 2, so removal needs at least 10 + 1 - 2 = 9 grid
            // columns, the 7 visible ones plus two. The removed index is then _helpColumnNumber -
            // 2, which is 8 for a "No" column appended at ordinal 10.
            int invisibleColumnsCount = DataAdapter.GetAllColumnsData().Count(columnData => !columnData.IsVisible || columnData.Type == "Binary") - 1;

            if (_databaseEditor.recordsDataGrid.Columns.Count + invisibleColumnsCount >= DataAdapter.GetAllColumnsData().Count + 1)
            {
                _databaseEditor.recordsDataGrid.Columns.Remove(_databaseEditor.recordsDataGrid.Columns[_helpColumnNumber - invisibleColumnsCount]);
            }
        }

        /// <summary>
        /// Sizes the three canvases to the bounding box of all field rectangles plus a 5-unit
        /// margin, anchored top-left. A field at X 40 with Width 200 and one at Y 300 with Height
        /// 30 give 245 by 335; with no columns both sizes are 5.
        /// </summary>
        public void RefreshCanvasSize()
        {
            Point maxCoordinates = new Point(0, 0);

            foreach (ColumnData columnData in DataAdapter.ColumnData)
            {
                if (columnData.X + columnData.Width > maxCoordinates.X)
                {
                    maxCoordinates.X = columnData.X + columnData.Width;
                }
                if (columnData.Y + columnData.Height > maxCoordinates.Y)
                {
                    maxCoordinates.Y = columnData.Y + columnData.Height;
                }
            }

            _databaseEditor.newRecordCanvas.Width = maxCoordinates.X + 5;
            _databaseEditor.newRecordCanvas.Height = maxCoordinates.Y + 5;
            _databaseEditor.newRecordCanvas.VerticalAlignment = VerticalAlignment.Top;
            _databaseEditor.newRecordCanvas.HorizontalAlignment = HorizontalAlignment.Left;

            _databaseEditor.databaseEditorCanvas.Width = maxCoordinates.X + 5;
            _databaseEditor.databaseEditorCanvas.Height = maxCoordinates.Y + 5;
            _databaseEditor.databaseEditorCanvas.VerticalAlignment = VerticalAlignment.Top;
            _databaseEditor.databaseEditorCanvas.HorizontalAlignment = HorizontalAlignment.Left;

            _databaseEditor.databaseGroupEditCanvas.Width = maxCoordinates.X + 5;
            _databaseEditor.databaseGroupEditCanvas.Height = maxCoordinates.Y + 5;
            _databaseEditor.databaseGroupEditCanvas.VerticalAlignment = VerticalAlignment.Top;
            _databaseEditor.databaseGroupEditCanvas.HorizontalAlignment = HorizontalAlignment.Left;
        }

        /// <summary>
        /// Falls back to searching all fields when the saved field name matches no column's actual
        /// name.
        /// </summary>
        public void CheckSearchCriteria()
        {
            bool isFiledSearchDataBaseEcxist = false;
            foreach (ColumnData columnData in DataAdapter.GetAllColumnsData())
            {
                if (columnData.ActualColumnName == _searchCriteriaData.DatabaseField)
                {
                    isFiledSearchDataBaseEcxist = true;
                }
            }

            if (!isFiledSearchDataBaseEcxist)
            {
                _searchCriteriaData.DatabaseField = "<All Fields>";
            }
        }

        /// <summary>
        /// Reloads ids from the adapter, returns to the first record and re-sorts with the current
        /// keys before redrawing. The index text is written from the reloaded list, which has the
        /// same count as the sorted one, and the visited Find list is cleared.
        /// </summary>
        public void RefreshRecords()
        {
            RefreshRecordsState();
            _currentId = 0;
            RefreshCurrentRecordIndex();
            _recordIdList = SortRecords(SortRecordDataCollection);
            _databaseEditor.RefreshDrawingCanvas();
            RefreshSearchedIdsList();//   при зміні запису 
        }

        /// <summary>
        /// Raises ModifyDatabase, then shows the source dialog modally with a preset internal
        /// source description; ShowDialog blocks until the dialog closes.
        /// </summary>
        public void DatabaseSource()
        {
            ModifyDatabase();

            _databaseSourceDialog = new DatabaseSourceDialog(new DatabaseSource
            { DatabaseType = "Internal", TableCategory = "Tables", SourceTable = "Profile",Password = "<password>",Login = "sampleuser",
                TextFileFormatData = new TextFileFormatData
                {
                    TextFields = new ObservableCollection<TextFieldData>
                    {
                        new TextFieldData
                        {
                            Name = "F1"
                        }
                    }
                }
            });
            _databaseSourceDialog.ShowInTaskbar = false;
            _databaseSourceDialog.Closed += _databaseSourceDialog_Closed;

            _databaseSourceDialog.ShowDialog();
        }

        private void _databaseSourceDialog_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clears every selection list and replaces the sort keys with this one column, so grid
        /// selections do not survive a header sort. SortingMode is shared by all columns: from
        /// Initial, clicking Name gives Name ascending, clicking Age next gives Age descending, and
        /// a third click returns to table order. SpreadsheetViewExecute then rebuilds the grid.
        /// </summary>
        public void SortFromDataView(string columnName)
        {
            SelectedDataGridIds = new List<string>();
            PreviousSelectedIds = new List<string>();
            PreviosChekedSelectedIds = new List<string>();
            SortRecordDataCollection = new ObservableCollection<SortRecordData>();

            switch (SortingMode)
            {
                case SortingMode.Ascending:
                    SortingMode = SortingMode.Descending;
                    break;
                case SortingMode.Descending:
                    SortingMode = SortingMode.Initial;
                    break;
                case SortingMode.Initial:
                    SortingMode = SortingMode.Ascending;
                    break;
            }

            SortRecordDataCollection.Add(new SortRecordData
            {
                SortOnField = columnName,
                SortingOrder = SortingMode.ToString()
            });

            SpreadsheetViewExecute(new object());
        }

        /// <summary>
        /// Reads the first space-separated word of the index text box and returns it minus one: "7
        /// of 12" gives 6 and "0" gives -1. Text that does not start with a number returns the
        /// current position unchanged; range checks are left to GoToRecord, GoToPage and
        /// GetCurrentId.
        /// </summary>
        public int ParseCurrentRecordIndex()
        {
            int parsingResult;
            string[] parsedCurrentRecords = _databaseEditor.currentRecordTextBox.Text.Split(' ');

            if (int.TryParse(parsedCurrentRecords[0], out parsingResult))
            {
                return int.Parse(parsedCurrentRecords[0]) - 1;
            }
            else
            {
                return _currentId;
            }
        }

        /// <summary>
        /// More than one selected id makes the edit command open the group edit canvas.
        /// </summary>
        public bool CheckSpreadsheetSelectedCount()
        {
            return SelectedDataGridIds.Count > 1;
        }

        public List<string> GetRecordsIdsDataView()
        {
            return _recordsIdsInDataView;
        }

        /// <summary>
        /// Only ids on the current page can be dropped, since those are the only ones the grid can
        /// show as unselected; selections on other pages stay. Callers run this before changing
        /// CurrentPage, while _recordsIdsInDataView still lists the page being left.
        /// </summary>
        public void RefreshSelectedRecordsList()
        {
            List<string> currentPageSelected = _databaseEditor.GetSelectedIds();

            foreach (string idToRemove in SelectedDataGridIds.Where(id => _recordsIdsInDataView.Contains(id) && !currentPageSelected.Contains(id)).ToList())
            {
                SelectedDataGridIds.Remove(idToRemove);
            }
        }

        /// <summary>
        /// Takes the slice of _recordIdList for CurrentPage. With 12 ids, 5 per page and
        /// CurrentPage 2, to is 15, clipped to 12, and from is 10, giving positions 10 and 11. This
        /// matches the pages because ParseRecordsOnPages lays rows out in _recordIdList order.
        /// </summary>
        public void SetRecordsIdsDataView(int recordsOnPageNumber)
        {
            _recordsIdsInDataView.Clear();

            int to = (CurrentPage + 1) * recordsOnPageNumber;
            int from = to - recordsOnPageNumber;

            if (to > _recordIdList.Count)
            {
                to = _recordIdList.Count;
            }

            for (int i = from; i < to; i++)
            {
                _recordsIdsInDataView.Add(_recordIdList[i]);
            }
        }

        /// <summary>
        /// Splits the records into DataViews of recordsOnPageNumber rows each, the last one
        /// possibly shorter; recordsOnPageNumber must be positive, since zero divides by zero. The
        /// page count rounds up: 12 rows at 5 per page give 12 / 5 = 2, and the remainder of 2 adds
        /// a third page.
        /// </summary>
        public List<DataView> ParseRecordsOnPages(DataTable currentRecords, int recordsOnPageNumber)
        {
            List<DataView> dataViewList = new List<DataView>();
            int pagesNumber = currentRecords.Rows.Count / recordsOnPageNumber;

            if (currentRecords.Rows.Count % recordsOnPageNumber != 0)
            {
                pagesNumber++;
            }

            int currentRecord = 0;

            // These counts come from the table passed in, before it is replaced below by the
            // sorted or reloaded table.
            int recordsOnCurrentPage = currentRecords.Rows.Count > recordsOnPageNumber
                                           ? recordsOnPageNumber
                                           : currentRecords.Rows.Count;

            // With a sort key the rows come from SortDataGridRecords; in Initial mode the table is
            // reloaded and _recordIdList is reset to the adapter's id order, which overrides any
            // order SortIds set.
            if (SortingMode != SortingMode.Initial)
            {
                currentRecords = SortDataGridRecords(SortRecordDataCollection, currentRecords);
            }
            else
            {
                currentRecords = DataAdapter.GetTableData();
                _recordIdList = DataAdapter.GetAllRecordsId(DataAdapter.IdColumnName);
            }

            // Reorders rows to follow _recordIdList: for each id every row is scanned and matching
            // rows are copied, so a row whose key is not in the list is left out. The key column
            // is found by caption, ignoring case, and defaults to ordinal 0 if none matches.
            DataTable sortedRecords = currentRecords.Clone();

            foreach (string id in _recordIdList)
            {
                for (int i = 0; i < currentRecords.Rows.Count; i++)
                {
                    int keyColumnNumber = 0;
                    foreach (DataColumn columnData in currentRecords.Columns)
                    {
                        if (columnData.Caption.ToLower() == DataAdapter.IdColumnName.ToLower())
                        {
                            keyColumnNumber = columnData.Ordinal;
                        }                        
                    }                     
                    if (currentRecords.Rows[i][keyColumnNumber].ToString() == id)
                    {
                        sortedRecords.ImportRow(currentRecords.Rows[i]);
                    }
                }
            }

            currentRecords = sortedRecords;

            for (int j = 0; j < pagesNumber; j++)
            {
                // Each page starts as an empty clone with the saved column order applied, then
                // gets an int "No" column appended for the row number.
                DataTable pageDataTable = currentRecords.Clone();

                if (ColumnsOrder != null)
                {
                    for (int i = 0; i < pageDataTable.Columns.Count; i++)
                    {
                        foreach (KeyValuePair<string, int> order in ColumnsOrder)
                        {
                            if (order.Key == pageDataTable.Columns[i].ColumnName)
                            {
                                pageDataTable.Columns[i].SetOrdinal(order.Value);
                            }
                        }
                    }
                }

                DataColumn hepColumn = new DataColumn("No", typeof(int));
                pageDataTable.Columns.Add(hepColumn);
                _helpColumnNumber = pageDataTable.Columns.IndexOf(hepColumn);

                // Copies rows from currentRecord up to recordsOnCurrentPage; for 12 rows at 5 per
                // page the pages take rows 0-4, 5-9 and 10-11.
                for (int i = currentRecord; i < recordsOnCurrentPage; i++)
                {
                    pageDataTable.ImportRow(currentRecords.Rows[i]);
                }

                for (int i = 0; i < pageDataTable.Rows.Count; i++)
                {
                    // Row numbers continue across pages: the first row of page index 2 at 5 per
                    // page gets 1 + 2 * 5 = 11. This uses RecordsPerPage, which every caller also
                    // passes as recordsOnPageNumber.
                    pageDataTable.Rows[i][_helpColumnNumber] = (i + 1) + j * RecordsPerPage;
                }

                // Drops the columns that ColumnData marks invisible or of type Binary, matched by
                // actual column name, and counts removals to narrow the range scanned.
                int deleteColumnCount = 0;
                foreach (ColumnData columnData in DataAdapter.GetAllColumnsData().Where(columnData => !columnData.IsVisible || columnData.Type == "Binary"))
                {
                    for (int i = 0; i < currentRecords.Columns.Count - deleteColumnCount; i++)
                    {
                        if (pageDataTable.Columns[i].ColumnName == columnData.ActualColumnName)
                        {
                            pageDataTable.Columns.RemoveAt(i);
                            deleteColumnCount++;
                        }
                    }
                }

                dataViewList.Add(pageDataTable.DefaultView);

                // Moves the row window forward one page and clips its end to the row count.
                currentRecord = recordsOnCurrentPage;

                if (recordsOnCurrentPage + recordsOnPageNumber > currentRecords.Rows.Count)
                {
                    recordsOnCurrentPage = currentRecords.Rows.Count;
                }
                else
                {
                    recordsOnCurrentPage += recordsOnPageNumber;
                }
            }

            return dataViewList;
        }

        /// <summary>
        /// Returns the first space-separated word that parses as an int: "250 / page" gives 250.
        /// Returns -1 when no word is a number.
        /// </summary>
        public int ConvertRecordsPerPageToInt(string recordsPerPageString)
        {
            string[] recordsPerPageStringArray = recordsPerPageString.Split(' ');

            foreach (string numberString in recordsPerPageStringArray)
            {
                int parsedInt;

                if (int.TryParse(numberString, out parsedInt))
                {
                    return int.Parse(numberString);
                }
            }

            return -1;
        }

        /// <summary>
        /// Inverse of ConvertRecordsPerPageToInt: 50 becomes "50 / page", the same form as the list
        /// entries.
        /// </summary>
        public string ConvertRecordsPerPageToString(int recordsPerPageInt)
        {
            return recordsPerPageInt + " / page";
        }

        /// <summary>
        /// RecordsPerPage must already be set; the constructor sets it to 5, which matches the
        /// first entry.
        /// </summary>
        public void InitializeRecordsPerPageList()
        {
            RecordsPerPageList = new ObservableCollection<string>
            {
                "5 / page",
                "50 / page",
                "100 / page",
                "250 / page",
                "500 / page",
                "1000 / page"
            };
            SelectedRecordsPerPage = ConvertRecordsPerPageToString(RecordsPerPage);
        }

        /// <summary>
        /// Opens the new-record canvas in add mode, filled from the current record through
        /// RefreshCanvas(id, true), and titles it with the next record number, the count plus one.
        /// Saving then goes through the new-record branch of SaveRecordExecute.
        /// </summary>
        public void DublicateRecord()
        {
            IsNewRecordMode = true;
            _databaseEditor.newRecordCanvas.RefreshCanvas(GetCurrentId(), true);
            IsMainControlsVisible = false;
            IsSingleRecordViewVisible = false;
            IsEditRecordCanvasVisible = true;
            EditHeader = "Additing record " + (_recordIdList.Count + 1);
            IsSpreadtheetViewVisibible = false;
        }

        /// <summary>
        /// Raises CaptureImage, then shows the capture dialog modally.
        /// </summary>
        public void CaptureImageDialogOpen()
        {
            CaptureImageClick();

            _captureImageDialog = new CaptureImage { ShowInTaskbar = false };
            _captureImageDialog.ShowDialog();
        }

        public void FindDialogOpen()
        {
            _findDialog = new FindDialog { ShowInTaskbar = false };
            _findDialog.Closed += _findDialog_Closed;
            _findDialog.ShowDialog();
        }

        private void _findDialog_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A page index at or past the end falls back to the first page; with no pages the grid is
        /// hidden.
        /// </summary>
        public void SetDataView(int currentPage)
        {
            if (currentPage >= _dataViewList.Count)
            {
                currentPage = 0;
            }
            
            if (_dataViewList.Count > 0)
            {
                RecordsDataView = _dataViewList[currentPage];
                IsSpreadtheetViewVisibible = true;
            }
            else
            {
                IsSpreadtheetViewVisibible = false;
            }
        }

        public void SortIds(ObservableCollection<SortRecordData> sortRecordDatas)
        {
            _recordIdList = SortRecords(sortRecordDatas);
        }

        /// <summary>
        /// Merges the current page's grid selection with SelectedDataGridIds, maps each id to its
        /// 1-based position in _recordIdList and compresses runs: three or more consecutive records
        /// become "a-b" and shorter runs are listed one by one.
        /// </summary>
        public string GetSelectedRecordsString()
        {
            _selectedRecordsIds = _databaseEditor.GetSelectedIds();

            foreach (string id in SelectedDataGridIds)
            {
                if (!_selectedRecordsIds.Contains(id))
                {
                    _selectedRecordsIds.Add(id);
                }
            }

            if (_selectedRecordsIds.Count < 1)
            {
                return "";
            }

            string selectedRecords = "";

            List<int> idsNumber = _selectedRecordsIds.Select(ids => _recordIdList.IndexOf(ids)).ToList();

            int count = 0;
            int start = 0;

            // Sorting lets runs be found in one pass; start is the first position of the current
            // run and count its length.
            idsNumber.Sort();

            foreach (int id in idsNumber)
            {
                if (count == 0)
                {
                    start = id;
                    count = 1;
                    continue;
                }

                // A repeated position equals the run's current end and is skipped.
                if (id == start + count - 1)
                {
                    continue;
                }
                if (id == start + count)
                {
                    count++;
                    continue;
                }
                // Positions 0, 1, 2, 4, 6, 7 emit " 1-3," on reaching 4 and " 5," on reaching 6,
                // and the final pair is written after the loop as " 7, 8,". Once the trailing
                // comma is trimmed this gives " 1-3, 5, 7, 8", with the leading space kept.
                if (count >= 3)
                {
                    selectedRecords += " " + (start + 1) + "-" + (start + count) + ",";
                }
                else if (count == 1)
                {
                    selectedRecords += " " + (start + 1) + ",";
                }
                else
                {
                    selectedRecords += " " + (start + 1) + ", " + (start + 2) + ",";
                }
                count = 1;
                start = id;
            }

            // Flushes the last run using the same three cases.
            if (count >= 3)
            {
                selectedRecords += " " + (start + 1) + "-" + (start + count) + ",";
            }
            else if (count == 1)
            {
                selectedRecords += " " + (start + 1) + ",";
            }
            else
            {
                selectedRecords += " " + (start + 1) + ", " + (start + 2) + ",";
            }

            selectedRecords = selectedRecords.TrimEnd(',');

            return selectedRecords;
        }

        /// <summary>
        /// In grid view returns only the current page's ids, the same list object that
        /// SetRecordsIdsDataView refills; otherwise returns every id.
        /// </summary>
        public List<string> GetAllIds()
        {
            if (IsSpreadtheetViewVisibible)
            {
                return GetRecordsIdsDataView();
            }
            else
            {
                return _recordIdList;
            }
        }

        /// <summary>
        /// Parses range text into SelectedDataGridIds and returns the 1-based row positions of the
        /// selected ids on the current page only. Null counts as empty text, which clears the
        /// selection, and int.TryParse accepts the spaces around numbers. With 12 ids, 5 per page
        /// and page index 1 showing records 6-10, "2, 7-8" selects records 2, 7 and 8 and returns 2
        /// and 3.
        /// </summary>
        public List<int> ParseSelectedRecordsString(string selectedRecodsString)
        {
            if (selectedRecodsString == null)
            {
                selectedRecodsString = "";
            }

            // Cleared first, so the text fully replaces the cross-page selection.
            SelectedDataGridIds.Clear();

            // Each comma-separated part is split on '-'; a part with a dash is a range from its
            // first number to its second, and parts that fail the checks are skipped silently.
            foreach (List<string> selected in selectedRecodsString.Split(',').ToList().Select(item => item.Split('-').ToList()))
            {
                int parsingResult;
                if (selected.Count > 1)
                {
                    // The start of a range must be at least 1 and its end is checked against the
                    // count. A reversed range is not checked.
                    if (int.TryParse(selected[0], out parsingResult) && parsingResult >= 1 && int.TryParse(selected[1], out parsingResult) && _recordIdList.Count >= parsingResult)
                    {
                        for (int i = Convert.ToInt32(selected[0]); i <= Convert.ToInt32(selected[1]); i++)
                        {
                            if (!SelectedDataGridIds.Contains(_recordIdList[i - 1]))
                            {
                                SelectedDataGridIds.Add(_recordIdList[i - 1]);
                            }
                        }
                    }
                }
                else
                {
                    // The number must be between 1 and the count.
                    if (int.TryParse(selected[0], out parsingResult) && parsingResult >= 1 && _recordIdList.Count >= parsingResult)
                    {
                        if (!SelectedDataGridIds.Contains(_recordIdList[Convert.ToInt32(selected[0]) - 1]))
                        {
                            SelectedDataGridIds.Add(_recordIdList[Convert.ToInt32(selected[0]) - 1]);
                        }
                    }
                }
            }

            return SelectedDataGridIds.Where(id => _recordsIdsInDataView.Contains(id)).Select(id => _recordsIdsInDataView.IndexOf(id) + 1).ToList();
        }

        /// <summary>
        /// Pulls _currentId into range, refreshes the index text and returns the id at that
        /// position. A position equal to the count, which GoToRecord allows, steps back one, and a
        /// negative one becomes 0. With no records it sets -1, which also disables the edit
        /// buttons, and returns an empty string.
        /// </summary>
        public string GetCurrentId()
        {
            if (_recordIdList.Count != 0)
            {
                if (_recordIdList.Count == _currentId)
                {
                    _currentId--;
                    RefreshCurrentRecordIndex();
                    return _recordIdList[_currentId];
                }
                if (_currentId < 0)
                {
                    _currentId = 0;
                }
                RefreshCurrentRecordIndex();
                return _recordIdList[_currentId];
            }
                _currentId = -1;
                RefreshCurrentRecordIndex();
                return "";
           
        }

        /// <summary>
        /// Single-field Find, called from a BackgroundWorker's DoWork, which is why canvas redraws
        /// go through the window's Dispatcher.
        /// </summary>
        private bool SearchNextRecord(bool nextCommand)
        {
            // This is cleared on return; it keeps CurrentRecordIndex updates from
            // triggering navigation while the index is rewritten.
            IsChangePageExecuting = true;
            DataAdapter dataAdapter = new DataAdapter();
            _isSearched = false;
            bool isSearchTextFound = false;
            // Scanning starts at the current record itself, which the visited list normally holds,
            // so it is passed over.
            _startedSearchId = _currentId;
            bool isAllSearched = false;

            if (nextCommand)
            {
                // Setting the direction clears the visited list if the previous search ran the
                // other way.
                SearchNext = true;

                if (_isAllRecordsChecked)   // зациклено останнім
                {
                    // After a completed cycle the list starts fresh and the scan begins one past
                    // the current record, so the record the cycle ended on is not found first
                    // again.
                    RefreshSearchedIdsList();
                    _startedSearchId = _currentId + 1;
                }

                // The first match not yet visited becomes current and is recorded. With matches at
                // positions 2 and 5 and the search starting at 0, the first call stops at 2 and
                // the second passes 2 as visited and stops at 5.
                for (int i = _startedSearchId; i < _recordIdList.Count; i++)
                {
                    if (SearchMatch(SearchText, dataAdapter.ReadRecord(_recordIdList[i], _searchCriteriaData.DatabaseField)))
                    {
                        isSearchTextFound = true;
                    }

                    if (SearchMatch(SearchText, dataAdapter.ReadRecord(_recordIdList[i], _searchCriteriaData.DatabaseField)) && !_searchedIds.Contains(_recordIdList[i]))
                    {
                        _currentId = i;
                        RefreshCurrentRecordIndex();
                        _databaseEditor.Dispatcher.Invoke(() => _databaseEditor.RefreshDrawingCanvas());
                        _searchedIds.Add(GetCurrentId());
                        _isSearched = true;
                        _isAllRecordsChecked = false;
                        break;
                    }
                }

                // Wraps round from the start. Reaching the cycle's first id means every match has
                // been visited: the view returns to the last match found, the user is told, and
                // the list is cleared. In the example, the third call finds nothing after 5,
                // wraps, passes 0 to 2 and ends back on 5.
                if (!_isSearched) // зациклено
                {
                    for (int i = 0; i < _recordIdList.Count; i++)
                    {
                        if (SearchMatch(SearchText, dataAdapter.ReadRecord(_recordIdList[i], _searchCriteriaData.DatabaseField)))
                        {
                            isSearchTextFound = true;
                        }

                        if (SearchMatch(SearchText, dataAdapter.ReadRecord(_recordIdList[i], _searchCriteriaData.DatabaseField)) && !_searchedIds.Contains(_recordIdList[i]))
                        {
                            _currentId = i;
                            RefreshCurrentRecordIndex();
                            _databaseEditor.Dispatcher.Invoke(() => _databaseEditor.RefreshDrawingCanvas());
                            _searchedIds.Add(GetCurrentId());
                            _isAllRecordsChecked = false;
                            break;
                        }
                        if (_searchedIds.Count > 0)
                        {
                            if (_recordIdList[i] == _searchedIds[0])// повна перевірка бази ведеться
                            {
                                _currentId = _recordIdList.IndexOf(_searchedIds[_searchedIds.Count - 1]);
                                RefreshCurrentRecordIndex();
                                _databaseEditor.Dispatcher.Invoke(() => _databaseEditor.RefreshDrawingCanvas());
                                MessageBox.Show("The records have been searched.", "Find");
                                _isAllRecordsChecked = true;
                                isAllSearched = true;
                                RefreshSearchedIdsList();
                                break;
                            }
                        }
                    }
                }

                // The not-found message needs an empty visited list and no match anywhere in the
                // ranges scanned.
                if (_searchedIds.Count == 0 && !isAllSearched && !isSearchTextFound)
                {
                    MessageBox.Show("Search text '" + SearchText + "' was not found.", "Find");
                }
            }

            // The backward search mirrors the forward one, scanning down from the start position
            // and wrapping from the last record.
            if (!nextCommand)
            {
                SearchNext = false;

                if (_isAllRecordsChecked)   // зациклено першим
                {
                    RefreshSearchedIdsList();
                    _startedSearchId = _currentId - 1;
                }

                for (int i = _startedSearchId; i >= 0; i--)
                {
                    if (SearchMatch(SearchText, dataAdapter.ReadRecord(_recordIdList[i], _searchCriteriaData.DatabaseField)))
                    {
                        isSearchTextFound = true;
                    }

                    if (SearchMatch(SearchText, dataAdapter.ReadRecord(_recordIdList[i], _searchCriteriaData.DatabaseField)) && !_searchedIds.Contains(_recordIdList[i]))
                    {
                        _currentId = i;
                        RefreshCurrentRecordIndex();
                        _databaseEditor.Dispatcher.Invoke(() => _databaseEditor.RefreshDrawingCanvas());
                        _searchedIds.Add(GetCurrentId());
                        _isSearched = true;
                        _isAllRecordsChecked = false;
                        break;
                    }
                }

                if (!_isSearched)
                {
                    for (int i = _recordIdList.Count - 1; i >= 0; i--)
                    {
                        if (SearchMatch(SearchText, dataAdapter.ReadRecord(_recordIdList[i], _searchCriteriaData.DatabaseField)))
                        {
                            isSearchTextFound = true;
                        }

                        if (SearchMatch(SearchText, dataAdapter.ReadRecord(_recordIdList[i], _searchCriteriaData.DatabaseField)) && !_searchedIds.Contains(_recordIdList[i]))
                        {
                            _currentId = i;
                            RefreshCurrentRecordIndex();
                            _databaseEditor.Dispatcher.Invoke(() => _databaseEditor.RefreshDrawingCanvas());
                            _searchedIds.Add(GetCurrentId());
                            _isAllRecordsChecked = false;
                            break;
                        }
                        if (_searchedIds.Count > 0)
                        {
                            if (_recordIdList[i] == _searchedIds[0])// повна перевірка бази ведеться
                            {
                                _currentId = _recordIdList.IndexOf(_searchedIds[_searchedIds.Count - 1]);
                                RefreshCurrentRecordIndex();
                                _databaseEditor.Dispatcher.Invoke(() => _databaseEditor.RefreshDrawingCanvas());
                                MessageBox.Show("The records have been searched.", "Find");
                                _isAllRecordsChecked = true;
                                isAllSearched = true;
                                RefreshSearchedIdsList();
                                break;
                            }
                        }
                    }
                }

                if (_searchedIds.Count == 0 && !isAllSearched && !isSearchTextFound)
                {
                    MessageBox.Show("Search text '" + SearchText + "' was not found.", "Find");
                }
            }

            // Marks the text as searched so a later direction change keeps the current record as
            // visited; the return value tells the caller whether to switch to single view.
            _isSameText = true;
            IsChangePageExecuting = false;
            return isSearchTextFound;
        }

        /// <summary>
        /// Same scheme as SearchNextRecord, but a record matches when any non-Binary column
        /// matches, and the column list is read again for each record. Here the cycle-complete
        /// check also requires a match seen in this pass, and the not-found message depends only on
        /// whether any field matched.
        /// </summary>
        private bool SearchNextInAllFields(bool nextCommand)
        {
            IsChangePageExecuting = true;
            bool isSearchTextFound = false;
            DataAdapter dataAdapter = new DataAdapter();
            _isSearched = false;
            _startedSearchId = _currentId;

            if (nextCommand)
            {
                SearchNext = true;

                if (_isAllRecordsChecked)   // зациклено останнім
                {
                    RefreshSearchedIdsList();
                    _startedSearchId = _currentId + 1;
                }

                for (int i = _startedSearchId; i < _recordIdList.Count; i++)
                {
                    foreach (ColumnData columnData in DataAdapter.GetAllColumnsData().Where(columnData => columnData.Type != "Binary"))
                    {

                        if (SearchMatch(SearchText, dataAdapter.ReadRecord(_recordIdList[i], columnData.ActualColumnName)))
                        {
                            isSearchTextFound = true;
                        }

                        if (SearchMatch(SearchText, dataAdapter.ReadRecord(_recordIdList[i], columnData.ActualColumnName)) && !_searchedIds.Contains(_recordIdList[i]))
                        {
                            _currentId = i;
                            RefreshCurrentRecordIndex();
                            _databaseEditor.Dispatcher.Invoke(() => _databaseEditor.RefreshDrawingCanvas());
                            _searchedIds.Add(GetCurrentId());
                            _isSearched = true;
                            _isAllRecordsChecked = false;
                            break;
                        }
                    }
                    // Breaking the column loop alone would go on to the next record, so
                    // _isSearched also ends the record loop.
                    if (_isSearched)
                    {
                        break;
                    }
                }

                if (!_isSearched) // зациклено першим
                {
                    for (int i = 0; i < _recordIdList.Count; i++)
                    {
                        foreach (ColumnData columnData in DataAdapter.GetAllColumnsData().Where(columnData => columnData.Type != "Binary"))
                        {

                            if (SearchMatch(SearchText, dataAdapter.ReadRecord(_recordIdList[i], columnData.ActualColumnName)))
                            {
                                isSearchTextFound = true;
                            }

                            if (SearchMatch(SearchText, dataAdapter.ReadRecord(_recordIdList[i], columnData.ActualColumnName)) && !_searchedIds.Contains(_recordIdList[i]))
                            {
                                _currentId = i;
                                RefreshCurrentRecordIndex();
                                _databaseEditor.Dispatcher.Invoke(() => _databaseEditor.RefreshDrawingCanvas());
                                _searchedIds.Add(GetCurrentId());
                                _isSearched = true;
                                _isAllRecordsChecked = false;
                                break;
                            }
                        }

                        if (_isSearched)
                        {
                            break;
                        }

                        if (_searchedIds.Count > 0)
                        {
                            if (_recordIdList[i] == _searchedIds[0] && isSearchTextFound)// повна перевірка бази ведеться
                            {
                                _currentId = _recordIdList.IndexOf(_searchedIds[_searchedIds.Count - 1]);
                                RefreshCurrentRecordIndex();
                                _databaseEditor.Dispatcher.Invoke(() => _databaseEditor.RefreshDrawingCanvas());
                                MessageBox.Show("The records have been searched.", "Find");
                                _isAllRecordsChecked = true;
                                RefreshSearchedIdsList();
                                break;
                            }
                        }
                    }
                }

                if (!isSearchTextFound)
                {
                    MessageBox.Show("Search text '" + SearchText + "' was not found.", "Find");
                }
            }

            if (!nextCommand)
            {
                SearchNext = false;

                if (_isAllRecordsChecked)   // зациклено першим
                {
                    RefreshSearchedIdsList();
                    _startedSearchId = _currentId - 1;
                }

                for (int i = _startedSearchId; i >= 0; i--)
                {
                    foreach (ColumnData columnData in DataAdapter.GetAllColumnsData().Where(columnData => columnData.Type != "Binary"))
                    {

                        if (SearchMatch(SearchText, dataAdapter.ReadRecord(_recordIdList[i], columnData.ActualColumnName)))
                        {
                            isSearchTextFound = true;
                        }

                        if (SearchMatch(SearchText, dataAdapter.ReadRecord(_recordIdList[i], columnData.ActualColumnName)) && !_searchedIds.Contains(_recordIdList[i]))
                        {
                            _currentId = i;
                            RefreshCurrentRecordIndex();
                            _databaseEditor.Dispatcher.Invoke(() => _databaseEditor.RefreshDrawingCanvas());
                            _searchedIds.Add(GetCurrentId());
                            _isSearched = true;
                            _isAllRecordsChecked = false;
                            break;
                        }
                    }
                    if (_isSearched)
                    {
                        break;
                    }
                }

                if (!_isSearched)
                {
                    for (int i = _recordIdList.Count - 1; i >= 0; i--)
                    {
                        foreach (ColumnData columnData in DataAdapter.GetAllColumnsData().Where(columnData => columnData.Type != "Binary"))
                        {

                            if (SearchMatch(SearchText, dataAdapter.ReadRecord(_recordIdList[i], columnData.ActualColumnName)))
                            {
                                isSearchTextFound = true;
                            }

                            if (SearchMatch(SearchText, dataAdapter.ReadRecord(_recordIdList[i], columnData.ActualColumnName)) && !_searchedIds.Contains(_recordIdList[i]))
                            {
                                _currentId = i;
                                RefreshCurrentRecordIndex();
                                _databaseEditor.Dispatcher.Invoke(() => _databaseEditor.RefreshDrawingCanvas());
                                _searchedIds.Add(GetCurrentId());
                                _isSearched = true;
                                _isAllRecordsChecked = false;
                                break;
                            }
                        }

                        if (_isSearched)
                        {
                            break;
                        }

                        if (_searchedIds.Count > 0)
                        {
                            if (_recordIdList[i] == _searchedIds[0] && isSearchTextFound)// повна перевірка бази ведеться
                            {
                                _currentId = _recordIdList.IndexOf(_searchedIds[_searchedIds.Count - 1]);
                                _databaseEditor.Dispatcher.Invoke(() => _databaseEditor.RefreshDrawingCanvas());
                                RefreshCurrentRecordIndex();
                                MessageBox.Show("The records have been searched.", "Find");
                                _isAllRecordsChecked = true;
                                RefreshSearchedIdsList();
                                break;
                            }
                        }
                    }
                }

                if (!isSearchTextFound)
                {
                    MessageBox.Show("Search text '" + SearchText + "' was not found.", "Find");
                }
            }

            _isSameText = true;
            IsChangePageExecuting = false;
            return isSearchTextFound;
        }

        /// <summary>
        /// Match modes are compared by their exact strings, including "Strart of field", and any
        /// other value, an empty one included, means contains. fieldValue must not be null, since
        /// its methods are called on it directly.
        /// </summary>
        public bool SearchMatch(string searchText, string fieldValue)
        {
            if (_searchCriteriaData.MatchCase)
            {
                // With MatchCase, == and Contains compare ordinally, while StartsWith and EndsWith
                // without a comparison argument use the current culture.
                switch (_searchCriteriaData.Match)
                {
                    case "Whole field":
                        return fieldValue == searchText;
                    case "Strart of field":
                        return fieldValue.StartsWith(searchText);
                    case "End of field":
                        return fieldValue.EndsWith(searchText);
                    default:
                        return fieldValue.Contains(searchText);
                }
            }
            else
            {
                // Without MatchCase every mode compares with OrdinalIgnoreCase.
                switch (_searchCriteriaData.Match)
                {
                    case "Whole field":
                        return string.Equals(fieldValue, searchText, StringComparison.OrdinalIgnoreCase);
                    case "Strart of field":
                        return fieldValue.StartsWith(searchText, StringComparison.OrdinalIgnoreCase);
                    case "End of field":
                        return fieldValue.EndsWith(searchText, StringComparison.OrdinalIgnoreCase);
                    default:
                        return fieldValue.IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0;
                }
            }
        }

        /// <summary>
        /// Only an OK close replaces the criteria; sender is the SpecifySearchCriteria window this
        /// handler was attached to.
        /// </summary>
        private void _specifySearchCriteriaDialog_Closed(object sender, EventArgs e)
        {
            SpecifySearchCriteria specifySearchCriteriaDialog = sender as SpecifySearchCriteria;
            if (specifySearchCriteriaDialog.IsOkPressed)
            {
                _searchCriteriaData = specifySearchCriteriaDialog.SearchCriteriaData;
            }
        }

        private void _filterDialog_Closed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Writes the position text for the visible view and enables the edit buttons only while a
        /// record is current; 12 records at position 4 show "5 of 12". If both views are flagged
        /// visible, the page text wins because it is written last, and grid view needs
        /// _dataViewList to be built. Writing CurrentRecordIndex can start navigation unless a
        /// guard flag is set.
        /// </summary>
        public void RefreshCurrentRecordIndex()
        {
            IsEditButtonsEnabled = _currentId >= 0;

            if (IsSingleRecordViewVisible)
            {
                CurrentRecordIndex = (_currentId + 1).ToString(CultureInfo.InvariantCulture) + " of " + _recordIdList.Count;
            }
            if (IsSpreadtheetViewVisibible)
            {
                CurrentRecordIndex = (CurrentPage + 1).ToString(CultureInfo.InvariantCulture) + " of " + _dataViewList.Count;
            }
        }

        /// <summary>
        /// Builds a DataView sort string from the keys in order and returns the key column values
        /// of the sorted rows as strings. Keys Name Ascending, Age Descending and City with any
        /// other order give "Name ASC,Age DESC,City", where a field with no direction sorts
        /// ascending. An empty collection gives an empty string and table order.
        /// </summary>
        public List<string> SortRecords(ObservableCollection<SortRecordData> sortRecordDataCollection)
        {
            string sortingString = "";
            foreach (SortRecordData sortRecordData in sortRecordDataCollection)
            {
                sortingString += sortRecordData.SortOnField;

                switch (sortRecordData.SortingOrder)
                {
                    case "Ascending":
                        sortingString += " ASC,";
                        break;
                    case "Descending":
                        sortingString += " DESC,";
                        break;
                    default:
                        sortingString += ",";
                        break;
                }
            }

            sortingString = sortingString.TrimEnd(',');

            DataView dataView = DataAdapter.GetTableData().DefaultView;
            dataView.Sort = sortingString;
            DataTable dataTable = dataView.ToTable();

            return (from DataRow row in dataTable.Rows select row[DataAdapter.GetKeyColumnName()].ToString()).ToList();
        }

        /// <summary>
        /// Uses the same sort string as SortRecords and returns the sorted rows of a fresh
        /// GetTableData read as a table.
        /// </summary>
        public DataTable SortDataGridRecords(ObservableCollection<SortRecordData> sortRecordDataCollection, DataTable dataTable)
        {
            string sortingString = "";
            foreach (SortRecordData sortRecordData in sortRecordDataCollection)
            {
                sortingString += sortRecordData.SortOnField;

                switch (sortRecordData.SortingOrder)
                {
                    case "Ascending":
                        sortingString += " ASC,";
                        break;
                    case "Descending":
                        sortingString += " DESC,";
                        break;
                    default:
                        sortingString += ",";
                        break;
                }
            }

            sortingString = sortingString.TrimEnd(',');

            DataView dataView = DataAdapter.GetTableData().DefaultView;
            dataView.Sort = sortingString;

            return dataView.ToTable();
        }

        /// <summary>
        /// Replaces the sort keys with the dialog's collection whenever it closes, then re-sorts
        /// the ids and redraws the current record; SortingMode is left unchanged.
        /// </summary>
        private void _sortSetupDialog_Closed(object sender, EventArgs e)
        {
            SortRecordDataCollection = _sortSetupDialog.SortRecordDataCollection;
            _recordIdList = SortRecords(SortRecordDataCollection);
            _databaseEditor.RefreshDrawingCanvas();
        }

        /// <summary>
        /// Reloads the ids in the adapter's order, without sorting.
        /// </summary>
        private void RefreshRecordsState()
        {
            _recordIdList = DataAdapter.GetAllRecordsId(DataAdapter.IdColumnName);
        }

        /// <summary>
        /// Called whenever the current record or page changes, so the next Find starts a new cycle.
        /// </summary>
        public void RefreshSearchedIdsList()
        {
            _searchedIds = new List<string>();
        }

        /// <summary>
        /// Accepts positions up to and including the count and ignores larger ones; GetCurrentId
        /// later steps a position equal to the count back to the last record and a negative one to
        /// 0. SingleRecordViewExecute then shows the record.
        /// </summary>
        public void GoToRecord(int recordNumber, object obj)
        {
            if (recordNumber <= _recordIdList.Count)
            {
                
                _currentId = recordNumber;
                SingleRecordViewExecute(obj);
            }
        }

        /// <summary>
        /// Saves the grid's column order, prunes the selection for the page being left, moves to
        /// the page if it exists and rebuilds the grid. An out-of-range number keeps CurrentPage,
        /// so the same page is rebuilt.
        /// </summary>
        public void GoToPage(int pageNumber, object obj)
        {
            IsChangePageExecuting = true;
            ColumnsOrder.Clear();

            foreach (DataGridColumn dataGridColumn in _databaseEditor.recordsDataGrid.Columns.Where(columnHeader => columnHeader.Header.ToString() != "#"))
            {
                ColumnsOrder.Add(dataGridColumn.Header.ToString(), dataGridColumn.DisplayIndex - 1);
            }

            RefreshSelectedRecordsList();

            if(pageNumber >= 0 && pageNumber < _dataViewList.Count)
            {
                CurrentPage = pageNumber;
            }

            SetDataView(CurrentPage);
            SetRecordsIdsDataView(RecordsPerPage);
            RefreshCurrentRecordIndex();
            RefreshSearchedIdsList();//   при зміні запису 
            RecordsDataView = SetColumnsOrder(RecordsDataView).DefaultView;
            DeleteHelpColumn();
            // Reapplies the selection from SelectedRecordsText, which still holds the cross-page
            // range text.
            _databaseEditor.SelectRecordsDataGrid(ParseSelectedRecordsString(SelectedRecordsText));
            IsChangePageExecuting = false;
        }

        /// <summary>
        /// The same capture the view switches and page changes use: each grid column except "#" is
        /// stored as DisplayIndex minus one.
        /// </summary>
        public void GetColumnsOrder()
        {
            ColumnsOrder.Clear();

            foreach (DataGridColumn dataGridColumn in _databaseEditor.recordsDataGrid.Columns.Where(columnHeader => columnHeader.Header.ToString() != "#"))
            {
                ColumnsOrder.Add(dataGridColumn.Header.ToString(), dataGridColumn.DisplayIndex - 1);
            }
        }

        #endregion

        #region ICommand methods
        private void PrintCommandExecute(object obj)
        {
            Print();
        }

        /// <summary>
        /// On close in grid view, saves the grid's column order into ColumnsOrder.
        /// </summary>
        private void DatabaseEditorClosedExecute(object obj)
        {
            if (IsSpreadtheetViewVisibible)
            {
                ColumnsOrder.Clear();

                foreach (DataGridColumn dataGridColumn in _databaseEditor.recordsDataGrid.Columns.Where(columnHeader => columnHeader.Header.ToString() != "#"))
                {
                    ColumnsOrder.Add(dataGridColumn.Header.ToString(), dataGridColumn.DisplayIndex - 1);
                }
            }
        }

        /// <summary>
        /// Enter in the index box navigates by the typed number, as a record in single view and as
        /// a page otherwise.
        /// </summary>
        private void EnterCommandExecute(object obj)
        {
            if (IsSingleRecordViewVisible)
            {
                GoToRecord(ParseCurrentRecordIndex(), obj);
            }
            else
            {
                GoToPage(ParseCurrentRecordIndex(), obj);
            }
        }

        /// <summary>
        /// Rebuilds the pages at the new size from page 0, keeping the column widths, column order
        /// and range text captured before the rebuild.
        /// </summary>
        private void RecordsPerPageChangedCommandExecute(object obj)
        {
            GetColumnsWidth();
            string selectedRecordsText = SelectedRecordsText;

            RecordsPerPage = ConvertRecordsPerPageToInt(SelectedRecordsPerPage);
            CurrentPage = 0;
            // Column order goes into a new dictionary before the pages are rebuilt with it.
            ColumnsOrder = new Dictionary<string, int>();

            foreach (DataGridColumn dataGridColumn in _databaseEditor.recordsDataGrid.Columns.Where(columnHeader => columnHeader.Header.ToString() != "#"))
            {
                ColumnsOrder.Add(dataGridColumn.Header.ToString(), dataGridColumn.DisplayIndex - 1);
            }

            _dataViewList = ParseRecordsOnPages(DataAdapter.GetTableData(), RecordsPerPage);
            RefreshCurrentRecordIndex();

            SetDataView(CurrentPage);
            DeleteHelpColumn();
            SetRecordsIdsDataView(RecordsPerPage);
            _databaseEditor.SelectRecordsDataGrid(ParseSelectedRecordsString(SelectedRecordsText));
            SetColumnsWidth();
            SelectedRecordsText = selectedRecordsText;

            // Edit buttons follow whether any row on the new first page is selected.
            IsEditButtonsEnabled = _databaseEditor.recordsDataGrid.SelectedItems.Count > 0;
        }

        /// <summary>
        /// Checking selects every row shown and marks every record id, on all pages, as selected,
        /// then writes the compressed range text, for example " 1-12" for 12 records. Unchecking
        /// clears the grid selection, all three id lists and the text.
        /// </summary>
        private void AllSelectedCheckedExecute(object obj)
        {
            if (IsAllSelected)
            {
                _databaseEditor.recordsDataGrid.SelectAll();
                SelectedDataGridIds.Clear();
                PreviousSelectedIds.Clear();
                PreviosChekedSelectedIds.Clear();

                foreach (string id in _recordIdList)
                {
                    PreviousSelectedIds.Add(id);
                    PreviosChekedSelectedIds.Add(id);
                    SelectedDataGridIds.Add(id);
                }

                SelectedRecordsText = GetSelectedRecordsString();
            }
            else
            {
                _databaseEditor.recordsDataGrid.SelectedItems.Clear();
                SelectedDataGridIds.Clear();
                PreviousSelectedIds.Clear();
                PreviosChekedSelectedIds.Clear();
                IsEditButtonsEnabled = false;
                SelectedRecordsText = "";
            }
        }

        private void AutoSizeColumnCommandExecute(object obj)
        {
            // Restores widths by position from the values MouseMoveCommandExecute recorded.
            for (int i = 0; i < DataGridColumnsStartWidth.Count; i++)
            {
                _databaseEditor.recordsDataGrid.Columns[i].Width = DataGridColumnsStartWidth[i];
            }

            IsAutoSizeColumnsButtonEnabled = false;
        }

        /// <summary>
        /// The first call records each column's ActualWidth and pins Width to it, turning automatic
        /// sizing into fixed widths. Later calls enable the auto-size button when any column's
        /// width is not among the recorded values, compared by value rather than by position.
        /// </summary>
        public void MouseMoveCommandExecute(object obj)
        {
            if (DataGridColumnsStartWidth == null)
            {
                DataGridColumnsStartWidth = new List<double>();

                foreach (DataGridColumn column in _databaseEditor.recordsDataGrid.Columns)
                {
                    double actualWidth = column.ActualWidth;
                    DataGridColumnsStartWidth.Add(column.ActualWidth);
                    column.Width = actualWidth;
                }
            }
            else
            {
                foreach (DataGridColumn column in _databaseEditor.recordsDataGrid.Columns.Where(column => !DataGridColumnsStartWidth.Contains(column.ActualWidth)))
                {
                    IsAutoSizeColumnsButtonEnabled = true;
                }
            }
        }

        /// <summary>
        /// Toggles a clicked row: when the grid has exactly one selected row, its id is added to
        /// PreviousSelectedIds if absent, or removed from it and from SelectedDataGridIds if
        /// present. IsAllSelected turns on when the toggled set has as many ids as there are
        /// records.
        /// </summary>
        public void GotMouseCaptureCommandExecute(object obj)
        {
            PreviosChekedSelectedIds.Clear();
            foreach (string selectedId in PreviousSelectedIds)
            {
                PreviosChekedSelectedIds.Add(selectedId);
            }

            if (_databaseEditor.GetSelectedIds().Count == 1)
            {
                if (!PreviousSelectedIds.Contains(_databaseEditor.GetSelectedIds()[0]))
                {
                    PreviousSelectedIds.Add(_databaseEditor.GetSelectedIds()[0]);
                    _databaseEditor.RefreshSelectedState();
                }
                else
                {
                    PreviousSelectedIds.Remove(_databaseEditor.GetSelectedIds()[0]);
                    SelectedDataGridIds.Remove(_databaseEditor.GetSelectedIds()[0]);
                    _databaseEditor.RefreshSelectedState();
                }

                IsAllSelected = PreviousSelectedIds.Count == _recordIdList.Count;

                _databaseEditor.HandleMenuItems();
            }
        }

        /// <summary>
        /// SelectedFromDataGrid is true only while the range text is rebuilt from the grid
        /// selection; writing SelectedRecordsText also reselects the grid rows. Edit buttons enable
        /// when any id is selected.
        /// </summary>
        public void GroupSelectionChangedCommandExecute(object obj)
        {
            SelectedFromDataGrid = true;
            SelectedRecordsText = GetSelectedRecordsString();
            IsEditButtonsEnabled = SelectedDataGridIds.Count() != 0;
            SelectedFromDataGrid = false;
        }

        public void SearchGotFocusCommandExecute(object obj)
        {
            IsSearchButtonsEnabled = true;
        }

        /// <summary>
        /// The search buttons stay enabled after focus leaves the box only if it holds text.
        /// </summary>
        public void SearchLostFocusCommandExecute(object obj)
        {
            if (string.IsNullOrEmpty(SearchText))
            {
                IsSearchButtonsEnabled = false;
            }
        }

        /// <summary>
        /// Copies the text box into SearchText; _isSameText is cleared here even when the text is
        /// unchanged and the setter returned early.
        /// </summary>
        public void SearchTextChangedCommandExecute(object obj)
        {
            SearchText = _databaseEditor.searchTextBox.Text;
            _isSameText = false;
        }

        /// <summary>
        /// Runs the backward Find on a BackgroundWorker, with IsBusy set until it completes;
        /// "&lt;All Fields&gt;" picks the all-columns search. A match switches to single view with
        /// the edit buttons enabled, while empty text or an empty table only shows a message.
        /// </summary>
        private void SearchPreviousCommandExecute(object obj)
        {
            IsBusy = true;

            BackgroundWorker bw = new BackgroundWorker();

            // привязываем действия
            bw.DoWork += delegate
            {
                if (_recordIdList.Count > 0)
                {
                    bool searchResult = false;
                    if (string.IsNullOrEmpty(SearchText))
                    {
                        MessageBox.Show("Please enter text for the search", "Enter Text");
                    }
                    else
                    {
                        searchResult = _searchCriteriaData.DatabaseField == "<All Fields>" ? SearchNextInAllFields(false) : SearchNextRecord(false);
                    }

                    if (searchResult)
                    {
                        IsSpreadtheetViewVisibible = false;
                        IsSingleRecordViewVisible = true;
                        IsEditButtonsEnabled = true;
                    }
                }
                else
                {
                    MessageBox.Show("There are no records present for the search.", "No Records Present");
                }
            };

            bw.RunWorkerCompleted += delegate { IsBusy = false; };

            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Forward counterpart of SearchPreviousCommandExecute, with the same flow.
        /// </summary>
        private void SearchNextCommandExecute(object obj)
        {
            IsBusy = true;

            BackgroundWorker bw = new BackgroundWorker();

            // привязываем действия
            bw.DoWork += delegate
            {
                if (_recordIdList.Count > 0)
                {
                    bool searchResult = false;
                    if (string.IsNullOrEmpty(SearchText))
                    {
                        MessageBox.Show("Please enter text for the search", "Enter Text");
                    }
                    else
                    {
                        searchResult = _searchCriteriaData.DatabaseField == "<All Fields>" ? SearchNextInAllFields(true) : SearchNextRecord(true);
                    }

                    if (searchResult)
                    {
                        IsSpreadtheetViewVisibible = false;
                        IsSingleRecordViewVisible = true;
                        IsEditButtonsEnabled = true;
                    }
                }
                else
                {
                    MessageBox.Show("There are no records present for the search.", "No Records Present");
                }
            };

            bw.RunWorkerCompleted += delegate { IsBusy = false; };

            bw.RunWorkerAsync();
        }

        /// <summary>
        /// The dialog starts from the current criteria, and its Closed handler copies the edited
        /// ones back on OK.
        /// </summary>
        internal void SpecifyCriteriaCommandExecute(object obj)
        {
            _specifySearchCriteriaDialog = new SpecifySearchCriteria(_searchCriteriaData) { ShowInTaskbar = false };
            _specifySearchCriteriaDialog.Closed += _specifySearchCriteriaDialog_Closed;
            _specifySearchCriteriaDialog.ShowDialog();
        }

        private void FilterDialogExecute(object obj)
        {
            _filterDialog = new FilterDialog { ShowInTaskbar = false };
            _filterDialog.Closed += _filterDialog_Closed;
            _filterDialog.ShowDialog();
        }

        /// <summary>
        /// Opens the sort dialog modally; its Closed handler applies the chosen keys.
        /// </summary>
        public void SortSetupExecute(object obj)
        {
            _sortSetupDialog = new SortSetupDialog { ShowInTaskbar = false };
            _sortSetupDialog.Closed += _sortSetupDialog_Closed;
            _sortSetupDialog.ShowDialog();
        }

        /// <summary>
        /// Saves grid widths and column order before leaving the grid, then shows the record at
        /// _currentId. AllowGoToRecordExecuting is held so the index text written by
        /// RefreshCurrentRecordIndex does not navigate. The grid's columns are read first, so the
        /// grid control must exist.
        /// </summary>
        public void SingleRecordViewExecute(object obj)
        {
            GetColumnsWidth();
            ColumnsOrder = new Dictionary<string, int>();

            foreach (DataGridColumn dataGridColumn in _databaseEditor.recordsDataGrid.Columns.Where(columnHeader => columnHeader.Header.ToString() != "#"))
            {
                ColumnsOrder.Add(dataGridColumn.Header.ToString(), dataGridColumn.DisplayIndex - 1);
            }

            AllowGoToRecordExecuting = true;
            IsSingleRecordViewVisible = true;
            IsEditRecordCanvasVisible = false;
            IsEditButtonsEnabled = true;
            IsSpreadtheetViewVisibible = false;
            _isSpreadsheetView = false;
            RefreshCurrentRecordIndex();
            _databaseEditor.RefreshDrawingCanvas();
            _databaseEditor.HandleMenuItems();
            AllowGoToRecordExecuting = false;
        }

        /// <summary>
        /// Rebuilds the whole grid: re-sorts the ids, rebuilds all pages, shows CurrentPage and
        /// reselects SelectedDataGridIds, then removes the row-number column and restores the saved
        /// widths.
        /// </summary>
        public void SpreadsheetViewExecute(object obj)
        {
            AllowGoToRecordExecuting = true;
            IsSingleRecordViewVisible = false;
            IsEditRecordCanvasVisible = false;
            IsSpreadtheetViewVisibible = true;
            _isSpreadsheetView = true;
            _databaseEditor.HandleMenuItems();
            IsEditButtonsEnabled = SelectedDataGridIds.Count >= 1;
            // SortIds orders the ids by the sort keys; in Initial mode ParseRecordsOnPages then
            // resets them to table order.
            SortIds(SortRecordDataCollection);
            _dataViewList = ParseRecordsOnPages(DataAdapter.GetTableData(), RecordsPerPage);

            SetDataView(CurrentPage);
            SetRecordsIdsDataView(RecordsPerPage);
            _databaseEditor.SelectRecordsDataGrid(SelectedDataGridIds);
            RefreshCurrentRecordIndex();

            // The same threshold test as DeleteHelpColumn: with 10 columns, 3 of them hidden and
            // _helpColumnNumber 10, it needs 9 grid columns and removes index 9.
            int invisibleColumnsCount = DataAdapter.GetAllColumnsData().Count(columnData => !columnData.IsVisible || columnData.Type == "Binary") - 1;

            if (_databaseEditor.recordsDataGrid.Columns.Count + invisibleColumnsCount >= DataAdapter.GetAllColumnsData().Count + 1)
            {
                _databaseEditor.recordsDataGrid.Columns.Remove(_databaseEditor.recordsDataGrid.Columns[_helpColumnNumber - invisibleColumnsCount + 1]);
            }

            SetColumnsWidth();
            AllowGoToRecordExecuting = false;
            // Edit buttons end disabled once the grid is shown; a grid selection change turns them
            // back on.
            IsEditButtonsEnabled = false;
        }

        /// <summary>
        /// Opens group edit when the grid is shown with more than one id selected; the canvas is
        /// filled from the first selected id and titled with the range text. Otherwise it opens the
        /// single edit canvas for the current record, titled like "Modifying record 3 of 12". Both
        /// paths hide the grid, so Save and Cancel return to it through _isSpreadsheetView.
        /// </summary>
        private void EditRecordExecute(object obj)
        {
            IsNewRecordMode = false;
            IsMainControlsVisible = false;
            IsSingleRecordViewVisible = false;
            IsMessageGridVisible = false;

            if (IsSpreadtheetViewVisibible && CheckSpreadsheetSelectedCount())
            {
                IsEditRecordCanvasVisible = false;
                IsGroupEditCanvasVisible = true;
                _selectedRecordsIds = SelectedDataGridIds;
                _databaseEditor.databaseGroupEditCanvas.RefreshCanvas(_selectedRecordsIds[0]);
                EditHeader = "Updating records " + GetSelectedRecordsString();
            }
            else
            {
                _databaseEditor.RefreshEditRecordCanvas();
                IsEditRecordCanvasVisible = true;
                IsNewRecordMode = false;
                EditHeader = "Modifying record " + (_currentId + 1) + " of " + _recordIdList.Count;
            }

            IsSpreadtheetViewVisibible = false;
        }

        /// <summary>
        /// In single view, deletes the current record after a Yes answer, drops it from the
        /// selection and returns to the first record of the re-sorted list. In grid view, deletes
        /// every selected id on all pages, clears the selection and rebuilds the grid. GetCurrentId
        /// is called more than once, and each call may pull _currentId back into range.
        /// </summary>
        private void DeleteReccordExecute(object obj)
        {
            if (!IsSpreadtheetViewVisibible)
            {
                MessageBoxResult result = MessageBox.Show("Are you sure you want to delete reccord(s) '" + (_currentId + 1) + "'", "Lobby Track", MessageBoxButton.YesNo);
                if (result.ToString() == "Yes")
                {
                    if (SelectedDataGridIds.Contains(GetCurrentId()))
                    {
                        SelectedDataGridIds.Remove(GetCurrentId());
                    }

                    DataAdapter.DeleteRecord(GetCurrentId());
                    RefreshRecordsState();
                    _currentId = 0;
                    RefreshCurrentRecordIndex();
                    _recordIdList = SortRecords(SortRecordDataCollection);
                    _databaseEditor.RefreshDrawingCanvas();

                    RefreshSearchedIdsList();//   при зміні запису 
                }
            }
            else
            {
                MessageBoxResult result = MessageBox.Show("Are you sure you want to delete reccord(s) '" + EditHeader + "'", "Lobby Track", MessageBoxButton.YesNo);

                if (result.ToString() == "Yes")
                {
                    foreach (string selectedRecordId in SelectedDataGridIds)
                    {
                        DataAdapter.DeleteRecord(selectedRecordId);
                    }

                    SelectedDataGridIds = new List<string>();
                    SpreadsheetViewExecute(new object());
                    _currentId = 0;
                    RefreshCurrentRecordIndex();
                    _databaseEditor.RefreshDrawingCanvas();
                    SelectedRecordsText = "";
                }
            }

            // The index box is usable only while records remain.
            IsCurreRecordIndexEnabled = _recordIdList.Count > 0;
        }

        /// <summary>
        /// In single view, jumps to the last position, which is -1 when empty. In grid view it
        /// follows the page-change sequence: save column order and widths, prune the selection for
        /// the page being left, switch page, refill the page ids, rebuild and restore.
        /// IsChangePageExecuting keeps the index and range text setters from reacting meanwhile.
        /// </summary>
        private void LastReccordCommandExecute(object obj)
        {
            IsChangePageExecuting = true;

            if (IsSingleRecordViewVisible)
            {
                _currentId = _recordIdList.Count - 1;
                RefreshCurrentRecordIndex();
                _databaseEditor.RefreshDrawingCanvas();
                RefreshSearchedIdsList();//   при зміні запису 
            }

            if (IsSpreadtheetViewVisibible)
            {
                GetColumnsOrder();
                GetColumnsWidth();
                RefreshSelectedRecordsList();
                CurrentPage = _dataViewList.Count - 1;
                SetDataView(CurrentPage);
                SetRecordsIdsDataView(RecordsPerPage);
                RefreshCurrentRecordIndex();
                RefreshSearchedIdsList();//   при зміні запису 
                RecordsDataView = SetColumnsOrder(RecordsDataView).DefaultView;
                DeleteHelpColumn();
                SetColumnsWidth();
                _databaseEditor.SelectRecordsDataGrid(ParseSelectedRecordsString(SelectedRecordsText));
            }

            IsChangePageExecuting = false;
        }

        /// <summary>
        /// One step forward, in the same sequence as LastReccordCommandExecute;
        /// NextReccordCommandCanExecute disables the command at the last record or page.
        /// </summary>
        private void NextRecordCommandExecute(object obj)
        {
            IsChangePageExecuting = true;

            if (IsSingleRecordViewVisible)
            {
                _currentId++;
                RefreshCurrentRecordIndex();
                _databaseEditor.RefreshDrawingCanvas();
                RefreshSearchedIdsList();//   при зміні запису 
            }

            if (IsSpreadtheetViewVisibible)
            {
                GetColumnsOrder();
                GetColumnsWidth();
                RefreshSelectedRecordsList();
                CurrentPage++;
                SetDataView(CurrentPage);
                SetRecordsIdsDataView(RecordsPerPage);
                RefreshCurrentRecordIndex();
                RefreshSearchedIdsList();//   при зміні запису 
                RecordsDataView = SetColumnsOrder(RecordsDataView).DefaultView;
                DeleteHelpColumn();
                SetColumnsWidth();
                _databaseEditor.SelectRecordsDataGrid(ParseSelectedRecordsString(SelectedRecordsText));
            }

            IsChangePageExecuting = false;
        }

        /// <summary>
        /// Single view is enabled below the last position, so with 12 records up to position 10;
        /// grid view is enabled below the last page. With neither view shown, as while editing, it
        /// is enabled when records exist.
        /// </summary>
        private bool NextReccordCommandCanExecute(object obj)
        {
            if (IsSingleRecordViewVisible)
            {
                return _currentId < _recordIdList.Count - 1;
            }
            if (IsSpreadtheetViewVisibible)
            {
                return CurrentPage < _dataViewList.Count - 1;
            }
            return _recordIdList.Count > 0;
        }

        /// <summary>
        /// One step back, mirroring NextRecordCommandExecute.
        /// </summary>
        private void PreviuosReccordCommandExecute(object obj)
        {
            IsChangePageExecuting = true;
            if (IsSingleRecordViewVisible)
            {
                _currentId--;
                RefreshCurrentRecordIndex();
                _databaseEditor.RefreshDrawingCanvas();
                RefreshSearchedIdsList();//   при зміні запису 
            }

            if (IsSpreadtheetViewVisibible)
            {
                GetColumnsOrder();
                GetColumnsWidth();
                RefreshSelectedRecordsList();
                CurrentPage--;
                SetDataView(CurrentPage);
                SetRecordsIdsDataView(RecordsPerPage);
                RefreshCurrentRecordIndex();
                RefreshSearchedIdsList();//   при зміні запису 
                RecordsDataView = SetColumnsOrder(RecordsDataView).DefaultView;
                DeleteHelpColumn();
                SetColumnsWidth();
                _databaseEditor.SelectRecordsDataGrid(ParseSelectedRecordsString(SelectedRecordsText));
            }

            IsChangePageExecuting = false;
        }

        /// <summary>
        /// Enabled above position 0 or page 0; with neither view shown, enabled when records exist.
        /// </summary>
        private bool PreviuosReccordCommandCanExecute(object obj)
        {
            if (IsSingleRecordViewVisible)
            {
                return _currentId > 0;
            }
            if (IsSpreadtheetViewVisibible)
            {
                return CurrentPage > 0;
            }
            return _recordIdList.Count > 0;
        }

        /// <summary>
        /// Returns to position 0 or page 0 using the same sequence.
        /// </summary>
        private void FirstReccordCommandExecute(object obj)
        {
            IsChangePageExecuting = true;

            if (IsSingleRecordViewVisible)
            {
                _currentId = 0;
                RefreshCurrentRecordIndex();
                _databaseEditor.RefreshDrawingCanvas();
                RefreshSearchedIdsList();//   при зміні запису 
            }

            if (IsSpreadtheetViewVisibible)
            {
                GetColumnsOrder();
                GetColumnsWidth();
                RefreshSelectedRecordsList();
                CurrentPage = 0;
                SetDataView(CurrentPage);
                SetRecordsIdsDataView(RecordsPerPage);
                RefreshCurrentRecordIndex();
                RefreshSearchedIdsList();//   при зміні запису 
                RecordsDataView = SetColumnsOrder(RecordsDataView).DefaultView;
                DeleteHelpColumn();
                SetColumnsWidth();
                _databaseEditor.SelectRecordsDataGrid(ParseSelectedRecordsString(SelectedRecordsText));
            }

            IsChangePageExecuting = false;
        }

        /// <summary>
        /// _isSpreadsheetView is set here only when coming from the grid; otherwise it keeps the
        /// value the view commands last gave it. The canvas is titled with the next record number,
        /// the count plus one.
        /// </summary>
        private void NewRecordExecute(object obj)
        {
            IsNewRecordMode = true;
            IsMainControlsVisible = false;
            if (IsSpreadtheetViewVisibible)
            {
                _isSpreadsheetView = true;
            }
            IsSingleRecordViewVisible = false;
            IsSpreadtheetViewVisibible = false;
            IsEditRecordCanvasVisible = true;
            EditHeader = "Additing record " + (_recordIdList.Count + 1);
            _databaseEditor.RefreshEditRecordCanvas();
            IsNewRecordMode = true;
            IsMessageGridVisible = false;
        }

        /// <summary>
        /// Returns to the view the edit started from without saving; the grid is shown only if
        /// records exist, so with none, neither view is visible.
        /// </summary>
        private void CancelExecute(object obj)
        {
            IsMainControlsVisible = true;

            if (_isSpreadsheetView)
            {
                IsSpreadtheetViewVisibible = true;
                IsSpreadtheetViewVisibible = _recordIdList.Count > 0;
            }
            else
            {
                IsSingleRecordViewVisible = true;
            }

            IsEditRecordCanvasVisible = false;
            IsGroupEditCanvasVisible = false;
            IsMessageGridVisible = true;
            IsCurreRecordIndexEnabled = _recordIdList.Count > 0;
        }

        /// <summary>
        /// The view flag is captured first because the new-record branch switches to single view. A
        /// new record resets to index 0 and reloads the ids unsorted. Group edit fills each
        /// record's missing columns with its current values before updating. Declining the group
        /// update, or a typed date that does not parse, returns early and leaves the editor open.
        /// </summary>
        private void SaveRecordExecute(object obj)
        {
            bool isSpreadsheetViewVisible = _isSpreadsheetView;
            IsMessageGridVisible = true;
            if (_isEditRecordCanvasVisible)
            {
                Dictionary<string, object> record = ReadValuesToSave(_databaseEditor.GetRecord);
                if (record == null)
                {
                    return;
                }
                if (IsNewRecordMode)
                {
                    _currentId = 0;


                    IsSingleRecordViewVisible = true;
                    IsSpreadtheetViewVisibible = false;
                    DataAdapter.CreateRecord(record);
                    _recordIdList = DataAdapter.GetAllRecordsId(DataAdapter.GetKeyColumnName());
                    _databaseEditor.RefreshDrawingCanvas();
                    RefreshCurrentRecordIndex();
                }
                else if (_isSpreadsheetView && SelectedDataGridIds.Count == 1)
                {
                    DataAdapter.UpdateRecord(SelectedDataGridIds[0], record);
                }
                else
                {
                    DataAdapter.UpdateRecord(GetCurrentId(), record);
                }
            }

            if (_isGroupEditCanvasVisible)
            {
                MessageBoxResult result = MessageBox.Show("Are you sure you want to update reccords '" + GetSelectedRecordsString() + "' with the specified data?", "Lobby Track", MessageBoxButton.YesNo);
                if (result.ToString() == "Yes")
                {
                    foreach (string updatedRecordId in SelectedDataGridIds)
                    {
                        // If a read fails here, the method returns and records already updated
                        // earlier in the loop stay updated.
                        Dictionary<string, object> editDictionary = ReadValuesToSave(_databaseEditor.databaseGroupEditCanvas.GetEditData);
                        if (editDictionary == null)
                        {
                            return;
                        }
                        foreach (ColumnData columnData in DataAdapter.GetAllColumnsData())
                        {
                            if (!editDictionary.Keys.Contains(columnData.ActualColumnName))
                            {
                                editDictionary.Add(columnData.ActualColumnName, DataAdapter.ReadRecord(updatedRecordId, columnData.ActualColumnName));
                            }
                        }

                        DataAdapter.UpdateRecord(updatedRecordId, editDictionary);
                    }
                }
                else
                {
                    return;
                }
            }

            IsEditRecordCanvasVisible = false;
            IsGroupEditCanvasVisible = false;
            IsMainControlsVisible = true;

            // Single view re-sorts the ids with the current keys; grid view leaves the re-sort to
            // SpreadsheetViewExecute's rebuild.
            if (!isSpreadsheetViewVisible)
            {
                IsSingleRecordViewVisible = true;
                IsEditButtonsEnabled = true;
                _recordIdList = SortRecords(SortRecordDataCollection);
            }
            else
            {
                IsSpreadtheetViewVisibible = true;
                SpreadsheetViewExecute(obj);
            }

            _databaseEditor.RefreshDrawingCanvas();

            if (isSpreadsheetViewVisible)
            {
                IsEditButtonsEnabled = _databaseEditor.recordsDataGrid.SelectedItems.Count > 0;
            }

            IsCurreRecordIndexEnabled = _recordIdList.Count > 0;
        }

        /// <summary>
        /// The values that read gives, or null once the user has been shown why they cannot be
        /// saved: a typed date or time that does not parse.
        /// </summary>
        private static Dictionary<string, object> ReadValuesToSave(Func<Dictionary<string, object>> read)
        {
            try
            {
                return read();
            }
            catch (FormatException e)
            {
                MessageBox.Show(e.Message, "Save");
                return null;
            }
        }

        #endregion
    }
}
