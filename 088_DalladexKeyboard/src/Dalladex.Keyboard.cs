/*
 * Defines two WPF on-screen keyboard keys, one showing an image and one showing text, plus an enum
 * naming the keyboard's letter and numpad tabs. Both key controls implement IDalladexKey. A parent
 * hands each key two brush-choosing delegates, and until both are set, Highlight does nothing.
 * Mouse enter and press light a key. Leave and release fall back to the sticky StayHighlighted
 * flag, and release also keeps the key lit while the pointer is still over the button. A click
 * raises OnButtonClick with the key's character, which for text keys depends on the current
 * uppercase state.
 */
namespace Dalladex.Keyboard
{
    public class Enums
    {
        public enum KeyboardTab
        {
            LetterTab,
            NumpadTab,
        }
    }
}

namespace Dalladex.Keyboard
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    
    
    public partial class DalladexImageKey : System.Windows.Controls.UserControl, IDalladexKey
    {
        
        /// <summary>
        /// Sticky highlight flag: the leave and release handlers fall back to it instead of always
        /// switching the highlight off.
        /// </summary>
        private bool _stayHighlighted;
        
        /// <summary>
        /// Called as (highlighted, IsEnabled) to pick the foreground brush; null until
        /// SetParentForegroundBrush runs, which makes Highlight a no-op.
        /// </summary>
        private GetParentForegroundBrush _parentForegroundBrush;
        
        /// <summary>
        /// Called as (highlighted, IsLessImportantButton) to pick the background brush; also null
        /// until set.
        /// </summary>
        private GetParentBackgroundBrush _parentBackgroundBrush;

        public DalladexImageKey()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Registered under the name "Source" to match the CLR wrapper property below, which WPF
        /// property lookup relies on.
        /// </summary>
        public static System.Windows.DependencyProperty ImageSourceProperty = System.Windows.DependencyProperty.Register("Source", typeof(System.Windows.Media.ImageSource), typeof(DalladexImageKey));

        public static System.Windows.DependencyProperty CharacterProperty = System.Windows.DependencyProperty.Register("Character", typeof(string), typeof(DalladexImageKey));

        public System.Windows.Media.ImageSource Source
        {
            get
            {
                return ((System.Windows.Media.ImageSource)(GetValue(ImageSourceProperty)));
            }
            set
            {
                SetValue(ImageSourceProperty, value);
            }
        }

        public string Character
        {
            get
            {
                return ((string)(GetValue(CharacterProperty)));
            }
            set
            {
                SetValue(CharacterProperty, value);
            }
        }

        /// <summary>
        /// Stores the flag and applies it at once, so setting false clears a highlight even while
        /// the pointer is over the key.
        /// </summary>
        public bool StayHighlighted
        {
            set
            {
                this._stayHighlighted = value;
                this.Highlight(value);
            }
        }

        public bool IsLessImportantButton
        {
            get;
            set;
        }

        /// <summary>
        /// Image keys keep no case state, so the call is accepted and ignored.
        /// </summary>
        public void SetUppercase(bool uppercase)
        {
        }

        /// <summary>
        /// Returns the Character property whatever the case state; null if it was never set.
        /// </summary>
        public string GetCharacter()
        {
            return this.Character;
        }

        /// <summary>
        /// Does nothing until both parent delegates are set; otherwise recolours from the brushes
        /// they return for the given state.
        /// </summary>
        public void Highlight(bool highlighted)
        {
            if (this._parentForegroundBrush == null || this._parentBackgroundBrush == null)
            {
                return;
            }

            this.SetForegroundBrush(this._parentForegroundBrush(highlighted, this.IsEnabled));
            this.SetBackgroundBrush(this._parentBackgroundBrush(highlighted, this.IsLessImportantButton));
        }

        public void SetParentForegroundBrush(GetParentForegroundBrush foregroundBrush)
        {
            this._parentForegroundBrush = foregroundBrush;
        }

        public void SetParentBackgroundBrush(GetParentBackgroundBrush backgroundBrush)
        {
            this._parentBackgroundBrush = backgroundBrush;
        }

        private void SetForegroundBrush(Brush foregroundBrush)
        {
        }

        private void SetBackgroundBrush(Brush backgroundBrush)
        {
            this.Button.Background = backgroundBrush;
        }

        /// <summary>
        /// A press lights the key unconditionally.
        /// </summary>
        private void Button_OnKeyDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            this.Highlight(true);
        }

        /// <summary>
        /// On release the key stays lit if the pointer is still over the button or the key is
        /// sticky; otherwise it reverts.
        /// </summary>
        private void Button_OnKeyUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            this.Highlight(this.Button.IsMouseOver || this._stayHighlighted);
        }

        public event ButtonClick OnButtonClick;

        /// <summary>
        /// Sends the key's character to subscribers; with no subscribers the click has no effect.
        /// </summary>
        private void Button_OnClick(Object sender, RoutedEventArgs e)
        {
            if (this.OnButtonClick != null)
            {
                this.OnButtonClick(this.GetCharacter());
            }
        }

        private void Button_OnMouseEnter(object sender, MouseEventArgs e)
        {
            this.Highlight(true);
        }

        private void Button_OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving drops the hover highlight unless the key is sticky.
            this.Highlight(this._stayHighlighted);
        }
    }
}

