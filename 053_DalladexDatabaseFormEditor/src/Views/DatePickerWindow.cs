using System;
using System.Windows;
using System.Windows.Controls;
using SyneRa;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Picks a date; see <see cref="DatePickerViewModel"/>. GetDate gives the picked date after OK
    /// and the starting date otherwise.
    /// </summary>
    public class DatePickerWindow : Window
    {
        private readonly DateTime _startDate;
        private readonly DatePickerViewModel _datePickerViewModel;

        public DatePickerWindow(DateTime dateTime)
        {
            _startDate = dateTime;
            Title = "Date";
            SizeToContent = SizeToContent.WidthAndHeight;
            var calendar = new Calendar();
            calendar.SetBinding(Calendar.SelectedDateProperty, "SelectedDate");
            calendar.SetBinding(Calendar.DisplayDateProperty, "SelectedDate");
            Content = new StackPanel { Children = { calendar, DialogButtons.Create("OK", "OKButtonCommand", "Cancel", "CancelButtonCommand") } };
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.dalladex);
            this.LocalizeWindow();
            _datePickerViewModel = new DatePickerViewModel(dateTime, this);
            DataContext = _datePickerViewModel;
        }

        public DateTime GetDate()
        {
            return _datePickerViewModel.SaveDate ? _datePickerViewModel.SelectedDate : _startDate;
        }
    }
}
