/*
 * Code-behind for the rename dialog. The three-argument constructor creates the view model from
 * the title, information and name, shows the information text, wires RequestClose and focuses the
 * name box on load. OK and Cancel are forwarded to view-model commands, and RequestClose copies
 * the view model's DialogResult before closing.
 */
using System;
using SyneRa;
using Dalladex.Database.SchemaEditor.ViewModels;
using Dalladex.UiLocalization;
using System.Windows;

namespace Dalladex.Database.SchemaEditor.Views
{
    public partial class RenameWindow
    {
        /// <summary>
        /// Only the three-argument constructor assigns this. With the parameterless constructor it
        /// stays null, so the OK, Cancel and close handlers work only on windows built with
        /// arguments.
        /// </summary>
        private readonly RenameWindowViewModel _renameWindowViewModel;

        public RenameWindow()
        {
            InitializeComponent();
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.DalladexIcon);
            UiLocalizationUtilities.LocalizeWindow(this);
        }

        public RenameWindow(string title, string information, string name)
        {
            InitializeComponent();
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.DalladexIcon);
            _renameWindowViewModel = new RenameWindowViewModel(title, information, name);
            InformationText.Text = information;
            _renameWindowViewModel.RequestClose += RenameWindowViewModelRequestClose;
            UiLocalizationUtilities.LocalizeWindow(this);
            DataContext = _renameWindowViewModel;
            Loaded += RenameWindowLoaded;
        }

        /// <summary>
        /// Focus waits for Loaded so the text box exists in the visual tree. Selecting all lets
        /// typing replace the current name at once.
        /// </summary>
        private void RenameWindowLoaded(object sender, RoutedEventArgs e)
        {
            NameTextBox.Focus();
            NameTextBox.SelectAll();
        }

        private void RenameWindowViewModelRequestClose(object sender, EventArgs e)
        {
            DialogResult = _renameWindowViewModel.DialogResult;
            Close();
        }

        private void OkButtonClick(object sender, RoutedEventArgs e)
        {
            _renameWindowViewModel.OkCommandExecute();
        }

        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            _renameWindowViewModel.CancelCommandExecute();
        }
    }
}
