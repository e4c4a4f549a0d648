/*
 * Hosts the font-style dialog and lets its SetFontStyleViewModel close it: the view model is
 * created and bound as DataContext, and its Close event is routed to the window's Close method.
 */
using SyneRa;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    public partial class SetFontStyleDialog
    {
        /// <summary>
        /// Gets or sets SetFontStyleViewModel Data.
        /// </summary>
        public SetFontStyleViewModel SetFontStyleViewModel { get; set; }

        public SetFontStyleDialog()
        {
            SetFontStyleViewModel = new SetFontStyleViewModel();

            InitializeComponent();

            // Subscribed once per dialog, so each raise of Close from the view model closes this
            // window.
            SetFontStyleViewModel.Close += SetFontStyleViewModel_Close;
            DataContext = SetFontStyleViewModel;
            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Form);
        }

        private void SetFontStyleViewModel_Close()
        {
            Close();
        }
    }
}
