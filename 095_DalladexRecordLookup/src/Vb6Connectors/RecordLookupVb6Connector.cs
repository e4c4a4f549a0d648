using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.RecordLookup.Controllers;
using Dalladex.RecordLookup.Settings;

namespace Dalladex.RecordLookup.Vb6Connectors
{
   /// <summary>
   /// Provides a base for a VB6-style connector class which encapsulates a RecordLookupSettings
   /// and implements a number of common VB6-style methods.
   /// 
   /// Each RecordLookupSettings descendant handles a different lookup scenario, such as borrower,
   /// host or import lookup.  Classes descending from RecordLookupVb6Connector wrap one of those
   /// settings objects and expose its methods to VB6 client applications, so that the settings
   /// classes themselves need not carry such methods.
   /// </summary>
   [ClassInterface(ClassInterfaceType.None)]
   [Guid("481AEC4D-FE98-4C35-BD75-2F1AF833068F")]
   [ComVisible(true)]
   public abstract class RecordLookupVb6Connector : IRecordLookupVb6Connector
   {
      #region Data members

      /// <summary>
      /// Object encapsulated and controlled by this class.  Can be any descendant of
      /// RecordLookupSettings.
      /// </summary>
      protected RecordLookupSettings RecordLookupSettings;

      #endregion

      #region Class Methods

      /// <summary>
      /// Shows the record lookup settings form appropriate for the kind of lookup the
      /// descendant class wraps.
      ///
      /// Sample call from a VB6 application:
      ///
      /// Dim myImportLookupVb6Connector As DalladexVb6Wrappers.ImportLookupVb6Connector
      /// Dim myDlg As Dalladex.RecordLookup.RecordLookupSettingsForm
      ///
      /// Set myImportLookupVb6Connector = New DalladexVb6Wrappers.ImportLookupVb6Connector
      /// myImportLookupVb6Connector.ReadXMLFromStream myXmlStream, vbReadAll
      /// myImportLookupVb6Connector.DataSourceOption = IRecordLookupSettings.DataSourceOptions.Database
      /// myImportLookupVb6Connector.DalladexDatabaseSettingsVb6Connector.DatabaseConnectionInfo.DatabaseType = dbSQL
      /// myImportLookupVb6Connector.DalladexDatabaseSettingsVb6Connector.TableInfo.SchemaName = "dbo"
      /// etc.
      /// myDlg.ImportLookupVb6Wrapper = myImportLookupVb6Connector
      /// myDlg.ShowConfigurationForm
      /// Me.ImportLookupVb6Connector.Clone myImportLookupVb6Connector
      /// If myImportLookupVb6Connector Is Not Nothing Then
      ///    Set myImportLookupVb6Connector = Nothing
      /// End If
      /// </summary>
      public abstract bool ShowConfigurationForm();

      /// <summary>
      /// Returns the XML tag the encapsulated RecordLookupSettings uses when serializing.
      /// </summary>
      /// <returns>The XML tag name.</returns>
      public string SaveTag()
      {
         // The tag comes from the wrapped settings' XmlTag override, so it differs per connector,
         // for example "ImportLookupSettings" for the import connector and "HostLookupSettings"
         // for the host connector.
         return RecordLookupSettings.XmlTag;
      }

      /// <summary>
      /// Reads the configuration of the encapsulated RecordLookupSettings from XML.
      /// </summary>
      /// <param name="xml"> The XML stream holding the configuration.</param>
      public void ReadXml(string xml)
      {
         // Reading replaces the configuration in the object this connector already holds; the
         // connector keeps its settings type no matter what the XML contains.
         RecordLookupSettings.ReadXml(xml);
      }

