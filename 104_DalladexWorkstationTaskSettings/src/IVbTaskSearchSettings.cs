/*
 * COM-visible contract for the search task's settings: three search behaviour flags, copying from
 * another instance, string load and save, a save tag and comparison.
 */
using System.Runtime.InteropServices;

namespace Dalladex.WorkstationTaskSettings
{
    [Guid("718096B5-158B-4136-84F3-EDBD6330CAD9")]
    [ComVisible(true)]
    public interface IVbTaskSearchSettings
    {
        void AssignObject(IVbTaskSearchSettings settings);
        void ReadObject(string buffer);
        string WriteObject();
        string GetSaveTag();
        bool IsSameAs(IVbTaskSearchSettings settings);

        bool SearchByFields { get; set; }
        bool ShowMultipleMatches { get; set; }
        bool SearchByList { get; set; }
    }
}
