/*
 * Sets up the filter-loading window: a LoadFilterViewModel given this window is created first,
 * then the XAML is loaded, the form icon set and the window localized before the view model
 * becomes DataContext.
 */
using System.Windows;

using SyneRa;
using Dalladex.Database.FormEditor.ViewModels;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FormEditor.Views
{
    public partial class LoadFilter
    {
        /// <summary>
        /// Gets or sets LoadFilterViewModel Data.
        /// </summary>
        public LoadFilterViewModel LoadFilterViewModel { get; set; }

        public LoadFilter()
        {
            LoadFilterViewModel = new LoadFilterViewModel(this);

            InitializeComponent();

            Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Form);
            UiLocalizationUtilities.LocalizeWindow(this);

            // Bindings in the XAML resolve against this view model once it is assigned here.
            DataContext = LoadFilterViewModel;
        }
    }
}
