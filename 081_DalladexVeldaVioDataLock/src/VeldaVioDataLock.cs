using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Dalladex.Database;
using Dalladex.VeldaVio.Models;
using SyneRa.Exceptions;
using JDataLock = Dalladex.VeldaVio.Models.DataLock;

namespace Dalladex.VeldaVio.DataLock
{
    /// <summary>
    /// This is the class that will be exposed to COM automation.
    /// </summary>
    [Guid("E0C297C7-E73F-4D16-A5C4-92A118B6EE57")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IVeldaVioDataLockEvents))]
    [ComVisible(true)]
    public class VeldaVioDataLock : IVeldaVioDataLock
    {

        /// <summary>
        /// Handler for a lock held by someone else. The subscriber inspects the holder and sets
        /// breakLock to true to take the row over.
        /// </summary>
        public delegate void LockExistsHandler(Vb6DataLock dataLock, out bool breakLock);

        /// <summary>
        /// Raised through the COM source interface, where LockExists has DispId 1. A COM client
        /// that sinks events receives it there.
        /// </summary>
        public event LockExistsHandler LockExists;

        #region IVeldaVioDataLock Members

        public bool LockData(string tableName, int rowId, int userId, string workstationName, string hardwareId, out bool alreadyLockedByUser)
        {
            // Out parameters must be assigned on every path, including the catch block, so this is
            // set first.
            alreadyLockedByUser = false;

            try
            {
                // If there is no current entry for this locked table and row let's add it ...
                JDataLock currLock = VeldaVioDataManager.Instance().GetDataLock(tableName, rowId);
                if (currLock == null)
                {
                    // With no lock for this table and row, success depends only on whether the
                    // insert reports a value above zero.
                    return this.AddDataLock(new Vb6DataLock {  LockedTableName = tableName, RowId = rowId, WorkstationName = workstationName, HardwareId = hardwareId, UserId = userId });
                }

                // If it's already locked with our hardware and user id let's just skip this and return true
                if (currLock.UserId == userId && currLock.HardwareId == hardwareId)
                {
                    // A lock counts as ours only when both user id and hardware id match. The same
                    // user on another workstation is treated as a different holder.
                    alreadyLockedByUser = true;
                    return true;
                }

                bool breakLock;
                // With no subscriber, a lock held by another user is never broken and the call
                // returns false.
                if (this.LockExists != null)
                {
                    // The handler gets a copy of the current lock's fields, not the stored entity.
                    // Changes the handler makes to it are not saved.
                    this.LockExists(new Vb6DataLock
                    {
                        RowId = currLock.RowId,
                        UserId = currLock.UserId,
                        HardwareId = currLock.HardwareId,
                        LockedTableName = currLock.LockedTableName,
                        WorkstationName = currLock.WorkstationName
                    }, out breakLock);
                }
                else
                {
                    breakLock = false;
                }

                // If not let's return false and then we will either prompt the user or show a message and bail on us saving
                if (breakLock == false)
                {
                    return false;
                }

                // If so let's break the old lock and create a new one
                this.DeleteDataLock(Convert.ToInt32(currLock.Id));
                // The old lock is removed by its id before the new one is added, so at most one of
                // these two rows is written at a time.
                return this.AddDataLock(new Vb6DataLock { LockedTableName = tableName, RowId = rowId, WorkstationName = workstationName, HardwareId = hardwareId, UserId = userId });
            }
            catch (System.Exception ex)
            {
                // Every exception is reported and turned into false. A caller cannot tell an error
                // apart from a lock that is held and kept.
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Same steps as LockData, but another user's lock is always taken over without raising
        /// LockExists.
        /// </summary>
        public bool BreakLockandReLockData(string tableName, int rowId, int userId, string workstationName, string hardwareId, out bool alreadyLockedByUser)
        {
            alreadyLockedByUser = false;

            try
            {
                // If there is no current entry for this locked table and row let's add it ...
                JDataLock currLock = VeldaVioDataManager.Instance().GetDataLock(tableName, rowId);
                if (currLock == null)
                {
                    return this.AddDataLock(new Vb6DataLock { LockedTableName = tableName, RowId = rowId, WorkstationName = workstationName, HardwareId = hardwareId, UserId = userId });
                }

                // If it's already locked with our hardware and user id let's just skip this and return true
                if (currLock.UserId == userId && currLock.HardwareId == hardwareId)
                {
                    alreadyLockedByUser = true;
                    return true;
                }

                // If so let's break the old lock and create a new one
                this.DeleteDataLock(Convert.ToInt32(currLock.Id));
                return this.AddDataLock(new Vb6DataLock { LockedTableName = tableName, RowId = rowId, WorkstationName = workstationName, HardwareId = hardwareId, UserId = userId });
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public bool UnlockData(string tableName, int rowId)
        {
            // Passing false and 0 removes the lock for this row whichever user holds it.
            return this.DeleteDataLockForRowData(tableName, rowId, false, 0);
        }

        public bool AddDataLock(Vb6DataLock dataLock)
        {
            try
            {
                // The insert counts as success only when it returns a value greater than zero.
                return (new DataLockTable(dataLock).AddToVeldaVio() > 0);
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public bool DoesUserOwnDataLock(string tableName, int rowId, int userId, string hardwareId)
        {
            try
            {
                // Do we have a lock record in the server for this row in this table?
                JDataLock currLock = VeldaVioDataManager.Instance().GetDataLock(tableName, rowId);
                // No lock row means nobody owns it, so this returns false rather than true.
                if (currLock == null)
                {
                    return false;
                }

                // If so lets see if it's ours
                return (currLock.UserId == userId && currLock.HardwareId == hardwareId);
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        // COM creation requires an empty default constructor
        public VeldaVioDataLock()
        {
        }

        public bool DeleteDataLock(int lockId)
        {
            try
            {
                // Only the Id is set, so the record is located by its lock id.
                return (new DataLockTable { Id = lockId }.DeleteFromVeldaVio() > 0);
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public bool DeleteDataLockForRowData(string tableName, int rowId, bool deleteForSpecificUser, int specificUserId)
        {
            try
            {
                DataLockTable dataLock;
                if (deleteForSpecificUser)
                {
                    dataLock = new DataLockTable
                    {
                        LockedTableName = tableName,
                        RowId = rowId,
                        UserId = specificUserId
                    };
                }
                else
                {
                    dataLock = new DataLockTable
                    {
                        LockedTableName = tableName,
                        RowId = rowId
                    };
                }

                // These column names pick which set fields the delete matches on.
                var deleteList = new List<string> { "TableName", "RowID" };
                if (deleteForSpecificUser) deleteList.Add("UserID");
                return (dataLock.DeleteFromVeldaVio(deleteList) > 0);
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public bool DeleteDataLocksForUser(int userId)
        {
            try
            {
                // Removes every lock this user holds across all tables and rows. It returns false
                // when the user held none.
                return new DataLockTable {UserId = userId}.DeleteFromVeldaVio(new List<string> {"UserID"}) >
                       0;
            }
            catch (System.Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        #endregion
    }

    /// <summary>
    /// This is the interface definition that contains all public methods
    /// that we wish to expose via COM/Automation
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("2D70F20D-2233-49D9-A2BB-1ECFC7BA7F83")]
    [ComVisible(true)]
    public interface IVeldaVioDataLock
    {
        bool LockData(string tableName, int rowId, int userId, string workstationName, string hardwareId, out bool alreadyLockedByUser);
        bool BreakLockandReLockData(string tableName, int rowId, int userId, string workstationName, string hardwareId, out bool alreadyLockedByUser);
        bool UnlockData(string tableName, int rowId);
        /// <summary>
        /// The parameter spelling differs from the class method. Callers through IDispatch bind by
        /// position, so this does not affect them.
        /// </summary>
        bool DoesUserOwnDataLock(string tableName, int rowId, int userid, string hardwareId);
        bool AddDataLock(Vb6DataLock dataLock);
        bool DeleteDataLock(int lockId);
        bool DeleteDataLockForRowData(string tableName, int rowId, bool deleteForSpecificUser, int specificUserId);
        bool DeleteDataLocksForUser(int userId);
    }


    /// <summary>
    /// This interface defines the items that our COM/Automation server will
    /// have to listen for (such as Custom Events).
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch), Guid("4EE2D64F-BFA4-43D7-B159-9AABFD4571F6"), ComVisible(true)]
    public interface IVeldaVioDataLockEvents
    {
        /// <summary>
        /// This DispId must stay 1 for COM clients already bound to this event to keep receiving
        /// it.
        /// </summary>
        [DispId(1)]
        void LockExists(Vb6DataLock dataLock, out bool breakLock);
    }
}
