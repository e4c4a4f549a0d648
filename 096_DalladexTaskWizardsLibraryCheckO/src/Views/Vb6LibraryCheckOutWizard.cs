using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.TaskWizards.LibraryCheckOut.ViewModels;
using Dalladex.UiWizard;
using Dalladex.WorkstationTaskSettings;
using Microsoft.VisualBasic;
using stdole;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using Dalladex.TaskWizards.LibraryCheckOut.Views;
using Xceed.Wpf.Toolkit;


namespace Dalladex.TaskWizards.LibraryCheckOut.Views
{
	/// <summary>
	/// This control is the wizard control.
	/// </summary>
	[Guid("ef8acc98-387e-41be-90c8-8dd749e1b562")]
	[ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces("Dalladex.TaskWizards.LibraryCheckOut.Views.IVb6LibraryCheckOutWizardEvents")]
	[ComClass("ef8acc98-387e-41be-90c8-8dd749e1b562", "6caa53b0-934e-4b60-bf40-05111dfc5cd8", "9c3e10d7-7632-4559-b3bd-413f34afeff5")]
    public class Vb6LibraryCheckOutWizard : UserControl, IVb6LibraryCheckOutWizardMembers
    {			
			#region "Constants & ComClass"
		/// <summary>
		/// These must stay equal to the Guid and ComClass attribute values, which identify the
		/// class, its interface and its event source to COM.
		/// </summary>
		public const string ClassId = "ef8acc98-387e-41be-90c8-8dd749e1b562";
		public const string InterfaceId = "6caa53b0-934e-4b60-bf40-05111dfc5cd8";
		public const string EventsId = "9c3e10d7-7632-4559-b3bd-413f34afeff5";
		#endregion

		#region "Designer Fields"

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Hosts the WPF wizard inside this control.
		/// </summary>
		private System.Windows.Forms.Integration.ElementHost elementHost1;

		/// <summary>
		/// The hosted WPF wizard.
		/// </summary>
		private LibraryCheckOutWizard libraryCheckOutWizard1;

		#endregion
		
        #region "COM Registration"
		/// <summary>
		/// COM registration method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[ComRegisterFunction]
		private static void Register(Type type)
		{
			// Runs when the assembly is registered for COM; the control's registration is
			// delegated to ComRegistration.
			ComRegistration.RegisterControl(type);
		}

		/// <summary>
		/// COM unregistration method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[ComUnregisterFunction]
		private static void Unregister(Type type)
		{
			ComRegistration.UnregisterControl(type);
		}

		#endregion

		#region "Events"

		/// <summary>
		/// This event tells the host container to move the focus.
		/// </summary>
		public event MoveFocusEventHandler MoveFocus;

