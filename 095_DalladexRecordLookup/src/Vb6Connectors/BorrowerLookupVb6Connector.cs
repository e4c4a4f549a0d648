using System.Runtime.InteropServices;

using Dalladex.RecordLookup.Controllers;
using Dalladex.RecordLookup.Settings;

namespace Dalladex.RecordLookup.Vb6Connectors
{
   /// <summary>
   /// Connector class wrapping a BorrowerLookupSettings object for use in VB6 environs.
   /// </summary>
   [ClassInterface(ClassInterfaceType.None)]
   [Guid("DE39DFF8-A5A2-4276-A9B9-C59B67922897")]
   [ComVisible(true)]
   public class BorrowerLookupVb6Connector : RecordLookupVb6Connector
   {
      #region Ctor

      /// <summary>
      /// 0-argument ctor.
      /// </summary>
      public BorrowerLookupVb6Connector()
      {
         // A new connector starts with empty borrower settings, so the wrapped object is never
         // null.
         RecordLookupSettings = new BorrowerLookupSettings();
      }

      /// <summary>
      /// 1-argument ctor.
      /// </summary>
      /// <param name="lookupSettings">Lookup settings that this object wraps</param>
      public BorrowerLookupVb6Connector(BorrowerLookupSettings lookupSettings)
      {
         // A null argument falls back to fresh settings, keeping the rule that the wrapped
         // settings are never null.
         if (lookupSettings == null)
         {
            RecordLookupSettings = new BorrowerLookupSettings();
            return;
         }

         // The given object is kept by reference, not copied, so changes made through this
         // connector show up in the caller's instance.
         RecordLookupSettings = lookupSettings;
      }

      #endregion

      #region Overrides of RecordLookupVb6Connector

      /// <summary>
      /// Launches routines to configure the use of this record lookup feature for
      /// use as borrower lookup.
      ///
      /// Sample call from a VB6 application:
      /// 
      ///     Dim borrowerLookupVb6Connector As DalladexVb6Wrappers.BorrowerLookupVb6Connector
      ///     Dim myDlg As Dalladex.RecordLookup.RecordLookupSettingsForm
      ///
      ///     Set borrowerLookupVb6Connector = New DalladexVb6Wrappers.BorrowerLookupVb6Connector
      ///     borrowerLookupVb6Connector.ReadXMLFromStream myXmlStream, vbReadAll
      ///     borrowerLookupVb6Connector.DataSourceOption = IRecordLookupSettings.DataSourceOptions.Database
      ///     borrowerLookupVb6Connector.DalladexDatabaseSettingsVb6Connector.DatabaseConnectionInfo.DatabaseType = dbSQL
      ///     borrowerLookupVb6Connector.DalladexDatabaseSettingsVb6Connector.TableInfo.SchemaName = "dbo"
      ///     etc.
      ///     myDlg.BorrowerLookupVb6Wrapper = borrowerLookupVb6Connector
      ///     myDlg.ShowConfigurationForm
      ///     Me.BorrowerLookupVb6Connector.Clone borrowerLookupVb6Connector
      ///     If borrowerLookupVb6Connector Is Not Nothing Then
      ///        Set borrowerLookupVb6Connector = Nothing
      ///     End If
      /// </summary>
      /// <returns>Whether the user selected ok or canceled from the configuration form.</returns>
      public override bool ShowConfigurationForm()
      {
         // Unlike the import connector, exceptions are not caught here and reach the VB6 caller.
         return Controller.ShowRecordLookupSettingsForm(ref RecordLookupSettings,
            RecordLookupSettings.UsageOptions.BorrowerLookup);
      }

      #endregion
   }
}
