using System.Windows;
using System.Windows.Media;

namespace Dalladex.Desktop.Wpf.Controls.Extensions
{
    public static class UiElementExtension
    {
        /// <summary>
        /// The element of type T under the point (relative to reference), or its nearest ancestor
        /// of that type; null when there is none.
        /// </summary>
        public static T TryFindFromPoint<T>(this UIElement reference, Point point) where T : DependencyObject
        {
            var element = reference.InputHitTest(point) as DependencyObject;
            while (element != null && !(element is T))
            {
                element = element is Visual ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return element as T;
        }
    }
}
