/*
 * Every call ends in one full ShowMessages overload that calls MessageBox.Show, and the shorter
 * overloads fill in defaults. When translate is set, the message is translated with its
 * substitutions and a non-empty caption is translated as well.
 */
using System.Windows.Forms;
using Dalladex.UiLocalization;

namespace Dalladex.Desktop.Common.Services
{
    /// <summary>
    /// Message boxes with the program's texts: a text is translated and its &lt;ST&gt; markers are
    /// filled with the values given, in order.
    /// </summary>
    public static class MessageServices
    {
        public static DialogResult ShowMessages(string message, params string[] substitutions)
        {
            return ShowMessages(message, string.Empty, MessageBoxButtons.OK, true, substitutions);
        }

        public static DialogResult ShowMessages(string message, string caption, MessageBoxButtons buttons, bool translate, params string[] substitutions)
        {
            // OK alone gets the Information icon, and any other buttons, for example YesNo, get
            // Question.
            return ShowMessages(message, caption, buttons, buttons == MessageBoxButtons.OK ? MessageBoxIcon.Information : MessageBoxIcon.Question, translate, substitutions);
        }

        public static DialogResult ShowMessages(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // This overload shows the text and caption as given, without translation.
            return ShowMessages(message, caption, buttons, icon, false);
        }

        public static DialogResult ShowMessages(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, bool translate, params string[] substitutions)
        {
            if (translate)
            {
                message = UiLocalizationUtilities.Translate(message ?? string.Empty, substitutions);
                // An empty or null caption is not translated, and a null caption becomes empty
                // when shown.
                caption = string.IsNullOrEmpty(caption) ? caption : UiLocalizationUtilities.Translate(caption);
            }
            return MessageBox.Show(message, caption ?? string.Empty, buttons, icon);
        }
    }
}
