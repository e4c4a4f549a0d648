// Stands in for WPF and its WinForms host (ElementHost, WPF key events, the colour types of the settings control and the
// part of SettingsExpanderControl that its XAML generates), which do not run under Mono: the tests compile 094's
// ActiveX control and its WPF control against it, and 046's list control against the double in 046's folder.
using System;
using Dalladex.CategoryExpander;

namespace Dalladex.ProgramSettings.Ui
{
    public class ElementHost : System.Windows.Forms.Control { public object Child { get; set; } }

    public enum Key { None, Tab }
    public class KeyEventArgs : EventArgs { public Key Key { get; set; } public bool Handled { get; set; } }
    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public static class Color
    {
        public static CategoryExpander.Color FromRgb(byte r, byte g, byte b) => CategoryExpander.Color.FromArgb(255, r, g, b);
    }

    public class SolidColorBrush : CategoryExpander.SolidColorBrush
    {
        public SolidColorBrush(CategoryExpander.Color color) : base(color) { }
    }
}

namespace Dalladex.ProgramSettings.Ui.Views
{
    public partial class SettingsExpanderControl
    {
        internal CategoryExpanderListControl SettingsExpanderList;
        public object Background { get; set; }
        public event KeyEventHandler KeyDown;

        private void InitializeComponent()
        {
            SettingsExpanderList = new CategoryExpanderListControl();
            SettingsExpanderList.OnCategoryChangedEvent += SettingsExpanderListOnCategoryChangedEvent;
        }
    }
}
