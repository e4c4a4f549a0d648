/*
 * A modal field picker: its view model holds the chosen database field, and OK or Cancel sets
 * SaveData before closing. An opener can read SaveData and InsertDbFieldViewModel.SelectedDbField
 * when the window closes.
 */
using System.Windows;
using SyneRa;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    /// Interaksjonslogikk for InsertDBField.xaml
    /// </summary>
    public partial class InsertDBField
    {
        public bool SaveData { get; set; }

        private InsertDbFieldViewModel _insertDbFieldViewModel;
        
        /// <summary>
        /// Replacing the view model here does not change DataContext, which keeps the instance made
        /// in the constructor.
        /// </summary>
        public InsertDbFieldViewModel InsertDbFieldViewModel
        {
            get { return _insertDbFieldViewModel; }
            set { _insertDbFieldViewModel = value; }
        }

        public InsertDBField()
        {
            _insertDbFieldViewModel = new InsertDbFieldViewModel();

            InitializeComponent();
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Application);
            this.LocalizeWindow();
            DataContext = _insertDbFieldViewModel;
        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            SaveData = true;
            Close();
        }       

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            SaveData = false;
            Close();
        }
    }
}
