using System.Windows;

namespace Dalladex.Desktop.Wpf.Views
{
    /// <summary>
    /// Asks the user for one line of text (WpfUtilities.ShowTextPrompt). OK closes it with
    /// DialogResult true; Cancel or the close box with false.
    /// </summary>
    public partial class InputBox
    {
        public InputBox()
        {
            InitializeComponent();
            Loaded += InputBoxLoaded;
        }

        public InputBox(string title, string description, string originalValue) : this()
        {
            Title = title;
            textBlockDescription.Text = description;
            textBoxInput.Text = originalValue;
        }

        /// <summary>
        /// The text in the box when the dialog closed.
        /// </summary>
        public string UserInput
        {
            get { return textBoxInput.Text; }
        }

        private void InputBoxLoaded(object sender, RoutedEventArgs e)
        {
            // The given value is selected, so typing replaces it.
            textBoxInput.SelectAll();
            textBoxInput.Focus();
        }

        private void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
