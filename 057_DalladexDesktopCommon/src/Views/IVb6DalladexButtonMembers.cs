/*
 * Dual COM interface for a button's state and appearance. All nine members carry fixed dispatch
 * ids, and ids 1 to 5 name the same members as in the card source combo box interface.
 */
using System.Runtime.InteropServices;
using stdole;

namespace Dalladex.Desktop.Common.Views
{
    [Guid("0c07d9e2-3604-45ab-a851-2ea1d2b2c99f")]
    public interface IVb6DalladexButtonMembers
    {
        [DispId(1)]
        bool Visible { get; set; }
        [DispId(2)]
        bool Enabled { get; set; }
        [DispId(3)]
        int ForegroundColor { get; set; }
        [DispId(4)]
        int BackgroundColor { get; set; }
        [DispId(5)]
        void Refresh();
        [DispId(6)]
        string Caption { get; set; }
        [DispId(7)]
        IFontDisp ControlFont { get; set; }
        [DispId(8)]
        bool Default { get; set; }
        [DispId(9)]
        bool Cancel { get; set; }
    }
}
