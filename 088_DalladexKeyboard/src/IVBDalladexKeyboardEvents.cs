/*
 * COM dispatch event interface through which the keyboard asks its container to move focus.
 */
using System.Runtime.InteropServices;

namespace Dalladex.Keyboard;

[Guid(VBDalladexKeyboard.EventsId)]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface IVBDalladexKeyboardEvents
{
	[DispId(1)]
	void MoveFocus(bool moveForward);
}
