/*
 * A TextBox that limits typed input to digits and decimal points. The constructor registers a
 * PreviewKeyDown handler with handledEventsToo set to true, so it runs even when another handler
 * has already marked the key handled. That handler counts consecutive period keys in _decimalCount
 * and blocks a second one in a row, and OnTextInput checks the same counter through
 * DoubleCharChecker. Min and Max are nullable dependency properties that default to null, and
 * nothing in this class reads them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dalladex.Database.FormEditor.Controls.DoubleTextBox
{
    public class DoubleTextBox : TextBox
    {
        public static readonly DependencyProperty MaxProperty =
            DependencyProperty.Register("Max", typeof (long?), typeof (DoubleTextBox), new PropertyMetadata(null));

        public static readonly DependencyProperty MinProperty =
            DependencyProperty.Register("Min", typeof (long?), typeof (DoubleTextBox), new PropertyMetadata(null));

        /// <summary>
        /// Counts period or numpad-decimal key presses made in a row; any other key resets it to 0.
        /// </summary>
        private int _decimalCount;

        public DoubleTextBox()
        {
            AddHandler(PreviewKeyDownEvent, new RoutedEventHandler(HandledPreviewKeyDown), true);
        }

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

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            e.Handled = !DoubleCharChecker(e.Text);
            base.OnTextInput(e);
        }

        public void HandledPreviewKeyDown(object sender, RoutedEventArgs e)
        {
            var key = e as KeyEventArgs;
            // Space is suppressed. The else branch below then resets the counter again, because
            // Space is not a period key.
            if (key != null && key.Key == Key.Space)
            {
                _decimalCount = 0;
                key.Handled = true;
            }
            // Example: pressing period raises the count to 1 and the key is allowed; a second
            // period right after raises it to 2 and is blocked; a digit typed in between resets
            // the count to 0.
            if (key != null && (key.Key == Key.OemPeriod || key.Key == Key.Decimal))
            {
                _decimalCount++;
                if (_decimalCount > 1)
                {
                    e.Handled = true;
                }
            }
            else
            {
                _decimalCount = 0;
            }
        }

        /// <summary>
        /// Returns true as soon as any character is a digit (char.IsNumber, which also accepts
        /// other Unicode numerals) or a period while the count is below 2. One qualifying character
        /// is enough to accept the whole text, and empty text returns false.
        /// </summary>
        private bool DoubleCharChecker(string str)
        {
            string validChars = str;
            foreach (char t in validChars)
            {
                if (t.Equals('.') && _decimalCount < 2)
                    return true;
                if (char.IsNumber(t))
                    return true;
            }
            return false;
        }
    }
}
