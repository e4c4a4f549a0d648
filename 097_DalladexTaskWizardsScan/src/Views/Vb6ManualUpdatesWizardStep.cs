/*
 * Exposes a WPF manual-updates wizard step, hosted in an ElementHost, as a COM-visible Windows
 * Forms UserControl, so an ActiveX host can place it, set its colors, font and background, and
 * drive the step through Initialize, ShowStep and ProcessData. The constructor wires the inherited
 * click, double-click, lost-focus and control-added events, then calls OnCreateControl itself so
 * the Tab key handler is attached even when the host never fires it. WndProc raises Enter on
 * focus, and ValidationHandler raises Leave and validation only when focus leaves the whole
 * control. Exceptions from the wrapped step are caught and passed to HandleException.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.WorkstationTaskSettings;
using Brushes = System.Windows.Media.Brushes;
using ComboBox = System.Windows.Controls.ComboBox;
using ComClassAttribute = Microsoft.VisualBasic.ComClassAttribute;
using ControlEventArgs = System.Windows.Forms.ControlEventArgs;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;
using Message = System.Windows.Forms.Message;

namespace Dalladex.TaskWizards.Scan.Views {
	[Guid(ClassId)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IVb6ManualUpdatesWizardStepEvents))]
	[ComClass(ClassId, InterfaceId, EventsId)]
	public partial class Vb6ManualUpdatesWizardStep : UserControl, IVb6ManualUpdatesWizardStepMembers {

		#region COM registration handlers
		//Methods that were marked with the [ComRegisterFunction] and the [ComUnregisterFunction]
		//attributes are called when the object is registered and unregistered respectively.
		[EditorBrowsable(EditorBrowsableState.Never)]
		[ComRegisterFunction]
		private static void Register(Type type) {
			ComRegistration.RegisterControl(type);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[ComUnregisterFunction]
		private static void Unregister(Type type) {
			ComRegistration.UnregisterControl(type);
		}
		#endregion
		private const string BackgroundImageTitle = "Information";
		private const string BackgroundImageText = "Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.";
		/// <summary>
		/// These GUIDs feed both the Guid and ComClass attributes, so changing any of them changes
		/// the COM identity that registered hosts look up.
		/// </summary>
		public const string ClassId = "0eeeb37e-cffb-41e2-8796-c3d74ca794c8";
		public const string InterfaceId = "88686785-d554-4119-a51d-18826c74cd2e";
		public const string EventsId = "db0f56ac-471c-427a-badc-48259c65be79";
		// ReSharper disable InconsistentNaming
		public event ClickEventHandler Click;
		/// <summary>
		/// These events hide the inherited Click and DoubleClick behind parameterless delegates;
		/// the constructor forwards the base events into them.
		/// </summary>
		public event DblClickEventHandler DblClick;
		//You must manually synchronize the delegate declarations with those in the _EventInterface_Interface interface.
		public delegate void ClickEventHandler();
		public delegate void DblClickEventHandler();
		// ReSharper restore InconsistentNaming

		private void Vb6ManualUpdatesWizardStepClick(Object sender, EventArgs e) {
			// With no subscribers the delegate is null, and invoking it would throw.
			if (Click != null) {
				Click();
			}
		}

		private void Vb6ManualUpdatesWizardStepDblClick(Object sender, EventArgs e) {
			if (DblClick != null) {
				DblClick();
			}
		}

		public bool Visible {
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		public bool Enabled {
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		/// <summary>
		/// Colors cross the COM boundary as OLE color integers and are converted to and from Color
		/// on each get and set.
		/// </summary>
		public int ForegroundColor {
			get { return ForeColor.GetOleColorFromColor(); }
			set { ForeColor = value.GetColorFromOleColor(); }
		}

		public int BackgroundColor {
			get { return BackColor.GetOleColorFromColor(); }
			set { BackColor = value.GetColorFromOleColor(); }
		}

		public stdole.IFontDisp ControlFont {
			get {
				// The font is rebuilt with GraphicsUnit.Point, so the IFontDisp returned is always
				// expressed in points, whatever unit the current font uses.
				return new Font(Font.Name, Font.Size, Font.Style, System.Drawing.GraphicsUnit.Point, Font.GdiCharSet).GetIFontDispFromFont();
			}
			set {
				Font = value.GetFontFromIFontDisp();
			}
		}

		public void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top) {
			try {
				// When workstation settings report no background image, the picture arguments are
				// ignored and both this control and the WPF child get the configured solid color.
				if (!ActiveWorkstationSettings.Instance().AppearanceOptions.IsBackgroundImageAvailable()) {
					BackgroundColor = ActiveWorkstationSettings.Instance().AppearanceOptions.BackgroundColor;
					manualUpdatesWizardStep1.Background = ActiveWorkstationSettings.Instance().AppearanceOptions.GetBackgroundColorBrush();
					return;
				}

				// The image brush is sized to the WPF child's current ActualWidth and
				// ActualHeight, offset by left and top.
				manualUpdatesWizardStep1.Background = this.CreateGraphics().PictureDispToImageBrush(pictureDisp, left, top, manualUpdatesWizardStep1.ActualWidth, manualUpdatesWizardStep1.ActualHeight);
			} catch (Exception ex) {
				ex.HandleException();
			}
		}


		private void Vb6ManualUpdatesWizardStepLostFocus(object sender, EventArgs e) {
			ActiveXControlHelpers.HandleFocus(this);
		}

		protected override void OnCreateControl() {
			base.OnCreateControl();
			// Removing before adding keeps exactly one subscription, even though OnCreateControl
			// runs both from the constructor and from the framework.
			manualUpdatesWizardStep1.KeyDown -= TabHandler;
			manualUpdatesWizardStep1.KeyDown += TabHandler;
		}

		public Vb6ManualUpdatesWizardStep() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			DoubleClick += Vb6ManualUpdatesWizardStepDblClick;
			base.Click += Vb6ManualUpdatesWizardStepClick;
			LostFocus += Vb6ManualUpdatesWizardStepLostFocus;
			ControlAdded += Vb6ManualUpdatesWizardStepControlAdded;
			//When ActiveX controls are ActiveX hosted and created, and OnCreateControl is not fired, use this to attach the KeyDown event.
			OnCreateControl();
		}

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m) {
            // These are Win32 message ids; 528 is the value of WM_PARENTNOTIFY, whose wParam here
            // carries the child's left or right button-down message.
            const int WmSetFocus = 7;
            const int WmMouseActivate = 528;
            const int WmLButtonDown = 513;
            const int WmRButtonDown = 516;
            const int WmDestroy = 2;

            switch (m.Msg) {
                case WmSetFocus:
                    this.OnEnter(EventArgs.Empty);
                    break;
                case WmMouseActivate:
                    // Enter is raised on a click only when focus is not already inside, so
                    // clicking between children does not raise it again.
                    if (m.WParam.ToInt32() == WmLButtonDown || m.WParam.ToInt32() == WmRButtonDown) {
                        if (!this.ContainsFocus) {
                            this.OnEnter(EventArgs.Empty);
                        }
                    }
                    break;
                case WmDestroy:
                    // The control disposes itself when its window is destroyed, and the guard
                    // stops a second or recursive Dispose.
                    if (!IsDisposed && !Disposing) {
                        this.Dispose();
                    }
                    break;
            }

            // Every message, handled above or not, still reaches the base implementation.
            base.WndProc(ref m);
        }

		//This event is fired when a control is added.  Wire up the validating/validated events.
		private void Vb6ManualUpdatesWizardStepControlAdded(object sender, ControlEventArgs e) {
			ActiveXControlHelpers.WireUpHandlers(e.Control, ValidationHandler);
		}

		internal void ValidationHandler(object sender, EventArgs e) {
			//Don't perform any validation if the focus does not move outside this control.
			if (ContainsFocus) return;
			// Leave is raised first; if Validating is cancelled and a child is active, focus goes
			// back to it and Validated is skipped, but with no active control Validated is still
			// raised.
			OnLeave(e);
			if (CausesValidation) {
				CancelEventArgs validation = new CancelEventArgs();
				OnValidating(validation);
				if (validation.Cancel && ActiveControl != null) {
					ActiveControl.Focus();
				} else {
					OnValidated(e);
				}
			}
		}

		/// <summary>
		/// The argument is true for Tab (move forward) and false for Shift+Tab (move backward).
		/// </summary>
		public delegate void MoveFocusEventHandler(bool moveForward);
		public event MoveFocusEventHandler MoveFocus;

		private void TabHandler(object sender, KeyEventArgs e) {
			try {
				if(e.Key != Key.Tab) return;
				var controlWithHost = sender as IVb6CompatWpfControl;
				if(controlWithHost == null) return;

				var hasShift = ModifierKeys.HasFlag(Keys.Shift);
				// Only Tab from the last control or Shift+Tab from the first hands focus to the
				// host through MoveFocus; marking the key handled stops WPF's own tab navigation,
				// while any other Tab is left to WPF.
				if((!hasShift && controlWithHost.DoesLastControlHaveFocus()) || (hasShift && controlWithHost.DoesFirstControlHaveFocus())) {
					if(MoveFocus != null) {
						MoveFocus(!ModifierKeys.HasFlag(Keys.Shift));
					}
					e.Handled = true;
				}
			} catch (Exception ex) {
				ex.HandleException();
			}
		}
		/// <summary>
		/// Initialize, ShowStep and ProcessData forward to the WPF step; ProcessData reports false
		/// whenever an exception is caught.
		/// </summary>
		public void Initialize() {
			try {
				manualUpdatesWizardStep1.Initialize();
			} catch (Exception ex) {
				ex.HandleException();
			}
		}

		public void ShowStep() {
			try {
				manualUpdatesWizardStep1.ShowStep();
			} catch (Exception ex) {
				ex.HandleException();
			}
		}

		public bool ProcessData() {
			try {
				return manualUpdatesWizardStep1.ProcessData();
			} catch (Exception ex) {
				ex.HandleException();
				return false;
			}
		}
	}
}
