/*
 * COM-visible contract for the audit task's settings: copy from another instance, load from and
 * save to a string, a save tag, comparison and one enable flag.
 */
using System.Runtime.InteropServices;

namespace Dalladex.WorkstationTaskSettings
{
    [Guid("BFCF750E-DC1C-44C7-8FB8-36ABAF117430")]
    [ComVisible(true)]
    public interface IVbAuditWsTaskSettings
    {
        void AssignObject(IVbAuditWsTaskSettings settings);
        void ReadObject(string buffer);
        string WriteObject();
        string GetSaveTag();
        bool IsSameAs(IVbAuditWsTaskSettings settings);
        bool EnableAuditTask { get; set; }
    }
}
