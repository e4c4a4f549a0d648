/*
 * Wraps the WPF RecordSelectMethodControl, hosted through an ElementHost, in a Windows Forms
 * UserControl exposed as a COM/ActiveX control. Color, font and visibility properties are
 * translated between OLE and .NET forms. Click, DblClick, NextButtonClicked and MoveFocus are
 * raised as COM events declared in IVb6VbRecordSelectMethodControlEvents. NextButtonClicked from
 * the inner control is forwarded unchanged, and a Tab press on the inner control becomes MoveFocus
 * when focus would leave its first or last button. WndProc and ValidationHandler raise enter,
 * leave and validation events for the hosted case, and WM_DESTROY disposes the control.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.UiWizard;
using Dalladex.WorkstationTaskSettings;
using Microsoft.VisualBasic;
using stdole;

namespace Dalladex.TaskWizards.Print.Ui.Views
{
	[ClassInterface(ClassInterfaceType.None)]
	[Guid("a78515af-c15e-4f13-8ecd-a398ae76d9f9")]
	[ProgId("Print.Ui.VbRecordSelectMethodControl")]
	[ComClass(ClassId, InterfaceId, EventsId)]
	[ComSourceInterfaces(typeof(IVb6VbRecordSelectMethodControlEvents))]
	public partial class VbRecordSelectMethodControl : System.Windows.Forms.UserControl, IVb6VbRecordSelectMethodControlMembers
	{
		// ReSharper disable InconsistentNaming
		private const string BackgroundImageTitle =
			"Information";

		private const string BackgroundImageText =
			"Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.";

		#region Com GUIDS and Registration

		/// <summary>
		/// Parameterless delegates let these events match the argumentless Click and DblClick
		/// methods of the COM events interface.
		/// </summary>
		public delegate void ClickEventHandler();

		public delegate void DblClickEventHandler();

		public delegate void MoveFocusEventHandler(bool moveForward);

		public delegate void NextButtonClickecEventHandler();

		/// <summary>
		/// ClassId equals the Guid attribute on this class, and InterfaceId and EventsId are reused
		/// as the Guids of the two interfaces below, so all three must change together.
		/// </summary>
		public const string ClassId = "a78515af-c15e-4f13-8ecd-a398ae76d9f9";
		public const string InterfaceId = "ef4746a9-c944-4dd0-bc49-304d62603481";
		public const string EventsId = "5a798ec3-4a07-42e8-b64c-3a8e84d00703";
		// ReSharper restore InconsistentNaming

		[EditorBrowsable(EditorBrowsableState.Never)]
		[ComRegisterFunction]
		private static void Register(Type type)
		{
			// Runs when the assembly is registered for COM; the registry work itself is done by
			// ComRegistration.
			ComRegistration.RegisterControl(type);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[ComUnregisterFunction]
		private static void Unregister(Type type)
		{
			ComRegistration.UnregisterControl(type);
		}

		#endregion

		/// <summary>
		/// new hides Control.Click so COM clients see a parameterless event; the base Click is
		/// wired in the constructor and relayed here.
		/// </summary>
		public new event ClickEventHandler Click;

		public new event DblClickEventHandler DblClick;

		private void VbRecordSelectMethodControlClick(object sender, EventArgs e)
		{
			Click?.Invoke();
		}

		private void VbRecordSelectMethodControlDblClick(object sender, EventArgs e)
		{
			DblClick?.Invoke();
		}

		/// <summary>
		/// Re-declared so the property belongs to IVb6VbRecordSelectMethodControlMembers with its
		/// own DispId; it only passes through to the base.
		/// </summary>
		public new bool Visible
		{
			get => base.Visible;
			set => base.Visible = value;
		}

		public new bool Enabled
		{
			get => base.Enabled;
			set => base.Enabled = value;
		}

		public int ForegroundColor
		{
			// Colors cross the COM boundary as OLE color integers, converted in both directions by
			// ActiveXControlHelpers.
			get => ActiveXControlHelpers.GetOleColorFromColor(ForeColor);
			set => ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value);
		}

		public int BackgroundColor
		{
			get => ActiveXControlHelpers.GetOleColorFromColor(BackColor);
			set => BackColor = ActiveXControlHelpers.GetColorFromOleColor(value);
		}

		public IFontDisp ControlFont
		{
			// Rebuilds the font in GraphicsUnit.Point, taking Font.Size as a point value, before
			// converting it to IFontDisp.
			get => ActiveXControlHelpers.GetIFontDispFromFont(new System.Drawing.Font(Font.Name, Font.Size, Font.Style, System.Drawing.GraphicsUnit.Point, Font.GdiCharSet));
			set => Font = ActiveXControlHelpers.GetFontFromIFontDisp(value);
		}

		public void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top)
		{
			// When the workstation settings report no background image, the picture argument is
			// ignored and both this control and the inner WPF control take the configured
			// background color.
			if (!ActiveWorkstationSettings.Instance().AppearanceOptions.IsBackgroundImageAvailable())
			{
				BackgroundColor = ActiveWorkstationSettings.Instance().AppearanceOptions.BackgroundColor;
				recordSelectMethodControl1.Background =
					ActiveWorkstationSettings.Instance().AppearanceOptions.GetBackgroundColorBrush();
				return;
			}
			// The image brush uses the inner control's ActualWidth and ActualHeight, so it relies
			// on the WPF control having been laid out.
			recordSelectMethodControl1.Background = ActiveXControlHelpers.PictureDispToImageBrush(CreateGraphics(), pictureDisp, left, top, recordSelectMethodControl1.ActualWidth, recordSelectMethodControl1.ActualHeight);
		}

		private void VbRecordSelectMethodControlLostFocus(object sender, EventArgs e)
		{
			ActiveXControlHelpers.HandleFocus(this);
		}

		public VbRecordSelectMethodControl()
		{
			// Must run first: the handlers below and OnCreateControl use
			// recordSelectMethodControl1, which this creates.
			InitializeComponent();
			DoubleClick += VbRecordSelectMethodControlDblClick;
			base.Click += VbRecordSelectMethodControlClick;
			LostFocus += VbRecordSelectMethodControlLostFocus;
			ControlAdded += VbRecordSelectMethodControlControlAdded;
			// Called directly so forwarding from the inner control is wired at construction;
			// because OnCreateControl unsubscribes before subscribing, a later call by the
			// framework does not double the handlers.
			OnCreateControl();
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// Add Focus event which foolishly doesn't work under .NET 4.0
			if (m.Msg == ActiveXControlHelpers.WM_SETFOCUS)
			{
				OnEnter(EventArgs.Empty);
			}
			else if (m.Msg == ActiveXControlHelpers.WM_PARENTNOTIFY && (m.WParam.ToInt32() == ActiveXControlHelpers.WM_LBUTTONDOWN || m.WParam.ToInt32() == ActiveXControlHelpers.WM_RBUTTONDOWN))
			{
				// A mouse click on a child counts as entering only when focus is not already
				// inside, so clicks between children raise no extra Enter.
				if (!ContainsFocus)
				{
					OnEnter(EventArgs.Empty);
				}
			}
			else if (m.Msg == ActiveXControlHelpers.WM_DESTROY)
			{
				// Skipped when disposal is finished or already running, so Dispose is not
				// re-entered.
				if (!IsDisposed && !Disposing)
				{
					Dispose();
				}
			}
			// The base still processes every message, including those handled above.
			base.WndProc(ref m);
		}

		private void VbRecordSelectMethodControlControlAdded(object sender, System.Windows.Forms.ControlEventArgs e)
		{
			ActiveXControlHelpers.WireUpHandlers(e.Control, ValidationHandler);
		}

		internal  void ValidationHandler(object sender, EventArgs e)
		{
			// Returns at once while focus is still inside this control, so moving between its own
			// children raises no Leave or validation.
			if (ContainsFocus) return;

			OnLeave(e);

			if (CausesValidation)
			{
				var cancelEventArgs = new CancelEventArgs();
				OnValidating(cancelEventArgs);

				// A handler that sets Cancel pulls focus back to the active child; otherwise
				// Validated is raised with the original event args.
				if (cancelEventArgs.Cancel && null != ActiveControl) ActiveControl.Focus();
				else OnValidated(e);
			}
		}

		public RecordSelectionMethods GetSelectionMethod()
		{
			return recordSelectMethodControl1.GetSelectionMethod();
		}

		public event MoveFocusEventHandler MoveFocus;

		private void TabHandler(object sender, KeyEventArgs e)
		{
			try
			{
				if (e.Key != Key.Tab)
				{
					return;
				}
				// Only senders implementing IVb6CompatWpfControl can answer the first/last focus
				// questions; any other sender is ignored.
				var control = sender as IVb6CompatWpfControl;
				if (control == null)
				{
					return;
				}

				bool shiftPressed = ModifierKeys.HasFlag(System.Windows.Forms.Keys.Shift);

				// Example: Shift+Tab while the first visible button has focus gives
				// MoveFocus(false), and plain Tab on the last visible button gives
				// MoveFocus(true); in both cases the key is marked handled so WPF does not move
				// focus itself, and every other Tab is left to WPF.
				if (shiftPressed && control.DoesFirstControlHaveFocus() ||
					!shiftPressed && control.DoesLastControlHaveFocus())
				{
					MoveFocus?.Invoke(!ModifierKeys.HasFlag(System.Windows.Forms.Keys.Shift));
					e.Handled = true;
				}
			} catch (Exception exception)
			{
				// Exceptions go to the HandleException extension rather than escaping into the key
				// event pipeline.
				exception.HandleException();
			}
		}

        private void RecordSelectMethodNextButtonClicked()
        {
            NextButtonClicked?.Invoke();
        }

        protected override void OnCreateControl()
		{
			base.OnCreateControl();

			// Removing before adding keeps exactly one subscription no matter how often
			// OnCreateControl runs.
			recordSelectMethodControl1.NextButtonClicked -= RecordSelectMethodNextButtonClicked;
			recordSelectMethodControl1.NextButtonClicked += RecordSelectMethodNextButtonClicked;

			recordSelectMethodControl1.KeyDown -= TabHandler;
			recordSelectMethodControl1.KeyDown += TabHandler;
		}

		public event UiWizardButtonEventHandler SetBackButton;

		public event UiWizardButtonEventHandler SetNextButton;

		public event NextButtonClickecEventHandler NextButtonClicked;
	}

	// GUID for events have to match what's defined in interface
	[ComVisible(true)]
	[Guid(VbRecordSelectMethodControl.EventsId)]
	[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
	public interface IVb6VbRecordSelectMethodControlEvents
	{
		/// <summary>
		/// COM clients bind to these DispIds, so renumbering them breaks already compiled callers.
		/// </summary>
		[DispId(0)]
		void Click();

		[DispId(1)]
		void DblClick();

		[DispId(2)]
		void SetNextButton(object sender, UiWizardButtonEventArgs e);

		[DispId(3)]
		void SetBackButton(object sender, UiWizardButtonEventArgs e);

		[DispId(4)]
		void NextButtonClicked();

		[DispId(5)]
		void MoveFocus(bool moveForward);
	}

	// GUID always have to be the same as the Interface Id on the Control class
	[ComVisible(true)]
	[Guid(VbRecordSelectMethodControl.InterfaceId)]
	public interface IVb6VbRecordSelectMethodControlMembers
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
		IFontDisp ControlFont { get; set; }

		[DispId(6)]
		void Refresh();

		/// <summary>
		/// These two members have no DispId, so COM interop assigns their ids automatically.
		/// </summary>
		void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top);

		RecordSelectionMethods GetSelectionMethod();
	}

	[ComVisible(true)]
	public enum RecordSelectionMethods
	{
		/// <summary>
		/// COM clients see these as 0 and 1; GetSelectionMethod returns the first only when the
		/// single-record button is checked.
		/// </summary>
		SearchForSingleRecord,
		SelectRecordFromList
	}
}
