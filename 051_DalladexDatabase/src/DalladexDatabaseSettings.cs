/*
 * Stores which database connection and table a Dalladex setting points at, saves and loads them
 * through the base class's XML hooks, and checks whether they can be used. The connection info and
 * the table info are the only state; serialization, cloning and equality each handle both.
 * IsConfigured looks only at the table info, DetermineAndSetPrimaryKey fills the primary key from
 * the live schema, and TestConnection builds on both. For a Dalladex server connection,
 * TestConnection first swaps in a connection taken from its argument or from
 * GetVeldaVioConnectionSettings handlers, then queries the schema.
 */
using System;
using System.Linq;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.Extensions;

namespace Dalladex.Database
{
    public class DalladexDatabaseSettings : DalladexBaseClass<DalladexDatabaseSettings>, IEquatable<DalladexDatabaseSettings>
    {
        /// <summary>
        /// Raised by TestConnection when the stored connection is a Dalladex server and no
        /// connection was passed in; a handler supplies the connection by setting
        /// VeldaVioConnectionInfo on the args.
        /// </summary>
        public event GetVeldaVioConnectionSettingsEventHandler GetVeldaVioConnectionSettings;

        /// <summary>
        /// The event is invoked without a null check, so with no handler attached this throws, and
        /// TestConnection catches that and returns false. The ref parameter is changed only when a
        /// handler supplied a non-null connection.
        /// </summary>
        void OnGetVeldaVioConnectionSettings(ref DatabaseConnectionInfo databaseConnectionInfo)
        {
            GetVeldaVioConnectionSettingsEventArgs args = new GetVeldaVioConnectionSettingsEventArgs();
            GetVeldaVioConnectionSettings(args);
            if (args.VeldaVioConnectionInfo != null)
                databaseConnectionInfo = args.VeldaVioConnectionInfo;
        }



        public const string XmlTagConst = "Dalladex.Database.DalladexDatabaseSettings";


        public DalladexDatabaseSettings()
        {
            // New settings default to a Dalladex server connection with an empty table.
            DatabaseConnectionInfo = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.VeldaVio);
            TableInfo = new DalladexSchemaTable();
        }

        public DatabaseConnectionInfo DatabaseConnectionInfo { get; set; }

        public DalladexSchemaTable TableInfo { get; set; }

        public override string XmlTag
        {
            get { return XmlTagConst; }
        }


