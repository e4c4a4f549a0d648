/*
 * Names the two sync directions; the controller's task switches and cancel-confirmation wording
 * branch on it.
 */
namespace Dalladex.MobileSync.Controllers
{
    public enum ESyncStatusDialogTask
    {
        ExportDataToDevice = 0,
        ImportDataFromDevice = 1
    }
}