      /// <summary>
      /// Exports the current configuration of the encapsulated RecordLookupSettings to an XML stream.
      /// </summary>
      /// <returns> an XML string
      ///
      /// Sample calls from a VB6 application:
      ///
      /// Dim myXmlStream As String
      /// Dim myImportLookupVb6Connector As DalladexVb6Wrappers.ImportLookupVb6Connector
      ///
      /// Set myImportLookupVb6Connector = New DalladexVb6Wrappers.ImportLookupVb6Connector
      /// myImportLookupVb6Connector.ReadXMLFromStream myXmlStream, vbReadAll
      /// Me.ImportLookupVb6Connector.Clone myImportLookupVb6Connector
      /// myImportLookupVb6Connector.DataSourceOption = IRecordLookupSettings.DataSourceOptions.Database
      /// myImportLookupVb6Connector.DalladexDatabaseSettingsVb6Connector.DatabaseConnectionInfo.DatabaseType = dbSQL
      /// myImportLookupVb6Connector.DalladexDatabaseSettingsVb6Connector.TableInfo.SchemaName = "dbo"
      /// etc.
      /// myXmlStream = myImportLookupVb6Connector.WriteXml
      /// If myImportLookupVb6Connector Is Not Nothing Then
      ///    Set myImportLookupVb6Connector = Nothing
      /// End If
      /// </returns>
      public string WriteXml()
      {
         // The result can be handed back to ReadXml on a connector of the same kind to restore
         // this configuration.
         return RecordLookupSettings.WriteXml();
      }

      /// <summary>
      /// Copies a deep clone of another instance's settings into this instance.
      /// </summary>
      /// <param name="recordLookupVb6Connector">Instance whose settings are to be copied.</param>
      public void Clone(RecordLookupVb6Connector recordLookupVb6Connector)
      {
         // A null source, or a source with no settings, leaves this instance untouched, so a VB6
         // caller can pass Nothing without an error being raised.
         if (recordLookupVb6Connector == null || recordLookupVb6Connector.RecordLookupSettings == null)
            return;

         // The settings object is replaced rather than copied into, so a settings object held
         // elsewhere, such as one passed to a constructor, stops being linked to this connector.
         RecordLookupSettings = recordLookupVb6Connector.RecordLookupSettings.DeepClone();
      }

      /// <summary>
      /// Calls IsConfigured, delegating the operation to an actual RecordLookupSettings object
      /// encapsulated in context.
      ///
      /// Sample call from the VB6 code:
      ///
      /// If Not Me.ImportLookupVb6Connector Is Nothing Then
      ///    If Me.ImportLookupVb6Connector.IsRecordLookupConfigured Then
      ///       Load RecordLookupPreviewForm
      ///       RecordLookupPreviewForm.ImportLookupVb6Connector = Me.ImportLookupVb6Connector
      ///       RecordLookupPreviewForm.IsInteractiveMode = True
      ///       Load RecordLookupPreviewForm
      ///       RecordLookupPreviewForm.Show vbModal
      ///    Else
      ///       MsgBox "The Record Lookup Feature is not configured for this survey.", vbInformation, "Import Record Lookup"
      ///    End If
      /// End If
      /// </summary>
      /// <returns>True if this instance is possessed of enough configuration to
      /// be usable in a record lookup, and false otherwise.</returns>
      public bool IsRecordLookupConfigured()
      {
         // No try/catch here, so a failure inside IsConfigured reaches the COM caller as an error
         // rather than as False.
         return RecordLookupSettings.IsConfigured();
      }

      /// <summary>
      /// Indicates whether the encapsulated RecordLookupSettings uses a database as its data source.
      /// </summary>
      /// <returns>True if the data source is a database, and false otherwise.</returns>
      public bool IsRecordLookupConfiguredForDatabase()
      {
         // Any data source option other than Database gives False, LDAP included.
         return RecordLookupSettings.DataSourceOption == RecordLookupSettings.DataSourceOptions.Database;
      }

