/*
 * Wraps a WPF TopazSigNdaControl in a Windows Forms UserControl, hosted through an ElementHost,
 * and exposes it to COM as an ActiveX-style control. Calls from the COM client, such as
 * Initialize, ShowNda, ResetPad, signature checks and saving, are passed straight to the hosted
 * control. Its ExecuteNdaDone and ExecuteSignatureDone notifications come back out as
 * parameterless events on this class. Enter, Leave and validation are raised by hand from window
 * messages and child-control handlers, and colors cross the COM boundary as OLE color integers.
 */
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.WorkstationDevices.Views;
using Microsoft.VisualBasic;
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Dalladex.WorkstationDevices;
using Dalladex.WorkstationDevices.Interop;
using IComponent = System.ComponentModel.IComponent;

namespace Dalladex.WorkstationDevices.Interop
{
    /// <summary>
    /// The three ComClass identifiers are the same strings as ClassId, InterfaceId and EventsId
    /// below, and Guid repeats the class id. ComSourceInterfaces names the events interface that
    /// COM clients sink, so all of these must be changed together.
    /// </summary>
    [ComClass("608ab57a-c898-4d19-8deb-d4c4f4b82389", "95ed7394-2027-4638-b6be-3461548b87c7", "a2359134-31f5-496c-a218-d88b91604f27")]
    [Guid("608ab57a-c898-4d19-8deb-d4c4f4b82389")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("Dalladex.WorkstationDevices.Interop.IVb6VbTopazSigNdaControlEvents")]
    public class VbTopazSigNdaControl : UserControl, IVb6VbTopazSigNdaControlMembers, IVb6Members
    {
        private const string BackgroundImageTitle = "Information";
        private const string BackgroundImageText = "Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.";
        public const string ClassId = "608ab57a-c898-4d19-8deb-d4c4f4b82389";
        public const string InterfaceId = "95ed7394-2027-4638-b6be-3461548b87c7";
        public const string EventsId = "a2359134-31f5-496c-a218-d88b91604f27";
        private IContainer components;
        private ElementHost elementHost1;
        private TopazSigNdaControl topazSigNdaControl1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds an ElementHost that fills this control and sets the WPF control as its Child.
        /// Layout stays suspended until every property has been set.
        /// </summary>
        private void InitializeComponent()
        {
            elementHost1 = new ElementHost();
            topazSigNdaControl1 = new TopazSigNdaControl();
            SuspendLayout();
            elementHost1.BackColor = Color.White;
            elementHost1.Dock = DockStyle.Fill;
            elementHost1.Location = new Point(0, 0);
            elementHost1.Name = "elementHost1";
            elementHost1.Size = new Size(432, 150);
            elementHost1.TabIndex = 0;
            elementHost1.TabStop = false;
            elementHost1.Text = "elementHost1";
            elementHost1.Child = topazSigNdaControl1;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(elementHost1);
            Name = "VbTopazSigNdaControl";
            Size = new Size(432, 150);
            ResumeLayout(false);
        }

        /// <summary>
        /// Runs during COM registration with the type being registered and hands the registry work
        /// to ComRegistration.RegisterControl. Unregister below mirrors it.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComRegisterFunction]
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

        /// <summary>
        /// Hides UserControl.Click with a parameterless delegate so COM clients get a simple event.
        /// The constructor hooks base.Click to raise it.
        /// </summary>
        public new event VbTopazSigNdaControl.ClickEventHandler Click;

        public event VbTopazSigNdaControl.DblClickEventHandler DblClick;

        /// <summary>
        /// Raises the event only when a handler is attached, because invoking a null delegate would
        /// throw. The same check guards DblClick and both done events.
        /// </summary>
        private void VbTopazSigNdaControlClick(object sender, EventArgs e)
        {
            if (this.Click == null)
                return;
            this.Click();
        }

        private void VbTopazSigNdaControlDblClick(object sender, EventArgs e)
        {
            if (this.DblClick == null)
                return;
            this.DblClick();
        }

        /// <summary>
        /// Visible and Enabled are redeclared with new so they are part of the COM-visible surface.
        /// Both pass straight through to the base control.
        /// </summary>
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

        public new bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        /// <summary>
        /// Takes and returns an OLE color integer and converts it to and from ForeColor through
        /// ActiveXControlHelpers. BackgroundColor does the same for BackColor.
        /// </summary>
        public int ForegroundColor
        {
            get
            {
                return ActiveXControlHelpers.GetOleColorFromColor(this.ForeColor);
            }
            set
            {
                this.ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value);
            }
        }

        public int BackgroundColor
        {
            get
            {
                return ActiveXControlHelpers.GetOleColorFromColor(this.BackColor);
            }
            set
            {
                this.BackColor = ActiveXControlHelpers.GetColorFromOleColor(value);
            }
        }

        /// <summary>
        /// The getter always returns null and the setter always clears the base image. A non-null
        /// value also shows the informational message box first.
        /// </summary>
        public override Image BackgroundImage
        {
            get
            {
                return null;
            }
            set
            {
                if (value != null)
                    MessageBox.Show(BackgroundImageText, BackgroundImageTitle);
                base.BackgroundImage = null;
            }
        }

        private void VbTopazSigNdaControlLostFocus(object sender, EventArgs e)
        {
            ActiveXControlHelpers.HandleFocus(this);
        }

        /// <summary>
        /// InitializeComponent must run first so topazSigNdaControl1 exists before OnCreateControl
        /// subscribes to its events. OnCreateControl is called directly so the done events are
        /// wired as soon as the control is constructed.
        /// </summary>
        public VbTopazSigNdaControl()
        {
            this.InitializeComponent();
            this.DoubleClick += new EventHandler(this.VbTopazSigNdaControlDblClick);
            base.Click += new EventHandler(this.VbTopazSigNdaControlClick);
            this.LostFocus += new EventHandler(this.VbTopazSigNdaControlLostFocus);
            this.ControlAdded += new ControlEventHandler(this.VbTopazSigNdaControlControlAdded);
            this.OnCreateControl();
        }

