/*
 * Hosts the WPF GlobalSearchBox in a WinForms UserControl that is registered for COM, so that a
 * VB6 form can embed it. The constructor builds an ElementHost that has the view as its child,
 * hooks Enter, and calls OnCreateControl to wire the view's KeyDown and ExecuteSearch events.
 * WndProc and the Enter handler push focus into the WPF content, and TabHandler raises MoveFocus
 * so that VB6 can move focus out at either end. Each public member catches its own exceptions and
 * passes them to HandleException.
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
using Dalladex.GlobalSearch.Views;
using Dalladex.WorkstationTaskSettings;
using stdole;

namespace Dalladex.GlobalSearch.Interop
{
  /// <summary>
  /// This class is a wrapper that exposes the wpf GlobalSearchControl to VB6
  /// </summary>
  [Microsoft.VisualBasic.ComClass(Vb6GlobalSearchBox.ClassId, Vb6GlobalSearchBox.InterfaceId, Vb6GlobalSearchBox.EventsId)]
  [ClassInterface(ClassInterfaceType.None),
   ComSourceInterfaces(typeof(IVb6GlobalSearchBoxEvents))]
  [Guid(ClassId)]
  public partial class Vb6GlobalSearchBox : UserControl, IVb6GlobalSearchBoxMembers
  {
    #region Constants
    /// <summary>
    /// These GUIDs are the control's COM class, interface and events identities, used by ComClass
    /// and Guid above. Changing one gives the control a different COM identity.
    /// </summary>
    public const string ClassId = "19d7be73-f4bd-4981-80b5-7b53a868ad12";
    public const string InterfaceId = "504b700a-181e-4b4a-b25d-73395b9f8796";
    public const string EventsId = "44668708-a697-41b8-9429-92a3495380e3";
    #endregion Constants

    #region COM Registration
    [ComRegisterFunction, EditorBrowsable(EditorBrowsableState.Never)]
    static void Register(Type type)
    {
      // Registration is delegated to the shared ComRegistration helper.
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
    /// Tab on the last inner control, or Shift+Tab on the first, raises MoveFocus and marks the key
    /// handled so that WPF does not wrap focus back inside. For example, Shift+Tab on the first
    /// control raises MoveFocus(false). Any other Tab is left to WPF, and senders that are not
    /// IVb6CompatWpfControl are ignored.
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

    public delegate void ExecuteSearchDelegate(string searchText);
    public event ExecuteSearchDelegate ExecuteSearch;

    private void OnExecuteSearch(string searchText)
    {
      try
      {
        // A null or empty search text raises no event.
        if (ExecuteSearch != null && !string.IsNullOrEmpty(searchText))
        {
          ExecuteSearch(searchText);
        }
      }
      catch (Exception e)
      {
        e.HandleException();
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
        // The current font's size number is reused as a point size, and the copy is converted to
        // an OLE font for VB6.
        return new Font(base.Font.Name, base.Font.Size, base.Font.Style, GraphicsUnit.Point, base.Font.GdiCharSet).GetIFontDispFromFont();
      }

      set
      {
        base.Font = value.GetFontFromIFontDisp();
      }
    }

    public Vb6GlobalSearchBox()
    {
      InitializeComponent();
      Enter += Vb6GlobalSearchBoxEnter;
      // Calling this here means the WPF events are wired as soon as the object exists.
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
        // Each WM_SETFOCUS raises Enter, whose handler moves focus into the WPF content.
        OnEnter(EventArgs.Empty);
      }
      else if (m.Msg == ActiveXControlHelpers.WM_PARENTNOTIFY && (m.WParam.ToInt32() == ActiveXControlHelpers.WM_LBUTTONDOWN || m.WParam.ToInt32() == ActiveXControlHelpers.WM_RBUTTONDOWN))
      {
        // A mouse-button click in a child raises Enter only while focus is outside this control.
        if (!ContainsFocus)
        {
          OnEnter(EventArgs.Empty);
        }
      }
      else if (m.Msg == ActiveXControlHelpers.WM_DESTROY)
      {
        // The control disposes itself when its window is destroyed, and the check avoids a second
        // Dispose.
        if (!IsDisposed && !Disposing)
        {
          Dispose();
        }
      }
      base.WndProc(ref m);
    }

    protected override void OnCreateControl()
    {
      try
      {
        base.OnCreateControl();
        globalSearchBox1.KeyDown += TabHandler;
        // Removing before adding keeps a single OnExecuteSearch subscription if this method runs
        // again.
        globalSearchBox1.ExecuteSearch -= OnExecuteSearch;
        globalSearchBox1.ExecuteSearch += OnExecuteSearch;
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

        // Without a background image, the passed picture is ignored and the configured color is
        // applied to both this control and the WPF view.
        if (!ActiveWorkstationSettings.Instance().AppearanceOptions.IsBackgroundImageAvailable())
        {
          BackgroundColor = ActiveWorkstationSettings.Instance().AppearanceOptions.BackgroundColor;
          globalSearchBox1.Background = ActiveWorkstationSettings.Instance().AppearanceOptions.GetBackgroundColorBrush();
          return;
        }

        // The picture becomes a brush built from the left/top offset and this control's current
        // Width and Height.
        globalSearchBox1.Background = ActiveXControlHelpers.PictureDispToImageBrush(CreateGraphics(), pictureDisp, left, top, Width, Height);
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
        globalSearchBox1.Initialize();
      }
      catch (Exception e)
      {
        e.HandleException();
      }
    }

    public void ShowErrorMessage(bool show)
    {
      try
      {
        globalSearchBox1.ShowErrorMessage(show);
      }
      catch (Exception e)
      {
        e.HandleException();
      }
    }

    private void Vb6GlobalSearchBoxEnter(object sender, EventArgs e)
    {
      try
      {
        // This moves forward (backward with Shift) to the ElementHost without wrapping, so
        // keyboard focus enters the WPF content.
        SelectNextControl(this, ModifierKeys.HasFlag(Keys.Shift) == false, false, true, false);
      }
      catch (Exception err)
      {
        err.HandleException();
      }
    }
  }
}
