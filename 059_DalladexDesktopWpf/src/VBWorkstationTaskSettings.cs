using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Wpf.Views;
using Microsoft.VisualBasic;

namespace Dalladex.Desktop.Wpf
{
    /// <summary>
    /// Represents a Visual Basic Workstation Task Settings control
    /// </summary>
    [Guid(ClassId)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("Dalladex.Desktop.Wpf.IVBWorkstationTaskSettingsEvents")]
    [ComClass(ClassId, InterfaceId, EventsId)]
    public class VBWorkstationTaskSettings : System.Windows.Forms.UserControl, IVBWorkstationTaskSettingsMembers
    {
        #region COM registration

        /// <summary>
        /// The ClassID for the VBWorkstationTaskSettings ActiveX class
        /// </summary>
        public const string ClassId = "a0a63a0c-ce2c-4ba5-af95-eab7413afc9c";

        /// <summary>
        /// The InterfaceID for the IVBWorkstationTaskSettings ActiveX interface
        /// </summary>
        public const string InterfaceId = "9fc1b826-3e74-4ab5-9803-1799e80dc1d1";

        /// <summary>
        /// The EventsID for the IVBWorkstationTaskSettingsEvents ActiveX interface
        /// </summary>
        public const string EventsId = "f6d7a6bf-745a-431e-b7fe-809a0bc7442d";

        /// <summary>
        /// Registers the VBWorkstationTaskSettings control
        /// </summary>
        /// <param name="type">The type of the control</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComRegisterFunction]
        private static void Register(Type type)
        {
            // Invoked when the assembly is registered for COM. ClassId, InterfaceId and EventsId
            // are the ids the host binds to, so changing them breaks hosts built against the old
            // ids.
            ComRegistration.RegisterControl(type);
        }

        /// <summary>
        /// Unregisters the VBWorkstationTaskSettings control
        /// </summary>
        /// <param name="type">The type of the control</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComUnregisterFunction]
        private static void Unregister(Type type)
        {
            // Counterpart of Register, invoked when the assembly is unregistered from COM.
            ComRegistration.UnregisterControl(type);
        }

        #endregion

        #region Designer fields

        /// <summary>
        /// The designer components
        /// </summary>
        private IContainer components;

        /// <summary>
        /// The host of the WPF task settings view
        /// </summary>
        private ElementHost taskSettings;

        /// <summary>
        /// The WPF task settings view
        /// </summary>
        private Views.WorkstationTaskSettings workstationTaskSettings;

        #endregion

        #region Events

        /// <summary>
        /// A delegate of the MoveFocus event
        /// </summary>
        /// <param name="moveForward">whether to move-forward?</param>
        public delegate void MoveFocusEventHandler(bool moveForward);

        /// <summary>
        /// Occurs when the selected control is being changed using the TAB. Let VB
        /// control the focus.
        /// </summary>
        public event MoveFocusEventHandler MoveFocus;

        /// <summary>
        /// Handles the TAB statements inside this control
        /// </summary>
        /// <param name="sender">The object that raised this event</param>
        /// <param name="e">The event data</param>
        private void TabHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only a Tab that leaves the group goes to the host: Shift+Tab while the first inner
            // control has focus, or Tab while the last one has. Every other Tab is left to WPF to
            // move focus inside the view.
            try
            {
                if (e.Key != System.Windows.Input.Key.Tab)
                {
                    return;
                }

                // A sender without the first/last focus checks is ignored, so its Tab keys stay
                // inside WPF.
                var control = sender as IVb6CompatWpfControl;
                if (control == null)
                {
                    return;
                }

                // Check if VB control has the focus.
                var vbHasFocus = ModifierKeys.HasFlag(Keys.Shift) && control.DoesFirstControlHaveFocus() ||
                                 !ModifierKeys.HasFlag(Keys.Shift) && control.DoesLastControlHaveFocus();

                // && binds tighter than ||, so vbHasFocus reads (Shift and first) or (no Shift and
                // last).
                if (vbHasFocus)
                {
                    if (MoveFocus != null)
                    {
                        // The argument is true for forward (plain Tab) and false for Shift+Tab.
                        MoveFocus(!ModifierKeys.HasFlag(Keys.Shift));
                    }

                    // Marking the key handled stops WPF from also moving focus inside the view
                    // once the host has taken it.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions go to HandleException instead of propagating back through the key
                // event.
                ex.HandleException();
            }
        }

