/*
 * Hosts the WPF SettingsExpanderControl inside a WinForms UserControl through an ElementHost, and
 * registers the result as a COM control for a VB-style host. Host calls for initialising, focusing
 * a category and marking errors are passed straight to the inner control. The inner control's
 * category-changed and validation events are raised again on this class. Tab handling and window
 * messages move focus between the host and the WPF content. Colour and font properties convert
 * between OLE and .NET types.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Interop;
using stdole;
using Dalladex.WorkstationTaskSettings;
using SyneRa.Exceptions;
using Dalladex.CategoryExpander;
using Dalladex.Desktop.Common;
using Dalladex.ProgramSettings.Ui.Views;

namespace Dalladex.ProgramSettings.Ui
{
	/// <summary>
	/// The ClassId, InterfaceId and EventsId constants below feed these attributes. Changing them
	/// changes the COM identity under which the control is registered.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), Guid(ClassId), ComSourceInterfaces(typeof(IVbSettingsExpanderControlEvents))]
	[Microsoft.VisualBasic.ComClass(ClassId, InterfaceId, EventsId)]
	public class VbSettingsExpanderControl : System.Windows.Forms.UserControl, IVbSettingsExpanderControlMembers
	{

        public const string ClassId = "85d7ecee-d176-420e-b81e-43337ce88cc6";
        public const string InterfaceId = "16bbc429-0515-4cea-aceb-da82eb9e087d";
        public const string EventsId = "c67db84f-2726-43d7-99f8-1ad7677a241c";

        private System.ComponentModel.IContainer components;
        private ElementHost elementHost1;
        private Views.SettingsExpanderControl settingsExpanderControl1;

        #region Register the Class as a Control
		
        /// <summary>
        /// Runs during COM registration of the assembly for this type; the work is delegated to
        /// ComRegistration.RegisterControl.
        /// </summary>
        [ComRegisterFunction(), EditorBrowsable(EditorBrowsableState.Never)]
		private static void Register(Type type)
		{
			ComRegistration.RegisterControl(type);
		}

		[ComUnregisterFunction(), EditorBrowsable(EditorBrowsableState.Never)]
        private static void Unregister(Type type)
        {
            ComRegistration.UnregisterControl(type);
        }
		#endregion
        
		#region VB Interop

        /// <summary>
        /// The argument is true for a forward Tab and false for Shift+Tab.
        /// </summary>
        public delegate void MoveFocusEventHandler(bool moveForward);
        public event MoveFocusEventHandler MoveFocus;

        /// <summary>
        /// Handles only the Tab key, and only from a sender that implements IVb6CompatWpfControl.
        /// When focus would leave the first or last inner control, MoveFocus is raised so the host
        /// can take focus. Handled is set so WPF does not move focus itself as well.
        /// </summary>
        private void TabHandler(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key != Key.Tab)
                    return;

                var wpfControl = sender as IVb6CompatWpfControl;

                if (wpfControl == null)
                    return;

                // Shift is read from WinForms ModifierKeys, not from the WPF event arguments.
                bool isShiftPressed = ModifierKeys.HasFlag(System.Windows.Forms.Keys.Shift);

                if ((isShiftPressed && wpfControl.DoesFirstControlHaveFocus()) ||
                    (!isShiftPressed && wpfControl.DoesLastControlHaveFocus()))
                {
                    // Example: with Shift held and the first control focused, the event is raised
                    // with false, asking the host to move focus backwards.
                    MoveFocus?.Invoke(!ModifierKeys.HasFlag(System.Windows.Forms.Keys.Shift));

                    e.Handled = true;
                }
			}
			catch (System.Exception ex)
			{
				// Exceptions are passed to HandleException instead of propagating back through the
				// WPF key event.
				ex.HandleException();
			}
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

        /// <summary>
        /// The host exchanges colours as OLE colour integers; both accessors convert to and from
        /// System.Drawing.Color on the base ForeColor.
        /// </summary>
        public int ForegroundColor
        {
            get { return ActiveXControlHelpers.GetOleColorFromColor(base.ForeColor); }
            set { base.ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
        }

        public int BackgroundColor
        {
            get { return ActiveXControlHelpers.GetOleColorFromColor(base.BackColor); }
            set { base.BackColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
        }

        public stdole.IFontDisp ControlFont
        {
            // The getter builds a new Font in point units from the current name, size, style and
            // GDI charset before converting it to IFontDisp.
            get { return ActiveXControlHelpers.GetIFontDispFromFont(new System.Drawing.Font(base.Font.Name, base.Font.Size, base.Font.Style, System.Drawing.GraphicsUnit.Point, base.Font.GdiCharSet)); }
            set { base.Font = ActiveXControlHelpers.GetFontFromIFontDisp(value); }
        }
		
		#endregion


        /// <summary>
        /// InitializeComponent must run first because OnCreateControl subscribes to
        /// settingsExpanderControl1, which it creates.
        /// </summary>
        public VbSettingsExpanderControl()
        {
            InitializeComponent();

            Enter += VbSettingsExpanderControlEnter;
            // Called directly so TabHandler is attached to the inner control as soon as the
            // control is constructed.
            OnCreateControl();
        }

        /// <summary>
        /// Win32 message identifiers compared against in WndProc.
        /// </summary>
        const int WM_SETFOCUS = 0x0007;
        const int WM_PARENTNOTIFY = 0x0210;

        const int WM_LBUTTONDOWN = 0x0201;
        const int WM_RBUTTONDOWN = 0x0204;

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // A window-level focus message is turned into Enter so VbSettingsExpanderControlEnter
            // can pass focus on to a child control.
            if (m.Msg == WM_SETFOCUS)
                OnEnter(System.EventArgs.Empty);
            else if (m.Msg == WM_PARENTNOTIFY && (m.WParam.ToInt32() == WM_LBUTTONDOWN || m.WParam.ToInt32() == WM_RBUTTONDOWN))
            {
                // A mouse-button parent notification raises Enter only when focus is outside this
                // control, so clicks inside it do not reselect a child.
                if (ContainsFocus == false)
                    OnEnter(System.EventArgs.Empty);
            }
            else if (m.Msg == ActiveXControlHelpers.WM_DESTROY && (IsDisposed == false && Disposing == false))
            {
                // When the window is destroyed, the control disposes itself once; the IsDisposed
                // and Disposing checks stop a second Dispose.
                Dispose();
            }
            // Every message, including those handled above, still goes to the base WndProc.
            base.WndProc(ref m);
        }

        protected override void OnCreateControl()
        {
            try
            {
                base.OnCreateControl();
                settingsExpanderControl1.KeyDown += TabHandler;
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// If the workstation has no background image, the picture arguments are ignored and the
        /// configured colour and brush are applied instead. Otherwise the picture becomes an image
        /// brush offset by left and top and sized to this control.
        /// </summary>
        public void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top)
        {
            try
            {
                if (ActiveWorkstationSettings.Instance().AppearanceOptions.IsBackgroundImageAvailable() == false)
                {
                    BackgroundColor = ActiveWorkstationSettings.Instance().AppearanceOptions.BackgroundColor;
                    settingsExpanderControl1.Background = ActiveWorkstationSettings.Instance().AppearanceOptions.GetBackgroundColorBrush();
                    return;
                }

                settingsExpanderControl1.Background = ActiveXControlHelpers.PictureDispToImageBrush(this.CreateGraphics(), pictureDisp, left, top, this.Width, this.Height);
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Passes both permission flags to the inner control, which rebuilds its groups from them.
        /// </summary>
        public void InitializeControl(bool canUserModifyGlobalSettings, bool canUserModifyLocalSettings)
        {
            settingsExpanderControl1.InitializeControl(canUserModifyGlobalSettings, canUserModifyLocalSettings);

            // Removing the handlers before adding them keeps one subscription each when the host
            // calls InitializeControl more than once.
            settingsExpanderControl1.OnCategoryChangedEvent -= OnCategoryChanged;
            settingsExpanderControl1.IsInputValidForCurrentCategoryEvent -= OnIsInputValidForCurrentCategory;

            settingsExpanderControl1.OnCategoryChangedEvent += OnCategoryChanged;
            settingsExpanderControl1.IsInputValidForCurrentCategoryEvent += OnIsInputValidForCurrentCategory;
        }

        public void SetFocusToCategory(Enums.ProgramSettingsCategories category)
        {
            settingsExpanderControl1.SetFocusToCategory(category);
        }

        public void SetErrorForCategory(Enums.ProgramSettingsCategories category)
        {
            settingsExpanderControl1.SetErrorForCategory(category);
        }

        public void RemoveErrorForCategory(Enums.ProgramSettingsCategories category)
        {
            settingsExpanderControl1.RemoveErrorForCategory(category);
        }

        public void ClearErrors()
        {
            settingsExpanderControl1.ClearErrors();
        }

        public event OnCategoryChangedEventHandler CategoryChangedEvent;
        public delegate void OnCategoryChangedEventHandler(Enums.ProgramSettingsGroups group, Enums.ProgramSettingsCategories settings);
        /// <summary>
        /// Forwards the inner control's group and category unchanged; nothing happens when the host
        /// has no subscriber.
        /// </summary>
        private void OnCategoryChanged(Enums.ProgramSettingsGroups group, Enums.ProgramSettingsCategories category)
        {
            if (CategoryChangedEvent != null)
                CategoryChangedEvent(group, category);
        
        }

        public event IsInputValidForCurrentCategoryEventHandler IsInputValidForCurrentCategoryEvent;
        public delegate void IsInputValidForCurrentCategoryEventHandler(out bool isValid);
        /// <summary>
        /// isValid starts true, so with no host subscriber the current category counts as valid. An
        /// exception from the host handler is handled here instead of reaching the inner control.
        /// </summary>
        private void OnIsInputValidForCurrentCategory(out bool isValid)
        {
            isValid = true;

            try
            {
                if (IsInputValidForCurrentCategoryEvent != null)
                    IsInputValidForCurrentCategoryEvent(out isValid);
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
            }
        }

        private void VbSettingsExpanderControlEnter(object sender, System.EventArgs e)
        {
            try
            {
                // Entering with Tab selects the first child and with Shift+Tab the last one,
                // without wrapping, taking nested children into account and not limited to tab
                // stops.
                SelectNextControl(this, ModifierKeys.HasFlag(System.Windows.Forms.Keys.Shift) == false, false, true, false);
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Only the designer container is disposed here; the base call disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// The ElementHost fills the control, and its child is the WPF settings control that every
        /// forwarding method uses.
        /// </summary>
        private void InitializeComponent()
        {
            elementHost1 = new ElementHost();
            settingsExpanderControl1 = new Views.SettingsExpanderControl();
            SuspendLayout();

            elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            elementHost1.Location = new System.Drawing.Point(0, 0);
            elementHost1.Name = "elementHost1";
            elementHost1.Size = new System.Drawing.Size(150, 150);
            elementHost1.TabIndex = 0;
            elementHost1.Text = "elementHost1";
            elementHost1.Child = settingsExpanderControl1;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(elementHost1);
            Name = "VbSettingsExpanderControl";
            ResumeLayout(false);
        }

    }
}
