/*
 * COM-visible contract for the check-out and return task settings: copy from another instance,
 * load from and save to a string, a save tag, comparison, and one enable flag for each task.
 */
using System.Runtime.InteropServices;

namespace Dalladex.WorkstationTaskSettings
{
    [Guid("7B4CB756-2B9D-418A-9349-B12B6EFF75E2")]
    [ComVisible(true)]
    public interface IVbCheckOutReturnWsTaskSettings
    {
        void AssignObject(IVbCheckOutReturnWsTaskSettings settings);
        void ReadObject(string buffer);
        string WriteObject();
        string GetSaveTag();
        bool IsSameAs(IVbCheckOutReturnWsTaskSettings settings);
        bool EnableCheckOutTask { get; set; }
        bool EnableReturnTask { get; set; }
    }
}
