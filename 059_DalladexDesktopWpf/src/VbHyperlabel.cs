/*
 * Hosts the WPF Hyperlabel in a COM-registered Windows Forms UserControl, following the same
 * pattern as Vb6DateTimePicker: an ElementHost fills the control, WndProc and the Enter handler
 * push focus inward, and a Tab at either edge raises MoveFocus. It also relays the Hyperlabel's
 * click and checkbox toggle as COM events and exposes its text, check state and visibility flags
 * as pass-through properties.
 */
using System;
using System.Windows.Forms;
using Dalladex.Desktop.Common;
using SyneRa.Exceptions;
using Dalladex.Desktop.Wpf.Views;
using System.Runtime.InteropServices;
using System.Windows.Input;

namespace Dalladex.Desktop.Wpf
{
    /// <summary>
    /// No class interface is generated; COM callers see IVbHyperlabelMembers and the events of
    /// IVbHyperlabelEvents.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid(ClassId)]
    [ComSourceInterfaces("Dalladex.Desktop.Wpf.IVbHyperlabelEvents")]
    [Microsoft.VisualBasic.ComClass(ClassId, InterfaceId, EventsId)]
    public class VbHyperlabel : UserControl, IVbHyperlabelMembers
    {
        #region GUIDs

        /// <summary>
        /// These are the COM identities of the class, its interface and its event interface;
        /// changing one makes the control a different COM type.
        /// </summary>
        public const string ClassId = "5da79ae1-5076-4e3e-b654-9db6baaa0c7c";
        public const string InterfaceId = "71061e33-c231-4dd1-a987-45e236d412ae";
        public const string EventsId = "1f6f564b-f8e6-4a5b-8d88-db8518cee987";

        #endregion
        #region Window Messages

        /// <summary>
        /// The button-down codes are compared only with the WParam of WmParentNotify, never as
        /// messages of their own.
        /// </summary>
        private const int WmDestroy = 0x0002;
        private const int WmSetFocus = 0x0007;
        private const int WmParentNotify = 0x0210;
        private const int WmLButtonDown = 0x0201;
        private const int WmRButtonDown = 0x0204;

        #endregion
        #region  Events
        /// <summary>
        /// MoveFocus passes true for Tab and false for Shift+Tab, while HyperlinkClicked and
        /// CheckboxToggled carry no arguments.
        /// </summary>
        public delegate void MoveFocusEventHandler(bool moveForward);
        public event MoveFocusEventHandler MoveFocus;
        public delegate void ClickedEventHandler();
        public event ClickedEventHandler HyperlinkClicked;

        /// <summary>
        /// Called by the Hyperlabel's OnClick, this raises HyperlinkClicked only when there is a
        /// subscriber, since invoking a null delegate would throw.
        /// </summary>
        private void OnHyperlinkClicked()
        {
            if (HyperlinkClicked != null)
            {
                HyperlinkClicked();
            }
        }

        public delegate void ToggleEventHandler();
        public event ToggleEventHandler CheckboxToggled;

        private void OnCheckboxToggled()
        {
            if (CheckboxToggled != null)
            {
                CheckboxToggled();
            }
        }


        #endregion
        #region Setup

        /// <summary>
        /// COM registration hooks; ComRegistration writes or removes the control's entries when the
        /// assembly is registered or unregistered.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [ComRegisterFunction]
        static void Register(Type type)
        {
            ComRegistration.RegisterControl(type);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [ComUnregisterFunction]
        static void Unregister(Type type)
        {
            ComRegistration.UnregisterControl(type);
        }
        /// <summary>
        /// Takes over Tab only at the edges of the Hyperlabel's inner focus order. For example, Tab
        /// while its last control has focus raises MoveFocus(true) and marks the key handled, while
        /// a Tab in the middle passes through.
        /// </summary>
        private void TabHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key != System.Windows.Input.Key.Tab)
                    return;
                

                var wpfControl = sender as IVb6CompatWpfControl;

                if (wpfControl == null)
                    return;

                var shiftDown = ModifierKeys.HasFlag(Keys.Shift);

                
                if ((shiftDown && wpfControl.DoesFirstControlHaveFocus()) || (!shiftDown && wpfControl.DoesLastControlHaveFocus()))
                {
                    if (MoveFocus != null)
                    {
                        MoveFocus(!ModifierKeys.HasFlag(Keys.Shift));
                    }
                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                exception.HandleException();
            }
        }

        #endregion
        #region Properties

