/*
 * Builds PropertyExpanderControl on the WPF double after choosing a product through Features. It
 * then checks three things: how SetFocusOnCategory and a manual expand move the selection and
 * raise OnCategoryChangedEvent; captions, descriptions and row visibility for each product; and
 * the red error marks that RefreshErrorStates applies. Captions and descriptions are also read
 * straight from Localization, which follows the product current at each call.
 */
using System;
using System.Collections.Generic;
using Dalladex.CardSource.Ui;
using SyneRa;
using Xunit;
using Categories = Dalladex.CardSource.Ui.Enums.CardSourcePropertiesCategories;
using Groups = Dalladex.CardSource.Ui.Enums.CardSourcePropertiesCategoryGroups;

namespace Dalladex.Tests.CardSourceUi
{
    /// <summary>
    /// 045's category navigator of the card-source properties dialog (J051): the host's SetFocusOnCategory reaches the
    /// control, which selects the category, opens its group and reports the change back; rows, captions and error
    /// marks follow the product. The WPF control runs against the double in PropertyExpanderControlDouble.cs.
    /// </summary>
    public class CardSourcePropertyExpanderTests : IDisposable
    {
        /// <summary>
        /// Reset before Init, so that each product choice starts from an empty Features state.
        /// </summary>
        private static void UseProduct(Product product) =>
            Features.Reset().Init(product, Edition.Premier, DesignerMode.FullControl, ApplicationInterface.DataCenter);

        /// <summary>
        /// xUnit calls Dispose after each test, so the last product chosen does not carry into the
        /// next test.
        /// </summary>
        public void Dispose() => Features.Reset();

        [Fact]
        public void SetFocusOnCategory_SelectsTheCategoryOpensItsGroupAndTellsTheHost()
        {
            UseProduct(Product.LobbyTrack);
            var control = new PropertyExpanderControl();
            var changed = new List<Categories>();
            // Records each category the control reports, in order, so the indexes below count
            // events.
            control.OnCategoryChangedEvent += changed.Add;

            control.SetFocusOnCategory(Categories.CheckIn);

            // Assert.Single also proves that a single call raised the event exactly once.
            Assert.Equal(Categories.CheckIn, Assert.Single(changed));
            Assert.True(control.ExpanderTasks.IsExpanded);
            // The selection's background comes from a converted string, so it is compared by color
            // text, not by reference.
            Assert.Equal("#1E90FF", control.TextBlockCheckIn.Background.Color);
            Assert.Same(Brushes.White, control.TextBlockCheckIn.Foreground);
            Assert.Same(Brushes.Transparent, control.TextBlockSignIn.Background);

            // Opening another group by hand selects its first category and closes the open group.
            control.ExpanderDatabase.IsExpanded = true;
            Assert.Equal(Categories.Database, changed[1]);
            Assert.False(control.ExpanderTasks.IsExpanded);

            // A category the product does not show is never selected.
            control.SetFocusOnCategory(Categories.Audit);
            // The count stays 2 because Audit is collapsed for LobbyTrack and the call is ignored.
            Assert.Equal(2, changed.Count);
            Assert.Equal(Visibility.Collapsed, control.TextBlockAudit.Visibility);

            // A click on a row selects it.
            control.TextBlockSearchSettings.Click();
            Assert.Equal(Categories.SearchSettings, changed[2]);
        }

        [Fact]
        public void RowsAndCaptionsFollowTheProduct()
        {
            // A control reads captions and visibility when it is built, so a new one is made after
            // each product change.
            UseProduct(Product.AssetTrack);
            var control = new PropertyExpanderControl();
            Assert.Equal(("New Asset", "Return", Visibility.Visible, Visibility.Collapsed),
                (control.TextBlockRegistration.Text, control.TextBlockCheckIn.Text, control.TextBlockAudit.Visibility, control.TextBlockInventoryScan.Visibility));
            Assert.StartsWith("Select the steps to perform during the New Asset process.", Localization.GetCategoryDescription(Categories.Registration));

            UseProduct(Product.InventoryTrack);
            control = new PropertyExpanderControl();
            Assert.Equal(("New item", "Add", "Remove", Visibility.Collapsed, Visibility.Visible),
                (control.TextBlockRegistration.Text, Localization.GetCategoryCaption(Categories.CheckIn), Localization.GetCategoryCaption(Categories.CheckOut),
                 control.TextBlockAudit.Visibility, control.TextBlockInventoryScan.Visibility));
            // The Design group's header is an object in the double and holds the caption as a
            // string.
            Assert.Equal(("Inventory Database", "Inventory Label"), (control.TextBlockDatabase.Text, (string)control.ExpanderDesign.Header));

            // No new control is needed here, because only Localization is read.
            UseProduct(Product.LobbyTrack);
            Assert.Equal(("Registration", "Re-Entry Check In", "Re-Entry Check Out"),
                (Localization.GetCategoryCaption(Categories.Registration), Localization.GetCategoryCaption(Categories.CheckIn), Localization.GetCategoryCaption(Categories.CheckOut)));
            Assert.StartsWith("Select up to four information fields that can be used to locate a visitor record.", Localization.GetCategoryDescription(Categories.SearchSettings));

            UseProduct(Product.IdFlow);
            Assert.Equal(("Enrollment", "ID Card"), (Localization.GetCategoryCaption(Categories.Registration), Localization.GetGroupCaption(Groups.Design)));
            Assert.StartsWith("Select a barcode field", Localization.GetCategoryDescription(Categories.SearchSettings));
        }

        [Fact]
        public void ErrorsMarkTheirRowsAndGroupsUntilCleared()
        {
            UseProduct(Product.LobbyTrack);
            var control = new PropertyExpanderControl();
            control.AddCategoryError(Categories.SearchSettings);
            control.AddGroupError(Groups.Database);
            // Errors are only recorded until RefreshErrorStates paints them.
            control.RefreshErrorStates();
            Assert.Same(Brushes.Red, control.TextBlockSearchSettings.Foreground);
            Assert.Same(Brushes.Red, control.ExpanderDatabase.Foreground);
            // A group error colors the group's expander, not the row that shares its name.
            Assert.Same(Brushes.Black, control.TextBlockDatabase.Foreground);

            // Selected with an error: red on the selection's blue, and bold.
            control.SetFocusOnCategory(Categories.SearchSettings);
            Assert.Same(Brushes.Red, control.TextBlockSearchSettings.Foreground);
            // Selection keeps the red foreground of an error row and adds bold, where a clean
            // selected row is white.
            Assert.Equal(FontWeights.Bold, control.TextBlockSearchSettings.FontWeight);

            control.ClearErrors();
            control.RefreshErrorStates();
            // With the errors cleared, the selected row is white again.
            Assert.Same(Brushes.White, control.TextBlockSearchSettings.Foreground);
            Assert.Same(Brushes.Black, control.ExpanderDatabase.Foreground);
        }
    }
}
