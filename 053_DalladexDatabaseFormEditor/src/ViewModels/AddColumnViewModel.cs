/*
 * Backs the add-column dialog with bindable properties that raise change notifications only when a
 * value actually changes. The chosen data format decides which data types are offered, and the
 * chosen data type decides the explanation text and whether a size is shown. The constructor picks
 * defaults for either an ordinary column or an auto-number ID column, and the OK and Cancel
 * commands record the result on the dialog and close it. Setting DataFormat or DataType directly
 * only stores the value; the list, explanation and size logic runs only through
 * DataFormatChangedCommand and DataTypeChangedCommand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    internal class AddColumnViewModel : ViewModelBase
    {
        private string _header;
        private string _dataType;
        private string _dataFormat;
        private string _dataFormatExplanation;

        private string _columnName;
        private string _dataTypeExplanation;
        private string _dataTypeTextBlock;

        private int _size;
        private int _startFrom;
        private int _incrementBy;

        /// <summary>
        /// These flags drive control visibility. They are changed by the constructor,
        /// SetAutoNumberConytrols and DataTypeChangedExecute, so the last of these to run decides
        /// what is shown.
        /// </summary>
        private bool _isSizeVisible;
        private bool _isAutoNumberVisible;
        private bool _isDataTypeControlsVisisble;
        private bool _isDataFormatEnabled;

        private ObservableCollection<string> _dataFormatList;
        private ObservableCollection<string> _dataTypeList;
        /// <summary>
        /// Remembered sizes for NVarChar, VarChar, NChar and Char, in that order, starting at 255,
        /// 50, 20 and 10. The Size setter writes back into it and DataTypeChangedExecute reads from
        /// it, so an edited size survives switching to another type and back.
        /// </summary>
        private List<int>                    _textSizes;

        /// <summary>
        /// The dialog that OK and Cancel report to and close.
        /// </summary>
        private readonly AddColumnDialog _addColumnDialog;

        /// <summary>
        /// Every property below follows the same pattern: an equal value returns early, so no
        /// change notification is raised for it.
        /// </summary>
        public bool IsDataFormatEnabled
        {
            get { return _isDataFormatEnabled; }
            set
            {
                if (_isDataFormatEnabled == value)
                    return;
                _isDataFormatEnabled = value;
                OnPropertyChanged(() => IsDataFormatEnabled);
            }
        }

        public int IncrementBy
        {
            get { return _incrementBy; }
            set
            {
                if (_incrementBy == value)
                    return;
                _incrementBy = value;
                OnPropertyChanged(() => IncrementBy);
            }
        }

        public int StartFrom
        {
            get { return _startFrom; }
            set
            {
                if (_startFrom == value)
                    return;
                _startFrom = value;
                OnPropertyChanged(() => StartFrom);
            }
        }

        /// <summary>
        /// Label text for the data-type row, switched between "Data Type*" and "Start from:" by
        /// SetAutoNumberConytrols.
        /// </summary>
        public string DataTypeTextBlock
        {
            get { return _dataTypeTextBlock; }
            set
            {
                if (_dataTypeTextBlock == value)
                    return;
                _dataTypeTextBlock = value;
                OnPropertyChanged(() => DataTypeTextBlock);
            }
        }

        public bool IsDataTypeControlsVisible
        {
            get { return _isDataTypeControlsVisisble; }
            set
            {
                if (_isDataTypeControlsVisisble == value)
                    return;
                _isDataTypeControlsVisisble = value;
                OnPropertyChanged(() => IsDataTypeControlsVisible);
            }
        }

        public bool IsAutoNumberVisible
        {
            get { return _isAutoNumberVisible; }
            set
            {
                if (_isAutoNumberVisible == value)
                    return;
                _isAutoNumberVisible = value;
                OnPropertyChanged(() => IsAutoNumberVisible);
            }
        }

        public string DataTypeExplanation
        {
            get { return _dataTypeExplanation; }
            set
            {
                if (_dataTypeExplanation == value)
                    return;
                _dataTypeExplanation = value;
                OnPropertyChanged(() => DataTypeExplanation);
            }
        }

        public int Size
        {
            get { return _size; }
            set
            {
                if (_size == value)
                    return;
                _size = value;
                // Saves the new size under the current data type so that each text type keeps its
                // own size. The size is saved only when DataType is in DataTypeList at an index
                // valid in _textSizes (0 to 3). The four text types come first in every list that
                // uses sizes, so their indexes line up with _textSizes.
                int textSizeIndex = DataTypeList.IndexOf(DataType);
                if (textSizeIndex >= 0 && textSizeIndex < _textSizes.Count)
                    _textSizes[textSizeIndex] = value;
                OnPropertyChanged(() => Size);
            }
        }

        public bool IsSizeVisible
        {
            get { return _isSizeVisible; }
            set
            {
                if (_isSizeVisible == value)
                    return;
                _isSizeVisible = value;
                OnPropertyChanged(() => IsSizeVisible);
            }
        }

        public ObservableCollection<string> DataTypeList
        {
            get { return _dataTypeList; }
            set
            {
                if (_dataTypeList == value)
                    return;
                _dataTypeList = value;
                OnPropertyChanged(() => DataTypeList);
            }
        }

        public string ColumnName
        {
            get { return _columnName; }
            set
            {
                if (_columnName == value)
                    return;
                _columnName = value;
                OnPropertyChanged(() => ColumnName);
            }
        }

        public string DataFormatExplatation
        {
            get { return _dataFormatExplanation; }
            set
            {
                if (_dataFormatExplanation == value)
                    return;
                _dataFormatExplanation = value;
                OnPropertyChanged(() => DataFormatExplatation);
            }
        }

        public ObservableCollection<string> DataFormatList
        {
            get { return _dataFormatList; }
            set
            {
                if (_dataFormatList == value)
                    return;
                _dataFormatList = value;
                OnPropertyChanged(() => DataFormatList);
            }
        }

        public string DataFormat
        {
            get { return _dataFormat; }
            set
            {
                if (_dataFormat == value)
                    return;
                _dataFormat = value;
                OnPropertyChanged(() => DataFormat);
            }
        }

        public string DataType
        {
            get { return _dataType; }
            set
            {
                if (_dataType == value)
                    return;
                _dataType = value;
                OnPropertyChanged(() => DataType);
            }
        }

        public string Header
        {
            get { return _header; }
            set
            {
                if (_header == value)
                    return;
                _header = value;
                OnPropertyChanged(() => Header);
            }
        }

        /// <summary>
        /// These stay null until the end of the constructor, where each is wrapped in a
        /// RelayCommand.
        /// </summary>
        public ICommand DataFormatChangedCommand { get; set; }
        public ICommand DataTypeChangedCommand { get; set; }
        public ICommand OKCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        public AddColumnViewModel(AddColumnDialog addColumnDialog, bool isIdColumn)
        {
            _addColumnDialog = addColumnDialog;

            // An ID column gets a fixed auto-number format, so the format choice is disabled for
            // it.
            IsDataFormatEnabled = !isIdColumn;

            // InitializeData must run first, because the branches below index DataFormatList and
            // rely on the text defaults it sets up.
            InitializeData();

            if (!isIdColumn)
            {
                Header = "Specify the name, data format, and the data type of the new column to be added to the database.";
                ColumnName = "NewColumn";
                // DataFormatList[0] is "Text", which matches the data type list, explanation and
                // size InitializeData already set, so nothing else needs to change.
                DataFormat = DataFormatList[0];
            }
            else
            {
                ColumnName = "IDNumber";
                StartFrom = 1;
                IncrementBy = 1;
                // DataFormatList[2] is "AutoNumber". Assigning the property does not run
                // DataFormatChangedExecute, so the lines below hide the size and data-type
                // controls and show the auto-number ones directly. DataTypeList stays the text
                // list from InitializeData.
                DataFormat = DataFormatList[2];
                IsSizeVisible = false;
                IsDataTypeControlsVisible = false;
                IsAutoNumberVisible = true;
                Header =
                    "Adding an auto-number field will ensure that each record has a unique idenfier. You can specify the settings for the auto-number field bellow.";
            }

            DataTypeChangedCommand = new RelayCommand(DataTypeChangedExecute);
            DataFormatChangedCommand = new RelayCommand(DataFormatChangedExecute);
            OKCommand = new RelayCommand(OKCommandExecute);
            CancelCommand = new RelayCommand(CancelCommandExecute);
        }

        /// <summary>
        /// Builds the format list and the text-column defaults. On the first call from the
        /// constructor DataFormat is still null, so SetDataTypeList matches no case and keeps the
        /// text list assigned just before it.
        /// </summary>
        public void InitializeData()
        {
            DataFormatList = new ObservableCollection<string> { "Text", "Number", "AutoNumber", "Boolean", "Date/Time", "Image Data", "Image Path",
                                                               "Binary Data", "Barcode" };
            DataFormatExplatation = @"A text string, such as a name, adress, or phone nember.";

            // This must be assigned before Size is set below, because the Size setter writes into
            // it.
            _textSizes = new List<int> { 255, 50, 20, 10 };
            IsSizeVisible = true;

            SetAutoNumberConytrols(false);

            // The list is filled here because SetDataTypeList can match no format and leave the
            // list as it finds it. Without this, the IndexOf in the Size setter would run on a
            // null list.
            DataTypeList = new ObservableCollection<string> { "NVarChar", "VarChar", "NChar", "Char" };
            SetDataTypeList();

            DataTypeExplanation = @"Variable- length Unicode data.";
            // DataType is "NVarChar" at index 0, so Size becomes 255. The setter then stores the
            // same 255 back into _textSizes[0].
            Size = _textSizes[DataTypeList.IndexOf(DataType)];
            StartFrom = 1;
            IncrementBy = 1;
        }

        /// <summary>
        /// Replaces DataTypeList with the types allowed for the current DataFormat and selects the
        /// first one. An unknown or null format leaves the list unchanged.
        /// </summary>
        public void SetDataTypeList()
        {
            switch (DataFormat)
            {
                case "Text":
                    DataTypeList = new ObservableCollection<string> { "NVarChar", "VarChar", "NChar", "Char" };
                    break;
                case "Number":
                    DataTypeList = new ObservableCollection<string> { "Integer", "TinyInt", "SmallInt", "Decimal", "SmallMoney", "Money", "Float", "Real" };
                    break;
                case "AutoNumber":
                    // AutoNumber and Binary Data get empty lists, so the check below skips the
                    // assignment and DataType keeps whatever value it had before.
                    DataTypeList = new ObservableCollection<string> { };
                    break;
                case "Boolean":
                    DataTypeList = new ObservableCollection<string> { "Boolean" };
                    break;
                case "Date/Time":
                    DataTypeList = new ObservableCollection<string> { "DateTime" };
                    break;
                case "Image Data":
                    DataTypeList = new ObservableCollection<string> { "Image" };
                    break;
                case "Image Path":
                    DataTypeList = new ObservableCollection<string> { "NVarChar", "VarChar", "NChar", "Char" };
                    break;
                case "Binary Data":
                    DataTypeList = new ObservableCollection<string> { };
                    break;
                case "Barcode":
                    // The four text types come first here, so their indexes still line up with
                    // _textSizes even though numeric types follow.
                    DataTypeList = new ObservableCollection<string> { "NVarChar", "VarChar", "NChar", "Char", "Integer", "TinyInt", "SmallInt", "Decimal", "SmallMoney", "Money", "Float", "Real" };
                    break;
            }

            if (DataTypeList.Count > 0)
            {
                // Only the value is stored. The explanation and size for this new type update only
                // when DataTypeChangedCommand runs.
                DataType = DataTypeList[0];
            }
        }

        /// <summary>
        /// Shows the start and increment controls for auto-number and hides the size and data-type
        /// controls, or the reverse. The label also switches so the same row reads either as the
        /// data type or as the starting value.
        /// </summary>
        public void SetAutoNumberConytrols(bool isAutoNumber)
        {
            IsAutoNumberVisible = isAutoNumber;
            IsSizeVisible = IsDataTypeControlsVisible = !isAutoNumber;
            DataTypeTextBlock = !isAutoNumber ? "Data Type*" : "Start from:";
        }

        /// <summary>
        /// Sets the explanation text and size visibility for the selected DataType. Size is shown
        /// only for the four text types.
        /// </summary>
        private void DataTypeChangedExecute(object obj)
        {
            switch (DataType)
            {
                case "NVarChar":
                    DataTypeExplanation = @"Variable- length Unicode data.";
                    IsSizeVisible = true;
                    break;
                case "VarChar":
                    DataTypeExplanation = @"Variable- length Unicode data.";
                    IsSizeVisible = true;
                    break;
                case "NChar":
                    DataTypeExplanation = @"Fixed- length Unicode data.";
                    IsSizeVisible = true;
                    break;
                case "Char":
                    DataTypeExplanation = @"Fixed- length Unicode data.";
                    IsSizeVisible = true;
                    break;
                case "Integer":
                    DataTypeExplanation = @"Allows whole numbers between -2,147,483,648 and 2,147,483,647.";
                    IsSizeVisible = false;
                    break;
                case "TinyInt":
                    DataTypeExplanation = @"Allows whole numbers from 0 to 255.";
                    IsSizeVisible = false;
                    break;
                case "SmallInt":
                    DataTypeExplanation = @"Allows whole numbers between -32,768 and 32,767.";
                    IsSizeVisible = false;
                    break;
                case "Decimal":
                    DataTypeExplanation = @"Fixed precision and scale numbers. Allows numbers from -10^38+1 to 10^38-1.";
                    IsSizeVisible = false;
                    break;
                case "SmallMoney":
                    DataTypeExplanation = @"Moneytary data from -214,748.3648 to 214,748.3647.";
                    IsSizeVisible = false;
                    break;
                case "Money":
                    DataTypeExplanation = @"Moneytary data from -922,337,203,685,477.5808 to 922,337,203,685,477.5807.";
                    IsSizeVisible = false;
                    break;
                case "Float":
                    DataTypeExplanation = @"Floatin precision number data from -1.79E+309 to 1.79E+308";
                    IsSizeVisible = false;
                    break;
                case "Real":
                    DataTypeExplanation = @"Floatin precision number data from -3.40E+38 to 3.40E+38";
                    IsSizeVisible = false;
                    break;
                case "Boolean":
                    DataTypeExplanation = @"A boolean value, either true or false.";
                    IsSizeVisible = false;
                    break;
                case "DateTime":
                    // The date is formatted with the invariant culture, so the sample reads the
                    // same on every machine culture. It is taken from the current date each time
                    // this runs.
                    DataTypeExplanation = "A date value such as " + DateTime.Now.Date.ToString(CultureInfo.InvariantCulture) + ".";
                    IsSizeVisible = false;
                    break;
                case "Image":
                    DataTypeExplanation = "";
                    IsSizeVisible = false;
                    break;
                // Reached when DataType is null or is no listed type. The explanation text keeps
                // its previous value.
                default:
                    IsSizeVisible = false;
                    break;
            }

            // Restores the remembered size for the text type. For example, if NVarChar was edited
            // to 100 and the user picks Char, Size shows 10; switching back to NVarChar shows 100
            // again. This indexing relies on the text types sitting at indexes 0 to 3 in every
            // list that contains them.
            if (IsSizeVisible)
            {
                Size = _textSizes[DataTypeList.IndexOf(DataType)];
            }
        }

        /// <summary>
        /// Updates the format explanation and the auto-number controls, then rebuilds the data type
        /// list. The explanation must be set before SetDataTypeList, because that call changes
        /// DataType.
        /// </summary>
        private void DataFormatChangedExecute(object obj)
        {
            switch (DataFormat)
            {
                case "Text":
                    DataFormatExplatation = @"A text string, such as a name, adress, or phone nember.";
                    SetAutoNumberConytrols(false);
                    break;
                case "Number":
                    DataFormatExplatation = @"A numerical or currency value such as 1, 2.0,-3 or $30.00.";
                    SetAutoNumberConytrols(false);
                    break;
                case "AutoNumber":
                    DataFormatExplatation = @"An auto incremented numerical value.";
                    SetAutoNumberConytrols(true);
                    break;
                case "Boolean":
                    DataFormatExplatation = @"A true or false value.";
                    SetAutoNumberConytrols(false);
                    break;
                case "Date/Time":
                    DataFormatExplatation = @"A date or time value.";
                    SetAutoNumberConytrols(false);
                    break;
                case "Image Data":
                    DataFormatExplatation = @"Image data such as picture or photo";
                    SetAutoNumberConytrols(false);
                    break;
                case "Image Path":
                    DataFormatExplatation = @"A file path to an image such as c:\my_photo.gif.";
                    SetAutoNumberConytrols(false);
                    break;
                case "Binary Data":
                    DataFormatExplatation = @"A binary encoded file, typically an executable or non-text file.";
                    SetAutoNumberConytrols(false);
                    break;
                case "Barcode":
                    DataFormatExplatation = @"A barcode value such as 04310009931 or ID-4321";
                    SetAutoNumberConytrols(false);
                    break;
            }

            // This call runs last so DataType is reset to the first entry of the new list.
            // DataTypeChangedExecute is not called here.
            SetDataTypeList();
        }

        private void OKCommandExecute(object obj)
        {
            // IsOkPressed is set before Close, so code that reads it after the dialog closes sees
            // the user's choice.
            _addColumnDialog.IsOkPressed = true;
            _addColumnDialog.Close();
        }

        private void CancelCommandExecute(object obj)
        {
            // Cancel also closes the dialog, with IsOkPressed set to false so the caller can tell
            // the two outcomes apart.
            _addColumnDialog.IsOkPressed = false;
            _addColumnDialog.Close();
        }
    }
}
