/*
 * Wraps the WPF result step in a WinForms UserControl that a COM host can place.
 * InitializeComponent puts the step in a docked ElementHost. Initialize, ShowStep and ProcessData
 * pass straight through to the step, with exceptions routed to HandleException rather than thrown
 * to the host. The appearance members convert between OLE colours and fonts and their .NET forms.
 * Window messages and Tab keys become the host's Enter, validation, disposal and MoveFocus
 * handling.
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
using Dalladex.WorkstationTaskSettings;
using ComClassAttribute = Microsoft.VisualBasic.ComClassAttribute;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace Dalladex.TaskWizards.Scan.Views {
	/// <summary>
	/// COM-visible WinForms wrapper around the WPF ResultWizardStep, hosted in an ElementHost. The
	/// step's automatic move forward reaches the host as NextButtonClicked.
	/// </summary>
	[Guid(ClassId)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IVb6ResultWizardStepEvents))]
	[ComClass(ClassId, InterfaceId, EventsId)]
	public class Vb6ResultWizardStep : UserControl, IVb6ResultWizardStepMembers {

		#region COM registration handlers
		[EditorBrowsable(EditorBrowsableState.Never)]
		[ComRegisterFunction]
		private static void Register(Type type) {
			// Runs during COM registration of this type; the control-specific registration work is
			// left to ComRegistration.
			ComRegistration.RegisterControl(type);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		[ComUnregisterFunction]
		private static void Unregister(Type type) {
			ComRegistration.UnregisterControl(type);
		}
		#endregion

		/// <summary>
		/// These ids feed both the Guid and ComClass attributes, so changing any of them breaks
		/// hosts already registered against the control.
		/// </summary>
		public const string ClassId = "8d0750b9-e018-4ca2-9892-d8744ac6710e";
		public const string InterfaceId = "b70e8380-a4dc-46ce-b1c7-63abab5c9266";
		public const string EventsId = "da091bfc-6365-4ca4-8faa-35b871693c1e";

		public delegate void ClickEventHandler();
		public delegate void DblClickEventHandler();
		public delegate void MoveFocusEventHandler(bool moveForward);
		/// <summary>
		/// Hides Control.Click so the COM host sees a parameterless Click, raised from the base
		/// event in the constructor.
		/// </summary>
		public new event ClickEventHandler Click;
		public event DblClickEventHandler DblClick;
		public event MoveFocusEventHandler MoveFocus;
		public event EventHandler NextButtonClicked;

		public Vb6ResultWizardStep() {
			InitializeComponent();
			DoubleClick += (sender, e) => DblClick?.Invoke();
			base.Click += (sender, e) => Click?.Invoke();
			LostFocus += (sender, e) => ActiveXControlHelpers.HandleFocus(this);
			// Every child added later gets ValidationHandler wired, so validation can run when
			// focus leaves the control.
			ControlAdded += (sender, e) => ActiveXControlHelpers.WireUpHandlers(e.Control, ValidationHandler);
			// Hooks the step's KeyDown and RequestMoveForward handlers at construction, before the
			// window handle exists.
			OnCreateControl();
		}

		public new bool Visible {
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		public new bool Enabled {
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		public int ForegroundColor {
			// Colours cross to the host as OLE colour ints and are converted back in each setter.
			get { return ForeColor.GetOleColorFromColor(); }
			set { ForeColor = value.GetColorFromOleColor(); }
		}

		public int BackgroundColor {
			get { return BackColor.GetOleColorFromColor(); }
			set { BackColor = value.GetColorFromOleColor(); }
		}

		public stdole.IFontDisp ControlFont {
			// Returns a new point-sized Font built from the current font's name, size, style and
			// charset, converted to IFontDisp.
			get { return new Font(Font.Name, Font.Size, Font.Style, GraphicsUnit.Point, Font.GdiCharSet).GetIFontDispFromFont(); }
			set { Font = value.GetFontFromIFontDisp(); }
		}

		/// <summary>
		/// The step paints its own result colour when shown, so a picture or colour set here shows
		/// only until then.
		/// </summary>
		public void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top) {
			try {
				// Without an available background image, the workstation colour is applied to both
				// the WinForms control and the WPF step, and pictureDisp is ignored.
				if (!ActiveWorkstationSettings.Instance().AppearanceOptions.IsBackgroundImageAvailable()) {
					BackgroundColor = ActiveWorkstationSettings.Instance().AppearanceOptions.BackgroundColor;
					resultWizardStep1.Background = ActiveWorkstationSettings.Instance().AppearanceOptions.GetBackgroundColorBrush();
					return;
				}
				// The brush is built for the step's current ActualWidth and ActualHeight, using
				// left and top.
				resultWizardStep1.Background = CreateGraphics().PictureDispToImageBrush(pictureDisp, left, top, resultWizardStep1.ActualWidth, resultWizardStep1.ActualHeight);
			} catch (Exception ex) {
				// Errors go to HandleException instead of reaching the host.
				ex.HandleException();
			}
		}

		protected override void OnCreateControl() {
			base.OnCreateControl();
			// Removing before adding keeps one handler each, as this runs from the constructor and
			// again when the control is created.
			resultWizardStep1.KeyDown -= TabHandler;
			resultWizardStep1.KeyDown += TabHandler;
			resultWizardStep1.RequestMoveForward -= ResultWizardStepRequestMoveForward;
			resultWizardStep1.RequestMoveForward += ResultWizardStepRequestMoveForward;
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m) {
			// Raises Enter when the window itself receives focus.
			if (m.Msg == ActiveXControlHelpers.WM_SETFOCUS) {
				OnEnter(EventArgs.Empty);
			} else if (m.Msg == ActiveXControlHelpers.WM_PARENTNOTIFY && (m.WParam.ToInt32() == ActiveXControlHelpers.WM_LBUTTONDOWN || m.WParam.ToInt32() == ActiveXControlHelpers.WM_RBUTTONDOWN)) {
				if (!ContainsFocus) {
					OnEnter(EventArgs.Empty);
				}
			} else if (m.Msg == ActiveXControlHelpers.WM_DESTROY) {
				// Disposes when the window is destroyed, skipping the call if disposal is already
				// done or under way.
				if (!IsDisposed && !Disposing) {
					Dispose();
				}
			}
			base.WndProc(ref m);
		}

		internal void ValidationHandler(object sender, EventArgs e) {
			// Validation runs only once focus has left the whole control.
			if (ContainsFocus) return;
			OnLeave(e);
			// With CausesValidation set, a cancelled Validating returns focus to the active child
			// and skips Validated.
			if (CausesValidation) {
				var validation = new CancelEventArgs();
				OnValidating(validation);
				if (validation.Cancel && ActiveControl != null) {
					ActiveControl.Focus();
				} else {
					OnValidated(e);
				}
			}
		}

		private void TabHandler(object sender, KeyEventArgs e) {
			try {
				if (e.Key != System.Windows.Input.Key.Tab) return;
				// Only senders implementing IVb6CompatWpfControl can report first and last focus;
				// other senders are ignored.
				var controlWithHost = sender as IVb6CompatWpfControl;
				if (controlWithHost == null) return;
				var hasShift = ModifierKeys.HasFlag(Keys.Shift);
				// Tab from the last control, or Shift+Tab from the first, leaves the step as
				// MoveFocus(true) or MoveFocus(false); any other Tab stays inside the step.
				if ((!hasShift && controlWithHost.DoesLastControlHaveFocus()) || (hasShift && controlWithHost.DoesFirstControlHaveFocus())) {
					MoveFocus?.Invoke(!hasShift);
					e.Handled = true;
				}
			} catch (Exception ex) {
				ex.HandleException();
			}
		}

		private void ResultWizardStepRequestMoveForward(object sender, EventArgs e) {
			NextButtonClicked?.Invoke(this, e);
		}

		public void Initialize() {
			try {
				resultWizardStep1.Initialize();
			} catch (Exception ex) {
				ex.HandleException();
			}
		}

		public void ShowStep() {
			try {
				resultWizardStep1.ShowStep();
			} catch (Exception ex) {
				ex.HandleException();
			}
		}

		public bool ProcessData() {
			try {
				return resultWizardStep1.ProcessData();
			} catch (Exception ex) {
				ex.HandleException();
				// An exception inside ProcessData is reported to the host as false.
				return false;
			}
		}

		#region Designer

		private IContainer components;
		private ElementHost elementHost1;
		private ResultWizardStep resultWizardStep1;

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			elementHost1 = new ElementHost();
			resultWizardStep1 = new ResultWizardStep();
			SuspendLayout();
			elementHost1.Dock = DockStyle.Fill;
			elementHost1.Location = new Point(0, 0);
			elementHost1.Name = "elementHost1";
			elementHost1.Size = new Size(150, 150);
			elementHost1.TabIndex = 0;
			elementHost1.Text = "elementHost1";
			elementHost1.Child = resultWizardStep1;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(elementHost1);
			Name = "Vb6ResultWizardStep";
			ResumeLayout(false);
		}

		#endregion
	}
}
