using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security.Permissions;
using System.Windows.Forms;

using SyneRa.Exceptions;
using Microsoft.VisualBasic;
using Dalladex.WorkstationTaskSettings;
using System.Windows.Input;
using stdole;
using Dalladex.Database.FilterUi.ViewModels;
using Dalladex.VeldaVio.Models;
using Dalladex.VeldaVio.Filters;
using Dalladex.Desktop.Common;
using Dalladex.Database.FilterUi.Views;
namespace Dalladex.Database.FilterUi
{
    /// <summary>
    /// Help for the FilterListControl.  This Interop UserControl contains a FilterListControl.
    /// </summary>
    [Guid("328a8f35-df4c-47d4-a5ff-72e8d8e886fd")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IVb6VbFilterListControlEvents))]
    [ComClass(ClassId, InterfaceId, EventsId)]
    [ProgId("FilterUi.VbFilterListControl")]
    public class VbFilterListControl : UserControl, IVb6VbFilterListControlMembers
    {
        #region constants
        const string BackgroundImageTitle = "Information";
        const string BackgroundImageText = "Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.";       
        /// <summary>
        /// Must stay equal to the Guid attribute on the class. Changing either one changes the COM
        /// identity that registered hosts use.
        /// </summary>
        public const string ClassId = "328a8f35-df4c-47d4-a5ff-72e8d8e886fd";
        public const string InterfaceId = "f4f4de8e-a242-4202-906e-255bbb7330de";
        public const string EventsId = "b1449656-2b1b-48c2-bcde-166c3861a236";
        #endregion
     
        #region IClassFactory members
        /// <summary>
        /// Required method for Registering for COM - Don't modify the contents of this with the code editor.
        /// </summary>
        /// <param name="type"></param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComRegisterFunction()]
        static void Register(Type type)
        {
            // Invoked through ComRegisterFunction when the assembly is registered for COM, not by
            // application code.
            ComRegistration.RegisterControl(type);
        }
        /// <summary>
        /// Required method for Registering for COM - Don't modify the contents of this with the code editor.
        /// </summary>
        /// <param name="type"></param> 
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComUnregisterFunction()]
        static void Unregister(Type type)
        {
            // Invoked through ComUnregisterFunction when the assembly is unregistered for COM.
            ComRegistration.UnregisterControl(type);
        }
        #endregion
 
        #region Focus Events
        /// <summary>
        /// The System.Windows.Controls version of the MoveFocus definition.
        /// </summary>
        /// <param name="moveForward">True if focus should move forward</param>
        public delegate void MoveFocusEventHandler(bool moveForward);
        /// <summary>
        /// The declared MoveFocus event
        /// </summary>
        public event MoveFocusEventHandler MoveFocus;

        /// <summary>
        /// Handles the tab key from child controls
        /// </summary>
        private void TabHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                  //Check for tab key
                if (e.Key != Key.Tab)
                    return;

                // Tab presses from children that do not implement IVb6CompatWpfControl are ignored
                // here and keep normal WPF handling.
                IVb6CompatWpfControl control = sender as IVb6CompatWpfControl;

                if (control == null)
                    return;              

                //Check the focus on the control
                bool moveForward = !ModifierKeys.HasFlag(Keys.Shift);
                // Focus leaves the control only at its edges: Tab on the last child or Shift+Tab
                // on the first. Anywhere else Tab is left to WPF and moves between the inner
                // controls.
                if ((moveForward && control.DoesLastControlHaveFocus()) ||
                    (!moveForward && control.DoesFirstControlHaveFocus()))
                {
                    //If it's trying to leave the control, then leave the control
                    if (MoveFocus != null)
                        MoveFocus(!ModifierKeys.HasFlag(Keys.Shift));
                    // Marking the key handled keeps WPF from wrapping focus back inside after the
                    // host has been told to move it.
                    e.Handled = true;
                }
            }
            catch (Exception error)
            {
                // Exceptions are passed to HandleException and not rethrown, so a failure during
                // tab handling never reaches the WPF key pipeline.
                error.HandleException();
            }
        }
        #endregion

        #region Click Events
        /// <summary>
        /// The Click event signature from WPF controls.
        /// </summary>
        public delegate void ClickEventHandler();
        /// <summary>
        /// The Click event
        /// </summary>
        public new event ClickEventHandler Click;
        /// <summary>
        /// The DblClick event signature from WPF controls.
        /// </summary>
        public delegate void DblClickEventHandler();
        /// <summary>
        /// The DblClick event
        /// </summary>
        public new event DblClickEventHandler DblClick;
        /// <summary>
        /// Catch the Click event from each control and re-throw the event.
        /// </summary>
        void VbFilterListControlClick(object sender, EventArgs e)
        {
            if (Click != null)
                Click();
        }
        /// <summary>
        /// Catch the DblClick event from each control and re-throw the event.
        /// </summary>
        void VbFilterListControlDblClick(object sender, EventArgs e)
        {
            if (DblClick != null)
                DblClick();
        }
        #endregion
        
        #region Appearance Properties
        /// <summary>
        /// If the control is hidden or not
        /// </summary>
        public new bool Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }
        /// <summary>
        /// If the user can use the control or not
        /// </summary>
        public new bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }
        /// <summary>
        /// The foreground color of the control. (0 to 16777215) 
        /// </summary>
        public new int ForegroundColor
        {
            get { return ActiveXControlHelpers.GetOleColorFromColor(ForeColor); }
            set { ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
        }
        /// <summary>
        /// The background color of the control. (0 to 16777215) 
        /// </summary>
        public new int BackgroundColor
        {
            get { return ActiveXControlHelpers.GetOleColorFromColor(BackColor); }
            set { BackColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
        }
        /// <summary>
        /// The font object of the control. For more information, see IFontDisp.
        /// </summary>
        public new IFontDisp ControlFont
        {
            // The font is rebuilt with GraphicsUnit.Point and the same numeric Size. For example,
            // a font of Size 12 in pixels is handed out as a 12 point IFontDisp.
            get { return ActiveXControlHelpers.GetIFontDispFromFont(new System.Drawing.Font(Font.Name, Font.Size, Font.Style, System.Drawing.GraphicsUnit.Point, Font.GdiCharSet)); }
            set { Font = ActiveXControlHelpers.GetFontFromIFontDisp(value); }
        }
        /// <summary>
        /// Sets the back ground picture of the control based on the values passed in
        /// </summary>
        /// <param name="pictureDisp">The picture object. A reference to a System.Drawing.Image object; or returns a value that indicates if the property is set to the Nothing value or no value. </param>
        /// <param name="left">The left position of the picture</param>
        /// <param name="top">The top position of the picture</param>
        public void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top)
        {
            try
            {
                // When workstation settings disallow background images, pictureDisp, left and top
                // are ignored. The configured colour is then applied to both the WinForms control
                // and the WPF child.
                if (!ActiveWorkstationSettings.Instance().AppearanceOptions.IsBackgroundImageAvailable())
                {
                    this.BackgroundColor = ActiveWorkstationSettings.Instance().AppearanceOptions.BackgroundColor;
                    filterListControl1.Background = ActiveWorkstationSettings.Instance().AppearanceOptions.GetBackgroundColorBrush();
                }
                else
                {
                    // The image brush is built from the control's Width and Height at the moment
                    // of the call.
                    filterListControl1.Background = (System.Windows.Media.Brush)ActiveXControlHelpers.PictureDispToImageBrush(CreateGraphics(), pictureDisp, left, top, Width, Height);
                }
            }
            catch (Exception error)
            {
                error.HandleException();
            }
        }


        #endregion
        #region Focus Events

        /// <summary>
        /// Handle focus events when entering the control for the first time.
        /// The WM_SETFOCUS message won't work correctly if focus is coming from a VB6 control.  Go one 
        /// level down and handle boombarding the OnEnter event if the control didn't already enter.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // The WM_SETFOCUS message won't work correctly if focus is coming from a VB6 control,
            // so this override raises Enter itself. For WM_SETFOCUS, Enter is raised on every
            // message. For the two parent-notify codes tested below, Enter is raised only when
            // focus is not already inside, so a click on a child that already holds focus does not
            // raise Enter again.
            const UInt32 WM_SETFOCUS = 0x0007;
            const UInt32 WM_PARENTNOTIFY = 0x0210;

            if (m.Msg == WM_SETFOCUS)
            {
                OnEnter(EventArgs.Empty);
            }
            else if (m.Msg == WM_PARENTNOTIFY && ((m.WParam.ToInt32() == 0x0201) || (m.WParam.ToInt32() == 0x0204)))
            {
                if (!ContainsFocus)
                    OnEnter(EventArgs.Empty);
            }

            if (m.Msg == 0x0002 && !IsDisposed && !Disposing)
                this.Dispose();

            base.WndProc(ref m);
        }


        /// <summary>
        /// Catch the lost focus event.
        /// LostFocus doesn't work correctly when moving from VB6 control to Interop control.  Handle the boombardment
        /// of the OnLeave and OnValidating if the control didn't already leave.
        /// </summary>
        void VbFilterListControlLostFocus(object sender, EventArgs e)
        {
            this.HandleFocus();
        }

        /// <summary>
        /// Helper method to sets up the necessary event handlers for the passed in control.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="ControlEventArgs" /> instance containing the event data.</param>
        void VbFilterListControlControlAdded(object sender, ControlEventArgs e)
        {
            e.Control.WireUpHandlers(ValidationHandler);
        }

        /// <summary>
        /// Handle the validation events when leaving the control.
        /// OnLeave and OnValidating don't work correctly when moving from VB6 control to Interop control.  Handle this here.
        /// </summary>
        internal void ValidationHandler(object sender, EventArgs e)

        {
            // This runs for every child that loses focus. Focus moving between children inside
            // this control must not count as leaving it.
            if (ContainsFocus)
                return;
            OnLeave(e);
            if (CausesValidation)
            {
                System.ComponentModel.CancelEventArgs ea = new System.ComponentModel.CancelEventArgs();
                // Leave is raised before Validating. When CausesValidation is false, only Leave is
                // raised.
                OnValidating(ea);
                // A cancelled validation puts focus back on the active child and skips Validated.
                // With no active child, Validated is raised even though Cancel was set.
                if (ea.Cancel && this.ActiveControl != null)
                    this.ActiveControl.Focus();
                else
                    OnValidated(e);
            }
        }

        #endregion

        #region kEvents

        public event NextButtonClickedHandler NextButtonClicked;
        public event FilterSelectedHandler FilterSelected;
        public event FilterDoubleClickedHandler FilterDoubleClicked;

        #endregion

        #region Delegate          

        public delegate void NextButtonClickedHandler();
        public delegate void FilterSelectedHandler(VbRecordFilter selectedFilter);
        public delegate void FilterDoubleClickedHandler(VbRecordFilter selectedFilter);

        #endregion

        #region methods

        #region Constructors

        /// <summary>
        /// Constructor for the VbFilterListControl
        /// </summary>
        public VbFilterListControl()
        {
            InitializeComponent();

            DoubleClick += VbFilterListControlDblClick;
            // base.Click is named because this class's Click event hides the inherited one.
            // Subscribing to Click here would attach to the parameterless event instead.
            base.Click += VbFilterListControlClick;
            LostFocus += VbFilterListControlLostFocus;
            ControlAdded += new ControlEventHandler(VbFilterListControlControlAdded);
            // This call wires the child control's events at construction, before any window handle
            // exists. The remove-then-add in OnCreateControl keeps the later framework call from
            // doubling them.
            OnCreateControl();
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Create events for the filterview.
        /// </summary>
        protected override void OnCreateControl()
        {
            try
            {
                // Handlers are removed before being added because this method runs from the
                // constructor and again when WinForms creates the control. Without the removal
                // each child event would be handled twice.
                filterListControl1.KeyDown -= TabHandler;
                filterListControl1.NextButtonPressed -= FilterListControlNextButtonPressed;
                filterListControl1.FilterSelected -= FilterListControlFilterSelected;
                filterListControl1.FilterDoubleClicked -= FilterListControlFilterDoubleClicked;

                filterListControl1.KeyDown += TabHandler;
                filterListControl1.NextButtonPressed += FilterListControlNextButtonPressed;
                filterListControl1.FilterSelected += FilterListControlFilterSelected;
                filterListControl1.FilterDoubleClicked += FilterListControlFilterDoubleClicked;
            }
            catch (Exception error)
            {
                error.HandleException();
            }
        }

        public void Initialize(int cardSourceId, int userId, VbDalladexColumnList columnList, bool showNew, bool showEdit, bool showDelete, bool inWizard)
        {
            // columnList is dereferenced here, so passing a null list throws.
            FilterListControlViewModel viewModel = new FilterListControlViewModel(cardSourceId, userId, columnList.GetList(), inWizard);
            filterListControl1.InitializeUi(viewModel, userId, showNew, showEdit, showDelete);
        }

        public bool DeleteSelectedFilter()
        {
            return filterListControl1.DeleteSelectedFilter();
        }

        public VbRecordFilter GetSelectedFilter()
        {
            RecordFilter selectedFilter = filterListControl1.GetSelectedFilter();

            // A new VbRecordFilter is created on each call. Unlike GetFilterByName, the result of
            // GetSelectedFilter is wrapped without a null check.
            VbRecordFilter vbFilter = new VbRecordFilter();
            vbFilter.SetRecordFilter(selectedFilter);
            return vbFilter;
        }

        public VbRecordFilter GetFilterByName(string name)
        {
            // Returns null, not an empty wrapper, when the list has no filter with that name.
            RecordFilter filter = filterListControl1.GetFilterByName(name);
            if (filter == null)
                return null;

            VbRecordFilter vbFilter = new VbRecordFilter();
            vbFilter.SetRecordFilter(filter);
            return vbFilter;
        }

        public int GetFilterCount()
        {
            return filterListControl1.GetCount();
        }

        public void RefreshList()
        {
            filterListControl1.RefreshList();
        }

        private void FilterListControlNextButtonPressed()
        {
            try
            {
                if (NextButtonClicked != null)
                    NextButtonClicked();
            }
            catch (Exception error)
            {
                // Exceptions from the host's handler stop here and are not rethrown.
                error.HandleException();
            }
        }

        private void FilterListControlFilterSelected(RecordFilter selectedFilter)
        {
            try
            {
                // Nothing is raised when no host listens or no filter is selected. The host
                // therefore never receives a wrapper built from null.
                if (FilterSelected == null || selectedFilter == null)
                {
                    return;
                }
                VbRecordFilter vbFilter = new VbRecordFilter();
                vbFilter.SetRecordFilter(selectedFilter);
                FilterSelected(vbFilter);
            }
            catch (Exception error)
            {
                error.HandleException();
                // Unlike the Next handler, the exception is rethrown after HandleException, so it
                // also reaches the code in FilterListControl that raised the event.
                throw;
            }
        }

        private void FilterListControlFilterDoubleClicked(RecordFilter selectedFilter)
        {
            try
            {
                // Same rule as selection: a missing listener or a null filter raises nothing.
                if (FilterDoubleClicked == null || selectedFilter == null)
                {
                    return;
                }
                VbRecordFilter vbFilter = new VbRecordFilter();
                vbFilter.SetRecordFilter(selectedFilter);
                FilterDoubleClicked(vbFilter);
            }
            catch (Exception error)
            {
                error.HandleException();
                throw;
            }
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is not assigned in InitializeComponent, so it may be null here, and the
            // null check is required.
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Control Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        private FilterListControl filterListControl1;
        #endregion
        #endregion
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.filterListControl1 = new FilterListControl();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(212, 240);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.filterListControl1;
            // 
            // VbFilterListControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Name = "VbFilterListControl";
            this.Size = new System.Drawing.Size(212, 240);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