        public new bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
            }
        }
        /// <summary>
        /// The setter changes both the container and the Hyperlabel's IsEnabled so that the WPF
        /// content follows, while the getter reports only the container.
        /// </summary>
        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
                hyperlabel.IsEnabled = value;
            }
        }
        /// <summary>
        /// Colors travel as OLE integers and apply only to the WinForms container.
        /// </summary>
        public int ForegroundColor
        {
            get
            {
                return base.ForeColor.GetOleColorFromColor();
            }
            set
            {
                base.ForeColor = value.GetColorFromOleColor();
            }
        }
        public int BackgroundColor
        {
            get
            {
                return base.BackColor.GetOleColorFromColor();
            }
            set
            {
                base.BackColor = value.GetColorFromOleColor();
            }
        }
        /// <summary>
        /// Each get returns a newly built Font in points, converted to IFontDisp.
        /// </summary>
        public stdole.IFontDisp ControlFont
        {
            get
            {
                return (new System.Drawing.Font(base.Font.Name, base.Font.Size, base.Font.Style, System.Drawing.GraphicsUnit.Point, base.Font.GdiCharSet)).GetIFontDispFromFont();
            }
            set
            {
                base.Font = value.GetFontFromIFontDisp();
            }
        }
        /// <summary>
        /// These properties keep no state of their own; each one reads and writes the matching
        /// member of the hosted Hyperlabel.
        /// </summary>
        public string HyperlabelText
        {
            get
            {
                return hyperlabel.Text;
            }
            set
            {
                hyperlabel.Text = value;
            }
        }

        public bool Checked
        {
            get
            {
                return hyperlabel.Checked;
            }
            set
            {
                hyperlabel.Checked = value;
            }
        }

        public bool ShowHyperlink
        {
            get
            {
                return hyperlabel.ShowHyperlink;
            }
            set
            {
                hyperlabel.ShowHyperlink = value;
            }
        }

        public bool ShowCheckbox
        {
            get
            {
                return hyperlabel.ShowCheckbox;
            }
            set
            {
                hyperlabel.ShowCheckbox = value;
            }
        }

        public bool IsCheckboxEnabled
        {
            get
            {
                return hyperlabel.IsCheckboxEnabled;
            }
            set
            {
                hyperlabel.IsCheckboxEnabled = value;
            }
        }
        #endregion
        #region Constructor
        /// <summary>
        /// OnCreateControl is called here so that the Hyperlabel handlers are in place right after
        /// construction.
        /// </summary>
        public VbHyperlabel()
        {
            InitializeComponent();
            Enter += VbHyperlabelEnter;
            OnCreateControl();
        }
        /// <summary>
        /// Focus and child button presses while focus is outside raise Enter, and WM_DESTROY
        /// disposes the control once; every message still reaches base.WndProc.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WmSetFocus)
                this.OnEnter(EventArgs.Empty);

            if (m.Msg == WmParentNotify)
            {
                if (m.WParam.ToInt32() == WmLButtonDown || m.WParam.ToInt32() == WmRButtonDown)
                {
                    if (!ContainsFocus)
                        this.OnEnter(EventArgs.Empty);
                }
            }

            if (m.Msg == WmDestroy && !IsDisposed && !Disposing)
            {
                Dispose();
            }

            base.WndProc(ref m);
        }

        #endregion
        #region Overrides
        /// <summary>
        /// This runs from the constructor and again when WinForms creates the handle, so each
        /// handler is removed before it is added. That keeps every handler subscribed once, so a
        /// single click raises HyperlinkClicked only once.
        /// </summary>
        protected override void OnCreateControl()
        {
            try
            {
                base.OnCreateControl();
                hyperlabel.KeyDown -= TabHandler;
                hyperlabel.OnClick -= OnHyperlinkClicked;
                hyperlabel.OnCheckboxToggled -= OnCheckboxToggled;

                hyperlabel.KeyDown += TabHandler;
                hyperlabel.OnClick += OnHyperlinkClicked;
                hyperlabel.OnCheckboxToggled += OnCheckboxToggled;
            }
            catch (Exception exception)
            {
                exception.HandleException();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Methods
        /// <summary>
        /// With no background image configured, the picture is ignored and both the container and
        /// the Hyperlabel take the workstation background color. Otherwise the Hyperlabel gets an
        /// image brush built from the picture, the offsets and this control's size.
        /// </summary>
        public void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top)
        {
            try
            {
                if (!Dalladex.WorkstationTaskSettings.ActiveWorkstationSettings.Instance().AppearanceOptions.IsBackgroundImageAvailable())
                {
                    BackgroundColor = Dalladex.WorkstationTaskSettings.ActiveWorkstationSettings.Instance().AppearanceOptions.BackgroundColor;
                    hyperlabel.Background = Dalladex.WorkstationTaskSettings.ActiveWorkstationSettings.Instance().AppearanceOptions.GetBackgroundColorBrush();
                    return;
                }

                hyperlabel.Background = this.CreateGraphics().PictureDispToImageBrush(pictureDisp, left, top, this.Width, this.Height);
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        /// <summary>
        /// The error flag is passed straight to the Hyperlabel.
        /// </summary>
        public void SetErrorState(bool error)
        {
            hyperlabel.SetErrorState(error);
        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Moves focus from the container to its first child, or to its last child when Shift is
        /// held; either way it lands on elementHost1.
        /// </summary>
        private void VbHyperlabelEnter(object sender, EventArgs e)
        {
            try
            {
                SelectNextControl(this, !ModifierKeys.HasFlag(Keys.Shift), false, true, false);
            }
            catch (Exception exception)
            {
                exception.HandleException();
            }
        }

        #endregion
        #region Designer

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private Hyperlabel hyperlabel;

        /// <summary>
        /// Uses Arial 9pt with AutoScaleMode None, so the 218 by 23 size is not rescaled by font;
        /// the ElementHost fills the control and holds the Hyperlabel.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.hyperlabel = new Hyperlabel();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(218, 23);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.hyperlabel;
            // 
            // VbHyperlabel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.elementHost1);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "VbHyperlabel";
            this.Size = new System.Drawing.Size(218, 23);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
