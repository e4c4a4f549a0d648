/*
 * Wraps the WPF date/time picker from Views in a Windows Forms UserControl registered for COM. The
 * picker sits in an ElementHost that fills the control, and the public Set methods forward
 * straight to it, while the color and font properties convert OLE values for the container.
 * WndProc turns focus and child mouse presses into Enter, whose handler pushes focus into the
 * hosted child. A Tab at the first or last inner control raises MoveFocus so the host can move on.
 */
using System;
using System.Windows.Forms;
using Dalladex.Desktop.Common;
using SyneRa.Exceptions;
using System.Runtime.InteropServices;
using System.Windows.Input;
using Dalladex.UiLocalization;

namespace Dalladex.Desktop.Wpf
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid(ClassId)]
    [ComSourceInterfaces("Dalladex.Desktop.Wpf.IVb6DateTimePickerEvents")]
    [Microsoft.VisualBasic.ComClass(ClassId, InterfaceId, EventsId)]
    public class Vb6DateTimePicker : UserControl, IVb6DateTimePickerMembers
    {
        #region GUIDs

        /// <summary>
        /// These are the COM identities of the class, its interface and its event interface;
        /// registered hosts find the control through these values.
        /// </summary>
        public const string ClassId = "d1100775-43af-4f0b-9e27-41f78238867d";
        public const string InterfaceId = "2b33d6e3-62ce-46bc-8e9b-75ec923618ca";
        public const string EventsId = "0663d1e7-f5ab-4906-a1f1-41e408d8163c";

        #endregion
        #region Window Messages

        /// <summary>
        /// The two button-down codes are compared only with the WParam of WmParentNotify.
        /// </summary>
        private const int WmDestroy = 0x0002;
        private const int WmSetFocus = 0x0007;
        private const int WmParentNotify = 0x0210;
        private const int WmLButtonDown = 0x0201;
        private const int WmRButtonDown = 0x0204;

        #endregion
        #region  Events
        public delegate void MoveFocusEventHandler(bool moveForward);
        public event MoveFocusEventHandler MoveFocus;
        #endregion
        #region Setup
        /// <summary>
        /// Run when the assembly is registered or unregistered for COM; ComRegistration adds or
        /// removes the control-specific entries.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [ComRegisterFunction]
        static void Register(Type type)
        {
            ComRegistration.RegisterControl(type);
        }
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [ComUnregisterFunction]
        static void Unregister(Type type)
        {
            ComRegistration.UnregisterControl(type);
        }
        /// <summary>
        /// Takes over only a Tab that would leave the picker: Shift+Tab while its first inner
        /// control has focus, or Tab while its last one has. For example, Shift+Tab on the first
        /// control raises MoveFocus(false) and marks the key handled, while any other Tab is left
        /// to WPF.
        /// </summary>
        private void TabHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key != System.Windows.Input.Key.Tab)
                    return;

                var wpfControl = sender as IVb6CompatWpfControl;

                if (wpfControl == null)
                    return;

                // The Shift state comes from the WinForms ModifierKeys at the moment of the key
                // event, not from the WPF event arguments.
                var shiftDown = ModifierKeys.HasFlag(Keys.Shift);


                if ((shiftDown && wpfControl.DoesFirstControlHaveFocus()) || (!shiftDown && wpfControl.DoesLastControlHaveFocus()))
                {
                    if (MoveFocus != null)
                    {
                        MoveFocus(!ModifierKeys.HasFlag(Keys.Shift));
                    }
                    e.Handled = true;
                }
            }
            catch (Exception exception)
            {
                exception.HandleException();
            }
        }

        #endregion
        #region Properties

        public new bool Visible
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
        /// <summary>
        /// Sets only the WinForms container; unlike VbHyperlabel.Enabled, it leaves the hosted
        /// picker's IsEnabled as it is.
        /// </summary>
        public new bool Enabled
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
        /// Takes and returns OLE color integers and changes only the container's ForeColor; the
        /// picker's own color goes through SetForegroundColor.
        /// </summary>
        public int ForegroundColor
        {
            get
            {
                return base.ForeColor.GetOleColorFromColor();
            }
            set
            {
                base.ForeColor = value.GetColorFromOleColor();
            }
        }
        public int BackgroundColor
        {
            get
            {
                return base.BackColor.GetOleColorFromColor();
            }
            set
            {
                base.BackColor = value.GetColorFromOleColor();
            }
        }
        /// <summary>
        /// Each get builds a new Font that copies name, size, style and character set with the unit
        /// set to points, then converts it to IFontDisp.
        /// </summary>
        public stdole.IFontDisp ControlFont
        {
            get
            {
                return (new System.Drawing.Font(base.Font.Name, base.Font.Size, base.Font.Style, System.Drawing.GraphicsUnit.Point, base.Font.GdiCharSet)).GetIFontDispFromFont();
            }
            set
            {
                base.Font = value.GetFontFromIFontDisp();
            }
        }

        #endregion
        #region Constructor

        /// <summary>
        /// OnCreateControl is called directly so that TabHandler is attached as soon as the control
        /// is constructed.
        /// </summary>
        public Vb6DateTimePicker()
        {
            InitializeComponent();
            Enter += Vb6DateTimePickerEnter;
            OnCreateControl();
        }
        /// <summary>
        /// WM_SETFOCUS raises Enter, and so does a left or right button press in a child while
        /// focus is elsewhere. WM_DESTROY disposes the control once, guarded by IsDisposed and
        /// Disposing, and base.WndProc still runs for every message.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WmSetFocus)
                this.OnEnter(EventArgs.Empty);

            if (m.Msg == WmParentNotify)
            {
                if (m.WParam.ToInt32() == WmLButtonDown || m.WParam.ToInt32() == WmRButtonDown)
                {
                    if (!ContainsFocus)
                        this.OnEnter(EventArgs.Empty);
                }
            }

            if (m.Msg == WmDestroy && !IsDisposed && !Disposing)
            {
                Dispose();
            }

            base.WndProc(ref m);
        }

        #endregion
        #region Overrides
        protected override void OnCreateControl()
        {
            try
            {
                base.OnCreateControl();

                dateTimePicker1.KeyDown += TabHandler;
            }
            catch (Exception exception)
            {
                exception.HandleException();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
        #region Methods
        /// <summary>
        /// Without a configured background image, pictureDisp and the offsets are ignored, and the
        /// workstation background color goes to both the container and the picker. With an image,
        /// the picker gets a brush built from the picture, the offsets and this control's size.
        /// </summary>
        public void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top)
        {
            try
            {
                if (!Dalladex.WorkstationTaskSettings.ActiveWorkstationSettings.Instance().AppearanceOptions.IsBackgroundImageAvailable())
                {
                    BackgroundColor = Dalladex.WorkstationTaskSettings.ActiveWorkstationSettings.Instance().AppearanceOptions.BackgroundColor;
                    dateTimePicker1.Background = Dalladex.WorkstationTaskSettings.ActiveWorkstationSettings.Instance().AppearanceOptions.GetBackgroundColorBrush();
                    return;
                }

                dateTimePicker1.Background = this.CreateGraphics().PictureDispToImageBrush(pictureDisp, left, top, this.Width, this.Height);
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        /// <summary>
        /// Parsing and formatting happen inside the WPF picker, as they do for the Set methods
        /// below.
        /// </summary>
        public void SetValues(string dateTimeString)
        {
            dateTimePicker1.SetValues(dateTimeString);
        }

        public string GetStringFormat()
        {
            return dateTimePicker1.GetFormattedTime();
        }
        public void SetLocked(bool locked)
        {
            dateTimePicker1.SetLocked(locked);
        }

        public void SetDateVisibility(bool visible)
        {
            dateTimePicker1.SetDateVisibility(visible);
        }

        public void SetTimeVisibility(bool visible)
        {
            dateTimePicker1.SetTimeVisibility(visible);
        }

        public void SetDateTimeOption(Enums.DateTimeOption option)
        {
            dateTimePicker1.SetDateTimeOption(option);
        }

        /// <summary>
        /// These color setters style the WPF picker itself, separately from the container's
        /// ForegroundColor and BackgroundColor properties.
        /// </summary>
        public void SetForegroundColor(int foregroundColor)
        {
            dateTimePicker1.SetForegroundColor(foregroundColor);
        }

        public void SetBackgroundColor(int backgroundColor)
        {
            dateTimePicker1.SetBackgroundColor(backgroundColor);
        }

        public void SetControlBackgroundColor(int backgroundColor)
        {
            dateTimePicker1.SetControlBackgroundColor(backgroundColor);
        }

        public void SetBold(bool isBold)
        {
            dateTimePicker1.SetBold(isBold);
        }

        public void SetItalics(bool isItalicized)
        {
            dateTimePicker1.SetItalics(isItalicized);
        }

        #endregion
        #region Event Handlers
        /// <summary>
        /// Starting from this control, focus goes to its first child going forward, or to its last
        /// child when Shift makes it go backward, with no wrap. Since elementHost1 is the only
        /// child, either direction lands on it.
        /// </summary>
        private void Vb6DateTimePickerEnter(object sender, EventArgs e)
        {
            try
            {
                SelectNextControl(this,!ModifierKeys.HasFlag(Keys.Shift),false,true,false);
            }
            catch (Exception exception)
            {
                exception.HandleException();
            }
        }

        #endregion
        #region Designer

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private Views.DateTimePicker dateTimePicker1;

        /// <summary>
        /// Docks the ElementHost to fill the 303 by 52 control and sets the WPF picker as its
        /// child, with layout suspended meanwhile.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.dateTimePicker1 = new Views.DateTimePicker();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Margin = new System.Windows.Forms.Padding(0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(303, 52);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.dateTimePicker1;
            // 
            // Vb6DateTimePicker
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "Vb6DateTimePicker";
            this.Size = new System.Drawing.Size(303, 52);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
