/*
 * Lists the progress events a task can report: import, export, and device sync-settings steps with
 * their outcomes, cancellation, database upgrade, customer-data update, start, completion and
 * general error.
 */
namespace SyneRa.ProgressBar
{
    public enum ETaskActions
    {
        /// <summary>
        /// The values come from implicit numbering starting at 0, and the trailing comments copy
        /// those numbers. Inserting a member shifts every later value, so its comment goes stale.
        /// </summary>
        TaskStarted = 0,            //0
        ImportStarted,              //1
        RetrievingDataFromDevice,   //2
        ImportingLogEntries,        //3
        ImportDone,                 //4
        ImportFailed,               //5
        ExportStarted,              //6
        ExportingRecords,           //7
        UpdatingDevice,             //8
        ExportDone,                 //9
        ExportRecordFailed,         //10
        ProcessingRecord,           //11
        TaskCompleted,              //12
        GeneralError,               //13
        ValidateDevice,             //14
        UpdateSyncSettingsStarted,  //15
        SavingSyncSettingsOnDevice, //16
        UpdateSyncSettingsFinished, //17
        CancelTask,                 //18
        ExportCancelled,            //19
        ImportCancelled,            //20
        UpgradingDatabases,         //21
        UpdatingCustomerData        //22
    }
}
