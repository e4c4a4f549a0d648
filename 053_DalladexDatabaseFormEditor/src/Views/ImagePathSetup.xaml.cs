/*
 * Lets the user build an image path for a column in a text box, then reports whether to keep it. A
 * view model made from the given ColumnData is the binding source. Database field names picked in
 * an InsertDBField dialog and folders picked in a folder browser are inserted at the caret, and
 * each time the resulting text is copied into the view model's FolderPath. OK sets SaveData to
 * true and Cancel sets it to false before closing, so whoever opened the window can check it
 * afterwards.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using SyneRa;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Interaction logic for ImagePathSetup.xaml
    /// </summary>
    /// 
    public partial class ImagePathSetup : Window
    {
        /// <summary>
        /// declair variable
        /// </summary> 
        FolderBrowserDialog _folderBrowserDialog;
        InsertDBField _insertDbField;
        private readonly ImagePathSetupViewModel _imagePathSetupViewModel;

        /// <summary>
        /// Properties
        /// </summary>
        public ColumnData CurrentColumnData { get; set; }

        public bool SaveData { get; set; }

        public ImagePathSetup(ColumnData columnData)
        {
            CurrentColumnData = columnData;
            // The view model is made and set as DataContext before InitializeComponent, so the
            // XAML bindings find it as soon as they are created.
            _imagePathSetupViewModel = new ImagePathSetupViewModel(CurrentColumnData);
            DataContext = _imagePathSetupViewModel;
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Application);
            InitializeComponent();
            this.LocalizeWindow();
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            SaveData = true;
            this.Close();
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            SaveData = false;
            Close();
        }

        private void button2_Click(object sender, RoutedEventArgs e)
        {
            this._insertDbField = new InsertDBField() { ShowInTaskbar = false };
            // The handler is attached before ShowDialog so the pick is handled as soon as the
            // modal dialog closes.
            this._insertDbField.Closed += this._insertDbField_Closed;
            this._insertDbField.ShowDialog();
        }

        private void _insertDbField_Closed(object sender, System.EventArgs e)
        {
            // Text is inserted only if the picker was closed with OK and a field was chosen;
            // otherwise the path stays unchanged.
            if (this._insertDbField.SaveData && this._insertDbField.InsertDbFieldViewModel.SelectedDbField != null)
            {
                // A caret at 0 counts as no chosen position, so the text is appended at the end
                // instead: with "C:\Img\" and the caret at 0, picking a field gives "C:\Img\"
                // followed by the field.
                if (this.imagePathTextBox.CaretIndex == 0)
                {
                    this.imagePathTextBox.CaretIndex = this.imagePathTextBox.Text.Length;
                }

                // SelectedText replaces any selected text at the caret, and setting
                // SelectionLength to 0 afterwards leaves no part of the inserted text selected.
                imagePathTextBox.SelectedText = this._insertDbField.InsertDbFieldViewModel.SelectedDbField;
                imagePathTextBox.SelectionLength = 0;
                _imagePathSetupViewModel.FolderPath = imagePathTextBox.Text;
            }
        }

        private void InsertFolderButton_Click(object sender, RoutedEventArgs e)
        {
            this._folderBrowserDialog = new FolderBrowserDialog()
            {
                Description = "Select Folder path...",
                ShowNewFolderButton = false
            };

            // The dialog result is compared by its name, so Cancel or any result other than OK
            // leaves everything unchanged.
            if (this._folderBrowserDialog.ShowDialog().ToString() == "OK")
            {
                if (this.imagePathTextBox.CaretIndex == 0)
                {
                    this.imagePathTextBox.CaretIndex = this.imagePathTextBox.Text.Length;
                }

                this.imagePathTextBox.SelectedText = this._folderBrowserDialog.SelectedPath;
                imagePathTextBox.SelectionLength = 0;
                // The backslash is added only to FolderPath, so the view model's path ends with a
                // separator while the text box does not show one.
                this._imagePathSetupViewModel.FolderPath = this.imagePathTextBox.Text + "\\";
            }
        }

    }
}
