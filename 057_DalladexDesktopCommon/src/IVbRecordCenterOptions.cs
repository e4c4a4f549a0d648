/*
 * COM-visible contract with a fixed GUID. It pairs an enable switch and four per-database
 * permission flags with methods to copy from or compare with another instance, write the options
 * to a string and read them back, and get a save tag.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Desktop.Common
{
    /// <summary>
    /// Exposes the task record center options for VB6.
    /// </summary>
    [Guid("A0CBB58B-BEBB-46D4-B204-A1053DD2EF7C")]
    [ComVisible(true)]
    public interface IVbRecordCenterOptions
    {
        void AssignObject(IVbRecordCenterOptions recordCenterOptions);
        void ReadObject(string buffer);
        string WriteObject();
        string GetSaveTag();
        bool IsSameAs(IVbRecordCenterOptions recordCenterOptions);

        bool EnableTaskRecordCenter { get; set; }
        bool AllowManagerCardSourceDb { get; set; }
        bool AllowManageHostDb { get; set; }
        bool AllowManageWatchListDb { get; set; }
        bool AllowManageBorrowerDb { get; set; }

        bool AreAnyDbsAllowed();
    }
}
