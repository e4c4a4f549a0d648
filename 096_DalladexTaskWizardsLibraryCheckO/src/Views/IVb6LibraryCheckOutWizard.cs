using Dalladex.UiWizard;

namespace Dalladex.TaskWizards.LibraryCheckOut.Views
{
    using System;
    using System.Runtime.InteropServices;
    using Dalladex.WorkstationTaskSettings;

    /// <summary>
    /// Interface IVb6LibraryCheckOutWizardEvents.
    /// </summary>
    [Guid("9c3e10d7-7632-4559-b3bd-413f34afeff5")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVb6LibraryCheckOutWizardEvents
    {
        /// <summary>
        /// Moves the focus.
        /// </summary>
        /// <param name="moveForward">if set to <c>true</c> [move forward].</param>
        [DispId(1)]
        void MoveFocus(bool moveForward);

        /// <summary>
        /// Sets the next button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dalladex.UiWizard.UiWizardButtonEventArgs"/> instance containing the event data.</param>
        [DispId(2)]
        void SetNextButton(object sender, UiWizardButtonEventArgs e);

        /// <summary>
        /// Sets the back button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dalladex.UiWizard.UiWizardButtonEventArgs"/> instance containing the event data.</param>
        [DispId(3)]
        void SetBackButton(object sender, UiWizardButtonEventArgs e);

        /// <summary>
        /// Enables the next button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dalladex.UiWizard.UiWizardEnableButtonEventArgs"/> instance containing the event data.</param>
        [DispId(4)]
        void EnableNextButton(object sender, UiWizardEnableButtonEventArgs e);

        /// <summary>
        /// Hides me.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dalladex.UiWizard.UiWizardHideMeEventArgs"/> instance containing the event data.</param>
        [DispId(5)]
        void HideMe(object sender, UiWizardHideMeEventArgs e);

        /// <summary>
        /// Shows the configure task button.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="Dalladex.UiWizard.UiWizardButtonEventArgs"/> instance containing the event data.</param>
        [DispId(6)]
        void ShowConfigureTaskButton(object sender, UiWizardButtonEventArgs e);

        /// <summary>
        /// Sends the email.
        /// </summary>
        /// <param name="assetPrimaryKey">The asset primary key.</param>
        /// <param name="borrowPrimaryKey">The borrow primary key.</param>
        [DispId(7)]
        void SendEmail(string assetPrimaryKey, int borrowPrimaryKey);

        /// <summary>
        /// Executes the advanced search.
        /// </summary>
        [DispId(8)]
        void ExecuteAdvancedSearch();

        /// <summary>
        /// Executes the select from list.
        /// </summary>
        [DispId(9)]
        void ExecuteSelectFromList();

        /// <summary>
        /// Imports the scanned assets.
        /// </summary>
        [DispId(10)]
        void ExecuteImportScannedAssets();

        /// <summary>
        /// Checks the access rules.
        /// </summary>
        /// <param name="assetBarcodeNumber">The asset barcode number.</param>
        /// <param name="isActionAllowed">if set to <c>true</c> [Whether Action is allowed].</param>
        /// <param name="violatedRules">The violated rules.</param>
        [DispId(11)]
        void CheckAccessRules(string assetBarcodeNumber, out bool isActionAllowed, out string violatedRules);

        /// <summary>
        /// Performs the auto updates.
        /// </summary>
        [DispId(12)]
        void PerformAutoUpdates(string assetBarcodeNumber, out SyneRa.TokenValueDictionary adjustedValues);
    }

    /// <summary>
    /// Interface IVb6LibraryCheckOutWizardMembers
    /// </summary>
    [Guid("6CAA53B0-934E-4B60-BF40-05111DFC5CD8")]
    public interface IVb6LibraryCheckOutWizardMembers
    {
        /// <summary>
        /// Initializes the specified check out return ws settings.
        /// </summary>
        /// <param name="checkOutReturnWsSettings">The check out return ws settings.</param>
        void Initialize(IVbCheckOutReturnWsTaskSettings checkOutReturnWsSettings);

        /// <summary>
        /// Shows the wizard.
        /// </summary>
        void ShowWizard();

        /// <summary>
        /// Sets the background picture.
        /// </summary>
        /// <param name="pictureDisp">The picture disp.</param>
        /// <param name="left">The left.</param>
        /// <param name="top">The top.</param>
        void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top);

        /// <summary>
        /// Determines whether the first step is active.
        /// </summary>
        /// <returns><c>true</c> if the first step is active; otherwise, <c>false</c>.</returns>
        bool IsFirstStepActive();

        /// <summary>
        /// Moves to the previous step if possible.
        /// </summary>
        void BackButtonClicked();

        /// <summary>
        /// Invokes the next button clicked function.
        /// </summary>
        void NextButtonClicked();

        /// <summary>
        /// Returns the input focus to the wizard.
        /// </summary>
        void ReturnControl();

        /// <summary>
        /// Processes the Id scanned or typed in the workform.
        /// </summary>
        /// <param name="assetId">The asset identifier.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <returns>Returns true if the process is successful, otherwise false.</returns>
        bool ProcessId(string assetId, out string errorMessage);

        /// <summary>
        /// Gets whether an outside control has the focus.
        /// </summary>
        /// <returns>Whether the current outside control has a focus</returns>
        bool GetOutsideControlHasFocus();
    }
}
