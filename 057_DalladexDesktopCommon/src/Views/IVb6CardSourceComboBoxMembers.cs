/*
 * Dual COM interface, the default since no InterfaceType is given, exposing the card source combo
 * box to a host. The first five members have fixed dispatch ids 1 to 5, matching the button
 * members, and the last three carry none.
 */
using System.Runtime.InteropServices;
using SyneRa;
using stdole;

namespace Dalladex.Desktop.Common.Views
{
    [Guid("b967b5f0-01b6-4cc7-ae64-3d298b6dd2bf")]
    public interface IVb6CardSourceComboBoxMembers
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
        void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top);
        void Initialize(string caption, TokenValueDictionary cardSources, int selectedCardSourceId, bool showPropertiesButton);
        void ShowPropertiesButton(bool show);
    }
}
