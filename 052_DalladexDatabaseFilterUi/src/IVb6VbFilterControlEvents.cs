namespace Dalladex.Database.FilterUi
{
    using System.Runtime.InteropServices;

    // ReSharper disable once InconsistentNaming
    [Guid("fd8c5094-8daf-412c-a7ed-5bbdf9508356")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IVb6VbFilterControlEvents
    {
        /// <summary>
        /// Moves the focus to next control in the tab-order from the sub-controls in this control.
        /// </summary>
        /// <param name="moveForward">True if moving the focus to the next control, False if
        /// moving focus to the previous control.</param>
        [DispId(0)]
        void MoveFocus(bool moveForward);
        
        /// <summary>
        /// Default event when the user clicks on the control.
        /// </summary>
        [DispId(1)]
        void Click();

        /// <summary>
        /// Default event when the user double-clicks on the control.
        /// </summary>
        [DispId(2)]
        void DblClick();
    }
}
