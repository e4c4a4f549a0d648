/*
 * Declares COM contracts for an SMTP mail view control. One IDispatch interface carries its Click
 * and DblClick events. The other exposes appearance properties plus an initialize, validate, read
 * and write round trip over an SmtpMail view model.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Dalladex.Email.Ui.Views
{
    [ComVisible(true)]
    [Guid("40DADCA1-DB22-4447-A098-81DCC0D2984A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVb6SmtpMailViewEvents
    {
        /// <summary>
        /// Late-bound sinks match events by these DispIds, so changing them breaks existing event
        /// handlers.
        /// </summary>
        [DispId(1)]
        void Click();
        [DispId(2)]
        void DblClick();
    }

    [ComVisible(true)]
    [Guid("06209774-F6FF-4709-91B6-48CF61BD955B")]
    public interface IVb6SmtpMailViewMembers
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
        stdole.IFontDisp ControlFont { get; set; }
        [DispId(6)]
        void Refresh();
        /// <summary>
        /// Members without DispId receive dispatch IDs assigned automatically by the runtime.
        /// </summary>
        void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top);
        void InitializeUi(SmtpMail viewModel);
        void EnableUiControls(bool enable);
        bool IsInputValid();
        bool IsDataValid(SmtpMail viewModel);
        SmtpMail ReadValuesFromUi();
        void WriteValuesToUi(SmtpMail viewModel);
    }
}
