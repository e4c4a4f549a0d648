/*
 * Drives a single GlobalSearchStatusWindow for VB6 progress reporting, creating it lazily on the
 * first ShowWindow call. It keeps that instance across hide and show cycles, and exceptions go to
 * HandleException.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa.Exceptions;
using Dalladex.GlobalSearch.Views;

namespace Dalladex.GlobalSearch.Interop
{
  [Guid("12BB2867-8C19-40B9-8B9A-F1E88E11CEA6")]
  [ClassInterface(ClassInterfaceType.None)]
  [ComVisible(true)]
  public class Vb6GlobalSearchResultStatusWindowController:IVb6GlobalSearchResultStatusWindowController
  {
    private GlobalSearchStatusWindow _globalSearchStatusWindow;

    public void ShowWindow(int currentStep, int totalSteps, string text)
    {
      try
      {
        // The first call creates and starts the window, and later calls only update the text and
        // progress.
        if (_globalSearchStatusWindow == null)
        {
          _globalSearchStatusWindow = new GlobalSearchStatusWindow();
          _globalSearchStatusWindow.Start();
        }
        _globalSearchStatusWindow.Text = text;
        _globalSearchStatusWindow.Maximum = totalSteps;
        _globalSearchStatusWindow.Value = currentStep;
        if (!_globalSearchStatusWindow.IsVisible)
        {
          _globalSearchStatusWindow.Show();
        }
      }
      catch (Exception e)
      {
        e.HandleException();
      }
    }

    public bool WasCancelPressed()
    {
      try
      {
        // This returns false before any window exists or when an error occurs.
        return _globalSearchStatusWindow != null && _globalSearchStatusWindow.CancelRequested;
      }
      catch (Exception e)
      {
        e.HandleException();
        return false;
      }
    }

    public void HideWindow()
    {
      try
      {
        // The window is stopped and hidden but kept, so a later ShowWindow reuses it.
        _globalSearchStatusWindow.Stop();
        _globalSearchStatusWindow.Hide();
      }
      catch (Exception e)
      {
        e.HandleException();
      }
    }
  }
}
