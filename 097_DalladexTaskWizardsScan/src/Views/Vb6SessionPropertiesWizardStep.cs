/*
 * Wraps the WPF session properties step so that a VB6 or ActiveX host can show it as a WinForms
 * control. InitializeComponent puts the step inside an ElementHost that fills the control. The
 * constructor turns WinForms click, double-click and focus events into the parameterless events
 * the host listens to. OnCreateControl relays the step's own events upward, while Initialize,
 * ShowStep and ProcessData pass calls down to the step and route any exception to HandleException
 * so that none escapes to the host. WndProc and ValidationHandler rebuild the enter, leave and
 * validation events from window messages and the focus state of the children.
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
using Dalladex.UiWizard;
using Dalladex.WorkstationTaskSettings;
using ComClassAttribute = Microsoft.VisualBasic.ComClassAttribute;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace Dalladex.TaskWizards.Scan.Views {
	/// <summary>
	/// COM-visible WinForms wrapper around the WPF SessionPropertiesWizardStep, hosted in an
	/// ElementHost. The step's Next button requests and its filter description question go to the
	/// host as SetNextButton and GetRecordFilterDescription.
	/// </summary>
	[Guid(ClassId)]
	[ClassInterface(ClassInterfaceType.None)]
	[ComSourceInterfaces(typeof(IVb6Vb6SessionPropertiesWizardStepEvents))]
	[ComClass(ClassId, InterfaceId, EventsId)]
	public class Vb6SessionPropertiesWizardStep : UserControl, IVb6Vb6SessionPropertiesWizardStepMembers {

		#region COM registration handlers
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

		/// <summary>
		/// These three values give the COM class, interface and event interface their identity
		/// through the Guid and ComClass attributes; changing one gives the host a different COM
		/// identity.
		/// </summary>
		public const string ClassId = "66196290-c2c3-4f5e-b14a-8c6342325b5e";
		public const string InterfaceId = "8cd64102-be22-49ac-ad1a-cc10c9894f44";
		public const string EventsId = "bbeabb47-f4f3-4f7e-8817-a100aa4fa86b";

		/// <summary>
		/// The delegates take no sender or event arguments, so the COM event interface carries only
		/// plain values, such as the direction flag of MoveFocus.
		/// </summary>
		public delegate void ClickEventHandler();
		public delegate void DblClickEventHandler();
		public delegate void MoveFocusEventHandler(bool moveForward);
		/// <summary>
		/// `new` hides Control.Click so that the host sees this parameterless event; the
		/// constructor forwards the base event into it.
		/// </summary>
		public new event ClickEventHandler Click;
		public event DblClickEventHandler DblClick;
		public event MoveFocusEventHandler MoveFocus;
		public event UiWizardButtonEventHandler SetNextButton;
		public event SessionPropertiesWizardStep.GetRecordFilterDescriptionHandler GetRecordFilterDescription;

		public Vb6SessionPropertiesWizardStep() {
			InitializeComponent();
			DoubleClick += (sender, e) => DblClick?.Invoke();
			base.Click += (sender, e) => Click?.Invoke();
			LostFocus += (sender, e) => ActiveXControlHelpers.HandleFocus(this);
			// Each child added from this point on gets ValidationHandler through
			// ActiveXControlHelpers.WireUpHandlers.
			ControlAdded += (sender, e) => ActiveXControlHelpers.WireUpHandlers(e.Control, ValidationHandler);
			OnCreateControl();
		}

		/// <summary>
		/// Visible and Enabled are declared again only to expose the base properties on the COM
		/// interface.
		/// </summary>
		public new bool Visible {
			get { return base.Visible; }
			set { base.Visible = value; }
		}

		public new bool Enabled {
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		/// <summary>
		/// The host exchanges colours as OLE colour integers, so both colour properties convert on
		/// each get and set.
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
			// The getter builds a new point-sized Font from the current one before converting it,
			// so the host receives a copy.
			get { return new Font(Font.Name, Font.Size, Font.Style, GraphicsUnit.Point, Font.GdiCharSet).GetIFontDispFromFont(); }
			set { Font = value.GetFontFromIFontDisp(); }
		}

		public void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top) {
			try {
				// When the workstation settings report no background image, the configured
				// background colour is used for both the control and the WPF step, and the picture
				// and offsets are ignored.
				if (!ActiveWorkstationSettings.Instance().AppearanceOptions.IsBackgroundImageAvailable()) {
					BackgroundColor = ActiveWorkstationSettings.Instance().AppearanceOptions.BackgroundColor;
					sessionPropertiesWizardStep1.Background = ActiveWorkstationSettings.Instance().AppearanceOptions.GetBackgroundColorBrush();
					return;
				}
				// The brush is sized to the step's current WPF ActualWidth and ActualHeight, with
				// the picture placed at the left and top offsets given by the host.
				sessionPropertiesWizardStep1.Background = CreateGraphics().PictureDispToImageBrush(pictureDisp, left, top, sessionPropertiesWizardStep1.ActualWidth, sessionPropertiesWizardStep1.ActualHeight);
			} catch (Exception ex) {
				ex.HandleException();
			}
		}

		protected override void OnCreateControl() {
			base.OnCreateControl();
			// Removing before adding keeps one handler each, as this runs from the constructor and
			// again when the control is created.
			sessionPropertiesWizardStep1.KeyDown -= TabHandler;
			sessionPropertiesWizardStep1.KeyDown += TabHandler;
			sessionPropertiesWizardStep1.RequestSetNextButton -= SessionPropertiesWizardStepRequestSetNextButton;
			sessionPropertiesWizardStep1.RequestSetNextButton += SessionPropertiesWizardStepRequestSetNextButton;
			sessionPropertiesWizardStep1.GetRecordFilterDescription -= SessionPropertiesWizardStepGetRecordFilterDescription;
			sessionPropertiesWizardStep1.GetRecordFilterDescription += SessionPropertiesWizardStepGetRecordFilterDescription;
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m) {
			if (m.Msg == ActiveXControlHelpers.WM_SETFOCUS) {
				OnEnter(EventArgs.Empty);
			} else if (m.Msg == ActiveXControlHelpers.WM_PARENTNOTIFY && (m.WParam.ToInt32() == ActiveXControlHelpers.WM_LBUTTONDOWN || m.WParam.ToInt32() == ActiveXControlHelpers.WM_RBUTTONDOWN)) {
				if (!ContainsFocus) {
					OnEnter(EventArgs.Empty);
				}
			} else if (m.Msg == ActiveXControlHelpers.WM_DESTROY) {
				// WM_DESTROY disposes the control unless it is already disposed or disposing.
				if (!IsDisposed && !Disposing) {
					Dispose();
				}
			}
			// The base procedure runs after every message, including the ones handled above.
			base.WndProc(ref m);
		}

		internal void ValidationHandler(object sender, EventArgs e) {
			// Validation runs only once focus has left the whole control.
			if (ContainsFocus) return;
			OnLeave(e);
			// If a Validating handler cancels, focus returns to the active child and Validated is
			// not raised.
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
				// Only Tab is handled, and only when the sender can report whether its first or
				// last control has focus.
				if (e.Key != System.Windows.Input.Key.Tab) return;
				var controlWithHost = sender as IVb6CompatWpfControl;
				if (controlWithHost == null) return;
				var hasShift = ModifierKeys.HasFlag(Keys.Shift);
				// Focus leaves the step only past its edges: Tab on the last control raises
				// MoveFocus(true), and Shift+Tab on the first raises MoveFocus(false). Handled
				// stops WPF from also moving focus.
				if ((!hasShift && controlWithHost.DoesLastControlHaveFocus()) || (hasShift && controlWithHost.DoesFirstControlHaveFocus())) {
					MoveFocus?.Invoke(!hasShift);
					e.Handled = true;
				}
			} catch (Exception ex) {
				ex.HandleException();
			}
		}

		private void SessionPropertiesWizardStepRequestSetNextButton(object sender, UiWizardButtonEventArgs e) {
			// The step's arguments are passed on unchanged, with this control as the sender.
			SetNextButton?.Invoke(this, e);
		}

		/// <summary>
		/// The host writes the description into the same arguments the step reads back.
		/// </summary>
		private void SessionPropertiesWizardStepGetRecordFilterDescription(object sender, GetRecordFilterDescriptionEventArgs e) {
			GetRecordFilterDescription?.Invoke(this, e);
		}

		public void Initialize() {
			try {
				sessionPropertiesWizardStep1.Initialize();
			} catch (Exception ex) {
				ex.HandleException();
			}
		}

		public void ShowStep() {
			try {
				sessionPropertiesWizardStep1.ShowStep();
			} catch (Exception ex) {
				ex.HandleException();
			}
		}

		public bool ProcessData() {
			try {
				// On an exception the step's result is replaced by false after HandleException.
				return sessionPropertiesWizardStep1.ProcessData();
			} catch (Exception ex) {
				ex.HandleException();
				return false;
			}
		}

		#region Designer

		private IContainer components;
		private ElementHost elementHost1;
		private SessionPropertiesWizardStep sessionPropertiesWizardStep1;

		protected override void Dispose(bool disposing) {
			// InitializeComponent never assigns components, so normally only the base disposal
			// runs.
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The ElementHost is docked to fill the control, so its 150 by 150 size is only the
		/// starting size.
		/// </summary>
		private void InitializeComponent() {
			elementHost1 = new ElementHost();
			sessionPropertiesWizardStep1 = new SessionPropertiesWizardStep();
			SuspendLayout();
			elementHost1.Dock = DockStyle.Fill;
			elementHost1.Location = new Point(0, 0);
			elementHost1.Name = "elementHost1";
			elementHost1.Size = new Size(150, 150);
			elementHost1.TabIndex = 0;
			elementHost1.Text = "elementHost1";
			elementHost1.Child = sessionPropertiesWizardStep1;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(elementHost1);
			Name = "Vb6SessionPropertiesWizardStep";
			ResumeLayout(false);
		}

		#endregion
	}
}
