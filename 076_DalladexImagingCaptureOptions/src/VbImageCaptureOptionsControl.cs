/*
 * Wraps ImageCaptureOptionsControl in a UserControl registered for COM, so a COM host can embed
 * the capture-options editor. The public methods forward to the inner control and translate
 * between VbImageCaptureOptions and ImageCaptureOptions. WndProc turns focus and child mouse-click
 * messages into Enter, whose handler moves focus onto a child, and it disposes the control when
 * its window is destroyed.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.Imaging.CaptureOptions.Views;
using Dalladex.UiLocalization;
using Microsoft.VisualBasic;

namespace Dalladex.Imaging.CaptureOptions
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid(ClassId)]
    [ComSourceInterfaces("Dalladex.Imaging.CaptureOptions.IVbImageCaptureOptionsControlEvents")]
    [ComClass(ClassId, InterfaceId, EventsId)]
    public class VbImageCaptureOptionsControl : UserControl, IVbImageCaptureOptionsControlMembers
    {
        #region Constants
        /// <summary>
        /// These feed the Guid and ComClass attributes, so changing them changes the identity COM
        /// clients use to find the class, its interface and its events.
        /// </summary>
        public const string ClassId = "ca857f90-40f5-40d7-bd89-ce718b375bd8";
        public const string InterfaceId = "ba2abfb8-4fba-4807-809b-69e7cade8075";
        public const string EventsId = "73a49c54-2db2-4b48-a51d-45f1ec299b58";
        #endregion

        #region Designer Control

        private IContainer components = null;
        private ImageCaptureOptionsControl imageCaptureOptionsControl1;

        #endregion

        #region Registeration Functions

        /// <summary>
        /// Called by .NET COM registration for this type; both functions pass the work to
        /// ComRegistration.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComRegisterFunction]
        static void Register(Type type)
        {
            ComRegistration.RegisterControl(type);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComUnregisterFunction]
        static void Unregister(Type type)
        {
            ComRegistration.UnregisterControl(type);
        }

        #endregion
        #region Constructor

        public VbImageCaptureOptionsControl()
        {
            InitializeComponent();
            Enter += VbImageCaptureOptionsControlEnter;
            // Calls the override below directly, which wraps base.OnCreateControl in try/catch.
            OnCreateControl();
        }

        #endregion
        #region Overriden Message Handlers

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // A WM_SETFOCUS from the host raises Enter, so focus goes through
            // VbImageCaptureOptionsControlEnter to a child control.
            if (m.Msg == ActiveXControlHelpers.WM_SETFOCUS)
            {
                OnEnter(EventArgs.Empty);
            }
            else if (m.Msg == ActiveXControlHelpers.WM_PARENTNOTIFY)
            {
                // A click on a child raises Enter only when focus is not already inside; otherwise
                // every click would re-run SelectNextControl and move focus away from the clicked
                // child.
                if (m.WParam.ToInt32() == ActiveXControlHelpers.WM_LBUTTONDOWN || m.WParam.ToInt32() == ActiveXControlHelpers.WM_RBUTTONDOWN)
                {
                    if (!ContainsFocus)
                        OnEnter(EventArgs.Empty);
                }
            }
            else if (m.Msg == ActiveXControlHelpers.WM_DESTROY)
            {
                // Disposes on WM_DESTROY unless disposal is already done or under way;
                // base.WndProc still receives the message afterwards.
                if (!IsDisposed && !Disposing)
                    Dispose();
            }
            base.WndProc(ref m);
        }

        protected override void OnCreateControl()
        {
            try
            {
                base.OnCreateControl();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        #endregion
        #region Private Event Handlers

        private void VbImageCaptureOptionsControlEnter(object sender, EventArgs e)
        {
            try
            {
                // The arguments are forward, tabStopOnly=false, nested=true, wrap=false: with
                // Shift held the search runs backwards, so Shift+Tab into the control lands on its
                // last child.
                SelectNextControl(this, !ModifierKeys.HasFlag(Keys.Shift), false, true, false);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        #endregion
        #region Public Functions

        public void InitializeControl(CaptureImageType imageType, string binaryDbFields, string asciiDbFields)
        {
            imageCaptureOptionsControl1.InitializeControl(imageType, binaryDbFields, asciiDbFields);
        }

        public void WriteValuesToUi(VbImageCaptureOptions vbCaptureOptions)
        {
            // Hands the wrapper's live options object to the inner control.
            imageCaptureOptionsControl1.WriteValuesToUi(vbCaptureOptions.CaptureOptions);
        }

        public VbImageCaptureOptions ReadValuesFromUi()
        {
            // The CaptureOptions setter deep-clones the options read from the UI, and null becomes
            // default options.
            return new VbImageCaptureOptions { CaptureOptions = imageCaptureOptionsControl1.ReadValuesFromUi() };
        }

        public bool IsInputValid()
        {
            return imageCaptureOptionsControl1.IsInputValid();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Component Designer Generated Code

        /// <summary>
        /// The inner control has the same 441x449 size and is anchored on all four sides, so it
        /// fills this control and resizes with it.
        /// </summary>
        private void InitializeComponent()
        {
            this.imageCaptureOptionsControl1 = new ImageCaptureOptionsControl();
            this.SuspendLayout();

            // 
            // imageCaptureOptionsControl1
            // 
            this.imageCaptureOptionsControl1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right;

            this.imageCaptureOptionsControl1.Location = new System.Drawing.Point(0, 0);
            this.imageCaptureOptionsControl1.Name = "imageCaptureOptionsControl1";
            this.imageCaptureOptionsControl1.Size = new System.Drawing.Size(441, 449);
            this.imageCaptureOptionsControl1.TabIndex = 0;
            // 
            // VbImageCaptureOptionsControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.imageCaptureOptionsControl1);
            this.Name = "VbImageCaptureOptionsControl";
            this.Size = new System.Drawing.Size(441, 449);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
