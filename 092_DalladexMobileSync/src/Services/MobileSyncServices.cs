using Dalladex.CardSource;
using Dalladex.Database;
using System.Data;

namespace Dalladex.MobileSync.Services
{
    /// <summary>
    /// Fills sourceRecords through the out parameter and reports the outcome as an error code
    /// instead of throwing.
    /// </summary>
    public delegate MobileSyncServices.ErrorCodes CollectRecordsDelegate(out TableRows sourceRecords, CardSourceSettings cardSourceSettings);
    public delegate IMapsToTable ConvertRecordDelegate(DataRow recordData, IMapsToTable mapsToTable);
    /// <summary>
    /// Given a record row and card source settings, returns the related customer row.
    /// </summary>
    public delegate DataRow GetCustomerRowDelegate(DataRow currentRow, CardSourceSettings cardSourceInfo);
}
