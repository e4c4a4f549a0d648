/*
 * COM-visible contract for visit list task settings; the shown implementation keeps them in a
 * VisitListSettings object and loads and saves them as XML through it.
 */
using System.Runtime.InteropServices;

namespace Dalladex.WorkstationTaskSettings
{
    [Guid("F110AE17-4090-4132-A119-198F0A29E60C")]
    [ComVisible(true)]
    public interface IVbVisitListSettings
    {
        bool EnableTaskVisitList { get; set; }
        bool ShowForAllCardSources { get; set; }
        bool ShowForAllLocations { get; set; }
        void AssignObject(IVbVisitListSettings settings);
        void ReadObject(string buffer);
        string WriteObject();
        bool IsSameAs(IVbVisitListSettings settings);
    }
}
