/*
 * Recognises the fixed sample table names that ship with each product, grouped by product, and
 * maps a product to its free-edition sample table. Each check compares exact, case-sensitive
 * strings against constants. Several products share table names, so one name can satisfy more than
 * one check. A blank or whitespace-only name returns false before any comparison. A null name
 * throws when Trim is called.
 */
using System;

namespace Dalladex.Database
{
    static class SampleTableTypeUtils
    {
        // Scan Station lists
        const string ScanStationSampelTable1 = "CardholdersBasic";
        /// <summary>
        /// Members and VisitorsBasic here have the same values as the MemberTrack and LobbyTrack
        /// constants, so those names also count as scan-station tables.
        /// </summary>
        const string ScanStationSampleTable2 = "VisitorsBasic";
        const string ScanStationSampleTable3 = "Members";
        const string ScanStationSampleTable4 = "Contractors";
        const string ScanStationSampleTable5 = "Students";

        // ID CardFlow samples
        const string IdFlowSampleTable1 = "CardholdersBasic";
        const string IdFlowSampleTable2 = "CardholdersAdvanced";
        const string IdFlowSampleTableFreeEdition = "CardholdersBasic";

        // LobbyTrack sample list
        const string LobbyTrackSampleTable1 = "VisitorsBasic";
        const string LobbyTrackSampleTable2 = "VisitorsAdvanced";
        const string LobbyTrackSampleTableFreeEdition = "VisitorsBasic";
        const string LobbyTrackSampleTableHosts = "Hosts";
        const string LobbyTrackSampleTableWatchList = "WatchList";

        // EventTrack sample list
        const string EventTrackSampleTable1 = "AttendeesBasic";
        const string EventTrackSampleTable2 = "AttendeesAdvanced";
        const string EventTrackSampleTableFreeEdition = "AttendeesBasic";

        // Label flow 
        const string LabelFlowSampleTable1 = "Items";
        const string LabelFlowSampleTableFreeEdition = "Items";

        // AssetTrack sample list 
        const string AssetTrackSampleTable1 = "AssetsBasic";
        const string AssetTrackSampleTable2 = "AssetsAdvanced";
        const string AssetTrackSampleTableFreeEdition = "AssetsBasic";
        const string AssetTrackSampleTableBorrowers = "Borrowers";

        // Inventory list
        const string InvenoryTrackSampleTable1 = "Items";
        const string InvenoryTrackSampleTableFreeEdition = "Items";

        // MemberTrack sample list
        const string MemberTrackSampleTable1 = "Members";
        const string MemberTrackSampleTableFreeEdition = "Members";

        /// <summary>
        /// Trim is used only for the blank check, so a name with surrounding spaces such as "
        /// AttendeesBasic " matches nothing.
        /// </summary>
        public static bool IsEventTrackSampleTable(string tableName)
        {
            if (tableName.Trim().Length < 1)
                return false;

            if (tableName == EventTrackSampleTable1 ||
                tableName == EventTrackSampleTable2)
                return true;

            return false;
        }

        /// <summary>
        /// True for any of the five scan-station names, including CardholdersBasic, which the ID
        /// card checks also accept.
        /// </summary>
        public static bool IsScanStationTable(string tableName)
        {
            if (tableName.Trim().Length < 1)
                return false;

            if (tableName == ScanStationSampelTable1 ||
                tableName == ScanStationSampleTable2 ||
                tableName == ScanStationSampleTable3 ||
                tableName == ScanStationSampleTable4 ||
                tableName == ScanStationSampleTable5)
                return true;

            return false;
        }

        /// <summary>
        /// Only the two visitor tables match here. Hosts and WatchList have their own checks.
        /// </summary>
        public static bool IsLobbyTrackSampleTable(string tableName)
        {
            if (tableName.Trim().Length < 1)
                return false;

            if (tableName == LobbyTrackSampleTable1 ||
                tableName == LobbyTrackSampleTable2)
                return true;

            return false;
        }

        public static bool IsMemberTrackSampleTable(string tableName)
        {
            if (tableName.Trim().Length < 1)
                return false;

            if (tableName == MemberTrackSampleTable1)
                return true;

            return false;
        }

