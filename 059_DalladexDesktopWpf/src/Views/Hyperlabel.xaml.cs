namespace Dalladex.Desktop.Wpf.Views
{
    using System.Windows;
    using System.Windows.Input;
    using Dalladex.Desktop.Common;

    /// <summary>
    /// Logic for the HyperLabel window
    /// </summary>
    public partial class Hyperlabel : IVb6CompatWpfControl
    {
        /// <summary>
        /// Name for error style
        /// </summary>
        private const string ErrorStyleName = "ErrorStyle";

        /// <summary>
        /// Name for default style
        /// </summary>
        private const string DefaultStyleName = "DefaultStyle";

        /// <summary>
        /// Main backing field for IsEnabled property
        /// </summary>
        private bool _isEnabled;

        /// <summary>
        /// Main backing field for ShowHyperlink property
        /// </summary>
        private bool _showHyperlink;

        /// <summary>
        /// Main backing field for ShowCheckbox property
        /// </summary>
        private bool _showCheckbox;

        /// <summary>
        /// Main backing field for IsCheckboxEnabled property
        /// </summary>
        private bool _isCheckboxEnabled;

        /// <summary>
        /// The Text to display
        /// </summary>
        public string Text
        {
            get
            {
                // The setter keeps both text blocks identical, so reading one of them is enough.
                return this.HyperlinkTextblock.Text;
            }
            
            set
            {
                this.HyperlinkTextblock.Text = value;
                this.RegularTextBlock.Text = value;
            }
        }

        /// <summary>
        /// Whether the checkbox is checked or not - if ShowCheckBox is false, this whole thing is meaningless and this will always return false.
        /// </summary>
        public bool Checked
        { 
            get
            {
                return this.CheckBox.IsChecked == true;
            }
            
            set
            {
                // Setting IsChecked raises the CheckBox Checked/Unchecked handlers when the value
                // changes, so a change made from code also raises OnCheckboxToggled.
                this.CheckBox.IsChecked = value;
                // The hyperlink's enabled state depends on Checked, so it is recomputed here.
                this.ToggleUi();
            }
        }

        /// <summary>
        /// Whether the control should be disabled
        /// </summary>
        public bool IsEnabled 
        { 
            get
            {
                return this._isEnabled;
            }
            
            set
            {
                this._isEnabled = value;
                this.ToggleUi();
            }
        }

        /// <summary>
        /// Whether to show the hyperlabel or not
        /// </summary>
        public bool ShowHyperlink 
        { 
            get
            {
                return this._showHyperlink;
            }
            
            set
            {
                this._showHyperlink = value;
                this.ToggleUi();
            }
        }

        /// <summary>
        /// Whether to show the checkbox. Does not control the enabled state of the checkbox.
        /// </summary>
        public bool ShowCheckbox
        {
            get
            {
                return this._showCheckbox;
            }

            set
            {
                this._showCheckbox = value;
                this.ToggleUi();
            }
        }

        /// <summary>
        /// Controls the enabled state of the checkbox
        /// </summary>
        public bool IsCheckboxEnabled
        {
            get
            {
                return this._isCheckboxEnabled;
            }

            set
            {
                this._isCheckboxEnabled = value;
                this.ToggleUi();
            }
        }

        /// <summary>
        /// Updates the visibility and enabled state of the parts of the control.
        /// </summary>
        private void ToggleUi()
        {
            // Exactly one text block is visible: the link when ShowHyperlink is true, the plain
            // text otherwise.
            this.CheckBox.Visibility = this.ShowCheckbox ? Visibility.Visible : Visibility.Collapsed;
            this.HyperlinkTextBlock.Visibility = this.ShowHyperlink ? Visibility.Visible : Visibility.Collapsed;
            this.RegularTextBlock.Visibility = this.ShowHyperlink ? Visibility.Collapsed : Visibility.Visible;

            this.CheckBox.IsEnabled = this.IsEnabled && this.IsCheckboxEnabled;
            // For example, ShowCheckbox true with Checked false keeps the link disabled until the
            // box is ticked. With no checkbox, the link follows only IsEnabled and ShowHyperlink.
            this.Hyperlink.IsEnabled = this.IsEnabled && this.ShowHyperlink && (!this.ShowCheckbox || this.Checked);
        }

        /// <summary>
        /// The click method
        /// </summary>
        public delegate void Clicked();

        /// <summary>
        /// The checkbox toggled method
        /// </summary>
        public delegate void CheckboxToggled();

        /// <summary>
        /// The click event
        /// </summary>
        public Clicked OnClick;

        /// <summary>
        /// The checkbox toggled event
        /// </summary>
        public CheckboxToggled OnCheckboxToggled;

        /// <summary>
        /// Initializes a new instance of the <see cref="Hyperlabel"/> class.
        /// </summary>
        public Hyperlabel()
        {
            // Each setter below reruns ToggleUi. IsCheckboxEnabled is not set here and stays
            // false, so the checkbox starts disabled until it is enabled from outside.
            this.InitializeComponent();

            this.Text = "Hyperlabel";
            this.ShowCheckbox = true;
            this.ShowHyperlink = true;
            this.IsEnabled = true;
        }

        /// <summary>
        /// Sets whether this control has an error
        /// </summary>
        /// <param name="error">is an error present?</param>
        public void SetErrorState(bool error)
        {
            var styleName = error ? ErrorStyleName : DefaultStyleName;
            // FindResource throws if the key is missing, so these names must match the style keys
            // in the XAML resources.
            this.Hyperlink.Style = (Style)this.FindResource(styleName);
            this.RegularTextBlock.Foreground = error ? System.Windows.Media.Brushes.Red : System.Windows.Media.Brushes.Black;
        }

        /// <summary>
        /// Checks if first control inside the control group has focus
        /// </summary>
        /// <returns>true if first control has focus, false otherwise</returns>
        public bool DoesFirstControlHaveFocus()
        {
            // With the checkbox disabled, the link is the first stop. If the link is disabled too,
            // nothing can take focus, so this returns true and Tab leaves at once.
            if (this.CheckBox.IsEnabled)
            {
                return this.CheckBox.IsFocused;
            }

            return (!this.Hyperlink.IsEnabled || this.Hyperlink.IsFocused);
        }

        /// <summary>
        /// Checks if last control inside the control group has focus
        /// </summary>
        /// <returns>true if last control has focus, false otherwise</returns>
        public bool DoesLastControlHaveFocus()
        {
            // Mirror of DoesFirstControlHaveFocus, with the link checked first because it is the
            // last stop.
            if (this.Hyperlink.IsEnabled)
            {
                return this.Hyperlink.IsFocused;
            }

            return (!this.CheckBox.IsEnabled || this.CheckBox.IsFocused);
        }

        /// <summary>
        /// Raises the click event when the user clicks on the hyperlink
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event object</param>
        private void Hyperlink_OnClick(object sender, RoutedEventArgs e)
        {
            // Proceed only if the checkbox is checked, or if there is no checkbox.
            if ((this.ShowCheckbox && this.CheckBox.IsChecked == true || !this.ShowCheckbox)
                && this.OnClick != null)
            {
                this.OnClick();
            }
        }

        /// <summary>
        /// Handles CheckBox.Checked value
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event object</param>
        private void CheckBox_OnChecked(object sender, RoutedEventArgs e)
        {
            // Goes through the Checked setter so ToggleUi runs. IsChecked already holds this
            // value, so no second Checked event follows.
            this.Checked = true;

            if (this.OnCheckboxToggled != null)
            {
                this.OnCheckboxToggled();
            }
        }

        /// <summary>
        /// Handles CheckBox.Unchecked value
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event object</param>
        private void CheckBox_OnUnchecked(object sender, RoutedEventArgs e)
        {
            this.Checked = false;

            if (this.OnCheckboxToggled != null)
            {
                this.OnCheckboxToggled();
            }
        }

        /// <summary>
        /// Handles the mouse-click on the text - so the user can click the checkbox by clicking the text, just like the original VB-6 code.
        /// </summary>
        /// <param name="sender"> The object that raised this event</param>
        /// <param name="e">The event data</param>
        private void TextBlockMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the text toggles the box only while the box is shown and enabled.
            if (!this.ShowCheckbox || !this.IsEnabled || !this.IsCheckboxEnabled)
            {
                return;
            }

            // Setting CheckBox.IsChecked runs the normal Checked/Unchecked handlers, so
            // OnCheckboxToggled is raised just as for a direct click.
            this.CheckBox.IsChecked = !this.Checked;
        }
    }
}
