/*
 * Lets a COM client run a ReportEmailView dialog through a controller and receive its send-email
 * notifications. The client calls InitializeUi with a ReportEmail, then ShowDialog, then
 * ReadValuesFromUi to get the edited values. While the dialog is open, the view's SendEmail event
 * is relayed through the controller's own SendEmail event. ComSourceInterfaces exposes that event
 * to COM sinks through IVb6ReportEmailViewEvents, matching the event to the interface method by
 * name.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Dalladex.Email.Ui.Views;


namespace Dalladex.Email.Ui.Controllers
{
    /// <summary>
    /// With ClassInterfaceType.None, COM clients reach only the members of
    /// IVb6ReportEmailViewMembers, so a new public method must also be declared there to be
    /// callable from COM.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IVb6ReportEmailViewEvents))]
    [Guid("55BB3A2D-7363-4DE9-A981-0351BCA44FDE")]
    [ComVisible(true)]
    public class Vb6ReportEmailViewController : IVb6ReportEmailViewMembers
    {
        public Vb6ReportEmailViewController()
        {
            // A single view is built per controller and reused, so values set by InitializeUi
            // carry over between ShowDialog calls.
            _reportEmailView = new ReportEmailView();
        }

        public void InitializeUi(ReportEmail viewModel)
        {
            _reportEmailView.InitializeUi(viewModel);
        }

        public DialogResult ShowDialog()
        {
            // The handler is attached only while the modal dialog runs and detached afterwards, so
            // repeated ShowDialog calls never stack duplicate handlers that would raise SendEmail
            // several times.
            _reportEmailView.SendEmail += ReportEmailViewSendEmail;
            DialogResult dialogResult = _reportEmailView.ShowDialog();
            _reportEmailView.SendEmail -= ReportEmailViewSendEmail;
            return dialogResult;
        }

        public ReportEmail ReadValuesFromUi()
        {
            return _reportEmailView.ReadValuesFromUi();
        }

        private void ReportEmailViewSendEmail(object sender, ReportEmailViewEventArgs e)
        {
            OnSendEmail(sender, e);
        }

        public delegate void SendEmailDelegate(object sender, ReportEmailViewEventArgs e);
        
        public event SendEmailDelegate SendEmail;

        /// <summary>
        /// The view's sender is dropped and the controller is passed instead, so listeners see the
        /// object they subscribed to.
        /// </summary>
        protected virtual void OnSendEmail(object sender, ReportEmailViewEventArgs e)
        {
            if (SendEmail != null)
            {
                SendEmail.Invoke(this, e);
            }
        }

        private ReportEmailView _reportEmailView;
    }

    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("BA2BACCF-CB93-43A4-9F27-F7758F575080")]
    [ComVisible(true)]
    public interface IVb6ReportEmailViewEvents
    {
        [DispId(1)]
        void SendEmail(object sender, ReportEmailViewEventArgs e);
    }

    [Guid("E40A0D49-A090-47A8-BE75-BC2AFA9A402C")]
    [ComVisible(true)]
    public interface IVb6ReportEmailViewMembers
    {
        void InitializeUi(ReportEmail viewModel);
        
        DialogResult ShowDialog();
        
        ReportEmail ReadValuesFromUi();
    }
}
