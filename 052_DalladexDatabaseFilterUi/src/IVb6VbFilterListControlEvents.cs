namespace Dalladex.Database.FilterUi
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event type definition for com objects.
    /// </summary>
    [Guid("b1449656-2b1b-48c2-bcde-166c3861a236")]
    [System.Runtime.InteropServices.InterfaceType(System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IVb6VbFilterListControlEvents
    {
        /// <summary>
        /// Default event when the user clicks on the control.
        /// </summary>
        [DispId(0)]
        void Click();

        /// <summary>
        /// Default event when the user double-clicks on the control.
        /// </summary>
        [DispId(1)]
        void DblClick();

        /// <summary>
        /// Moves the focus to next control in the tab-order from the sub-controls in this control.
        /// </summary>
        /// <param name="moveForward">True if moving the focus to the next control, False if
        /// moving focus to the previous control.</param>
        [DispId(2)]
        void MoveFocus(bool moveForward);

        /// <summary>
        /// Event that occurs when a filter has been selected.
        /// </summary>
        /// <param name="filter">Filter that was selected.</param>
        [DispId(3)]
        void FilterSelected(VbRecordFilter filter);

        /// <summary>
        /// Event that occurs when the user clicks the edit button.
        /// </summary>
        [DispId(4)]
        void EditButtonPressed();

        /// <summary>
        /// Event that occurs when the user double clicks a filter in the list box.
        /// </summary>
        /// <param name="filter">Filter that was double clicked.</param>
        [DispId(5)]
        void FilterDoubleClicked(VbRecordFilter filter);        
    }
}
