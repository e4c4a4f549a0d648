/*
 * Exposes server-side create, update, delete and sync of shared records to COM clients, guarding
 * each change with a per-record lock held on the server. The COM-visible VbServerTransactions
 * builds a fresh ServerTransactions on each begin call, forwards every later call to it, and
 * passes its events on to COM subscribers. ServerTransactions keeps the current record, its data
 * lock and two flags between calls. Callers begin a transaction first, then add, update, delete or
 * sync, and finally end it. Add, update and delete first check that the caller still owns the
 * lock; if not, they raise DataLockBrokeByAdmin and return false. Exceptions in either class go to
 * HandleException and come back as false.
 */
using System;
using System.Runtime.InteropServices;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.VeldaVio.DataLock;
using Dalladex.VeldaVio.Models;
using Dalladex.Licensing;

namespace Dalladex.VeldaVio.Transactions
{
    /// <summary>
    /// Event interface that COM clients sink; VbServerTransactions names it as its source, so
    /// events raised by the inner transaction reach the client through the dispatch ids below.
    /// </summary>
    [ComVisible(true)]
    [Guid("2006E8D3-11E8-4CA3-879A-DDCDF76F3C5E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVbServerTransactionEvents
    {
        [DispId(1)]
        void ResourceNotFound();
        [DispId(2)]
        void DataLockBrokeByAdmin();
        /// <summary>
        /// Raised when the record is already locked; the handler sets breakLock to ask for the lock
        /// to be broken.
        /// </summary>
        [DispId(3)]
        void LockExists(Vb6DataLock dataLock, out bool breakLock);
    }

    /// <summary>
    /// Dispatch interface through which COM clients call VbServerTransactions; each member returns
    /// false on any failure instead of throwing.
    /// </summary>
    [ComVisible(true)]
    [Guid("43E93558-08CB-4C82-B90A-3A2C806A157E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVbServerTransactions
    {
        bool BeginTransaction(IVeldaVioClass serverClass, int userId, bool isNewObject, out bool noObjectFound);
        bool BreakLockAndBeginTransaction(IVeldaVioClass serverClass, int userId, out bool noObjectFound);
        bool EndTransaction(int userId);
        bool OwnsLock(int userId);
        bool AddToServer(int userId);
        bool UpdateOnServer(int userId, out bool noObjectFound);
        bool DeleteFromServer(int userId, out bool noObjectFound);
        bool SyncWithServer(int userId, out bool noObjectFound);
    }

    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("D7AD74BC-E078-4E39-A607-B6ED65E9DA17")]
    [ComSourceInterfaces(typeof (IVbServerTransactionEvents))]
    public class VbServerTransactions : IVbServerTransactions
    {
        #region Member Variables

        /// <summary>
        /// Replaced on every BeginTransaction or BreakLockAndBeginTransaction call; stays null
        /// until one of them runs, so every other member returns false before that.
        /// </summary>
        private ServerTransactions _serverTransaction;

        #endregion Member Variables
        #region Event Declarations

        public event ServerTransactions.ResourceNotFoundHandler ResourceNotFound;
        public event ServerTransactions.DataLockBrokeByAdminHandler DataLockBrokeByAdmin;
        public event VeldaVioDataLock.LockExistsHandler LockExists;

        /// <summary>
        /// Creates the transaction and hands its events on to this class's COM subscribers.
        /// </summary>
        private ServerTransactions CreateServerTransaction()
        {
            var serverTransaction = new ServerTransactions();
            // Each handler tests the COM event for null before raising it, so an inner event with
            // no COM subscriber does nothing.
            serverTransaction.ResourceNotFound += () => { if (ResourceNotFound != null) ResourceNotFound(); };
            serverTransaction.DataLockBrokeByAdmin += () => { if (DataLockBrokeByAdmin != null) DataLockBrokeByAdmin(); };
            serverTransaction.LockExists += (IDataLock dataLock, out bool breakLock) =>
            {
                // An out parameter must be assigned on every path, so it defaults to not breaking
                // the lock when no COM client listens. The cast assumes the lock passed up is a
                // Vb6DataLock.
                breakLock = false;
                if (LockExists != null) LockExists((Vb6DataLock)dataLock, out breakLock);
            };
            return serverTransaction;
        }

        #endregion Event Declarations

        public bool BeginTransaction(IVeldaVioClass serverClass, int userId, bool isNewObject, out bool noObjectFound)
        {
            noObjectFound = false;
            try
            {
                // A fresh inner transaction, with its own event wiring, replaces whatever the
                // field held before.
                _serverTransaction = CreateServerTransaction();
                return _serverTransaction.BeginTransaction(serverClass, userId, isNewObject, out noObjectFound);
            }
            catch (Exception ex)
            {
                // Any exception thrown while creating or starting the transaction is handled here,
                // and noObjectFound keeps the false it was given above.
                ex.HandleException();
                return false;
            }
        }

        public bool BreakLockAndBeginTransaction(IVeldaVioClass serverClass, int userId, out bool noObjectFound)
        {
            noObjectFound = false;
            try
            {
                _serverTransaction = CreateServerTransaction();
                return _serverTransaction.BreakLockAndBeginTransaction(serverClass, userId, out noObjectFound);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public bool EndTransaction(int userId)
        {
            try
            {
                // Without a prior begin call there is no transaction, so the call reports false
                // without touching the server. The same guard appears in each method below.
                if (_serverTransaction == null)
                    return false;
                return _serverTransaction.EndTransaction(userId);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public bool OwnsLock(int userId)
        {
            try
            {
                if (_serverTransaction == null)
                    return false;
                return _serverTransaction.OwnsLock(userId);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public bool AddToServer(int userId)
        {
            try
            {
                if (_serverTransaction == null)
                    return false;
                return _serverTransaction.AddToServer(userId);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public bool UpdateOnServer(int userId, out bool noObjectFound)
        {
            noObjectFound = false;
            try
            {
                if (_serverTransaction == null)
                    return false;
                return _serverTransaction.UpdateOnServer(userId, out noObjectFound);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public bool DeleteFromServer(int userId, out bool noObjectFound)
        {
            noObjectFound = false;
            try
            {
                if (_serverTransaction == null)
                    return false;
                return _serverTransaction.DeleteFromServer(userId, out noObjectFound);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public bool SyncWithServer(int userId, out bool noObjectFound)
        {
            noObjectFound = false;
            try
            {
                if (_serverTransaction == null)
                    return false;
                return _serverTransaction.SyncWithServer(userId, out noObjectFound);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }
    }

    public class ServerTransactions
    {
        #region BeginTransaction

        /// <summary>
        /// Fills in this machine's name and hardware id, which the lock records as the holder.
        /// </summary>
        public bool BeginTransaction(IVeldaVioClass serverClass, int userId, bool isNewObject, out bool noObjectFound)
        {
            return BeginTransaction(serverClass, userId, Environment.MachineName, HardwareInfo.GetHardwareId(),
                isNewObject, out noObjectFound);
        }

        public bool BeginTransaction(IVeldaVioClass serverClass, int userId, string workstationName,
            string hardwareId, bool isNewObject, out bool noObjectFound)
        {
            noObjectFound = false;
            try
            {
                // When the licence does not allow this feature, or the data manager is file based,
                // no lock is taken. The object is kept and the flag is cleared, so OwnsLock later
                // reports true and EndTransaction only resets state.
                if (Features.Instance().AllowVeldaVio() == false ||
                    VeldaVioDataManager.Instance().IsFileBased())
                {
                    _serverObject = serverClass;
                    _lockObjectOnServer = false;
                    return true;
                }
                // A record still held by this instance is ended first, which releases its lock
                // when this instance owns it, before the new record is locked.
                if (_serverObject != null)
                    EndTransaction(userId, hardwareId);
                // New objects are neither locked nor refreshed from the server. For example,
                // isNewObject true gives locked true and a return of true, with no server read.
                _lockObjectOnServer = !isNewObject;
                var locked = false;
                if (_lockObjectOnServer)
                {
                    // The old lock's handler is detached before the field is replaced, so the
                    // discarded lock no longer calls ResourceLocked.
                    if (_dataLock != null) _dataLock.LockExists -= ResourceLocked;
                    _dataLock = new VeldaVioDataLock();
                    _dataLock.LockExists += ResourceLocked;
                    // LockData may raise LockExists, which goes through ResourceLocked to the
                    // subscribers. It sets _lockedInAnotherCall when the lock is already held at a
                    // higher level. Convert.ToInt32 throws on an id that does not fit an int, and
                    // the catch then returns false.
                    locked = _dataLock.LockData(serverClass.GetLockTableName(), Convert.ToInt32(serverClass.Id), userId,
                        workstationName, hardwareId, out _lockedInAnotherCall);
                }
                else
                {
                    locked = true;
                }
                if (locked)
                {
                    _serverObject = serverClass;
                    if (_lockObjectOnServer)
                    {
                        // After locking, the local copy is reloaded from the server. If that
                        // fails, ResourceNotFound is raised and false is returned, but the lock
                        // taken above stays in place and _serverObject stays set until
                        // EndTransaction.
                        noObjectFound = !_serverObject.GetLatestCopyFromServer();
                        if (noObjectFound)
                        {
                            if (ResourceNotFound != null)
                                ResourceNotFound();
                            return false;
                        }
                        return true;
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        #endregion BeginTransaction
        #region BreakLockAndBeginTransaction

        /// <summary>
        /// Same as BeginTransaction for an existing object, except that any existing lock is broken
        /// and taken over instead of raising LockExists.
        /// </summary>
        public bool BreakLockAndBeginTransaction(IVeldaVioClass serverClass, int userId, out bool noObjectFound)
        {
            return BreakLockAndBeginTransaction(serverClass, userId, Environment.MachineName, HardwareInfo.GetHardwareId(),
                out noObjectFound);
        }

        public bool BreakLockAndBeginTransaction(IVeldaVioClass serverClass, int userId, string workstationName,
            string hardwareId, out bool noObjectFound)
        {
            noObjectFound = false;
            try
            {
                if (Features.Instance().AllowVeldaVio() == false || VeldaVioDataManager.Instance().IsFileBased())
                {
                    _serverObject = serverClass;
                    _lockObjectOnServer = false;
                    return true;
                }
                if (_serverObject != null)
                    EndTransaction(userId, hardwareId);
                // Always true here, so the else branch below never runs on this path.
                _lockObjectOnServer = true;
                var locked = false;
                if (_lockObjectOnServer)
                {
                    // The new lock has no LockExists handler attached, and the previous lock's
                    // handler is not detached here.
                    _dataLock = new VeldaVioDataLock();
                    locked = _dataLock.BreakLockandReLockData(serverClass.GetLockTableName(), Convert.ToInt32(serverClass.Id), userId,
                        workstationName, hardwareId, out _lockedInAnotherCall);
                }
                else
                {
                    locked = true;
                }
                if (locked)
                {
                    _serverObject = serverClass;
                    if (_lockObjectOnServer)
                    {
                        noObjectFound = !_serverObject.GetLatestCopyFromServer();
                        if (noObjectFound)
                        {
                            if (ResourceNotFound != null)
                                ResourceNotFound();
                            return false;
                        }
                        return true;
                    }
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        #endregion BreakLockAndBeginTransaction
        #region EndTransaction

        public bool EndTransaction(int userId)
        {
            return EndTransaction(userId, HardwareInfo.GetHardwareId());
        }

        public bool EndTransaction(int userId, string hardwareId)
        {
            try
            {
                // In unlocked mode there is nothing on the server to release, so the state is
                // reset and the call succeeds.
                if (_lockObjectOnServer == false)
                {
                    _serverObject = null;
                    _lockedInAnotherCall = false;
                    _lockObjectOnServer = false;
                    return true;
                }
                if (_serverObject == null)
                    return false; // If there is nothing to end here, we know that none of the values were set in the constructor;
                // This is the lock this instance took itself. It is released only if this user and
                // hardware id still own it; if someone else now holds it, true is returned and
                // their lock is left alone. On this path the fields are not reset.
                if (_lockedInAnotherCall == false)
                {
                    if (OwnsLock(userId, hardwareId))
                        return _dataLock.UnlockData(_serverObject.GetLockTableName(),
                            Convert.ToInt32(_serverObject.Id));
                    return true;
                }
                // If _lockedInAnotherCall == true, we know the lock is stored at a higher level and hasn't been deleted, so don't go deleted it
                _serverObject = null;
                _lockedInAnotherCall = false;
                _lockObjectOnServer = false;
                return false;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        #endregion EndTransaction
        #region OwnsLock

        /// <summary>
        /// Checks ownership against this machine's hardware id, which may differ from a hardwareId
        /// passed to the longer BeginTransaction overload.
        /// </summary>
        public bool OwnsLock(int userId)
        {
            return OwnsLock(userId, HardwareInfo.GetHardwareId());
        }

        public bool OwnsLock(int userId, string hardwareId)
        {
            try
            {
                if (_serverObject == null)
                    return false; // If there is nothing to check here, we know that none of the values were set in the constructor
                if (_lockObjectOnServer == false)
                    return true; //No data lock is needed for this action, so the caller owns the lock
                // The lock itself is asked whether this user and hardware id still hold it, so a
                // lock broken by another party since BeginTransaction shows up here as false.
                return _dataLock.DoesUserOwnDataLock(_serverObject.GetLockTableName(), Convert.ToInt32(_serverObject.Id),
                    userId, hardwareId);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        #endregion OwnsLock
        #region Add/Update/Delete/Sync

        public bool AddToServer(int userId)
        {
            try
            {
                // Add, update and sync check ownership through the one-argument OwnsLock, so they
                // always use this machine's hardware id. New objects, or unlocked mode, make
                // OwnsLock true without a server check.
                if (_serverObject == null)
                    return false; // If there is nothing to sync here, we know that none of the values were set in the constructor
                // We don't need to check object existance before adding it
                if (OwnsLock(userId))
                    return _serverObject.AddToServer();
                // Losing the lock is reported as broken by an admin whatever the actual cause, and
                // no server change is made.
                if (DataLockBrokeByAdmin != null)
                    DataLockBrokeByAdmin();
                return false;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public bool UpdateOnServer(int userId, out bool noObjectFound)
        {
            noObjectFound = false;
            try
            {
                if (_serverObject == null)
                    return false; // If there is nothing to update here, we know that none of the values were set in the constructor
                if (OwnsLock(userId) == false)
                {
                    if (DataLockBrokeByAdmin != null)
                        DataLockBrokeByAdmin();
                    return false;
                }
                // Existence is checked only after ownership is confirmed. A missing record gives
                // false with noObjectFound true, and no event is raised, unlike in
                // BeginTransaction.
                noObjectFound = !_serverObject.DoesItemExistOnServer();
                if (noObjectFound == false)
                    return _serverObject.UpdateOnServer();
                return false;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public bool DeleteFromServer(int userId, out bool noObjectFound)
        {
            return DeleteFromServer(userId, HardwareInfo.GetHardwareId(), out noObjectFound);
        }

        /// <summary>
        /// This overload lets the caller name the hardware id that the ownership check uses.
        /// </summary>
        public bool DeleteFromServer(int userId, string hardwareId, out bool noObjectFound)
        {
            noObjectFound = false;
            try
            {
                if (_serverObject == null)
                    return false; // If there is nothing to delete here, we know that none of the values were set in the constructor
                if (OwnsLock(userId, hardwareId) == false)
                {
                    if (DataLockBrokeByAdmin != null)
                        DataLockBrokeByAdmin();
                    return false;
                }
                noObjectFound = !_serverObject.DoesItemExistOnServer();
                if (noObjectFound == false)
                    return _serverObject.DeleteFromServer();
                return false;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public bool SyncWithServer(int userId, out bool noObjectFound)
        {
            noObjectFound = false;
            try
            {
                if (_serverObject == null)
                    return false; // If there is nothing to sync here, we know that none of the values were set in the constructor
                // An update is tried first. If it fails, for example because the lock was lost
                // (which also raises DataLockBrokeByAdmin), the local copy is reloaded from the
                // server instead, so local changes are replaced by the server's version.
                if (UpdateOnServer(userId, out noObjectFound)) return true;
                // In unlocked mode a failed update is final; no reload is attempted.
                if (_lockObjectOnServer == false) return false; // If we don't own the lock, then the sync will fail
                noObjectFound = !_serverObject.DoesItemExistOnServer();
                if (noObjectFound)
                    return false;
                // The result of the reload becomes the result of the sync, so true here means the
                // server copy won, not that local changes were saved.
                return _serverObject.GetLatestCopyFromServer();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        #endregion Add/Update/Delete/Sync
        #region Events and Event Handlers

        /// <summary>
        /// Passes the lock's question up to LockExists subscribers and returns their breakLock
        /// choice. The COM wrapper always attaches a subscriber.
        /// </summary>
        private void ResourceLocked(IDataLock dataLock, out bool breakLock)
        {
            LockExists(dataLock, out breakLock);
        }

        #endregion Events and Event Handlers
        #region Member Variables        

        private VeldaVioDataLock _dataLock; //The data lock stored on the server that stores the lock             
        private IVeldaVioClass _serverObject; //The object on the server that needs locking/sync acting on
        private bool _lockedInAnotherCall; //Lock was done at a higher level, so don't unlock at a lower level
        /// <summary>
        /// False for new objects and in unlocked mode. While it is false, OwnsLock returns true and
        /// EndTransaction only clears fields.
        /// </summary>
        private bool _lockObjectOnServer; //The object needs to be synched to the server                 

        #endregion Member Variables
        #region Event Declarations

        public delegate void ResourceNotFoundHandler();

        public delegate void DataLockBrokeByAdminHandler();

        /// <summary>
        /// Same shape as the data lock's own handler, so a subscriber's breakLock answer passes
        /// straight back to the lock.
        /// </summary>
        public delegate void LockExistsHandler(IDataLock dataLock, out bool breakLock);

        public event ResourceNotFoundHandler ResourceNotFound;
        public event DataLockBrokeByAdminHandler DataLockBrokeByAdmin;
        public event LockExistsHandler LockExists;

        #endregion Event Declarations
    }
}