        /// <summary>
        /// A delegate of the HyperlinkClicked event
        /// </summary>
        /// <param name="task">The task which was triggered</param>
        public delegate void HyperlinkEventHandler(Enums.WsTask task);

        /// <summary>
        /// Occurs when a task hyperlink is clicked on
        /// </summary>
        public event HyperlinkEventHandler HyperlinkClicked;

        /// <summary>
        /// Handles the hyperlink click event
        /// </summary>
        /// <param name="task">the triggering task</param>
        private void HyperlinkClickEventHandler(Enums.WsTask task)
        {
            // Raised only when the host has subscribed. With no subscriber the click is dropped.
            if (HyperlinkClicked != null)
            {
                HyperlinkClicked(task);
            }
        }

        /// <summary>
        /// Occurs when a task checkbox is toggled
        /// </summary>
        public event HyperlinkEventHandler CheckboxToggled;

        /// <summary>
        /// Handles the checkbox toggled event
        /// </summary>
        /// <param name="task">the triggering task</param>
        private void CheckboxToggledEventHandler(Enums.WsTask task)
        {
            // Same rule as HyperlinkClicked. The delegate carries only the task, so the host reads
            // the new state through GetChecked.
            if (CheckboxToggled != null)
            {
                CheckboxToggled(task);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether the Control is displayed.
        /// </summary>
        public bool Visible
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
        /// Gets or sets a value indicating whether the Control can respond to user
        /// interaction.
        /// </summary>
        public bool Enabled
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
        /// Gets or sets the foreground color.
        /// </summary>
        public int ForegroundColor
        {
            get
            {
                // Colours cross the COM boundary as OLE colour integers and are converted in both
                // directions.
                return base.ForeColor.GetOleColorFromColor();
            }

            set
            {
                base.ForeColor = value.GetColorFromOleColor();
            }
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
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
        /// Gets or sets the default font.
        /// </summary>
        public stdole.IFontDisp ControlFont
        {
            get
            {
                // Fonts cross as IFontDisp, and each get converts the current Font.
                return base.Font.GetIFontDispFromFont();
            }

            set
            {
                base.Font = value.GetFontFromIFontDisp();
            }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="VBWorkstationTaskSettings"/>
        /// class
        /// </summary>
        public VBWorkstationTaskSettings()
        {
            // This must run first, because OnCreateControl below dereferences
            // workstationTaskSettings.
            this.InitializeComponent();

            this.Enter += this.VBWorkstationTaskSettingsEnter;
            // Hooks the view's events before a window handle exists. Windows Forms calls
            // OnCreateControl again when the control is created, and the unsubscribe-first pattern
            // makes that second call harmless.
            OnCreateControl();
        }

        #region Focus handling

        /// <summary>
        /// Overrides the window's Process proc. Many winforms code uses events that do not work correctly when hosted in Active-X
        /// </summary>
        /// <param name="m">The Window message</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            const int WmSetfocus = 0x0007;
            const int WmParentNotify = 0x0210;
            const int WmLButtonDown = 0x0201;
            const int WmRButtonDown = 0x0204;
            const int WmDestroy = 0x0002;

            // Enter is raised by hand here because the hosted control does not get it through the
            // usual focus path. On WM_DESTROY the IsDisposed/Disposing checks let Dispose run only
            // once, even if disposing destroys the window again. Every message still reaches
            // base.WndProc.
            if (m.Msg == WmSetfocus)
            {
                // The Control.Focus method does not correctly call the Enter event when the task settings
                // is hosted as an ActiveX control.
                this.OnEnter(EventArgs.Empty);
            }
            else if (m.Msg == WmParentNotify && (m.WParam.ToInt32() == WmLButtonDown || m.WParam.ToInt32() == WmRButtonDown))
            {
                // A mouse click on a child control should still raise the Enter event, so we call OnEnter here if needed.
                if (!this.ContainsFocus)
                {
                    // Skipped when focus is already inside, so a click that moves between child
                    // controls does not raise Enter a second time.
                    this.OnEnter(EventArgs.Empty);
                }
            }
            else if (m.Msg == WmDestroy && !this.IsDisposed && !this.Disposing)
            {
                // When this site is being destroyed dispose of it, since the host does not dispose of it properly.
                this.Dispose();
            }

            base.WndProc(ref m);
        }

        #endregion

        /// <summary>
        /// Hooks up the events of the hosted view when the control is created.
        /// </summary>
        protected override void OnCreateControl()
        {
            try
            {
                base.OnCreateControl();

                // Event registrations must be removed first otherwise the event handler will be registered
                //  twice in the inheritance tree.
                this.workstationTaskSettings.KeyDown -= this.TabHandler;
                this.workstationTaskSettings.HyperLinkClicked -= this.HyperlinkClickEventHandler;
                this.workstationTaskSettings.CheckboxToggled -= this.CheckboxToggledEventHandler;

                // Removing and then adding leaves exactly one subscription per handler, however
                // many times this runs.
                this.workstationTaskSettings.KeyDown += this.TabHandler;
                this.workstationTaskSettings.HyperLinkClicked += this.HyperlinkClickEventHandler;
                this.workstationTaskSettings.CheckboxToggled += this.CheckboxToggledEventHandler;
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Sets the background picture
        /// </summary>
        /// <param name="pictureDisp">The IPictureDisp</param>
        /// <param name="left">The left coordinate of the picture</param>
        /// <param name="top">The top coordinate of the picture</param>
        public void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top)
        {
            try
            {
                // The brush is sized to Width and Height at call time, so a later resize does not
                // rescale it.
                this.workstationTaskSettings.Background = ActiveXControlHelpers.PictureDispToImageBrush(this.CreateGraphics(), pictureDisp, left, top, this.Width, this.Height);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Gets whether checkbox for task enabled
        /// </summary>
        /// <param name="task">the task representing the checkbox</param>
        /// <returns>true if checked, false otherwise</returns>
        public bool GetChecked(Enums.WsTask task)
        {
            return this.workstationTaskSettings.IsChecked(task);
        }

        /// <summary>
        /// Sets whether checkbox for task enabled
        /// </summary>
        /// <param name="task">the task representing the checkbox</param>
        /// <param name="value">true if the check box checked, false otherwise</param>
        public void SetChecked(Enums.WsTask task, bool value)
        {
            this.workstationTaskSettings.SetChecked(task, value);
        }

        /// <summary>
        /// Sets caption for task
        /// </summary>
        /// <param name="task">the task of the caption</param>
        /// <param name="caption">the value</param>
        public void SetCaption(Enums.WsTask task, string caption)
        {
            this.workstationTaskSettings.SetCaption(task, caption);
        }

        /// <summary>
        /// Sets a value indicating whether this task is a hyperlink
        /// </summary>
        /// <param name="task">the task to be checked</param>
        /// <param name="enabled">true if it's enabled, false otherwise</param>
        public void SetIsHyperlink(Enums.WsTask task, bool enabled)
        {
            this.workstationTaskSettings.SetIsHyperlink(task, enabled);
        }

        /// <summary>
        /// Handles the enter event of this control
        /// </summary>
        /// <param name="sender">The object that raised this event</param>
        /// <param name="e">The event data</param>
        private void VBWorkstationTaskSettingsEnter(object sender, EventArgs e)
        {
            try
            {
                // With Shift held, this selects the last child moving backward; otherwise it
                // selects the first child. Nested children are searched, tab stops are not
                // required, and the selection does not wrap.
                this.SelectNextControl(this, !ModifierKeys.HasFlag(Keys.Shift), false, true, false);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Releases the resources used by this control
        /// </summary>
        /// <param name="disposing">true to release managed resources as well</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose, not on the finalizer path, and
            // only if it was created.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the child controls
        /// </summary>
        private void InitializeComponent()
        {
            this.taskSettings = new ElementHost();
            this.workstationTaskSettings = new Views.WorkstationTaskSettings();
            this.SuspendLayout();

            this.taskSettings.Location = new System.Drawing.Point(0, 0);
            this.taskSettings.Name = "taskSettings";
            this.taskSettings.Size = new System.Drawing.Size(467, 503);
            this.taskSettings.TabIndex = 0;
            this.taskSettings.Text = "elementHost1";
            this.taskSettings.Child = this.workstationTaskSettings;

            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.taskSettings);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Name = "VBWorkstationTaskSettings";
            this.Size = new System.Drawing.Size(456, 502);
            this.ResumeLayout(false);
        }
    }
}
