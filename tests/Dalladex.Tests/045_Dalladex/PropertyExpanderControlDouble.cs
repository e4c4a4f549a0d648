// Stands in for WPF (the expanders, text blocks, brushes and user-control localization that 045's category navigator
// uses, and the part of PropertyExpanderControl that its XAML generates), which does not run under Mono: the tests
// compile 045's control and captions against it. InitializeComponent reads 045's own XAML, as the BAML loader would.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Dalladex.CardSource.Ui
{
    /// <summary>
    /// Collapsed is the value the tests expect for rows that a product hides.
    /// </summary>
    public enum Visibility { Visible, Hidden, Collapsed }

    public class RoutedEventArgs { }

    public class MouseButtonEventArgs : RoutedEventArgs { }

    public enum FontWeight { Normal, Bold }

    /// <summary>
    /// Constants of an enum, so FontWeights.Bold compares equal by value in Assert.Equal.
    /// </summary>
    public static class FontWeights
    {
        public const FontWeight Normal = FontWeight.Normal, Bold = FontWeight.Bold;
    }

    /// <summary>
    /// A brush keeps only a color string. Named brushes are compared by reference; converted ones
    /// are compared by this string.
    /// </summary>
    public class Brush
    {
        public Brush(string color) => Color = color;
        public string Color { get; }
    }

    public static class Brushes
    {
        /// <summary>
        /// Shared instances, so code that assigns Brushes.Red hands out the very object that
        /// Assert.Same expects.
        /// </summary>
        public static readonly Brush Red = new Brush("Red"), Black = new Brush("Black"), White = new Brush("White"), Transparent = new Brush("Transparent");
    }

    public class BrushConverter
    {
        /// <summary>
        /// Each call makes a new brush that keeps the string as given, such as "#1E90FF".
        /// </summary>
        public object ConvertFromString(string value) => new Brush(value);
    }

    public interface IVb6CompatWpfControl
    {
        bool DoesFirstControlHaveFocus();
        bool DoesLastControlHaveFocus();
    }

    public class UiElement
    {
        public object Tag { get; set; }
        public Visibility Visibility { get; set; }
        public Brush Foreground { get; set; }
        public bool IsKeyboardFocusWithin { get; set; }
        /// <summary>
        /// Returns true, the value of the assignment, and marks focus as within the element.
        /// </summary>
        public bool Focus() => IsKeyboardFocusWithin = true;
    }

    public class UserControl : UiElement { }

    public class TextBlock : UiElement
    {
        public string Text { get; set; }
        public Brush Background { get; set; }
        public FontWeight FontWeight { get; set; }
        public event Action<object, MouseButtonEventArgs> MouseUp;
        /// <summary>
        /// Invokes the handlers only when any are attached.
        /// </summary>
        public void Click() => MouseUp?.Invoke(this, new MouseButtonEventArgs());
    }

    public class Expander : UiElement
    {
        private bool _isExpanded;
        public object Header { get; set; }
        public event Action<object, RoutedEventArgs> Expanded;

        /// <summary>As in WPF, opening the expander raises Expanded.</summary>
        public bool IsExpanded
        {
            get => _isExpanded;
            set
            {
                // True only on a change from closed to open; setting true again, or setting false,
                // raises nothing.
                var opened = value && !_isExpanded;
                _isExpanded = value;
                if (opened)
                    Expanded?.Invoke(this, new RoutedEventArgs());
            }
        }
    }

    public static class UiLocalizationUtilities
    {
        /// <summary>
        /// Forwards to the program's real localization utilities, so captions are the actual
        /// translated text.
        /// </summary>
        public static string Translate(string text, params string[] values) => Dalladex.UiLocalization.UiLocalizationUtilities.Translate(text, values);
        /// <summary>
        /// Does nothing, so captions come only from the control's own code.
        /// </summary>
        public static void LocalizeUserControl(UserControl control) { }
    }

    public partial class PropertyExpanderControl
    {
        /// <summary>
        /// InitializeComponent fills these fields by reflection. It first walks up from the base
        /// directory until it finds 045_Dalladex/src. For each XAML element with an x:Name, it
        /// creates an instance of the type of the same local name in this namespace and stores it
        /// in the field of that name. It then subscribes each event that an attribute names to the
        /// method of the attribute's value. An element type missing from this namespace or a name
        /// with no field makes it throw.
        /// </summary>
        internal Expander ExpanderGeneral, ExpanderDatabase, ExpanderDesign, ExpanderTasks;
        internal TextBlock TextBlockGroupId, TextBlockDatabase, TextBlockSearchSettings, TextBlockLogFields, TextBlockDesign,
            TextBlockPrinting, TextBlockPreRegistration, TextBlockRegistration, TextBlockSignIn, TextBlockSignOut,
            TextBlockLibraryCheckOut, TextBlockCheckIn, TextBlockCheckOut, TextBlockAudit, TextBlockDepreciation, TextBlockInventoryScan;

        /// <summary>Builds each named element of the XAML and wires the handlers its attributes name.</summary>
        private void InitializeComponent()
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "045_Dalladex", "src")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            var xaml = Path.Combine(root, "045_Dalladex/src/Dalladex/CardSource/Ui/PropertyExpanderControl.xaml");
            foreach (var element in XDocument.Load(xaml).Descendants().Where(e => e.Attribute(x + "Name") != null))
            {
                var item = Activator.CreateInstance(Type.GetType(GetType().Namespace + "." + element.Name.LocalName));
                GetType().GetField(element.Attribute(x + "Name").Value, all).SetValue(this, item);
                foreach (var attribute in element.Attributes().Where(a => item.GetType().GetEvent(a.Name.LocalName) != null))
                {
                    var handler = item.GetType().GetEvent(attribute.Name.LocalName);
                    handler.AddEventHandler(item, Delegate.CreateDelegate(handler.EventHandlerType, this, attribute.Value));
                }
            }
        }
    }
}
