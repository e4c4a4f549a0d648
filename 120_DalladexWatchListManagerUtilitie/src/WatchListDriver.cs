using System;
using System.Reflection;
using SyneRa.Exceptions;
using SyneRa.Logging;

namespace Dalladex.WatchListManager.Utilities
{
    /// <summary>
    /// Class implementing base methods for all watch list drivers
    /// </summary>
    /// <typeparam name="TCs"></typeparam>
    /// <typeparam name="TSd"></typeparam>
    /// <typeparam name="TS"></typeparam>
    public abstract class WatchListDriver<TCs, TSd, TS> : IWatchListDriver<TCs, TSd, TS>
        where TCs : WatchListConnectionSettings, new()
        where TSd : WatchListSearchData, new()
        where TS : WatchListSetup<TCs, TSd, TS>, new()
    {
        /// <summary>
        /// Error message
        /// </summary>
        protected string ErrorMessage;

        /// <summary>
        /// Performs an actual check against the watch list
        /// </summary>
        /// <param name="settings">watch list setup</param>
        /// <param name="useRelaxedCheck">true if a relaxed check should be performed</param>
        /// <param name="showMatchingRecords">indicates whether the matching database records should be shown</param>
        public abstract WatchListResultCodes PerformWatchListCheck(TS settings, bool useRelaxedCheck, bool showMatchingRecords);

        /// <summary>
        /// executes the watch list check
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="useRelaxedCheck"></param>
        /// <param name="showMatchingRecords"></param>
        /// <param name="actionResults">outputs results</param>
        /// <param name="isDbResultCode">true if using database result code</param>
        public virtual void ExecuteWatchlistCheck(TS settings, bool useRelaxedCheck, bool showMatchingRecords, ActionResults actionResults, bool isDbResultCode)
        {
            using (new DalladexTracer(this, MethodBase.GetCurrentMethod().Name))
            { 
                try
                {
                    // A null setup returns at once. Both result codes and OnlineErrorMessage are
                    // left untouched, because the return also skips the copy at the end.
                    if (settings == null)
                    {
                        return;
                    }

                    DalladexFileLogger.Instance().Write("ExecuteWatchlistCheck: Search ", MessageType.ParameterValue);

                    // A message left from an earlier call on this driver does not reach this result.
                    ErrorMessage = string.Empty;

                    // The result goes only to the side chosen by isDbResultCode; the other side
                    // keeps its current value.
                    var resultCode = PerformWatchListCheck(settings, useRelaxedCheck, showMatchingRecords);

                    if (isDbResultCode)
                    {
                        actionResults.DatabaseResultCode = resultCode;
                    }
                    else
                    {
                        actionResults.OnlineResultCode = resultCode;
                    }
                }
                catch (Exception exception)
                {
                    // ErrorOccured is recorded before any rethrow, so the caller's results show
                    // the failure even when the exception propagates.
                    var rethrow = exception.HandleException();

                    ErrorMessage = exception.Message;

                    if (isDbResultCode)
                        actionResults.DatabaseResultCode = WatchListResultCodes.ErrorOccured;
                    else
                        actionResults.OnlineResultCode = WatchListResultCodes.ErrorOccured;

                    if (rethrow)
                        throw;

                }
                // This is reached after success or a swallowed exception. The message goes to the
                // side that was checked, as the result code does.
                if (isDbResultCode)
                    actionResults.DatabaseErrorMessage = ErrorMessage;
                else
                    actionResults.OnlineErrorMessage = ErrorMessage;
            }
        }
    }
}
