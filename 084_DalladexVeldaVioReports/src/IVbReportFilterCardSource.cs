/*
 * Declares a COM-visible card source filter made of a LogChoiceCardSources option, a VbStringList
 * of card sources and an AllowOverride flag, plus copy and string read/write methods.
 */
using System;
using System.Runtime.InteropServices;
using Dalladex.Database;

namespace Dalladex.VeldaVio.Reports
{
    [Guid("4EB2D45F-07E2-48C9-9A6B-A1FCEBF85BE1")]
    [ComVisible(true)]
    public interface IVbReportFilterCardSource
    {
        #region PROPERTIES
        ReportFilterCardSources.LogChoiceCardSources CardSourceOption {get; set;}
        SyneRa.VbStringList CardSourceList { get; set; }
        bool AllowOverride { get; set; }
        #endregion

        void AssignObject(IVbReportFilterCardSource cardSourceFilter);
        void ReadObject(string buffer);
        string WriteObject();
        /// <summary>
        /// IsSameAs takes the concrete VbReportFilterCardSource class, while AssignObject accepts
        /// the interface type.
        /// </summary>
        bool IsSameAs(VbReportFilterCardSource cardSourceFilter);
        void AddCardSourceToSelection(int id);
        void SynchronizeSelection(SyneRa.VbStringList idList);
    }
}
