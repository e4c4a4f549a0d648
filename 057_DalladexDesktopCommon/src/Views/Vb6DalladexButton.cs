/*
 * Exposes a WPF button to an ActiveX/COM host, such as a VB6 form, by wrapping it in a Windows
 * Forms UserControl that hosts it through an ElementHost. The constructor builds the control tree
 * and subscribes the WPF button's click and key-down events. Clicks are forwarded as the COM Click
 * event. A Tab that would leave the WPF content is forwarded as MoveFocus, so the host can move
 * focus to its next control. WndProc turns native focus, child-click and destroy messages into
 * Enter handling and disposal, and the properties map colours, fonts and button flags between OLE
 * and .NET forms.
 */
using SyneRa.Exceptions;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using Control = System.Windows.Forms.Control;
using EventArgs = System.EventArgs;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace Dalladex.Desktop.Common.Views
{
    /// <summary>
    /// COM-visible Windows Forms wrapper around a WPF DalladexButton hosted in an ElementHost. Click
    /// and MoveFocus reach the COM host through IVb6DalladexButtonEvents, and every member catches its
    /// own exceptions so none propagate to the caller.
    /// </summary>
    [ComSourceInterfaces(typeof(IVb6DalladexButtonEvents))]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid(ClassId)]
    [Microsoft.VisualBasic.ComClass(ClassId, InterfaceId, EventsId)]
    public class Vb6DalladexButton : UserControl, IVb6DalladexButtonMembers
    {
        #region Class & Interface Ids

        /// <summary>
        /// GUIDs used by the Guid and ComClass attributes above: the class id, the default
        /// interface id and the events interface id, in that order.
        /// </summary>
        public const string ClassId = "40030ec4-a6fb-4e4f-b849-1630da541b6c";

        public const string InterfaceId = "0c07d9e2-3604-45ab-a851-2ea1d2b2c99f";

        public const string EventsId = "914ca22b-547d-4f87-8baa-6ef46d1a13ac";

        #endregion

        #region COM Method Handling

        /// <summary>
        /// Runs when the assembly is registered for COM, because of the ComRegisterFunction
        /// attribute; it receives the type being registered.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComRegisterFunction]
        private static void Register(Type type)
        {
            ComRegistration.RegisterControl(type);
        }

        /// <summary>
        /// Counterpart of Register, run when the assembly is unregistered for COM.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComUnregisterFunction]
        private static void Unregister(Type type)
        {
            ComRegistration.UnregisterControl(type);
        }

        #endregion

        #region Event ClickEvent

        /// <summary>
        /// Parameterless delegate for the COM-visible Click event; the COM host sees no sender or
        /// event arguments.
        /// </summary>
        public delegate void ClickEventHandler();

        private ClickEventHandler ClickEvent;

        /// <summary>
        /// Raised when the button in the control is clicked.
        /// </summary>
        public event ClickEventHandler Click
        {
            add
            {
                // Lock-free add. The loop reads the field, builds the combined delegate and writes
                // it only if the field still holds the value read. If another thread changed the
                // field in between, CompareExchange returns that newer value, which differs from
                // original, so the loop retries from it.
                ClickEventHandler current = ClickEvent;
                ClickEventHandler original;
                do
                {
                    original = current;
                    var comparand = (ClickEventHandler)System.Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref ClickEvent, comparand, original);
                } while (current != original);
            }
            remove
            {
                // Same compare-and-swap retry as add, using Delegate.Remove. Removing a handler
                // that was never added leaves the list unchanged.
                ClickEventHandler current = ClickEvent;
                ClickEventHandler original;
                do
                {
                    original = current;
                    var comparand = (ClickEventHandler)System.Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref ClickEvent, comparand, original);
                } while (current != original);
            }
        }

        private void DalladexButtonClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // A routed click already marked handled is not forwarded, so the COM Click fires
                // at most once per click on this route.
                if (e.Handled) return;
                ClickEvent?.Invoke();
                // Marking the routed event handled stops handlers further along the WPF route from
                // acting on the same click.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        #endregion

        #region Event MoveFocusEvent

        /// <summary>
        /// moveForward is true for Tab and false for Shift+Tab.
        /// </summary>
        public delegate void MoveFocusEventHandler(bool moveForward);

        private MoveFocusEventHandler MoveFocusEvent;

        public event MoveFocusEventHandler MoveFocus
        {
            add
            {
                MoveFocusEventHandler current = MoveFocusEvent;
                MoveFocusEventHandler original;
                do
                {
                    original = current;
                    var comparand = (MoveFocusEventHandler)System.Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref MoveFocusEvent, comparand, original);
                } while (current != original);
            }
            remove
            {
                MoveFocusEventHandler current = MoveFocusEvent;
                MoveFocusEventHandler original;
                do
                {
                    original = current;
                    var comparand = (MoveFocusEventHandler)System.Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange(ref MoveFocusEvent, comparand, original);
                } while (current != original);
            }
        }

        private void TabHandler(object sender, KeyEventArgs e)
        {
            try
            {
                // Only Tab is intercepted. Other keys, and senders that do not implement
                // IVb6CompatWpfControl, are left to normal WPF handling.
                if (e.Key != Key.Tab) return;
                var control = sender as IVb6CompatWpfControl;
                if (control == null) return;
                var shiftKeyPressed = ((ModifierKeys & Keys.Shift) == Keys.Shift);
                // Focus leaves the WPF content only at its edges: Shift+Tab on the first inner
                // control or Tab on the last. Any other Tab stays inside, so WPF moves focus
                // between the inner controls.
                if ((shiftKeyPressed && control.DoesFirstControlHaveFocus()) || (!shiftKeyPressed && control.DoesLastControlHaveFocus()))
                {
                    var moveForward = ((ModifierKeys & Keys.Shift) != Keys.Shift);
                    MoveFocusEvent?.Invoke(moveForward);
                    // Marking the key handled keeps WPF from also moving focus internally after
                    // the host has been asked to move it.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Re-declared members that pass straight through to the base UserControl properties, so
        /// Visible and Enabled are declared on this class itself.
        /// </summary>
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

        public int ForegroundColor
        {
            get
            {
                try
                {
                    // Colours cross the COM boundary as OLE colour integers. If conversion fails,
                    // the getter returns 0.
                    return ActiveXControlHelpers.GetOleColorFromColor(base.ForeColor);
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
                    base.ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value);
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // If the OLE value cannot be converted, the foreground falls back to black
                    // rather than keeping the previous colour.
                    base.ForeColor = System.Drawing.Color.Black;
                }
            }
        }

        public int BackgroundColor
        {
            get
            {
                try
                {
                    return ActiveXControlHelpers.GetOleColorFromColor(base.BackColor);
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
                    base.BackColor = ActiveXControlHelpers.GetColorFromOleColor(value);
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // If conversion fails, the background falls back to white.
                    base.BackColor = System.Drawing.Color.White;
                }
            }
        }

        public string Caption
        {
            get
            {
                try
                {
                    // Caption is stored on the hosted WPF button, not on the UserControl's Text;
                    // on failure the getter returns an empty string.
                    return dalladexButton1.Caption;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return String.Empty;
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

        public stdole.IFontDisp ControlFont
        {
            get
            {
                try
                {
                    // A new Font is built from the current font's name, size, style and character
                    // set, with its unit set to points, and that copy is converted to an
                    // IFontDisp.
                    var font = new System.Drawing.Font(base.Font.Name, base.Font.Size, base.Font.Style, System.Drawing.GraphicsUnit.Point, base.Font.GdiCharSet);
                    return ActiveXControlHelpers.GetIFontDispFromFont(font);
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return null;
                }
            }
            set
            {
                try
                {
                    this.Font = ActiveXControlHelpers.GetFontFromIFontDisp(value);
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
                    // Default and Cancel map onto the WPF button's IsDefault and IsCancel flags.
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

        #region Event Handlers

        /// <summary>
        /// Win32 message numbers checked in WndProc.
        /// </summary>
        private const int WM_DESTROY = 0x0002;
        private const int WM_SETFOCUS = 0x0007;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_PARENTNOTIFY = 0x0210;

        public Vb6DalladexButton()
        {
            try
            {
                // InitializeComponent must run first, because the Enter handler and
                // OnCreateControl both use the hosted controls it creates.
                InitializeComponent();
                this.Enter += Vb6DalladexButtonEnter;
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
                // Native focus arrives as WM_SETFOCUS. Raising Enter here runs
                // Vb6DalladexButtonEnter, which passes focus on to the hosted WPF content.
                if (m.Msg == WM_SETFOCUS) // This control is receiving focus
                {
                    this.OnEnter(EventArgs.Empty);
                }
                else if (m.Msg == WM_PARENTNOTIFY)
                {
                    // WM_PARENTNOTIFY reports events in child windows. Only left and right
                    // button-down notifications are handled here.
                    if (m.WParam.ToInt32() == WM_LBUTTONDOWN || m.WParam.ToInt32() == WM_RBUTTONDOWN)
                    {
                        // The mouse was just clicked on a child control of this one.
                        // We call our OnEnter method if this control doesn't already have focus.

                        if (!this.ContainsFocus)
                        {
                            this.OnEnter(EventArgs.Empty);
                        }
                    }
                }
                else if (m.Msg == WM_DESTROY)
                {
                    if (!IsDisposed && !Disposing) Dispose(); // Causes the .Net object to be destroyed when the VB6 UserControl containing it is destroyed.
                }
                
                // Every message, including the three handled above, still goes to the base WndProc
                // afterwards.
                base.WndProc(ref m);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        protected override void OnCreateControl()
        {
            try
            {
                base.OnCreateControl();
                // Wires the WPF button's click and key-down events into the COM-facing Click and
                // MoveFocus handlers.
                dalladexButton1.ButtonClick += DalladexButtonClick;
                dalladexButton1.KeyDown += TabHandler;
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Runs whenever the control is entered, including the Enter raised from WndProc, and moves
        /// focus into the hosted content.
        /// </summary>
        private void Vb6DalladexButtonEnter(object sender, EventArgs e)
        {
            try
            {
                // The direction follows Shift, so entering with Shift+Tab selects in reverse tab
                // order.
                var moveForward = ((ModifierKeys & Keys.Shift) != Keys.Shift);
                // tabStopOnly is false because elementHost1 has TabStop set to false and would
                // otherwise be skipped. nested is true and wrap is false.
                SelectNextControl(this, moveForward, false, true, false);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        #endregion

        #region Vb6 Form Designer Support

        /// <summary>
        /// Builds the control tree: a single ElementHost that fills the control and contains the
        /// WPF button. Both start at 105 by 62 pixels, and AutoScaleMode None turns off automatic
        /// scaling.
        /// </summary>
        private void InitializeComponent()
        {
            elementHost1 = new ElementHost();
            dalladexButton1 = new DalladexButton();
            SuspendLayout();
            // 
            // elementHost1
            //
            elementHost1.Dock = DockStyle.Fill;
            elementHost1.Location = new System.Drawing.Point(0, 0);
            elementHost1.Name = "elementHost1";
            elementHost1.Size = new System.Drawing.Size(105, 62);
            elementHost1.TabIndex = 0;
            elementHost1.TabStop = false;
            elementHost1.Text = "elementHost1";
            elementHost1.Child = dalladexButton1;
            //
            // Vb6DalladexButton
            //
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(elementHost1);
            Name = "Vb6DalladexButton";
            Size = new System.Drawing.Size(105, 62);
            ResumeLayout(false);
        }

        private IContainer components;
        private ElementHost elementHost1;
        private DalladexButton dalladexButton1;
        /// <summary>
        /// components is disposed only during explicit disposal and only when it is set.
        /// base.Dispose then disposes the child controls, including elementHost1.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
