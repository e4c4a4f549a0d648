/*
 * Declares the callback shapes a keyboard key works with: a click handler taking a string value,
 * and functions supplied by the parent that pick background and foreground brushes from highlight,
 * importance and enabled state.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;

namespace Dalladex.Keyboard;

public delegate void ButtonClick(string val);

public delegate Brush GetParentBackgroundBrush(bool highlighted, bool useLessImportantButtonBackground);

public delegate Brush GetParentForegroundBrush(bool highlighted, bool isEnabled);

/// <summary>
/// Keys take their brush functions from the parent, switch case, show highlighting and report
/// clicks through OnButtonClick.
/// </summary>
interface IDalladexKey
{
	void SetParentForegroundBrush(GetParentForegroundBrush foregroundBrush);

	void SetParentBackgroundBrush(GetParentBackgroundBrush backgroundBrush);

	void SetUppercase(bool uppercase);

	void Highlight(bool highlighted);

	event ButtonClick OnButtonClick;
}
