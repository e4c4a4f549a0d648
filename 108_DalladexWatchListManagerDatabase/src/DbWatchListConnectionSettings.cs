using System.Xml;
using SyneRa;
using Dalladex.Database;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.Database
{
   /// <summary>
   /// The connection to the local watch list: the database and the table that holds the watch list.
   /// </summary>
   public class DbWatchListConnectionSettings : WatchListConnectionSettings
   {
      public DbWatchListConnectionSettings()
      {
         WatchListDatabaseSettings = new DalladexDatabaseSettings();
      }

      /// <summary>
      /// The watch list database and its table.
      /// </summary>
      public DalladexDatabaseSettings WatchListDatabaseSettings { get; set; }

      /// <summary>
      /// The older database type of this list, taken from the database settings.
      /// </summary>
      public DatabaseType DbType
      {
         get
         {
            switch (WatchListDatabaseSettings.DatabaseConnectionInfo.DatabaseType) {
               case Dalladex.Database.DatabaseType.VeldaVio:
               case Dalladex.Database.DatabaseType.SampleDatabase:
                  return DatabaseType.DbTypeSample;
               case Dalladex.Database.DatabaseType.MsAccess:
                  return DatabaseType.DbTypeAccess;
               case Dalladex.Database.DatabaseType.OdbcNamedDsn:
               case Dalladex.Database.DatabaseType.OdbcDsnFile:
                  return DatabaseType.DbTypeOdbcDsn;
               default:
                  return DatabaseType.DbTypeConnectionString;
            }
         }
      }

      public string TableName
      {
         get { return WatchListDatabaseSettings.TableInfo.TableName; }
      }

      /// <summary>
      /// The connection string of the watch list database; empty until a table is chosen.
      /// </summary>
      public string BuildConnectionString()
      {
         if (!WatchListDatabaseSettings.IsConfigured()) {
            return string.Empty;
         }
         return WatchListDatabaseSettings.DatabaseConnectionInfo.GetConnectionString();
      }

      /// <summary>
      /// True when both settings point at the same database and table.
      /// </summary>
      public bool IsSameAs(DbWatchListConnectionSettings connectionSettings)
      {
         return connectionSettings != null && WatchListDatabaseSettings.Equals(connectionSettings.WatchListDatabaseSettings);
      }

      public override void ReadXmlElement(XmlReader reader, string currentElement)
      {
         switch (currentElement) {
            case DalladexDatabaseSettings.XmlTagConst:
               WatchListDatabaseSettings = new DalladexDatabaseSettings();
               WatchListDatabaseSettings.ReadXml(reader);
               break;
            default:
               base.ReadXmlElement(reader, currentElement);
               break;
         }
      }

      public override void WriteXml(XmlClassWriter xmlClassWriter)
      {
         base.WriteXml(xmlClassWriter);
         WatchListDatabaseSettings.WriteXml(xmlClassWriter.XmlWriter);
      }
   }
}
