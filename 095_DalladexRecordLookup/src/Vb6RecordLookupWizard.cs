/*
 * A WinForms UserControl, registered for COM, that hosts the WPF RecordLookupWizard inside an
 * ElementHost and relays calls and events between a VB host and that wizard. The constructor
 * builds the hosted wizard, hooks the control's own click, focus and control-added events, and
 * calls OnCreateControl, which wires the wizard's button, hide, record-check and visit-search
 * events to this class's public events. Initialize has to run before the wizard is used: it wires
 * the key, settings and skip callbacks, copies the host's options onto the wizard and reports
 * whether it is configured. Most public methods forward to recordLookupWizard1 and send exceptions
 * to HandleException, returning false, null or 0 instead of throwing. WndProc and
 * ValidationHandler raise the enter, validation and dispose steps that the COM container does not
 * drive.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.VisualBasic;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using Dalladex.RecordLookup.Settings;
using Dalladex.RecordLookup.ViewModels;
using Dalladex.UiWizard;
using Dalladex.WorkstationTaskSettings;

namespace Dalladex.RecordLookup
{
    /// <summary>
    /// The Guid, ComSourceInterfaces and ComClass attributes take their ids from the constants
    /// below, so the COM identity registered hosts look up depends on those values staying the
    /// same.
    /// </summary>
    [Guid(ClassId)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof (IVb6RecordLookupWizardEvents))]
    [ComClass(ClassId, InterfaceId, EventsId)]
    public class Vb6RecordLookupWizard : UserControl, IVb6RecordLookupWizardMembers
    {
        private const string BackgroundImageTitle = "Information";
        private const string BackgroundImageText = "Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.";

        /// <summary>
        /// The class, interface and events ids used by the COM attributes on this class; changing
        /// any of them changes the identity under which the control is registered.
        /// </summary>
        public const string ClassId = "0bcac4e4-df06-4bcb-8e81-4436bd9a3b04";
        public const string InterfaceId = "2f46118e-7df1-480a-99d5-cf070aa2d8ec";
        public const string EventsId = "1f9cfaaa-a542-4f9d-9017-c0058458cdcd";

        /// <summary>
        /// Designer container, disposed in Dispose only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Bridges the WPF wizard into this WinForms control; it fills the control and takes
        /// recordLookupWizard1 as its child.
        /// </summary>
        private System.Windows.Forms.Integration.ElementHost elementHost1;
        /// <summary>
        /// The WPF wizard that does the lookup work; every forwarding method and event relay here
        /// goes through this field.
        /// </summary>
        private RecordLookupWizard recordLookupWizard1;

        public Vb6RecordLookupWizard()
        {
            // Must come first, because the handlers and OnCreateControl below use
            // recordLookupWizard1, which InitializeComponent creates.
            InitializeComponent();

            DoubleClick += Vb6RecordLookupWizardDblClick;
            // Uses base.Click because this class declares its own parameterless Click event, which
            // hides the inherited one.
            base.Click += Vb6RecordLookupWizardClick;
            LostFocus += Vb6RecordLookupWizardLostFocus;
            // Subscribed after InitializeComponent, so elementHost1, added there, does not get
            // ValidationHandler through this path; only children added later do.
            ControlAdded += Vb6RecordLookupWizardControlAdded;

            // Called directly so the wizard's events are wired even before the framework creates
            // the control; WinForms can call it again later, which is why it detaches before
            // attaching.
            OnCreateControl();
        }

        #region Properties

        /// <summary>
        /// Redeclares the inherited property, hiding it, and only forwards to base; Enabled below
        /// follows the same pattern.
        /// </summary>
        public bool Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        public bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        /// <summary>
        /// Exposes ForeColor as an OLE color integer, converting both ways through
        /// ActiveXControlHelpers; BackgroundColor does the same for BackColor.
        /// </summary>
        public int ForegroundColor
        {
            get { return ActiveXControlHelpers.GetOleColorFromColor(ForeColor); }
            set { ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
        }

        public int BackgroundColor
        {
            get { return ActiveXControlHelpers.GetOleColorFromColor(BackColor); }
            set { BackColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
        }

        public stdole.IFontDisp ControlFont
        {
            // Rebuilds the font with GraphicsUnit.Point, reusing Font.Size as the point size and
            // keeping name, style and charset, before converting it to IFontDisp.
            get { return ActiveXControlHelpers.GetIFontDispFromFont(new System.Drawing.Font(Font.Name, Font.Size, Font.Style, GraphicsUnit.Point, Font.GdiCharSet)); }
            set { Font = ActiveXControlHelpers.GetFontFromIFontDisp(value); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// When the workstation settings allow a background image, the picture is turned into a
        /// brush sized to this control and offset by left and top; otherwise pictureDisp and the
        /// offsets are ignored and the settings' color is used.
        /// </summary>
        public void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top)
        {
            try
            {
                // Make sure to use the background color settings if we can't use a picture
                if (!ActiveWorkstationSettings.Instance().AppearanceOptions.IsBackgroundImageAvailable())
                {
                    // Sets both this control's color and the wizard's brush, since the WPF child
                    // paints its own background over the host.
                    BackgroundColor = ActiveWorkstationSettings.Instance().AppearanceOptions.BackgroundColor;
                    this.recordLookupWizard1.Background = ActiveWorkstationSettings.Instance().AppearanceOptions.GetBackgroundColorBrush();
                    return;
                }

                // Uses the control's Width and Height at the time of the call, so the brush
                // reflects the size the control has now.
                recordLookupWizard1.Background = ActiveXControlHelpers.PictureDispToImageBrush(CreateGraphics(), pictureDisp, left, top, Width, Height);
            }
            catch (Exception ex)
            {
                // On failure the error is handled here and the previous background stays in place.
                ex.HandleException();
            }
        }

        /// <summary>
        /// When we get a key that would force tab focus to move, we just pass it along to the parent container
        /// Currently this scenario can only occur when the SearchCriteriaControl Window has all of it's focusable
        /// controls disabled
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TabHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Attached to the wizard's KeyDown in Initialize, so this only runs after Initialize
            // has been called.
            try
            {
                // This is the only key that will move focus
                if (e.Key != Key.Tab)
                    return;

                // The sender is the wizard; the handler does nothing unless it implements
                // IVb6CompatWpfControl.
                var container = sender as IVb6CompatWpfControl;
                if (container == null)
                    return;

                // Example: Tab with no Shift while the last control has focus gives shift false
                // and DoesLastControlHaveFocus true, so MoveFocus(true) is raised; Shift+Tab on
                // the first control raises MoveFocus(false).
                var shift = ModifierKeys.HasFlag(Keys.Shift);
                if ((shift && container.DoesFirstControlHaveFocus()) || (!shift && container.DoesLastControlHaveFocus()))
                {
                    if (MoveFocus != null)
                    {
                        // This is backwards to account for the backwards/forwards designation in VB
                        MoveFocus(!ModifierKeys.HasFlag(Keys.Shift));
                    }

                    // Marked handled whether or not anyone listens to MoveFocus, so the key goes
                    // no further inside the wizard once focus is meant to leave it.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Passes the loss of focus on to ActiveXControlHelpers.HandleFocus with this control.
        /// </summary>
        private void Vb6RecordLookupWizardLostFocus(object sender, EventArgs e)
        {
            ActiveXControlHelpers.HandleFocus(this);
        }

        // ReSharper disable once ParameterHidesMember
        public bool Initialize(RecordLookupSettings.UsageOptions usage, bool allowAddRecord, bool allowBlankSearchFields, bool useSearchFieldsOnly, bool selectFromList, bool showMultipleMatches, bool showSkipSearchButton, bool allLocations, bool allGroups)
        {
            try
            {
                // Each handler is removed before it is added, so calling Initialize more than once
                // leaves exactly one subscription per event.
                recordLookupWizard1.KeyDown -= TabHandler;
                recordLookupWizard1.KeyDown += TabHandler;
                // GetRecordLookupSettings and GetIsLookupEnabled read Usage, so they give the
                // right answer only after Usage is set below.
                recordLookupWizard1.GetRecordLookupSettings -= GetRecordLookupSettings;
                recordLookupWizard1.GetRecordLookupSettings += GetRecordLookupSettings;
                recordLookupWizard1.GetIsLookupEnabled -= GetIsLookupEnabled;
                recordLookupWizard1.GetIsLookupEnabled += GetIsLookupEnabled;
                recordLookupWizard1.SearchSkipped -= OnSearchSkipped;
                recordLookupWizard1.SearchSkipped += OnSearchSkipped;
                // All options are copied before the wizard's own Initialize so it sees the new
                // values.
                recordLookupWizard1.Usage = usage;
                recordLookupWizard1.AllowAddRecord = allowAddRecord;
                recordLookupWizard1.AllowBlankSearchFields = allowBlankSearchFields;
                recordLookupWizard1.UseSearchFieldsOnly = useSearchFieldsOnly;
                recordLookupWizard1.SelectFromList = selectFromList;
                recordLookupWizard1.ShowMultipleMatches = showMultipleMatches;
                recordLookupWizard1.ShowSkipSearchButton = showSkipSearchButton;
                recordLookupWizard1.AllLocations = allLocations;
                recordLookupWizard1.AllGroups = allGroups;

                recordLookupWizard1.Initialize();

                // Returns the wizard's configured state; any exception during setup yields false
                // instead.
                return recordLookupWizard1.IsConfigured();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Forwards to the wizard; a failure is handled and nothing is returned to the caller.
        /// </summary>
        public void ShowWizard()
        {
            try
            {
                recordLookupWizard1.ShowWizard();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        public bool IsFirstStepActive()
        {
            try
            {
                return recordLookupWizard1.IsFirstStepActive();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Wraps the wizard's result in a Vb6SearchResult; a null result and a failure both give
        /// null, so the caller cannot tell them apart.
        /// </summary>
        public Vb6SearchResult GetSearchResult()
        {
            try
            {
                var searchResult = recordLookupWizard1.GetSearchResult();
                return searchResult == null ? null : new Vb6SearchResult(searchResult);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return null;
            }
        }

        /// <summary>
        /// Returns the wizard's dictionary as is, or null if the call throws.
        /// </summary>
        public TokenValueDictionary GetRecordForImport()
        {
            try
            {
                return recordLookupWizard1.GetRecordForImport();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return null;
            }
        }

        public TokenValueDictionary GetValuesUsedForSearch()
        {
            try
            {
                return recordLookupWizard1.GetValuesUsedForSearch();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return null;
            }
        }

        public bool IsConfigured()
        {
            try
            {
                return recordLookupWizard1.IsConfigured();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Returns the wizard's integer result, or 0 when the call throws.
        /// </summary>
        public int SearchForVisitor(TokenValueDictionary searchFields)
        {
            try
            {
                return recordLookupWizard1.SearchForVisitor(searchFields);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return 0;
            }
        }

        /// <summary>
        /// Wraps the wizard's visit in a Vb6Visit; both a missing visit and a failure return null.
        /// </summary>
        public Vb6Visit SearchForVisitForSelectedVisitor(bool isForSignOut)
        {
            try
            {
                var visit = recordLookupWizard1.SearchForVisitForSelectedVisitor(isForSignOut);
                return visit == null ? null : new Vb6Visit(visit);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return null;
            }
        }

        /// <summary>
        /// Forwards to the wizard's GetNextButtonEnabledState, returning false if it throws.
        /// </summary>
        public bool GetNextButtonEnableState()
        {
            try
            {
                return recordLookupWizard1.GetNextButtonEnabledState();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Removes any earlier wiring of the wizard's events before wiring them again,
        /// so the handlers are never attached more than once.
        /// </summary>
        protected override void OnCreateControl()
        {
            try
            {
                base.OnCreateControl();

                recordLookupWizard1.RequestSetBackButton -= RecordLookupWizardSetBackButton;
                recordLookupWizard1.RequestSetNextButton -= RecordLookupWizardSetNextButton;
                recordLookupWizard1.RequestEnableNextButton -= RecordLookupWizardEnableNextButton;
                recordLookupWizard1.HideMe -= RecordLookupWizardHideMe;
                recordLookupWizard1.RequestRecordCheck -= RecordLookupRequestRecordCheck;
                recordLookupWizard1.IsSearchForVisits -= RecordLookupIsSearchForVisits;

                // Example: one call from the constructor and one from the framework still leave
                // each handler attached once, since every attach here follows a matching detach.
                recordLookupWizard1.RequestSetBackButton += RecordLookupWizardSetBackButton;
                recordLookupWizard1.RequestSetNextButton += RecordLookupWizardSetNextButton;
                recordLookupWizard1.RequestEnableNextButton += RecordLookupWizardEnableNextButton;
                recordLookupWizard1.HideMe += RecordLookupWizardHideMe;
                recordLookupWizard1.RequestRecordCheck += RecordLookupRequestRecordCheck;
                recordLookupWizard1.IsSearchForVisits += RecordLookupIsSearchForVisits;
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        #endregion


        #region Events


        /// <summary>
        /// Raised from TabHandler; true means focus should move forward in the host.
        /// </summary>
        public delegate void MoveFocusEventHandler(bool moveForward);

        public event MoveFocusEventHandler MoveFocus;

        /// <summary>
        /// Wired to child controls through ControlAdded. Leave is raised, then Validating when
        /// CausesValidation is set; a cancelled Validating refocuses the active child and skips
        /// Validated.
        /// </summary>
        internal void ValidationHandler(object sender, System.EventArgs e)
        {
            // VB/COM Controls don't honor the property PreventFocusChangeOnValidationFailure.
            // Therefore, simulate CausesValidation in a way that prevents the control from
            // losing focus when the Validating event is cancelled.
            if (ContainsFocus) return;
            // Reached only when focus has left this control and all its children.
            OnLeave(e);
            if (CausesValidation)
            {
                var ce = new CancelEventArgs();
                OnValidating(ce);
                // When Validating is cancelled but no child is active, nothing is refocused and
                // Validated is still raised.
                if (ce.Cancel && ActiveControl != null)
                {
                    ActiveControl.Focus();
                    return;
                }
                OnValidated(e);
            }
        }

        /// <summary>
        /// Each child added after construction gets ValidationHandler through
        /// ActiveXControlHelpers.WireUpHandlers.
        /// </summary>
        private void Vb6RecordLookupWizardControlAdded(object sender,
            ControlEventArgs e)
        {
            ActiveXControlHelpers.WireUpHandlers(e.Control, ValidationHandler);
        }

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base class
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.recordLookupWizard1 = new Dalladex.RecordLookup.RecordLookupWizard();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.BackColorTransparent = true;
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(521, 427);
            this.elementHost1.TabIndex = 1;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.recordLookupWizard1;
            // 
            // Vb6RecordLookupWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Name = "Vb6RecordLookupWizard";
            this.Size = new System.Drawing.Size(521, 427);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Both values are passed by ref so a COM subscriber can write its answers back into the
        /// caller's variables.
        /// </summary>
        public delegate void IsSearchForVisitsHandler(ref bool searchForVisits, ref bool isForSignOut);

        /// <summary>
        /// response is passed by ref so subscribers can overwrite the value the wizard supplied.
        /// </summary>
        public delegate void RequestRecordCheckHandler(bool isAdding, ref bool response);

        /// <summary>
        /// Runs when the assembly is registered for COM and passes the type to ComRegistration;
        /// hidden from the editor because it is not meant to be called by code.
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


        /// <summary>
        /// Parameterless COM-style event that hides Control.Click; raised by
        /// Vb6RecordLookupWizardClick from the base Click.
        /// </summary>
        public event ClickEventHandler Click;
        public delegate void ClickEventHandler();

        public event DblClickEventHandler DblClick;
        public delegate void DblClickEventHandler();

        /// <summary>
        /// Turns the WinForms Click, whose arguments are dropped, into the parameterless Click
        /// event when anyone is subscribed.
        /// </summary>
        private void Vb6RecordLookupWizardClick(object sender, EventArgs e)
        {
            if (Click != null)
                Click();
        }

        /// <summary>
        /// Same relay as the click handler, raised from the inherited DoubleClick event.
        /// </summary>
        private void Vb6RecordLookupWizardDblClick(object sender, EventArgs e)
        {
            if (DblClick != null)
                DblClick();
        }

        /// <summary>
        /// Raised from the matching RecordLookupWizard handlers below, with this control as the
        /// sender.
        /// </summary>
        public event UiWizardButtonEventHandler SetBackButton;

        public event UiWizardButtonEventHandler SetNextButton;

        public event UiWizardButtonToggleEventHandler EnableNextButton;

        public event UiWizardHideMeEventHandler HideMe;

        public event RequestRecordCheckHandler RequestRecordCheck;

        public event IsSearchForVisitsHandler IsSearchForVisits;

        public event SearchSkippedHandler SearchSkipped;

        public delegate void SearchSkippedHandler();

        /// <summary>
        /// Picks settings from the selected card source by Usage: HostLookup gives
        /// HostLookupSettings, ImportLookup gives ImportLookupSettings, and any other usage gives
        /// null; the as cast also gives null when the object is not a RecordLookupSettings.
        /// </summary>
        private void GetRecordLookupSettings(out RecordLookupSettings recordLookupSettings)
        {
            switch (recordLookupWizard1.Usage)
            {
                case RecordLookupSettings.UsageOptions.HostLookup:
                    recordLookupSettings = VeldaVioDataManager.Instance().SelectedCardSource.HostLookupSettings as RecordLookupSettings;
                    break;

                case RecordLookupSettings.UsageOptions.ImportLookup:
                    recordLookupSettings = VeldaVioDataManager.Instance().SelectedCardSource.ImportLookupSettings as RecordLookupSettings;
                    break;

                default:
                    recordLookupSettings = null;
                    break;
            }
        }

        /// <summary>
        /// Relays the wizard's skip notification; with no subscribers it does nothing.
        /// </summary>
        private void OnSearchSkipped()
        {
            if (SearchSkipped == null)
                return;

            SearchSkipped();
        }

        /// <summary>
        /// Same Usage switch as GetRecordLookupSettings but reads the enable flag; any other usage
        /// counts as disabled.
        /// </summary>
        private void GetIsLookupEnabled(out bool isLookupEnabled)
        {
            switch (recordLookupWizard1.Usage)
            {
                case RecordLookupSettings.UsageOptions.HostLookup:
                    isLookupEnabled = VeldaVioDataManager.Instance().SelectedCardSource.EnableHostLookup;
                    break;

                case RecordLookupSettings.UsageOptions.ImportLookup:
                    isLookupEnabled = VeldaVioDataManager.Instance().SelectedCardSource.EnableImportLookup;
                    break;

                default:
                    isLookupEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// With no subscriber, response keeps the value the wizard passed in.
        /// </summary>
        private void RecordLookupRequestRecordCheck(bool isAdding, ref bool response)
        {
            try
            {
                if (RequestRecordCheck != null)
                {
                    RequestRecordCheck(isAdding, ref response);
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Both outputs are set to false first so they are assigned even with no subscriber or
        /// after an exception, and so they can be passed on by ref.
        /// </summary>
        private void RecordLookupIsSearchForVisits(out bool searchForVisits, out bool isForSignOut)
        {
            searchForVisits = false;
            isForSignOut = false;

            try
            {
                if (IsSearchForVisits != null)
                {
                    IsSearchForVisits(ref searchForVisits, ref isForSignOut);
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }
        /// <summary>
        /// Steps the wizard back; the first argument selects the direction and both button methods
        /// pass false as the second.
        /// </summary>
        public void BackButtonClicked()
        {
            try
            {
                recordLookupWizard1.TransitionStep(false, false);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Steps the wizard forward with the same second argument as BackButtonClicked.
        /// </summary>
        public void NextButtonClicked()
        {
            try
            {
                recordLookupWizard1.TransitionStep(true, false);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// This will pass along the parameters without modification to the implementing VB window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RecordLookupWizardSetBackButton(object sender, UiWizardButtonEventArgs e)
        {
            // Despite the summary, the sender is replaced by this control; only e is passed on
            // unchanged.
            try
            {
                if (SetBackButton != null)
                {
                    SetBackButton(this, e);
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// This will pass along the parameters without modification to the implementing VB window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RecordLookupWizardSetNextButton(object sender, UiWizardButtonEventArgs e)
        {
            // Like the back-button relay, this sends this control as the sender with the wizard's
            // e.
            try
            {
                if (SetNextButton != null)
                {
                    SetNextButton(this, e);
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// This will pass along the parameters without modification to the implementing VB window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RecordLookupWizardEnableNextButton(object sender, UiWizardEnableButtonEventArgs e)
        {
            // Relays the wizard's enable request with this control as the sender.
            try
            {
                if (EnableNextButton != null)
                {
                    EnableNextButton(this, e);
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// This will pass along the parameters without modification to the implementing VB window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RecordLookupWizardHideMe(object sender, UiWizardHideMeEventArgs e)
        {
            // Relays the wizard's hide request to the host with this control as the sender.
            try
            {
                if (HideMe != null)
                {
                    HideMe(this, e);
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Override of the Windows.Forms Control method that handles events that the VB/COM
        /// control doesn't properly handle, raising OnEnter when focus arrives and disposing
        /// the control when its window is destroyed, before forwarding the message.
        /// </summary>
        /// <param name="m"></param>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // Process messages that should be handled by Windows.Forms
            if (m.Msg == ActiveXControlHelpers.WM_SETFOCUS)
                OnEnter(EventArgs.Empty);
            else if (m.Msg == ActiveXControlHelpers.WM_PARENTNOTIFY)
            {
                // A left or right button press in a child window while focus is outside this
                // control counts as entering it.
                if (((int)m.WParam == ActiveXControlHelpers.WM_LBUTTONDOWN || (int)m.WParam == ActiveXControlHelpers.WM_RBUTTONDOWN) && !ContainsFocus)
                    OnEnter(EventArgs.Empty);
            }
            else if (m.Msg == ActiveXControlHelpers.WM_DESTROY && !IsDisposed && !Disposing)
                Dispose();

            // Always forward all events directly to VB/COM
            base.WndProc(ref m);
        }

        #endregion
    }
}
