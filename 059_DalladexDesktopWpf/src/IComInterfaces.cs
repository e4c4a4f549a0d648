/*
 * Declares COM interfaces for three hosted controls (a date-time picker, a workstation task
 * settings control and a hyperlabel) and one dialog. Each control has a members interface that COM
 * clients call into, paired with a dispatch-only interface that declares MoveFocus and, for two of
 * them, click and toggle methods. The three members interfaces open with the same properties and
 * Refresh under DispIds 1 to 6, then add their own members.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Desktop.Wpf
{
    /// <summary>
    /// The Guid is the interface's COM identity, and with no InterfaceType attribute the interface
    /// is dual, so changing the Guid, the DispIds or the member order breaks clients already bound
    /// to it.
    /// </summary>
    [Guid("2b33d6e3-62ce-46bc-8e9b-75ec923618ca")]
    public interface IVb6DateTimePickerMembers
    {
        [DispId(1)]
        bool Visible { get; set; }

        [DispId(2)]
        bool Enabled { get; set; }

        [DispId(3)]
        int ForegroundColor { get; set; }

        [DispId(4)]
        int BackgroundColor { get; set; }

        [DispId(5)]
        void Refresh();

        [DispId(6)]
        stdole.IFontDisp ControlFont { get; set; }

        /// <summary>
        /// Members without a DispId get one assigned from their position, so inserting or moving
        /// members above them changes the id that late-bound clients use.
        /// </summary>
        void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top);

        // custom added members
        void SetValues(string dateTimeString);

        string GetStringFormat();

        void SetLocked(bool locked);

        void SetDateTimeOption(Enums.DateTimeOption option);

        void SetDateVisibility(bool visible);

        void SetTimeVisibility(bool visible);

        void SetForegroundColor(int foregroundColor);

        void SetBackgroundColor(int backgroundColor);

        void SetControlBackgroundColor(int backgroundColor);

        void SetBold(bool isBold);

        void SetItalics(bool isItalicized);
    }

    /// <summary>
    /// Dispatch-only, so clients receive these calls through IDispatch by DispId rather than
    /// through a vtable, and the DispIds here must stay fixed.
    /// </summary>
    [Guid("0663d1e7-f5ab-4906-a1f1-41e408d8163c")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVb6DateTimePickerEvents
    {
        [DispId(1)]
        void MoveFocus(bool moveForward);
    }

    /// <summary>
    /// Only this interface sets ComVisible explicitly, and its one method has no DispId, so its id
    /// comes from its position.
    /// </summary>
    [Guid("87B21243-6DF0-4B9B-BA65-F50CF5725132")]
    [ComVisible(true)]
    public interface IVbCommonWpfDialogs
    {
        void ShowNoSupportForEditionWindow();
    }

    [Guid("9fc1b826-3e74-4ab5-9803-1799e80dc1d1")]
    public interface IVBWorkstationTaskSettingsMembers
    {
        [DispId(1)]
        bool Visible { get; set; }

        [DispId(2)]
        bool Enabled { get; set; }

        [DispId(3)]
        int ForegroundColor { get; set; }

        [DispId(4)]
        int BackgroundColor { get; set; }

        [DispId(5)]
        void Refresh();

        [DispId(6)]
        stdole.IFontDisp ControlFont { get; set; }

        void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top);

        // custom added members
        bool GetChecked(Enums.WsTask task);

        void SetChecked(Enums.WsTask task, bool value);

        void SetCaption(Enums.WsTask task, string caption);

        void SetIsHyperlink(Enums.WsTask task, bool enabled);
    }

    [Guid("f6d7a6bf-745a-431e-b7fe-809a0bc7442d")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVBWorkstationTaskSettingsEvents
    {
        [DispId(1)]
        void MoveFocus(bool moveForward);

        /// <summary>
        /// These pass the WsTask involved, whereas the IVbHyperlabelEvents versions at the same
        /// DispIds take no argument.
        /// </summary>
        [DispId(2)]
        void HyperlinkClicked(Enums.WsTask task);

        [DispId(3)]
        void CheckboxToggled(Enums.WsTask task);
    }

    [Guid("71061e33-c231-4dd1-a987-45e236d412ae")]
    public interface IVbHyperlabelMembers
    {
        [DispId(1)]
        bool Visible { get; set; }

        [DispId(2)]
        bool Enabled { get; set; }

        [DispId(3)]
        int ForegroundColor { get; set; }

        [DispId(4)]
        int BackgroundColor { get; set; }

        [DispId(5)]
        void Refresh();

        [DispId(6)]
        stdole.IFontDisp ControlFont { get; set; }

        // custom added members
        [DispId(7)]
        string HyperlabelText { get; set; }

        [DispId(8)]
        bool Checked { get; set; }

        [DispId(9)]
        bool ShowHyperlink { get; set; }

        [DispId(10)]
        bool ShowCheckbox { get; set; }

        [DispId(11)]
        bool IsCheckboxEnabled { get; set; }

        void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top);

        void SetErrorState(bool error);
    }

    [Guid("1f6f564b-f8e6-4a5b-8d88-db8518cee987")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVbHyperlabelEvents
    {
        [DispId(1)]
        void MoveFocus(bool moveForward);

        [DispId(2)]
        void HyperlinkClicked();

        [DispId(3)]
        void CheckboxToggled();
    }
}
