/*
 * Hosts the WPF SelectSessionWizardStep in a COM-visible Windows Forms UserControl through an
 * ElementHost, so that a COM container can run the session-selection step. Initialize, ShowStep
 * and ProcessData go to the child inside try/catch blocks that pass failures to
 * ExceptionExtension.HandleException. The child's AddSession, RequestEnableNextButton and
 * RequestMoveForward events come back out as ShowSessionProperties, EnableNextButton and
 * NextButtonClicked. These relays are attached in OnCreateControl, which the constructor calls
 * after InitializeComponent. WndProc, ValidationHandler and TabHandler raise Enter, Leave and
 * validation events, and hand Tab movement at the edges of the WPF content back to the container.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.WorkstationTaskSettings;
using Microsoft.VisualBasic;
using Dalladex.Desktop.Common;
using Dalladex.UiWizard;

namespace Dalladex.TaskWizards.Scan.Views
{
    /// <summary>
    /// Registers the class with COM under ClassId without a generated class interface. Events reach
    /// COM sinks through the named source interface, matched by event name.
    /// </summary>
    [ComSourceInterfaces("Dalladex.TaskWizards.Scan.Views.IVb6SelectSessionWizardStepEvents")]
    [Guid(ClassId)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComClass(Vb6SelectSessionWizardStep.ClassId, InterfaceId, EventsId)]
    public class Vb6SelectSessionWizardStep : UserControl, IVb6SelectSessionWizardStepMembers
    {
        #region Legacy Items

        #region Private Constants

        private const string BackgroundImageTitle = "Information";
        private const string BackgroundImageText = @"Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.";

        /// <summary>
        /// Win32 message ids used by WndProc. The button-down values are matched against the WParam
        /// of WM_PARENTNOTIFY rather than arriving as messages themselves.
        /// </summary>
        private const int WmDestroy = 0x0002;
        private const int WmSetFocus = 0x0007;
        private const int WmParentNotify = 0x0210;
        private const int WmLButtonDown = 0x0201;
        private const int WmRButtonDown = 0x0204;

        #endregion

        #region Public Constants

        /// <summary>
        /// COM identity reused by the Guid and ComClass attributes; registered hosts find this
        /// control by these values.
        /// </summary>
        public const string ClassId = "cf61c7d9-4515-465b-817e-24124f351104";
        public const string InterfaceId = "598b747c-e21e-428a-b30d-eeb26ac95e7a";
        public const string EventsId = "a5fe0677-3be7-4a39-ae01-ac1f8f52ac59";

        #endregion

        #region COM Registration Code

        /// <summary>
        /// Invoked when the assembly is registered or unregistered for COM, passing the concrete
        /// type to ComRegistration.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never), ComRegisterFunction()]
        private static void Register(Type type)
        {
            ComRegistration.RegisterControl(type);
        }

        [EditorBrowsable(EditorBrowsableState.Never), ComUnregisterFunction()]
        private static void Unregister(Type type)
        {
            ComRegistration.UnregisterControl(type);
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Parameterless events that hide the inherited Click and DoubleClick, so COM sinks receive
        /// them without arguments.
        /// </summary>
        public event ClickEventHandler Click;

        public delegate void ClickEventHandler();


        public event DblClickEventHandler DblClick;

        public delegate void DblClickEventHandler();

        #endregion

        #region Control Events

        private void Vb6SelectSessionWizardStepClick(object sender, EventArgs e)
        {
            Click?.Invoke();
        }


        private void Vb6SelectSessionWizardStepDblClick(object sender, EventArgs e)
        {
            DblClick?.Invoke();
        }

        #endregion

        #region Public properties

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
        /// Both color properties convert between OLE color integers and Color on every access.
        /// </summary>
        public int ForegroundColor
        {
            get
            {
                return ActiveXControlHelpers.GetOleColorFromColor(base.ForeColor);
            }

            set
            {
                base.ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value);
            }
        }

        public int BackgroundColor
        {
            get
            {
                return ActiveXControlHelpers.GetOleColorFromColor(base.BackColor);
            }

            set
            {
                base.BackColor = ActiveXControlHelpers.GetColorFromOleColor(value);
            }
        }

        public stdole.IFontDisp ControlFont
        {
            get
            {
                // Copies the current font with its unit forced to points, then converts the copy
                // to an IFontDisp.
                var temp = new Font(Font.Name, Font.Size, Font.Style, GraphicsUnit.Point, Font.GdiCharSet);
                return ActiveXControlHelpers.GetIFontDispFromFont(temp);
            }

            set
            {
                Font = ActiveXControlHelpers.GetFontFromIFontDisp(value);
            }
        }

        #endregion Public properties

        #region Background settings
        /// <summary>
        /// When no background image is available, the configured color is applied to both layers
        /// and the picture arguments go unused. Otherwise the picture becomes an image brush at
        /// offset left, top, sized to the child's ActualWidth and ActualHeight at the time of the
        /// call.
        /// </summary>
        public void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top)
        {
            try
            {
                if (ActiveWorkstationSettings.Instance().AppearanceOptions.IsBackgroundImageAvailable() == false)
                {
                    BackgroundColor = ActiveWorkstationSettings.Instance().AppearanceOptions.BackgroundColor;
                    _elementHostChild.Background = ActiveWorkstationSettings.Instance().AppearanceOptions.GetBackgroundColorBrush();
                }
                else
                {
                    _elementHostChild.Background = ActiveXControlHelpers.PictureDispToImageBrush(CreateGraphics(),
                                                                                                       pictureDisp, left, top,
                                                                                                       _elementHostChild.ActualWidth, _elementHostChild.ActualHeight);
                }
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
            }
        }

        #region Focus Handling Code
        /// <summary>
        /// Handling of lost focus is delegated to ActiveXControlHelpers.HandleFocus for this
        /// control.
        /// </summary>
        private void Vb6SelectSessionWizardStepLostFocus(object sender, EventArgs e)
        {
            ActiveXControlHelpers.HandleFocus(this);
        }
        #endregion
        #endregion

        #region Constructor

        public Vb6SelectSessionWizardStep()
        {
            // InitializeComponent creates _elementHostChild, which OnCreateControl dereferences,
            // so it has to run first.
            InitializeComponent();

            DoubleClick += Vb6SelectSessionWizardStepDblClick;
            // The base keyword is required because this class's own Click event has another
            // delegate type and hides the inherited one.
            base.Click += Vb6SelectSessionWizardStepClick;
            LostFocus += Vb6SelectSessionWizardStepLostFocus;
            ControlAdded += Vb6SelectSessionWizardStepControlAdded;
            // Attaches the child's handlers immediately. The removal before each addition in
            // OnCreateControl keeps them single when WinForms calls it again at control creation.
            OnCreateControl();
        }

        #endregion
        #region Overrides

        #region OnLeave, OnEnter, Activated and Deactivate Support

        /// <summary>
        /// After the extra handling below, every message still reaches base.WndProc.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WmSetFocus:
                {
                    OnEnter(EventArgs.Empty);
                    break;
                }

                case WmParentNotify:
                {
                    // A left or right click on a child window raises Enter only when focus is
                    // currently outside this control.
                    if (m.WParam.ToInt32() == WmLButtonDown ||
                        m.WParam.ToInt32() == WmRButtonDown)
                    {
                        if (ContainsFocus == false)
                        {
                            OnEnter(EventArgs.Empty);
                        }
                    }
                    break;
                }

                case WmDestroy:
                {
                    // Destroying the window disposes the control; this is skipped when disposal
                    // has already finished or is under way.
                    if (IsDisposed == false &&
                        Disposing == false)
                    {
                        base.Dispose();
                    }

                    break;
                }
            }

            base.WndProc(ref m);
        }

        #endregion

        #region Control Added Event

        private void Vb6SelectSessionWizardStepControlAdded(object sender, ControlEventArgs e)
        {
            // Every child added after construction is passed to WireUpHandlers with
            // ValidationHandler as its callback.
            ActiveXControlHelpers.WireUpHandlers(e.Control, ValidationHandler);
        }

        #endregion

        #endregion

        #region Private Routines

        /// <summary>
        /// Does nothing while focus stays inside the control. Otherwise Leave fires, and if
        /// CausesValidation is set, Validating follows. A cancel with an active child puts focus
        /// back on it and skips Validated; a cancel with no ActiveControl still reaches Validated.
        /// </summary>
        internal void ValidationHandler(object sender, EventArgs e)
        {
            if (ContainsFocus)
            {
                return;
            }

            OnLeave(e);
            if (CausesValidation)
            {
                var args = new System.ComponentModel.CancelEventArgs();
                OnValidating(args);
                if (args.Cancel && ActiveControl != null)
                {
                    ActiveControl.Focus();
                    return;
                }

                OnValidated(e);
            }
        }

        #endregion

        public event MoveFocusEventHandler MoveFocus;

        public delegate void MoveFocusEventHandler(bool moveForward);

        #region Key-handling code

        #region AutoTab handling code

        /// <summary>
        /// Tab on the last WPF control raises MoveFocus(true), and Shift+Tab on the first raises
        /// MoveFocus(false); in both cases the key is marked handled. Every other key or focus
        /// position is left to WPF.
        /// </summary>
        private void TabHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key != System.Windows.Input.Key.Tab)
                    return;

                var elementHostChild = sender as IVb6CompatWpfControl;

                if (elementHostChild == null)
                    return;

                var isShiftKeyDown = ModifierKeys.HasFlag(Keys.Shift);

                if ((isShiftKeyDown && elementHostChild.DoesFirstControlHaveFocus()) ||
                    (!isShiftKeyDown && elementHostChild.DoesLastControlHaveFocus()))
                {
                    MoveFocus?.Invoke(!ModifierKeys.HasFlag(Keys.Shift));
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
            }
        }

        #endregion

        #endregion
        #endregion
        #region Additional Events
        /// <summary>
        /// ShowSessionProperties relays the child's AddSession event. EnableNextButton and
        /// NextButtonClicked relay RequestEnableNextButton and RequestMoveForward.
        /// </summary>
        public event EventHandler ShowSessionProperties;
        public event UiWizardButtonToggleEventHandler EnableNextButton;
        public event EventHandler NextButtonClicked;
        #endregion

        /// <summary>
        /// Removes, then re-adds, each child handler, so repeated calls never stack duplicate
        /// subscriptions.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            _elementHostChild.KeyDown -= TabHandler;
            _elementHostChild.AddSession -= SelectSessionShowSessionProperties;
            _elementHostChild.RequestEnableNextButton -= SelectSessionEnableNextButton;
            _elementHostChild.RequestMoveForward -= SelectSessionMoveForwardRequest;
            _elementHostChild.KeyDown += TabHandler;
            _elementHostChild.AddSession += SelectSessionShowSessionProperties;
            _elementHostChild.RequestEnableNextButton += SelectSessionEnableNextButton;
            _elementHostChild.RequestMoveForward += SelectSessionMoveForwardRequest;
        }

        #region wiring messages to UC
        /// <summary>
        /// Forwards to the child's Initialize; any exception goes to HandleException.
        /// </summary>
        public void Initialize()
        {
            try
            {
                _elementHostChild.Initialize();
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
            }
        }
        public void ShowStep()
        {
            try
            {
                _elementHostChild.ShowStep();
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
            }
        }

        /// <summary>
        /// Returns the child's result, or false after HandleException when the child throws.
        /// </summary>
        public bool ProcessData()
        {
            try
            {
                return _elementHostChild.ProcessData();
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return false;
            }
        }
        #region Event Handlers

        private void SelectSessionShowSessionProperties(object sender, EventArgs e)
        {
            ShowSessionProperties?.Invoke(this, e);
        }

        /// <summary>
        /// Protected and virtual, so a subclass can change how the request is relayed. The
        /// UiWizardEnableButtonEventArgs instance is passed through unchanged, with this control as
        /// the sender.
        /// </summary>
        protected virtual void SelectSessionEnableNextButton(object sender, UiWizardEnableButtonEventArgs e)
        {
            EnableNextButton?.Invoke(this, e);
        }

        /// <summary>
        /// A move-forward request from the child is raised as NextButtonClicked, with this control
        /// as the sender.
        /// </summary>
        protected virtual void SelectSessionMoveForwardRequest(object sender, EventArgs e)
        {
            NextButtonClicked?.Invoke(this, e);
        }

        #endregion
        #endregion

        #region Designer

        private IContainer components;
        private ElementHost elementHost1;
        private SelectSessionWizardStep _elementHostChild;

        /// <summary>
        /// Disposes the designer container when it is present, then runs the base dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docks the ElementHost holding SelectSessionWizardStep so it fills the control. AutoSize
        /// is set on both the host and the control, and the final PerformLayout after
        /// ResumeLayout(false) applies that sizing at once.
        /// </summary>
        private void InitializeComponent()
        {
            elementHost1 = new ElementHost();
            _elementHostChild = new SelectSessionWizardStep();
            SuspendLayout();
            elementHost1.AutoSize = true;
            elementHost1.Dock = DockStyle.Fill;
            elementHost1.Location = new Point(0, 0);
            elementHost1.Name = "elementHost1";
            elementHost1.Size = new Size(663, 504);
            elementHost1.TabIndex = 0;
            elementHost1.Text = "elementHost1";
            elementHost1.Child = _elementHostChild;
            AutoScaleDimensions = new SizeF(6F, 14F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            Controls.Add(elementHost1);
            Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "Vb6SelectSessionWizardStep";
            Size = new Size(663, 504);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }

}
