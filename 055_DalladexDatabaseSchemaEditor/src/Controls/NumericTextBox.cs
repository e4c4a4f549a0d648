/*
 * Filters typing by marking unwanted text-input and Space key events handled before the base
 * TextBox sees them; Min and Max are nullable dependency properties that default to null.
 */
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace Dalladex.Database.SchemaEditor.Controls
{
    public class NumericTextBox : TextBox
    {
        /// <summary>
        /// Registered with a null default, so no upper bound is set until one is assigned.
        /// </summary>
        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register(
                "Max",
                typeof (long?),
                typeof (NumericTextBox),
                new PropertyMetadata(null));

        public long? Min
        {
            get { return (long?) GetValue(MinProperty); }
            set { SetValue(MinProperty, value); }
        }

        public long? Max
        {
            get { return (long?) GetValue(MaxProperty); }
            set { SetValue(MaxProperty, value); }
        }

        public static readonly DependencyProperty MinProperty =
            DependencyProperty.Register(
                "Min",
                typeof (long?),
                typeof (NumericTextBox),
                new PropertyMetadata(null));

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            // One numeric character is enough, so "a1" passes while "a" or an empty string is
            // rejected.
            e.Handled = !NumericCharChecker(e.Text);

            base.OnTextInput(e);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Assigning overwrites any earlier Handled value, so every key except Space reaches
            // the base unhandled.
            e.Handled = (e.Key == Key.Space);

            base.OnKeyDown(e);
        }

        private bool NumericCharChecker(string str)
        {
            // char.IsNumber accepts any Unicode numeric character, not only 0–9, so '½' passes.
            return str.Any(char.IsNumber);
        }
    }
}
