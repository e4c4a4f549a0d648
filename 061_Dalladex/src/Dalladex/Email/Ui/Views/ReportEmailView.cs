using System;
using System.Windows.Forms;
using SyneRa;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Common.Extensions;
using Dalladex.Desktop.Common.Views.Templates;
using Dalladex.UiLocalization;

namespace Dalladex.Email.Ui.Views;

/// <summary>
/// Dialog that collects the recipients, subject and attachment option for e-mailing a report.
/// </summary>
public partial class ReportEmailView : DialogView, IDalladexViewController<ReportEmail>
{
    #region Delegates

    /// <summary>
    /// These signatures let the public methods re-post themselves onto the UI thread with
    /// BeginInvoke.
    /// </summary>
    private delegate void ReportEmailDelegate(ReportEmail viewModel);

    private delegate ReportEmail ReportEmailReturnedDelegate();

    public delegate void SendEmailDelegate(object sender, ReportEmailViewEventArgs e);

    #endregion

    #region Fields

    // Private Fields

    private ReportEmail _viewModel;

    #endregion

    #region Events

    public event SendEmailDelegate SendEmail;

    #endregion

    #region Constructors

    /// <summary>
    /// Default Constructor.
    /// </summary>
    public ReportEmailView()
    {
        // Required for Windows Form Designer support
        InitializeComponent();

        // Re-localize to pick up any controls that were added or changed on the form.
        UiLocalizationUtilities.LocalizeForm(this);
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Event Handling for the cancelDialogButton.Click event. It simply hides the dialog.
    /// </summary>
    /// <param name="sender">Who raised the event.</param>
    /// <param name="e">What are the event parameters.</param>
    private void CancelDialogButtonClick(object sender, EventArgs e)
    {
        // Hide rather than Close leaves this form undisposed for reuse; SendEmail is not raised on
        // cancel.
        Hide();
    }

    /// <summary>
    /// Event Handling for the helperButton.Click event.
    /// </summary>
    /// <param name="sender">Who raised the event.</param>
    /// <param name="e">What are the event parameters.</param>
    private void HelperButtonClick(object sender, EventArgs e)
    {
        DalladexHelp.OpenHelp(HelpContextId.Index);
    }

    /// <summary>
    /// Event Handling for the OK Button Click Event. This reads the e-mail settings from the
    /// window and then raises the SendEmail event.
    /// </summary>
    /// <param name="sender">Who raised the event.</param>
    /// <param name="e">What were the event parameters.</param>
    private void OkButtonClick(object sender, EventArgs e)
    {
        // Get the information from the user interface.
        var email = ReadValuesFromUi();
        var arguments = new ReportEmailViewEventArgs
        {
            ReportEmail = email,
        };

        // Tell the world that we're finished.
        OnSendEmail(sender, arguments);
    }

    protected virtual void OnSendEmail(object sender, ReportEmailViewEventArgs e)
    {
        // Notify "ourselves" that we've finished.
        SendEmail?.Invoke(this, e);
    }

    #endregion

    #region Public Methods

    public void InitializeUi(ReportEmail viewModel)
    {
        if (InvokeRequired)
        {
            // BeginInvoke queues the call on the UI thread and returns at once, so the caller does
            // not wait for the controls to be filled.
            BeginInvoke(new ReportEmailDelegate(InitializeUi), viewModel);
            return;
        }

        WriteValuesToUi(viewModel);
        LocalizeView();
    }

    /// <summary>
    /// Call this method when the localized captions need to be changed.
    /// These are known only at runtime.
    /// </summary>
    public void LocalizeView()
    {
        if (InvokeRequired)
        {
            BeginInvoke(new VoidNoValueDelegate(LocalizeView));
            return;
        }

        // OkButton comes from DialogView; its caption is replaced here by the translated Send
        // text.
        OkButton.Text = UiLocalizationUtilities.Translate(Localization.SendButtonText);
    }

    public bool IsInputValid()
    {
        return true;
    }

    /// <summary>
    /// May be called from any thread; the call is re-posted to the UI thread.
    /// </summary>
    public void EnableUiControls(bool enable)
    {
        if (InvokeRequired)
        {
            BeginInvoke(new VoidBoolValueDelegate(EnableUiControls), enable);
            return;
        }

        ToAddressLabel.Enabled = enable;
        ToAddressComboBox.Enabled = enable;
        SaveToAddressCheckBox.Enabled = enable;
        CcAddressLabel.Enabled = enable;
        CcAddressTextBox.Enabled = enable;
        BccAddressLabel.Enabled = enable;
        BccAddressTextBox.Enabled = enable;
        SubjectLabel.Enabled = enable;
        SubjectText.Enabled = enable;
        SendAsAttachmentCheckBox.Enabled = enable;
        OkButton.Enabled = enable;

        // Cancel and Help stay enabled whatever enable is, so the dialog can always be dismissed
        // or help opened.
        CancelDialogButton.Enabled = true;
        HelperButton.Enabled = true;
    }

    /// <summary>
    /// This method takes what is presented in the UI and puts it into the parameters.
    /// If called from a thread other than the UI thread the method returns null.
    /// </summary>
    /// <returns>A copy of the parameters read from the UI.</returns>
    public ReportEmail ReadValuesFromUi()
    {
        // Check for InvokeRequired
        if (InvokeRequired)
        {
            BeginInvoke(new ReportEmailReturnedDelegate(ReadValuesFromUi));
            return null;
        }

        // Get the saved addresses
        _viewModel.SavedToAddresses = ToAddressComboBox.GetListItems();

        // Text is trimmed, so an address of only spaces reaches the model as an empty string.
        _viewModel.ToAddress = ToAddressComboBox.Text.Trim();
        _viewModel.CcAddress = CcAddressTextBox.Text.Trim();
        _viewModel.BccAddress = BccAddressTextBox.Text.Trim();
        _viewModel.AddToSavedToAddresses = SaveToAddressCheckBox.Checked;
        _viewModel.Subject = SubjectText.Text.Trim();
        _viewModel.ContainsAttachment = SendAsAttachmentCheckBox.Checked;

        // The caller gets DeepClone's result rather than _viewModel itself.
        return (ReportEmail)_viewModel.DeepClone();
    }

    /// <summary>
    /// This method takes parameters and presents them in the UI.
    /// </summary>
    /// <param name="viewModel">parameters to show in the UI.</param>
    public void WriteValuesToUi(ReportEmail viewModel)
    {
        // Null is ignored before any thread marshalling, so nothing is posted for it.
        if (viewModel == null)
        {
            return;
        }

        // Check for InvokeRequired
        if (InvokeRequired)
        {
            BeginInvoke(new ReportEmailDelegate(WriteValuesToUi), viewModel);
            return;
        }

        // _viewModel holds DeepClone's result, which ReadValuesFromUi later fills from the
        // controls.
        _viewModel = (ReportEmail)viewModel.DeepClone();

        ToAddressComboBox.Items.Clear();

        if (_viewModel.SavedToAddresses != null)
        {
            // Populate the items in the Combo Box.
            for (var idx = 0; idx < _viewModel.SavedToAddresses.Count; idx++)
            {
                if (_viewModel.SavedToAddresses[idx] != null)
                {
                    var address = _viewModel.SavedToAddresses[idx];
                    // The key is the address's index in SavedToAddresses, so skipped nulls leave
                    // gaps: ["a", null, "b"] gives keys 0 and 2.
                    var item = new DalladexKeyValuePair<int, string>(idx, address);
                    ToAddressComboBox.Items.Add(item);
                }
            }
        }

        ToAddressComboBox.Text = _viewModel.ToAddress;
        CcAddressTextBox.Text = _viewModel.CcAddress;
        BccAddressTextBox.Text = _viewModel.BccAddress;

        SaveToAddressCheckBox.Checked = _viewModel.AddToSavedToAddresses;
        SubjectText.Text = _viewModel.Subject;
        SendAsAttachmentCheckBox.Checked = _viewModel.ContainsAttachment;

        // Writing values always ends with every control enabled.
        EnableUiControls(true);
    }

    #endregion
}
