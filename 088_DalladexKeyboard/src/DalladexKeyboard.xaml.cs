/*
 * Implements an on-screen keyboard control that turns clicks on its key controls into keystrokes
 * through Windows Forms SendKeys. The constructor labels every key and sorts the keys into three
 * groups: letter-page keys, symbol/number keys, and modifier or page-switching keys. It gives each
 * key the keyboard's two brush-picking callbacks and wires the click events. Every text and symbol
 * key routes to RaiseKeyFound, which applies and then clears the one-shot Shift, Ctrl and Alt
 * states before sending. The Shift, Caps, Ctrl and Alt flags are state shared between their toggle
 * handlers and RaiseKeyFound. KeyTabControl's SelectedIndex selects the letter page (0) or the
 * symbol/number page (1).
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Dalladex.Desktop.Common;
using Brush = System.Windows.Media.Brush;
using Color = System.Windows.Media.Color;
using WindowsKeyboard = System.Windows.Forms.SendKeys;

namespace Dalladex.Keyboard
{
    /// <summary>
    /// Interaction logic for DalladexKeyboard.xaml
    /// </summary>
    public partial class DalladexKeyboard : IVb6CompatWpfControl
    {
        /// <summary>
        /// Letter-page keys whose case SetCase flips for Shift and Caps Lock; clicking any of them
        /// sends text through RaiseKeyFound.
        /// </summary>
        private IDalladexKey[] _textKeys;
        /// <summary>
        /// Symbol/number-page keys; the circle arrow buttons switch them between two sets through
        /// SetNumpadKeys, and they also send through RaiseKeyFound.
        /// </summary>
        private IDalladexKey[] _numpadInputKeys;
        /// <summary>
        /// Modifier and page keys: they get brushes but are never subscribed to RaiseKeyFound, so
        /// clicking one never sends a keystroke.
        /// </summary>
        private IDalladexKey[] _controlKeys;
        /// <summary>
        /// Follows whichever of Shift or Caps Lock was toggled last; each handler clears the other
        /// flag, so at most one drives it.
        /// </summary>
        private bool _uppercase;
        /// <summary>
        /// Shift is one-shot and RaiseKeyFound clears it after the next key, while Caps Lock stays
        /// on until pressed again.
        /// </summary>
        private bool _shiftMode;
        private bool _capslockMode;
        /// <summary>
        /// Ctrl and Alt are also one-shot and are consumed by RaiseKeyFound as SendKeys prefixes.
        /// </summary>
        private bool _controlMode;
        private bool _altMode;
        /// <summary>
        /// Foreground palette: GetForegroundBrush returns this brush for enabled keys and the
        /// disabled brush below otherwise.
        /// </summary>
        private readonly Brush _defaultForegroundBrush = new SolidColorBrush(Color.FromRgb(System.Convert.ToByte(255), System.Convert.ToByte(255), System.Convert.ToByte(255)));
        private readonly Brush _disabledForegroundBrush = new SolidColorBrush(Color.FromRgb(System.Convert.ToByte(70), System.Convert.ToByte(68), System.Convert.ToByte(72)));
        /// <summary>
        /// Background palette for GetBackgroundBrush: the highlight brush wins over the
        /// less-important brush, which wins over the default.
        /// </summary>
        private readonly Brush _defaultBackgroundBrush = new SolidColorBrush(Color.FromRgb(System.Convert.ToByte(47), System.Convert.ToByte(47), System.Convert.ToByte(54)));
        private readonly Brush _lessImportantButtonBackgroundBrush = new SolidColorBrush(Color.FromRgb(System.Convert.ToByte(29), System.Convert.ToByte(28), System.Convert.ToByte(33)));
        private readonly Brush _highlightBackgroundBrush = new SolidColorBrush(Color.FromRgb(System.Convert.ToByte(31), System.Convert.ToByte(173), System.Convert.ToByte(255)));

        public DalladexKeyboard()
        {
            // LabelKeys must run after InitializeComponent because it uses the named XAML buttons,
            // which exist only once the markup is loaded.
            InitializeComponent();
            LabelKeys();
            _uppercase = false;

        }

        /// <summary>
        /// Sets every key's label and any sent string, marks the less-important keys, builds the
        /// three key groups and wires every click handler.
        /// </summary>
        private void LabelKeys()
        {
            AButton.SetLabel("a");
            BButton.SetLabel("b");
            CButton.SetLabel("c");
            DButton.SetLabel("d");
            EButton.SetLabel("e");
            FButton.SetLabel("f");
            GButton.SetLabel("g");
            HButton.SetLabel("h");
            IButton.SetLabel("i");
            JButton.SetLabel("j");
            KButton.SetLabel("k");
            LButton.SetLabel("l");
            MButton.SetLabel("m");
            NButton.SetLabel("n");
            OButton.SetLabel("o");
            PButton.SetLabel("p");
            QButton.SetLabel("q");
            RButton.SetLabel("r");
            SButton.SetLabel("s");
            TButton.SetLabel("t");
            UButton.SetLabel("u");
            VButton.SetLabel("v");
            WButton.SetLabel("w");
            XButton.SetLabel("x");
            YButton.SetLabel("y");
            ZButton.SetLabel("z");
            QuoteButton.SetLabel("'", "\"");
            // Braced strings such as {ENTER} and {TAB} are SendKeys key codes, not literal text.
            EnterButton.SetNonCapLabel("Enter", "{ENTER}");
            CommaButton.SetLabel(",", ";");
            PeriodButton.SetLabel(".", ":");
            QuestionButton.SetLabel("?", "!" );
            SpaceButton.SetNonCapLabel("", " "); //hide label
            NumpadButton.SetNonCapLabel("&123", "");
            CtrlButton.SetLabel("Ctrl");
            CapsButton.SetLabel("Caps");
            TabButton.SetNonCapLabel("Tab", "{TAB}");
            AltButton.SetLabel("Alt", "", "", "");
            ExclamationButton.SetLabel("!", "·");
            AtButton.SetLabel("@", "©");
            PoundButton.SetLabel("#", "#");
            DollarButton.SetLabel("$", "£");
            // In SendKeys syntax, %, +, ^, ~, parentheses and braces act as modifiers or grouping,
            // so braced forms like {%}, {+}, {{} and {~} are what type these characters literally.
            PercentButton.SetLabel("%", "µ", "{%}", "µ");
            AndButton.SetLabel("&", "½");
            LParenButton.SetLabel("(", "<", "{(}", "<");
            RParenButton.SetLabel(")", ">", "{)}", ">");
            DashButton.SetLabel("-", "[");
            UnderscoreButton.SetLabel("_", "]");
            EqualsButton.SetLabel("=", "{", "=", "{{}");
            PlusButton.SetLabel("+", "}", "{+}", "{}}");
            BackslashButton.SetLabel("\\", "|");
            SemicolonButton.SetLabel(";", "¦");
            ColonButton.SetLabel(":", "¶");
            DQuoteButton.SetLabel("\"", "°");
            AsteriskButton.SetLabel("*", "~", "*", "{~}");
            SlashButton.SetLabel( "/","^", "/", "{^}");
            NumpadOffButton.SetNonCapLabel("&123", "");
            NumpadCtrlButton.SetNonCapLabel("Ctrl", "");
            NumpadCapsButton.SetNonCapLabel("Caps", "");
            NumpadSpaceButton.SetNonCapLabel("Space", " ");
            Num0Button.SetLabel("0");
            Num1Button.SetLabel("1");
            Num2Button.SetLabel("2");
            Num3Button.SetLabel("3");
            Num4Button.SetLabel("4");
            Num5Button.SetLabel("5");
            Num6Button.SetLabel("6");
            Num7Button.SetLabel("7");
            Num8Button.SetLabel("8");
            Num9Button.SetLabel("9");
            NumpadPeriodButton.SetLabel(".");
            NumpadEnterButton.SetNonCapLabel("Enter", "{ENTER}");
            NumpadAltlayoutButton.SetLabel("Alt", "");

            // These keys get the darker less-important background whenever they are not
            // highlighted.
            TabButton.IsLessImportantButton = true;
            LShiftButton.IsLessImportantButton = true;
            RShiftButton.IsLessImportantButton = true;
            LeftButton.IsLessImportantButton = true;
            RightButton.IsLessImportantButton = true;
            CapsButton.IsLessImportantButton = true;
            CtrlButton.IsLessImportantButton = true;
            AltButton.IsLessImportantButton = true;
            NumpadCircleLeftArrowButton.IsLessImportantButton = true;
            NumpadCircleRightArrowButton.IsLessImportantButton = true;
            NumpadBackspaceButton.IsLessImportantButton = true;
            NumpadEnterButton.IsLessImportantButton = true;
            NumpadPeriodButton.IsLessImportantButton = true;
            NumpadAltlayoutButton.IsLessImportantButton = true;
            NumpadLeftButton.IsLessImportantButton = true;
            NumpadRightButton.IsLessImportantButton = true;
            NumpadCapsButton.IsLessImportantButton = true;
            NumpadCtrlButton.IsLessImportantButton = true;
            NumpadButton.IsLessImportantButton = true;
            NumpadOffButton.IsLessImportantButton = true;
            NumpadCtrlButton.IsEnabled = false;  //There's no ctrl on numpad keys yet
            NumpadCapsButton.IsEnabled = false;  //There's no capslock on numpad keys yet
            // This is also the list SetCase walks, so membership here decides whether Shift and
            // Caps change a key.
            _textKeys = new IDalladexKey[] {
                AButton, BButton, CButton, DButton,
                EButton, FButton, GButton, HButton,
                IButton, JButton, KButton, LButton,
                MButton, NButton, OButton, PButton,
                QButton, RButton, SButton, TButton,
                UButton, VButton, WButton, XButton,
                YButton, ZButton, BackspaceButton, QuoteButton,
                EnterButton, CommaButton, PeriodButton, QuestionButton,
                SpaceButton, LeftButton, RightButton,NumpadCapsButton
            };
            // SetNumpadKeys walks this list, so membership decides which keys the circle arrows
            // switch.
            _numpadInputKeys = new IDalladexKey[]
            {
                TabButton,ExclamationButton,AtButton,PoundButton,
                DollarButton,PercentButton,AndButton,LParenButton,
                RParenButton,DashButton,UnderscoreButton,EqualsButton,
                PlusButton,BackslashButton,SemicolonButton,ColonButton,
                DQuoteButton,AsteriskButton,SlashButton, NumpadLeftButton,
                NumpadRightButton,NumpadSpaceButton,Num0Button,Num1Button,
                Num2Button,Num3Button,Num4Button,Num5Button,
                Num6Button,Num7Button,Num8Button,Num9Button,
                NumpadPeriodButton,NumpadBackspaceButton,NumpadEnterButton

            };
            _controlKeys = new IDalladexKey[] { NumpadButton, LShiftButton, RShiftButton, CtrlButton,
                CapsButton,AltButton,NumpadCircleLeftArrowButton,NumpadCircleRightArrowButton,NumpadCtrlButton,
                NumpadAltlayoutButton,NumpadOffButton
            };
            // Keys get callbacks rather than fixed brushes, so the keyboard's palette decides each
            // key's colours from its highlight, enabled and importance state.
            foreach (var key in _textKeys)
            {
                key.SetParentForegroundBrush(GetForegroundBrush);
                key.SetParentBackgroundBrush(GetBackgroundBrush);
                key.Highlight(false);
                key.OnButtonClick += RaiseKeyFound;
            }
            foreach (var key in _numpadInputKeys)
            {
                key.SetParentForegroundBrush(GetForegroundBrush);
                key.SetParentBackgroundBrush(GetBackgroundBrush);
                key.Highlight(false);
                key.OnButtonClick += RaiseKeyFound;
            }
            // RaiseKeyFound is deliberately not attached here; each control key gets its own
            // handler below.
            foreach (var key in _controlKeys)
            {
                key.SetParentForegroundBrush(GetForegroundBrush);
                key.SetParentBackgroundBrush(GetBackgroundBrush);
                key.Highlight(false);
            }

            LShiftButton.OnButtonClick += ShiftPressed;
            RShiftButton.OnButtonClick += ShiftPressed;

            CapsButton.OnButtonClick += CapsLockPressed;

            NumpadButton.OnButtonClick += NumpadPressed;
            NumpadOffButton.OnButtonClick += NumpadOffPressed;

            // The symbol page starts on its first set, so only the right arrow, which leads to the
            // second set, begins enabled.
            NumpadCircleLeftArrowButton.OnButtonClick += NumpadCircleLeftArrowButtonClick;
            NumpadCircleRightArrowButton.OnButtonClick += NumpadCircleRightArrowButtonClick;
            //numpad alternate keyset has shift built-in
            NumpadCircleLeftArrowButton.IsEnabled = false;

            // Nothing in this class clears this flag afterwards.
            NumpadOffButton.StayHighlighted = true;
            CtrlButton.OnButtonClick += ControlPressed;
            NumpadCtrlButton.OnButtonClick += ControlPressed;
            AltButton.OnButtonClick += AltPressed;
            NumpadAltlayoutButton.OnButtonClick += AltPressed;
        }

        /// <summary>
        /// Toggles one-shot Shift and drops Caps Lock. Example: with Caps on, pressing Shift sets
        /// shift true and uppercase true; the next key then clears shift and SetCase(false) returns
        /// to lowercase, leaving Caps Lock off.
        /// </summary>
        private void ShiftPressed(string s)
        {
            _capslockMode = false;
            _shiftMode = !_shiftMode;
            _uppercase = _shiftMode;
            SetCase(_uppercase);
            LShiftButton.StayHighlighted = _uppercase;
            RShiftButton.StayHighlighted = _uppercase;
            CapsButton.StayHighlighted = false;
        }
        /// <summary>
        /// Toggles persistent Caps Lock and cancels any pending Shift, moving the sticky highlight
        /// from the Shift keys to Caps.
        /// </summary>
        private void CapsLockPressed(string s)
        {
            _shiftMode = false;
            _capslockMode = !_capslockMode;
            _uppercase = _capslockMode;
            SetCase(_uppercase);
            LShiftButton.StayHighlighted = false;
            RShiftButton.StayHighlighted = false;
            CapsButton.StayHighlighted = _uppercase;
        }

        /// <summary>
        /// Both Ctrl buttons share one flag, so their highlights always match.
        /// </summary>
        private void ControlPressed(string s)
        {
            _controlMode = !_controlMode;
            CtrlButton.StayHighlighted = _controlMode;
            NumpadCtrlButton.StayHighlighted = _controlMode;
        }

        /// <summary>
        /// Both Alt buttons share one flag; RaiseKeyFound clears it after the next key.
        /// </summary>
        private void  AltPressed(string s)
        {
            _altMode = !_altMode;
            AltButton.StayHighlighted = _altMode;
            NumpadAltlayoutButton.StayHighlighted = _altMode;
        }

        /// <summary>
        /// Shows the symbol page with its arrows reset for the first set; SetNumpadKeys is not
        /// called, so the keys keep whichever set was last chosen.
        /// </summary>
        private void NumpadPressed(string s)
        {
            ToggleNumpad(false, true);
            KeyTabControl.SelectedIndex = 1;
        }

        private void NumpadOffPressed(string s)
        {
            ToggleNumpad(true, false);
            KeyTabControl.SelectedIndex = 0;
        }

        /// <summary>
        /// Enables or disables each circle arrow and swaps in its matching normal or disabled image
        /// from the assembly's pack resources.
        /// </summary>
        private void ToggleNumpad(bool enableCircleLeftArrowButton, bool enableCircleRightArrowButton)
        {
            NumpadCircleLeftArrowButton.IsEnabled = enableCircleLeftArrowButton;
            NumpadCircleLeftArrowButton.Source = enableCircleLeftArrowButton
                ? new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Dalladex.Keyboard;component/Resources/circle-left-arrow.tif"))
                : new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Dalladex.Keyboard;component/Resources/circle-left-arrow-disabled.tif"));

            NumpadCircleRightArrowButton.IsEnabled = enableCircleRightArrowButton;
            NumpadCircleRightArrowButton.Source = enableCircleRightArrowButton
                ? new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Dalladex.Keyboard;component/Resources/circle-right-arrow.tif"))
                : new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Dalladex.Keyboard;component/Resources/circle-right-arrow-disabled.tif"));
        }
        /// <summary>
        /// Returns the symbol keys to their first set and reverses which arrow is usable.
        /// </summary>
        private void NumpadCircleLeftArrowButtonClick(string s)
        {
            ToggleNumpad(false, true);
            SetNumpadKeys(false);
        }

        /// <summary>
        /// Moves the symbol keys to their second set through the same SetUppercase call the letters
        /// use for case.
        /// </summary>
        private void NumpadCircleRightArrowButtonClick(string s)
        {
            ToggleNumpad(true, false);
            SetNumpadKeys(true);
        }

        /// <summary>
        /// Only the enabled state chooses the foreground; the highlighted argument does not change
        /// the result.
        /// </summary>
        private Brush GetForegroundBrush(bool highlighted, bool isEnabled)
        {
            if (!isEnabled)
                return _disabledForegroundBrush;
            return _defaultForegroundBrush;
        }

        private Brush GetBackgroundBrush(bool highlighted, bool useLessImportantButtonBackground)
        {
            if (highlighted)
                return _highlightBackgroundBrush;
            return useLessImportantButtonBackground ? _lessImportantButtonBackgroundBrush : _defaultBackgroundBrush;
        }


        /// <summary>
        /// Only _textKeys change case; symbol keys are switched separately by SetNumpadKeys.
        /// </summary>
        private void SetCase(bool upper)
        {
            foreach (var key in _textKeys)
            {
                key.SetUppercase(upper);
            }
        }
         
        private void SetNumpadKeys(bool opt2)
        {
            foreach (var key in _numpadInputKeys)
            {
                key.SetUppercase(opt2);
            }

        }

        /// <summary>
        /// Common click path for all input keys. It ends a pending Shift, then prefixes Ctrl and
        /// then Alt before sending. Example: with Ctrl and Alt both active, "c" becomes "^c" and
        /// then "%^c".
        /// </summary>
        private void RaiseKeyFound(string key)
        {
            if (_shiftMode)
            {
                _shiftMode = false;
                LShiftButton.StayHighlighted = false;
                RShiftButton.StayHighlighted = false;
                SetCase(false);
            }

            if (_controlMode)
            {
                // \x005E is '^', the SendKeys prefix for Ctrl.
                key = "\x005E" + key;
                _controlMode = false;
                CtrlButton.StayHighlighted = false;
                NumpadCtrlButton.StayHighlighted = false;
            }

            if (_altMode)
            {
                // % is the SendKeys prefix for Alt, added after Ctrl so it ends up first in the
                // string.
                key = "%" + key;
                _altMode = false;
                AltButton.StayHighlighted = false;
                NumpadAltlayoutButton.StayHighlighted = false;
            }

            // SendKeys sends to whatever currently has input focus, so the string must already be
            // in SendKeys syntax, with braces around special characters.
            WindowsKeyboard.Send(key);
        }

        /// <summary>
        /// The first key in the tab order of the page shown: tab 0 is the letter page, tab 1 the
        /// symbol page.
        /// </summary>
        public bool DoesFirstControlHaveFocus()
        {
            // Any SelectedIndex other than 0 is treated as the symbol page.
            return KeyTabControl.SelectedIndex == 0 ? QButton.IsKeyboardFocusWithin : TabButton.IsKeyboardFocusWithin;
        }

        /// <summary>
        /// Counterpart for the end of the tab order: AltButton on the letter page,
        /// NumpadAltlayoutButton on any other page.
        /// </summary>
        public bool DoesLastControlHaveFocus()
        {
            return KeyTabControl.SelectedIndex == 0 ? AltButton.IsKeyboardFocusWithin : NumpadAltlayoutButton.IsKeyboardFocusWithin;
        }
    }
}
