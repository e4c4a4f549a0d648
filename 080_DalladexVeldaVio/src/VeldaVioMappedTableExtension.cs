/*
 * Adds extension methods to mapped records that insert, update, delete or read them. Each method
 * fetches the database from the VeldaVioDataManager singleton on every call and returns the result
 * of the matching mapped-table operation unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using SyneRa;
using Dalladex.Database;
using Dalladex.Database.Extensions;
using Dalladex.VeldaVio.Models;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Dalladex.VeldaVio
{
    /// <summary>
    /// Extension methods that run mapped-record operations against the database held by the
    /// VeldaVioDataManager singleton, so callers never pass a database themselves.
    /// </summary>
    public static class VeldaVioMappedTableExtension
    {
        public static int AddToVeldaVio(this IMapsToTable mapsToTable)
        {
            // Instance() is called on each use, so every operation runs against whichever database
            // the singleton holds at that moment.
            var database = VeldaVioDataManager.Instance().Database;
            return mapsToTable.Insert(database);
        }

        public static int UpdateOnVeldaVio(this IMapsToTable mapsToTable)
        {
            var database = VeldaVioDataManager.Instance().Database;
            return mapsToTable.Update(database);
        }

        public static int DeleteFromVeldaVio(this IMapsToTable mapsToTable)
        {
            var database = VeldaVioDataManager.Instance().Database;
            return mapsToTable.Delete(database);
        }

        public static int DeleteFromVeldaVio(this IMapsToTable mapsToTable, List<String> matchColumns)
        {
            var database = VeldaVioDataManager.Instance().Database;
            // The typed null casts select the Delete overload that takes a connection and a
            // transaction, alongside the match columns.
            return mapsToTable.Delete(database, (DbConnection)null, (DbTransaction)null, matchColumns, true);
        }

        /// <summary>
        /// exactMatch defaults to false and is passed through unchanged. The returned bool is
        /// whatever Read reports.
        /// </summary>
        public static bool ReadFromVeldaVio(this IMapsToTable mapsToTable, List<String> matchColumns, bool exactMatch = false)
        {
            var database = VeldaVioDataManager.Instance().Database;
            return mapsToTable.Read(database, matchColumns, exactMatch);
        }
    }
}
