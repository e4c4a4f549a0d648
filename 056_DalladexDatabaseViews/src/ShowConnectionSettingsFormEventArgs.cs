using System;
using Dalladex.Database.ConnectionInfo;

namespace Dalladex.Database.Views
{
  /// <summary>
  ///   Event Args for Need Database Connection Event
  /// </summary>
  public class ShowConnectionSettingsFormEventArgs : EventArgs
  {
    /// <summary>
    ///   Database connection info that the event source will use to connect to a database
    /// </summary>
    public DatabaseConnectionInfo DatabaseConnectionInfo { get; set; }

    /// <summary>
    ///   Used by client of the event to set whether or not to change the configuration
    /// </summary>
    public bool SettingsChanged { get; set; }
  }
}
