/*
 * Hosts the WPF filter editor inside a Windows Forms user control that is exposed to COM, so a
 * VB6-style container can embed it, set its colors and font, and exchange record filters with it.
 * The constructor builds the ElementHost with its FilterControl child. It hooks the WinForms
 * click, double-click, lost-focus and control-added events, then attaches a WPF KeyDown handler so
 * Tab at either edge of the editor hands focus back to the host through MoveFocus. WndProc and
 * ValidationHandler raise Enter, Leave and Validating themselves for this container. Callers pass
 * a filter and column list to InitializeUi, check IsInputValid, then read the edited filter back
 * with GetRecordFilter.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using Microsoft.VisualBasic;
using Dalladex.Desktop.Common;
using SyneRa.Exceptions;
using Dalladex.VeldaVio;
using Dalladex.WorkstationTaskSettings;
using stdole;
using Cursor = System.Windows.Input.Cursor;
using UserControl = System.Windows.Forms.UserControl;

namespace Dalladex.Database.FilterUi
{
    [ProgId("FilterUi.VbFilterControl")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IVb6VbFilterControlEvents))]
    [Guid("a6a6e849-401a-45c0-9c59-5a449c1813b1")]
    [ComClass(VbFilterControl.ClassId, VbFilterControl.InterfaceId, VbFilterControl.EventsId)]
    public partial class VbFilterControl : UserControl, IVb6VbFilterControlMembers
    {
        #region Variables and Constants

        /// <summary>
        /// Caption and message for a notice that background images cannot be set on this interop
        /// control.
        /// </summary>
        private const string BackgroundImageTitle = "Information";
        private const string BackgroundImageText = "Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.";

        /// <summary>
        /// COM identity of the control: ClassId repeats the Guid attribute, and all three feed the
        /// ComClass attribute, so registered clients depend on these exact values.
        /// </summary>
        public const string ClassId = "a6a6e849-401a-45c0-9c59-5a449c1813b1";
        public const string InterfaceId = "084b28f7-3aae-458c-81eb-e134d6a0dd62";
        public const string EventsId = "fd8c5094-8daf-412c-a7ed-5bbdf9508356";

        /// <summary>
        /// Win32 window message numbers read by WndProc; the two button-down values are compared
        /// against the WParam of WmParentNotify.
        /// </summary>
        private const int WmDestroy = 0x0002;
        private const int WmSetFocus = 0x0007;
        private const int WmParentNotify = 0x0210;
        private const int WmLButtonDown = 0x0201;
        private const int WmRButtonDown = 0x0204;

        #endregion

        #region Construction

        /// <summary>
        /// OnCreateControl is called directly so TabHandler is attached right after
        /// InitializeComponent; that override unsubscribes before subscribing, so a later framework
        /// call does not attach it twice. base.Click is used because this class declares its own
        /// Click event.
        /// </summary>
        public VbFilterControl()
        {
            InitializeComponent();
            DoubleClick += VbFilterControlDblClick;
            base.Click += VbFilterControlClick;
            LostFocus += VbFilterControlLostFocus; // Needed because of seemingly WPF to VB focus shortcomings
            ControlAdded += VbFilterControlControlAdded;
            OnCreateControl();
        }

        /// <summary>
        /// Run when the assembly is registered for COM; the registry work is delegated to
        /// ComRegistration.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [ComRegisterFunction]
        private static void Register(Type type)
        {
            ComRegistration.RegisterControl(type);
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        [ComUnregisterFunction]
        private static void Unregister(Type type)
        {
            ComRegistration.UnregisterControl(type);
        }

        #endregion

        #region Events

        /// <summary>
        /// moveForward is true for Tab and false for Shift+Tab.
        /// </summary>
        public delegate void MoveFocusEventHandler(bool moveForward);

        public event MoveFocusEventHandler? MoveFocus;


        /// <summary>
        /// Acts only on Tab from an IVb6CompatWpfControl sender, which FilterControl is. When
        /// Shift+Tab leaves the first control or Tab leaves the last, MoveFocus is raised and the
        /// key is marked handled so WPF does not cycle focus inside the editor. For example, Tab
        /// while ClearFilterHyperlink is focused raises MoveFocus(true).
        /// FilterControl.DoesFirstControlHaveFocus returns false, so Shift+Tab never leaves through
        /// this path.
        /// </summary>
        private void TabHandler(object? sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key != Key.Tab)
                {
                    return;
                }

                if (sender is not IVb6CompatWpfControl control)
                {
                    return;
                }

                bool shift = ModifierKeys.HasFlag(Keys.Shift);
                if ((shift && control.DoesFirstControlHaveFocus()) ||
                    (!shift && control.DoesLastControlHaveFocus()))
                {
                    MoveFocus?.Invoke(!ModifierKeys.HasFlag(Keys.Shift));

                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are passed to HandleException instead of escaping into the WPF input
                // pipeline.
                ex.HandleException();
            }
        }

        #region Matching events and delegates from User32 COM library

        /// <summary>
        /// Parameterless Click and DblClick are the events COM clients subscribe to; the WinForms
        /// events are forwarded to them below.
        /// </summary>
        public delegate void ClickEventHandler();

        public event ClickEventHandler? Click;

        public delegate void DblClickEventHandler();

        public event DblClickEventHandler? DblClick;

        private void VbFilterControlClick(object? sender, EventArgs e)
        {
            //ensures that the COM Click event is also raised
            Click?.Invoke();
        }

        private void VbFilterControlDblClick(object? sender, EventArgs e)
        {
            //ensures that the COM dblClick event is also raised
            DblClick?.Invoke();
        }

        #endregion

        #endregion

        #region "Properties"

        //All visible controls must have the following properties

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
        /// The host exchanges colors as OLE color integers; both directions convert through the
        /// extension helpers.
        /// </summary>
        public int ForegroundColor
        {
            get => ForeColor.GetOleColorFromColor();
            set => ForeColor = value.GetColorFromOleColor();
        }

        public new int BackgroundColor
        {
            get => base.BackColor.GetOleColorFromColor();
            set => base.BackColor = value.GetColorFromOleColor();
        }

        /// <summary>
        /// The font crosses COM as IFontDisp and is converted to and from a managed Font on every
        /// get and set.
        /// </summary>
        public new IFontDisp ControlFont
        {
            get => Font.GetIFontDispFromFont();
            set => Font = value.GetFontFromIFontDisp();
        }

        #region PictureDisp helper methods

        /// <summary>
        /// Set BackgroundImage of call with ANSI IPictureDisp object
        /// Do not use Me.BackgroundImage, the alphachannel will be ignored
        /// </summary>
        /// <param name="pictureDisp"></param>
        /// <param name="left"></param>
        /// <param name="top"></param>
        public void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top)
        {
            // When workstation settings disallow background images, pictureDisp is ignored: the
            // configured color is applied to both the WinForms control and the WPF brush, then the
            // method returns. Otherwise the picture becomes an image brush offset by left and top
            // and sized to this control. Failures are handled here rather than returned to the COM
            // caller.
            try
            {
                if (!ActiveWorkstationSettings.Instance().AppearanceOptions.IsBackgroundImageAvailable())
                {
                    BackgroundColor = ActiveWorkstationSettings.Instance().AppearanceOptions.BackgroundColor;
                    //WPF above sets its BackgroundProperty for some reason when this is running..
                    //so we explictly change it so not to have a change at behaviour 
                    _filterControl.Background = ActiveWorkstationSettings.Instance().AppearanceOptions.GetBackgroundColorBrush();
                    return;
                }
                _filterControl.Background = (System.Windows.Media.Brush)ActiveXControlHelpers.PictureDispToImageBrush(CreateGraphics(), pictureDisp, left, top, Width, Height);
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }
        }

        #endregion

        #region Re-implementing logic to handle old UserControl focus logic

        /// <summary>
        /// Lost focus is passed to HandleFocus so focus loss toward the VB host is processed.
        /// </summary>
        private void VbFilterControlLostFocus(object sender, EventArgs e)
        {
            this.HandleFocus();
        }

        /// <summary>
        /// WM_SETFOCUS raises Enter. A left or right button-down reported by a child raises Enter
        /// only when focus is not already inside. WM_DESTROY disposes the control once, unless it
        /// is already disposed or disposing. base.WndProc runs for every message afterwards, so
        /// default handling still happens.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WmSetFocus)
            {
                OnEnter(EventArgs.Empty);
            }
            else if (m.Msg == WmParentNotify && (m.WParam.ToInt32() == WmLButtonDown || m.WParam.ToInt32() == WmRButtonDown) && !ContainsFocus)
            {
                OnEnter(EventArgs.Empty);
            }
            else if (m.Msg == WmDestroy && !IsDisposed && !Disposing)
            {
                Dispose();
            }

            base.WndProc(ref m);
        }

        // Needed because of VB3 container issues with nested focus controls
        private void VbFilterControlControlAdded(object? sender, ControlEventArgs e)
        {
            // Each child added to the control gets ValidationHandler wired through the helper, so
            // leaving any nested control can trigger validation.
            ActiveXControlHelpers.WireUpHandlers(e.Control, ValidationHandler);
        }

        /// <summary>
        /// Runs only once focus has left the whole control. It raises Leave and then, if
        /// CausesValidation is set, Validating. A cancel sends focus back to ActiveControl and
        /// skips Validated.
        /// </summary>
        internal void ValidationHandler(object? sender, EventArgs e)
        {
            if (ContainsFocus)
            {
                return;
            }

            OnLeave(e);

            if (CausesValidation)
            {
                var cancelArgs = new System.ComponentModel.CancelEventArgs();
                OnValidating(cancelArgs);
                if (cancelArgs.Cancel && ActiveControl is not null)
                {
                    ActiveControl.Focus();
                    return;
                }

                OnValidated(e);
            }
        }

        #endregion

        protected override void OnCreateControl()
        {
            // Wire up event handling
            try
            {
                // Removing before adding keeps exactly one TabHandler subscription, whether this
                // runs from the constructor, from the framework, or from both.
                _filterControl.KeyDown -= TabHandler;
                _filterControl.KeyDown += TabHandler;
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        #endregion

        // ****************************************************************
        // Mirroring all methods in VbIFilterControl for COM interop
        // ****************************************************************

        public void InitializeUi(VbRecordFilter vbFilter, VbDalladexColumnList vbColumnList)
        {
            // Unwraps the COM wrappers into the column list and RecordFilter the WPF editor works
            // with; the columns are set before the filter.
            _filterControl.InitializeFilterData(vbColumnList.GetList(), vbFilter.GetRecordFilter());
        }

        public bool IsInputValid()
        {
            // On invalid input, a localized message for the error code is shown along with the
            // current filter's match condition, and false is returned.
            if (!_filterControl.IsInputValid(out var errorVal))
            {
                Localization.ShowMessageForFilterErrorCode(errorVal, _filterControl.Filter.GetMatchConditionForDisjointRs());
                return false;
            }

            return true;
        }

        public VbRecordFilter GetRecordFilter()
        {
            // Reading _filterControl.Filter rebuilds the filter from the editor's view model, so
            // the result reflects the current UI state wrapped for COM.
            var vbFilter = new VbRecordFilter();
            vbFilter.SetRecordFilter(_filterControl.Filter);

            return vbFilter;
        }
    }
}
