using System.Collections.Generic;

namespace Dalladex.Database.Views
{
  /// <summary>
  /// Constants are internal, so other assemblies reach these captions only through
  /// GetProjectCaptions. Changing a constant's text changes its translation key, so any existing
  /// translation of the old text will no longer match.
  /// </summary>
  public static class Localization
  {
    ///<summary>ConnectionSettings control: Internal Dalladex Server option in Database combo</summary>
    internal const string DatabaseTypeInternalVeldaVio = "Internal";
    ///<summary>ConnectionSettings control: Dalladex Server option in Database combo</summary>
    internal const string DatabaseTypeVeldaVio = "Dalladex Server";
    ///<summary>ConnectionSettings control: MS Access option in Database combo</summary>
    internal const string DatabaseTypeAccess = "MS Access (*.mdb, *.accdb)";
    ///<summary>ConnectionSettings control: Excel option in Database combo</summary>
    internal const string DatabaseTypeExcel = "MS Excel (*.xls, *.xlsx)";
    ///<summary>ConnectionSettings control: MS SQL Server option in Database combo</summary>
    internal const string DatabaseTypeMsSqlServer = "MS SQL Server";
    ///<summary>ConnectionSettings control: MySql option in Database combo</summary>
    internal const string DatabaseTypeMySql = "MySQL";
    ///<summary>ConnectionSettings control: Oracle option in Database combo</summary>
    internal const string DatabaseTypeOracle = "Oracle";
    ///<summary>ConnectionSettings control: Text option in Database combo</summary>
    internal const string DatabaseTypeText = "Text (*.csv, *.tab, *.txt)";
    ///<summary>ConnectionSettings control: Sqlite option in Database combo</summary>
    internal const string DatabaseTypeSqlite = "SQLite (*.sqlite)";
    ///<summary>ConnectionSettings control: OLE DB Connection String option in Database combo</summary>
    internal const string DatabaseTypeOleDbProvider = "OLE DB Connection String";
    ///<summary>ConnectionSettings control: OLE DB UDL File option in Database combo</summary>
    internal const string DatabaseTypeOleDbUdlFile = "OLE DB UDL File (*.udl)";
    ///<summary>ConnectionSettings control: ODBC option in Database combo</summary>
    internal const string DatabaseTypeOdbcNamedDsn = "ODBC Data Source Name";
    ///<summary>ConnectionSettings control: ODBC option in Database combo</summary>
    internal const string DatabaseTypeOdbcDsnFile = "ODBC DSN File (*.dsn)";
    ///<summary>ConnectionSettings control: Database autocomplete dropdown empty list item</summary>
    internal const string SelectListItemText = "Select...";
    ///<summary>ConnectionSettings control: Server autocomplete dropdown empty list item</summary>
    internal const string ServerSelectListItemText = "Enter server name or expand to search...";
    ///<summary>ConnectionSettings control: Suffix for MessageTitleUnableToConnectToDb</summary>
    internal const string MessageSuffixCheckYourSettings = "Check your settings and try again.";
    ///<summary>ConnectionSettings control: MessageBox title</summary>
    internal const string MessageTitleUnableToConnectToDb = "Unable to Connect To Database";
    ///<summary>ConnectionSettings control: MessageBox title</summary>
    internal const string MessageTitleConnectionTestFailed = "Connection Test Failed";
    ///<summary>ConnectionSettings control: MessageBox message</summary>
    internal const string MessageConnectionTestSuccess = "Connection test was successful!";
    ///<summary>ConnectionSettings control: MessageBox title</summary>
    internal const string MessageTitleConnectionTestSuccess = "Success";
    ///<summary>ConnectionSettings control: No Servers Found caption</summary>
    internal const string CaptionNoServersFound = "No Servers Found";
    ///<summary>ConnectionSettings control: Unable to connect to server caption</summary>
    internal const string MessageTitleUnableToConnectToServer = "Unable to Connect to Server";
    ///<summary>ConnectionSettings control: Click Configure caption</summary>
    internal const string CaptionClickToConfigureDbConnection = "Click Configure to define the database connection settings.";

    ///<summary>DatabaseSettings control: Select a Table message</summary>
    internal const string MessageSelectATable = "Select the database table.";
    ///<summary>DatabaseSettings control: Select Primary Key message</summary>
    internal const string MessageSelectPrimaryKey = "Select the primary key column for the database.";
    ///<summary>DatabaseSettings control: Invalid settings title</summary>
    internal const string MessageTitleInvalidSettings = "Invalid Settings";
    ///<summary>DatabaseSettings control: MessageBox message suffix</summary>  
    internal const string MessageSuffixClickToUpdateDbSettings = "Click Configure and update the connection settings.";

    /// <summary>
    /// This function exists to cause these captions to be loaded from the message bundle file into
    /// UI.Localization, but really does nothing other than create a valid List.
    /// </summary>
    public static IEnumerable<string> GetProjectCaptions() {

      // Only part of the constants appear here: the Dalladex Server, Access, Excel, SQL Server,
      // MySQL, Oracle and SQLite database type names are left out, so adding a caption means
      // adding it to this list as well if it is to be exported. Order carries no meaning; each
      // entry is the English source text, which doubles as the lookup key for its translation.
      return new List<string> {
        DatabaseTypeInternalVeldaVio,
        DatabaseTypeText,
        DatabaseTypeOleDbProvider,
        DatabaseTypeOleDbUdlFile,
        DatabaseTypeOdbcNamedDsn,
        DatabaseTypeOdbcDsnFile,
        SelectListItemText,
        ServerSelectListItemText,
        MessageSuffixCheckYourSettings,
        MessageTitleUnableToConnectToDb,
        MessageTitleConnectionTestFailed,
        MessageConnectionTestSuccess,
        MessageTitleConnectionTestSuccess,
        CaptionNoServersFound,
        MessageTitleUnableToConnectToServer,
        CaptionClickToConfigureDbConnection,
        MessageSelectATable,
        MessageSelectPrimaryKey,
        MessageTitleInvalidSettings,
        MessageSuffixClickToUpdateDbSettings,
      };
    }

    /// <summary>
    /// No need to call this function, which does nothing.  the only purpose of this
    /// function is to cause any ui modules with FormPropertyLocalization
    /// attributes to be linked in, so that their captions are being exported into the
    /// uilocali.bin file.
    /// </summary>
    public static void LoadObjects() {
      // The instances are created and dropped at once, only so that both form types get referenced
      // and their localized captions are exported with the others. Constructing them runs their
      // Windows Forms constructors, so this method needs whatever those constructors need, such as
      // a UI thread.
      new FormConnectionSettings();
      new DatabaseSettings();
    }
  }
}