      /// <summary>
      /// Retrieve the database type by calling the DatabaseConnectionInfo object encapsulated
      /// in a RecordLookupSettings.  Returns -99 when the data source is LDAP.
      /// 
      /// Sample call from a VB6 application:
      ///
      ///     Dim dbSQL As Long
      ///     dbSQL = myImportLookupVb6Connector.GetDatabaseType
      /// </summary>
      /// <returns>Value indicating the kind of database the connection is intended for.</returns>
      public int GetDatabaseType()
      {
         // -99 is the value the VB6 side receives for LDAP, so it must stay distinct from every
         // DatabaseType value.
         if (RecordLookupSettings.DataSourceOption == RecordLookupSettings.DataSourceOptions.Ldap)
            return -99;

         // The enum is cast to int because VB6 receives it as a Long; reordering or renumbering
         // DatabaseType changes what clients see.
         return (int)RecordLookupSettings.DatabaseSettings.DatabaseConnectionInfo.DatabaseType;
      }

      /// <summary>
      /// Returns the data source for some database types and the connection string of the
      /// DatabaseConnectionInfo otherwise.
      ///
      /// Sample call from a VB6 application:
      ///
      ///     Dim sConnectionString As String
      ///     sConnectionString = myImportLookupVb6Connector.GetDatabaseConnectionString
      /// </summary>
      /// <returns>A connection string appropriate for use in connecting to the database.</returns>
      public string GetDatabaseConnectionString()
      {
         // For LDAP there is no database connection, so callers get an empty string rather than an
         // error.
         if (RecordLookupSettings.DataSourceOption == RecordLookupSettings.DataSourceOptions.Ldap)
            return string.Empty;

         DatabaseType databaseType = RecordLookupSettings.DatabaseSettings.DatabaseConnectionInfo.DatabaseType;

         // The types whose VB6 connection settings are the DataSource itself, as
         // ConnectionInfoUtilities.ParseJdoSessionXml reads them back; both range checks depend on
         // the declared order of DatabaseType members.
         if ((databaseType >= DatabaseType.SampleDatabase && databaseType <= DatabaseType.TextFile) ||
            (databaseType >= DatabaseType.OdbcDsnFile && databaseType <= DatabaseType.OleDbUdlFile))
            return RecordLookupSettings.DatabaseSettings.DatabaseConnectionInfo.DataSource;

         // Every database type outside the two ranges gets a connection string built by the
         // connection info.
         return RecordLookupSettings.DatabaseSettings.DatabaseConnectionInfo.GetConnectionString();
      }

      /// <summary>
      /// Retrieve the linked table name from the table information of the database settings
      /// encapsulated by this class.
      /// 
      /// Sample call from a VB6 application:
      ///
      ///     Dim sLinkedTable As String
      ///     sLinkedTable = myImportLookupVb6Connector.GetLinkedTable
      /// </summary>
      /// <returns> A string denoting the database table in context.</returns>
      public string GetLinkedTable()
      {
         // Unlike the methods above, this one does not check for LDAP and reads DatabaseSettings
         // directly.
         return RecordLookupSettings.DatabaseSettings.TableInfo.TableName;
      }

      /// <summary>
      /// Retrieve the encrypted database user id from the DatabaseConnectionInfo of the
      /// database settings encapsulated by this class.
      ///
      /// Sample call from a VB6 application:
      ///
      ///     Dim sUserName As String
      ///     sUserName = myImportLookupVb6Connector.GetUserName
      /// </summary>
      /// <returns> The encrypted user id or username associated with the
      /// database for which a record lookup is being performed.</returns>
      public string GetUserName()
      {
         // The user id leaves this process only in encrypted form, so the VB6 client must decrypt
         // it before use.
         return Encryption.EncryptString(RecordLookupSettings.DatabaseSettings.DatabaseConnectionInfo.UserId);
      }

      /// <summary>
      /// Retrieve the encrypted database password from the DatabaseConnectionInfo of the
      /// database settings encapsulated by this class.
      ///
      /// Sample call from a VB6 application:
      ///
      ///     Dim sPassword As String
      ///     sPassword = myImportLookupVb6Connector.GetPassword
      /// </summary>
      /// <returns> The encrypted password associated with the database identified by GetUserName.</returns>
      public string GetPassword()
      {
         // The password is encrypted just like the user id in GetUserName, so the client decrypts
         // both the same way.
         return Encryption.EncryptString(RecordLookupSettings.DatabaseSettings.DatabaseConnectionInfo.Password);
      }

