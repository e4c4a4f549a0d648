using System.Windows;
using System.Windows.Controls;

namespace Dalladex.Desktop.Common.Views
{
    /// <summary>
    /// The program's push button as a WPF control, for hosting on a VB6 form (Vb6DalladexButton):
    /// its Click is raised as the routed ButtonClick.
    /// </summary>
    public class DalladexButton : UserControl, IVb6CompatWpfControl
    {
        public static readonly RoutedEvent ButtonClickEvent =
            EventManager.RegisterRoutedEvent("ButtonClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(DalladexButton));

        private readonly Button _button = new Button { MinWidth = 75, Padding = new Thickness(8, 2, 8, 2) };

        public DalladexButton()
        {
            _button.Click += (sender, e) => RaiseEvent(new RoutedEventArgs(ButtonClickEvent, this));
            Content = _button;
        }

        public event RoutedEventHandler ButtonClick
        {
            add { AddHandler(ButtonClickEvent, value); }
            remove { RemoveHandler(ButtonClickEvent, value); }
        }

        public string Caption
        {
            get { return _button.Content as string ?? string.Empty; }
            set { _button.Content = value; }
        }

        public bool IsDefault
        {
            get { return _button.IsDefault; }
            set { _button.IsDefault = value; }
        }

        public bool IsCancel
        {
            get { return _button.IsCancel; }
            set { _button.IsCancel = value; }
        }

        /// <summary>
        /// The button is the only control inside, so it is both the first and the last.
        /// </summary>
        public bool DoesFirstControlHaveFocus()
        {
            return _button.IsKeyboardFocused;
        }

        public bool DoesLastControlHaveFocus()
        {
            return _button.IsKeyboardFocused;
        }
    }
}
