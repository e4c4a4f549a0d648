// Stands in for WPF (the keys' user controls, buttons, labels, brushes, bitmap images and the parts of the keyboard
// that its XAML generates), for WindowsFormsIntegration's ElementHost and for SendKeys, none of which runs under Mono:
// the tests compile 088's own keyboard, keys and ActiveX host against it. 088 names WPF types both by using and in
// full (System.Windows...), so the stand-ins live in Dalladex.Keyboard and Dalladex.Keyboard.System, which those names
// reach first. InitializeComponent reads 088's own XAML, as the BAML loader would; a bitmap image reads the picture
// that its pack URI names from Dalladex.Keyboard.dll's resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Xml.Linq;

namespace Dalladex.Keyboard
{
    /// <summary>
    /// Deriving from the Brush that System.Windows.Media reaches in this namespace lets a brush
    /// named by either path be used where the other is expected.
    /// </summary>
    public class Brush : System.Windows.Media.Brush { }

    public class SolidColorBrush : Brush
    {
        public SolidColorBrush(Color color) => Color = color;
        public Color Color { get; }
    }

    public struct Color
    {
        public byte R, G, B;
        public static Color FromRgb(byte r, byte g, byte b) => new Color { R = r, G = g, B = b };
    }

    public interface IVb6CompatWpfControl
    {
        bool DoesFirstControlHaveFocus();
        bool DoesLastControlHaveFocus();
    }

    public class ChildChangedEventArgs : EventArgs { }

    /// <summary>
    /// The global:: prefix is needed because, inside Dalladex.Keyboard, the plain name System first
    /// reaches Dalladex.Keyboard.System.
    /// </summary>
    public class ElementHost : global::System.Windows.Forms.Control
    {
        public object Child { get; set; }
        public event EventHandler<ChildChangedEventArgs> ChildChanged;
    }

    /// <summary>What the keys send, in SendKeys' syntax.</summary>
    public static class WindowsKeyboard
    {
        /// <summary>
        /// Each Send appends its string, so the list holds every key sequence from all keyboards,
        /// in the order they were sent, until something clears it.
        /// </summary>
        public static readonly List<string> Sent = new List<string>();
        public static void Send(string keys) => Sent.Add(keys);
    }