        /// <summary>
        /// WM_SETFOCUS raises Enter. WM_PARENTNOTIFY for a left or right button press in a child
        /// raises Enter only when focus is not already inside this control. WM_DESTROY disposes the
        /// control unless it is already disposed or disposing. Every message still reaches
        /// base.WndProc afterwards.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == ActiveXControlHelpers.WM_SETFOCUS)
            {
                this.OnEnter(EventArgs.Empty);
            }
            else if (m.Msg == ActiveXControlHelpers.WM_PARENTNOTIFY && ((int)m.WParam == ActiveXControlHelpers.WM_LBUTTONDOWN || (int)m.WParam == ActiveXControlHelpers.WM_RBUTTONDOWN))
            {
                if (!this.ContainsFocus)
                    this.OnEnter(EventArgs.Empty);
            }
            else if (m.Msg == ActiveXControlHelpers.WM_DESTROY && (!this.IsDisposed && !this.Disposing))
            {
                base.Dispose();
            }
            base.WndProc(ref m);
        }

        protected override void OnCreateControl()
        {
            try
            {
                // Each handler is removed before it is added, so the control keeps exactly one
                // subscription even when OnCreateControl runs more than once. Exceptions go to
                // HandleException instead of propagating.
                this.topazSigNdaControl1.ExecuteNdaDone -= new TopazSigNdaControl.ExecuteNdaDoneDelegate(this.OnExecuteNdaDone);
                this.topazSigNdaControl1.ExecuteNdaDone += new TopazSigNdaControl.ExecuteNdaDoneDelegate(this.OnExecuteNdaDone);
                this.topazSigNdaControl1.ExecuteSignatureDone -= new TopazSigNdaControl.ExecuteSignatureDoneDelegate(this.OnExecuteSignatueDone);
                this.topazSigNdaControl1.ExecuteSignatureDone += new TopazSigNdaControl.ExecuteSignatureDoneDelegate(this.OnExecuteSignatueDone);
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
            }
        }

        /// <summary>
        /// Each child control added to this control gets ValidationHandler attached through
        /// ActiveXControlHelpers.WireUpHandlers.
        /// </summary>
        private void VbTopazSigNdaControlControlAdded(object sender, ControlEventArgs e)
        {
            ActiveXControlHelpers.WireUpHandlers(e.Control, new EventHandler(this.ValidationHandler));
        }

        /// <summary>
        /// Does nothing while focus is still inside this control. Once focus has left, it raises
        /// Leave, then Validating if CausesValidation is set. A cancelled Validating puts focus
        /// back on ActiveControl. If Validating is not cancelled, or ActiveControl is null,
        /// Validated is raised instead.
        /// </summary>
        internal void ValidationHandler(object sender, EventArgs e)
        {
            if (this.ContainsFocus)
                return;
            this.OnLeave(e);
            if (!this.CausesValidation)
                return;
            CancelEventArgs args = new CancelEventArgs();
            this.OnValidating(args);
            if (args.Cancel && this.ActiveControl != null)
                this.ActiveControl.Focus();
            else
                this.OnValidated(e);
        }

        /// <summary>
        /// Forwards all four settings to the hosted control unchanged.
        /// </summary>
        public void Initialize(bool captureSignature, bool showStandbyMessage, string standbyMessage, int linesPerRefresh)
        {
            this.topazSigNdaControl1.InitializeControl(captureSignature, showStandbyMessage, standbyMessage, linesPerRefresh);
        }

        public void ShowNda(string ndaText)
        {
            this.topazSigNdaControl1.DisplayNda(ndaText);
        }

        public void ResetPad()
        {
            this.topazSigNdaControl1.ResetPad();
        }

        public bool IsSignaturePresent()
        {
            return this.topazSigNdaControl1.IsSignaturePresent();
        }

        /// <summary>
        /// Returns the hosted control's SaveSignatureImage result for the given path.
        /// </summary>
        public bool SaveSignature(string filePath)
        {
            return this.topazSigNdaControl1.SaveSignatureImage(filePath);
        }

        public void StopSignaturePad()
        {
            this.topazSigNdaControl1.StopSignaturePad();
        }

        public event VbTopazSigNdaControl.ExecuteNdaDoneDelegate ExecuteNdaDone;

        /// <summary>
        /// Catches exceptions thrown by the COM client's handler and passes them to
        /// HandleException, so they do not travel back into the hosted WPF control that raised the
        /// notification.
        /// </summary>
        private void OnExecuteNdaDone()
        {
            try
            {
                if (this.ExecuteNdaDone == null)
                    return;
                this.ExecuteNdaDone();
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
            }
        }

        public event VbTopazSigNdaControl.ExecuteSignatureDoneDelegate ExecuteSignatureDone;

        /// <summary>
        /// Same pattern as OnExecuteNdaDone, applied to ExecuteSignatureDone.
        /// </summary>
        private void OnExecuteSignatueDone()
        {
            try
            {
                if (this.ExecuteSignatureDone == null)
                    return;
                this.ExecuteSignatureDone();
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
            }
        }

        /// <summary>
        /// All four delegates take no arguments, so COM clients receive bare notifications with no
        /// sender or event data.
        /// </summary>
        public delegate void ClickEventHandler();

        public delegate void DblClickEventHandler();

        public delegate void ExecuteNdaDoneDelegate();

        public delegate void ExecuteSignatureDoneDelegate();
    }
}