namespace Dalladex.Keyboard
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    
    
    public partial class DalladexKey : System.Windows.Controls.UserControl, IDalladexKey
    {
        
        /// <summary>
        /// Each label is the caption shown, and each character is the text emitted on click;
        /// _uppercase picks the cap variant of both.
        /// </summary>
        private string _label;
        
        private string _capLabel;
        
        private string _character;
        
        private string _capCharacter;
        
        private bool _uppercase;
        
        private bool _stayHighlighted;
        
        private GetParentForegroundBrush _parentForegroundBrush;
        
        private GetParentBackgroundBrush _parentBackgroundBrush;
        
        public DalladexKey()
        {
            this.InitializeComponent();
        }

        public bool StayHighlighted
        {
            get
            {
                return this._stayHighlighted;
            }
            set
            {
                this._stayHighlighted = value;
                this.Highlight(value);
            }
        }

        public bool IsLessImportantButton
        {
            get;
            set;
        }

        /// <summary>
        /// Example: SetLabel("a") shows and emits "a", and in uppercase mode shows and emits "A".
        /// ToUpper uses the current culture, and a null label throws here.
        /// </summary>
        public void SetLabel(string label)
        {
            this.SetLabel(label, label.ToUpper(), label, label.ToUpper());
        }

        /// <summary>
        /// Caption and output are the same text; for example, SetLabel("1", "!") gives "1" normally
        /// and "!" in uppercase.
        /// </summary>
        public void SetLabel(string label, string capLabel)
        {
            this.SetLabel(label, capLabel, label, capLabel);
        }

        /// <summary>
        /// Both variants are identical, so the key ignores uppercase; for example,
        /// SetNonCapLabel("Space", " ") always shows Space and emits a space.
        /// </summary>
        public void SetNonCapLabel(string label, string character)
        {
            this.SetLabel(label, label, character, character);
        }

        /// <summary>
        /// Refreshes the caption right away so it reflects whatever case state the key is already
        /// in.
        /// </summary>
        public void SetLabel(string label, string capLabel, string character, string capCharacter)
        {
            this._label = label;
            this._capLabel = capLabel;
            this._character = character;
            this._capCharacter = capCharacter;

            this.ShowCaption();
        }

        private void ShowCaption()
        {
            this.KeyText.Content = this._uppercase ? this._capLabel : this._label;
        }

        public void SetFontWeight(FontWeight weight)
        {
            this.KeyText.FontWeight = weight;
        }

        public void SetFontSize(double size)
        {
            this.KeyText.FontSize = size;
        }

        /// <summary>
        /// The caption updates now; GetCharacter reads the flag again on every click.
        /// </summary>
        public void SetUppercase(bool uppercase)
        {
            this._uppercase = uppercase;
            this.ShowCaption();
        }

        public string GetCharacter()
        {
            return this._uppercase
                ? this._capCharacter
                : this._character;
        }

        public void Highlight(bool highlighted)
        {
            if (this._parentForegroundBrush == null || this._parentBackgroundBrush == null)
            {
                return;
            }

            this.SetForegroundBrush(this._parentForegroundBrush(highlighted, this.IsEnabled));
            this.SetBackgroundBrush(this._parentBackgroundBrush(highlighted, this.IsLessImportantButton));
        }

        public void SetParentForegroundBrush(GetParentForegroundBrush foregroundBrush)
        {
            this._parentForegroundBrush = foregroundBrush;
        }

        public void SetParentBackgroundBrush(GetParentBackgroundBrush backgroundBrush)
        {
            this._parentBackgroundBrush = backgroundBrush;
        }

        private void SetForegroundBrush(System.Windows.Media.Brush brush)
        {
            this.KeyText.Foreground = brush;
        }

        /// <summary>
        /// The brush goes to both the text element and the button, so the whole key face changes
        /// colour together.
        /// </summary>
        private void SetBackgroundBrush(System.Windows.Media.Brush brush)
        {
            this.KeyText.Background = brush;
            this.Button.Background = brush;
        }

        private void Button_OnKeyDown(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            this.Highlight(true);
        }

        private void Button_OnKeyUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // Same release rule as the image key: lit while hovered or sticky.
            this.Highlight(this.Button.IsMouseOver || this._stayHighlighted);
        }

        public event ButtonClick OnButtonClick;

        private void Button_OnClick(Object sender, RoutedEventArgs e)
        {
            if (this.OnButtonClick != null)
            {
                this.OnButtonClick(this.GetCharacter());
            }
        }

        private void Button_OnMouseEnter(object sender, MouseEventArgs e)
        {
            this.Highlight(true);
        }

        private void Button_OnMouseLeave(object sender, MouseEventArgs e)
        {
            // Reverts to the sticky state when the pointer leaves.
            this.Highlight(this._stayHighlighted);
        }
    }
}
