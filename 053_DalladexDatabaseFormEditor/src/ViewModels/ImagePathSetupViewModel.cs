/*
 * Edits the image capture settings of one ColumnData: each setter for a setting stores the value,
 * writes it straight through to CurrentCoumnData and notifies through OnPropertyChanged. The
 * constructor therefore assigns CurrentCoumnData before any other property. It then copies the
 * column's saved settings into the properties, which writes the same values back. The device and
 * format lists are fixed in the constructor and are not stored in the column.
 */
namespace Dalladex.Database.FormEditor.ViewModels
{
    using System.Collections.ObjectModel;
    using Base;
    using Models.DataAcess;

    /// <summary>
    /// Image path setup view model
    /// </summary>
    internal class ImagePathSetupViewModel : ViewModelBase
    {
        /// <summary>
        /// The setting setters dereference this, so it must be non-null before any of them runs
        /// with a changed value.
        /// </summary>
        private ColumnData _currentColumnData;
        private string _folderPath;
        private ObservableCollection<string> _captureDeviceList;
        private ObservableCollection<string> _automaticallySaveImageFormatList;
        private string _selectedCaptureDevice;
        private string _selectedAutomaticallySaveImageFormat;
        private bool _displayDeviceSelectionBeforeCapturing;
        private bool _displayImageEditorAfterCapturing;
        private bool _isAutomaticallySaveImage;
        /// <summary>
        /// Selected folder path to save image automatically
        /// </summary>
        public string FolderPath
        {
            get
            {
                return _folderPath;
            }
            set
            {
                // An equal value returns early, so neither the column nor listeners are touched.
                if (_folderPath == value)
                {
                    return;
                }
                _folderPath = value;
                // The column holds the new path as soon as the property is set; this class has no
                // separate apply step.
                CurrentCoumnData.AutomaticallySaveImagePath = value;
                OnPropertyChanged(() => FolderPath);
            }
        }
        /// <summary>
        /// check if image editor should be displayed after image caputuring
        /// </summary>
        public bool DisplayImageEditorAfterCapturing
        {
            get
            {
                return _displayImageEditorAfterCapturing;
            }
            set
            {
                if (_displayImageEditorAfterCapturing == value)
                {
                    return;
                }
                _displayImageEditorAfterCapturing = value;
                CurrentCoumnData.DisplayImageEditorAfterCapturing = value;
                OnPropertyChanged(() => DisplayImageEditorAfterCapturing);
            }
        }
        /// <summary>
        /// check if device selection should be displayed before image capturing
        /// </summary>
        public bool DisplayDeviceSelectionBeforeCapturing
        {
            get
            {
                return _displayDeviceSelectionBeforeCapturing;
            }
            set
            {
                if (_displayDeviceSelectionBeforeCapturing == value)
                {
                    return;
                }
                _displayDeviceSelectionBeforeCapturing = value;
                CurrentCoumnData.DisplayDeviceSelectionBeforeCapturing = value;
                OnPropertyChanged(() => DisplayDeviceSelectionBeforeCapturing);
            }
        }
        /// <summary>
        /// Automatically image save format list
        /// </summary>
        public ObservableCollection<string> AutomaticallySaveImageFormatList
        {
            get
            {
                return _automaticallySaveImageFormatList;
            }
            set
            {
                if (_automaticallySaveImageFormatList == value)
                {
                    return;
                }
                _automaticallySaveImageFormatList = value;
                OnPropertyChanged(() => AutomaticallySaveImageFormatList);
            }
        }

        /// <summary>
        /// Selected automatically save image format
        /// </summary>
        public string SelectedAutomaticallySaveImageFormat
        {
            get
            {
                return _selectedAutomaticallySaveImageFormat;
            }
            set
            {
                if (_selectedAutomaticallySaveImageFormat == value)
                {
                    return;
                }
                _selectedAutomaticallySaveImageFormat = value;
                CurrentCoumnData.AutomaticallySaveImageFormat = value;
                OnPropertyChanged(() => SelectedAutomaticallySaveImageFormat);
            }
        }