    internal static class Xaml
    {
        /// <summary>
        /// Builds each named element of 088's XAML file into its field of owner, with the properties its attributes set
        /// and the owner's handlers for the events they name.
        /// </summary>
        internal static void Load(object owner, string file)
        {
            // NonPublic is included because the fields that the markup fills are declared
            // internal.
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // x:Name belongs to the XAML language namespace, so the name attribute is looked up
            // with this namespace.
            XNamespace x = "http://schemas.microsoft.com/winfx/2006/xaml";
            // The search starts at the test output folder and climbs through parent folders until
            // one contains 088_DalladexKeyboard/src, so the source XAML files are read directly.
            var root = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(root, "088_DalladexKeyboard", "src")))
                root = Path.GetDirectoryName(root.TrimEnd('/'));
            // Descendants leaves out the root element, so the root's own attributes are never
            // applied to the owner.
            foreach (var element in XDocument.Load(Path.Combine(root, "088_DalladexKeyboard/src", file)).Root.Descendants())
            {
                // Only elements whose x:Name matches a field of the owner are built. Other
                // elements are skipped along with their attributes, but their named children are
                // still visited because Descendants flattens the tree.
                var field = element.Attribute(x + "Name") == null ? null : owner.GetType().GetField(element.Attribute(x + "Name").Value, all);
                if (field == null)
                    continue;
                // The field's declared type decides which class is created, for example
                // DalladexKey or DalladexImageKey, and that class needs a public parameterless
                // constructor.
                var item = Activator.CreateInstance(field.FieldType);
                field.SetValue(owner, item);
                // Only attributes with no namespace are applied, so x:Name and other prefixed
                // attributes are never treated as properties.
                foreach (var attribute in element.Attributes().Where(a => a.Name.Namespace == XNamespace.None))
                {
                    // An attribute can name an event, a property or neither, and names that match
                    // nothing are ignored.
                    var handler = item.GetType().GetEvent(attribute.Name.LocalName);
                    // The attribute's value is the name of an owner method, which is bound as the
                    // event handler; CreateDelegate throws if no owner method of that name fits
                    // the event's delegate type.
                    handler?.AddEventHandler(item, Delegate.CreateDelegate(handler.EventHandlerType, owner, attribute.Value));
                    var property = item.GetType().GetProperty(attribute.Name.LocalName);
                    // A leading {} is XAML's escape for text that begins with a brace, so it is
                    // removed; for example, {}{0} becomes {0}.
                    var value = attribute.Value.StartsWith("{}") ? attribute.Value.Substring(2) : attribute.Value;
                    // Image properties get a bitmap loaded from the relative path. Every other
                    // property converts the text to its own type, so a FontSize of 14 becomes the
                    // double 14, while Content, which is typed object, keeps the text.
                    if (property?.PropertyType == typeof(System.Windows.Media.ImageSource))
                        property.SetValue(item, new System.Windows.Media.Imaging.BitmapImage(new Uri(value, UriKind.Relative)));
                    else
                        property?.SetValue(item, Convert.ChangeType(value, property.PropertyType));
                }
            }
        }
    }

    public partial class DalladexKeyboard : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// These field names match the x:Name values in DalladexKeyboard.xaml, which is how Load
        /// finds them; a named element with no matching field here is not built.
        /// </summary>
        internal System.Windows.Controls.TabControl KeyTabControl;
        internal DalladexKey QButton, WButton, EButton, RButton, TButton, YButton, UButton, IButton, OButton, PButton, AButton,
            SButton, DButton, FButton, GButton, HButton, JButton, KButton, LButton, QuoteButton, EnterButton, ZButton, XButton,
            CButton, VButton, BButton, NButton, MButton, CommaButton, PeriodButton, QuestionButton, NumpadButton, CtrlButton,
            CapsButton, SpaceButton, AltButton, TabButton, ExclamationButton, AtButton, PoundButton, DollarButton, PercentButton,
            AndButton, LParenButton, RParenButton, DashButton, UnderscoreButton, EqualsButton, PlusButton, BackslashButton,
            SemicolonButton, ColonButton, DQuoteButton, AsteriskButton, SlashButton, NumpadOffButton, NumpadCtrlButton,
            NumpadCapsButton, NumpadSpaceButton, Num0Button, Num1Button, Num2Button, Num3Button, Num4Button, Num5Button,
            Num6Button, Num7Button, Num8Button, Num9Button, NumpadPeriodButton, NumpadEnterButton, NumpadAltlayoutButton;
        /// <summary>
        /// These are declared as DalladexImageKey, so Load creates that class for these names
        /// instead of DalladexKey.
        /// </summary>
        internal DalladexImageKey BackspaceButton, LShiftButton, RShiftButton, LeftButton, RightButton, NumpadCircleLeftArrowButton,
            NumpadCircleRightArrowButton, NumpadLeftButton, NumpadRightButton, NumpadBackspaceButton;

        /// <summary>
        /// The guard is needed because UriParser.Register throws when the scheme is already known,
        /// and this method can run more than once in one process.
        /// </summary>
        private void InitializeComponent()
        {
            // WPF registers the pack: scheme that the arrow images' URIs use.
            if (!UriParser.IsKnownScheme("pack"))
                UriParser.Register(new GenericUriParser(GenericUriParserOptions.GenericAuthority), "pack", -1);
            Xaml.Load(this, "DalladexKeyboard.xaml");
        }
    }

    public partial class DalladexKey
    {
        /// <summary>
        /// Load fills these two fields from the x:Name values in DalladexKey.xaml.
        /// </summary>
        internal System.Windows.Controls.Button Button;
        internal System.Windows.Controls.Label KeyText;

        private void InitializeComponent()
        {
            Xaml.Load(this, "DalladexKey.xaml");
        }
    }

    public partial class DalladexImageKey
    {
        internal System.Windows.Controls.Button Button;

        private void InitializeComponent()
        {
            Xaml.Load(this, "DalladexImageKey.xaml");
        }
    }
}

namespace Dalladex.Keyboard.System
{
    /// <summary>
    /// Gives the name System.Object, as written inside these namespaces, a type of its own; it does
    /// not derive from anything but the runtime's object.
    /// </summary>
    public class Object { }

    public static class Convert
    {
        /// <summary>
        /// This single overload passes the value through to the runtime's Convert.ToByte, which
        /// throws when the int is outside 0 to 255.
        /// </summary>
        public static byte ToByte(int value) => global::System.Convert.ToByte(value);
    }
}

