/*
 * COM interface exposing the keyboard control's visibility, enablement, OLE colors and font, plus
 * a refresh and a background picture offset by left and top.
 */
using System.Runtime.InteropServices;
using stdole;

namespace Dalladex.Keyboard;

[Guid(VBDalladexKeyboard.InterfaceId)]
public interface IVBDalladexKeyboardMembers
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
	IFontDisp ControlFont { get; set; }

	void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top);
}