        /// <summary>
        /// check whether the images are automatically saved after image capturing
        /// </summary>
        public bool IsAutomaticallySaveImage
        {
            get
            {
                return _isAutomaticallySaveImage;
            }
            set
            {
                if (_isAutomaticallySaveImage == value)
                {
                    return;
                }
                _isAutomaticallySaveImage = value;
                // The column's flag is written under its own property name, which differs from
                // this property's name.
                CurrentCoumnData.IsAutomalicallySaveImage = value;
                OnPropertyChanged(() => IsAutomaticallySaveImage);
            }
        }
        /// <summary>
        /// Set the column data to have column informaiton
        /// </summary>
        public ColumnData CurrentCoumnData
        {
            // Replacing the column here does not refresh the other properties, which keep the
            // previous column's values until set again.
            get
            {
                return _currentColumnData;
            }
            set
            {
                if (_currentColumnData == value)
                {
                    return;
                }
                _currentColumnData = value;
                OnPropertyChanged(() => CurrentCoumnData);
            }
        }
        /// <summary>
        ///  Selected device from capture devices
        /// </summary>
        public string SelectedCaptureDevice
        {
            get
            {
                return _selectedCaptureDevice;
            }
            set
            {
                if (_selectedCaptureDevice == value)
                {
                    return;
                }
                _selectedCaptureDevice = value;
                CurrentCoumnData.CaptureDevice = value;
                OnPropertyChanged(() => SelectedCaptureDevice);
            }
        }
        /// <summary>
        /// Capture device list to capture image
        /// </summary>
        public ObservableCollection<string> CaptureDeviseList
        {
            get
            {
                return _captureDeviceList;
            }
            set
            {
                if (_captureDeviceList == value)
                {
                    return;
                }
                _captureDeviceList = value;
                OnPropertyChanged(() => CaptureDeviseList);
            }
        }
        /// <summary>
        /// Construtor which intialize the window variables 
        /// </summary>
        /// <param name="columnData">it will be used to get setting data which are necessary for to show them on the window correctely</param>
        public ImagePathSetupViewModel(ColumnData columnData)
        {
            // Must come first because the setters below write into CurrentCoumnData; a null
            // columnData fails on the next line's read.
            CurrentCoumnData = columnData;
            // A saved value equal to the field's default, null or false, returns early in the
            // setter, which is harmless because the column already holds it.
            FolderPath = CurrentCoumnData.AutomaticallySaveImagePath;
            IsAutomaticallySaveImage = CurrentCoumnData.IsAutomalicallySaveImage;
            // The capture device list has a single fixed entry; a saved device not in the list is
            // still kept in SelectedCaptureDevice and the column.
            CaptureDeviseList = new ObservableCollection<string> { "Cannon EOS Camera (Dalladex)" };
            // The four format choices are fixed; the stored format string is copied as is, even if
            // it matches none of them.
            AutomaticallySaveImageFormatList = new ObservableCollection<string>
                                                   {
                                                       "Bitmap (.bmp)",
                                                       "JPEG (.jpg)",
                                                       "PNG (.png)",
                                                       "TIFF (.tif)"
                                                   };
            // The selections are assigned after their lists exist.
            SelectedAutomaticallySaveImageFormat = CurrentCoumnData.AutomaticallySaveImageFormat;
            SelectedCaptureDevice = CurrentCoumnData.CaptureDevice;
            // The display flags are copied last, and each copy writes the same value back into the
            // column.
            DisplayDeviceSelectionBeforeCapturing = CurrentCoumnData.DisplayDeviceSelectionBeforeCapturing;
            DisplayImageEditorAfterCapturing = CurrentCoumnData.DisplayImageEditorAfterCapturing;
        }
    }
}
