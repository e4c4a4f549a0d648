/*
 * Hosts the WPF GlobalSearchResultsWizard in a WinForms UserControl registered for COM, so that
 * VB6 can embed it and drive it step by step. VB6 calls Initialize and LoadRecords, then
 * ShowWizard, and moves between steps through BackButtonClicked and NextButtonClicked;
 * GetSelectedRecord returns the user's choice. The wizard's requests to set or enable the Next
 * button are re-raised as SetNextButton and EnableNextButton so that VB6 can update its own
 * button. Focus handling matches the search box: WndProc and Enter move focus inside, and
 * TabHandler raises MoveFocus at the edges. Every public method catches its exceptions and hands
 * them to HandleException.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Dalladex.GlobalSearch.Models;
using Dalladex.GlobalSearch.Views;
using Dalladex.WorkstationTaskSettings;
using stdole;
using Dalladex.UiWizard;

namespace Dalladex.GlobalSearch.Interop
{
  /// <summary>
  /// This class is a wrapper that exposes the wpf GlobalSearchControl to VB6
  /// </summary>
  [Microsoft.VisualBasic.ComClass(Vb6GlobalSearchResults.ClassId, Vb6GlobalSearchResults.InterfaceId, Vb6GlobalSearchResults.EventsId)]
  [ClassInterface(ClassInterfaceType.None),
   ComSourceInterfaces(typeof(IVb6GlobalSearchResultsEvents))]
  [Guid(ClassId)]
  public partial class Vb6GlobalSearchResults : UserControl, IVb6GlobalSearchResultsMembers
  {
    #region Constants
    /// <summary>
    /// These are the COM class, interface and events GUIDs used by ComClass and Guid above.
    /// Changing any of them changes the control's COM identity.
    /// </summary>
    public const string ClassId = "f08c9574-66f9-4480-913a-03683c631341";
    public const string InterfaceId = "a27adadc-aa8a-460e-b9ab-e8af2faed60e";
    public const string EventsId = "de186bff-6f5e-4bbf-b94c-ee677657e19c";
    #endregion Constants

    #region COM Registration
    [ComRegisterFunction, EditorBrowsable(EditorBrowsableState.Never)]
    static void Register(Type type)
    {
      // Registration and unregistration are delegated to the shared ComRegistration helper.
      Dalladex.Desktop.Common.ComRegistration.RegisterControl(type);
    }

    [ComUnregisterFunction, EditorBrowsable(EditorBrowsableState.Never)]
    static void Unregister(Type type)
    {
      Dalladex.Desktop.Common.ComRegistration.UnregisterControl(type);
    }
    #endregion COM Registration

    public delegate void MoveFocusEventHandler(bool moveForward);
    public event MoveFocusEventHandler MoveFocus;

    /// <summary>
    /// Tab on the wizard's last control, or Shift+Tab on its first, raises MoveFocus with true for
    /// a forward move and marks the key handled so that WPF does not cycle focus inside. For
    /// example, Tab on the last control raises MoveFocus(true). Other keys, and senders that are
    /// not IVb6CompatWpfControl, fall through unchanged.
    /// </summary>
    private void TabHandler(object sender, System.Windows.Input.KeyEventArgs e)
    {
      try
      {
        if (e.Key != Key.Tab)
          return;
        var wpfControl = sender as IVb6CompatWpfControl;
        if (wpfControl == null)
          return;
        var shift = ModifierKeys.HasFlag(Keys.Shift);
        if ((shift && wpfControl.DoesFirstControlHaveFocus())
            || (!shift && wpfControl.DoesLastControlHaveFocus()))
        {
          if (MoveFocus != null)
          {
            MoveFocus(ModifierKeys.HasFlag(Keys.Shift) == false);
          }
          e.Handled = true;
        }
      }
      catch (Exception ex)
      {
        ex.HandleException();
      }
    } 
    
    /// <summary>
    /// Exposed for VB 6 usage
    /// </summary>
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
    /// Exposed for VB 6 usage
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
    /// Exposed for VB 6 usage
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

    /// <summary>
    /// Exposed for VB 6 usage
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
    /// Exposed for VB 6 usage
    /// </summary>
    public IFontDisp ControlFont
    {
      get
      {
        // The size number of the current font is reused as a point size before conversion to an
        // OLE font for VB6.
        return new Font(base.Font.Name, base.Font.Size, base.Font.Style, GraphicsUnit.Point, base.Font.GdiCharSet).GetIFontDispFromFont();
      }

      set
      {
        base.Font = value.GetFontFromIFontDisp();
      }
    }

    public Vb6GlobalSearchResults()
    {
      InitializeComponent();
      Enter += Vb6GlobalSearchResultsEnter;
      // Removing each handler before adding it keeps exactly one subscription per event from this
      // constructor.
      globalSearchResultsWizard1.RequestSetNextButton -= GlobalSearchResultSetNextButton;
      globalSearchResultsWizard1.RequestEnableNextButton -= GlobalSearchResultEnableNextButton;
      globalSearchResultsWizard1.RequestSetNextButton += GlobalSearchResultSetNextButton;
      globalSearchResultsWizard1.RequestEnableNextButton += GlobalSearchResultEnableNextButton;
      // OnCreateControl is called directly so the wizard's KeyDown handler is attached as soon as
      // the object is constructed.
      OnCreateControl();
    }

    /// <summary>
    /// Overriding the WndProc to capture messages
    /// </summary>
    /// <param name="m">Windows Message from the OS</param>
    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref Message m)
    {
      // Initially when previous control loses focus this window receives a WM_SETFOCUS message while the ContainsFocus is still false for this window
      // Checking if the ContainsFocus is false here, if its false we raise the enter event explicitly
      if (m.Msg == ActiveXControlHelpers.WM_SETFOCUS)
      {
        // Every WM_SETFOCUS raises Enter, which runs Vb6GlobalSearchResultsEnter to move focus
        // into the wizard.
        OnEnter(EventArgs.Empty);
      }
      else if (m.Msg == ActiveXControlHelpers.WM_PARENTNOTIFY && (m.WParam.ToInt32() == ActiveXControlHelpers.WM_LBUTTONDOWN || m.WParam.ToInt32() == ActiveXControlHelpers.WM_RBUTTONDOWN))
      {
          // A mouse-button click reported by a child raises Enter only if focus is not already
          // inside this control.
          if (!ContainsFocus)
          {
              OnEnter(EventArgs.Empty);
          }
      }
      else if (m.Msg == ActiveXControlHelpers.WM_DESTROY)
      {
        // The control disposes itself when its window is destroyed, and the check avoids disposing
        // twice.
        if (!IsDisposed && !Disposing)
        {
          Dispose();
        }
      }

      // Default processing runs for every message after the handling above.
      base.WndProc(ref m);
    }

    protected override void OnCreateControl()
    {
      try
      {
        base.OnCreateControl();
        globalSearchResultsWizard1.KeyDown += TabHandler;
      }
      catch (Exception e)
      {
        e.HandleException();
      }
    }

    public void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top)
    {
      try
      {
        // If workstation settings report no background image, the configured color is used for
        // both this control and the wizard, and the picture is ignored.
        if (!ActiveWorkstationSettings.Instance().AppearanceOptions.IsBackgroundImageAvailable())
        {
          BackgroundColor = ActiveWorkstationSettings.Instance().AppearanceOptions.BackgroundColor;
          globalSearchResultsWizard1.Background = ActiveWorkstationSettings.Instance().AppearanceOptions.GetBackgroundColorBrush();
          return;
        }

        // The picture is turned into a brush using the left/top offset and this control's current
        // Width and Height.
        globalSearchResultsWizard1.Background = ActiveXControlHelpers.PictureDispToImageBrush(CreateGraphics(), pictureDisp, left, top, Width, Height);
      }
      catch (Exception e)
      {
        e.HandleException();
      }
    }

    public void ShowWizard()
    {
      try
      {
        globalSearchResultsWizard1.ShowWizard();
      }
      catch (Exception e)
      {
        e.HandleException();
      }
    }

    public bool IsFirstStepActive()
    {
      try
      {
        return globalSearchResultsWizard1.IsFirstStepActive();
      }
      catch (Exception e)
      {
        e.HandleException();
        // On error this reports the first step as active.
        return true;
      }
    }

    public void BackButtonClicked()
    {
      try
      {
        // The first argument selects direction: false here steps back, and true in
        // NextButtonClicked steps forward.
        globalSearchResultsWizard1.TransitionStep(false, false);
      }
      catch (Exception e)
      {
        e.HandleException();
      }
    }

    public void NextButtonClicked()
    {
      try
      {
        globalSearchResultsWizard1.TransitionStep(true, false);
      }
      catch (Exception e)
      {
        e.HandleException();
      }
    }

    public void Initialize()
    {
      try
      {
        globalSearchResultsWizard1.Initialize();
      }
      catch (Exception e)
      {
        e.HandleException();
      }
    }

    public void LoadRecords(GlobalSearchResultsList globalSearchResultsList)
    {
      try
      {
        globalSearchResultsWizard1.LoadRecords(globalSearchResultsList);
      }
      catch (Exception e)
      {
        e.HandleException();
      }
    }

    public GlobalSearchResult GetSelectedRecord()
    {
      try
      {
        return globalSearchResultsWizard1.GetSelectedRecord();
      }
      catch (Exception e)
      {
        e.HandleException();
        // On error the caller receives null rather than a record.
        return null;
      }
    }

    private void Vb6GlobalSearchResultsEnter(object sender, EventArgs e)
    {
      try
      {
        // This moves focus forward (backward with Shift) to the ElementHost without wrapping, so
        // input goes to the WPF wizard.
        SelectNextControl(this, ModifierKeys.HasFlag(Keys.Shift) == false, false, true, false);
      }
      catch (Exception err)
      {
        err.HandleException();
      }
    }

    /// <summary>
    /// These events pass the wizard's Next-button requests on to VB6, with this control as the
    /// sender.
    /// </summary>
    public event UiWizardButtonEventHandler SetNextButton;
    public event UiWizardButtonToggleEventHandler EnableNextButton;
    
    private void GlobalSearchResultSetNextButton(object sender, UiWizardButtonEventArgs e)
    {
      try
      {
        // If no VB6 handler is attached, the request is silently dropped.
        if (SetNextButton != null)
          SetNextButton(this, e);
      }
      catch (Exception exc)
      {
        exc.HandleException();
      }
    }

    private void GlobalSearchResultEnableNextButton(object sender, UiWizardEnableButtonEventArgs e)
    {
      try
      {
        // As with SetNextButton, the event arguments are passed through unchanged.
        if (EnableNextButton != null)
          EnableNextButton(this, e);
      }
      catch (Exception exc)
      {
        exc.HandleException();
      }
    }
  }
}
