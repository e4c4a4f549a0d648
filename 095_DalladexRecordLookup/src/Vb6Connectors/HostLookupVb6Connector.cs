using System.Runtime.InteropServices;

using Dalladex.RecordLookup.Controllers;
using Dalladex.RecordLookup.Settings;

namespace Dalladex.RecordLookup.Vb6Connectors
{
   /// <summary>
   /// VB6-style exposure of a Dalladex.RecordLookup.Settings.HostLookupSettings that is intended to be used
   /// from VB6.
   /// </summary>
   [ClassInterface(ClassInterfaceType.None)]
   [Guid("7BA197D8-60DC-4C75-BCBC-2A5D333B2F7B")]
   [ComVisible(true)]
   public class HostLookupVb6Connector : RecordLookupVb6Connector
   {
      #region Ctor
      /// <summary>
      /// 0-argument ctor.
      /// </summary>
      public HostLookupVb6Connector()
      {
         // A new connector starts with empty host settings, so the wrapped object is never null.
         RecordLookupSettings = new HostLookupSettings();
      }
      #endregion

      #region Overrides of RecordLookupVb6Connector

      /// <summary>
      /// Launches the configuration dialog meant to be specifically used for configuring
      /// this type of lookup connector.
      /// </summary>
      /// <returns>Whether the user selected ok or canceled from the configuration form.</returns>
      public override bool ShowConfigurationForm()
      {
         // By ref, so the dialog may replace the wrapped settings; exceptions are not caught here.
         return Controller.ShowRecordLookupSettingsForm(ref RecordLookupSettings,
                                                               RecordLookupSettings.UsageOptions.HostLookup);
      }
      #endregion
   }
}
