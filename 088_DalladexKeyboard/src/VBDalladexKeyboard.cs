/*
 * A Windows Forms user control, registered for COM, that hosts the WPF DalladexKeyboard inside an
 * ElementHost so a COM container can embed it. The constructor builds the host, subscribes to
 * Enter and calls OnCreateControl, which hooks the keyboard's KeyDown to TabHandler. At the first
 * or last inner control, Tab raises MoveFocus to the container instead of moving focus within the
 * keyboard. WndProc turns focus and child mouse-down messages into Enter, which selects an inner
 * control, and disposes the control when its window is destroyed. Color and font properties
 * convert between OLE and .NET forms.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.WorkstationTaskSettings;
using Microsoft.VisualBasic;
using stdole;
using Color = System.Drawing.Color;
using Input = System.Windows.Input.Key;
using UserControl = System.Windows.Forms.UserControl;
namespace Dalladex.Keyboard;
/// <summary>
/// DalladexKeyboard.NET control.
/// </summary>
[Guid(VBDalladexKeyboard.ClassId)]
[ClassInterface(ClassInterfaceType.None)]
[ComSourceInterfaces(typeof (IVBDalladexKeyboardEvents))]
[ComClass(VBDalladexKeyboard.ClassId, VBDalladexKeyboard.InterfaceId, VBDalladexKeyboard.EventsId)]
// ReSharper disable once InconsistentNaming
public class VBDalladexKeyboard :UserControl, IVBDalladexKeyboardMembers    {
	private IContainer components;
	/// <summary>
	/// Hosts the WPF keyboard and is docked to fill the whole control.
	/// </summary>
	private ElementHost elementHost1;
	/// <summary>
	/// The WPF keyboard; its KeyDown feeds TabHandler and SetBackgroundPicture sets its Background.
	/// </summary>
	private DalladexKeyboard dalladexKeyboard1;
	#region COM_STUFF
		/// <summary>
		/// The Guid and ComClass attributes on this class and on both interfaces use these
		/// constants, so changing one gives that COM identity a new GUID.
		/// </summary>
		public const string ClassId = "a90ebdd7-5914-4b9a-bfac-374a31f65b7d";
		public const string InterfaceId = "ec5e5fec-b57b-41ef-ab68-3b06c36788dc";
		public const string EventsId = "d16ee5ca-ac8a-4004-8065-97b4d24026a3";
	
		#region ComRegisterFunction and Unregister

		/// <summary>
		/// Called during user control registration on the machine.
		/// </summary>
		/// <param name="type">The type of the registering control.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[ComRegisterFunction]
		static void Register(Type type)
		{
			ComRegistration.RegisterControl(type);
		}

		/// <summary>
		/// Called during control unregistration on the machine.
		/// </summary>
		/// <param name="type">The type of the unregistering control.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[ComUnregisterFunction]
		static void Unregister(Type type)
		{
			ComRegistration.UnregisterControl(type);
		}

		#endregion
	#endregion
	
	public VBDalladexKeyboard()
	{
		InitializeComponent();

		// WndProc raises Enter on WM_SETFOCUS and on mouse clicks, so this handler is what moves
		// focus into the hosted keyboard.
		Enter += VBDalladexKeyboardEnter;

		OnCreateControl();
	}
	#region COM_STUFF
		
		/// <summary>
		/// Raised when focus should leave the keyboard in the given direction.
		/// </summary>
		public delegate void MoveFocusEventHandler(bool moveForward);

		/// <summary>
		/// TabHandler raises this with true for Tab and false for Shift+Tab; COM clients receive it
		/// as the MoveFocus event of IVBDalladexKeyboardEvents.
		/// </summary>
		public event MoveFocusEventHandler? MoveFocus;

		/// <summary>
		/// Win32 message identifiers handled in WndProc.
		/// </summary>
		private const int WM_DESTROY = 0x0002;
		private const int WM_SETFOCUS = 0x0007;
		private const int WM_PARENTNOTIFY = 0x0210;

		private void TabHandler(object sender, System.Windows.Input.KeyEventArgs e)
		{
			try
			{
				// Only Tab is intercepted; every other key reaches the keyboard unchanged.
				if (e.Key != Input.Tab) return;

				// The focus boundary checks come from IVb6CompatWpfControl, so a sender without it
				// is ignored.
				if (sender is not IVb6CompatWpfControl control) return;

				var shift = ModifierKeys.HasFlag(Keys.Shift);

				// && binds tighter than ||, giving two cases: Shift+Tab with the first inner
				// control focused, or plain Tab with the last one focused.
				if (shift && control.DoesFirstControlHaveFocus() || !shift && control.DoesLastControlHaveFocus())
				{
					// The argument is the negated Shift state, so true means forward.
					MoveFocus?.Invoke(!ModifierKeys.HasFlag(Keys.Shift));

					// Marking the key handled keeps WPF from also moving focus inside the
					// keyboard.
					e.Handled = true;
				}
			}
			catch (Exception ex) { ex.HandleException(); }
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

		public new int ForegroundColor
		{
			// Colors cross COM as OLE color integers and are converted to and from
			// System.Drawing.Color on every access.
			get { return ActiveXControlHelpers.GetOleColorFromColor(ForeColor); }
			set { ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
		}

		public new int BackgroundColor
		{
			get { return ActiveXControlHelpers.GetOleColorFromColor(BackColor); }
			set { BackColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
		}


		public new IFontDisp ControlFont
		{
			get
			{
				// The current font is rebuilt with the point unit before it is converted to
				// IFontDisp.
				return ActiveXControlHelpers.GetIFontDispFromFont(new Font(Font.Name, Font.Size, Font.Style, GraphicsUnit.Point, Font.GdiCharSet));
			}
			set { Font = ActiveXControlHelpers.GetFontFromIFontDisp(value); }
		}

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			// Each WM_SETFOCUS raises Enter so that focus is pushed on into the keyboard.
			if (m.Msg == WM_SETFOCUS)
			{
				OnEnter(EventArgs.Empty);
			}
			else if (m.Msg == WM_PARENTNOTIFY)
			{
				//left or right mouse button pressed inside the control

				if (m.WParam.ToInt32() == ActiveXControlHelpers.WM_LBUTTONDOWN || m.WParam.ToInt32() == ActiveXControlHelpers.WM_RBUTTONDOWN)
				{
					// Enter is raised only when focus is outside the control, so a click inside an
					// already focused keyboard does not run the Enter handler again.
					if (!ContainsFocus)
					{
						OnEnter(EventArgs.Empty);
					}
				}
			}
			else if (m.Msg == WM_DESTROY)
			{
				// The checks keep Dispose from being entered while disposal is running or already
				// done.
				if (IsDisposed == false && Disposing == false)
				{
					Dispose();
				}
			}

			// Every message, including those handled above, still reaches the base procedure.
			base.WndProc(ref m);
		}

		#endregion
		
		protected override void OnCreateControl()
		{
			try
			{
				base.OnCreateControl();

				dalladexKeyboard1.KeyDown += TabHandler;
			}
			catch (Exception ex) { ex.HandleException(); }
		}
		
		public void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top)
		{
			try
			{
				// Without an available background image, the workstation's configured color is
				// used for both this control and the keyboard, and the picture argument is
				// ignored.
				if (ActiveWorkstationSettings.Instance().AppearanceOptions.IsBackgroundImageAvailable() == false)
				{
					BackgroundColor = ActiveWorkstationSettings.Instance().AppearanceOptions.BackgroundColor;

					dalladexKeyboard1.Background = ActiveWorkstationSettings.Instance().AppearanceOptions.GetBackgroundColorBrush();

					return;
				}

				// Otherwise the picture becomes an image brush, offset by left and top and sized
				// to this control.
				dalladexKeyboard1.Background = ActiveXControlHelpers.PictureDispToImageBrush(CreateGraphics(),
					pictureDisp, left, top, Width, Height);
			}
			catch (Exception ex) { ex.HandleException(); }
		}

		private void VBDalladexKeyboardEnter(object? sender, EventArgs e)
		{
			try
			{
				// Starting the search at the control itself selects an inner control in the
				// direction set by Shift; tab stops are ignored, nested children count, and the
				// search does not wrap.
				SelectNextControl(this, !ModifierKeys.HasFlag(Keys.Shift), false, true, false);
			}
			catch (Exception ex) { ex.HandleException(); }
		}

		private void elementHost1_ChildChanged(object sender, ChildChangedEventArgs e)
		{
			
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Creates the element host, docks it to fill the control and puts the WPF keyboard inside
		/// it; the constructor runs this before it touches dalladexKeyboard1.
		/// </summary>
		private void InitializeComponent()
		{
			elementHost1 = new ElementHost();
			dalladexKeyboard1 = new DalladexKeyboard();
			SuspendLayout();
			// 
			// elementHost1
			// 
			elementHost1.Dock = DockStyle.Fill;
			elementHost1.Location = new Point(0, 0);
			elementHost1.Name = "elementHost1";
			elementHost1.Size = new Size(150, 150);
			elementHost1.TabIndex = 0;
			elementHost1.Text = "elementHost1";
			elementHost1.ChildChanged += elementHost1_ChildChanged;
			elementHost1.Child = dalladexKeyboard1;
			// 
			// VBDalladexKeyboard
			// 
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(elementHost1);
			Name = "VBDalladexKeyboard";
			ResumeLayout(false);
		}
}
