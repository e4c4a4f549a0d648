/*
 * Backs a color picker dialog that keeps one working color, NewColor, in sync with three editable
 * forms: byte RGB with a 0..1 alpha, HSV, and CMYK. Setting any channel property rebuilds NewColor
 * from that form. NewColor's setter then writes the result back into the RGB and CMYK fields,
 * while a guard flag stops those writes from rebuilding NewColor again. HSV is refreshed
 * separately through ColorToHsv after whole-color changes. Commands set a color from a string,
 * swap it into a ten-slot favorites list, sample a window pixel with an eyedropper cursor, and
 * close the dialog by raising RequestClose with DialogResult set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Dalladex.Database.FormEditor.Properties;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Cursor = System.Windows.Input.Cursor;
using FormEditorMouse = System.Windows.Input.Mouse;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public class ColorPickerDialogViewModel : ViewModelBase
    {
        #region Private Fields

        /// <summary>
        /// Set once the first eyedropper pick has attached the mouse-down handlers, so later picks
        /// reuse them instead of adding duplicate handlers.
        /// </summary>
        private bool _isMousedownHandlersAdded;
        private Color _newColor;
        private Color _previousColor;
        private Color _selectedFavoriteColor;
        private byte _colorRValue;
        private byte _colorGValue;
        private byte _colorBValue;
        /// <summary>
        /// Alpha as a 0..1 fraction (ScA), scaled by 255 and truncated when NewColor is rebuilt
        /// from the ARGB fields.
        /// </summary>
        private double _colorScAValue;
        /// <summary>
        /// Guard flag. While false, channel setters only store and notify, without rebuilding
        /// NewColor. It is cleared around bulk updates so that writing R does not recompute
        /// NewColor from a G and B that have not been updated yet.
        /// </summary>
        private bool _canSelectedColorChanged = true;
        private double _colorVValue;
        private double _colorHValue;
        private double _colorSValue;
        private double _colorCValue;
        private double _colorMValue;
        private double _colorYValue;
        private double _colorKValue;
        private LinearGradientBrush _sliderBrush;
        private bool _dialogResult;
        private bool _isColorPickerDialogHitTestVisible;

        #endregion Private Fields

        #region Public Delegates

        /// <summary>
        /// Raised by both OK and Cancel after DialogResult is set, so a listener can read the
        /// result and close the window.
        /// </summary>
        public event EventHandler RequestClose;

        #endregion Public Delegates

        #region Public Properties

        /// <summary>
        /// MouseDownHandler ignores clicks unless this is true, and sets it back to false after
        /// each sample. This class never sets it to true itself.
        /// </summary>
        public bool IsColorPickerDialogHitTestVisible
        {
            get { return _isColorPickerDialogHitTestVisible; }
            set
            {
                if (_isColorPickerDialogHitTestVisible == value) return;
                _isColorPickerDialogHitTestVisible = value;
                OnPropertyChanged(() => IsColorPickerDialogHitTestVisible);
            }
        }

        /// <summary>
        /// Holds the ten default grays seeded in the constructor. AddFavoriteColorCommandExecute
        /// overwrites one slot at a time, so the count stays ten.
        /// </summary>
        public ObservableCollection<Color> FavoriteColors { get; set; }

        public Color SelectedFavoriteColor
        {
            get { return _selectedFavoriteColor; }
            set
            {
                if (Equals(_selectedFavoriteColor, value))
                    return;
                _selectedFavoriteColor = value;
                OnPropertyChanged(() => SelectedFavoriteColor);
            }
        }

        /// <summary>
        /// Central color that OK/Cancel compare and the view shows. Its setter updates the ARGB and
        /// CMYK fields but not H, S and V. Callers that replace the whole color call ColorToHsv
        /// afterwards.
        /// </summary>
        public Color NewColor
        {
            get { return _newColor; }
            set
            {
                if (Equals(_newColor, value))
                    return;
                _newColor = value;
                OnPropertyChanged(() => NewColor);

                // The guard is off while the derived fields are written, so each of those setters
                // only stores its value and does not call back into this setter.
                _canSelectedColorChanged = false;
                ColorToArgb(NewColor);
                ColorToCmyk(NewColor);
                _canSelectedColorChanged = true;
            }
        }

        public Color PreviousColor
        {
            get { return _previousColor; }
            set
            {
                if (Equals(_previousColor, value))
                    return;
                _previousColor = value;
                OnPropertyChanged(() => PreviousColor);
            }
        }

        public byte ColorRValue
        {
            get { return _colorRValue; }
            set
            {
                if (Equals(_colorRValue, value))
                    return;
                _colorRValue = value;
                OnPropertyChanged(() => ColorRValue);
                // Rebuilds NewColor from all four ARGB fields. For example, ScA 0.5 gives
                // (byte)127.5 = 127 alpha. The H, S and V fields keep their old values.
                if (_canSelectedColorChanged)
                    NewColor = Color.FromArgb((byte) (ColorScAValue*255),
                        ColorRValue, ColorGValue, ColorBValue);
            }
        }

        public byte ColorGValue
        {
            get { return _colorGValue; }
            set
            {
                if (Equals(_colorGValue, value))
                    return;
                _colorGValue = value;
                OnPropertyChanged(() => ColorGValue);
                if (_canSelectedColorChanged)
                    NewColor = Color.FromArgb((byte) (ColorScAValue*255),
                        ColorRValue, ColorGValue, ColorBValue);
            }
        }

        public byte ColorBValue
        {
            get { return _colorBValue; }
            set
            {
                if (Equals(_colorBValue, value))
                    return;
                _colorBValue = value;
                OnPropertyChanged(() => ColorBValue);
                if (_canSelectedColorChanged)
                    NewColor = Color.FromArgb((byte) (ColorScAValue*255),
                        ColorRValue, ColorGValue, ColorBValue);
            }
        }

        public Double ColorScAValue
        {
            get { return _colorScAValue; }
            set
            {
                if (Equals(_colorScAValue, value))
                    return;
                _colorScAValue = value;
                OnPropertyChanged(() => ColorScAValue);
                if (_canSelectedColorChanged)
                    NewColor = Color.FromArgb((byte) (ColorScAValue*255),
                        ColorRValue, ColorGValue, ColorBValue);
            }
        }

        public double ColorHValue
        {
            get { return _colorHValue; }
            set
            {
                if (Equals(_colorHValue, value))
                    return;
                _colorHValue = value;
                OnPropertyChanged(() => ColorHValue);
                // HSV edits rebuild NewColor, which refreshes RGB and CMYK but leaves H, S and V
                // exactly as entered. ColorFromHsv always returns an opaque color.
                if (_canSelectedColorChanged)
                    NewColor = ColorFromHsv(ColorHValue, ColorSValue, ColorVValue);
            }
        }

        public double ColorSValue
        {
            get { return _colorSValue; }
            set
            {
                if (Equals(_colorSValue, value))
                    return;
                _colorSValue = value;
                OnPropertyChanged(() => ColorSValue);
                if (_canSelectedColorChanged)
                    NewColor = ColorFromHsv(ColorHValue, ColorSValue, ColorVValue);
            }
        }

        public double ColorVValue
        {
            get { return _colorVValue; }
            set
            {
                if (Equals(_colorVValue, value))
                    return;
                _colorVValue = value;
                OnPropertyChanged(() => ColorVValue);
                if (_canSelectedColorChanged)
                    NewColor = ColorFromHsv(ColorHValue, ColorSValue, ColorVValue);
            }
        }

        public double ColorCValue
        {
            get { return _colorCValue; }
            set
            {
                if (Equals(_colorCValue, value))
                    return;
                // Clamps the input into 0..1, so 1.3 stores 1 and -0.2 stores 0. The check runs
                // after the equality test against the unclamped value.
                value = value > 1 ? 1 : value < 0 ? 0 : value;
                _colorCValue = value;
                OnPropertyChanged(() => ColorCValue);
                // ColorFromCmyk builds the color with FromRgb, so an alpha chosen earlier is
                // replaced by full opacity.
                if (_canSelectedColorChanged)
                    NewColor = ColorFromCmyk(ColorCValue, ColorMValue, ColorYValue, ColorKValue);
            }
        }

        public double ColorMValue
        {
            get { return _colorMValue; }
            set
            {
                if (Equals(_colorMValue, value))
                    return;
                value = value > 1 ? 1 : value < 0 ? 0 : value;
                _colorMValue = value;
                OnPropertyChanged(() => ColorMValue);
                if (_canSelectedColorChanged)
                    NewColor = ColorFromCmyk(ColorCValue, ColorMValue, ColorYValue, ColorKValue);
            }
        }

        public double ColorYValue
        {
            get { return _colorYValue; }
            set
            {
                if (Equals(_colorYValue, value))
                    return;
                value = value > 1 ? 1 : value < 0 ? 0 : value;
                _colorYValue = value;
                OnPropertyChanged(() => ColorYValue);
                if (_canSelectedColorChanged)
                    NewColor = ColorFromCmyk(ColorCValue, ColorMValue, ColorYValue, ColorKValue);
            }
        }

        public double ColorKValue
        {
            get { return _colorKValue; }
            set
            {
                if (Equals(_colorKValue, value))
                    return;
                value = value > 1 ? 1 : value < 0 ? 0 : value;
                _colorKValue = value;
                OnPropertyChanged(() => ColorKValue);
                if (_canSelectedColorChanged)
                    NewColor = ColorFromCmyk(ColorCValue, ColorMValue, ColorYValue, ColorKValue);
            }
        }

        /// <summary>
        /// Hue gradient built once in the constructor from GenerateHsvSpectrum and exposed for
        /// binding as a slider background.
        /// </summary>
        public LinearGradientBrush SliderBrush
        {
            get { return _sliderBrush; }
            set
            {
                if (Equals(_sliderBrush, value))
                    return;
                _sliderBrush = value;
                OnPropertyChanged(() => SliderBrush);
            }
        }

        /// <summary>
        /// True after OK, false after Cancel; read once RequestClose fires.
        /// </summary>
        public bool DialogResult
        {
            get { return _dialogResult; }
            set
            {
                if (_dialogResult == value) return;
                _dialogResult = value;
                OnPropertyChanged(() => DialogResult);
            }
        }

        #endregion Public Properties

        #region Commands

        public ICommand SelectColorCommand { get; set; }
        public ICommand AddFavoriteColorCommand { get; set; }
        public ICommand PickColorCommand { get; set; }
        public ICommand OkCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        #endregion Commands

        #region Public Constructors

        /// <summary>
        /// The brush is built first. PreviousColor and NewColor both take the incoming color, so OK
        /// starts disabled. NewColor's setter fills the ARGB and CMYK fields, and ColorToHsv then
        /// fills HSV, which that setter does not do.
        /// </summary>
        public ColorPickerDialogViewModel(Color previousColor)
        {
            CreateSpectrumBrush();
            PreviousColor = previousColor;
            NewColor = previousColor;
            FavoriteColors = new ObservableCollection<Color>();
            InitializeFavoriteColorsDefaultValues();
            ColorToHsv(NewColor);
            SelectColorCommand = new RelayCommand(SelectColorCommandExecute);
            AddFavoriteColorCommand = new RelayCommand(AddFavoriteColorCommandExecute);
            PickColorCommand = new RelayCommand(PickColorCommandExecute);
            OkCommand = new RelayCommand(OkCommandExecute, OkCommandCanExecute);
            CancelCommand = new RelayCommand(CancelCommandExecute);
        }

        #endregion Public Constructors

        #region Command Handlers

        /// <summary>
        /// The parameter is turned into a string and parsed by ColorConverter, so it accepts forms
        /// such as "#FF3F3F3F" or a named color. HSV is recomputed because NewColor's setter skips
        /// it.
        /// </summary>
        private void SelectColorCommandExecute(object obj)
        {
            var color = ColorConverter.ConvertFromString(obj.ToString());
            if (color != null)
            {
                NewColor = (Color) color;
                ColorToHsv(NewColor);
            }
        }

        /// <summary>
        /// Overwrites the selected favorite slot with NewColor and moves the selection one slot on,
        /// wrapping to the start. Nothing happens if the color is already a favorite. With the
        /// selection at index 3, the new color is inserted at 3 and the old one, now at 4, is
        /// removed; index 4 is then selected. At index 9 of 10, index equals Count - 1, so it
        /// becomes -1 and element 0 is selected.
        /// </summary>
        private void AddFavoriteColorCommandExecute(object obj)
        {
            if (FavoriteColors.Any(item => Equals(NewColor, item))) return;
            var index = FavoriteColors.IndexOf(SelectedFavoriteColor);
            FavoriteColors.Insert(index, NewColor);
            FavoriteColors.Remove(SelectedFavoriteColor);
            if (index == FavoriteColors.Count - 1) index = -1;
            SelectedFavoriteColor = FavoriteColors.ElementAt(index + 1);
        }

        /// <summary>
        /// Swaps the cursor for one built from the Eyedropper resource bytes. On the first call
        /// only, it attaches mouse-down handlers to the last window in the application's window
        /// list and to every owner above it.
        /// </summary>
        private void PickColorCommandExecute(object obj)
        {
            FormEditorMouse.OverrideCursor = new Cursor(new MemoryStream(Resources.Eyedropper));
            if (!_isMousedownHandlersAdded)
            {
                var mainWindow = Application.Current.Windows.OfType<Window>().LastOrDefault();
                SetMouseDownHandler(mainWindow);
                _isMousedownHandlersAdded = true;
            }
        }

        private void CancelCommandExecute(object o)
        {
            DialogResult = false;
            OnRequestClose();
        }

        /// <summary>
        /// OK is enabled only when the working color differs from the color the dialog opened with.
        /// </summary>
        private bool OkCommandCanExecute(object obj)
        {
            return !Equals(NewColor, PreviousColor);
        }

        private void OkCommandExecute(object o)
        {
            DialogResult = true;
            OnRequestClose();
        }

        #endregion Command Handlers

        #region Private Support Methods

        /// <summary>
        /// Samples the pixel under the mouse in the window that raised the event, adopts it as
        /// NewColor, and refreshes HSV. It then restores the arrow cursor and disarms sampling. If
        /// the point lies past the rendered bitmap, the color stays unchanged but the cursor is
        /// still reset.
        /// </summary>
        private void MouseDownHandler(object sender, MouseButtonEventArgs e)
        {
            if (!IsColorPickerDialogHitTestVisible) return;
            var color = GetPixelColor((Window) sender);
            if (color != null)
            {
                NewColor = (Color) color;
                ColorToHsv(NewColor);
            }
            FormEditorMouse.OverrideCursor = Cursors.Arrow;
            IsColorPickerDialogHitTestVisible = false;
        }

        /// <summary>
        /// Seeds ten opaque grays from white down to near black and selects the first.
        /// AddFavoriteColorCommandExecute relies on the selection being an item of this list.
        /// </summary>
        private void InitializeFavoriteColorsDefaultValues()
        {
            var color1 = ColorConverter.ConvertFromString("#FFFFFFFF");
            if (color1 != null) FavoriteColors.Add((Color) color1);
            var color2 = ColorConverter.ConvertFromString("#FFF2F2F2");
            if (color2 != null) FavoriteColors.Add((Color) color2);
            var color3 = ColorConverter.ConvertFromString("#FFD8D8D8");
            if (color3 != null) FavoriteColors.Add((Color) color3);
            var color4 = ColorConverter.ConvertFromString("#FFBFBFBF");
            if (color4 != null) FavoriteColors.Add((Color) color4);
            var color5 = ColorConverter.ConvertFromString("#FFA5A5A5");
            if (color5 != null) FavoriteColors.Add((Color) color5);
            var color6 = ColorConverter.ConvertFromString("#FF7F7F7F");
            if (color6 != null) FavoriteColors.Add((Color) color6);
            var color7 = ColorConverter.ConvertFromString("#FF595959");
            if (color7 != null) FavoriteColors.Add((Color) color7);
            var color8 = ColorConverter.ConvertFromString("#FF3F3F3F");
            if (color8 != null) FavoriteColors.Add((Color) color8);
            var color9 = ColorConverter.ConvertFromString("#FF262626");
            if (color9 != null) FavoriteColors.Add((Color) color9);
            var color10 = ColorConverter.ConvertFromString("#FF0C0C0C");
            if (color10 != null) FavoriteColors.Add((Color) color10);
            SelectedFavoriteColor = FavoriteColors.First();
        }

        /// <summary>
        /// Renders the window at 96 DPI into a bitmap sized from ActualWidth and ActualHeight. At
        /// that DPI, device-independent mouse coordinates map one to one onto bitmap pixels. It
        /// crops the single pixel at the mouse position and copies its four bytes, and returns null
        /// when the position is past the right or bottom edge.
        /// </summary>
        private Color? GetPixelColor(Window window)
        {
            var position = FormEditorMouse.GetPosition(window);
            Color? color = null;
            var renderTargetBitmap = new RenderTargetBitmap((int) window.ActualWidth, (int) window.ActualHeight, 96, 96,
                PixelFormats.Default);
            renderTargetBitmap.Render(window);
            if (position.X <= renderTargetBitmap.PixelWidth && position.Y <= renderTargetBitmap.PixelHeight)
            {
                var croppedBitmap = new CroppedBitmap(renderTargetBitmap,
                    new System.Windows.Int32Rect((int) position.X, (int) position.Y, 1, 1));
                var pixels = new byte[4];
                croppedBitmap.CopyPixels(pixels, 4, 0);
                // The bytes are read as blue, green, red, so pixels[2] is red. Alpha is forced to
                // 255 whatever the rendered pixel holds.
                color = Color.FromArgb(255, pixels[2], pixels[1], pixels[0]);
            }

            return color;
        }

        /// <summary>
        /// Each assignment happens with the guard already off (set by NewColor's setter), so these
        /// four writes do not rebuild NewColor one channel at a time.
        /// </summary>
        private void ColorToArgb(Color color)
        {
            ColorScAValue = color.ScA;
            ColorRValue = color.R;
            ColorGValue = color.G;
            ColorBValue = color.B;
        }

        /// <summary>
        /// Converts RGB to HSV. V is max/255, S is (max - min)/max, and hue comes from whichever
        /// channel is largest, as 60-degree sectors shifted into 0..360. Example: R 255, G 128, B 0
        /// gives delta 255, hue 128/255 * 60 ≈ 30.1, S 1 and V 1.
        /// </summary>
        private void ColorToHsv(Color color)
        {
            double hue = 0;
            double min = Math.Min(Math.Min(color.R, color.G), color.B);
            double max = Math.Max(Math.Max(color.R, color.G), color.B);
            var delta = max - min;
            // Black, where max is 0, gets saturation 0 instead of a division by zero.
            var saturation = Equals(max, 0d) ? 0 : delta/max;
            // Grays have delta 0, so they keep hue 0.
            if (!delta.Equals(0))
            {
                if (Equals(Math.Round((double) color.R), max))
                    hue = (color.G - color.B)/delta;
                else if (Equals(Math.Round((double) color.G), max))
                    hue = 2 + (color.B - color.R)/delta;
                else if (Equals(Math.Round((double) color.B), max))
                    hue = 4 + (color.R - color.G)/delta;
                hue *= 60;
                if (hue < 0.0)
                    hue += 360;
            }
            // Written with the guard off so NewColor is not rebuilt from the HSV values, which
            // could truncate differently from the exact source color.
            _canSelectedColorChanged = false;
            ColorHValue = hue;
            ColorSValue = saturation;
            ColorVValue = max/255d;
            _canSelectedColorChanged = true;
        }

        /// <summary>
        /// Inverts each channel into 0..1, moves their shared part into K, and rescales the rest by
        /// 1 - K. Example: RGB (255, 128, 0) gives c 0, m ≈ 0.498, y 1 and min 0, so C 0, M ≈
        /// 0.498, Y 1, K 0.
        /// </summary>
        public void ColorToCmyk(Color color)
        {
            var c = (255 - color.R)/255d;
            var m = (255 - color.G)/255d;
            var y = (255 - color.B)/255d;
            var min = Math.Min(c, Math.Min(m, y));
            // Pure black makes min 1, which would divide by zero below. C, M and Y are set to 0
            // instead, and K becomes 1.
            if (Equals(min, 1.0))
            {
                ColorCValue = 0;
                ColorMValue = 0;
                ColorYValue = 0;
            }
            else
            {
                ColorCValue = (c - min)/(1 - min);
                ColorMValue = (m - min)/(1 - min);
                ColorYValue = (y - min)/(1 - min);
            }
            ColorKValue = min;
        }

        /// <summary>
        /// Converts HSV back to RGB. hue/60 picks one of six sectors (hi), f is the position inside
        /// that sector, and p, q, t are the low, falling and rising components scaled to 0..255 and
        /// truncated to bytes. Example: hue 30, S 1, V 1 gives hi 0, f 0.5, v 255, p 0, t 127, so
        /// the color is (255, 127, 0). Hue 360 gives hi 6 % 6 = 0, the same as hue 0.
        /// </summary>
        public Color ColorFromHsv(double hue, double saturation, double value)
        {
            int hi = Convert.ToInt32(Math.Floor(hue/60))%6;
            var f = hue/60 - Math.Floor(hue/60);
            value = value*255;
            var v = (byte) value;
            var p = (byte) (value*(1 - saturation));
            var q = (byte) (value*(1 - f*saturation));
            var t = (byte) (value*(1 - (1 - f)*saturation));
            if (hi == 0)
                return Color.FromArgb(255, v, t, p);
            if (hi == 1)
                return Color.FromArgb(255, q, v, p);
            if (hi == 2)
                return Color.FromArgb(255, p, v, t);
            if (hi == 3)
                return Color.FromArgb(255, p, q, v);
            if (hi == 4)
                return Color.FromArgb(255, t, p, v);
            return Color.FromArgb(255, v, p, q);
        }

        /// <summary>
        /// Each channel is (1 - ink) * (1 - K) * 255, truncated to a byte. For example, C 0, M 0.5,
        /// Y 1, K 0 gives (255, 127, 0). The result is always opaque.
        /// </summary>
        public Color ColorFromCmyk(double cyan, double magenta, double yellow, double black)
        {
            var r = (byte) ((1 - cyan)*(1 - black)*255);
            var g = (byte) ((1 - magenta)*(1 - black)*255);
            var b = (byte) ((1 - yellow)*(1 - black)*255);
            return Color.FromRgb(r, g, b);
        }

        /// <summary>
        /// Builds a vertical top-to-bottom gradient with stops evenly spaced at i / count. With 29
        /// colors, the stops fall at multiples of 1/29.
        /// </summary>
        private void CreateSpectrumBrush()
        {
            SliderBrush = new LinearGradientBrush {StartPoint = new Point(0.5, 0), EndPoint = new Point(0.5, 1),
                ColorInterpolationMode = ColorInterpolationMode.SRgbLinearInterpolation};
            var gradients = GenerateHsvSpectrum();
            var steps = 1/(double) gradients.Count;
            int i;
            for (i = 0; i < gradients.Count; i++)
            {
                SliderBrush.GradientStops.Add(new GradientStop(gradients[i], i*steps));
            }
            // After the loop i equals the count, so i - 1 is the last stop. Its offset is moved
            // from 28/29 to 1 so the spectrum reaches the bottom edge.
            SliderBrush.GradientStops[i - 1].Offset = 1;
        }

        /// <summary>
        /// Produces 29 fully saturated, full-value colors. Hues descend in 12-degree steps from 336
        /// (i = 28) to 12 (i = 1), and the list ends with hue 0, pure red.
        /// </summary>
        public List<Color> GenerateHsvSpectrum()
        {
            var colorsList = new List<Color>(8);
            for (var i = 28; i > 0; i--)
            {
                colorsList.Add(ColorFromHsv(i*12, 1, 1));
            }
            colorsList.Add(ColorFromHsv(0, 1, 1));
            return colorsList;
        }

        /// <summary>
        /// Recurses to the topmost owner first, so handlers are attached from the root window down
        /// to the given window.
        /// </summary>
        private void SetMouseDownHandler(Window window)
        {
            if (window.Owner != null) SetMouseDownHandler(window.Owner);
            FormEditorMouse.AddMouseDownHandler(window, MouseDownHandler);
        }

        /// <summary>
        /// Copies the event to a local before the null check so the delegate cannot become null
        /// between the check and the call.
        /// </summary>
        public void OnRequestClose()
        {
            var handler = RequestClose;
            if (handler != null) handler(this, EventArgs.Empty);
        }

        #endregion Private Methods
    }
}