      /// <summary>
      /// Retrieves the search (lookup) and log (writeback) fields of the encapsulated settings
      /// wrapped in a VbRecordLookupLogFields.
      ///
      /// Sample VB6 call:
      ///
      ///     Dim myRecordLookupLogFields As Object
      ///     Set myRecordLookupLogFields = myImportLookupVb6Connector.GetLookupLogFields
      /// </summary>
      /// <returns> The record lookup search and log fields.</returns>
      public VbRecordLookupLogFields GetLookupLogFields()
      {
         // The search and log field objects are passed to the wrapper as they are, not copied.
         return new VbRecordLookupLogFields(RecordLookupSettings.SearchFields, RecordLookupSettings.LogFields);
      }

      /// <summary>
      /// Creates a copy of the appropriate DatabaseConnectionInfo object and uses
      /// GetLookupDatabaseColumns to retrieve field names.  Populates a VbStringList with those names,
      /// excluding any that are null or zero-length, and returns that VbStringList.
      ///
      /// Sample call from a VB6 client:
      ///
      /// Dim sField As String
      /// Dim myVbStringList As Object
      ///
      /// Set myVbStringList = myImportLookupVb6Connector.GetDatabaseColumns
      /// For counter = 0 To myVbStringList.Count - 1
      ///    sField = myVbStringList.Strings(counter)
      /// Next
      /// </summary>
      /// <returns>VbStringList containing field names for the database and table to which
      /// the RecordLookupSettings object encapsulated in context refers.</returns>
      public VbStringList GetDatabaseColumns()
      {
         // The lookup works on a clone because it takes the connection info by ref and may change
         // or replace it; the stored settings stay as they were.
         DatabaseConnectionInfo connectionInfo = RecordLookupSettings.DatabaseSettings.DatabaseConnectionInfo.DeepClone();

         // Only the table name is passed; the schema, if needed, has to come from the cloned
         // connection info.
         List <string> fields = Controller.GetLookupDatabaseColumns(ref connectionInfo,
            RecordLookupSettings.DatabaseSettings.TableInfo.TableName);

         VbStringList list = new VbStringList();
         foreach (string field in fields)
         {
            // Blank names are skipped, so list positions in VB6 may not match the column order the
            // controller returned.
            if(!string.IsNullOrEmpty(field))
               list.Add(field);
         }

         return list;
      }

      /// <summary>
      /// Method that delegates to Dalladex.Ldap to get the default LDAP field names.
      /// </summary>
      /// <returns>A dictionary containing the default LDAP fields.</returns>
      public TokenValueDictionary GetLdapFieldList()
      {
         // A new dictionary is built on every call from the default LDAP fields.
         return new TokenValueDictionary(Ldap.LdapUtilities.DefaultLdapFields);
      }

      /// <summary>
      /// Retrieves the value of a particular database column from the database being
      /// used in this lookup.
      /// </summary>
      /// <param name="lookupTableId">Unique index of field being queried in the database.  In
      /// VB6 / VBA parlance, this is the RecordID value in the table.</param>
      /// <param name="fieldName">Name of the column to be retrieved.</param>
      /// <param name="usageOption">How the lookup is being used.</param>
      /// <returns>The value of the field in the record found at the row represented
      /// by the lookupTableId parameter and at the column represented by the fieldName
      /// parameter, or an empty string if the lookup fails.</returns>
      public string GetColumnValueFromLookupDatabase(int lookupTableId, string fieldName, RecordLookupSettings.UsageOptions usageOption)
      {
         try
         {
            // Any exception is handled here and turned into an empty string, so VB6 callers cannot
            // tell a failed lookup from an empty column value.
            return Controller.GetColumnValueFromLookupDatabase(RecordLookupSettings, lookupTableId,
               fieldName, usageOption);
         }
         catch (Exception e)
         {
            e.HandleException();

            return string.Empty;
         }
      }

      #endregion
   }
}
