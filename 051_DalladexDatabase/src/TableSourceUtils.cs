/*
 * Decides whether a table name should appear in a table list. Blank names are never listed, and
 * tables from sources other than VeldaVio and SampleDatabase are always listed. For those two
 * source types, the name is classified with the sample-table helpers, and the include flags are
 * combined with Features licensing checks. The result then depends on the parent product or on the
 * feature set in effect.
 */
using System;
using System.Data.Common;
using SyneRa;
using Dalladex.Database.Exceptions;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Dalladex.Database
{
  public static class TableSourceUtils
  {
    public static bool IncludeTableInList(string tableName,
                                          DatabaseType databaseType,
                                          Product parentProduct,
                                          SampleDatabaseTableIncludeFlags includeTablesFlag)
    {
      // A name of only whitespace is excluded.
      if (tableName.Trim().Length < 1)
      {
        return false;
      }

      // The filtering applies only to VeldaVio and XML file sources; every table from any
      // other source is listed.
      if (databaseType != DatabaseType.VeldaVio && databaseType != DatabaseType.SampleDatabase)
      {
        return true;
      }

      // Each flag takes effect only when its bit is set and the matching Features check allows it.
      // Product-specific tables also need an edition other than Free, while FreeEditionTables
      // depends on its bit alone.
      bool prodSpecificTables = ((includeTablesFlag & SampleDatabaseTableIncludeFlags.ProductSpecificTables) != 0 &&
        Features.Instance().Edition != Edition.Free);

      bool freeEdTables = ((includeTablesFlag & SampleDatabaseTableIncludeFlags.FreeEditionTables) != 0);

      bool borrowerTable = ((includeTablesFlag & SampleDatabaseTableIncludeFlags.BorrowerTable) != 0 &&
         Features.Instance().AllowBorrowerLookup());

      bool hostTable = ((includeTablesFlag & SampleDatabaseTableIncludeFlags.HostTable) != 0 &&
          Features.Instance().AllowHostLookup());
    
       bool watchListTable = ((includeTablesFlag & SampleDatabaseTableIncludeFlags.WatchListTable) != 0) &&
                              Features.Instance().AllowWatchList();

      bool jsTable = VeldaVioTableTypeUtils.IsVeldaVioTable(tableName);
      bool ltsTable = SampleTableTypeUtils.IsLobbyTrackSampleTable(tableName);
      bool mtsTable = SampleTableTypeUtils.IsMemberTrackSampleTable(tableName);
      bool hostTrackTable = SampleTableTypeUtils.IsHostTable(tableName);
      bool watchListTrackTable = SampleTableTypeUtils.IsWatchListTable(tableName);
      bool atsTable = SampleTableTypeUtils.IsAssestTrackSampleTable(tableName);
      bool borrowerTrackTable = SampleTableTypeUtils.IsBorrowerTable(tableName);
      bool itsTable = SampleTableTypeUtils.IsInventoryTrackSampleTable(tableName);
      bool feIDsTable = SampleTableTypeUtils.IsFreeEditionTable(tableName);
      bool idTable = SampleTableTypeUtils.IsIdFlowSampleTable(tableName);
      bool llTable = SampleTableTypeUtils.IsLabelFlowSampleTable(tableName);
      bool ets = SampleTableTypeUtils.IsEventTrackSampleTable(tableName);
      bool stations = SampleTableTypeUtils.IsScanStationTable(tableName);

      Features bt = Features.Instance();
      // A name that matches none of the helpers is treated as an ordinary user table.
      bool sampleTable = jsTable || ltsTable || mtsTable || hostTrackTable || watchListTrackTable || atsTable || borrowerTrackTable || itsTable || feIDsTable || idTable || llTable || ets || stations;
      if (!sampleTable)
      {
          // User tables are listed only outside the Free edition and when IsBadger is false.
          return bt.Edition != Edition.Free && !bt.IsBadger();
      }

      //
      //Never include sample VeldaVio tables
      //
      if(jsTable)
      {
        return false;
      }

      if (parentProduct == Product.LobbyTrack)
      {
        // Example: a LobbyTrack sample table with ProductSpecificTables set in a paid edition
        // gives true. In the Free edition it needs both the free-edition classification and the
        // FreeEditionTables bit.
        return (ltsTable && prodSpecificTables) || (watchListTrackTable && watchListTable) || (hostTrackTable && hostTable) || (ltsTable && feIDsTable && freeEdTables);
      }

      if (parentProduct == Product.MemberTrack)
      {
        // A table classified for another product, such as a LobbyTrack sample table here, gives
        // false.
        return (mtsTable && prodSpecificTables) || (mtsTable && feIDsTable && freeEdTables);
      }

      if(parentProduct == Product.Eventleaf)
      {
        return (ets && prodSpecificTables) || (ets && feIDsTable && freeEdTables);
      }

      if(parentProduct == Product.ScanStation)
      {
        return (stations && prodSpecificTables) || (stations && feIDsTable && freeEdTables);
      }


      // From here on, a Features check can choose the branch regardless of parentProduct. The
      // first true branch decides, so asset management is checked before inventory, photo ID and
      // labeling.
      if (bt.IsAssetManagement() || parentProduct == Product.AssetTrack)
      {
        return (atsTable && prodSpecificTables) || (atsTable && feIDsTable && freeEdTables) || (borrowerTrackTable && borrowerTable);
      }

      if (bt.IsInventoryManagement() || parentProduct == Product.InventoryTrack)
      {
        return (itsTable && prodSpecificTables) || (itsTable && feIDsTable && freeEdTables);
  
      }

      if(bt.IsPhotoIdPrinting() || parentProduct == Product.IdFlow)
      {
        return (idTable && prodSpecificTables) || (idTable && feIDsTable && freeEdTables);

      }

      if(bt.IsBarcodeLabeling() || parentProduct == Product.LabelFlow)
      {
        return (llTable && prodSpecificTables) || (llTable && feIDsTable && freeEdTables);

      }

      // A sample table that no branch accepts is not listed.
      return false;
    }
  }
}
