/*
 * Holds the state of a font dialog: a fixed list of font sizes as strings, the selected size, a
 * selected style and a DialogResult flag. OK and Cancel set DialogResult and raise Close. Closing
 * the view is left to whichever handler subscribes to that event.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;
using Dalladex.Database.FormEditor.ViewModels.Base;


namespace Dalladex.Database.FormEditor.ViewModels
{
    public class SetFontStyleViewModel : ViewModelBase
    {
        #region Private Fields

        private string _selectedFontStyle;
        private string _selectedFontSize;
        private ObservableCollection<string> _fontSizeList;

        #endregion

        #region Public Properties

        /// <summary>
        /// True if Ok button pressed False if cancel pressed.
        /// </summary>
        public bool DialogResult { get; set; }

        /// <summary>
        /// List of available font sizes.
        /// </summary>
        public ObservableCollection<string> FontSizeList
        {
            get { return _fontSizeList; }
            set
            {
                // ObservableCollection uses reference comparison here, so assigning a new
                // collection with the same items still raises PropertyChanged.
                if (_fontSizeList == value) return;
                _fontSizeList = value;
                OnPropertyChanged(() => FontSizeList);
            }
        }

        /// <summary>
        /// Selected font size from FontSizeList
        /// </summary>
        public string SelectedFontSize
        {
            get
            {
                return _selectedFontSize;
            }
            set
            {
                if (_selectedFontSize == value) return;
                _selectedFontSize = value;
                OnPropertyChanged(() => SelectedFontSize);
            }
        }

        /// <summary>
        /// Current font style.
        /// </summary>
        public string SelectedFontStyle
        {
            get
            {
                return _selectedFontStyle;
            }
            set
            {
                if (_selectedFontStyle == value) return;
                _selectedFontStyle = value;
                OnPropertyChanged(() => SelectedFontStyle);
            }
        }
        #endregion

        /// <summary>
        /// Close is raised without a null check, so a handler must be attached before either
        /// command runs, or a NullReferenceException follows.
        /// </summary>
        public delegate void CloseHanler();

        // Close event invoke
        public event CloseHanler Close;

        public ICommand OkCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        public SetFontStyleViewModel()
        {
            // Command set.
            OkCommand = new RelayCommand(OkCommandExecute);
            CancelCommand = new RelayCommand(CancelCommandExecute);

            // Default font size rage will be from 8 - 72
            FontSizeList = new ObservableCollection<string> { "8", "9", "10", "11", "12", "14", "16", "18", "20", "22", "24", "26", "28", "36", "48", "72" };

            // The default "14" is one of the list entries, so a bound selector starts on a listed
            // item. SelectedFontStyle gets no default and stays null until it is set.
            SelectedFontSize = "14";
        }

        private void OkCommandExecute(object obj)
        {
            // DialogResult is set before Close is raised, so handlers already see the outcome.
            DialogResult = true;
            Close();
        }

        private void CancelCommandExecute(object obj)
        {
            // Sets false explicitly, so a true left by an earlier OK on this instance is cleared.
            DialogResult = false;
            Close();
        }
    }
}
