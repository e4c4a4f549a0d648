/*
 * Shows a dialog that asks for a field name, for either a new field or a rename; after it closes,
 * the caller reads IsOkButtonPressed and NewFieldName.
 */
using System.Windows;
using SyneRa;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    /// <summary>
    ///     Interaction logic for AddFieldDialog.xaml
    /// </summary>
    public partial class AddFieldDialog
    {
        /// <summary>
        /// True only when OK was clicked with a non-empty name.
        /// </summary>
        public bool IsOkButtonPressed { get; set; }

        public bool IsNewMode { get; set; }

        public string NewFieldName { get; set; }

        /// <summary>
        ///     When creating this dialog from code indicate it will be used for new field creation
        ///     or rename operations
        /// </summary>
        /// <param name="isNewMode"></param>
        public AddFieldDialog(bool isNewMode)
        {
            IsNewMode = isNewMode;
            InitializeComponent();

            // Runs after InitializeComponent, so this title replaces the one from the XAML.
            if (!IsNewMode)
            {
                Title = "Rename Field";
            }

            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.DalladexDatabase);
            UiLocalizationUtilities.LocalizeWindow(this);
        }

        /// <summary>
        /// Skips the icon and localization, and IsNewMode stays false.
        /// </summary>
        public AddFieldDialog()
        {
            InitializeComponent();
        }

        private void ButtonOK_OnClick(object sender, RoutedEventArgs e)
        {
            // A name of only spaces still counts as non-empty here.
            if (!string.IsNullOrEmpty(Name.Text))
            {
                NewFieldName = Name.Text;
                IsOkButtonPressed = true;
            }
            else
            {
                // OK with an empty name still closes the dialog, treated like Cancel.
                IsOkButtonPressed = false;
            }

            Close();
        }

        private void ButtonCancel_OnClick(object sender, RoutedEventArgs e)
        {
            IsOkButtonPressed = false;
            Close();
        }

        public void SetTitle(string title)
        {
            Title = title;
        }
    }
}
