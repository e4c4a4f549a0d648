using SyneRa;
using System;
using System.Runtime.InteropServices;

namespace Dalladex.RecordLookup
{
    /// <summary>
    ///  Interface  EventsVB6RecordLookupWizard
    /// </summary>
    [ComVisible(true)]
    [Guid("1f9cfaaa-a542-4f9d-9017-c0058458cdcd")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVb6RecordLookupWizardEvents
    {
        /// <summary>
        /// Click the event.
        /// </summary>
        [DispId(0)]
        void Click();

        /// <summary>
        /// "DBLClick" the event.
        /// </summary>
        [DispId(1)]
        void DblClick();

        /// <summary>
        /// MoveFocus the event.
        /// </summary>
        /// <param name="moveForward">if set to <c>true</c> [move forward].</param>
        [DispId(2)]
        void MoveFocus(bool moveForward);

        /// <summary>
        /// Events the set sisiable state Next//.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dalladex.UiWizard.UiWizardButtonEventArgs"/> instance containing the event data.</param>
        [DispId(3)]
        void SetNextButton(object sender, Dalladex.UiWizard.UiWizardButtonEventArgs e);

        /// <summary>
        /// Events the set sisiable state Back//.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dalladex.UiWizard.UiWizardButtonEventArgs"/> instance containing the event data.</param>
        [DispId(4)]
        void SetBackButton(object sender, Dalladex.UiWizard.UiWizardButtonEventArgs e);

        /// <summary>
        /// Events the enable state Next//.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dalladex.UiWizard.UiWizardEnableButtonEventArgs"/> instance containing the event data.</param>
        [DispId(5)]
        void EnableNextButton(object sender, Dalladex.UiWizard.UiWizardEnableButtonEventArgs e);

        /// <summary>
        /// Events the hideMe//.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dalladex.UiWizard.UiWizardHideMeEventArgs"/> instance containing the event data.</param>
        [DispId(6)]
        void HideMe(object sender, Dalladex.UiWizard.UiWizardHideMeEventArgs e);

        /// <summary>
        /// Requests the record check.
        /// </summary>
        /// <param name="isAdding">if set to <c>true</c> [is adding].</param>
        /// <param name="response">if set to <c>true</c> continue add/update.</param>
        [DispId(7)]
        void RequestRecordCheck(bool isAdding, ref bool response);

        /// <summary>
        /// Events the is search for visits and is signing out.
        /// </summary>
        /// <param name="searchForVisits">if set to <c>true</c> [for visits].</param>
        /// <param name="isForSignOut">if set to <c>true</c> [is for sign out].</param>
        [DispId(8)]
        void IsSearchForVisits(ref bool searchForVisits, ref bool isForSignOut);

        /// <summary>
        /// Searches the skipped.
        /// </summary>
        [DispId(9)]
        void SearchSkipped();
    }

    /// <summary>
    /// Members of the VB6 COM Class
    /// </summary>
    [Guid("2f46118e-7df1-480a-99d5-cf070aa2d8ec")]
    [ComVisible(true)]  
    public interface IVb6RecordLookupWizardMembers
    {
        #region COM Object Properties

        /// <summary>
        /// Gets or sets a value indicating whether the UserControl is visible.
        /// </summary>
        /// <value>true/false</value>
        [DispId(1)]
        bool Visible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the UserControl is enabled.
        /// </summary>
        /// <value>true/false</value>
        [DispId(2)]
        bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the foreground color.
        /// </summary>
        /// <value>The color of the foreground.</value>
        [DispId(3)]
        int ForegroundColor { get; set; }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        /// <value>The color of the background.</value>
        [DispId(4)]
        int BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the control font.
        /// </summary>
        /// <value>The control font.</value>
        [DispId(5)]
        stdole.IFontDisp ControlFont { get; set; }

        /// <summary>
        /// Refreshes this instance.
        /// </summary>
        [DispId(6)]
        void Refresh();

        /// <summary>
        /// Sets the background picture.
        /// </summary>
        /// <param name="pictureDisp">The picture disp.</param>
        /// <param name="left">The left.</param>
        /// <param name="top">The top.</param>
        void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top);

        /// <summary>
        /// Initializes the specified usage.
        /// </summary>
        /// <param name="usage">The usage.</param>
        /// <param name="allowAddRecord">if set to <c>true</c> [allow add record].</param>
        /// <param name="allowBlankSearchFields">if set to <c>true</c> [allow blank search fields].</param>
        /// <param name="useSearchFieldsOnly">if set to <c>true</c> [use search fields only].</param>
        /// <param name="selectFromList">if set to <c>true</c> [select from list].</param>
        /// <param name="showMultipleMatches">if set to <c>true</c> [show multiple matches].</param>
        /// <param name="showSkipSearchButton">if set to <c>true</c> [show skip search button].</param>
        /// <param name="allLocations">if set to <c>true</c> [all locations].</param>
        /// <param name="allGroups">if set to <c>true</c> [all groups].</param>
        /// <returns></returns>
        bool Initialize(Dalladex.RecordLookup.Settings.RecordLookupSettings.UsageOptions usage, bool allowAddRecord, bool allowBlankSearchFields, bool useSearchFieldsOnly, bool selectFromList, bool showMultipleMatches, bool showSkipSearchButton, bool allLocations, bool allGroups);

        /// <summary>
        /// Shows the wizard.
        /// </summary>
        void ShowWizard();

        /// <summary>
        /// Determines whether [is first step active].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is first step active]; otherwise, <c>false</c>.
        /// </returns>
        bool IsFirstStepActive();

        /// <summary>
        /// Backs the button clicked.
        /// </summary>
        void BackButtonClicked();

        /// <summary>
        /// Clicking Next.
        /// </summary>
        void NextButtonClicked();

        /// <summary>
        /// Gets the search result.
        /// </summary>
        /// <returns></returns>
        ViewModels.Vb6SearchResult GetSearchResult();

        /// <summary>
        /// Gets the values to use to add/update.
        /// </summary>
        TokenValueDictionary GetRecordForImport();

        /// <summary>
        /// Gets the record for import.
        /// </summary>
        /// <returns></returns>
        TokenValueDictionary GetValuesUsedForSearch();

        /// <summary>
        /// Gets whether the record lookup is configured.
        /// </summary>
        /// <returns></returns>
        bool IsConfigured();

        /// <summary>
        /// Searches for visitor.
        /// </summary>
        /// <param name="searchFields">The search fields.</param>
        int SearchForVisitor(TokenValueDictionary searchFields);

        /// <summary>
        /// Searches for visit.
        /// </summary>
        Dalladex.VeldaVio.Models.Vb6Visit SearchForVisitForSelectedVisitor(bool isForSignOut);

        /// <summary>
        /// Gets the state of the next button enable.
        /// </summary>
        /// <returns></returns>
        bool GetNextButtonEnableState();
        #endregion
    }
}
