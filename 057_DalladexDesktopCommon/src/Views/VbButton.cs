/*
 * Wraps a WPF DalladexButton in a WinForms UserControl through an ElementHost and registers it
 * with COM, so a VB6 form can host it like an ActiveX button. The constructor builds the child
 * tree and then calls OnCreateControl, which hooks the WPF button's click and key events. Those
 * handlers raise the COM-visible Click and MoveFocus events. Properties forward either to the
 * UserControl itself (colors, font, visibility) or to the hosted button (caption, default,
 * cancel), converting OLE colors and IFontDisp fonts on the way. Most members catch every
 * exception, pass it to HandleException, and getters then return a fallback value instead of
 * throwing into the COM caller.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using SyneRa.Exceptions;
using stdole;
using Microsoft.VisualBasic;
using Keys = System.Windows.Forms.Keys;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace Dalladex.Desktop.Common.Views
{
    /// <summary>
    /// COM matches each method of IVb6DalladexButtonEvents to the event of the same name here, so
    /// Click and MoveFocus must keep their names and delegate signatures in step with that
    /// interface.
    /// </summary>
    [Guid(ClassId)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IVb6DalladexButtonEvents))]
    [ComClass(ClassId, InterfaceId, EventsId)]
    public class VbButton : UserControl, IVb6DalladexButtonMembers
    {
        #region static Summary

        /// <summary>
        /// These GUIDs are the control's registered COM identity; changing any of them breaks
        /// existing VB6 references to the control.
        /// </summary>
        public const string ClassId = "40030ec4-a6fb-4e4f-b849-1630da541b6c";
        public const string InterfaceId = "0c07d9e2-3604-45ab-a851-2ea1d2b2c99f";
        public const string EventsId = "914ca22b-547d-4f87-8baa-6ef46d1a13ac";

        #region ComRegisterFunction

        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComRegisterFunction]
        static void Register(Type type)
        {
            // Called by the COM registration tooling when the assembly is registered; the
            // control-specific registry work is delegated to ComRegistration.
            ComRegistration.RegisterControl(type);
        }

        #endregion

        #region ComUnregisterFunction

        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComUnregisterFunction]
        static void Unregister(Type type)
        {
            // Mirror of Register, run when the assembly is unregistered for COM.
            ComRegistration.UnregisterControl(type);
        }

        #endregion

        #endregion

        private const int WM_DESTROY = 0x0002;
        private const int WM_SETFOCUS = 0x0007;
        private const int WM_PARENTNOTIFY = 0x0210;
        /// <summary>
        /// The two mouse-button values are compared against the WParam of WM_PARENTNOTIFY to detect
        /// a press inside a child window.
        /// </summary>
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;

        private IContainer components;
        private ElementHost elementHost1;
        /// <summary>
        /// Created in InitializeComponent and set as the ElementHost's Child; caption, default and
        /// cancel state live here, not on the UserControl.
        /// </summary>
        private DalladexButton dalladexButton1;

        public event ClickEventHandler Click;

        private void DalladexButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // If an earlier handler on the route has already handled this click, Click is not
                // raised a second time.
                if (e.Handled)
                    return;

                e.Handled = true;

                // Null-conditional so a click with no COM sink attached does nothing.
                Click?.Invoke();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Parameterless, so VB6 sees a plain Click() event.
        /// </summary>
        public delegate void ClickEventHandler();

        public event MoveFocusEventHandler MoveFocus;

        /// <summary>
        /// Lets Tab leave the hosted WPF content when focus is already at its first or last
        /// element; any other key, or a sender not implementing IVb6CompatWpfControl, is ignored.
        /// </summary>
        private void TabHandler(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key != Key.Tab)
                    return;

                IVb6CompatWpfControl wpfControl = sender as IVb6CompatWpfControl;

                if (wpfControl == null)
                    return;

                bool isShiftKeyDown = ModifierKeys.HasFlag(Keys.Shift);
                bool isLastControlAndNotShiftTab = !isShiftKeyDown && wpfControl.DoesLastControlHaveFocus();
                bool isFirstControlAndShiftTab = isShiftKeyDown && wpfControl.DoesFirstControlHaveFocus();

                // Example: plain Tab with the last element focused gives MoveFocus(true);
                // Shift+Tab with the first focused gives MoveFocus(false); Tab from the first
                // element returns here and WPF moves focus inside the button.
                if (!isFirstControlAndShiftTab && !isLastControlAndNotShiftTab)
                    return;

                // Marking the key handled stops WPF from also cycling focus within its own
                // content.
                e.Handled = true;

                MoveFocus?.Invoke(!ModifierKeys.HasFlag(Keys.Shift));
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// moveForward is true for Tab and false for Shift+Tab.
        /// </summary>
        public delegate void MoveFocusEventHandler(bool moveForward);

        #region Public Properties Needed to Emulate the DalladexButton Active X Control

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

        /// <summary>
        /// The value is an OLE_COLOR integer; if the conversion fails, the getter returns 0 and the
        /// setter falls back to black.
        /// </summary>
        public int ForegroundColor
        {
            get
            {
                try
                {
                    return ForeColor.GetOleColorFromColor();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return 0;
                }
            }
            set
            {
                try
                {
                    ForeColor = value.GetColorFromOleColor();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    ForeColor = Color.Black;
                }
            }
        }

        /// <summary>
        /// Same OLE_COLOR handling as ForegroundColor, but a failed set falls back to white.
        /// </summary>
        public int BackgroundColor
        {
            get
            {
                try
                {
                    return BackColor.GetOleColorFromColor();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return 0;
                }
            }
            set
            {
                try
                {
                    BackColor = value.GetColorFromOleColor();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    BackColor = Color.White;
                }
            }
        }

        public string Caption
        {
            get
            {
                try
                {
                    return dalladexButton1.Caption;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return string.Empty;
                }
            }
            set
            {
                try
                {
                    dalladexButton1.Caption = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        public IFontDisp ControlFont
        {
            get
            {
                try
                {
                    // The copy is always built with GraphicsUnit.Point, so the current Size is
                    // reported as points whatever its unit; for example, a 12-pixel font comes
                    // back as a 12-point font.
                    return new Font(Font.Name,
                            Font.Size,
                            Font.Style,
                            GraphicsUnit.Point,
                            Font.GdiCharSet)
                        .GetIFontDispFromFont();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // Null tells the COM caller that no font could be produced.
                    return null;
                }
            }
            set
            {
                try
                {
                    // Replaces the UserControl's Font; a value that cannot be converted leaves the
                    // current font unchanged.
                    Font = value.GetFontFromIFontDisp();
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        public bool Default
        {
            get
            {
                try
                {
                    return dalladexButton1.IsDefault;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    dalladexButton1.IsDefault = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        public bool Cancel
        {
            get
            {
                try
                {
                    return dalladexButton1.IsCancel;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return false;
                }
            }
            set
            {
                try
                {
                    dalladexButton1.IsCancel = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }
        #endregion

        public VbButton()
        {
            try
            {
                // Must run first, because OnCreateControl below subscribes to dalladexButton1,
                // which exists only after this call.
                InitializeComponent();
                // Whenever the control itself is entered, focus is passed straight on to the next
                // control.
                Enter += Vb6DalladexButtonEnter;

                OnCreateControl();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            try
            {
                // WM_SETFOCUS raises Enter explicitly, so Vb6DalladexButtonEnter runs when the
                // host gives this window focus.
                if (m.Msg == WM_SETFOCUS)
                {
                    OnEnter(EventArgs.Empty);
                }
                else if (m.Msg == WM_PARENTNOTIFY && (m.WParam.ToInt32() == WM_LBUTTONDOWN || m.WParam.ToInt32() == WM_RBUTTONDOWN))
                {
                    // A mouse press in a child window raises Enter only when focus is not already
                    // inside, so clicks within the button do not re-enter it.
                    if (!ContainsFocus)
                        OnEnter(EventArgs.Empty);
                }
                else if (m.Msg == WM_DESTROY && !IsDisposed && !Disposing)
                {
                    // When the host destroys the window, the control is disposed; the IsDisposed
                    // and Disposing checks keep this from re-entering during an ongoing disposal.
                    base.Dispose();
                }

                // The message still reaches default processing after the extra handling above.
                base.WndProc(ref m);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        #region VBControlMethods

        protected override void OnCreateControl()
        {
            try
            {
                base.OnCreateControl();
                // Hooks the WPF button's events to the handlers that raise the COM events.
                dalladexButton1.ButtonClick += DalladexButtonClick;
                dalladexButton1.KeyDown += TabHandler;
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        private void Vb6DalladexButtonEnter(object sender, EventArgs e)
        {
            try
            {
                // Searches from this control through nested children, ignoring TabStop and without
                // wrapping; Shift reverses the direction.
                SelectNextControl(this, !ModifierKeys.HasFlag(Keys.Shift), false, true, false);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// The host fills the control at the 105 by 62 default size, with TabStop off so it is not
        /// a tab stop of its own; AutoScaleMode None keeps the size the VB6 form sets from being
        /// rescaled.
        /// </summary>
        private void InitializeComponent()
        {
            elementHost1 = new ElementHost();
            dalladexButton1 = new DalladexButton();
            SuspendLayout();
            elementHost1.Dock = DockStyle.Fill;
            elementHost1.Location = new System.Drawing.Point(0, 0);
            elementHost1.Name = "elementHost1";
            elementHost1.Size = new System.Drawing.Size(105, 62);
            elementHost1.TabIndex = 0;
            elementHost1.TabStop = false;
            elementHost1.Text = "elementHost1";
            elementHost1.Child = dalladexButton1;
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(elementHost1);
            Name = "Vb6DalladexButton";
            Size = new System.Drawing.Size(105, 62);
            ResumeLayout(false);
        }
    }
}
