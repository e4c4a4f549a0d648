/*
 * A Windows Forms user control is exposed to COM hosts as an ActiveX-style control. COM sees it
 * through the dispatch interface _DrateVo, which carries the properties and methods, and the
 * source interface __DrateVo, which carries Click and DblClick. Properties forward to the base
 * control, and colours are converted between OLE colour ints and Color. WndProc and
 * ValidationHandler turn raw focus and child-control activity into Enter, Leave and validation
 * events. The constructor builds three adapter delegates that route native camera callbacks into
 * the CameraCallBack_ methods; the EDS P/Invoke declarations take callbacks of these types.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Microsoft.VisualBasic;
using Dalladex.Desktop.Common;

namespace DrateVo
{
    [Guid("03ea93fd-be0e-436f-8943-2c99e456458f")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("DrateVo.DrateVo+__DrateVo")]
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    [ComClass("03ea93fd-be0e-436f-8943-2c99e456458f", "b9d4ea46-487d-49aa-90ea-c9e169f59fd8", "56581571-631c-4296-9d78-f4f3b0e9bbb9")]
    public partial class DrateVo : global::System.Windows.Forms.UserControl, DrateVo._DrateVo
    {
        /// <summary>
        /// These repeat the GUIDs given in the ComClass attribute and in the Guid attributes on
        /// this class and its two nested interfaces.
        /// </summary>
        public const string ClassId = "03ea93fd-be0e-436f-8943-2c99e456458f";
        public const string InterfaceId = "b9d4ea46-487d-49aa-90ea-c9e169f59fd8";
        public const string EventsId = "56581571-631c-4296-9d78-f4f3b0e9bbb9";

        /// <summary>
        /// Argument-less handlers, so the events match the parameterless Click and DblClick methods
        /// of __DrateVo.
        /// </summary>
        public delegate void ClickEventHandler();
        public delegate void DblClickEventHandler();

        /// <summary>
        /// Signatures for callbacks passed to the native library through the EdsSet...Handler
        /// imports below; each returns an int to the caller.
        /// </summary>
        public delegate int EdsObjectEventHandler(int inEvent, IntPtr inRef, IntPtr inContext);
        public delegate int EdsPropertyEventHandler(int inEvent, int inPropertyID, int inParam, IntPtr inContext);
        public delegate int EdsStateEventHandler(int inEvent, int inEventData, IntPtr inContext);

        [Guid("b9d4ea46-487d-49aa-90ea-c9e169f59fd8")]
        [ComVisible(true)]
        public interface _DrateVo
        {
            /// <summary>
            /// Hosts that bind late call members by these DispIds (1 to 8).
            /// </summary>
            [DispId(1)]
            bool Visible { get; set; }
            [DispId(2)]
            bool Enabled { get; set; }
            [DispId(3)]
            int ForegroundColor { get; set; }
            [DispId(4)]
            int BackgroundColor { get; set; }
            [DispId(5)]
            global::System.Drawing.Image BackgroundImage { get; set; }
            [DispId(6)]
            void initializeControl(string file_name_);
            [DispId(7)]
            void terminateControl();
            [DispId(8)]
            void Refresh();
        }

        /// <summary>
        /// An IDispatch-only event interface; ComSourceInterfaces names it, so the class's Click
        /// and DblClick events are raised to COM sinks under DispIds 1 and 2.
        /// </summary>
        [ComVisible(true)]
        [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
        [Guid("56581571-631c-4296-9d78-f4f3b0e9bbb9")]
        public interface __DrateVo
        {
            [DispId(1)]
            void Click();
            [DispId(2)]
            void DblClick();
        }

        /// <summary>
        /// Runs when the assembly is registered for COM, for example by RegAsm; the work is done by
        /// ComRegistration.RegisterControl.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComRegisterFunction]
        private static void Register(Type t)
        {
            ComRegistration.RegisterControl(t);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComUnregisterFunction]
        private static void Unregister(Type t)
        {
            ComRegistration.UnregisterControl(t);
        }

        public bool Visible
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

        public bool Enabled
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
        /// OLE colours are ints, so the getter converts ForeColor to an OLE colour and the setter
        /// converts the OLE colour back to a Color through ActiveXControlHelpers.
        /// </summary>
        public int ForegroundColor
        {
            get
            {
                return ActiveXControlHelpers.GetOleColorFromColor(base.ForeColor);
            }
            set
            {
                base.ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value);
            }
        }

        public int BackgroundColor
        {
            get
            {
                return ActiveXControlHelpers.GetOleColorFromColor(base.BackColor);
            }
            set
            {
                base.BackColor = ActiveXControlHelpers.GetColorFromOleColor(value);
            }
        }

        /// <summary>
        /// The getter always returns null. Any set clears the base image, and a non-null value also
        /// shows an information message box first.
        /// </summary>
        public override global::System.Drawing.Image BackgroundImage
        {
            get
            {
                return null;
            }
            set
            {
                if (value != null)
                {
                    Interaction.MsgBox("Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.", MsgBoxStyle.OkOnly | MsgBoxStyle.Information, null);
                }
                base.BackgroundImage = null;
            }
        }

        /// <summary>
        /// Only forwards to the base; public so it satisfies Refresh on _DrateVo.
        /// </summary>
        public override void Refresh()
        {
            base.Refresh();
        }

        /// <summary>
        /// Each import registers a handler for one event code on a camera reference and returns the
        /// library's int result.
        /// </summary>
        [DllImport("EDSDK.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        public static extern int EdsSetObjectEventHandler(IntPtr inCameraRef, int inEvent, EdsObjectEventHandler inObjectEventHandler, int inContext);

        [DllImport("EDSDK.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        public static extern int EdsSetPropertyEventHandler(IntPtr inCameraRef, int inEvent, EdsPropertyEventHandler inPropertyEventHandler, int inContext);

        [DllImport("EDSDK.dll", CharSet = CharSet.Ansi, ExactSpelling = true, SetLastError = true)]
        public static extern int EdsSetCameraStateEventHandler(IntPtr inCameraRef, int inEvent, EdsStateEventHandler inStateEventHandler, int inContext);

        /// <summary>
        /// This hides Control.Click so COM hosts receive the argument-less Click declared in
        /// __DrateVo.
        /// </summary>
        public new event ClickEventHandler Click;
        public event DblClickEventHandler DblClick;

        /// <summary>
        /// Static, so the handle and the file name are shared by every instance of the control in
        /// the process.
        /// </summary>
        private static IntPtr camera_handle;
        private static string file_name;
        private bool is_sdk_loaded;
        private bool session_opened;
        private CameraControl.EdsDeviceInfo device_info;

        // Camera event functions 
        private EdsObjectEventHandler object_event_handler;
        /// <summary>
        /// The constructor stores each adapter in a field, which keeps it reachable; a delegate
        /// handed to native code must stay alive as long as that code may call it.
        /// </summary>
        public EdsObjectEventHandler inObjectEventHandler;

        private EdsPropertyEventHandler property_event_handler;
        public EdsPropertyEventHandler inPropertyEventHandler;

        private EdsStateEventHandler state_event_handler;
        public EdsStateEventHandler inStateEventHandler;

        /// <summary>
        /// Copying the event to a local before the null check keeps an unsubscribe between the
        /// check and the call from causing a null invocation.
        /// </summary>
        private void InteropUserControl_Click(object sender, System.EventArgs e)
        {
            // Raise the event- thus exposing the Click outside the control
            ClickEventHandler handler = Click;
            if (handler != null) handler();
        }

        private void InteropUserControl_DoubleClick(object sender, System.EventArgs e)
        {
            // Raise the event- thus exposing the DoubleClick outside the control
            DblClickEventHandler handler = DblClick;
            if (handler != null) handler();
        }

        private void UserControl_LostFocus(object sender, System.EventArgs e)
        {
            ActiveXControlHelpers.HandleFocus(this);
        }

        public DrateVo()
        {
            // base.Click is needed because Click here names the hiding event; the base click is
            // relayed to COM subscribers.
            base.Click += InteropUserControl_Click;
            DoubleClick += InteropUserControl_DoubleClick;
            LostFocus += UserControl_LostFocus;
            // This is subscribed before InitializeComponent, so the Controls.Add calls there raise
            // ControlAdded and each child gets wired to ValidationHandler.
            ControlAdded += InteropUserControl_ControlAdded;
            GotFocus += InteropUserControl_GotFocus;

            this.inPropertyEventHandler = delegate (int inEvent, int inPropertyID, int inParam, IntPtr inContext)
                                              {
                                                  // The callback result is narrowed with checked, so a
                                                  // value outside the int range throws
                                                  // OverflowException instead of wrapping; the IntPtr
                                                  // context is widened to long.
                                                  return checked((int)CameraCallBack_EDSPropertyEventHandler(inEvent, inPropertyID, inParam, (long)inContext));
                                              };

            this.inObjectEventHandler = delegate (int inEvent, IntPtr inRef, IntPtr inContext)
                                            {
                                                return checked((int)CameraCallBack_EDSObjectEventHandler(inEvent, inRef, (long)inContext));
                                            };

            this.inStateEventHandler = delegate (int inEvent, int inEventData, IntPtr inContext)
                                           {
                                               return checked((int)CameraCallBack_EDSStateEventHandler(inEvent, inEventData, (long)inContext));
                                           };

            InitializeComponent();
            OnCreateControl();
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            const int WM_SETFOCUS = 0x7;
            const int WM_PARENTNOTIFY = 0x210;
            const int WM_LBUTTONDOWN = 0x201;
            const int WM_RBUTTONDOWN = 0x204;
            const int WM_DESTROY = 0x2;

            // When the control window itself gets focus, Enter is raised so the host sees the
            // activation.
            if (m.Msg == WM_SETFOCUS)
            {
                this.OnEnter(new System.EventArgs());
            }
            else if (m.Msg == WM_PARENTNOTIFY && (m.WParam.ToInt32() == WM_LBUTTONDOWN | m.WParam.ToInt32() == WM_RBUTTONDOWN))
            {
                if (!this.ContainsFocus)
                    this.OnEnter(new System.EventArgs());
            }
            else if (m.Msg == WM_DESTROY)
            {
                // The control is disposed when its window is destroyed, unless disposal is already
                // done or under way; the message is still passed to the base afterwards.
                if (!this.IsDisposed && !this.Disposing)
                    Dispose();
            }
            base.WndProc(ref m);
        }

        private void InteropUserControl_ControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
        {
            ActiveXControlHelpers.WireUpHandlers(e.Control, ValidationHandler);
        }

        /// <summary>
        /// Runs from child-control events. It acts only once focus has left the whole control: it
        /// raises Leave, then validates if CausesValidation is set.
        /// </summary>
        internal void ValidationHandler(object sender, EventArgs e)
        {
            if (!this.ContainsFocus)
            {
                this.OnLeave(e);
                if (this.CausesValidation)
                {
                    var args = new System.ComponentModel.CancelEventArgs();
                    this.OnValidating(args);
                    // If no handler cancels, or there is no active child, Validated is raised.
                    // Otherwise focus goes back to the active child; for example, a Validating
                    // handler that sets Cancel while a text box is active returns focus to that
                    // text box, and Validated is not raised.
                    if (!args.Cancel | this.ActiveControl == null)
                        this.OnValidated(e);
                    else
                        this.ActiveControl.Focus();
                }
            }
        }
    }
}
