/*
 * COM-visible contract for record preview options: whether a preview shows, whether it advances by
 * itself after a delay, and the delay's length, plus copy, string load and save, and comparison.
 */
using System.Runtime.InteropServices;

namespace Dalladex.WorkstationTaskSettings
{
    [ComVisible(true)]
    [Guid("DE5DD3CF-3078-485C-9C2D-49E5597B23AC")]
    public interface IVbRecordPreviewOptions
    {
        bool ShowRecordPreview { get; set; }
        bool AutoAdvanceAfterDelay { get; set; }
        int DelayLength { get; set; } 

        void AssignObject(IVbRecordPreviewOptions previewOptions);
        void ReadObject(string buffer);
        string WriteObject();
        bool IsSameAs(IVbRecordPreviewOptions previewOptions);
    }
}
