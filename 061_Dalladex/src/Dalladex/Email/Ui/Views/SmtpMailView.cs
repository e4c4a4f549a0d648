/*
 * A Windows Forms user control, exposed to COM hosts, for editing SMTP settings held in an
 * SmtpMail model. WriteValuesToUi stores a deep clone of the model in _viewModel and fills the
 * fields. ReadValuesFromUi writes the trimmed field values back into that stored copy and returns
 * a new clone. IsInputValid and IsDataValid check the port and sender address, and turn the
 * matching labels red or black. The Detect and Send buttons call SmtpMailQueue, and WndProc
 * together with ValidationHandler raise Enter, Leave and Validating events for the COM host.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.Email;
using Microsoft.VisualBasic;
using stdole;
using Dalladex.UiLocalization;

namespace Dalladex.Email.Ui.Views
{
    /// <summary>
    /// The Guid and ComClass attributes bind the class, its interface and its events interface to
    /// the constants below. ClassInterfaceType.None means COM clients see only the declared
    /// interfaces, and ComSourceInterfaces exposes Click and DblClick as COM events.
    /// </summary>
    [Guid(ClassId)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IVb6SmtpMailViewEvents))]
    [
        ComClass(ClassId, InterfaceId, EventsId)
    ]
    public class SmtpMailView : UserControl, IVb6SmtpMailViewMembers, IDalladexViewController<SmtpMail>
    {
        /// <summary>
        /// These identifiers are used by the attributes above, so changing them changes the
        /// control's COM identity and stops hosts that registered the old values from finding it.
        /// </summary>
        public const string ClassId = "54e15b40-9293-4d66-a76b-eab9cb8fd77d";
        public const string InterfaceId = "06209774-f6ff-4709-91b6-48cf61bd955b";
        public const string EventsId = "40dadca1-db22-4447-a098-81dcc0d2984a";

        /// <summary>
        /// WndProc also calls Dispose when the host destroys the window, so this runs on that path
        /// as well as on normal disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Declarations

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and the check in
        /// Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox SmtpMailServerFrame;
        private System.Windows.Forms.Label OptionalLabel2;
        private System.Windows.Forms.Label OptionalLabel1;
        private System.Windows.Forms.TextBox PasswordText;
        private System.Windows.Forms.TextBox UserNameText;
        private System.Windows.Forms.Label PasswordLabel;
        private System.Windows.Forms.Label UserNameLabel;
        private System.Windows.Forms.Label MillisecondsLabel;
        private System.Windows.Forms.NumericUpDown TimeoutNumericUpDown;
        private System.Windows.Forms.CheckBox TlsCheckBox;
        private System.Windows.Forms.Label TlsLabel;
        private System.Windows.Forms.Label TimeoutLabel;
        private System.Windows.Forms.Label SmtpPortLabel;
        private System.Windows.Forms.TextBox SmtpPortText;
        private System.Windows.Forms.Button DetectSmtpServerButton;
        private System.Windows.Forms.Label SmtpHostNameLabel;
        private System.Windows.Forms.TextBox SmtpHostNameText;
        private System.Windows.Forms.Button SendTestEmailButton;
        private System.Windows.Forms.TextBox SendTestAddressText;
        private System.Windows.Forms.Label SendTestAddressLabel;
        private System.Windows.Forms.GroupBox SenderFrame;
        private System.Windows.Forms.TextBox ReplyToAddressText;
        private System.Windows.Forms.TextBox ReplyToNameText;
        private System.Windows.Forms.TextBox SenderAddressText;
        private System.Windows.Forms.Label ReplyToAddressLabel;
        private System.Windows.Forms.TextBox SenderNameText;
        private System.Windows.Forms.Label ReplyToNameLabel;
        private System.Windows.Forms.Label SenderAddressLabel;
        private System.Windows.Forms.Label SenderNameLabel;

        /// <summary>
        /// Set only by WriteValuesToUi, so it is null until that method runs. ReadValuesFromUi
        /// overwrites the edited fields in place, which keeps any other properties loaded from the
        /// model.
        /// </summary>
        private SmtpMail _viewModel;

        /// <summary>
        /// Layout is suspended and the NumericUpDown is put in BeginInit before properties are set,
        /// and resumed afterward, so layout and the value range are applied once. The timeout box
        /// allows 0 to 100000 milliseconds and starts at 10000, and tab order runs within each
        /// group box.
        /// </summary>
        private void InitializeComponent()
        {
            SmtpMailServerFrame = new GroupBox();
            OptionalLabel2 = new Label();
            OptionalLabel1 = new Label();
            PasswordText = new TextBox();
            UserNameText = new TextBox();
            PasswordLabel = new Label();
            UserNameLabel = new Label();
            MillisecondsLabel = new Label();
            TimeoutNumericUpDown = new NumericUpDown();
            TlsCheckBox = new CheckBox();
            TlsLabel = new Label();
            TimeoutLabel = new Label();
            SmtpPortLabel = new Label();
            SmtpPortText = new TextBox();
            DetectSmtpServerButton = new Button();
            SmtpHostNameLabel = new Label();
            SmtpHostNameText = new TextBox();
            SendTestEmailButton = new Button();
            SendTestAddressText = new TextBox();
            SendTestAddressLabel = new Label();
            SenderFrame = new GroupBox();
            ReplyToAddressText = new TextBox();
            ReplyToNameText = new TextBox();
            SenderAddressText = new TextBox();
            ReplyToAddressLabel = new Label();
            SenderNameText = new TextBox();
            ReplyToNameLabel = new Label();
            SenderAddressLabel = new Label();
            SenderNameLabel = new Label();
            SmtpMailServerFrame.SuspendLayout();
            ((ISupportInitialize)TimeoutNumericUpDown).BeginInit();
            SenderFrame.SuspendLayout();
            SuspendLayout();
            // 
            // SmtpMailServerFrame
            // 
            SmtpMailServerFrame.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            SmtpMailServerFrame.Controls.Add(OptionalLabel2);
            SmtpMailServerFrame.Controls.Add(OptionalLabel1);
            SmtpMailServerFrame.Controls.Add(PasswordText);
            SmtpMailServerFrame.Controls.Add(UserNameText);
            SmtpMailServerFrame.Controls.Add(PasswordLabel);
            SmtpMailServerFrame.Controls.Add(UserNameLabel);
            SmtpMailServerFrame.Controls.Add(MillisecondsLabel);
            SmtpMailServerFrame.Controls.Add(TimeoutNumericUpDown);
            SmtpMailServerFrame.Controls.Add(TlsCheckBox);
            SmtpMailServerFrame.Controls.Add(TlsLabel);
            SmtpMailServerFrame.Controls.Add(TimeoutLabel);
            SmtpMailServerFrame.Controls.Add(SmtpPortLabel);
            SmtpMailServerFrame.Controls.Add(SmtpPortText);
            SmtpMailServerFrame.Controls.Add(DetectSmtpServerButton);
            SmtpMailServerFrame.Controls.Add(SmtpHostNameLabel);
            SmtpMailServerFrame.Controls.Add(SmtpHostNameText);
            SmtpMailServerFrame.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SmtpMailServerFrame.Location = new Point(3, 3);
            SmtpMailServerFrame.Name = "SmtpMailServerFrame";
            SmtpMailServerFrame.Size = new Size(432, 179);
            SmtpMailServerFrame.TabIndex = 7;
            SmtpMailServerFrame.TabStop = false;
            SmtpMailServerFrame.Text = "SMTP Mail Server";
            // 
            // OptionalLabel2
            // 
            OptionalLabel2.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            OptionalLabel2.AutoSize = true;
            OptionalLabel2.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            OptionalLabel2.Location = new Point(344, 151);
            OptionalLabel2.Name = "OptionalLabel2";
            OptionalLabel2.Size = new Size(59, 15);
            OptionalLabel2.TabIndex = 32;
            OptionalLabel2.Text = "(optional)";
            // 
            // OptionalLabel1
            // 
            OptionalLabel1.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            OptionalLabel1.AutoSize = true;
            OptionalLabel1.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            OptionalLabel1.Location = new Point(344, 125);
            OptionalLabel1.Name = "OptionalLabel1";
            OptionalLabel1.Size = new Size(59, 15);
            OptionalLabel1.TabIndex = 31;
            OptionalLabel1.Text = "(optional)";
            // 
            // PasswordText
            // 
            PasswordText.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            PasswordText.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            PasswordText.Location = new Point(144, 148);
            PasswordText.Name = "PasswordText";
            PasswordText.PasswordChar = '*';
            PasswordText.Size = new Size(194, 21);
            PasswordText.TabIndex = 6;
            // 
            // UserNameText
            // 
            UserNameText.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            UserNameText.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            UserNameText.Location = new Point(144, 122);
            UserNameText.Name = "UserNameText";
            UserNameText.Size = new Size(194, 21);
            UserNameText.TabIndex = 5;
            // 
            // PasswordLabel
            // 
            PasswordLabel.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            PasswordLabel.AutoSize = true;
            PasswordLabel.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            PasswordLabel.Location = new Point(17, 151);
            PasswordLabel.Name = "PasswordLabel";
            PasswordLabel.Size = new Size(66, 15);
            PasswordLabel.TabIndex = 30;
            PasswordLabel.Text = "Password:";
            // 
            // UserNameLabel
            // 
            UserNameLabel.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            UserNameLabel.AutoSize = true;
            UserNameLabel.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            UserNameLabel.Location = new Point(17, 125);
            UserNameLabel.Name = "UserNameLabel";
            UserNameLabel.Size = new Size(69, 15);
            UserNameLabel.TabIndex = 29;
            UserNameLabel.Text = "Username:";
            // 
            // MillisecondsLabel
            // 
            MillisecondsLabel.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            MillisecondsLabel.AutoSize = true;
            MillisecondsLabel.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            MillisecondsLabel.Location = new Point(219, 77);
            MillisecondsLabel.Name = "MillisecondsLabel";
            MillisecondsLabel.Size = new Size(78, 15);
            MillisecondsLabel.TabIndex = 26;
            MillisecondsLabel.Text = "milliseconds";
            // 
            // TimeoutNumericUpDown
            // 
            TimeoutNumericUpDown.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            TimeoutNumericUpDown.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            TimeoutNumericUpDown.Location = new Point(144, 75);
            TimeoutNumericUpDown.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            TimeoutNumericUpDown.Name = "TimeoutNumericUpDown";
            TimeoutNumericUpDown.Size = new Size(72, 21);
            TimeoutNumericUpDown.TabIndex = 3;
            TimeoutNumericUpDown.Value = new decimal(new int[] { 10000, 0, 0, 0 });
            // 
            // TlsCheckBox
            // 
            TlsCheckBox.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            TlsCheckBox.AutoSize = true;
            TlsCheckBox.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            TlsCheckBox.Location = new Point(144, 101);
            TlsCheckBox.Name = "TlsCheckBox";
            TlsCheckBox.Size = new Size(15, 14);
            TlsCheckBox.TabIndex = 4;
            TlsCheckBox.UseVisualStyleBackColor = true;
            // 
            // TlsLabel
            // 
            TlsLabel.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            TlsLabel.AutoSize = true;
            TlsLabel.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            TlsLabel.Location = new Point(17, 102);
            TlsLabel.Name = "TlsLabel";
            TlsLabel.Size = new Size(32, 15);
            TlsLabel.TabIndex = 23;
            TlsLabel.Text = "TLS:";
            // 
            // TimeoutLabel
            // 
            TimeoutLabel.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            TimeoutLabel.AutoSize = true;
            TimeoutLabel.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            TimeoutLabel.Location = new Point(17, 77);
            TimeoutLabel.Name = "TimeoutLabel";
            TimeoutLabel.Size = new Size(55, 15);
            TimeoutLabel.TabIndex = 21;
            TimeoutLabel.Text = "Timeout:";
            // 
            // SmtpPortLabel
            // 
            SmtpPortLabel.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            SmtpPortLabel.AutoSize = true;
            SmtpPortLabel.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SmtpPortLabel.Location = new Point(17, 50);
            SmtpPortLabel.Name = "SmtpPortLabel";
            SmtpPortLabel.Size = new Size(67, 15);
            SmtpPortLabel.TabIndex = 19;
            SmtpPortLabel.Text = "SMTP Port:";
            // 
            // SmtpPortText
            // 
            SmtpPortText.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            SmtpPortText.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SmtpPortText.Location = new Point(144, 47);
            SmtpPortText.Name = "SmtpPortText";
            SmtpPortText.Size = new Size(72, 21);
            SmtpPortText.TabIndex = 2;
            // 
            // DetectSmtpServerButton
            // 
            DetectSmtpServerButton.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            DetectSmtpServerButton.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            DetectSmtpServerButton.Location = new Point(341, 14);
            DetectSmtpServerButton.Name = "DetectSmtpServerButton";
            DetectSmtpServerButton.Size = new Size(85, 34);
            DetectSmtpServerButton.TabIndex = 1;
            DetectSmtpServerButton.Text = "Detect";
            DetectSmtpServerButton.UseVisualStyleBackColor = true;
            DetectSmtpServerButton.Click += DetectSmtpServerButtonClick;
            // 
            // SmtpHostNameLabel
            // 
            SmtpHostNameLabel.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            SmtpHostNameLabel.AutoSize = true;
            SmtpHostNameLabel.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SmtpHostNameLabel.Location = new Point(17, 23);
            SmtpHostNameLabel.Name = "SmtpHostNameLabel";
            SmtpHostNameLabel.Size = new Size(73, 15);
            SmtpHostNameLabel.TabIndex = 17;
            SmtpHostNameLabel.Text = "Host Name:";
            // 
            // SmtpHostNameText
            // 
            SmtpHostNameText.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            SmtpHostNameText.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SmtpHostNameText.Location = new Point(144, 20);
            SmtpHostNameText.Name = "SmtpHostNameText";
            SmtpHostNameText.Size = new Size(194, 21);
            SmtpHostNameText.TabIndex = 0;
            // 
            // SendTestEmailButton
            // 
            SendTestEmailButton.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            SendTestEmailButton.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SendTestEmailButton.Location = new Point(344, 318);
            SendTestEmailButton.Name = "SendTestEmailButton";
            SendTestEmailButton.Size = new Size(85, 34);
            SendTestEmailButton.TabIndex = 10;
            SendTestEmailButton.Text = "Send";
            SendTestEmailButton.UseVisualStyleBackColor = true;
            SendTestEmailButton.Click += SendTestEmailButtonClick;
            // 
            // SendTestAddressText
            // 
            SendTestAddressText.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            SendTestAddressText.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SendTestAddressText.Location = new Point(147, 324);
            SendTestAddressText.Name = "SendTestAddressText";
            SendTestAddressText.Size = new Size(183, 21);
            SendTestAddressText.TabIndex = 9;
            // 
            // SendTestAddressLabel
            // 
            SendTestAddressLabel.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            SendTestAddressLabel.AutoSize = true;
            SendTestAddressLabel.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SendTestAddressLabel.Location = new Point(3, 328);
            SendTestAddressLabel.Name = "SendTestAddressLabel";
            SendTestAddressLabel.Size = new Size(120, 15);
            SendTestAddressLabel.TabIndex = 11;
            SendTestAddressLabel.Text = "Send Test E-mail To:";
            // 
            // SenderFrame
            // 
            SenderFrame.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            SenderFrame.Controls.Add(ReplyToAddressText);
            SenderFrame.Controls.Add(ReplyToNameText);
            SenderFrame.Controls.Add(SenderAddressText);
            SenderFrame.Controls.Add(ReplyToAddressLabel);
            SenderFrame.Controls.Add(SenderNameText);
            SenderFrame.Controls.Add(ReplyToNameLabel);
            SenderFrame.Controls.Add(SenderAddressLabel);
            SenderFrame.Controls.Add(SenderNameLabel);
            SenderFrame.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SenderFrame.Location = new Point(3, 188);
            SenderFrame.Name = "SenderFrame";
            SenderFrame.Size = new Size(432, 124);
            SenderFrame.TabIndex = 8;
            SenderFrame.TabStop = false;
            SenderFrame.Text = "Sender Information";
            // 
            // ReplyToAddressText
            // 
            ReplyToAddressText.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            ReplyToAddressText.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ReplyToAddressText.Location = new Point(144, 94);
            ReplyToAddressText.Name = "ReplyToAddressText";
            ReplyToAddressText.Size = new Size(276, 21);
            ReplyToAddressText.TabIndex = 3;
            // 
            // ReplyToNameText
            // 
            ReplyToNameText.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            ReplyToNameText.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ReplyToNameText.Location = new Point(144, 68);
            ReplyToNameText.Name = "ReplyToNameText";
            ReplyToNameText.Size = new Size(276, 21);
            ReplyToNameText.TabIndex = 2;
            // 
            // SenderAddressText
            // 
            SenderAddressText.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            SenderAddressText.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SenderAddressText.Location = new Point(144, 42);
            SenderAddressText.Name = "SenderAddressText";
            SenderAddressText.Size = new Size(276, 21);
            SenderAddressText.TabIndex = 1;
            // 
            // ReplyToAddressLabel
            // 
            ReplyToAddressLabel.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            ReplyToAddressLabel.AutoSize = true;
            ReplyToAddressLabel.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ReplyToAddressLabel.Location = new Point(17, 98);
            ReplyToAddressLabel.Name = "ReplyToAddressLabel";
            ReplyToAddressLabel.Size = new Size(105, 15);
            ReplyToAddressLabel.TabIndex = 10;
            ReplyToAddressLabel.Text = "Reply To Address:";
            // 
            // SenderNameText
            // 
            SenderNameText.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right);
            SenderNameText.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SenderNameText.Location = new Point(144, 16);
            SenderNameText.Name = "SenderNameText";
            SenderNameText.Size = new Size(276, 21);
            SenderNameText.TabIndex = 0;
            // 
            // ReplyToNameLabel
            // 
            ReplyToNameLabel.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            ReplyToNameLabel.AutoSize = true;
            ReplyToNameLabel.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            ReplyToNameLabel.Location = new Point(17, 72);
            ReplyToNameLabel.Name = "ReplyToNameLabel";
            ReplyToNameLabel.Size = new Size(94, 15);
            ReplyToNameLabel.TabIndex = 9;
            ReplyToNameLabel.Text = "Reply To Name:";
            // 
            // SenderAddressLabel
            // 
            SenderAddressLabel.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            SenderAddressLabel.AutoSize = true;
            SenderAddressLabel.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SenderAddressLabel.Location = new Point(17, 46);
            SenderAddressLabel.Name = "SenderAddressLabel";
            SenderAddressLabel.Size = new Size(87, 15);
            SenderAddressLabel.TabIndex = 8;
            SenderAddressLabel.Text = "From Address:";
            // 
            // SenderNameLabel
            // 
            SenderNameLabel.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            SenderNameLabel.AutoSize = true;
            SenderNameLabel.Font = new Font("Arial", 9.0f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            SenderNameLabel.Location = new Point(17, 20);
            SenderNameLabel.Name = "SenderNameLabel";
            SenderNameLabel.Size = new Size(76, 15);
            SenderNameLabel.TabIndex = 7;
            SenderNameLabel.Text = "From Name:";
            // 
            // SmtpMailView
            // 
            AutoScaleDimensions = new SizeF(6.0f, 13.0f);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(SmtpMailServerFrame);
            Controls.Add(SendTestEmailButton);
            Controls.Add(SendTestAddressText);
            Controls.Add(SendTestAddressLabel);
            Controls.Add(SenderFrame);
            MinimumSize = new Size(415, 350);
            Name = "SmtpMailView";
            Size = new Size(439, 354);
            SmtpMailServerFrame.ResumeLayout(false);
            SmtpMailServerFrame.PerformLayout();
            ((ISupportInitialize)TimeoutNumericUpDown).EndInit();
            SenderFrame.ResumeLayout(false);
            SenderFrame.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        //
        //	The following procedures handle COM control registration.
        //
        [ComRegisterFunction()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static void Register(Type type)
        {
            // Called when the assembly is registered for COM; the shared helper writes the
            // control's registration for the given type.
            ComRegistration.RegisterControl(type);
        }

        [ComUnregisterFunction()]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static void Unregister(Type type)
        {
            ComRegistration.UnregisterControl(type);
        }

        #endregion

        #region Events

        /// <summary>
        /// The parameterless delegates let COM events carry no arguments, and the new Click hides
        /// Control.Click so the COM event is the one exposed.
        /// </summary>
        public delegate void ClickEventHandler();

        public new event ClickEventHandler Click;

        public delegate void DblClickEventHandler();

        public event DblClickEventHandler DblClick;

        /// <summary>
        /// Forwards the base Click event to the COM-facing Click event.
        /// </summary>
        private void SmtpMailViewClick(object sender, EventArgs e)
        {
            if (Click != null) Click();
        }

        private void SmtpMailViewDblClick(object sender, EventArgs e)
        {
            if (DblClick != null) DblClick();
        }

        /// <summary>
        /// Visible and Enabled are redeclared only so they appear on the COM interface; both
        /// forward to the base properties.
        /// </summary>
        public new bool Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        public new bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        /// <summary>
        /// Colors cross the COM boundary as OLE color integers and are converted in both directions
        /// by the extension methods.
        /// </summary>
        public int ForegroundColor
        {
            get { return base.ForeColor.GetOleColorFromColor(); }
            set { base.ForeColor = value.GetColorFromOleColor(); }
        }

        public int BackgroundColor
        {
            get { return base.BackColor.GetOleColorFromColor(); }
            set { base.BackColor = value.GetColorFromOleColor(); }
        }

        public IFontDisp ControlFont
        {
            get
            {
                // The font is rebuilt in points before conversion, so the IFontDisp receives a
                // point size whatever unit the current Font uses.
                var convertedFont = new Font(this.Font.Name, this.Font.Size, this.Font.Style, GraphicsUnit.Point,
                                             this.Font.GdiCharSet);
                return convertedFont.GetIFontDispFromFont();
            }
            set { base.Font = value.GetFontFromIFontDisp(); }
        }

        public void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top)
        {
            // This functionality is not implemented.
        }

        /// <summary>
        /// Losing focus is passed to the shared HandleFocus helper.
        /// </summary>
        private void SmtpMailViewLostFocus(object sender, EventArgs e)
        {
            this.HandleFocus();
        }

        private const string BackgroundImageTitle = "Information";
        private const string BackgroundImageText = "Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.";
        #endregion

        #region Constructor
        /// <summary>
        /// InitializeComponent must run first so that LocalizeControl and the event subscriptions
        /// find the child controls. ControlAdded is subscribed afterward, so it fires only for
        /// controls added after construction.
        /// </summary>
        public SmtpMailView()
        {
            InitializeComponent();
            this.LocalizeControl();
            DoubleClick += SmtpMailViewDblClick;
            base.Click += SmtpMailViewClick;
            LostFocus += SmtpMailViewLostFocus;
            ControlAdded += SmtpMailViewControlAdded;
            
            OnCreateControl();
        }
        
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // Enter is raised by hand so the host sees focus arrive when the native window takes
            // it.
            if (m.Msg == ActiveXControlHelpers.WM_SETFOCUS)
            {
                OnEnter(System.EventArgs.Empty);
            }
            else if (m.Msg == ActiveXControlHelpers.WM_PARENTNOTIFY)
            {
                // Its WParam carries the child's mouse message. A click on a child while focus is
                // outside the control counts as entering it.
                if (m.WParam.ToInt32() == ActiveXControlHelpers.WM_LBUTTONDOWN || m.WParam.ToInt32() == ActiveXControlHelpers.WM_RBUTTONDOWN)
                {
                    if (!ContainsFocus)
                        OnEnter(System.EventArgs.Empty);
                }
            }
            else if (m.Msg == ActiveXControlHelpers.WM_DESTROY)
            {
                // When the host destroys the window the control disposes
                // itself; the checks stop Dispose running again while it is already tearing down.
                if (!IsDisposed && !Disposing)
                    Dispose();
            }
            // The base handler runs after any extra event for every message, including WM_DESTROY.
            base.WndProc(ref m);
        }

        private void SmtpMailViewControlAdded(object sender, ControlEventArgs e)
        {
            // Each added child is wired to ValidationHandler, so the child's focus changes can
            // drive this control's Leave and validation events.
            e.Control.WireUpHandlers(ValidationHandler);
        }

        /// <summary>
        /// Does nothing while focus is still on any child. Once focus leaves the whole control, it
        /// raises Leave and then, if CausesValidation is set, Validating. If a Validating handler
        /// sets Cancel, focus returns to the active child and Validated is not raised.
        /// </summary>
        internal void ValidationHandler(object sender, EventArgs e)
        {
            if (ContainsFocus)
                return;

            OnLeave(e);

            if (CausesValidation)
            {
                var ce = new CancelEventArgs();
                OnValidating(ce);

                if (ce.Cancel)
                {
                    if (ActiveControl != null)
                        ActiveControl.Focus();
                }
                else
                    OnValidated(e);
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Title and message come from SmtpMailQueue for the code. A non-empty errorMessage is
        /// appended after a blank line, and no box appears when the resulting message is empty.
        /// </summary>
        private void ShowResultMessage(SmtpResultCode resultCode, string errorMessage = "")
        {
            string title = SmtpMailQueue.GetResultTitle(resultCode);
            string message = SmtpMailQueue.GetResultMessage(resultCode);
            if (!string.IsNullOrEmpty(errorMessage))
                message += Environment.NewLine + Environment.NewLine + errorMessage;

            if (!string.IsNullOrEmpty(message))
                MessageBox.Show(message, title);
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// The wait cursor is reset on both the normal path and the exception path. An empty
        /// detection result shows MailServerDetectionFailed and leaves the host name field
        /// unchanged.
        /// </summary>
        private void DetectSmtpServerButtonClick(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                string hostName = SmtpMailQueue.DetectSmtpServer();
                Cursor.Current = Cursors.Default;

                if (string.IsNullOrEmpty(hostName))
                    ShowResultMessage(SmtpResultCode.MailServerDetectionFailed);
                else
                    SmtpHostNameText.Text = hostName;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// The steps run in order: field validation, then a non-empty test address, then building
        /// the model from the UI and sending it. Any exception resets the cursor, shows Failure
        /// with every nested exception message, and is then passed to HandleException.
        /// </summary>
        private void SendTestEmailButtonClick(object sender, EventArgs e)
        {
            try
            {
                if (!IsInputValid())
                    return;

                string sendTestAddress = SendTestAddressText.Text.Trim();
                if (string.IsNullOrEmpty(sendTestAddress))
                {
                    ShowResultMessage(SmtpResultCode.InvalidTestAddress);
                    return;
                }

                SmtpMail viewModel = ReadValuesFromUi();
                // ReadValuesFromUi returns a clone, so marking it as a test message and setting
                // its recipient leaves _viewModel untouched.
                viewModel.IsTestMessage = true;
                viewModel.ToAddress = sendTestAddress;

                string queueResult = null;
                Cursor.Current = Cursors.WaitCursor;
                SmtpResultCode resultCode = SmtpMailQueue.SendEmail(viewModel, out queueResult);
                Cursor.Current = Cursors.Default;

                ShowResultMessage(resultCode, queueResult);
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                ShowResultMessage(SmtpResultCode.Failure, ex.GetAllExceptionMessages());
                ex.HandleException();
            }
        }
        #endregion

        #region IDalladexViewController Implementation

        private delegate void SmtpMailDelegate(SmtpMail viewModel);

        /// <summary>
        /// Off the UI thread the call is queued with BeginInvoke and returns before the values are
        /// shown.
        /// </summary>
        public void InitializeUi(SmtpMail viewModel)
        {
            if (InvokeRequired)
                BeginInvoke(new SmtpMailDelegate(InitializeUi), viewModel);
            else
            {
                WriteValuesToUi(viewModel);
                LocalizeView();
            }
        }

        public void LocalizeView()
        {
        }

        /// <summary>
        /// An empty host name counts as valid, with no checks and no label changes. Otherwise both
        /// the port and the sender address are checked, so each label is updated in the same call.
        /// For example, a host of "mail" with both fields rejected turns both labels red and
        /// returns false.
        /// </summary>
        public bool IsInputValid()
        {
            bool result = true;
            if (InvokeRequired)
            {
                BeginInvoke(new BoolNoValueDelegate(IsInputValid));
                return true;
            }

            string hostName = SmtpHostNameText.Text.Trim();
            if (string.IsNullOrEmpty(hostName))
                return true;

            string smtpPort = SmtpPortText.Text.Trim();
            if (!SmtpMailQueue.IsValidPort(smtpPort))
            {
                result = false;
                SmtpPortLabel.ForeColor = Color.Red;
            }
            else
                SmtpPortLabel.ForeColor = Color.Black;

            if (!SmtpMailQueue.IsValidEmail(SenderAddressText.Text.Trim()))
            {
                result = false;
                SenderAddressLabel.ForeColor = Color.Red;
            }
            else
                SenderAddressLabel.ForeColor = Color.Black;

            return result;
        }

        /// <summary>
        /// Applies the same rules as IsInputValid to a model instead of the text boxes, with the
        /// port formatted in the invariant culture. It sets label colors without marshaling, so it
        /// must be called on the UI thread.
        /// </summary>
        public bool IsDataValid(SmtpMail viewModel)
        {
            bool result = true;

            if (string.IsNullOrEmpty(viewModel.HostName.Trim()))
                return true;

            if (!SmtpMailQueue.IsValidPort(viewModel.Port.ToString(CultureInfo.InvariantCulture).Trim()))
            {
                SmtpPortLabel.ForeColor = Color.Red;
                result = false;
            }
            else
                SmtpPortLabel.ForeColor = Color.Black;

            if (!SmtpMailQueue.IsValidEmail(viewModel.FromAddress.Trim()))
            {
                SenderAddressLabel.ForeColor = Color.Red;
                result = false;
            }
            else
                SenderAddressLabel.ForeColor = Color.Black;

            return result;
        }

        /// <summary>
        /// Sets the group boxes and every child control to the same state, and also marshals to the
        /// UI thread when needed.
        /// </summary>
        public void EnableUiControls(bool enable)
        {
            if (InvokeRequired)
                BeginInvoke(new VoidBoolValueDelegate(EnableUiControls), enable);
            else
            {
                SmtpMailServerFrame.Enabled = enable;
                SmtpHostNameLabel.Enabled = enable;
                SmtpHostNameText.Enabled = enable;
                TimeoutLabel.Enabled = enable;
                TimeoutNumericUpDown.Enabled = enable;
                MillisecondsLabel.Enabled = enable;
                TlsLabel.Enabled = enable;
                TlsCheckBox.Enabled = enable;
                UserNameLabel.Enabled = enable;
                UserNameText.Enabled = enable;
                PasswordLabel.Enabled = enable;
                PasswordText.Enabled = enable;
                OptionalLabel1.Enabled = enable;
                OptionalLabel2.Enabled = enable;
                DetectSmtpServerButton.Enabled = enable;

                SenderFrame.Enabled = enable;
                SenderNameLabel.Enabled = enable;
                SenderNameText.Enabled = enable;
                SenderAddressLabel.Enabled = enable;
                SenderAddressText.Enabled = enable;
                ReplyToNameLabel.Enabled = enable;
                ReplyToNameText.Enabled = enable;
                ReplyToAddressLabel.Enabled = enable;
                ReplyToAddressText.Enabled = enable;

                SendTestAddressLabel.Enabled = enable;
                SendTestAddressText.Enabled = enable;
                SendTestEmailButton.Enabled = enable;
            }
        }

        private delegate SmtpMail SmtpMailReturnedDelegate();

        /// <summary>
        /// WriteValuesToUi must have run first, because this method writes into _viewModel. Off the
        /// UI thread it queues itself and returns null, and any exception goes to HandleException
        /// and also yields null. The timeout is converted from the control's decimal value to an
        /// int.
        /// </summary>
        public SmtpMail ReadValuesFromUi()
        {
            try
            {
                if (InvokeRequired)
                {
                    BeginInvoke(new SmtpMailReturnedDelegate(ReadValuesFromUi));
                    return null;
                } //else...

                int port = SmtpMailQueue.ConvertPortNumber(SmtpPortText.Text.Trim());

                _viewModel.HostName = SmtpHostNameText.Text.Trim();
                _viewModel.Port = port;
                _viewModel.UserName = UserNameText.Text.Trim();
                // A password is kept only alongside a user name: with an empty user name and
                // "secret" in the password box, Password becomes empty.
                _viewModel.Password = string.IsNullOrEmpty(_viewModel.UserName) ? string.Empty : PasswordText.Text.Trim();
                _viewModel.Timeout = Convert.ToInt32(TimeoutNumericUpDown.Value);
                _viewModel.Tls = TlsCheckBox.Checked;
                _viewModel.FromName = SenderNameText.Text.Trim();
                _viewModel.FromAddress = SenderAddressText.Text.Trim();
                _viewModel.ReplyToName = ReplyToNameText.Text.Trim();
                _viewModel.ReplyToAddress = ReplyToAddressText.Text.Trim();

                return _viewModel.DeepClone();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
            return null;
        }

        /// <summary>
        /// A null model is ignored. A clone is stored, so later changes to the caller's object do
        /// not reach the view. Setting the timeout throws ArgumentOutOfRangeException if the
        /// model's value is outside 0 to 100000.
        /// </summary>
        public void WriteValuesToUi(SmtpMail viewModel)
        {
            if (viewModel == null)
                return;

            if (InvokeRequired)
            {
                BeginInvoke(new SmtpMailDelegate(WriteValuesToUi), viewModel);
                return;
            } //else...

            _viewModel = viewModel.DeepClone();

            SmtpHostNameText.Text = _viewModel.HostName;
            SmtpPortText.Text = _viewModel.Port.ToString(CultureInfo.InvariantCulture);
            TimeoutNumericUpDown.Value = _viewModel.Timeout;
            TlsCheckBox.Checked = _viewModel.Tls;
            UserNameText.Text = _viewModel.UserName;
            PasswordText.Text = _viewModel.Password;
            SenderNameText.Text = _viewModel.FromName;
            SenderAddressText.Text = _viewModel.FromAddress;
            ReplyToNameText.Text = _viewModel.ReplyToName;
            ReplyToAddressText.Text = _viewModel.ReplyToAddress;
        }
        #endregion
    }
}
