using System.Linq;
using Dalladex.Keyboard;
using Xunit;
using BitmapImage = Dalladex.Keyboard.System.Windows.Media.Imaging.BitmapImage;
using Button = Dalladex.Keyboard.System.Windows.Controls.Button;

namespace Dalladex.Tests.Keyboard
{
    /// <summary>
    /// 088's on-screen keyboard (J056) as the ActiveX host builds it: taps on the keys send their keystrokes in SendKeys'
    /// syntax to the window that has the focus. The WPF keys run against the double in DalladexKeyboardDouble.cs,
    /// which records what SendKeys would be given.
    /// </summary>
    public class KeyboardTests
    {
        private readonly DalladexKeyboard _keyboard;

        public KeyboardTests()
        {
            WindowsKeyboard.Sent.Clear();
            using (var host = new VBDalladexKeyboard())
                _keyboard = (DalladexKeyboard)((ElementHost)host.Controls[0]).Child;
        }

        private static string[] Tap(params Button[] keys)
        {
            WindowsKeyboard.Sent.Clear();
            foreach (var key in keys)
                key.PerformClick();
            return WindowsKeyboard.Sent.ToArray();
        }

        [Fact]
        public void TappedKeysTypeIntoTheFocusedWindow()
        {
            var k = _keyboard;
            Assert.Equal(new[] { "H", "i", " ", "{BACKSPACE}", "!", "{ENTER}" },
                Tap(k.LShiftButton.Button, k.HButton.Button, k.IButton.Button, k.SpaceButton.Button, k.BackspaceButton.Button,
                    k.LShiftButton.Button, k.QuestionButton.Button, k.EnterButton.Button));
            Assert.Equal("h", k.HButton.KeyText.Content);
        }

        [Fact]
        public void ModifiersShapeTheNextKeys()
        {
            var k = _keyboard;
            // Caps lock holds until tapped again; Ctrl and Alt last one key, Alt outside Ctrl.
            Assert.Equal(new[] { "A", "B", "^c", "%^x", "y", "{LEFT}" },
                Tap(k.CapsButton.Button, k.AButton.Button, k.BButton.Button, k.CapsButton.Button, k.CtrlButton.Button, k.CButton.Button,
                    k.AltButton.Button, k.CtrlButton.Button, k.XButton.Button, k.YButton.Button, k.LeftButton.Button));
            // Shift after caps lock drops caps lock: one capital, then small letters.
            Assert.Equal(new[] { "Q", "w" }, Tap(k.CapsButton.Button, k.RShiftButton.Button, k.QButton.Button, k.WButton.Button));
        }

        [Fact]
        public void SymbolPageSwitchesBetweenItsTwoSets()
        {
            var k = _keyboard;
            Tap(k.NumpadButton.Button);
            Assert.Equal(1, k.KeyTabControl.SelectedIndex);
            Assert.Equal(new[] { "{%}", "{(}", "{+}", "*", "7" },
                Tap(k.PercentButton.Button, k.LParenButton.Button, k.PlusButton.Button, k.AsteriskButton.Button, k.Num7Button.Button));

            // The right arrow shows the second set and lights the left arrow, whose picture comes from the assembly.
            Assert.Equal(new[] { "µ", "<", "{}}", "{~}", "7" },
                Tap(k.NumpadCircleRightArrowButton.Button, k.PercentButton.Button, k.LParenButton.Button, k.PlusButton.Button,
                    k.AsteriskButton.Button, k.Num7Button.Button));
            var left = (BitmapImage)k.NumpadCircleLeftArrowButton.Source;
            Assert.True(k.NumpadCircleLeftArrowButton.IsEnabled);
            Assert.EndsWith("circle-left-arrow.tif", left.UriSource.ToString());
            Assert.Equal(32, left.Picture.Width);
            Assert.False(k.NumpadCircleRightArrowButton.IsEnabled);

            Tap(k.NumpadOffButton.Button);
            Assert.Equal(0, k.KeyTabControl.SelectedIndex);
            Assert.Equal(new[] { "a" }, Tap(k.AButton.Button));
        }
    }
}