		/// <summary>
		/// This is the event handler for key down message for this control and all interior controls.
		/// We need this to handle shift-tab and tab into the control.
		/// </summary>
		/// <param name="sender">The sender of the event.</param>
		/// <param name="e">The parameters of the event.</param>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		private void TabHandler(object sender, System.Windows.Input.KeyEventArgs e)
		{
			// Exceptions go to HandleException instead of escaping into the COM host; every entry
			// point and forwarder in this class follows this pattern.
			try
			{
				// Only Tab and Shift+Tab are handled; all other keys pass through to the WPF
				// wizard.
				if (e.Key != Key.Tab)
				{
					return;
				}
				// The focus edges can be tested only through IVb6CompatWpfControl; any other
				// sender is ignored.
				var wpfControl = sender as IVb6CompatWpfControl;
				if (wpfControl == null)
				{
					return;
				}
				// ModifierKeys is the live keyboard state from Windows Forms, not part of the WPF
				// event.
				var shiftTabPressed = ModifierKeys.HasFlag(Keys.Shift); 
				//Make sure shift is pressed before calling code to see if first control has focus.  
				if ((shiftTabPressed && wpfControl.DoesFirstControlHaveFocus())
					|| (!shiftTabPressed && wpfControl.DoesLastControlHaveFocus()))
				{
					// Tab past the last control, or Shift+Tab before the first, hands focus back
					// to the host: forward for Tab, backward for Shift+Tab.
					if (MoveFocus != null)
					{
						MoveFocus(!ModifierKeys.HasFlag(Keys.Shift));
					}
				    // Handled stops WPF's own Tab navigation, so focus does not also move inside
				    // the wizard.
				    e.Handled = true;
				}
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}
		
		/// <summary>
		/// Raised when the host should send an email message.
		/// </summary>
		public event SendEmailHandler SendEmail;

		/// <summary>
		/// This method raises the SendEmail event.
		/// </summary>
		/// <param name="assetPrimaryKey">The primary key of the asset.</param>
		/// <param name="borrowPrimaryKey">The primary key of the borrower.</param>
		public void OnSendEmail(string assetPrimaryKey, int borrowPrimaryKey)
		{
			try
			{
				if (SendEmail == null)
				{
					return;
				}
				SendEmail(assetPrimaryKey, borrowPrimaryKey);
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}

		#endregion
		#region "Constructors"

		/// <summary>
		/// The default constructor.
		/// </summary>
		public Vb6LibraryCheckOutWizard()
		{
			InitializeComponent();
			Enter += Vb6LibraryCheckOutWizardEnter;
			// Called here so the wizard's events are wired before any handle exists. Windows Forms
			// calls it again when the control is created, which is why each handler is detached
			// before it is attached.
			OnCreateControl();
		}
		#endregion
		#region "Private Methods"

		/// <summary>
		/// This event handler gets called so that we can intercept the VB 'Enter' event to 
		/// set the control that has focus.  This is for the do nothing algorithm.
		/// </summary>
		/// <param name="m">Message.</param>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{

			// WM_SETFOCUS Message
			if (m.Msg == ActiveXControlHelpers.WM_SETFOCUS)
			{
				// Enter is raised by hand on WM_SETFOCUS so Vb6LibraryCheckOutWizardEnter moves
				// focus on to a child control.
				OnEnter(new EventArgs());
			}
			// WM_PARENTNOTIFY message
			if (m.Msg == ActiveXControlHelpers.WM_PARENTNOTIFY) {
				// A mouse button went down within this control.
				if (m.WParam.ToInt32() == ActiveXControlHelpers.WM_LBUTTONDOWN || m.WParam.ToInt32() == ActiveXControlHelpers.WM_RBUTTONDOWN)
				{
					// 0x0201 and 0x0204 are left and right button down. Enter is raised only when
					// focus is outside the control, so a click on a child already holding focus is
					// not redirected.
					if (!ContainsFocus)
					{
						OnEnter(new EventArgs());
					}
				}
			}

			// WM_DESTROY message
			if (m.Msg == ActiveXControlHelpers.WM_DESTROY && !IsDisposed && !Disposing)
			{
                // When the window is destroyed the control disposes itself. The checks stop a
                // second Dispose while one is running or already done.
                Dispose();
			}
		
			// Every message, including those handled above, still reaches the base procedure.
			base.WndProc(ref m);
		}

        protected override void OnCreateControl()
        {
            try
            {
                base.OnCreateControl();
                // Removing each handler before adding it leaves exactly one subscription per
                // event, however often this runs.
                libraryCheckOutWizard1.KeyDown -= TabHandler;
                libraryCheckOutWizard1.RequestSetBackButton -= LibraryCheckOutWizardSetBackButton;
                libraryCheckOutWizard1.RequestSetNextButton -= LibraryCheckOutWizardSetNextButton;
                libraryCheckOutWizard1.RequestEnableNextButton -= LibraryCheckOutWizardEnableNextButton;
                libraryCheckOutWizard1.HideMe -= LibraryCheckOutWizardHideMe;
                libraryCheckOutWizard1.RequestShowConfigureTaskButton -= LibraryCheckOutWizardShowConfigureTaskButton;
                libraryCheckOutWizard1.SendEmail -= LibraryCheckOutWizardSendEmail;
                libraryCheckOutWizard1.ExecuteAdvancedSearch -= OnExecuteAdvancedSearch;
                libraryCheckOutWizard1.ExecuteImportScannedAssets -= OnExecuteImportScannedAssets;
                libraryCheckOutWizard1.ExecuteSelectFromList -= OnExecuteSelectFromList;
                libraryCheckOutWizard1.CheckActionRules -= OnCheckActionRules;
				libraryCheckOutWizard1.PerformAutoUpdates -= OnPerformAutoUpdates;

                libraryCheckOutWizard1.KeyDown += TabHandler;
                libraryCheckOutWizard1.RequestSetBackButton += LibraryCheckOutWizardSetBackButton;
                libraryCheckOutWizard1.RequestSetNextButton += LibraryCheckOutWizardSetNextButton;
                libraryCheckOutWizard1.RequestEnableNextButton += LibraryCheckOutWizardEnableNextButton;
                libraryCheckOutWizard1.HideMe += LibraryCheckOutWizardHideMe;
                libraryCheckOutWizard1.RequestShowConfigureTaskButton += LibraryCheckOutWizardShowConfigureTaskButton;
                libraryCheckOutWizard1.SendEmail += LibraryCheckOutWizardSendEmail;
                libraryCheckOutWizard1.ExecuteAdvancedSearch += OnExecuteAdvancedSearch;
                libraryCheckOutWizard1.ExecuteImportScannedAssets += OnExecuteImportScannedAssets;
                libraryCheckOutWizard1.ExecuteSelectFromList += OnExecuteSelectFromList;
                libraryCheckOutWizard1.CheckActionRules += OnCheckActionRules;
				libraryCheckOutWizard1.PerformAutoUpdates += OnPerformAutoUpdates;
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }
        }

        #endregion
        #region "API's"
		/// <summary>
		/// Initializes the object and its controls for display.  
		/// </summary>
		/// <param name="checkOutReturnWsSettings">Task Wizard settings.</param>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		public void Initialize(IVbCheckOutReturnWsTaskSettings checkOutReturnWsSettings)
		{
			try
			{
				// The settings must be the concrete VbCheckOutReturnWsTaskSettings. Any other
				// implementation fails the cast, and the wizard's Initialize is then never
				// reached.
				var taskSettings = (VbCheckOutReturnWsTaskSettings)checkOutReturnWsSettings;
				// Settings are stored on the shared controller instance before the wizard's own
				// Initialize runs.
				LibraryCheckOutController.Instance.WorkstationSettings = taskSettings.GetSettings();
				libraryCheckOutWizard1.Initialize();
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}

		/// <summary>
		/// Shows the wizard control.
		/// </summary>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		public void ShowWizard()
		{
			try
			{
				libraryCheckOutWizard1.ShowWizard();
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}

		/// <summary>
		/// Changes the back color based on the workstation task settings.
		/// </summary>
		public int BackgroundColor
		{
			get
			{
                // The host exchanges colours as OLE_COLOR integers; these helpers convert them to
                // and from System.Drawing.Color.
                return ActiveXControlHelpers.GetOleColorFromColor(BackColor);
            }
			set
			{
                BackColor = ActiveXControlHelpers.GetColorFromOleColor(value);
            }
		}

		/// <summary>
		/// Sets a background image.
		/// </summary>
		/// <param name="pictureDisp">The picture to draw with.</param>
		/// <param name="left">Determines how to place the image on the X axis of the control.</param>
		/// <param name="top">Determines how to place the image on the Y axis of the control.</param>
		public void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top)
		{
			try
			{
				// Without a background image the picture arguments are ignored. Both this control
				// and the WPF wizard take the plain workstation colour.
				if (!ActiveWorkstationSettings.Instance().AppearanceOptions.IsBackgroundImageAvailable())
				{
					// Set the background sooner, so we don't see a quick flash
					BackgroundColor = ActiveWorkstationSettings.Instance().AppearanceOptions.BackgroundColor;
					libraryCheckOutWizard1.Background = ActiveWorkstationSettings.Instance().AppearanceOptions.GetBackgroundColorBrush();
					return;
				}
                // The brush is built from the image at the given offset and the control's current
                // width and height.
                libraryCheckOutWizard1.Background =
                    Desktop.Common.ActiveXControlHelpers.PictureDispToImageBrush(
                        CreateGraphics(), pictureDisp, left, top,
                        Width,
                        Height);
			}
            catch (Exception exc)
            {
                exc.HandleException();
            }
        }

		/// <summary>
		/// Determines if the first step of the wizard is active.
		/// </summary>
		/// <returns>True if the first step is active; false otherwise.</returns>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		public bool IsFirstStepActive()
		{
			try
			{
				return libraryCheckOutWizard1.IsFirstStepActive();
			}
			catch (Exception exc)
			{
				exc.HandleException();
				// On failure the host is told the first step is not active.
				return default(bool);
			}
		}       

		#endregion

		#region "Private Methods"

		/// <summary>
		/// This event handler gets called so that we can intercept the Enter event to 
		/// set the control that has focus.  This is for the do nothing algorithm.
		/// </summary>
		/// <param name="sender">Unused, required in order to call SelectNextControl.</param>
		/// <param name="e">Unused, required in order to call SelectNextControl.</param>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		private void Vb6LibraryCheckOutWizardEnter(object sender, EventArgs e)
		{
			try
			{
				// Moves focus into the wizard: to the first child when entering forward, to the
				// last when Shift is held. Nested controls are searched, tab stops are not
				// required, and the search does not wrap.
				SelectNextControl(this, !ModifierKeys.HasFlag(Keys.Shift), false, true, false);
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}

		#endregion

		#region "Back Button Handling/Forwarding"

		/// <summary>
		/// This method indicates that the back button has been clicked.
		/// </summary>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		public void BackButtonClicked()
		{
			try
			{
				// false steps back; NextButtonClicked passes true to step forward.
				libraryCheckOutWizard1.TransitionStep(false);
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}

		#endregion

		#region "Next Button Handling/Forwarding"		
		/// <summary>
		/// This method indicates that the next button has been clicked.
		/// </summary>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		public void NextButtonClicked()
		{
			try
			{
				libraryCheckOutWizard1.TransitionStep(true);
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}
		#endregion
		#region "Return Control"
		/// <summary>
		/// This routine returns control back to the task wizard.  It purges the buttons.
		/// </summary>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		public void ReturnControl()
		{
			try
			{
				libraryCheckOutWizard1.ReturnControl();
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}

		#endregion

		#region "Process ID"
		/// <summary>
		/// Processes an asset id.
		/// </summary>
		/// <param name="assetId">The asset id to process.</param>
		/// <param name="errorMessage">The resulting error message, if any.</param>
		/// <returns>True if the asset was successfully added; false otherwise.</returns>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		public bool ProcessId(string assetId, out string errorMessage)
		{
			try
			{
				return libraryCheckOutWizard1.ProcessAssetId(assetId, out errorMessage);
			}
			catch (Exception exc)
			{
			    // errorMessage is set here because the exception may come before the callee
			    // assigns it. The host then receives the exception text and false.
			    errorMessage = exc.Message;
				exc.HandleException();
				return default(bool);
			}
		}
		#endregion

		#region "InterTab Handling"
		/// <summary>
		/// Determine if the outside control has focus.
		/// </summary>
		/// <returns>True if the outside control has focus; false otherwise.</returns>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		public bool GetOutsideControlHasFocus()
		{
			try
			{
				return libraryCheckOutWizard1.OutsideControlHasFocus;
			}
			catch (Exception exc)
			{
				exc.HandleException();
				// On failure the outside control is reported as not having focus.
				return default(bool);
			}
		}
		#endregion
		#region "Events"

		/// <summary>
		/// Raised when the host should set the back button text and visible state.
		/// </summary>
		public event UiWizardButtonEventHandler SetBackButton;

		/// <summary>
		/// Raised when the host should set the next button text and visible state.  Used for VB6 task wizards.
		/// </summary>
		public event UiWizardButtonEventHandler SetNextButton;

		/// <summary>
		/// Raised when the host should enable or disable the next button.  Used for VB6 task wizards.
		/// </summary>
		public event UiWizardButtonToggleEventHandler EnableNextButton;

		/// <summary>
		/// Raised when the host should be hidden or displayed.  Used for VB6 task wizards.
		/// </summary>
		public event UiWizardHideMeEventHandler HideMe;

		/// <summary>
		/// Raised when the host should set the configure button's text and visible state.
		/// </summary>
		public event UiWizardButtonEventHandler ShowConfigureTaskButton;

		/// <summary>
		/// Raised when the host should execute an advanced search.
		/// </summary>
		public event ExecuteAdvancedSearchDelegate ExecuteAdvancedSearch;

		/// <summary>
		/// Raised when the host should execute a select from list operation or search.
		/// </summary>
		public event ExecuteSelectFromListDelegate ExecuteSelectFromList;

		/// <summary>
		/// Raised when the host should execute an import scanned assets operation.
		/// </summary>
		public event ExecuteImportScannedAssetsDelegate ExecuteImportScannedAssets;

		/// <summary>
		/// Raised when the host should check access rules.
		/// </summary>
		public event CheckAccessRulesHandler CheckAccessRules;

		/// <summary>
		/// Raised when the host should apply the auto update values to the asset's record.
		/// </summary>
		public event PerformAutoUpdatesHandler PerformAutoUpdates;

		/// <summary>
		/// This routine raises the SetBackButton event.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="e">Information generated by this event.</param>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		private void LibraryCheckOutWizardSetBackButton(object sender, UiWizardButtonEventArgs e)
		{
			try
			{
				if (SetBackButton != null)
				{
					// Re-raised with this control as sender, so host handlers see the ActiveX
					// control rather than the inner WPF wizard. The other button and HideMe
					// forwarders do the same.
					SetBackButton(this, e);
				}
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}

		/// <summary>
		/// This routine raises the SetNextButton event.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="e">Information generated by this event.</param>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		private void LibraryCheckOutWizardSetNextButton(object sender, UiWizardButtonEventArgs e)
		{
			try
			{
				if (SetNextButton != null)
				{
					SetNextButton(this, e);
				}
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}

		/// <summary>
		/// This routine raises the EnableNextButton event.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="e">Information generated by this event.</param>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		private void LibraryCheckOutWizardEnableNextButton(object sender, UiWizardEnableButtonEventArgs e)
		{
			try
			{
				if (EnableNextButton != null)
				{
					EnableNextButton(this, e);
				}
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}

		/// <summary>
		/// This routine raises the "HideMe" event.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="e">Information generated by this event.</param>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		private void LibraryCheckOutWizardHideMe(object sender, UiWizardHideMeEventArgs e)
		{
			try
			{
				if (HideMe != null)
				{
					HideMe(this, e);
				}
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}

		/// <summary>
		/// This routine raises the ShowConfigureTaskButton event.
		/// </summary>
		/// <param name="sender">The object that raised the event.</param>
		/// <param name="e">Information generated by this event.</param>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		private void LibraryCheckOutWizardShowConfigureTaskButton(object sender, UiWizardButtonEventArgs e)
		{
			try
			{
				if (ShowConfigureTaskButton != null)
				{
					ShowConfigureTaskButton(this, e);
				}
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}

		/// <summary>
		/// This routine raises the SendEmail event.
		/// </summary>
		/// <param name="assetPrimaryKey">The primary key of the asset.</param>
		/// <param name="borrowerPrimaryKey">The primary key of the borrower.</param>
		private void LibraryCheckOutWizardSendEmail(string assetPrimaryKey, int borrowerPrimaryKey)
		{
			// Routed through the public OnSendEmail so both paths share its subscriber check and
			// exception handling.
			OnSendEmail(assetPrimaryKey, borrowerPrimaryKey);
		}

		/// <summary>
		/// This routine raises the ExecuteAdvancedSearch event.
		/// </summary>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		private void OnExecuteAdvancedSearch()
		{
			try
			{
				if (ExecuteAdvancedSearch == null)
				{
					return;
				}
				ExecuteAdvancedSearch();
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}

		/// <summary>
		/// This routine raises the ExecuteSelectFromList event.
		/// </summary>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		private void OnExecuteSelectFromList()
		{
			try
			{
				if (ExecuteSelectFromList == null)
				{
					return;
				}
				ExecuteSelectFromList();
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}

		/// <summary>
		/// This routine raises the event to import scanned assets.
		/// </summary>
		/// <exception cref="Exception">Catch exceptions raised within handlers executed in this routine.</exception>
		private void OnExecuteImportScannedAssets()
		{
			try
			{
				if (ExecuteImportScannedAssets == null)
				{
					return;
				}
				ExecuteImportScannedAssets();
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}

		/// <summary>
		/// This routine handles checking access rules by raising an event.
		/// </summary>
		/// <param name="assetBarcodeNumber">The asset id.</param>
		/// <param name="isActionAllowed">Receives if the action is allowed.</param>
		/// <param name="violatedRules">Receives the violated rule names, if any.</param>
		private void OnCheckActionRules(string assetBarcodeNumber, out bool isActionAllowed, out string violatedRules)
		{
			// These defaults apply when the host has not subscribed: the action is reported as not
			// allowed, with no rule names.
			isActionAllowed = false;
			violatedRules = string.Empty;

			try
			{
				if (CheckAccessRules == null)
				{
					return;
				}
				CheckAccessRules(assetBarcodeNumber, out isActionAllowed, out violatedRules);
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}

		/// <summary>
		/// This routine handles apply auto updates by raising an event.
		/// </summary>
		/// <param name="assetBarcodeNumber">The asset id.</param>
		/// <param name="updatedValues">Receives the updated values.</param>
		private void OnPerformAutoUpdates(string assetBarcodeNumber, out TokenValueDictionary updatedValues)
		{
			// With no subscriber the wizard receives an empty dictionary.
			updatedValues = new TokenValueDictionary();
			try
			{
				if (PerformAutoUpdates == null)
				{
					return;
				}
				PerformAutoUpdates(assetBarcodeNumber, out updatedValues);
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}
		}

		#endregion

		#region "Designer Code"

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the child controls and lays them out.
		/// </summary>
		private void InitializeComponent()
		{
			elementHost1 = new System.Windows.Forms.Integration.ElementHost();
			libraryCheckOutWizard1 = new LibraryCheckOutWizard();
			SuspendLayout();
			// 
			// elementHost1
			// 
			elementHost1.Dock = DockStyle.Fill;
			elementHost1.Location = new System.Drawing.Point(0, 0);
			elementHost1.Name = "elementHost1";
			elementHost1.Size = new System.Drawing.Size(150, 150);
			elementHost1.TabIndex = 0;
			elementHost1.Text = "elementHost1";
			elementHost1.Child = libraryCheckOutWizard1;
			// 
			// Vb6LibraryCheckOutWizard
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(elementHost1);
			Name = "Vb6LibraryCheckOutWizard";
			ResumeLayout(false);
		}

		#endregion

		#region Delegates

		/// <summary>
		/// Delegate for the MoveFocus event.
		/// </summary>
		/// <param name="moveForward">If true, the focus will change to the next control; if false, it will move to the previous control.</param>
		public delegate void MoveFocusEventHandler(bool moveForward);

		/// <summary>
		/// Delegate for the SendEmail event.
		/// </summary>
		/// <param name="assetPrimaryKey">The asset primary key.</param>
		/// <param name="borrowPrimaryKey">The borrower primary key.</param>
		public delegate void SendEmailHandler(string assetPrimaryKey, int borrowPrimaryKey);

		/// <summary>
		/// Delegate for the ExecuteAdvancedSearch event.
		/// </summary>
		public delegate void ExecuteAdvancedSearchDelegate();

		/// <summary>
		/// Delegate for the ExecuteSelectFromList event.
		/// </summary>
		public delegate void ExecuteSelectFromListDelegate();

		/// <summary>
		/// Delegate for the ExecuteImportScannedAssets event.
		/// </summary>
		public delegate void ExecuteImportScannedAssetsDelegate();

		/// <summary>
		/// Delegate for the CheckAccessRules event.
		/// </summary>
		/// <param name="assetBarcodeNumber">The asset id.</param>
		/// <param name="isActionAllowed">Receives if the action is allowed.</param>
		/// <param name="violatedRules">Receives the violated rule names, if any.</param>
		public delegate void CheckAccessRulesHandler(string assetBarcodeNumber, out bool isActionAllowed, out string violatedRules);

		/// <summary>
		/// Delegate for the PerformAutoUpdates event.
		/// </summary>
		/// <param name="assetBarcodeNumber">The asset id.</param>
		/// <param name="updatedValues">Receives the updated values.</param>
		public delegate void PerformAutoUpdatesHandler(string assetBarcodeNumber, out TokenValueDictionary updatedValues);

		#endregion
	}
}
