/*
 * Edits the import settings of a text file (delimiter, text qualifier, number, currency and date
 * formats, and a list of named, typed fields) and previews the file in pages. The constructor
 * copies each setting from the dialog's TextFileFormatData into bindable properties. Setters keep
 * dependent flags in step: an Other box appears for an Other choice, and the date list is disabled
 * while a custom pattern is in use. The preview reads the file at FileLocation into a table with a
 * line-number column and one column per field, then cuts it into DataView pages that the paging
 * commands step through by a zero-based index. Adding and renaming a field go through a child
 * AddFieldDialog, whose Closed handler edits the field list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Windows.Controls;
using DataGridLength = System.Windows.Controls.DataGridLength;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.ViewModels.Template;
using Dalladex.Database.FormEditor.ViewModels.Template.DatabaseSource;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels {
	/// <summary>
	/// This view model backs the text file format dialog. It loads settings from the dialog's
	/// TextFileFormatData, and only OK writes them back, the field list included.
	/// </summary>
	public class TextFileFormatViewModel : ViewModelBase {
		/// <summary>
		/// The owning dialog. Its TextFileFormatData, FileLocation, records grid, preview tab item
		/// and pattern text box are read directly, and both OK and Cancel close it.
		/// </summary>
		private readonly TextFileFormatDialog _textFileFormatDialog;
		/// <summary>
		/// The add or rename dialog opened most recently. A new one is made for each command, and
		/// the Closed handler reads its OK flag, mode and new name.
		/// </summary>
		private AddFieldDialog _addFieldDialog;
		private ViewTextFileDialog _viewTextFileDialog;
		/// <summary>
		/// Zero-based index into DataViewList of the page on show. CurrentPage displays it plus
		/// one.
		/// </summary>
		private int _currentPageNumber;

		/// <summary>
		/// While this is false, PatternChangedExecute ignores pattern changes. The constructor
		/// starts it as true, and only the DateFormat setter clears it, for the length of its
		/// SetPattern call.
		/// </summary>
		private bool _isPatternChangedFromTextBox;

		#region Data Member

		private bool _isFirstLineHeader;
		
		private bool _hasLeadingZero;
		private string _format;
		private string _otherDelimiter;
		private string _textFieldIdentifier;
		private string _otherTextFieldIdetifier;
		private string _characterSet;
		private string _deciamlSymbol;
		private string _otherDecimalSymbol;
		private int _decimalDigits;
		private string _currencySymbol;
		private string _thousandSymbol;
		private string _otherThousandSymbol;
		private string _currencyDecimalSymbol;
		private string _otherCurrencyDecimalSymbol;
		private int _currencyDecimalDigits;
		private string _positiveFormat;
		private string _negativeFormat;
		private string _dateFormat;
		private string _pattern;
		private bool _isCustomize;
		private string _preview;

		private TextFieldData _selectedTextFieldData;

		private string _textFieldType;
		private string _fieldWidth;

		private string _fileLocation;
		private string _currentPage;

		private string _recordsPerPage;

		private ObservableCollection<string> _formatList;
		private ObservableCollection<string> _textFieldIdentifierList;
		private ObservableCollection<string> _characterSetList;
		private ObservableCollection<string> _decimalSymbolList;
		private ObservableCollection<string> _thousandSymbolList;
		private ObservableCollection<string> _positiveFormatList;
		private ObservableCollection<string> _negativeFormatList;
		private ObservableCollection<string> _dateFormatList;
		private ObservableCollection<TextFieldData> _textFieldDatas;
		private ObservableCollection<string> _textFieldTypeList;
		private ObservableCollection<string> _recordsPerPageList;

		private DataView _recordsDataView;

		/// <summary>
		/// Target widths for the preview grid's columns, matched by index. While this is null the
		/// auto-size command stays disabled.
		/// </summary>
		public List<double> ColumnWidthList;

		private bool _isOtherDelimiterVisible;
		private bool _isOtherTextFieldIdentifierVisible;
		private bool _isOtherDeciamlSymbolVisible;
		private bool _isOtherThousandSymbolVisible;
		private bool _isOtherCurrencyDecimalSymbolVisible;

		private bool _isWidthTextBoxVisible;
		private bool _isPreviewRecordVisible;
		private bool _isDateFormatEnabled;
		private bool _isUpButtonEnabled;
		private bool _isDownButtonEnabled;
		private bool _isFieldsEnabled;
		/// <summary>
		/// Pages of the preview table built by ParseRecordsOnPages. It is null until the first
		/// SetDataViewList, and SetCurrentPage checks for that.
		/// </summary>
		public List<DataView> DataViewList { get; set; }

		#endregion

		#region Property

		public bool IsFieldsEnabled {
			get {
				return _isFieldsEnabled;
			}
			set {
				if (_isFieldsEnabled == value) {
					return;
				}

				_isFieldsEnabled = value;
				OnPropertyChanged(() => IsFieldsEnabled);
			}
		}

		public bool IsPreviewRecordVisible {
			get { return _isPreviewRecordVisible; }
			set {
				if (_isPreviewRecordVisible == value) {
					return;
				}

				_isPreviewRecordVisible = value;
				OnPropertyChanged(() => IsPreviewRecordVisible);
			}
		}

		public string RecordsPerPage {
			get { return _recordsPerPage; }
			set {
				if (_recordsPerPage == value) {
					return;
				}

				_recordsPerPage = value;
				// Only the "n of m" text is refreshed here, from the pages that already exist. The
				// pages are rebuilt at the new size by RecordsPerPageChangedCommand.
				SetCurrentPage();
				OnPropertyChanged(() => RecordsPerPage);
			}
		}

		public ObservableCollection<string> RecordsPerPageList {
			get { return _recordsPerPageList; }
			set {
				if (_recordsPerPageList == value) {
					return;
				}

				_recordsPerPageList = value;
				OnPropertyChanged(() => RecordsPerPageList);
			}
		}

		public string CurrentPage {
			get { return _currentPage; }
			set {
				if (_currentPage == value) {
					return;
				}

				_currentPage = value;
				OnPropertyChanged(() => CurrentPage);
			}
		}

		public bool IsWidthTextBoxVisible {
			get { return _isWidthTextBoxVisible; }
			set {
				if (_isWidthTextBoxVisible == value) {
					return;
				}

				_isWidthTextBoxVisible = value;
				OnPropertyChanged(() => IsWidthTextBoxVisible);
			}
		}

		public string FileLocation {
			get { return _fileLocation; }
			set {
				if (_fileLocation == value) {
					return;
				}

				_fileLocation = value;
				OnPropertyChanged(() => FileLocation);
			}
		}

		public DataView RecordsDataView {
			get { return _recordsDataView; }
			set {
				if (_recordsDataView == value) {
					return;
				}

				_recordsDataView = value;
				OnPropertyChanged(() => RecordsDataView);
			}
		}

		public ObservableCollection<string> TextFieldTypeList {
			get { return _textFieldTypeList; }
			set {
				if (_textFieldTypeList == value) {
					return;
				}

				_textFieldTypeList = value;
				OnPropertyChanged(() => TextFieldTypeList);
			}
		}

		public string FieldWidth {
			get { return _fieldWidth; }
			set {
				if (_fieldWidth == value) {
					return;
				}

				_fieldWidth = value;
				OnPropertyChanged(() => FieldWidth);
			}
		}

		public string TextFieldType {
			get { return _textFieldType; }
			set {
				if (_textFieldType == value) {
					return;
				}

				_textFieldType = value;
				OnPropertyChanged(() => TextFieldType);
			}
		}

		public bool IsDownButtonEnabled {
			get { return _isDownButtonEnabled; }
			set {
				if (_isDownButtonEnabled == value) {
					return;
				}

				_isDownButtonEnabled = value;
				OnPropertyChanged(() => IsDownButtonEnabled);
			}
		}

		public bool IsUpButtonEnabled {
			get { return _isUpButtonEnabled; }
			set {
				if (_isUpButtonEnabled == value) {
					return;
				}

				_isUpButtonEnabled = value;
				OnPropertyChanged(() => IsUpButtonEnabled);
			}
		}

		public TextFieldData SelectedTextFieldData {
			get { return _selectedTextFieldData; }
			set {
				if (_selectedTextFieldData == value) {
					return;
				}

				_selectedTextFieldData = value;
				OnPropertyChanged(() => SelectedTextFieldData);
			}
		}

		public ObservableCollection<TextFieldData> TextFieldDatas {
			get { return _textFieldDatas; }
			set {
				if (_textFieldDatas == value) {
					return;
				}

				_textFieldDatas = value;
				OnPropertyChanged(() => TextFieldDatas);
			}
		}

		public bool IsDateFormatEnabled {
			get { return _isDateFormatEnabled; }
			set {
				if (_isDateFormatEnabled == value) {
					return;
				}

				_isDateFormatEnabled = value;
				OnPropertyChanged(() => IsDateFormatEnabled);
			}
		}

		public ObservableCollection<string> DateFormatList {
			get { return _dateFormatList; }
			set {
				if (_dateFormatList == value) {
					return;
				}

				_dateFormatList = value;
				OnPropertyChanged(() => DateFormatList);
			}
		}

		public string Preview {
			get { return _preview; }
			set {
				if (_preview == value) {
					return;
				}

				_preview = value;
				OnPropertyChanged(() => Preview);
			}
		}

		public bool IsCustomize {
			get { return _isCustomize; }
			set {
				if (_isCustomize == value) {
					return;
				}

				_isCustomize = value;
				// A custom pattern disables the date format list, and turning it off enables the
				// list again.
				IsDateFormatEnabled = !value;
				OnPropertyChanged(() => IsCustomize);
			}
		}

		public string Pattern {
			get { return _pattern; }
			set {
				if (_pattern == value) {
					return;
				}

				_pattern = value;
				OnPropertyChanged(() => Pattern);
			}
		}

		public string DateFormat {
			get { return _dateFormat; }
			set {
				if (_dateFormat == value) {
					return;
				}

				_dateFormat = value;

				// Clearing the flag makes a pattern-changed command that fires while SetPattern
				// updates Pattern do nothing. Without this, the picked format's pattern would be
				// read back from the text box as though typed. The flag is set to true again
				// straight after.
				_isPatternChangedFromTextBox = false;
				SetPattern(value);
				_isPatternChangedFromTextBox = true;

				// Each list entry is already today's date rendered in its pattern, so the chosen
				// entry serves as its own preview.
				Preview = value;
				OnPropertyChanged(() => DateFormat);
			}
		}

		public bool IsOtherThousandSymbolVisible {
			get { return _isOtherThousandSymbolVisible; }
			set {
				if (_isOtherThousandSymbolVisible == value) {
					return;
				}

				_isOtherThousandSymbolVisible = value;
				OnPropertyChanged(() => IsOtherThousandSymbolVisible);
			}
		}

		public bool IsOtherCurrencyDecimalSymbolVisible {
			get { return _isOtherCurrencyDecimalSymbolVisible; }
			set {
				if (_isOtherCurrencyDecimalSymbolVisible == value) {
					return;
				}

				_isOtherCurrencyDecimalSymbolVisible = value;
				OnPropertyChanged(() => IsOtherCurrencyDecimalSymbolVisible);
			}
		}

		public ObservableCollection<string> NegativeFormatList {
			get { return _negativeFormatList; }
			set {
				if (_negativeFormatList == value) {
					return;
				}

				_negativeFormatList = value;
				OnPropertyChanged(() => NegativeFormatList);
			}
		}

		public ObservableCollection<string> PositiveFormatList {
			get { return _positiveFormatList; }
			set {
				if (_positiveFormatList == value) {
					return;
				}

				_positiveFormatList = value;
				OnPropertyChanged(() => PositiveFormatList);
			}
		}

		public ObservableCollection<string> ThousandSymbolList {
			get { return _thousandSymbolList; }
			set {
				if (_thousandSymbolList == value) {
					return;
				}

				_thousandSymbolList = value;
				OnPropertyChanged(() => ThousandSymbolList);
			}
		}

		public string NegativeFormat {
			get { return _negativeFormat; }
			set {
				if (_negativeFormat == value) {
					return;
				}

				_negativeFormat = value;
				OnPropertyChanged(() => NegativeFormat);
			}
		}

		public string PositiveFormat {
			get { return _positiveFormat; }
			set {
				if (_positiveFormat == value) {
					return;
				}

				_positiveFormat = value;
				OnPropertyChanged(() => PositiveFormat);
			}
		}

		public int CurrencyDecimalDigits {
			get { return _currencyDecimalDigits; }
			set {
				if (_currencyDecimalDigits == value) {
					return;
				}

				_currencyDecimalDigits = value;
				OnPropertyChanged(() => CurrencyDecimalDigits);
			}
		}

		public string OtherCurrencyDecimalSymbol {
			get { return _otherCurrencyDecimalSymbol; }
			set {
				if (_otherCurrencyDecimalSymbol == value) {
					return;
				}

				_otherCurrencyDecimalSymbol = value;
				OnPropertyChanged(() => OtherCurrencyDecimalSymbol);
			}
		}

		public string CurrencyDecimalSymbol {
			get { return _currencyDecimalSymbol; }
			set {
				if (_currencyDecimalSymbol == value) {
					return;
				}

				_currencyDecimalSymbol = value;
				// The Other box shows only for the exact text "Other". A value typed into it is
				// kept while the box is hidden and is still written back by OK.
				IsOtherCurrencyDecimalSymbolVisible = (value == "Other");
				OnPropertyChanged(() => CurrencyDecimalSymbol);
			}
		}

		public string OtherThousandSymbol {
			get { return _otherThousandSymbol; }
			set {
				if (_otherThousandSymbol == value) {
					return;
				}

				_otherThousandSymbol = value;
				OnPropertyChanged(() => OtherThousandSymbol);
			}
		}

		public string ThousandSymbol {
			get { return _thousandSymbol; }
			set {
				if (_thousandSymbol == value) {
					return;
				}

				_thousandSymbol = value;
				IsOtherThousandSymbolVisible = (value == "Other");
				OnPropertyChanged(() => ThousandSymbol);
			}
		}

		public string CurrencySymbol {
			get { return _currencySymbol; }
			set {
				if (_currencySymbol == value) {
					return;
				}

				_currencySymbol = value;
				OnPropertyChanged(() => CurrencySymbol);
			}
		}

		public bool IsOtherDecimalSymbolVisible {
			get { return _isOtherDeciamlSymbolVisible; }
			set {
				if (_isOtherDeciamlSymbolVisible == value) {
					return;
				}

				_isOtherDeciamlSymbolVisible = value;
				OnPropertyChanged(() => IsOtherDecimalSymbolVisible);
			}
		}

		public ObservableCollection<string> DecimalSymbolList {
			get { return _decimalSymbolList; }
			set {
				if (_decimalSymbolList == value) {
					return;
				}

				_decimalSymbolList = value;
				OnPropertyChanged(() => DecimalSymbolList);
			}
		}

		public bool HasLeadingZero {
			get { return _hasLeadingZero; }
			set {
				if (_hasLeadingZero == value) {
					return;
				}

				_hasLeadingZero = value;
				OnPropertyChanged(() => HasLeadingZero);
			}
		}

		public int DecimalDigits {
			get { return _decimalDigits; }
			set {
				if (_decimalDigits == value) {
					return;
				}

				_decimalDigits = value;
				OnPropertyChanged(() => DecimalDigits);
			}
		}

		public string OtherDecimalSymbol {
			get { return _otherDecimalSymbol; }
			set {
				if (_otherDecimalSymbol == value) {
					return;
				}

				_otherDecimalSymbol = value;
				OnPropertyChanged(() => OtherDecimalSymbol);
			}
		}

		public string DecimalSymbol {
			get { return _deciamlSymbol; }
			set {
				if (_deciamlSymbol == value) {
					return;
				}

				_deciamlSymbol = value;

				IsOtherDecimalSymbolVisible = (value == "Other");
				OnPropertyChanged(() => DecimalSymbol);
			}
		}

		public bool IsOtherDelimiterVisible {
			get { return _isOtherDelimiterVisible; }
			set {
				if (_isOtherDelimiterVisible == value) {
					return;
				}

				_isOtherDelimiterVisible = value;
				OnPropertyChanged(() => IsOtherDelimiterVisible);
			}
		}

		public bool IsOtherTextFiledIdentifierVisible {
			get { return _isOtherTextFieldIdentifierVisible; }
			set {
				if (_isOtherTextFieldIdentifierVisible == value) {
					return;
				}

				_isOtherTextFieldIdentifierVisible = value;
				OnPropertyChanged(() => IsOtherTextFiledIdentifierVisible);
			}
		}

		public string OtherTextFieldIdetifier {
			get { return _otherTextFieldIdetifier; }
			set {
				if (_otherTextFieldIdetifier == value) {
					return;
				}

				_otherTextFieldIdetifier = value;
				OnPropertyChanged(() => OtherTextFieldIdetifier);
			}
		}

		public ObservableCollection<string> CharacterSetList {
			get { return _characterSetList; }
			set {
				if (_characterSetList == value) {
					return;
				}

				_characterSetList = value;
				OnPropertyChanged(() => CharacterSetList);
			}
		}

		public ObservableCollection<string> TextFieldIdentifierList {
			get { return _textFieldIdentifierList; }
			set {
				if (_textFieldIdentifierList == value) {
					return;
				}

				_textFieldIdentifierList = value;
				OnPropertyChanged(() => TextFieldIdentifierList);
			}
		}

		public ObservableCollection<string> FormatList {
			get { return _formatList; }
			set {
				if (_formatList == value) {
					return;
				}

				_formatList = value;
				OnPropertyChanged(() => FormatList);
			}
		}

		public string CharacterSet {
			get { return _characterSet; }
			set {
				if (_characterSet == value) {
					return;
				}

				_characterSet = value;
				OnPropertyChanged(() => CharacterSet);
			}
		}

		public string TextFieldIdentifier {
			get { return _textFieldIdentifier; }
			set {
				if (_textFieldIdentifier == value) {
					return;
				}

				_textFieldIdentifier = value;

				IsOtherTextFiledIdentifierVisible = (value == "Other");
				OnPropertyChanged(() => TextFieldIdentifier);
			}
		}

		public string OtherDelimieter {
			get { return _otherDelimiter; }
			set {
				if (_otherDelimiter == value) {
					return;
				}

				_otherDelimiter = value;
				OnPropertyChanged(() => OtherDelimieter);
			}
		}

		public string Format {
			get { return _format; }
			set {
				if (_format == value) {
					return;
				}

				_format = value;

				// Only the list entry "Other Delimiter" shows the delimiter box. The other three
				// formats hide it but leave OtherDelimieter as it was.
				IsOtherDelimiterVisible = (value == "Other Delimiter");
				OnPropertyChanged(() => Format);
			}
		}

		public bool IsFirstLineHeader {
			get { return _isFirstLineHeader; }
			set {
				if (_isFirstLineHeader == value) {
					return;
				}

				_isFirstLineHeader = value;
				OnPropertyChanged(() => IsFirstLineHeader);
			}
		}

		#endregion Property

		#region Commands

		public ICommand AutoSizeColumnCommand { get; set; }
		public ICommand OKComand { get; set; }
		public ICommand CancelCommand { get; set; }
		public ICommand PatternChangedCommand { get; set; }
		public ICommand AddFieldCommand { get; set; }
		public ICommand RenameFieldCommand { get; set; }
		public ICommand DeleteFieldCommand { get; set; }
		public ICommand MoveUpCommand { get; set; }
		public ICommand MoveDownCommand { get; set; }
		public ICommand TabControlChangedCommand { get; set; }
		public ICommand ViewTextCommand { get; set; }
		public ICommand TypeChangedCommand { get; set; }
		public ICommand NextPageCommand { get; set; }
		public ICommand PreviousPageCommand { get; set; }
		public ICommand FirstPageCommand { get; set; }
		public ICommand LastPageCommand { get; set; }
		public ICommand RecordsPerPageChangedCommand { get; set; }
		public ICommand AutoScanFiledsCommand { get; set; }

		#endregion Commands

		#region Constructors

		public TextFileFormatViewModel(TextFileFormatDialog textFileFormatDialog) {
			_textFileFormatDialog = textFileFormatDialog;
			_isPatternChangedFromTextBox = true;
			// This must run before the settings are loaded, because the date format switch below
			// indexes DateFormatList and the DateFormat setter maps through it.
			InitializeList();

			IsFirstLineHeader = _textFileFormatDialog.TextFileFormatData.IsFirstLineHeader;
			Format = _textFileFormatDialog.TextFileFormatData.Format;
			OtherDelimieter = _textFileFormatDialog.TextFileFormatData.OtherDelimiter;
			TextFieldIdentifier = _textFileFormatDialog.TextFileFormatData.TextFieldIdentifier;
			OtherTextFieldIdetifier = _textFileFormatDialog.TextFileFormatData.OtherTextFieldIdentifier;
			CharacterSet = _textFileFormatDialog.TextFileFormatData.CharacterSet;
			DecimalSymbol = _textFileFormatDialog.TextFileFormatData.DecimalSymbol;
			OtherDecimalSymbol = _textFileFormatDialog.TextFileFormatData.OtherDecimalSymbol;
			DecimalDigits = _textFileFormatDialog.TextFileFormatData.DecimalDigits;
			HasLeadingZero = _textFileFormatDialog.TextFileFormatData.HasLeadingZero;
			CurrencySymbol = _textFileFormatDialog.TextFileFormatData.CurrencySymbol;
			ThousandSymbol = _textFileFormatDialog.TextFileFormatData.ThousandSymbol;
			OtherThousandSymbol = _textFileFormatDialog.TextFileFormatData.OtherThousandSymbol;
			CurrencyDecimalSymbol = _textFileFormatDialog.TextFileFormatData.CurrencyDecimalSymbol;
			OtherCurrencyDecimalSymbol = _textFileFormatDialog.TextFileFormatData.OtherCurrencyDecimalSymbol;
			CurrencyDecimalDigits = _textFileFormatDialog.TextFileFormatData.CurrencyDecimalDigits;
			PositiveFormat = _textFileFormatDialog.TextFileFormatData.PositiveFormat;
			NegativeFormat = _textFileFormatDialog.TextFileFormatData.NegativeFormat;
			// The DateFormat switch below overwrites Pattern and Preview again, because that
			// setter calls SetPattern and sets Preview. The IsCustomize block after it restores
			// the stored pattern.
			Pattern = _textFileFormatDialog.TextFileFormatData.Pattern;
			IsCustomize = _textFileFormatDialog.TextFileFormatData.IsCustomize;
			Preview = _textFileFormatDialog.TextFileFormatData.Preview;

			// The stored DateFormat is the list index as text, as OK writes it. For example, "3"
			// selects today's date in MM/d/yyyy form. Any other value, such as "-1", matches no
			// case and leaves DateFormat null, with Pattern and Preview as loaded above.
			switch (_textFileFormatDialog.TextFileFormatData.DateFormat) {
			case "0":
				DateFormat = DateFormatList[0];
				break;
			case "1":
				DateFormat = DateFormatList[1];
				break;
			case "2":
				DateFormat = DateFormatList[2];
				break;
			case "3":
				DateFormat = DateFormatList[3];
				break;
			case "4":
				DateFormat = DateFormatList[4];
				break;
			case "5":
				DateFormat = DateFormatList[5];
				break;
			case "6":
				DateFormat = DateFormatList[6];
				break;
			case "7":
				DateFormat = DateFormatList[7];
				break;
			case "8":
				DateFormat = DateFormatList[8];
				break;
			case "9":
				DateFormat = DateFormatList[9];
				break;
			case "10":
				DateFormat = DateFormatList[10];
				break;
			case "11":
				DateFormat = DateFormatList[11];
				break;
			}

			// This puts back the custom pattern that the DateFormat setter replaced, and renders
			// today's date with it for the preview.
			if (IsCustomize) {
				Pattern = _textFileFormatDialog.TextFileFormatData.Pattern;
				var recentDateTime = DateTime.Now;
				try {
					Preview = recentDateTime.Date.ToString(Pattern);
				}
				catch (FormatException) {
					// An incomplete pattern, stored by OK while it was being typed, keeps the preview.
				}
			}

			IsDateFormatEnabled = !IsCustomize;

			TextFieldDatas = new ObservableCollection<TextFieldData>(_textFileFormatDialog.TextFileFormatData.TextFields);
			// TextFieldDatas is a copy of the list held by TextFileFormatData, so adding, renaming
			// or deleting a field here changes the stored data only when OK writes it back.
			// An empty list leaves nothing selected.
			SelectedTextFieldData = TextFieldDatas.FirstOrDefault();
			// The field editing controls are on only when at least one field exists.
			IsFieldsEnabled = TextFieldDatas.Count > 0;

			FileLocation = _textFileFormatDialog.FileLocation;
			
			// "5 / Page" is the first RecordsPerPageList entry. DataViewList is still null at this
			// point, so the setter's SetCurrentPage does nothing here.
			RecordsPerPage = "5 / Page";
			ConvertRecordsPerPageToInt(RecordsPerPage);
			_currentPageNumber = 0;
			// This reads the whole file during construction, so a FileLocation that cannot be read
			// makes File.ReadAllText throw out of the constructor.
			SetDataViewList(_currentPageNumber);
			SetCurrentPage();

			#region Commands Implement
			// The commands are created last, after the state their CanExecute methods read. Next
			// and Last share one CanExecute and Previous and First another; Delete and Rename
			// share the check that a field is selected.
			AutoScanFiledsCommand = new RelayCommand(AutoScanFiledsExecute);
			AutoSizeColumnCommand = new RelayCommand(AutoSizeColumnExecute, AutoSizeColumnCanExecute);
			RecordsPerPageChangedCommand = new RelayCommand(RecordsPerPageChangedExecute);
			ViewTextCommand = new RelayCommand(ViewTextExecute);
			TabControlChangedCommand = new RelayCommand(TabControlChangedExecute);
			MoveDownCommand = new RelayCommand(MoveDownExecute, MoveDownCanExecute);
			MoveUpCommand = new RelayCommand(MoveUpExecute, MoveUpCanExecute);
			DeleteFieldCommand = new RelayCommand(DeleteFieldExecute, DeleteEditFiledCanExecute);
			RenameFieldCommand = new RelayCommand(RenameFieldExecute, DeleteEditFiledCanExecute);
			AddFieldCommand = new RelayCommand(AddFieldExecute);
			OKComand = new RelayCommand(OKComandExecute);
			CancelCommand = new RelayCommand(CancelCommandExecute);
			PatternChangedCommand = new RelayCommand(PatternChangedExecute);
			TypeChangedCommand = new RelayCommand(TypeChangedExecute);
			NextPageCommand = new RelayCommand(NextPageExecute, NextPageCommandCanExecute);
			PreviousPageCommand = new RelayCommand(PreviousPageExecute, PreviousPageCommandCanExecute);
			LastPageCommand = new RelayCommand(LastPageExecute, NextPageCommandCanExecute);
			FirstPageCommand = new RelayCommand(FirstPageExecute, PreviousPageCommandCanExecute);
			#endregion Commands Implement
		}

		#endregion Constructors

		#region Methods

		public void SetCurrentPage() {
			if (DataViewList != null) {
				// For example, page index 0 of 3 pages gives "1 of 3". The index is formatted with
				// InvariantCulture.
				CurrentPage = (_currentPageNumber + 1).ToString(CultureInfo.InvariantCulture) + " of " + DataViewList.Count;
			}
		}
		// The method is use to parse records onto pages

		public List<DataView> ParseRecordsOnPages(DataTable currentRecords, int recordsOnPageNumber) {
			List<DataView> result = new List<DataView>();
			// This is ceiling division. For example, 12 rows at 5 per page gives 12 / 5 = 2, and
			// the remainder of 2 raises it to 3 pages.
			int pageCount = currentRecords.Rows.Count / recordsOnPageNumber;
			if ((currentRecords.Rows.Count % recordsOnPageNumber) != 0) {
				pageCount++;
			}

			int lowerBound = 0;
			// The first page ends at the page size, or at the row count if the table is smaller
			// than one page.
			int upperBound = (currentRecords.Rows.Count > recordsOnPageNumber) ? recordsOnPageNumber : currentRecords.Rows.Count;

			for (int i = 0; i < pageCount; i++) {
				// Clone copies only the columns, so each page is a separate empty table. Adding
				// its DefaultView before importing rows works because the view shows rows added
				// later.
				var tempTable = currentRecords.Clone();

				result.Add(tempTable.DefaultView);

				for (int j = lowerBound; j < upperBound; j++) {
					tempTable.ImportRow(currentRecords.Rows[j]);
				}

				lowerBound = upperBound;
				// Tracing 12 rows at 5 per page, the bounds run 0–5, 5–10 and 10–12. On the last
				// step 10 + 5 = 15 exceeds 12, so the end is clamped to the row count.
				if ((upperBound + recordsOnPageNumber) > currentRecords.Rows.Count) {
					upperBound = currentRecords.Rows.Count;
				}
				else upperBound += recordsOnPageNumber;
			}

			return result;
		}

		public string ConvertRecordsPerPageToString(int recordsPerPageInt) {
			// The text uses lower-case "page", unlike the list entries. ConvertRecordsPerPageToInt
			// reads only the number token, so it parses both forms.
			return recordsPerPageInt + " / page";
		}
		// The method is used to parse the string

		public int ConvertRecordsPerPageToInt(string recordsPerPageString) {
			// The text is split on spaces and the first token that parses as an integer is
			// returned; for example, "250 / Page" gives 250. The method returns -1 when no token
			// parses.
			string[] splitStringArray = recordsPerPageString.Split(' ');

			foreach (string s in splitStringArray) {
				int value;
				if (int.TryParse(s, out value)) {
					return int.Parse(s);
				}
			}

			return -1;
		}

		public int GetPagesNumber() {
			return 0;
		}
		// The method is used to set up the records shows up on the dataGrid,
		// the parameter is the number of the current page

		public void SetDataView(int currentPage) {
			RecordsDataView = DataViewList[currentPage];
		}
		// Set the DataView List,which is mentioned above. It's sliced by page.

		public void SetDataViewList(int currentPage) {
			// Both CRLF and LF count as line ends. A trailing newline yields one last empty line
			// that still becomes a row, and an empty file yields a single empty row, so the table
			// always has at least one row.
			List<string> readerLists = GetFileContent().Split(new[] { "\r\n", "\n" }, StringSplitOptions.None).ToList();
			DataTable datatable = new DataTable();
			// The "#" column holds the 1-based line number, and the field columns follow in list
			// order. Field names must be unique and must differ from "#", since DataTable rejects
			// a duplicate column name.
			datatable.Columns.Add("#");
			foreach (TextFieldData s in TextFieldDatas) {

				datatable.Columns.Add(s.Name);
			}

			int lineNumber = 1;
			foreach (string line in readerLists) {
				// Each line goes whole into the first field column, if there is one. It is not split
				// by the delimiter, so this is a raw preview.
				datatable.Rows.Add(datatable.Columns.Count > 1 ? new object[] { lineNumber, line } : new object[] { lineNumber });
				lineNumber++;
			}
			// The page size comes from the number inside the RecordsPerPage text.
			DataViewList = ParseRecordsOnPages(datatable, ConvertRecordsPerPageToInt(RecordsPerPage));

			// The page index passed in must exist in the new page list, because SetDataView
			// indexes it directly.
			SetDataView(currentPage);
		}

		/// <summary>
		/// This handles the Closed event of the add or rename dialog, not of the format dialog. If
		/// OK was not pressed there, the field list is left unchanged.
		/// </summary>
		private void _textFileFormatDialog_Closed(object sender, EventArgs e) {
			//when adding the new filed.
			if (_addFieldDialog.IsOkButtonPressed && _addFieldDialog.IsNewMode) {
				TextFieldDatas.Add(new TextFieldData {
					Name = _addFieldDialog.NewFieldName,
					Width = 50,
					FieldType = "Text"
				});
				IsFieldsEnabled = true;
			}

			//when renameing the filed
			if (_addFieldDialog.IsOkButtonPressed && !_addFieldDialog.IsNewMode) {
				// The new field is inserted at the selected field's index before the old object is
				// removed, so the renamed field keeps its position. Width and type are copied from
				// the field it replaces.
				TextFieldDatas.Insert(TextFieldDatas.IndexOf(SelectedTextFieldData),
					new TextFieldData {
						Name = _addFieldDialog.NewFieldName,
						Width = SelectedTextFieldData.Width,
						FieldType = SelectedTextFieldData.FieldType
					});
				TextFieldDatas.Remove(SelectedTextFieldData);
			}
		}
		// Set the Pattern string base on the Date Format String

		public void SetPattern(string currentDateFormat) {
			// The chosen list entry's position picks the pattern, so the cases must stay in the
			// same order as DateFormatList in InitializeList. IndexOf finds the first equal entry.
			// When two patterns render today the same way, for example M/d/y and MM/d/y in
			// October, the earlier one is used. An index of -1 matches no case and leaves Pattern
			// unchanged.
			switch (DateFormatList.IndexOf(currentDateFormat)) {
			case 0:
				Pattern = "M/d/y";
				break;
			case 1:
				Pattern = "MM/d/y";
				break;
			case 2:
				Pattern = "M/d/yyyy";
				break;
			case 3:
				Pattern = "MM/d/yyyy";
				break;
			case 4:
				Pattern = "d/M/y";
				break;
			case 5:
				Pattern = "dd/MM/y";
				break;
			case 6:
				Pattern = "d/M/yyyy";
				break;
			case 7:
				Pattern = "dd/MM/yyyy";
				break;
			case 8:
				Pattern = "d-MMM-y";
				break;
			case 9:
				Pattern = "MMMM d, yyy";
				break;
			case 10:
				Pattern = "ddd, MMM dd, yy";
				break;
			case 11:
				Pattern = "dddd, MMMM dd, yyy";
				break;
			}
		}
		// Init the text fileformat list

		public void InitializeList() {
			// Each entry must contain its count as a separate space-delimited token for
			// ConvertRecordsPerPageToInt to read it.
			RecordsPerPageList = new ObservableCollection<string> {
				"5 / Page", "50 / Page", "100 / Page", "250 / Page", "500 / Page", "1000 / Page"
			};

			FormatList = new ObservableCollection<string> {
				"Comma Separated Value", "Tab Delimieted Values", "Other Delimiter", "Fixed Length"
			};

			TextFieldIdentifierList = new ObservableCollection<string> {
				"Double Quotes", "Single Quotes", "None", "Other"
			};

			CharacterSetList = new ObservableCollection<string> {
				"ANSI", "OEM"
			};

			DecimalSymbolList = new ObservableCollection<string> {
				"Period (Dot)", "Comma", "Slash (Divide)", "Other"
			};

			ThousandSymbolList = new ObservableCollection<string> {
				"Period (dot)", "Comma", "Other"
			};

			PositiveFormatList = new ObservableCollection<string> {
				"1$", "$1", "1 $", "$ 1", ""
			};

			NegativeFormatList = new ObservableCollection<string> {
				"($1)", "-$1", "$-1", "$1-", "(1$)", "-1$", "1-$", "1$-", "-1 $", "-$ 1", "1 $-", "$ 1-", "$-1", "1-$", "($ 1)", "(1 $)", ""
			};

			// One timestamp is used so that every entry shows the same date. The entries are
			// rendered strings, not patterns, so SetPattern and OK find a format by its position
			// in the list.
			var recentDateTime = DateTime.Now;

			DateFormatList = new ObservableCollection<string> {
				recentDateTime.ToString("M/d/y"), recentDateTime.ToString("MM/d/y"),
				recentDateTime.ToString("M/d/yyyy"), recentDateTime.ToString("MM/d/yyyy"),
				recentDateTime.ToString("d/M/y"), recentDateTime.ToString("dd/MM/y"), 
				recentDateTime.ToString("d/M/yyyy"), recentDateTime.ToString("dd/MM/yyyy"), 
				recentDateTime.ToString("d-MMM-y"), recentDateTime.ToString("MMMM d, yyy"), 
				recentDateTime.ToString("ddd, MMM dd, yy"), recentDateTime.ToString("dddd, MMMM dd, yyy")
			};
			// Of these types, only Text and Memo show the width box (see TypeChangedExecute).
			TextFieldTypeList = new ObservableCollection<string> {
				"Bit", "Byte", "Currency", "DateTime", "Double",
				"Integer", "Long", "Memo", "Single", "Text"
			};
		}

		public String GetFileContent() {
			// This reads the whole file into memory on each call. Both the preview build and the
			// view-text command call it.
			return File.ReadAllText(FileLocation);
		}
		#endregion Methods

		#region Command

		#region AutoScanFields

		private void AutoScanFiledsExecute(object obj) {
			// Confirmation is asked for only when fields already exist. Answering No leaves the
			// list unchanged.
			if (TextFieldDatas.Count >= 1) {
				//Warn before auto Scan
				if (System.Windows.Forms.MessageBox
						.Show("There are lists defined in the field list. Scanning the text file for fileds will " +
						"reset the field list.\n\nDo you wish to continue?", "Auto Scan Confimation",
						System.Windows.Forms.MessageBoxButtons.YesNo,
						System.Windows.Forms.MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.Yes) {
					// Assigning a new collection replaces the field list with a fixed set of text
					// fields 50 wide, rather than one detected from the file. TextFileFormatData
					// gets the new collection only when OK writes it back.
					TextFieldDatas = new ObservableCollection<TextFieldData> {
									new TextFieldData {
										FieldType = "Text",
										Name = "F1",
										Width = 50
									},
									new TextFieldData {
										FieldType = "Text",
										Name = "F2",
										Width = 50
									},
									new TextFieldData {
										FieldType = "Text",
										Name = "F3",
										Width = 50
									}
							};
				}
			}
			else {
				// An empty list gets a single text field F1, 50 wide, without asking.
				TextFieldDatas = new ObservableCollection<TextFieldData> {
							new TextFieldData {
								FieldType = "Text",
								Name = "F1",
								Width = 50
							}

					};
			}
		}

		#endregion AutoScanFields

		#region AutoSizeColumns

		private bool AutoSizeColumnCanExecute(object obj) {
			// Stored width i is compared with grid column i's ActualWidth. The command is enabled
			// when any pair differs, which needs the grid to have at least as many columns as
			// there are stored widths.
			return ColumnWidthList != null && ColumnWidthList
				.Where((t, i) => t != _textFileFormatDialog.RecordsDataGrid.Columns[i].ActualWidth)
				.Any();
		}

		private void AutoSizeColumnExecute(object obj) {
			for (var i = 0; i < ColumnWidthList.Count; i++) {
				// Each stored value is applied as a fixed pixel width.
				_textFileFormatDialog.RecordsDataGrid.Columns[i].Width =
					new DataGridLength(ColumnWidthList[i]);
			}
		}

		#endregion AutoSizeColumns

		#region RecordsPerPageChanged

		/// <summary>
		/// The view returns to the first page because the old index may not exist at the new page
		/// size. The pages are rebuilt by reading the file again.
		/// </summary>
		private void RecordsPerPageChangedExecute(object obj) {
			_currentPageNumber = 0;
			SetDataViewList(_currentPageNumber);
			SetCurrentPage();
		}
		#endregion RecordsPerPageChanged

		#region NextPage and PreviousPage

		private bool NextPageCommandCanExecute(object obj) {
			// With 3 pages, index 1 gives 1 < 2, which is true, and index 2 gives false, so this
			// also disables the Last command on the final page.
			return _currentPageNumber < (DataViewList.Count - 1);
		}

		private bool PreviousPageCommandCanExecute(object obj) {
			return _currentPageNumber > 0;
		}

		private void FirstPageExecute(object obj) {
			// The view is swapped before the index is updated, and SetCurrentPage then shows the
			// new index.
			SetDataView(0);
			_currentPageNumber = 0;
			SetCurrentPage();
		}

		private void LastPageExecute(object obj) {
			SetDataView(DataViewList.Count - 1);
			_currentPageNumber = DataViewList.Count - 1;
			SetCurrentPage();
		}

		private void PreviousPageExecute(object obj) {
			// The Previous command's CanExecute keeps the index at 1 or more here, so the target
			// is never below 0.
			SetDataView(_currentPageNumber - 1);
			_currentPageNumber = _currentPageNumber - 1;
			SetCurrentPage();
		}

		private void NextPageExecute(object obj) {
			SetDataView(_currentPageNumber + 1);
			_currentPageNumber = _currentPageNumber + 1;
			SetCurrentPage();
		}
		#endregion

		private void TypeChangedExecute(object obj) {
			if (SelectedTextFieldData != null) {
				// The width box shows only for Text and Memo fields. With no field selected, the
				// box keeps its current visibility.
				if (SelectedTextFieldData.FieldType == "Text" || SelectedTextFieldData.FieldType == "Memo") {
					IsWidthTextBoxVisible = true;
				}
				else {
					IsWidthTextBoxVisible = false;
				}
			}
		}

		private void ViewTextExecute(object obj) {
			// The file is read again here, so the viewer shows its current contents. The window is
			// modal, owned by the format dialog, and hidden from the taskbar.
			_viewTextFileDialog = new ViewTextFileDialog(GetFileContent(), FileLocation) {
				ShowInTaskbar = false,
				Owner = _textFileFormatDialog
			};
			_viewTextFileDialog.ShowDialog();
		}

		private void TabControlChangedExecute(object obj) {
			// The pages are rebuilt each time the preview tab is selected, so they reflect the
			// current fields and page size. The current page index is reused.
			if (_textFileFormatDialog.PreviewRecordsTabItem.IsSelected) {
				SetDataViewList(_currentPageNumber);
				IsPreviewRecordVisible = true;
			}
			else {
				IsPreviewRecordVisible = false;
			}
		}

		#region Add, Rename, Delete Fields

		private bool MoveUpCanExecute(object obj) {
			return TextFieldDatas.IndexOf(SelectedTextFieldData) > 0;
		}

		private void MoveUpExecute(object obj) {
			// This moves only the selection to the previous entry. The order of the fields in the
			// list stays the same.
			SelectedTextFieldData = TextFieldDatas[TextFieldDatas.IndexOf(SelectedTextFieldData) - 1];
		}

		private bool MoveDownCanExecute(object obj) {
			// This is false when the selection is the last entry.
			return TextFieldDatas.IndexOf(SelectedTextFieldData) != TextFieldDatas.Count - 1;
		}

		private void MoveDownExecute(object obj) {
			SelectedTextFieldData = TextFieldDatas[TextFieldDatas.IndexOf(SelectedTextFieldData) + 1];
		}

		private bool DeleteEditFiledCanExecute(object obj) {
			return TextFieldDatas.Count > 0 && SelectedTextFieldData != null;
		}

		private void DeleteFieldExecute(object obj) {
			// The field is removed only on Yes. Removing the last field turns the field editing
			// controls off.
			if (System.Windows.Forms.MessageBox
					.Show($"Are you sure you want to delete the field [{SelectedTextFieldData.Name}]?",
						"Lobby Track", System.Windows.Forms.MessageBoxButtons.YesNo,
						System.Windows.Forms.MessageBoxIcon.Information) == System.Windows.Forms.DialogResult.Yes) {
				TextFieldDatas.Remove(SelectedTextFieldData);
				if (TextFieldDatas.Count == 0) {
					IsFieldsEnabled = false;
				}
			}
		}

		private void RenameFieldExecute(object obj) {
			// The constructor argument false is the rename case. After a rename with OK pressed,
			// the Closed handler replaces the selected field with a copy under the new name.
			_addFieldDialog = new AddFieldDialog(false) {
				Owner = _textFileFormatDialog,
				ShowInTaskbar = false
			};
			_addFieldDialog.Closed += _textFileFormatDialog_Closed;
			_addFieldDialog.ShowDialog();
		}

		private void AddFieldExecute(object obj) {
			// The constructor argument true is the add case. After OK, the Closed handler appends
			// a Text field that is 50 wide.
			_addFieldDialog = new AddFieldDialog(true) {
				Owner = _textFileFormatDialog,
				ShowInTaskbar = false
			};
			_addFieldDialog.Closed += _textFileFormatDialog_Closed;
			_addFieldDialog.ShowDialog();
		}
		#endregion

		private void PatternChangedExecute(object obj) {
			// The pattern is read from the text box only when the flag is true, so a Pattern set
			// by SetPattern through the DateFormat setter is not read back as a custom pattern.
			if (_isPatternChangedFromTextBox) {
				Pattern = _textFileFormatDialog.PatternTextBox.Text;
				var recentDateTime = DateTime.Now;
				try {
					// Date is midnight, so time specifiers render as zero; for example, "HH:mm"
					// shows "00:00".
					Preview = recentDateTime.Date.ToString(Pattern);
				}
				catch (FormatException) {
					// An incomplete pattern keeps the last preview.
				}
			}
		}

		private void OKComandExecute(object obj) {
			_textFileFormatDialog.TextFileFormatData.Format = Format;
			_textFileFormatDialog.TextFileFormatData.IsFirstLineHeader = IsFirstLineHeader;
			_textFileFormatDialog.TextFileFormatData.OtherDelimiter = OtherDelimieter;
			_textFileFormatDialog.TextFileFormatData.TextFieldIdentifier = TextFieldIdentifier;
			_textFileFormatDialog.TextFileFormatData.OtherTextFieldIdentifier = OtherTextFieldIdetifier;
			_textFileFormatDialog.TextFileFormatData.CharacterSet = CharacterSet;
			_textFileFormatDialog.TextFileFormatData.DecimalSymbol = DecimalSymbol;
			_textFileFormatDialog.TextFileFormatData.OtherDecimalSymbol = OtherDecimalSymbol;
			_textFileFormatDialog.TextFileFormatData.DecimalDigits = DecimalDigits;
			_textFileFormatDialog.TextFileFormatData.HasLeadingZero = HasLeadingZero;
			_textFileFormatDialog.TextFileFormatData.CurrencySymbol = CurrencySymbol;
			_textFileFormatDialog.TextFileFormatData.ThousandSymbol = ThousandSymbol;
			_textFileFormatDialog.TextFileFormatData.OtherThousandSymbol = OtherThousandSymbol;
			_textFileFormatDialog.TextFileFormatData.CurrencyDecimalSymbol = CurrencyDecimalSymbol;
			_textFileFormatDialog.TextFileFormatData.OtherCurrencyDecimalSymbol = OtherCurrencyDecimalSymbol;
			_textFileFormatDialog.TextFileFormatData.CurrencyDecimalDigits = CurrencyDecimalDigits;
			_textFileFormatDialog.TextFileFormatData.PositiveFormat = PositiveFormat;
			_textFileFormatDialog.TextFileFormatData.NegativeFormat = NegativeFormat;
			// The date format is stored as its list index in text, which the constructor's switch
			// reads back. A DateFormat missing from the list is stored as "-1".
			_textFileFormatDialog.TextFileFormatData.DateFormat = DateFormatList.IndexOf(DateFormat).ToString();
			_textFileFormatDialog.TextFileFormatData.Pattern = Pattern;
			_textFileFormatDialog.TextFileFormatData.IsCustomize = IsCustomize;
			_textFileFormatDialog.TextFileFormatData.Preview = Preview;
			// The view model's own collection is handed over here. It was copied at load, so this
			// is where field edits reach the stored data.
			_textFileFormatDialog.TextFileFormatData.TextFields = TextFieldDatas;

			_textFileFormatDialog.Close();
		}

		private void CancelCommandExecute(object obj) {
			// Nothing is written back, so every change made in the dialog is dropped.
			_textFileFormatDialog.Close();
		}
		#endregion Command
	}
}
