/*
 * Confirmation dialog that warns the destination data will be deleted. The Transfer Data button is
 * enabled only while the text box holds the translated word YES. Both buttons simply close the
 * form, and the DialogResult set on each button tells the caller which one was pressed.
 */
using System;
using System.Windows.Forms;
using Dalladex.Desktop.Common.Views;
using Dalladex.UiLocalization;

namespace Dalladex.Database.RaldaVia.Views
{
    public interface IDbTransferView
    {
        bool ValidateView();
    }

    public partial class TransferConfirmationView : Form,IView
    {
        public TransferConfirmationView()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeForm(this);
        }


        #region IView Members
        public void Init()
        {
            // Disables the button again, so any text typed before Init cannot leave it enabled.
            TransferDataButton.Enabled = false;

            LocalizeView();
            
            YesTextbox.Focus();
        }

        public void LocalizeView()
        {
            Text = "Warning - Data May Be Lost";

            InstructionsLabel.Text = ("The data transfer process will DELETE ALL EXISTING DATA on the Destination " +
                                    "Dalladex Server before transferring the data from the Internal Dalladex Server. " +
                                    "Are you sure you want to proceed?").Translate();

            YesLabel.Text = "Type YES to continue:".Translate();

            TransferDataButton.Text = "Transfer Data".Translate();
            cancelButton.Text = "Cancel".Translate();

        }

        public void EnableControls(bool enable)
        {
        }
        #endregion



	#region Events
	private void YesTextboxTextChanged(object sender, EventArgs e)
	{
		// Needs an exact, case-sensitive match with the translated "YES". Typing "yes" keeps the
		// button disabled, and a localized UI expects the translated word.
		TransferDataButton.Enabled = YesTextbox.Text == ("YES").Translate();
	}

	private void TransferDataButtonClick(object sender, EventArgs e)
	{
		Close();
	}

	private void CancelButtonClick(object sender, EventArgs e)
	{
            Close();
	}

	#endregion
    }
}
