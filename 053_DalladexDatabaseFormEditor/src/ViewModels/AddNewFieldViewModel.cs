/*
 * Backs a dialog for adding a form field, holding its caption, font style and foreground and
 * background colours as bindable strings with defaults set in the constructor. The OK command
 * checks the caption against ExistedFields and both colours with ColorHexConverter, and only when
 * both checks pass does it set IsOkPressed and close the dialog. The two colour commands open a
 * modal ColorPickerDialog seeded from the current colour. When the picker reports a positive
 * DialogResult, they write the picked colour back as a '#'-prefixed hex string. Cancel closes the
 * dialog without touching IsOkPressed, so it keeps whatever value it already had.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Dalladex.Database.FormEditor.Converters;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public class AddNewFieldViewModel : ViewModelBase
    {
        #region Private Fields

        private string _caption;
        private string _foregroundColor;
        private string _backgroundColor;
        private string _fontStyle;
        private ObservableCollection<string> _fontStyleList;
        /// <summary>
        /// The owning dialog, used as the owner of every message box here and closed by OK and
        /// Cancel.
        /// </summary>
        private readonly AddNewFieldDialog _addNewFieldDialog;
        /// <summary>
        /// Shared by both colour pickers and holding whichever picker was opened last; the Closed
        /// handlers read the result from it, which works because ShowDialog is modal and the field
        /// still refers to that picker when Closed fires.
        /// </summary>
        private ColorPickerDialog _colorPickerDialog;

        #endregion

        #region Public Properties

        /// <summary>
        /// Set true only when OK passes both checks; nothing in this class sets it back to false.
        /// </summary>
        public bool IsOkPressed { get; set; }

        /// <summary>
        /// Must be assigned before OK runs: OkCommandExecute calls Contains on it, which throws
        /// NullReferenceException while it is null. Contains uses case-sensitive string equality,
        /// so "Name" and "name" count as different fields.
        /// </summary>
        public List<string> ExistedFields { get; set; }

        public string Caption
        {
            get { return _caption; }
            set
            {
                if (_caption == value) return;
                _caption = value;
                OnPropertyChanged(() => Caption);
            }
        }

        public string ForegroundColor
        {
            get { return _foregroundColor; }
            set
            {
                if (_foregroundColor == value) return;
                _foregroundColor = value;
                OnPropertyChanged(() => ForegroundColor);
            }
        }

        public string FontStyle
        {
            get { return _fontStyle; }
            set
            {
                if (_fontStyle == value) return;
                _fontStyle = value;
                OnPropertyChanged(() => FontStyle);
            }
        }

        public string BackgroundColor
        {
            get { return _backgroundColor; }
            set
            {
                if (_backgroundColor == value) return;
                _backgroundColor = value;
                OnPropertyChanged(() => BackgroundColor);
            }
        }

        public ObservableCollection<string> FontStyleList
        {
            get { return _fontStyleList; }
            set
            {
                if (_fontStyleList == value) return;
                _fontStyleList = value;
                OnPropertyChanged(() => FontStyleList);
            }
        }

        public ICommand OKCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand SetForegroundCommand { get; set; }

        public ICommand SetBackgrounCommand { get; set; }

        #endregion

        #region Constructor

        public AddNewFieldViewModel(AddNewFieldDialog addNewFieldDialog)
        {
            _addNewFieldDialog = addNewFieldDialog;

            // The colour defaults carry the leading '#' that OK and the pickers strip before
            // validation, and "Normal" is one of the FontStyleList entries.
            FontStyleList = new ObservableCollection<string> { "Normal", "Bold", "Italic"};
            Caption = "NewField";
            ForegroundColor = "#000000";
            BackgroundColor = "#FFFFFF";
            FontStyle = "Normal";

            OKCommand = new RelayCommand(OkCommandExecute);
            CancelCommand = new RelayCommand(CancelCommandExecute);
            SetBackgrounCommand = new RelayCommand(SetBackgrounCommandExecute);
            SetForegroundCommand = new RelayCommand(SetForegroundCommandExecute);
        }

        #endregion

        #region Command Methods
        
        private void OkCommandExecute(object obj)
        {
            // A duplicate caption shows the message box and returns, leaving the dialog open and
            // IsOkPressed unchanged.
            if (ExistedFields.Contains(Caption))
            {
                MessageBox.Show(_addNewFieldDialog, "Field already exist.", "Invalid caption.", MessageBoxButton.OK);
                return;
            }

            // A colour without a leading '#' stays as an empty string here instead of being
            // checked in its raw form, so "FF0000" typed without '#' is not passed on as "FF0000".
            // TrimStart removes every leading '#', so "##FF0000" becomes "FF0000".
            var backgroundColor = "";
            var foregroundColor = "";
            if (!string.IsNullOrEmpty(ForegroundColor) && ForegroundColor[0] == '#')
            {
                foregroundColor = ForegroundColor.TrimStart('#');
            }

            if (!string.IsNullOrEmpty(BackgroundColor) && BackgroundColor[0] == '#')
            {
                backgroundColor = BackgroundColor.TrimStart('#');
            }

            // Both colours must pass; otherwise the message box appears and the dialog stays open
            // for correction.
            if (ColorHexConverter.IsHexValid(backgroundColor) && ColorHexConverter.IsHexValid(foregroundColor))
            {
                IsOkPressed = true;
                _addNewFieldDialog.Close();
            }
            else
            {
                MessageBox.Show(_addNewFieldDialog, "Please enter valid color.", "Invalid color", MessageBoxButton.OK);
            }
        }

        private void CancelCommandExecute(object obj)
        {
            _addNewFieldDialog.Close();
        }

        #endregion

        #region Background Color Picker Methods

        /// <summary>
        /// Opens the picker on the current background colour when its '#'-stripped form passes
        /// IsHexValid, else on black. HexToColor receives the full '#'-prefixed string, not the
        /// stripped one.
        /// </summary>
        private void SetBackgrounCommandExecute(object obj)
        {
            var currentValidColor = "";
            if (!string.IsNullOrEmpty(BackgroundColor) && BackgroundColor[0] == '#')
            {
                currentValidColor = BackgroundColor.TrimStart('#');
            }

            _colorPickerDialog = ColorHexConverter.IsHexValid(currentValidColor)
                ? new ColorPickerDialog(ColorHexConverter.HexToColor(BackgroundColor))
                : new ColorPickerDialog(ColorHexConverter.HexToColor("#000000"));

            // A new picker is built on each call, so each subscription is on a fresh dialog;
            // ShowDialog blocks until the picker closes, by which point the handler has already
            // run.
            _colorPickerDialog.Closed += BackgroundColorPickerDialog_Closed;
            _colorPickerDialog.ShowDialog();
        }

        /// <summary>
        /// Writes back only when the picker reports a positive DialogResult; a '#' is prepended to
        /// the ColorToHexString output so the value keeps the format OK expects.
        /// </summary>
        private void BackgroundColorPickerDialog_Closed(object sender, System.EventArgs e)
        {
            if (_colorPickerDialog.ColorPickerDialogViewModel.DialogResult)
            {
                BackgroundColor = "#" + ColorHexConverter.ColorToHexString(_colorPickerDialog.ColorPickerDialogViewModel.NewColor);
            }
        }

        #endregion

        #region Foreground Color Picker Methods

        /// <summary>
        /// Mirrors the background picker for the foreground colour, with the same black fallback
        /// when the current value lacks '#' or fails IsHexValid.
        /// </summary>
        private void SetForegroundCommandExecute(object obj)
        {
            var currentValidColor = "";
            if (!string.IsNullOrEmpty(ForegroundColor) && ForegroundColor[0] == '#')
            {
                currentValidColor = ForegroundColor.TrimStart('#');
            }
            _colorPickerDialog = ColorHexConverter.IsHexValid(currentValidColor)
                ? new ColorPickerDialog(ColorHexConverter.HexToColor(ForegroundColor))
                : new ColorPickerDialog(ColorHexConverter.HexToColor("#000000"));

            _colorPickerDialog.Closed += ForegrounColorPickerDialog_Closed;
            _colorPickerDialog.ShowDialog();
        }

        /// <summary>
        /// Same write-back rule as the background handler, applied to ForegroundColor, whose setter
        /// raises PropertyChanged so bound controls refresh.
        /// </summary>
        private void ForegrounColorPickerDialog_Closed(object sender, System.EventArgs e)
        {
            if (_colorPickerDialog.ColorPickerDialogViewModel.DialogResult)
            {
                ForegroundColor = "#" + ColorHexConverter.ColorToHexString(_colorPickerDialog.ColorPickerDialogViewModel.NewColor);
            }
        }

        #endregion
    }
}