        /// <summary>
        /// Matches only the LobbyTrack watch-list table.
        /// </summary>
        public static bool IsWatchListTable(string tableName)
        {
            if (tableName.Trim().Length < 1)
                return false;

            if (tableName == LobbyTrackSampleTableWatchList)
                return true;

            return false;
        }

        /// <summary>
        /// Matches only the LobbyTrack hosts table.
        /// </summary>
        public static bool IsHostTable(string tableName)
        {
            if (tableName.Trim().Length < 1)
                return false;

            if (tableName == LobbyTrackSampleTableHosts)
                return true;

            return false;
        }

        /// <summary>
        /// The two asset tables match, but Borrowers does not. IsBorrowerTable covers that name.
        /// </summary>
        public static bool IsAssestTrackSampleTable(string tableName)
        {
            if (tableName.Trim().Length < 1)
                return false;

            if (tableName == AssetTrackSampleTable1 ||
                tableName == AssetTrackSampleTable2)
                return true;

            return false;
        }

        /// <summary>
        /// Matches only the AssetTrack borrowers table.
        /// </summary>
        public static bool IsBorrowerTable(string tableName)
        {
            if (tableName.Trim().Length < 1)
                return false;

            if (tableName == AssetTrackSampleTableBorrowers)
                return true;

            return false;
        }

        /// <summary>
        /// The value Items is shared with the label sample table, so this returns true for label
        /// tables too.
        /// </summary>
        public static bool IsInventoryTrackSampleTable(string tableName)
        {
            if (tableName.Trim().Length < 1)
                return false;

            if (tableName == InvenoryTrackSampleTable1)
                return true;

            return false;
        }

        /// <summary>
        /// Same single value as the inventory check, so both methods give the same answer for any
        /// name.
        /// </summary>
        public static bool IsLabelFlowSampleTable(string tableName)
        {
            if (tableName.Trim().Length < 1)
                return false;

            if (tableName == LabelFlowSampleTable1)
                return true;

            return false;
        }

        /// <summary>
        /// True for CardholdersBasic and CardholdersAdvanced.
        /// </summary>
        public static bool IsIdFlowSampleTable(string tableName)
        {
            if (tableName.Trim().Length < 1)
                return false;

            if (tableName == IdFlowSampleTable1 || tableName == IdFlowSampleTable2)
                return true;

            return false;
        }

        /// <summary>
        /// Checks the first sample table of six products. For example, AssetsBasic is true and
        /// AssetsAdvanced is false. Items is accepted through the inventory constant, so the label
        /// free-edition table also passes.
        /// </summary>
        public static bool IsFreeEditionTable(string tableName)
        {
            if (tableName.Trim().Length < 1)
                return false;

            if (tableName == IdFlowSampleTable1 ||
                tableName == LobbyTrackSampleTable1 ||
                tableName == EventTrackSampleTable1 ||
                tableName == InvenoryTrackSampleTable1 ||
                tableName == AssetTrackSampleTable1 ||
                tableName == MemberTrackSampleTable1)
                return true;

            return false;
        }

        /// <summary>
        /// The product's free-edition sample table; products without one of their own use the ID
        /// card table.
        /// </summary>
        public static string GetFreeEditionTableName(SyneRa.Product product)
        {
            // The default branch covers every product not listed, and returns CardholdersBasic.
            switch (product)
            {
                case SyneRa.Product.LabelFlow:
                    return LabelFlowSampleTableFreeEdition;
                case SyneRa.Product.LobbyTrack:
                    return LobbyTrackSampleTableFreeEdition;
                case SyneRa.Product.Eventleaf:
                    return EventTrackSampleTableFreeEdition;
                case SyneRa.Product.AssetTrack:
                    return AssetTrackSampleTableFreeEdition;
                case SyneRa.Product.InventoryTrack:
                    return InvenoryTrackSampleTableFreeEdition;
                case SyneRa.Product.MemberTrack:
                    return MemberTrackSampleTableFreeEdition;
                default:
                    return IdFlowSampleTableFreeEdition;
            }
        }
    }
}
