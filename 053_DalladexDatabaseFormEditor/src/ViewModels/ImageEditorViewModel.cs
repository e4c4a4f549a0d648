/*
 * Backs an image editor dialog that shows a selection rectangle's Left, Right, Width and Height
 * and lets the user toggle cropping and aspect-ratio locking. The dialog pushes rectangles in
 * through RefreshValues, while toggling CropImage or LockAspectRatio calls straight back into the
 * dialog, so the two objects drive each other. OK and Cancel set IsOkPressed and raise Close. The
 * dialog has to subscribe to Close before either command runs, because raising an event with no
 * handlers throws NullReferenceException.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public class ImageEditorViewModel : ViewModelBase
    {
        #region Private Fields

        private bool _cropImage;
        private bool _lockAspectRatio;
        private double _left;
        private double _right;
        private double _width;
        private double _height;
        private readonly ImageEditorDialog _imageEditorDialog;

        #endregion

        #region Public Properties

        public bool IsOkPressed { get; set; }

        public bool CropImage
        {
            get { return _cropImage; }
            set
            {
                if (_cropImage == value) return;
                _cropImage = value;
                // The dialog is told before PropertyChanged is raised, so it sees the new state
                // first; the early return on an unchanged value keeps it from being told twice.
                _imageEditorDialog.IsCroped(value);
                OnPropertyChanged(() => CropImage);
            }
        }

        public bool LockAspectRatio
        {
            get { return _lockAspectRatio; }
            set
            {
                if (_lockAspectRatio == value) return;
                _lockAspectRatio = value;
                _imageEditorDialog.IsLockRationChanged(value);
                OnPropertyChanged(() => LockAspectRatio);
            }
        }

        public double Height
        {
            get { return _height; }
            set
            {
                if (_height == value) return;
                // Values are stored rounded to three decimals with Math.Round's default to-even
                // rule, e.g. 12.34567 becomes 12.346. The early return compares the unrounded
                // input with the rounded stored value, so setting 12.3456 after 12.346 still
                // raises PropertyChanged.
                _height = Math.Round(value, 3);
                OnPropertyChanged(() => Height);
            }
        }

        public double Width
        {
            get { return _width; }
            set
            {
                if (_width == value) return;
                _width = Math.Round(value, 3);
                OnPropertyChanged(() => Width);
            }
        }

        public double Right
        {
            get { return _right; }
            set
            {
                if (_right == value)
                {
                    return;
                }
                _right = Math.Round(value, 3);
                OnPropertyChanged(() => Right);
            }
        }

        public double Left
        {
            get { return _left; }
            set
            {
                if (_left == value)
                {
                    return;
                }
                _left = Math.Round(value, 3);
                OnPropertyChanged(() => Left);
            }
        }

        public ICommand OKCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        #endregion

        public delegate void CloseHandler();

        public event CloseHandler Close;

        public ImageEditorViewModel(ImageEditorDialog imageEditorDialog)
        {
            _imageEditorDialog = imageEditorDialog;
            OKCommand = new RelayCommand(OKCommandExecute);
            CancelCommand = new RelayCommand(CancelCommandExecute);
        }

        /// <summary>
        /// Copies a rectangle into the four bound properties. Right is the rectangle's Left plus
        /// its Width, and Top is not kept; each setter rounds and notifies separately.
        /// </summary>
        public void RefreshValues(Rect rect)
        {
            Left = rect.Left;
            Right = rect.Right;
            Height = rect.Height;
            Width = rect.Width;
        }

        #region Command Methods

        private void OKCommandExecute(object obj)
        {
            IsOkPressed = true;
            Close();
        }

        private void CancelCommandExecute(object obj)
        {
            // Cancel resets IsOkPressed explicitly, so a true left by an earlier OK on this
            // instance does not survive.
            IsOkPressed = false;
            Close();
        }


        #endregion
    }
}
