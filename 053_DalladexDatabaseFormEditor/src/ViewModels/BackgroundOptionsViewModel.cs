/*
 * Edits a form background in a dialog. The caller sets BackgroundOption and calls SetOptions,
 * which copies it into the bound properties. OK builds a new BackgroundOption from those
 * properties, sets DialogResults to true and closes the dialog. Cancel sets DialogResults to false
 * and closes, leaving BackgroundOption as it was. The caller reads DialogResults and
 * BackgroundOption once the dialog has closed.
 */
using System.Windows.Input;
using Dalladex.Database.FormEditor.Enums;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    /// <summary>
    /// View model of the background options dialog: no background, a colour or an image file.
    /// </summary>
    public class BackgroundOptionsViewModel : ViewModelBase
    {
        /// <summary>
        /// Held only so that the OK and Cancel commands can close the dialog.
        /// </summary>
        private readonly BackgroundOptionsDialog _backgroundOptionsDialog;
        private BackgroundOptions _selectedOption;
        private string _selectedColor;
        private string _imagePath;

        public BackgroundOption BackgroundOption { get; set; }

        public bool DialogResults { get; set; }

        public BackgroundOptions SelectedOption
        {
            get { return _selectedOption; }
            set
            {
                // An unchanged value returns early, so no PropertyChanged is raised for it.
                if (_selectedOption == value) return;
                _selectedOption = value;
                OnPropertyChanged(() => SelectedOption);
            }
        }

        public string SelectedColor
        {
            get { return _selectedColor; }
            set
            {
                if (_selectedColor == value) return;
                _selectedColor = value;
                OnPropertyChanged(() => SelectedColor);
            }
        }

        public string ImagePath
        {
            get { return _imagePath; }
            set
            {
                if (_imagePath == value) return;
                _imagePath = value;
                OnPropertyChanged(() => ImagePath);
            }
        }

        public ICommand OkCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public BackgroundOptionsViewModel(BackgroundOptionsDialog backgroundOptionsDialog)
        {
            _backgroundOptionsDialog = backgroundOptionsDialog;
            OkCommand = new RelayCommand(OkCommandExecute);
            CancelCommand = new RelayCommand(CancelCommandExecute);
        }

        /// <summary>
        /// Shows the option held in BackgroundOption.
        /// </summary>
        public void SetOptions()
        {
            // BackgroundOption must be set before this call; if it is null, this line throws
            // NullReferenceException.
            SelectedOption = BackgroundOption.BackgroundOptions;
            // A missing colour is shown as white, while a null image path stays null.
            SelectedColor = BackgroundOption.Color ?? "#FFFFFF";
            ImagePath = BackgroundOption.ImagePath;
        }

        private void OkCommandExecute(object obj)
        {
            // A new object replaces the reference, so the object the caller passed in is not
            // changed.
            BackgroundOption = new BackgroundOption
            {
                BackgroundOptions = SelectedOption,
                Color = SelectedColor,
                ImagePath = ImagePath
            };
            // Set before Close, so the result is already in place when the dialog ends.
            DialogResults = true;
            _backgroundOptionsDialog.Close();
        }

        private void CancelCommandExecute(object obj)
        {
            DialogResults = false;
            _backgroundOptionsDialog.Close();
        }
    }
}
