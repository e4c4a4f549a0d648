namespace Dalladex.Desktop.Wpf
{
    using Views;

    /// <summary>
    /// A class which houses repeat-able window launch logic
    /// </summary>
    public static class WpfUtilities
    {
        /// <summary>
        /// Launch and display an input box
        /// </summary>
        /// <returns>The user's input given</returns>
        /// <param name="title">the title of the input box</param>
        /// <param name="description">the input box message description</param>
        /// <param name="originalValue">The default, pre-filled in value </param>
        public static string ShowTextPrompt(string title, string description, string originalValue = "")
        {
            // ShowDialog blocks until the box closes.
            var input = new InputBox(title, description, originalValue);
            input.ShowDialog();

            // DialogResult is a nullable bool. Null and false both count as cancelled and return
            // an empty string, so a cancel and an empty entry look the same to callers.
            if (input.DialogResult == true)
            {
                return input.UserInput;
            }

            return string.Empty;
        }

        /// <summary>
        /// Launch and display a free edition disclaimer
        /// </summary>
        public static void ShowFreeEditionDisclaimerWindow()
        {
            var input = new FreeEditionDisclaimerWindow();
            input.ShowDialog();
        }
    }
}
