/*
 * Backs a modal date-picker window. The constructor seeds SelectedDate with the date passed in and
 * wires the OK and Cancel commands. Each command records the user's choice in SaveDate and then
 * closes the window it was given. SelectedDate is what the view edits, and SaveDate tells a
 * confirmed date apart from a dismissed one.
 */
using System;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public class DatePickerViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays false, its default, if the window is closed by any route other than the OK
        /// command.
        /// </summary>
        public bool SaveDate { get; set; }
        private DateTime _selectedDate;
        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set
            {
                if (_selectedDate == value) return;
                _selectedDate = value;
                OnPropertyChanged(() => SelectedDate);
            }
        }

        private readonly DatePickerWindow _datePickerWindow;
        public System.Windows.Input.ICommand OKButtonCommand { get; set; }
        public System.Windows.Input.ICommand CancelButtonCommand { get; set; }

        public DatePickerViewModel(DateTime dateTime, DatePickerWindow datePickerWindow)
        {
            _datePickerWindow = datePickerWindow;
            SelectedDate = dateTime;
            OKButtonCommand = new RelayCommand((OKButtonExecute));
            CancelButtonCommand = new RelayCommand((CancelButtonExecute));
        }

        private void OKButtonExecute(object obj)
        {
            SaveDate = true;
            _datePickerWindow.Close();
        }

        private void CancelButtonExecute(object obj)
        {
            SaveDate = false;
            _datePickerWindow.Close();
        }
    }
}
