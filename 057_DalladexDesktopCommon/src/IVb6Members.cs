using System.Runtime.InteropServices;

namespace Dalladex.Desktop.Common
{
    /// <summary>
    /// The members every ActiveX control wrapper shows VB6, under the DispIds its members interface keeps for them.
    /// </summary>
    [ComVisible(true)]
    public interface IVb6Members
    {
        [DispId(1)]
        bool Visible { get; set; }

        [DispId(2)]
        bool Enabled { get; set; }

        [DispId(6)]
        void Refresh();
    }
}
