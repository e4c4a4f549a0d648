/*
 * Drives a Topaz LCD signature pad: it word-wraps agreement text to the pad's width, splits the
 * lines into pages, and shows a standby message while idle. Callers run one of the public
 * InitializeControl overloads, then DisplayNda, and later ResetPad or StopSignaturePad. Button
 * captions are drawn in a 20-pixel strip at the bottom of the display and registered as keypad
 * hotspots. SigPlusNet1PenUp reads those hotspots to page forward and back, clear ink, or finish.
 * On finishing it raises ExecuteSignatureDone or ExecuteNdaDone, and SaveSignatureImage can then
 * write the captured ink to a bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.UiLocalization;
using System.Diagnostics.CodeAnalysis;

namespace Dalladex.WorkstationDevices.Views
{
    /// <summary>
    /// Interaction logic for TopazSigNdaControl.xaml
    /// </summary>
    public partial class TopazSigNdaControl
    {
        #region Constant/Enum Definitions

        /// <summary>
        /// Measuring "Ty" covers a capital and a descender, so the height returned is a full line
        /// pitch for the wrapped text.
        /// </summary>
        const string TextHeightTestString = "Ty";
        /// <summary>
        /// Pixel height of the signing box above the button strip; SaveSignatureImage also uses it
        /// as the output image height.
        /// </summary>
        const int SignAreaHeight = 100;

        /// <summary>
        /// Selects which button's feedback to draw; the members' order matches the hotspot ids 0 to
        /// 3 used in SetNdaButtonHotSpots.
        /// </summary>
        enum DirectionButtons
        {
            Next,
            Back,
            Done,
            Clear,
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// When false, no signature box or Clear button is ever shown, even on a screen flagged for
        /// capture.
        /// </summary>
        public bool CaptureSignature { get; set; }
        public TopazLcdSigPadSettings SigPadSettings { get; set; }

        #endregion

        #region Private Variables

        uint _lcdWidth;
        uint _lcdHeight;
        /// <summary>
        /// LCD height minus the 20-pixel button strip; text pages and the signing box must fit
        /// above this line.
        /// </summary>
        uint _lcdAdjustedHeight;
        /// <summary>
        /// Index into _screens of the page on display; Next and Back change it before redrawing.
        /// </summary>
        int _currentScreen;
        Font _displayFont;
        /// <summary>
        /// Set once the last page is on the display, and reset by Back.
        /// </summary>
        bool _ndaFinished;
        string _backText;
        int _backLeft;
        int _backwidth;
        string _nextText;
        int _nextLeft;
        int _nextWidth;
        string _doneText;
        int _doneLeft;
        int _doneWidth;
        string _clearText;
        int _clearLeft;
        int _clearWidth;
        /// <summary>
        /// Pages built by GenerateScreens; each holds the lines it shows and whether it hosts the
        /// signing box.
        /// </summary>
        List<TopazLcdSigPadScreen> _screens;
        TopazLcdSigPadScreen _standByScreen;
        /// <summary>
        /// Set by StartCaptureSignature; the Done handler only asks for ink when this is true.
        /// </summary>
        bool _capturingImage;

        #endregion

        #region Events And Delegates

        /// <summary>
        /// Raised when Done is pressed on a page that does not take a signature.
        /// </summary>
        public event ExecuteNdaDoneDelegate ExecuteNdaDone;
        public delegate void ExecuteNdaDoneDelegate();
        /// <summary>
        /// Raised when Done is pressed on the signature page and the pad holds at least one ink
        /// point.
        /// </summary>
        public event ExecuteSignatureDoneDelegate ExecuteSignatureDone;
        public delegate void ExecuteSignatureDoneDelegate();

        #endregion

        public TopazSigNdaControl()
        {
            InitializeComponent();

            // Every LCD measurement and drawn string uses this one font, so the line wrapping and
            // the button layout agree with what is drawn.
            _displayFont = new Font("Arial", 14, System.Drawing.FontStyle.Regular);
        }

        #region Public Method

        public void InitializeControl(bool captureSignature, bool showStandbyMessage, string standbyMessage, int linesPerRefresh)
        {
            CaptureSignature = captureSignature;
            SigPadSettings = new TopazLcdSigPadSettings
                                 {
                                     DisplayStandbyMessage = showStandbyMessage,
                                     StandbyMessage = standbyMessage,
                                     LinesPerRefresh = linesPerRefresh,
                                 };

            InitializeControl();
        }

        public void InitializeControl(bool captureSignature, TopazLcdSigPadSettings sigPadSettings)
        {
            CaptureSignature = captureSignature;
            // A null settings object is replaced by a default instance, so the private initializer
            // can read its fields without a null check.
            SigPadSettings = sigPadSettings ?? new TopazLcdSigPadSettings();

            InitializeControl();
        }        
        public void DisplayNda(string ndaText)
        {
            _ndaFinished = false;
            _currentScreen = 0;
            // The same reset sequence as the standby screen: enable the tablet, clear the LCD and
            // the ink, and shrink both windows to 1x1 so no ink is taken while the text is read.
            SigPlusNet1.SetTabletState(1);

            SigPlusNet1.LCDRefresh(0, 0, 0, (int)_lcdWidth, (int)_lcdHeight);
            SigPlusNet1.ClearTablet();
            SigPlusNet1.SetLCDCaptureMode(2);
            SigPlusNet1.SetSigWindow(1, 0, 0, 1, 1);
            SigPlusNet1.LCDSetWindow(0, 0, 1, 1);

            var lines = GenerateNdaTextLines(ndaText);

            // When wrapping fails or the text is empty, the pad stays cleared and no page or
            // button is shown.
            if (null == lines)
                return;

            GenerateScreens(lines);
            _currentScreen = 0;
            DisplayScreen();

            // With several pages only Next is offered; a single page is the last page at once, so
            // Done is shown, plus Clear when that page hosts the signing box.
            if (_screens.Count > 1)
            {
                SetNdaButtonHotSpots(false, true, false, false);
            }
            else
            {
                _ndaFinished = true;
                var captureSignatureImage = _screens[0].CaptureSignature && CaptureSignature;
                SetNdaButtonHotSpots(false, false, true, captureSignatureImage);
            }

            SigPlusNet1.SetLCDCaptureMode(2);
        }

        public void ResetPad()
        {
            ClearSignaturePad();
            DisplayStandbyScreen();
        }

        public void ClearSignaturePad()
        {
            SigPlusNet1.ClearTablet();
        }

        public void StartCaptureSignature()
        {
            // Places the box right above the button strip; for example, an adjusted height of 140
            // puts its top at y = 40.
            var y = (int)_lcdAdjustedHeight - SignAreaHeight;
            
            // ReSharper disable AssignNullToNotNullAttribute
            var sigImg = new Bitmap(System.IO.Path.Combine(AppFolderPaths.GetApplicationDataFolder(), "sign.bmp"));
            // ReSharper restore AssignNullToNotNullAttribute
            SigPlusNet1.LCDSendGraphic(1, 2, 5, y, sigImg);
            // The bitmap, LCD window and signature window share one rectangle starting at (5, y),
            // so ink is taken only inside the drawn box.
            SigPlusNet1.LCDRefresh(2, 5, y, 290, SignAreaHeight);
            SigPlusNet1.LCDSetWindow(5, y, 286, SignAreaHeight);
            SigPlusNet1.SetSigWindow(1, 5, (short)y, 290, SignAreaHeight);
            SigPlusNet1.SetLCDCaptureMode(2);

            _capturingImage = true;
        }

        public void StopSignaturePad()
        {
            SigPlusNet1.SetTabletState(0);
        }

        public bool SaveSignatureImage(string fileName)
        {
            // An empty or null name returns false without touching the device.
            if (string.IsNullOrEmpty(fileName))
                return false;

            try
            {
                // The ink is rendered into a 400 x 100 image; any exception is passed to
                // HandleException and reported as false.
                SigPlusNet1.SetImageXSize(400);
                SigPlusNet1.SetImageYSize(SignAreaHeight);
                SigPlusNet1.SetJustifyMode(5);
                
                var bmp = new Bitmap(SigPlusNet1.GetSigImage());
                bmp.Save(fileName, System.Drawing.Imaging.ImageFormat.Bmp);

                return true;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public bool IsSignaturePresent()
        {
            // Any captured point counts as a signature, however short the stroke.
            return SigPlusNet1.NumberOfTabletPoints() > 0;
        }

        #endregion

        #region Private Methods

        void InitializeControl()
        {
            // Without a connected tablet nothing is measured or drawn, and the size and button
            // fields keep their defaults.
            if (!SigPlusNet1.TabletConnectQuery())
                return;

            InitializeLocationInformation();
            
            // Whatever text is set here is not drawn, because DisplayStandbyScreen returns before
            // writing lines when DisplayStandbyMessage is false.
            if (!SigPadSettings.DisplayStandbyMessage)
                SigPadSettings.StandbyMessage = @"test";
            
            _standByScreen = new TopazLcdSigPadScreen() { Lines = GenerateNdaTextLines(SigPadSettings.StandbyMessage) };

            DisplayStandbyScreen();
        }

        void InitializeLocationInformation()
        {
            // Gets the LCD screen size
            var lcdSize = SigPlusNet1.LCDGetLCDSize();
            // The size comes packed with the width in the low 16 bits and the height in the high
            // 16 bits; for example, (64 << 16) | 240 gives a width of 240 and a height of 64.
            _lcdWidth = lcdSize & 0x0000FFFF;
            _lcdHeight = (lcdSize & 0xFFFF0000) >> 16;
            // Reserves 20 pixels at the bottom for captions, which sit at this y with hotspots 18
            // pixels high.
            _lcdAdjustedHeight = _lcdHeight - 20;

            // Gets the size of the button's on the topaz for centering
            _backText = UiLocalizationUtilities.Translate(Localization.LcdBackButtonCaption);
            _backwidth = SigPlusNet1.LCDStringWidth(_displayFont, _backText);
            // Back is pinned 15 pixels from the left edge, while Next and Done below are
            // right-aligned 15 pixels from the right edge.
            _backLeft = 15;

            _nextText = UiLocalizationUtilities.Translate(Localization.LcdNextButtonCaption);
            _nextWidth = SigPlusNet1.LCDStringWidth(_displayFont, _nextText);
            _nextLeft = (int)(_lcdWidth - _nextWidth - 15);

            _doneText = UiLocalizationUtilities.Translate(Localization.LcdDoneButtonCaption);
            _doneWidth = SigPlusNet1.LCDStringWidth(_displayFont, _doneText);
            _doneLeft = (int)(_lcdWidth - _doneWidth - 15);

            _clearText = UiLocalizationUtilities.Translate(Localization.LcdClearButtonCaption);
            _clearWidth = SigPlusNet1.LCDStringWidth(_displayFont, _clearText);
            // Clear is centred; for example, a width of 320 and a caption of 40 give a left edge
            // of 140.
            _clearLeft = (int)(_lcdWidth - _clearWidth) / 2;
        }


        [SuppressMessage("Microsoft.Performance", "CA1806:DoNotIgnoreMethodResults", MessageId = "System.String.Split(System.Char[])")]
        List<string> GenerateNdaTextLines(string ndaText)
        {
            // Null or empty text yields null rather than an empty list, and callers treat null as
            // nothing to show.
            if (string.IsNullOrEmpty(ndaText))
                return null;

            int lineCount = 0;

            // A separate SigPlusNET instance does the measuring, not the on-screen control; the
            // finally block disposes it.
            var sigPlusNet = new Topaz.SigPlusNET();

            try
            {
                var lines = new List<string>();

                string temp = "";
                int lineWidth = 0;
                string tempLine = "";

                // Splitting on CR and on LF alike means CRLF produces an empty paragraph in
                // between; that paragraph adds no line, because a final line is only kept when it
                // is longer than one character.
                var paragraphs = ndaText.Split(new[] { '\r', '\n' });
                int lineIndex = 0;
                int paragraphIndex = 0;
                var line = paragraphs[paragraphIndex].Trim().Split(new char[] { ' ' });

                // Words are added to temp one by one; tempLine keeps the longest prefix that fits,
                // including a trailing space when even that fits.
                while (paragraphIndex < paragraphs.Length && lineIndex < line.Length)
                {
                    temp += line[lineIndex];
                    lineWidth = sigPlusNet.LCDStringWidth(_displayFont, temp);

                    // A word that is wider than the LCD on its own still starts a line by itself.
                    if (lineWidth < _lcdWidth || tempLine.Length == 0)
                    {
                        tempLine = temp;
                        temp += " ";
                        lineWidth = sigPlusNet.LCDStringWidth(_displayFont, temp);

                        if (lineWidth < _lcdWidth)
                        {
                            tempLine = temp;
                        }
                    }
                    else
                    {
                        // The word made temp too wide, so the fitted line is emitted and lineIndex
                        // is stepped back so that the same word starts the next line.
                        lines.Add(tempLine);
                        lineCount++;
                        lineIndex--;
                        temp = "";
                        tempLine = "";
                    }

                    lineIndex++;

                    // At the end of a paragraph the trailing space is removed and the remaining
                    // text is added as its last line; the state then moves on to the next
                    // paragraph's words.
                    if (lineIndex == line.Length)
                    {
                        if (tempLine[tempLine.Length - 1] == ' ')
                        {
                            tempLine = tempLine.Substring(0, tempLine.Length - 1);
                        }
                        if (tempLine.Length > 1
                            && tempLine[tempLine.Length - 1] != ' ')
                        {
                            lines.Add(tempLine);
                            lineCount++;
                        }

                        temp = "";
                        tempLine = "";
                        lineIndex = 0;
                        paragraphIndex++;
                        if (paragraphIndex < paragraphs.Length)
                        {
                            line = paragraphs[paragraphIndex].Split(new[] { ' ' });
                        }
                    }

                    // Every LinesPerRefresh emitted lines, the measuring instance is disposed, a
                    // garbage collection is forced, and a fresh instance is created.
                    if (lineCount >= SigPadSettings.LinesPerRefresh)
                    {
                        sigPlusNet.Dispose();
                        GC.Collect();

                        sigPlusNet = new Topaz.SigPlusNET();

                        lineCount = 0;
                    }
                }

                return lines;
            }
            catch (SystemException ex)
            {
                ex.HandleException();
                MessageBox.Show(UiLocalizationUtilities.Translate(Localization.UnableToParseAdjustRefreshString),
                                UiLocalizationUtilities.Translate(Localization.ParsingErrorTitle));
                return null;
            }
            catch (Exception ex)
            {
                ex.HandleException();
                MessageBox.Show(UiLocalizationUtilities.Translate(Localization.UnableToParseNdaString),
                                UiLocalizationUtilities.Translate(Localization.ParsingErrorTitle));
                return null;
            }
            finally
            {
                if (sigPlusNet != null)
                {
                    sigPlusNet.Dispose();
                    GC.Collect();
                }
            }
        }

        void GenerateScreens(List<string> lines)
        {
            var lineHeight = SigPlusNet1.LCDStringHeight(_displayFont, TextHeightTestString);
            // Pages hold as many whole lines as fit above the button strip; for example, a height
            // of 140 and a line height of 22 give 6.
            var linesPerScreen = (int)Math.Floor(_lcdAdjustedHeight / (double)lineHeight);
            
            if (linesPerScreen < 0)
                return;

            _screens = new List<TopazLcdSigPadScreen>();

            var lineIndex = 0;

            while (lineIndex < lines.Count)
            {
                var newScreen = new TopazLcdSigPadScreen();

                for (var i = 0; i < linesPerScreen; i++)
                {
                    if (lineIndex >= lines.Count)
                        break;

                    newScreen.Lines.Add(lines[lineIndex]);

                    lineIndex++;
                }

                _screens.Add(newScreen);
            }

            // Without signature capture no page gets the signing box.
            if (!CaptureSignature)
                return;

            // If there's enough space left on the last screen, place the signature area there instead of
            // generating a new screen.
            var lastScreen = _screens[_screens.Count - 1];
            // For example, 6 lines of 22 pixels on a 140-pixel area leave 8, which is under 100,
            // so an extra empty page holds the box; a single line leaves 118, so it fits on that
            // page.
            var spaceOccupied = lastScreen.Lines.Count * lineHeight;
            var availableVerticalSpace = _lcdAdjustedHeight - spaceOccupied;

            if (availableVerticalSpace >= SignAreaHeight)
            {
                lastScreen.CaptureSignature = true;
            }
            else
            {
                _screens.Add(new TopazLcdSigPadScreen { CaptureSignature = true });
            }
        }

        void DisplayScreen()
        {
            // Lines are drawn from y = 0 downward without clearing first, so callers clear the LCD
            // before calling this.
            if (_currentScreen < 0)
                return;

            var screen = _screens[_currentScreen];
            var refresh = SigPlusNet1.LCDStringHeight(_displayFont, TextHeightTestString);
            var height = 0;

            foreach (var line in screen.Lines)
            {
                SigPlusNet1.LCDWriteString(0, 2, 0, height, _displayFont, line);
                height += refresh;
            }

            // Drawing a flagged page also opens the signing box, so returning to that page reopens
            // it.
            if (screen.CaptureSignature && CaptureSignature)
                StartCaptureSignature();
        }

        void DisplayStandbyScreen()
        {
            // Regardless of if we're showing a message or not, enable the pad and clear the LCD
            SigPlusNet1.SetTabletState(1);
            SigPlusNet1.LCDRefresh(0, 0, 0, (int)_lcdWidth, (int)_lcdHeight);
            SigPlusNet1.ClearTablet();
            SigPlusNet1.SetLCDCaptureMode(2);
            SigPlusNet1.SetSigWindow(1, 0, 0, 1, 1);
            SigPlusNet1.LCDSetWindow(0, 0, 1, 1);

            var refresh = SigPlusNet1.LCDStringHeight(_displayFont, TextHeightTestString);

            // The tablet is enabled and cleared even when no message is shown.
            if (!SigPadSettings.DisplayStandbyMessage || _standByScreen == null)
            {
                SigPlusNet1.SetLCDCaptureMode(2);
                return;
            }

            // Vertically centering the text on the LCD
            var totalLineHeight = refresh * _standByScreen.Lines.Count;
            // Centring uses the full LCD height rather than the adjusted one; for example, a
            // height of 64 and 2 lines of 16 give a first line at y = 16.
            var height = (int)(_lcdHeight - totalLineHeight) / 2;

            foreach (var line in _standByScreen.Lines)
            {
                SigPlusNet1.LCDWriteString(0, 2, 0, height, _displayFont, line);
                height += refresh;
            }

            SigPlusNet1.SetLCDCaptureMode(2);
        }

        /// <summary>
        /// Draws each requested caption on the button strip and registers a hotspot the width of
        /// its text; the ids are 0 Next, 1 Back, 2 Done and 3 Clear, matching the queries in
        /// SigPlusNet1PenUp.
        /// </summary>
        void SetNdaButtonHotSpots(bool showBack, bool showNext, bool showDone, bool showClear)
        {
            if (showBack)
            {
                SigPlusNet1.LCDWriteString(0, 2, _backLeft, (int)_lcdAdjustedHeight, _displayFont, _backText);
                SigPlusNet1.KeyPadAddHotSpot(1, 1, (short)_backLeft, (short)_lcdAdjustedHeight, (short)_backwidth, 18);
            }
            if (showNext)
            {
                SigPlusNet1.LCDWriteString(0, 2, _nextLeft, (int)_lcdAdjustedHeight, _displayFont, _nextText);
                SigPlusNet1.KeyPadAddHotSpot(0, 1, (short)_nextLeft, (short)_lcdAdjustedHeight, (short)_nextWidth, 18);
            }
            if (showDone)
            {
                SigPlusNet1.LCDWriteString(0, 2, _doneLeft, (int)_lcdAdjustedHeight, _displayFont, _doneText);
                SigPlusNet1.KeyPadAddHotSpot(2, 1, (short)_doneLeft, (short)_lcdAdjustedHeight, (short)_doneWidth, 18);
            }
            if (showClear)
            {
                SigPlusNet1.LCDWriteString(0, 2, _clearLeft, (int)_lcdAdjustedHeight, _displayFont, _clearText);
                SigPlusNet1.KeyPadAddHotSpot(3, 1, (short)_clearLeft, (short)_lcdAdjustedHeight, (short)_clearWidth, 18);
            }
        }

        /// <summary>
        /// Each case first refreshes the pressed button's rectangle with mode 1, then refreshes the
        /// whole display with mode 0; only Next and Back also clear the tablet ink.
        /// </summary>
        void DisplayButtonPressFeedback(DirectionButtons buttonPressed)
        {
            switch (buttonPressed)
            {
                case DirectionButtons.Next:
                    SigPlusNet1.LCDRefresh(1, _nextLeft, (int)(short)_lcdAdjustedHeight, _nextWidth, 18);
                    SigPlusNet1.ClearTablet();
                    SigPlusNet1.LCDRefresh(0, 0, 0, (int)(short)_lcdWidth, (int)(short)(_lcdAdjustedHeight + 20));
                    break;
                case DirectionButtons.Back:
                    SigPlusNet1.LCDRefresh(1, _backLeft, (int)(short)_lcdAdjustedHeight, _backwidth, 18);
                    SigPlusNet1.ClearTablet();
                    SigPlusNet1.LCDRefresh(0, 0, 0, (int)(short)_lcdWidth, (int)(short)(_lcdAdjustedHeight + 20));
                    break;
                case DirectionButtons.Done:
                    SigPlusNet1.LCDRefresh(1, _doneLeft, (int)(short)_lcdAdjustedHeight, _doneWidth, 18);
                    SigPlusNet1.LCDRefresh(0, 0, 0, (int)(short)_lcdWidth, (int)(short)(_lcdAdjustedHeight + 20));
                    break;
                case DirectionButtons.Clear:
                    SigPlusNet1.LCDRefresh(1, _clearLeft, (int)(short)_lcdAdjustedHeight, _clearWidth, 18);
                    SigPlusNet1.LCDRefresh(0, 0, 0, (int)(short)_lcdWidth, (int)(short)(_lcdAdjustedHeight + 20));
                    break;
            }
        }

        /// <summary>
        /// Hotspots are checked in the order Next, Back, Done, Clear, each in its own if rather
        /// than an else chain.
        /// </summary>
        void SigPlusNet1PenUp(object sender, EventArgs e)
        {
            // next button
            if (SigPlusNet1.KeyPadQueryHotSpot(0) > 0)
            {
                // The page index moves before the hotspot list is cleared and the page redrawn, so
                // DisplayScreen draws the new page.
                _currentScreen++;
                SigPlusNet1.KeyPadClearHotSpotList();
                DisplayButtonPressFeedback(DirectionButtons.Next);

                if (_ndaFinished)
                {
                    SigPlusNet1.KeyPadClearHotSpotList();
                }

                DisplayScreen();

                // Pages before the last get Back and Next; the last page gets Back, Done, and
                // Clear when it hosts the signing box, and marks the agreement as read.
                if (_currentScreen < _screens.Count-1)
                {
                    SetNdaButtonHotSpots(true, true, false, false);
                }
                else
                {
                    var captureSignatureImage = _screens[_currentScreen].CaptureSignature && CaptureSignature;
                    SetNdaButtonHotSpots(true, false, true, captureSignatureImage);
                    _ndaFinished = true;
                }

                SigPlusNet1.SetLCDCaptureMode(2);
                
            }

            // back button
            if (SigPlusNet1.KeyPadQueryHotSpot(1) > 0)
            {
                _currentScreen--;
                _ndaFinished = false;
                SigPlusNet1.KeyPadClearHotSpotList();
                DisplayButtonPressFeedback(DirectionButtons.Back);
                DisplayScreen();
                // Back is offered only when an earlier page exists; Next is always offered,
                // because going back means a later page exists.
                SetNdaButtonHotSpots(_currentScreen > 0, true, false, false);
                SigPlusNet1.SetLCDCaptureMode(2);
            }

            // done button
            if (SigPlusNet1.KeyPadQueryHotSpot(2) > 0)
            {
                SigPlusNet1.KeyPadClearHotSpotList();
                DisplayButtonPressFeedback(DirectionButtons.Done);

                // Only the signature path demands ink; on any other page Done raises
                // ExecuteNdaDone straight away.
                if (_capturingImage && CaptureSignature && _screens[_currentScreen].CaptureSignature)
                {
                    // if no sugnature is on the device, show the signature screen again
                    if (!IsSignaturePresent())
                    {
                        DisplayScreen();
                        // The page is redrawn with Done and Clear, and with Back only when there
                        // are several pages.
                        SetNdaButtonHotSpots(_screens.Count > 1, false, true, true);
                        SigPlusNet1.SetLCDCaptureMode(2);
                        return;
                    }

                    if (ExecuteSignatureDone != null)
                        ExecuteSignatureDone();
                        
                    // Both Done paths return, so the ClearSigWindow call at the end of this
                    // handler is skipped.
                    return;
                }

                if (ExecuteNdaDone != null)
                    ExecuteNdaDone();

                return;
            }

            // clear button
            if (SigPlusNet1.KeyPadQueryHotSpot(3) > 0)
            {
                // Ink is dropped from the window and the tablet before the display is redrawn, so
                // the signer starts on a blank box.
                SigPlusNet1.ClearSigWindow(1);
                SigPlusNet1.ClearTablet();

                DisplayButtonPressFeedback(DirectionButtons.Clear);

                SigPlusNet1.LCDRefresh(2, 0, 0, (int)_lcdWidth, (int)_lcdHeight);
                DisplayScreen();

                SetNdaButtonHotSpots(_screens.Count > 1, false, true, true);
                SigPlusNet1.SetLCDCaptureMode(2);
            }

            // Runs after every pen-up that did not return from the Done branch, including pen-ups
            // that hit no hotspot.
            SigPlusNet1.ClearSigWindow(1);
        }

        #endregion
    }
}
