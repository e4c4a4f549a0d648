/*
 * Hosts a Windows Forms user control on VB6 forms as an ActiveX control. Register and Unregister
 * hook COM registration, and colours and the background picture are converted through
 * ActiveXControlHelpers. Initialize fills the combo from id/name pairs while a flag keeps that
 * fill from raising CardSourceSelectionChanged, so only a user's choice is raised. Tab and
 * Shift+Tab at the control's edges become MoveFocus. WndProc handles the focus and destroy window
 * messages.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using SyneRa;
using SyneRa.Exceptions;
using stdole;

namespace Dalladex.Desktop.Common.Views
{
    /// <summary>
    /// A card-source chooser for VB6 forms: a caption, the list of card sources (token = id, value
    /// = name) and a button for the card source's properties. A new choice is raised as
    /// CardSourceSelectionChanged, the button as ShowPropertiesDialog.
    /// </summary>
    [ComSourceInterfaces(typeof(IVb6CardSourceComboBoxEvents))]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid(ClassId)]
    [Microsoft.VisualBasic.ComClass(ClassId, InterfaceId, EventsId)]
    public class CardSourceComboBox : UserControl, IVb6CardSourceComboBoxMembers
    {
        /// <summary>
        /// These ids are the COM identities given to Guid and ComClass, and registered clients look
        /// the control up by them.
        /// </summary>
        public const string ClassId = "ddbd8d6b-1adc-4bcc-9405-08aae0fcb2ed";
        public const string InterfaceId = "b967b5f0-01b6-4cc7-ae64-3d298b6dd2bf";
        public const string EventsId = "26faec84-0147-415d-b15b-4e9dab02ce37";

        public delegate void MoveFocusEventHandler(bool moveForward);
        public delegate void ShowPropertiesDialogEventHandler();
        public delegate void CardSourceSelectionChangedEventHandler(int cardSourceId);

        public event MoveFocusEventHandler MoveFocus;
        public event ShowPropertiesDialogEventHandler ShowPropertiesDialog;
        public event CardSourceSelectionChangedEventHandler CardSourceSelectionChanged;

        private Label _captionLabel;
        private ComboBox _cardSourceComboBox;
        private Button _propertiesButton;
        /// <summary>
        /// This flag is set in Initialize's try block and cleared in its finally, even when an
        /// exception is handled. That way, clearing and selecting items from code raises no
        /// CardSourceSelectionChanged.
        /// </summary>
        private bool _isInitializing;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComRegisterFunction]
        private static void Register(Type type)
        {
            ComRegistration.RegisterControl(type);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComUnregisterFunction]
        private static void Unregister(Type type)
        {
            ComRegistration.UnregisterControl(type);
        }

        public CardSourceComboBox()
        {
            InitializeComponent();
            LostFocus += (sender, e) => ActiveXControlHelpers.HandleFocus(this);
        }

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
        /// The colour crosses COM as an OLE colour integer and is converted to and from ForeColor
        /// on each get and set.
        /// </summary>
        public int ForegroundColor
        {
            get { return ActiveXControlHelpers.GetOleColorFromColor(ForeColor); }
            set { ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
        }

        public int BackgroundColor
        {
            get { return ActiveXControlHelpers.GetOleColorFromColor(BackColor); }
            set { BackColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
        }

        /// <summary>
        /// The part of the form's picture behind the control, so that it blends with the form.
        /// </summary>
        public void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top)
        {
            try
            {
                // The picture region is sized to the control's current Width and Height. Errors
                // are handled here and not rethrown.
                BackgroundImage = ActiveXControlHelpers.GetPictureRegion(pictureDisp, left, top, Width, Height);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        public void Initialize(string caption, TokenValueDictionary cardSources, int selectedCardSourceId, bool showPropertiesButton)
        {
            try
            {
                _isInitializing = true;
                _captionLabel.Text = caption;
                _cardSourceComboBox.Items.Clear();
                if (cardSources != null)
                {
                    foreach (var cardSource in cardSources)
                    {
                        int id;
                        // A token that isn't an invariant-culture integer is skipped, so "12"
                        // becomes id 12 while "abc" or "1.5" is left out.
                        if (int.TryParse(cardSource.Key, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
                        {
                            _cardSourceComboBox.Items.Add(new DalladexKeyValuePair<int, string>(id, cardSource.Value));
                        }
                    }
                }
                // The selection is made only after the list is refilled, so the id is matched
                // against the new items.
                Extensions.ComboBoxExtensions.SelectItemByKey(_cardSourceComboBox, selectedCardSourceId);
                ShowPropertiesButton(showPropertiesButton);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
            finally
            {
                _isInitializing = false;
            }
        }

        public void ShowPropertiesButton(bool show)
        {
            _propertiesButton.Visible = show;
        }

        private void CardSourceComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            var cardSource = _cardSourceComboBox.SelectedItem as DalladexKeyValuePair<int, string>;
            if (_isInitializing || cardSource == null)
            {
                return;
            }
            CardSourceSelectionChanged?.Invoke(cardSource.Key);
        }

        /// <summary>
        /// Tab past the last control, or Shift+Tab before the first, hands focus back to VB6.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Tab)
            {
                var moveForward = (keyData & Keys.Shift) != Keys.Shift;
                // Forward, the edge is the properties button when it is visible and otherwise the
                // combo. Backward, it is always the combo, the first tab stop, since a label takes
                // no focus. For example, Tab on a visible button raises MoveFocus(true) and
                // consumes the key.
                var edge = moveForward ? (_propertiesButton.Visible ? (Control)_propertiesButton : _cardSourceComboBox) : _cardSourceComboBox;
                // With no MoveFocus handler, the key goes on to normal tab handling inside the
                // control.
                if (edge.Focused && MoveFocus != null)
                {
                    MoveFocus(moveForward);
                    return true;
                }
            }
            return base.ProcessDialogKey(keyData);
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == ActiveXControlHelpers.WM_SETFOCUS)
            {
                OnEnter(EventArgs.Empty);
            }
            else if (m.Msg == ActiveXControlHelpers.WM_DESTROY && !IsDisposed && !Disposing)
            {
                Dispose();
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Builds the three child controls and wires their events. The Fill combo is added first,
        /// so it is docked last and takes the width that the label and button leave.
        /// </summary>
        private void InitializeComponent()
        {
            _captionLabel = new Label { AutoSize = true, Dock = DockStyle.Left, TextAlign = System.Drawing.ContentAlignment.MiddleLeft, Name = "_captionLabel" };
            _cardSourceComboBox = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList, TabIndex = 0, Name = "_cardSourceComboBox" };
            _propertiesButton = new Button { Dock = DockStyle.Right, Width = 28, Text = "...", TabIndex = 1, Name = "_propertiesButton" };
            _cardSourceComboBox.SelectedIndexChanged += CardSourceComboBoxSelectedIndexChanged;
            _propertiesButton.Click += (sender, e) => ShowPropertiesDialog?.Invoke();

            SuspendLayout();
            Controls.Add(_cardSourceComboBox);
            Controls.Add(_propertiesButton);
            Controls.Add(_captionLabel);
            Name = "CardSourceComboBox";
            Size = new System.Drawing.Size(260, 24);
            ResumeLayout(false);
        }
    }
}
