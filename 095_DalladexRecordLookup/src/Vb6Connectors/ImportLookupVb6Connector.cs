using System;
using System.Runtime.InteropServices;

using SyneRa;
using SyneRa.Exceptions;
using Dalladex.RecordLookup.Controllers;
using Dalladex.RecordLookup.Settings;

namespace Dalladex.RecordLookup.Vb6Connectors
{
   /// <summary>
   /// Connector class wrapping an ImportLookupSettings object for use in VB6 environs.
   /// </summary>
   [ClassInterface(ClassInterfaceType.None)]
   [Guid("806FBF6D-852E-4CFC-AE05-8376CA0A5C3E")]
   [ComVisible(true)]
   public class ImportLookupVb6Connector : RecordLookupVb6Connector, IImportLookupVb6Connector
   {
      #region Ctor

      /// <summary>
      /// 0-argument ctor.
      /// </summary>
      public ImportLookupVb6Connector()
      {
         RecordLookupSettings = new ImportLookupSettings();
      }

      #endregion

      #region Methods

      /// <summary>
      /// Synchronizes the import field mappings with the supplied database fields.
      /// </summary>
      /// <param name="databaseFields">Field names mapped to whether they're binary.</param>
      public void SynchronizeFieldMappingsList(TokenValueDictionary databaseFields)
      {
         // The cast assumes the settings are ImportLookupSettings, which holds as long as only the
         // constructor or Clone from another import connector sets them; otherwise the cast error
         // is handled and swallowed.
         try
         {
            ((ImportLookupSettings)RecordLookupSettings).SynchronizeFieldMappings(databaseFields);
         }
         catch (Exception e)
         {
            e.HandleException();
         }
      }

      /// <summary>
      /// Launches the configuration dialog for import lookup.
      /// </summary>
      /// <returns>True if the user accepted the form, false otherwise or on error.</returns>
      public override bool ShowConfigurationForm()
      {
         try
         {
            // The settings are passed by ref, so the dialog may replace the wrapped object with a
            // new one.
            return Controller.ShowRecordLookupSettingsForm(ref RecordLookupSettings,
               RecordLookupSettings.UsageOptions.ImportLookup);
         }
         catch (Exception e)
         {
            e.HandleException();
            // An exception is reported and treated as if the user had cancelled.
            return false;
         }
      }

      /// <summary>
      /// Reads import lookup settings in the V6 format, then matches the key fields read from
      /// the second stream with the import field mappings.
      /// </summary>
      /// <param name="importLookupXml"> Stream holding the import lookup settings in the V6 format.</param>
      /// <param name="keyFieldsXml"> Stream holding the key fields.</param>
      public void ReadV6Xml(string importLookupXml, string keyFieldsXml)
      {
         // Errors are handled here and not passed on, so a partly read V6 configuration may be
         // left in place.
         try
         {
            // A direct cast throws rather than returning null, so the null check below only
            // catches settings that were never set.
            ImportLookupSettings importLookupSettings = (ImportLookupSettings)RecordLookupSettings;
            if ( importLookupSettings == null)
               return;

            // The settings must be read before the key fields are matched, because matching works
            // on the field mappings this call fills in.
            importLookupSettings.ReadV6Xml(importLookupXml);

            Dalladex.CardSource.PgKeyFields pgKeyFields = new Dalladex.CardSource.PgKeyFields();
            pgKeyFields.ReadXml(keyFieldsXml);

            // Key fields read from the second stream are matched against the import field
            // mappings.
            Dalladex.RecordLookup.Controllers.Controller.MatchCardSourceLookupFieldsToImportFieldMappings(pgKeyFields, importLookupSettings);
         }
         catch (Exception e)
         {
            e.HandleException();
         }
      }

      #endregion
   }
}
