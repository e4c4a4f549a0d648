// Stands in for WPF (the controls, layout values, brushes and mouse events that 046's code names, and the parts of its
// two controls that their XAML generates), which does not run under Mono: the tests compile 046's controls against it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalladex.CategoryExpander
{
    /// <summary>
    /// Layout enums exist so the controls compile; nothing in the double reads them.
    /// </summary>
    public enum GridUnitType { Auto, Pixel, Star }
    public enum TextWrapping { NoWrap, Wrap }
    public enum HorizontalAlignment { Left, Center, Right, Stretch }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }

    /// <summary>
    /// GridLength and Thickness drop their arguments, so layout values are accepted but not
    /// recorded.
    /// </summary>
    public struct GridLength { public GridLength(double value, GridUnitType type) { } }
    public struct Thickness { public Thickness(double uniformLength) { } }
    /// <summary>
    /// Row heights are stored but not read by any helper here.
    /// </summary>
    public class RowDefinition { public GridLength Height { get; set; } }

    /// <summary>
    /// Handled can be set by handlers, but nothing in the double checks it.
    /// </summary>
    public class RoutedEventArgs : EventArgs { public bool Handled { get; set; } }
    public class MouseButtonEventArgs : RoutedEventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public struct Color
    {
        public byte A, R, G, B;
        /// <summary>
        /// Keeps all four channels for SolidColorBrush to format its name.
        /// </summary>
        public static Color FromArgb(byte a, byte r, byte g, byte b) => new Color { A = a, R = r, G = g, B = b };
    }

    public class Brush
    {
        public string Name { get; set; }
        public override string ToString() => Name;
    }

    public class SolidColorBrush : Brush
    {
        /// <summary>
        /// Names the brush #AARRGGBB in hex; FromArgb(255, 30, 144, 255) gives "#FF1E90FF".
        /// </summary>
        public SolidColorBrush(Color color) { Name = $"#{color.A:X2}{color.R:X2}{color.G:X2}{color.B:X2}"; }
    }

    public static class Brushes
    {
        /// <summary>
        /// Shared instances, so Shown can test for Brushes.Red by reference.
        /// </summary>
        public static readonly Brush Transparent = new Brush { Name = "Transparent" }, Red = new Brush { Name = "Red" },
            White = new Brush { Name = "White" }, Black = new Brush { Name = "Black" };
    }

    /// <summary>
    /// Keeps the string as given, so "#1E90FF" stays six digits. Shown's selection mark matches
    /// only this form, not SolidColorBrush's eight-digit name.
    /// </summary>
    public class BrushConverter { public object ConvertFromString(string value) => new Brush { Name = value }; }

    public class FontWeight { }
    /// <summary>
    /// A class rather than an enum, so Normal and Bold are two distinct objects compared by
    /// reference.
    /// </summary>
    public static class FontWeights { public static readonly FontWeight Normal = new FontWeight(), Bold = new FontWeight(); }

    public class FrameworkElement
    {
        public double Height { get; set; }
        public double Width { get; set; }
        public object Tag { get; set; }
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
        public Brush Background { get; set; }
        public Brush Foreground { get; set; }
        /// <summary>
        /// A plain settable property, so a test can put the mouse over an element by assignment.
        /// </summary>
        public bool IsMouseOver { get; set; }
        public bool IsKeyboardFocusWithin { get; set; }
        /// <summary>
        /// Returns true, the value of the assignment, and marks focus as within the element.
        /// </summary>
        public bool Focus() => IsKeyboardFocusWithin = true;
    }

    public class UserControl : FrameworkElement { public Thickness BorderThickness { get; set; } }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
        public double FontSize { get; set; }
        public Thickness Padding { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public FontWeight FontWeight { get; set; }
        /// <summary>
        /// Raised only by Click.
        /// </summary>
        public event MouseButtonEventHandler MouseUp;
        /// <summary>The user clicks the text.</summary>
        public void Click() => MouseUp?.Invoke(this, new MouseButtonEventArgs());
    }

    public class Grid : FrameworkElement
    {
        /// <summary>
        /// The helpers below cast every child, so a child of another type makes them throw
        /// InvalidCastException.
        /// </summary>
        public List<RowDefinition> RowDefinitions { get; } = new List<RowDefinition>();
        public List<FrameworkElement> Children { get; } = new List<FrameworkElement>();
        /// <summary>
        /// Cell placement is dropped; only the order of Children decides the order Shown lists.
        /// </summary>
        public static void SetColumn(FrameworkElement element, int column) { }
        public static void SetRow(FrameworkElement element, int row) { }
    }

    /// <summary>Raises Expanded when IsExpanded turns true, as WPF's Expander does.</summary>
    public class Expander : FrameworkElement
    {
        private bool _isExpanded;
        public event RoutedEventHandler Expanded;
        /// <summary>
        /// Raised only by Click, standing in for a press on the header.
        /// </summary>
        public event MouseButtonEventHandler PreviewMouseDown;

        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                // True only on a change from closed to open, so reopening an open group raises
                // nothing.
                var opened = value && !_isExpanded;
                _isExpanded = value;
                if (opened) Expanded?.Invoke(this, new RoutedEventArgs());
            }
        }

        /// <summary>The user clicks the header.</summary>
        public void Click() => PreviewMouseDown?.Invoke(this, new MouseButtonEventArgs());
    }

    public partial class CategoryExpanderGroupControl
    {
        /// <summary>
        /// InitializeComponent creates these three parts and subscribes the control's own
        /// ExpanderExpanded and GroupExpanderPreviewMouseDown handlers.
        /// </summary>
        internal Expander GroupExpander;
        internal Grid ExpanderGrid;
        internal TextBlock HeaderTextBlock;

        /// <summary>
        /// Setting IsExpanded true or calling GroupExpander.Click therefore reaches the control's
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            GroupExpander = new Expander();
            ExpanderGrid = new Grid();
            HeaderTextBlock = new TextBlock();
            GroupExpander.Expanded += ExpanderExpanded;
            GroupExpander.PreviewMouseDown += GroupExpanderPreviewMouseDown;
        }

        /// <summary>
        /// Every child of the grid is taken to be a category text block.
        /// </summary>
        internal IEnumerable<TextBlock> Categories => ExpanderGrid.Children.Cast<TextBlock>();
        /// <summary>
        /// With a duplicated caption the first match wins; when none matches, First throws
        /// InvalidOperationException.
        /// </summary>
        internal TextBlock Category(string caption) => Categories.First(textBlock => textBlock.Text == caption);
    }

    public partial class CategoryExpanderListControl
    {
        /// <summary>
        /// Shown renders the list as text. An open group "A" whose category "x" is selected and
        /// whose category "y" is in error reads "A+: x*, y!".
        /// </summary>
        internal Grid ExpanderListGrid;

        private void InitializeComponent() { ExpanderListGrid = new Grid(); }

        /// <summary>
        /// Every child of the list grid is taken to be a group control.
        /// </summary>
        internal IEnumerable<CategoryExpanderGroupControl> Groups => ExpanderListGrid.Children.Cast<CategoryExpanderGroupControl>();
        /// <summary>
        /// With a duplicated header the first group wins; when none matches, First throws
        /// InvalidOperationException.
        /// </summary>
        internal CategoryExpanderGroupControl Group(string header) => Groups.First(group => group.HeaderTextBlock.Text == header);

        /// <summary>What the list shows: each group, "+" when open, with its categories, "*" on the selected one and "!"
        /// on those marked in error.</summary>
        internal string Shown => string.Join(" | ", Groups.Select(group => group.HeaderTextBlock.Text + (group.IsExpanded ? "+" : "") +
            (group.GroupExpander.Foreground == Brushes.Red ? "!" : "") + ": " + string.Join(", ", group.Categories.Select(c =>
                c.Text + (c.Background?.Name == "#1E90FF" ? "*" : "") + (c.Foreground == Brushes.Red ? "!" : "")))));
    }
}
