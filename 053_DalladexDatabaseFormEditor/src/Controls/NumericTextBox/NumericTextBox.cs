/*
 * A TextBox that drops typed text unless it contains a digit, and that swallows the space key. Min
 * and Max are bindable dependency properties whose default is null.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dalladex.Database.FormEditor.Controls.NumericTextBox
{
	internal class NumericTextBox : TextBox
	{
		public static readonly DependencyProperty MaxProperty = DependencyProperty.Register("Max", typeof(long?), 
			typeof(NumericTextBox));
		public static readonly DependencyProperty MinProperty = DependencyProperty.Register("Min", typeof(long?), 
			typeof(NumericTextBox));

		public long? Min
		{
			get { return (long?)GetValue(MinProperty); }
			set { SetValue(MinProperty, value); }
		}

		public long? Max
		{
			get { return (long?)GetValue(MaxProperty); }
			set { SetValue(MaxProperty, value); }
		}

		public NumericTextBox()
		{
			// handledEventsToo is true, so this handler still runs when another handler has
			// already marked the key as handled.
			this.AddHandler(PreviewKeyDownEvent, new RoutedEventHandler(this.HandledPreviewKeyDown), true);
		}

		protected override void OnTextInput(TextCompositionEventArgs e)
		{
			// Any accepts a whole chunk such as "a1" because one character is a digit;
			// char.IsNumber also accepts non-ASCII numeric characters.
			e.Handled = !NumericCharChecker(e.Text);
			base.OnTextInput(e);
		}

		public void HandledPreviewKeyDown(object sender, RoutedEventArgs e)
		{
			KeyEventArgs keyArgs = e as KeyEventArgs;
			if (keyArgs != null && keyArgs.Key == Key.Space)
				keyArgs.Handled = true;
		}
  
		private bool NumericCharChecker(string str)
		{
			return str.Any(char.IsNumber);
		}
	}
}