        /// <summary>
        /// Chooses by element name: each known connection tag replaces DatabaseConnectionInfo with
        /// a new instance of that type, which then reads its own content, and the table tag does
        /// the same for TableInfo. If several connection elements appear, the last one read wins;
        /// unlisted names are ignored and leave the current values, including the constructor's
        /// defaults.
        /// </summary>
        public override void ReadXmlElement(System.Xml.XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case VeldaVioConnectionInfo.XmlTagConst:
                    DatabaseConnectionInfo = new VeldaVioConnectionInfo();
                    DatabaseConnectionInfo.ReadXml(reader);
                    break;
                case SqliteConnectionInfo.XmlTagConst:
                    DatabaseConnectionInfo = new SqliteConnectionInfo();
                    DatabaseConnectionInfo.ReadXml(reader);
                    break;
                case DalladexSchemaTable.XmlTagConst:
                    TableInfo = new DalladexSchemaTable();
                    TableInfo.ReadXml(reader);
                    break;
                case ExcelConnectionInfo.XmlTagConst:
                    DatabaseConnectionInfo = new ExcelConnectionInfo();
                    DatabaseConnectionInfo.ReadXml(reader);
                    break;
                case JltFileConnectionInfo.XmlTagConst:
                    DatabaseConnectionInfo = new JltFileConnectionInfo();
                    DatabaseConnectionInfo.ReadXml(reader);
                    break;
                case CsvConnectionInfo.XmlTagConst:
                    DatabaseConnectionInfo = new CsvConnectionInfo();
                    DatabaseConnectionInfo.ReadXml(reader);
                    break;
                case MsAccessConnectionInfo.XmlTagConst:
                    DatabaseConnectionInfo = new MsAccessConnectionInfo();
                    DatabaseConnectionInfo.ReadXml(reader);
                    break;
                case MsSqlServerConnectionInfo.XmlTagConst:
                    DatabaseConnectionInfo = new MsSqlServerConnectionInfo();
                    DatabaseConnectionInfo.ReadXml(reader);
                    break;
                case MySqlConnectionInfo.XmlTagConst:
                    DatabaseConnectionInfo = new MySqlConnectionInfo();
                    DatabaseConnectionInfo.ReadXml(reader);
                    break;
                case OdbcFileDsnConnectionInfo.XmlTagConst:
                    DatabaseConnectionInfo = new OdbcFileDsnConnectionInfo();
                    DatabaseConnectionInfo.ReadXml(reader);
                    break;
                case OdbcNamedDsnConnectionInfo.XmlTagConst:
                    DatabaseConnectionInfo = new OdbcNamedDsnConnectionInfo();
                    DatabaseConnectionInfo.ReadXml(reader);
                    break;
                case OleDbConnectionStringConnectionInfo.XmlTagConst:
                    DatabaseConnectionInfo = new OleDbConnectionStringConnectionInfo();
                    DatabaseConnectionInfo.ReadXml(reader);
                    break;
                case OleDbUdlFileConnectionInfo.XmlTagConst:
                    DatabaseConnectionInfo = new OleDbUdlFileConnectionInfo();
                    DatabaseConnectionInfo.ReadXml(reader);
                    break;
                case OracleConnectionInfo.XmlTagConst:
                    DatabaseConnectionInfo = new OracleConnectionInfo();
                    DatabaseConnectionInfo.ReadXml(reader);
                    break;
                case SampleDatabaseConnectionInfo.XmlTagConst:
                    DatabaseConnectionInfo = new SampleDatabaseConnectionInfo();
                    DatabaseConnectionInfo.ReadXml(reader);
                    break;
            }
        }


        /// <summary>
        /// Writes the connection, then the table; loading dispatches on element names, so it does
        /// not depend on this order. If either property is null, this throws.
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            DatabaseConnectionInfo.WriteXml(xmlClassWriter.XmlWriter);
            TableInfo.WriteXml(xmlClassWriter.XmlWriter);
        }


        /// <summary>
        /// The object initializer runs after the constructor, so the default connection and empty
        /// table it creates are replaced by clones of this object's parts.
        /// </summary>
        public override DalladexDatabaseSettings DeepClone()
        {
            return new DalladexDatabaseSettings
                   {
                       DatabaseConnectionInfo = DatabaseConnectionInfo.DeepClone(),
                       TableInfo = TableInfo.DeepClone()
                   };
        }


        /// <summary>
        /// A null other or a null property throws inside the try; the exception goes to
        /// HandleException and the result is false. The table comparison is the ordinal,
        /// case-sensitive field match of DalladexSchemaTable.Equals.
        /// </summary>
        public bool Equals(DalladexDatabaseSettings other)
        {
            try
            {
                return DatabaseConnectionInfo.Equals(other.DatabaseConnectionInfo) && TableInfo.Equals(other.TableInfo);
            }
            catch (Exception e)
            {
                e.HandleException();
            }
            return false;
        }


        /// <summary>
        /// True only when the table name and the primary key are both non-empty; the connection and
        /// the table type are not checked here.
        /// </summary>
        public bool IsConfigured()
        {
            try
            {
                return TableInfo == null ? false : !String.IsNullOrEmpty(TableInfo.TableName) &&
                                                   !String.IsNullOrEmpty(TableInfo.PrimaryKey);
            }
            catch (Exception e)
            {
                e.HandleException();
            }
            return false;
        }


        public bool DetermineAndSetPrimaryKey()
        {
            try
            {
                if (DatabaseConnectionInfo == null || TableInfo == null)
                    return false;
                if (String.IsNullOrEmpty(TableInfo.TableName))
                    return false;
                // PrimaryKey is overwritten even when the lookup finds nothing, so a failed lookup
                // clears any stored key. For a composite key only the first column is kept.
                TableInfo.PrimaryKey = DalladexDatabaseFactory.GetPrimaryKeyColumn(DatabaseConnectionInfo, TableInfo.TableName);
                return !String.IsNullOrEmpty(TableInfo.PrimaryKey);
            }
            catch (Exception e)
            {
                e.HandleException();
            }
            return false;
        }


        /// <summary>
        /// The optional argument replaces the stored connection only when the stored one is a
        /// Dalladex server; otherwise the event handlers are asked for it.
        /// </summary>
        public bool TestConnection(DatabaseConnectionInfo veldaVioConnectionInfo = null)
        {
            try
            {
                if (!IsConfigured())
                    return false;

                // Works on a local copy of the reference, so the swap below never changes the
                // stored DatabaseConnectionInfo.
                DatabaseConnectionInfo databaseConnectionInfo = DatabaseConnectionInfo;

                if (DatabaseConnectionInfo.IsVeldaVio)
                {
                    if(veldaVioConnectionInfo != null)
                        databaseConnectionInfo = veldaVioConnectionInfo;
                    else
                        OnGetVeldaVioConnectionSettings(ref databaseConnectionInfo);
                }
                // This is where we do the connection test since we have the table information.
                Microsoft.Practices.EnterpriseLibrary.Data.Database database = databaseConnectionInfo.CreateDatabase();
                // The column dictionary is searched with the lowered key, so this relies on the
                // schema read returning lower-case names: a stored key "OrderID" is looked up as
                // "orderid".
                var columns = database.ReadSchemaColumns(databaseConnectionInfo.DatabaseType, TableInfo.TableName, databaseConnectionInfo.DatabaseName);
                if (columns == null || !columns.ContainsKey(TableInfo.PrimaryKey.ToLower()))
                {
                    return false;
                }

                var primaryKeys = database.GetPrimaryKeys(TableInfo.TableName, databaseConnectionInfo.DatabaseName);
                if (primaryKeys == null)
                {
                    return false;
                }

                // A table that reports no primary keys passes once the column exists; otherwise
                // the stored key must be one of them, ignoring case. For example, reported ["ID"]
                // with stored "id" gives true.
                return primaryKeys.Count < 1 || primaryKeys.Contains(TableInfo.PrimaryKey, StringComparer.OrdinalIgnoreCase);
            }
            catch (Exception e)
            {
                e.HandleException();
            }
            return false;
        }
    }
}
