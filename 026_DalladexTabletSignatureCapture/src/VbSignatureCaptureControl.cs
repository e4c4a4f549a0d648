/*
 * Exposes the signature canvas to COM/VB6 hosts as an ActiveX-style WinForms UserControl. An
 * ElementHost docked to fill the control hosts the WPF SignatureCaptureControl. COM clients call
 * members through IVb6VbSignatureCaptureControlMembers and receive Click and DblClick through the
 * dispatch events interface, which the class raises from the matching WinForms events. WndProc
 * turns focus and child mouse messages into Enter and turns WM_DESTROY into disposal. Child
 * controls added after construction get ValidationHandler, so Leave and validation fire only when
 * focus leaves the whole control. The signature methods forward to the hosted control and report
 * errors through HandleException.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;

namespace Dalladex.TabletSignatureCapture
{
    /// <summary>
    /// This GUID is the same value as InterfaceId, and the events interface GUID is the same value
    /// as EventsId, so the ComClass attribute and the interface attributes name the same
    /// interfaces.
    /// </summary>
    [Guid("f914d48d-0a41-4867-9a7e-32cbd7df28cb")]
    [ComVisible(true)]
    public interface IVb6VbSignatureCaptureControlMembers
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
        void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top);
        bool IsSignaturePresent();
        void SaveSignature(string fileName);
        void ClearSignature();
    }

    [Guid("25ef9bcf-e348-4f11-b03b-37eaadcb8238")]
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVb6VbSignatureCaptureControlEvents
    {
        /// <summary>
        /// COM event sinks call these handlers by DispId, so these numbers have to stay as they are
        /// for existing clients.
        /// </summary>
        [DispId(1)]
        void Click();
        [DispId(2)]
        void DblClick();
    }

    
    [Guid(VbSignatureCaptureControl.ClassId)]
    [ClassInterface(ClassInterfaceType.None)]
    [Microsoft.VisualBasic.ComClass(VbSignatureCaptureControl.ClassId, VbSignatureCaptureControl.InterfaceId, VbSignatureCaptureControl.EventsId)]
    [ComSourceInterfaces("Dalladex.TabletSignatureCapture.IVb6VbSignatureCaptureControlEvents")]
    public class VbSignatureCaptureControl : UserControl, IVb6VbSignatureCaptureControlMembers
    {
        private const string BackgroundImageTitle = "Information";
        private const string BackgroundImageText = "Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.";

        public delegate void ClickEventHandler();
        public delegate void DblClickEventHandler();

        /// <summary>
        /// ClassId is also the class's Guid attribute, so changing one of them without the other
        /// makes the COM class identity disagree.
        /// </summary>
        public const string ClassId = "2726ed92-70e3-4443-878d-92c020f582f4";
        public const string InterfaceId = "f914d48d-0a41-4867-9a7e-32cbd7df28cb";
        public const string EventsId = "25ef9bcf-e348-4f11-b03b-37eaadcb8238";

        private IContainer components;
        private ElementHost elementHost1;
        private SignatureCaptureControl signatureCaptureControl1;

        /// <summary>
        /// The new keyword hides Control.Click so the COM event can have a parameterless signature.
        /// The base Click is still subscribed in the constructor, and it raises this event.
        /// </summary>
        public new event ClickEventHandler Click;
        public event DblClickEventHandler DblClick;

        /// <summary>
        /// Runs when the assembly is registered for COM. Control-specific registration is handed to
        /// ComRegistration.
        /// </summary>
        [ComRegisterFunction]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static void Register(Type type)
        {
            ComRegistration.RegisterControl(type);
        }

        [ComUnregisterFunction]
        [EditorBrowsable(EditorBrowsableState.Never)]
        private static void Unregister(Type type)
        {
            ComRegistration.UnregisterControl(type);
        }

        private void VbSignatureCaptureControlClick(object sender, EventArgs e)
        {
            // The event is null when no COM sink or managed handler is attached, so raising is
            // skipped.
            if (Click != null)
            {
                Click();
            }
        }

        private void VbSignatureCaptureControlDblClick(object sender, EventArgs e)
        {
            if (DblClick != null)
            {
                DblClick();
            }
        }

        /// <summary>
        /// Visible and Enabled are redeclared so the interface members map to them, while the
        /// values stay on the base control.
        /// </summary>
        public new bool Visible { get { return base.Visible; } set { base.Visible = value; } }

        public new bool Enabled { get { return base.Enabled; } set { base.Enabled = value; } }

        public int ForegroundColor
        {
            // COM works with OLE color integers, so each access converts to or from the WinForms
            // Color.
            get { return ActiveXControlHelpers.GetOleColorFromColor(ForeColor); }
            set { ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
        }

        public int BackgroundColor
        {
            get { return ActiveXControlHelpers.GetOleColorFromColor(BackColor); }
            set { BackColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
        }

        public stdole.IFontDisp ControlFont
        {
            get
            {
                // A new Font is built in points from the current font's name, size, style and
                // charset before it is converted to IFontDisp.
                return ActiveXControlHelpers.GetIFontDispFromFont(new Font(Font.Name, Font.Size, Font.Style, GraphicsUnit.Point, Font.GdiCharSet));
            }
            set
            {
                Font = ActiveXControlHelpers.GetFontFromIFontDisp(value);
            }
        }

        public void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top)
        {
        }

        private void VbSignatureCaptureControlLostFocus(object sender, EventArgs e)
        {
            ActiveXControlHelpers.HandleFocus(this);
        }

        public VbSignatureCaptureControl()
        {
            InitializeComponent();
            // These handlers are attached after InitializeComponent. elementHost1 has already been
            // added by then, so ControlAdded only sees controls added later.
            DoubleClick += VbSignatureCaptureControlDblClick;
            base.Click += VbSignatureCaptureControlClick;
            LostFocus += VbSignatureCaptureControlLostFocus;
            ControlAdded += VbSignatureCaptureControlControlAdded;
            OnCreateControl();
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // WM_SETFOCUS raises Enter directly, because the host's focus handling may not raise
            // it for an interop control.
            if (m.Msg == ActiveXControlHelpers.WM_SETFOCUS)
            {
                OnEnter(EventArgs.Empty);
            }
            else if (m.Msg == ActiveXControlHelpers.WM_PARENTNOTIFY)
            {
                // A left or right button press reported from a child raises Enter only when focus
                // is not already inside this control.
                if (m.WParam.ToInt32() == ActiveXControlHelpers.WM_LBUTTONDOWN || m.WParam.ToInt32() == ActiveXControlHelpers.WM_RBUTTONDOWN)
                {
                    if (!ContainsFocus)
                    {
                        OnEnter(EventArgs.Empty);
                    }
                }
            }
            else if (m.Msg == ActiveXControlHelpers.WM_DESTROY)
            {
                // The checks stop Dispose from being entered again when the window is destroyed
                // during disposal.
                if (!IsDisposed && !Disposing)
                {
                    Dispose();
                }
            }

            // Every message, handled or not, still reaches the base window procedure.
            base.WndProc(ref m);
        }

        private void VbSignatureCaptureControlControlAdded(object sender, ControlEventArgs e)
        {
            ActiveXControlHelpers.WireUpHandlers(e.Control, ValidationHandler);
        }

        internal void ValidationHandler(object sender, EventArgs e)
        {
            // Focus that has only moved between children inside this control does not count as
            // leaving, so nothing fires.
            if (ContainsFocus)
            {
                return;
            }

            OnLeave(e);

            if (CausesValidation)
            {
                var ce = new CancelEventArgs();
                OnValidating(ce);
                // A cancelled validation sends focus back to the active child and skips Validated.
                if (ce.Cancel && ActiveControl != null)
                {
                    ActiveControl.Focus();
                    return;
                }
                OnValidated(e);
            }
        }

        #region Interop methods

        public bool IsSignaturePresent()
        {
            try
            {
                return signatureCaptureControl1.IsSignaturePresent();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                // On error the caller gets false, the same result as an empty canvas.
                return false;
            }
        }

        public void SaveSignature(string fileName)
        {
            try
            {
                signatureCaptureControl1.SaveSignature(fileName);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        public void ClearSignature()
        {
            try
            {
                signatureCaptureControl1.ClearSignature();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // The designer components container is disposed only on an explicit managed dispose,
            // not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.signatureCaptureControl1 = new Dalladex.TabletSignatureCapture.SignatureCaptureControl();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(353, 150);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.signatureCaptureControl1;
            // 
            // VbSignatureCaptureControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Name = "VbSignatureCaptureControl";
            this.Size = new System.Drawing.Size(353, 150);
            this.ResumeLayout(false);

        }
    }
}
