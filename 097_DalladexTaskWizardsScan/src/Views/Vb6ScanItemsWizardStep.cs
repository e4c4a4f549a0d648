/*
 * Wraps the WPF ScanItemsWizardStep in a COM-visible Windows Forms UserControl through an
 * ElementHost, so that a COM container can drive the scan-items step. Calls from the container
 * (Initialize, ShowStep, ProcessData and MarkPresentFromLookup) go to the hosted child inside
 * try/catch blocks that pass any failure to ExceptionExtension.HandleException. The child's events
 * come back out as this control's own events, with the control as the sender. The constructor
 * builds the child and hooks the click, focus and child-added handlers, then runs OnCreateControl
 * to attach the relay handlers. WndProc, ValidationHandler and TabHandler raise Enter, Leave and
 * validation events, and hand Tab movement at the edges of the WPF content back to the container.
 * Session settings and session state live on the ScanWizardController singleton.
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
using Dalladex.UiWizard;
using Dalladex.WorkstationTaskSettings;
using Microsoft.VisualBasic;
using Dalladex.Desktop.Common;
using Dalladex.TaskWizards.Scan.Controllers;

namespace Dalladex.TaskWizards.Scan.Views
{
    /// <summary>
    /// Exposes the class to COM under ClassId without a generated class interface. Its members
    /// reach COM through the implemented interface, and its events through the named source
    /// interface, whose methods are matched to the public events by name.
    /// </summary>
    [ComSourceInterfaces("Dalladex.TaskWizards.Scan.Views.IVb6ScanItemsWizardStepEvents")]
    [Guid(ClassId)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComClass(Vb6ScanItemsWizardStep.ClassId, InterfaceId, EventsId)]
    public class Vb6ScanItemsWizardStep : UserControl, IVb6Vb6ScanItemsWizardStepMembers
    {
        #region Legacy Items

        #region Private Constants

        private const string BackgroundImageTitle = "Information";
        private const string BackgroundImageText = @"Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.";

        /// <summary>
        /// Standard Win32 message ids handled in WndProc. The two button-down values are never
        /// received here as messages of their own; they are compared against the WParam of
        /// WM_PARENTNOTIFY.
        /// </summary>
        private const int WmDestroy = 0x0002;
        private const int WmSetFocus = 0x0007;
        private const int WmParentNotify = 0x0210;
        private const int WmLButtonDown = 0x0201;
        private const int WmRButtonDown = 0x0204;

        #endregion

        #region Public Constants

        /// <summary>
        /// Fixed COM identity of the control, reused by the Guid and ComClass attributes.
        /// Registered hosts locate the control by these values.
        /// </summary>
        public const string ClassId = "d8b40bf3-6255-4972-a94d-fe81cff56c00";
        public const string InterfaceId = "da5606fa-8af4-4726-8b8a-2d4d8a128fa4";
        public const string EventsId = "dd22d577-00e4-4171-95e8-c22fad3ee13a";

        #endregion

        #region COM Registration Code

        /// <summary>
        /// Runs when the assembly is registered for COM, and hands the concrete type to
        /// ComRegistration.RegisterControl; Unregister below does the reverse.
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
        /// Click and DblClick are parameterless and hide the inherited events, so a COM sink
        /// receives them without arguments. The constructor subscribes to the inherited events and
        /// relays them here.
        /// </summary>
        public event ClickEventHandler Click;

        public delegate void ClickEventHandler();


        public event DblClickEventHandler DblClick;

        public delegate void DblClickEventHandler();

        #endregion

        #region Control Events

        private void Vb6ScanItemsWizardStepClick(object sender, EventArgs e)
        {
            Click?.Invoke();
        }


        private void Vb6ScanItemsWizardStepDblClick(object sender, EventArgs e)
        {
            DblClick?.Invoke();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Visible and Enabled are re-declared but forward unchanged to the inherited properties,
        /// so setting them has the normal WinForms effect.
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
        /// Colors cross the COM boundary as OLE color integers. The helpers convert to and from
        /// System.Drawing.Color on every get and set, so no converted value is cached.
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
                // A new Font is built from the current name, size, style and character set, with
                // the unit fixed to points. That copy, not Font itself, is what gets converted to
                // an IFontDisp.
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
        /// When workstation settings report no background image, the configured background color
        /// goes to both this control and the WPF child, and pictureDisp, left and top are ignored.
        /// Otherwise the picture becomes an image brush, offset by left and top and sized to the
        /// child's ActualWidth and ActualHeight as they are at the moment of the call.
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
                // A failure in either branch is handed to ExceptionExtension.HandleException. If
                // it happens before an assignment, the previous background stays in place.
                ExceptionExtension.HandleException(ex);
            }
        }

        #region Focus Handling Code
        /// <summary>
        /// Handling of lost focus is delegated to ActiveXControlHelpers.HandleFocus, with this
        /// control as the argument.
        /// </summary>
        private void Vb6ScanItemsWizardStepLostFocus(object sender, EventArgs e)
        {
            ActiveXControlHelpers.HandleFocus(this);
        }
        #endregion
        #endregion

        #region Constructor

        public Vb6ScanItemsWizardStep()
        {
            // Must run first, because it creates _elementHostChild, which OnCreateControl below
            // dereferences.
            InitializeComponent();

            DoubleClick += Vb6ScanItemsWizardStepDblClick;
            // The base keyword is required here: this class's own Click event has a different
            // delegate type and hides the inherited event.
            base.Click += Vb6ScanItemsWizardStepClick;
            LostFocus += Vb6ScanItemsWizardStepLostFocus;
            // Each child added from now on gets ValidationHandler through the ControlAdded
            // handler. elementHost1 was already added inside InitializeComponent, before this
            // subscription existed.
            ControlAdded += Vb6ScanItemsWizardStepControlAdded;
            // Called directly so the relay handlers are attached as soon as the control exists.
            // WinForms calls OnCreateControl again when the control is created, which is why that
            // method detaches each handler before attaching it.
            OnCreateControl();
        }

        #endregion
        #region Overrides

        #region OnLeave, OnEnter, Activated and Deactivate Support

        /// <summary>
        /// Gives three window messages extra handling, then always passes the message on to
        /// base.WndProc, so the default processing still happens after the added events.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case WmSetFocus:
                {
                    // The control's window receiving focus raises Enter directly.
                    OnEnter(EventArgs.Empty);
                    break;
                }

                case WmParentNotify:
                {
                    // WM_PARENTNOTIFY reports a mouse click on a child window, and the whole
                    // WParam is compared with the button-down ids. A left or right click raises
                    // Enter only when focus is not already inside this control, so clicking from
                    // one child to another does not raise Enter again.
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
                    // When the window is destroyed, the control disposes itself, unless it is
                    // already disposed or disposal is under way. This keeps a Dispose that
                    // destroys the window from re-entering disposal.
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

        /// <summary>
        /// Each newly added child control is passed to ActiveXControlHelpers.WireUpHandlers, with
        /// ValidationHandler as the callback.
        /// </summary>
        private void Vb6ScanItemsWizardStepControlAdded(object sender, ControlEventArgs e)
        {
            ActiveXControlHelpers.WireUpHandlers(e.Control, ValidationHandler);
        }

        #endregion

        #endregion

        #region Private Routines

        /// <summary>
        /// Returns at once while focus is still inside the control, for example when moving between
        /// two children. Otherwise Leave fires, and when CausesValidation is true, Validating fires
        /// next. If Validating is cancelled and there is an active child, that child gets focus
        /// back and Validated is skipped. If it is cancelled with no ActiveControl, Validated is
        /// still raised.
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

        /// <summary>
        /// Lets the container move focus past this control: moveForward is true for Tab and false
        /// for Shift+Tab.
        /// </summary>
        public event MoveFocusEventHandler MoveFocus;

        public delegate void MoveFocusEventHandler(bool moveForward);

        #region Key-handling code

        #region AutoTab handling code

        /// <summary>
        /// Only Tab presses from a sender that implements IVb6CompatWpfControl are considered.
        /// Shift+Tab while the first control has focus raises MoveFocus(false); Tab while the last
        /// control has focus raises MoveFocus(true). In both cases the key is marked handled so WPF
        /// does not move focus itself, and any other Tab is left to WPF.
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

                // Shift is read from the WinForms ModifierKeys, not from the WPF event arguments.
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
        /// These events are relayed from the WPF child. Each handler below re-raises one of them
        /// with this control as the sender and the child's event arguments.
        /// </summary>
        public event EventHandler HideMe;

        public event EventHandler MarkSelectedRecordsPresent;

        public event EventHandler LookupItems;

        public event EventHandler ImportItems;

        public event EventHandler PrintItemList;

        public event EventHandler CloseActivitySession;

        public event EventHandler DeleteActivitySession;

        public event EventHandler EditActivitySession;

        public event EventHandler ShowResultScreen;

        public event SelectItemFromListHandler SelectItemFromList;

        public delegate void SelectItemFromListHandler();
        #endregion
        /// <summary>
        /// Each handler is removed before it is added, so running this both from the constructor
        /// and at WinForms control creation leaves exactly one subscription per child event.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            _elementHostChild.KeyDown -= TabHandler;
            _elementHostChild.MarkSelectedRecordsPresent -= ScanItemsMarkSelectedRecordsPresent;
            _elementHostChild.LookupItems -= ScanItemsLookupItems;
            _elementHostChild.ImportItems -= ScanItemsImportItems;
            _elementHostChild.PrintItemList -= ScanItemsPrintItemList;
            _elementHostChild.CloseActivitySession -= ScanItemsCloseActivitySession;
            _elementHostChild.DeleteActivitySession -= ScanItemsDeleteActivitySession;
            _elementHostChild.EditActivitySession -= ScanItemsEditActivitySession;
            _elementHostChild.HideMe -= ScanItemsHideMe;
            _elementHostChild.ShowResultScreen -= ScanItemsShowResultScreen;
            _elementHostChild.SelectItemFromList -= OnSelectItemFromList;
            _elementHostChild.KeyDown += TabHandler;
            _elementHostChild.MarkSelectedRecordsPresent += ScanItemsMarkSelectedRecordsPresent;
            _elementHostChild.LookupItems += ScanItemsLookupItems;
            _elementHostChild.ImportItems += ScanItemsImportItems;
            _elementHostChild.PrintItemList += ScanItemsPrintItemList;
            _elementHostChild.CloseActivitySession += ScanItemsCloseActivitySession;
            _elementHostChild.DeleteActivitySession += ScanItemsDeleteActivitySession;
            _elementHostChild.EditActivitySession += ScanItemsEditActivitySession;
            _elementHostChild.HideMe += ScanItemsHideMe;
            _elementHostChild.ShowResultScreen += ScanItemsShowResultScreen;
            _elementHostChild.SelectItemFromList += OnSelectItemFromList;
        }

        #region wiring messages to UC
        /// <summary>
        /// The casts to VbAuditWsTaskSettings and VbTaskSearchSettings mean any other
        /// implementation throws before the child is initialized, and the exception goes to
        /// HandleException. The unwrapped settings are stored on the ScanWizardController singleton
        /// first, so they are already there when the child's Initialize runs.
        /// </summary>
        public void Initialize(IVbAuditWsTaskSettings auditWorkstationSettings, IVbTaskSearchSettings searchSettings)
        {
            try
            {
                var workstationSettings = (VbAuditWsTaskSettings)auditWorkstationSettings;
                var localSearchSettings = (VbTaskSearchSettings)searchSettings;

                ScanWizardController.Instance().WorkstationSettings = workstationSettings.GetSettings();
                ScanWizardController.Instance().SearchSettings = localSearchSettings.GetSettings();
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
        /// <summary>
        /// Passes sessionItemId and skipTransition unchanged to the child. An exception is reported
        /// through HandleException and turned into false.
        /// </summary>
        public bool MarkPresentFromLookup(string sessionItemId, bool skipTransition)
        {
            try
            {
                return _elementHostChild.MarkPresentFromLookup(sessionItemId, skipTransition);
            }
            catch (Exception ex)
            {
                ExceptionExtension.HandleException(ex);
                return false;
            }
        }

        /// <summary>
        /// The session name and item states come from ScanWizardController, not from the child.
        /// These two calls have no try/catch, so their exceptions reach the caller.
        /// </summary>
        public string GetSessionName()
        {
            return ScanWizardController.Instance().SessionName;
        }

        public SyneRa.TokenValueDictionary GetSessionItemStatesDictionary()
        {
            return ScanWizardController.GetSessionItemStatesDictionary();
        }
        #region Event Handlers

        private void ScanItemsMarkSelectedRecordsPresent(object sender, EventArgs e)
        {
            MarkSelectedRecordsPresent?.Invoke(this, e);
        }

        private void ScanItemsLookupItems(object sender, EventArgs e)
        {
            LookupItems?.Invoke(this, e);
        }

        private void ScanItemsImportItems(object sender, EventArgs e)
        {
            ImportItems?.Invoke(this, e);
        }

        private void ScanItemsPrintItemList(object sender, EventArgs e)
        {
            PrintItemList?.Invoke(this, e);
        }

        private void ScanItemsCloseActivitySession(object sender, EventArgs e)
        {
            CloseActivitySession?.Invoke(this, e);
        }

        private void ScanItemsDeleteActivitySession(object sender, EventArgs e)
        {
            DeleteActivitySession?.Invoke(this, e);
        }

        private void ScanItemsEditActivitySession(object sender, EventArgs e)
        {
            EditActivitySession?.Invoke(this, e);
        }

        private void ScanItemsHideMe(object sender, EventArgs e)
        {
            HideMe?.Invoke(this, e);
        }

        private void ScanItemsShowResultScreen(object sender, EventArgs e)
        {
            ShowResultScreen?.Invoke(this, e);
        }

        /// <summary>
        /// SelectItemFromList carries no arguments, so this relay has no sender or arguments to
        /// pass on.
        /// </summary>
        private void OnSelectItemFromList()
        {
            SelectItemFromList?.Invoke();
        }

        #endregion
        #endregion

        #region Designer

        private IContainer components;
        private ElementHost elementHost1;
        private ScanItemsWizardStep _elementHostChild;

        /// <summary>
        /// Disposes the designer component container when it exists, then lets the base class
        /// dispose the control and its child controls.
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
        /// Creates the ElementHost, docks it to fill the control and sets the WPF
        /// ScanItemsWizardStep as its child. It also gives the control an 8.25-point Arial font
        /// with font-based autoscaling, and suspends layout while these values are set.
        /// </summary>
        private void InitializeComponent()
        {
            elementHost1 = new ElementHost();
            _elementHostChild = new ScanItemsWizardStep();
            SuspendLayout();
            elementHost1.Dock = DockStyle.Fill;
            elementHost1.Location = new Point(0, 0);
            elementHost1.Name = "elementHost1";
            elementHost1.Size = new Size(150, 162);
            elementHost1.TabIndex = 0;
            elementHost1.Text = "elementHost1";
            elementHost1.Child = _elementHostChild;
            AutoScaleDimensions = new SizeF(6F, 14F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(elementHost1);
            Font = new Font("Arial", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Name = "Vb6ScanItemsWizardStep";
            Size = new Size(150, 162);
            ResumeLayout(false);
        }

        #endregion
    }

}
