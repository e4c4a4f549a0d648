// Stands in for WPF (the Window and DalladexWindow bases, the message box, window localization and the part of
// ServerResourceLockedWindow that its XAML generates), which does not run under Mono: the tests compile 086's own
// sources against it, and the double plays the user, who types passwords and clicks Unlock, then Close.
using System.Collections.Generic;

namespace Dalladex.VeldaVio.Ui
{
    public class Window
    {
        public bool? DialogResult { get; set; }
        public virtual bool? ShowDialog() => DialogResult;
        public void Hide() { }
    }

    public class DalladexWindow : Window { }

    public class RoutedEventArgs { }

    public enum MessageBoxButton { OK }

    public static class MessageBox
    {
        public static readonly List<string> Shown = new List<string>();
        public static void Show(string message, string title, MessageBoxButton button) => Shown.Add(title + ": " + message);
    }

    public static class UiLocalizationUtilities
    {
        public static string Translate(string text, params string[] values) => Dalladex.UiLocalization.UiLocalizationUtilities.Translate(text, values);
        public static void LocalizeWindow(Window window) { }
    }

    public class TextBox
    {
        public string Text { get; set; }
    }

    public partial class ServerResourceLockedWindow
    {
        public static readonly Queue<string> Typed = new Queue<string>();
        public static string LockedBy;
        private readonly TextBox textBoxPassword = new TextBox();
        private readonly TextBox textBlockLockedBy = new TextBox();

        private void InitializeComponent() { }

        public override bool? ShowDialog()
        {
            LockedBy = textBlockLockedBy.Text;
            while (DialogResult != true && Typed.Count > 0)
            {
                textBoxPassword.Text = Typed.Dequeue();
                ButtonUnlockClick(this, new RoutedEventArgs());
            }
            if (DialogResult != true) ButtonCloseClick(this, new RoutedEventArgs());
            return DialogResult;
        }
    }
}
