using System.Windows;
using System.Windows.Controls;
using Dalladex.Translation;
using Forms = System.Windows.Forms;

namespace Dalladex.UiLocalization
{
    /// <summary>
    /// Puts the program's captions and messages into the user's language. A text is written in
    /// English, with &lt;ST&gt; where a value goes and &lt;NL&gt; where a line ends; the English
    /// text is looked up in the current language of the TranslationController, then the values
    /// fill the &lt;ST&gt; markers in order.
    /// </summary>
    public static class UiLocalizationUtilities
    {
        public const string SubstitutionMarker = TranslationController.SubstitutionMarker;
        public const string NewLineMarker = TranslationController.NewLineMarker;

        public static string Translate(this string text, params string[] values)
        {
            return TranslationController.Instance().GetTranslatedString(text, values);
        }

        /// <summary>
        /// The same, for callers that import this class with <c>using static</c> and call it by its
        /// plain name (an extension method is not found that way).
        /// </summary>
        public static string Translate(string text)
        {
            return TranslationController.Instance().GetTranslatedString(text);
        }

        /// <summary>
        /// The same with one or two values, for callers that import this class with <c>using static</c>.
        /// </summary>
        public static string Translate(string text, string value)
        {
            return TranslationController.Instance().GetTranslatedString(text, value);
        }

        public static string Translate(string text, string value1, string value2)
        {
            return TranslationController.Instance().GetTranslatedString(text, value1, value2);
        }

        public static void LocalizeForm(this Forms.Form form)
        {
            LocalizeControl(form);
        }

        /// <summary>
        /// The control's caption and those of all the controls inside it. Boxes that hold the
        /// user's data, and controls tagged "DNT", keep their text.
        /// </summary>
        public static void LocalizeControl(this Forms.Control control)
        {
            if (control == null)
            {
                return;
            }

            // A control tagged "DNT" (do not translate) keeps its text.
            if (!(control is Forms.TextBoxBase || control is Forms.ComboBox || control is Forms.ListControl ||
                  control is Forms.UpDownBase || control is Forms.DateTimePicker || control is Forms.WebBrowser ||
                  "DNT".Equals(control.Tag)))
            {
                control.Text = control.Text.Translate();
            }

            var toolStrip = control as Forms.ToolStrip;
            if (toolStrip != null)
            {
                LocalizeToolStripItems(toolStrip.Items);
            }

            foreach (Forms.Control child in control.Controls)
            {
                LocalizeControl(child);
            }
        }

        private static void LocalizeToolStripItems(Forms.ToolStripItemCollection items)
        {
            foreach (Forms.ToolStripItem item in items)
            {
                item.Text = item.Text.Translate();
                item.ToolTipText = item.ToolTipText.Translate();
                var dropDownItem = item as Forms.ToolStripDropDownItem;
                if (dropDownItem != null && dropDownItem.HasDropDownItems)
                {
                    LocalizeToolStripItems(dropDownItem.DropDownItems);
                }
            }
        }

        public static void LocalizeWindow(this Window window)
        {
            if (window == null)
            {
                return;
            }

            TranslateProperty(window, Window.TitleProperty);
            LocalizeElement(window);
        }

        public static void LocalizeUserControl(this UserControl userControl)
        {
            LocalizeElement(userControl);
        }

        /// <summary>
        /// Walks the logical tree and translates the captions that are plain text: content,
        /// headers, text blocks and tool tips.
        /// </summary>
        private static void LocalizeElement(DependencyObject element)
        {
            TranslateProperty(element, FrameworkElement.ToolTipProperty);
            if (element is TextBlock)
            {
                TranslateProperty(element, TextBlock.TextProperty);
            }
            else if (element is HeaderedItemsControl)
            {
                TranslateProperty(element, HeaderedItemsControl.HeaderProperty);
            }
            else if (element is ContentControl && !(element is Window))
            {
                TranslateProperty(element, ContentControl.ContentProperty);
                if (element is HeaderedContentControl)
                {
                    TranslateProperty(element, HeaderedContentControl.HeaderProperty);
                }
            }

            foreach (var child in LogicalTreeHelper.GetChildren(element))
            {
                var childObject = child as DependencyObject;
                if (childObject != null)
                {
                    LocalizeElement(childObject);
                }
            }
        }

        private static void TranslateProperty(DependencyObject element, DependencyProperty property)
        {
            var text = element.ReadLocalValue(property) as string;
            // A bound value reads back as its binding, not as text, and is left alone.
            if (text != null)
            {
                element.SetValue(property, text.Translate());
            }
        }
    }
}