namespace Dalladex.Keyboard.System.Security.Permissions
{
    public enum SecurityAction { LinkDemand }

    public enum SecurityPermissionFlag { UnmanagedCode }

    public class SecurityPermissionAttribute : Attribute
    {
        /// <summary>
        /// Both the action and Flags are accepted and then discarded, so the attribute has no
        /// effect at run time.
        /// </summary>
        public SecurityPermissionAttribute(SecurityAction action) { }
        public SecurityPermissionFlag Flags { get; set; }
    }
}

namespace Dalladex.Keyboard.System.Windows
{
    public class DependencyProperty
    {
        /// <summary>
        /// The name, type and owner are ignored; each call returns a new object that serves only as
        /// a key in UserControl's value table.
        /// </summary>
        public static DependencyProperty Register(string name, Type type, Type owner) => new DependencyProperty();
    }

    public class RoutedEventArgs { }

    public struct FontWeight { }
}

namespace Dalladex.Keyboard.System.Windows.Input
{
    public class MouseEventArgs : RoutedEventArgs { }

    public class MouseButtonEventArgs : MouseEventArgs { }

    public class KeyEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// This is always the default Key value, so a key-down handler never receives a particular
        /// key.
        /// </summary>
        public global::System.Windows.Input.Key Key => default;
        public bool Handled { get; set; }
    }
}

namespace Dalladex.Keyboard.System.Windows.Controls
{
    public class UserControl
    {
        /// <summary>
        /// Each control keeps its own table of values set with SetValue. GetValue returns null for
        /// a property that was never set, because a Hashtable lookup of a missing key gives null.
        /// </summary>
        private readonly Hashtable _values = new Hashtable();
        public bool IsEnabled { get; set; } = true;
        public object Background { get; set; }
        public bool IsKeyboardFocusWithin { get; set; }
        public object GetValue(DependencyProperty property) => _values[property];
        public void SetValue(DependencyProperty property, object value) => _values[property] = value;
        public event Action<object, Input.KeyEventArgs> KeyDown;
    }

    public class Button : UserControl
    {
        public bool IsMouseOver { get; set; }
        /// <summary>
        /// Object here resolves to Dalladex.Keyboard.System.Object, which the enclosing namespaces
        /// reach first, and PerformClick raises Click with a null sender.
        /// </summary>
        public event Action<Object, RoutedEventArgs> Click;

        /// <summary>A tap on the touch screen.</summary>
        public void PerformClick() => Click?.Invoke(null, new RoutedEventArgs());
    }

    public class Label : UserControl
    {
        public object Content { get; set; }
        public object Foreground { get; set; }
        public FontWeight FontWeight { get; set; }
        public double FontSize { get; set; }
    }

    public class TabControl : UserControl
    {
        /// <summary>
        /// This is a plain stored value; setting it does not switch which tab's content is shown.
        /// </summary>
        public int SelectedIndex { get; set; }
    }
}

namespace Dalladex.Keyboard.System.Windows.Media
{
    public class Brush { }

    public class ImageSource { }
}

namespace Dalladex.Keyboard.System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        /// <summary>The picture at the pack URI, read from the resources of the assembly the URI names.</summary>
        public BitmapImage(Uri uri)
        {
            // An absolute pack URI yields its path after the authority, and a relative one yields
            // its text as written; either way, the result looks like /Assembly;component/path.
            var path = uri.IsAbsoluteUri ? uri.AbsolutePath : uri.OriginalString;
            // For example, /Dalladex.Keyboard;component/Images/Arrow.png splits into
            // Dalladex.Keyboard and Images/Arrow.png.
            var parts = path.TrimStart('/').Split(new[] { ";component/" }, StringSplitOptions.None);
            // The part before ;component/ is the assembly's simple name, which is loaded by that
            // name.
            var assembly = Assembly.Load(parts[0]);
            // Files compiled as WPF resources are stored in the stream named after the assembly
            // with .g.resources, and their entries are keyed by lowercase path, hence the
            // ToLowerInvariant below.
            using (var set = new ResourceSet(assembly.GetManifestResourceStream(parts[0] + ".g.resources")))
                Picture = new global::System.Drawing.Bitmap((Stream)set.GetObject(parts[1].ToLowerInvariant()));
            UriSource = uri;
        }

        public Uri UriSource { get; }
        public global::System.Drawing.Bitmap Picture { get; }
    }
}
