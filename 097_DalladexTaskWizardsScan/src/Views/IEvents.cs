/*
 * Declares the COM callback interfaces through which the scan wizard steps pass user actions and
 * requests to a VB6 host, plus one dual interface that carries data inside such a call. The
 * IDispatch-only interfaces are reached by late binding, so a caller names each method by its
 * DispId rather than by vtable slot. The DispIds, the GUIDs and the parameter lists together form
 * the contract a compiled VB6 client is bound to. DispIds are scoped per interface, so the same
 * method, such as MoveFocus, carries a different number in different interfaces.
 */
using Dalladex.UiWizard;
using System;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Dalladex.TaskWizards.Scan.Views
{
    /// <summary>
    /// ScanItemsWizardStep event delegation interfaces.
    /// </summary>
    [Guid("DD22D577-00E4-4171-95E8-C22FAD3EE13A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IVb6ScanItemsWizardStepEvents
    {
        /// <summary>
        /// Only the direction flag is passed here, with no sender, unlike the EventArgs-style
        /// members that follow.
        /// </summary>
        [DispId(1)]
        void MoveFocus(bool moveForward);
        [DispId(2)]
        void HideMe(object sender, EventArgs e);
        [DispId(3)]
        void MarkSelectedRecordsPresent(object sender, EventArgs e);
        [DispId(4)]
        void PrintItemList(object sender, EventArgs e);
        [DispId(5)]
        void CloseActivitySession(object sender, EventArgs e);
        [DispId(6)]
        void DeleteActivitySession(object sender, EventArgs e);
        [DispId(7)]
        void EditActivitySession(object sender, EventArgs e);
        [DispId(8)]
        void ShowResultScreen(object sender, EventArgs e);
        [DispId(9)]
        void LookupItems(object sender, EventArgs e);
        [DispId(10)]
        void ImportItems(object sender, EventArgs e);
        /// <summary>
        /// SelectItemFromList, Click and DblClick take no arguments, so a handler gets no sender or
        /// event data with them.
        /// </summary>
        [DispId(11)]
        void SelectItemFromList();
        [DispId(12)]
        void Click();
        [DispId(13)]
        void DblClick();
    }

    /// <summary>
    /// ResultWizardStep event delegation interfaces.
    /// </summary>
    [Guid("da091bfc-6365-4ca4-8faa-35b871693c1e")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IVb6ResultWizardStepEvents
    {
        /// <summary>
        /// Numbering here starts at 0 while the other event interfaces start at 1; renumbering any
        /// entry would route existing VB6 calls to a different handler.
        /// </summary>
        [DispId(0)]
        void Click();
        [DispId(1)]
        void DblClick();
        [DispId(2)]
        void MoveFocus(bool moveForward);
        [DispId(3)]
        void NextButtonClicked(object sender, EventArgs e);
    }

    /// <summary>
    /// Interface used to exchange info with parameters of the GetRecordFilterDescription event used
    /// by SessionPropertiesWizardStep.
    /// </summary>
    [Guid("CDE63F08-EBB5-4453-8082-1560F441969A")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IGetRecordFilterDescriptionEventArgs
    {
        /// <summary>
        /// The setter lets a handler write text into the args object it was given, so a value can
        /// travel back to the code that raised the event; the interface is dual, so it can be
        /// reached by vtable or by name.
        /// </summary>
        string SearchFilterString { get; set; }
    }

    /// <summary>
    /// SelectSessionWizardStep event delegation interface.
    /// </summary>
    [Guid("a5fe0677-3be7-4a39-ae01-ac1f8f52ac59")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IVb6SelectSessionWizardStepEvents
    {
        [DispId(1)]
        void MoveFocus(bool moveForward);
        [DispId(2)]
        void ShowSessionProperties(object sender, EventArgs e);
        /// <summary>
        /// The args are the wizard's UiWizardEnableButtonEventArgs type rather than plain
        /// EventArgs, so that type must also be usable from the VB6 side.
        /// </summary>
        [DispId(3)]
        void EnableNextButton(object sender, UiWizardEnableButtonEventArgs e);
        [DispId(4)]
        void NextButtonClicked(object sender, EventArgs e);
        [DispId(5)]
        void Click();
        [DispId(6)]
        void DblClick();
    }

    ///   <summary>
    ///   ManualUpdatesWizardStep event delegation interfaces.
    ///   </summary>
    [Guid("db0f56ac-471c-427a-badc-48259c65be79")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IVb6ManualUpdatesWizardStepEvents
    {
        [DispId(1)]
        void Click();
        [DispId(2)]
        void DblClick();
        [DispId(3)]
        void MoveFocus(bool moveForward);
    }

    /// <summary>
    /// SessionPropertiesWizardStep event delegation interfaces.
    /// </summary>
    [Guid("bbeabb47-f4f3-4f7e-8817-a100aa4fa86b")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IVb6Vb6SessionPropertiesWizardStepEvents
    {
        [DispId(1)]
        void MoveFocus(bool moveForward);
        [DispId(2)]
        void SetNextButton(object sender, UiWizardButtonEventArgs e);
        /// <summary>
        /// The parameter is the GetRecordFilterDescriptionEventArgs class;
        /// IGetRecordFilterDescriptionEventArgs above exposes its SearchFilterString to COM
        /// callers.
        /// </summary>
        [DispId(3)]
        void GetRecordFilterDescription(object sender, GetRecordFilterDescriptionEventArgs e);
        [DispId(4)]
        void Click();
        [DispId(5)]
        void DblClick();
    }
}
