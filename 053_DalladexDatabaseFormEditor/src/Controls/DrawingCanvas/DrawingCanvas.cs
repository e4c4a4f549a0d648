/*
 * Hosts a WPF canvas that draws and edits the graphics of the panel currently selected through
 * PanelsManager. Mouse down, move and up events go to the Tool object indexed by the current
 * ToolType, and a lost mouse capture cancels whatever that tool was drawing. Draw renders the
 * panel's graphics into a DrawingContext, optionally without their selection marks. Two green
 * lines follow the cursor: RefreshLines shows, hides and places them, and GetTopGridLine and
 * GetLeftGridLine read their positions back. Changes to Tool and IsLocked raise PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.Enums;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements.Base;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.Helpers;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.Tools;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.Tools.Base;
using Dalladex.Database.FormEditor.Helpers;

namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas
{
    // ReSharper disable ArrangeThisQualifier

    /// <summary>
    /// Drawing canvas, ala Visio
    /// </summary>
    public class DrawingCanvas : Canvas, INotifyPropertyChanged
    {
        #region private fields

        /// <summary>
        /// Tools collection for the canvas.
        /// </summary>
        private readonly Tool[] _tools;

        /// <summary>
        /// Line for indicating current mouse position.
        /// </summary>
        private readonly Line _horizontalCursorLine, _verticalCursorLine;

        /// <summary>
        /// Kept as a field as well as stored in the _tools array.
        /// </summary>
        private readonly ToolPointer _toolPointer;

        #endregion

        private ToolType _tool;

        /// <summary>
        /// Currently selected tool.
        /// </summary>
        public ToolType Tool
        {
            get
            {
                return _tool;
            }

            set
            {
                // Returning early means an unchanged tool raises no PropertyChanged and does not
                // reset the cursor.
                if (_tool.Equals(value))
                {
                    return;
                }

                _tool = value;
                OnPropertyChanged(() => Tool);
                // The new tool sets the canvas cursor. Every ToolType value needs an index inside
                // _tools, which is sized by ToolType.Max.
                _tools[(int)Tool].SetCursor(this);
            }
        }

        private bool _isLocked;

        /// <summary>
        /// Indicates if the mouse tracking is locked.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return _isLocked;
            }

            set
            {
                if (_isLocked == value)
                {
                    return;
                }

                _isLocked = value;
                OnPropertyChanged(() => IsLocked);
            }
        }

        /// <summary>
        /// Indicates if horizontal line is shown.
        /// </summary>
        public bool IsHorizontalLineVisible { get; set; }

        /// <summary>
        /// Indicates if vertical line is shown.
        /// </summary>
        public bool IsVerticalLineVisible { get; set; }

        /// <summary>
        /// The drawing canvas constructor.
        /// </summary>
        public DrawingCanvas()
        {
            // A transparent brush, unlike no background, lets the canvas receive mouse events over
            // empty areas.
            Background = new SolidColorBrush(Colors.Transparent);

            // One slot per ToolType value below Max. Only Pointer and Rectangle are filled, so the
            // other slots stay null, and each mouse handler returns early on a null slot.
            _tools = new Tool[(int)ToolType.Max];

            _toolPointer = new ToolPointer();
            _tools[(int)ToolType.Pointer] = _toolPointer;
            _tools[(int)ToolType.Rectangle] = new ToolRectangle();

            Tool = ToolType.Pointer;

            SizeChanged += (sender, args) => RefreshClip();
            Loaded += DrawingCanvasLoaded;
            MouseDown += PanelMouseDown;
            MouseMove += PanleMouseMove;
            MouseUp += PanelMouseUp;
            LostMouseCapture += PanelLostMouseCapture;

            // Each cursor line runs from 0 to 10000 units along its axis, so it crosses the whole
            // canvas. Only the vertical line is added here; RefreshLines adds or removes both.
            _horizontalCursorLine = new Line
            {
                Stroke = Brushes.Green,
                Stretch = Stretch.Fill,
                StrokeThickness = 1,
                X1 = 0,
                X2 = 10000
            };

            _verticalCursorLine = new Line
            {
                Stroke = Brushes.Green,
                Stretch = Stretch.Fill,
                StrokeThickness = 1,
                Y1 = 0,
                Y2 = 10000
            };
            Children.Add(_verticalCursorLine);
        }

        public void Draw(DrawingContext drawingContext)
        {
            Draw(drawingContext, false);
        }

        /// <summary>
        /// With withSelection false, each item's IsSelected is cleared just for its own Draw call
        /// and then restored. For example, a selected rectangle is drawn as unselected and
        /// afterwards is still selected in the editor.
        /// </summary>
        public void Draw(DrawingContext drawingContext, bool withSelection)
        {
            foreach (GraphicsBase graphicsBase in PanelsManager.Instance.SelectedPanel.GraphicsList)
            {
                bool isSelected = false;

                if (!withSelection)
                {
                    isSelected = graphicsBase.IsSelected;
                    graphicsBase.IsSelected = false;
                }

                graphicsBase.Draw(drawingContext);

                if (!withSelection)
                {
                    graphicsBase.IsSelected = isSelected;
                }
            }
        }

        /// <summary>
        /// Removes all the graphics on the canvas.
        /// </summary>
        public void Clear()
        {
            PanelsManager.Instance.SelectedPanel.GraphicsList.Clear();
        }

        public void RefreshClip()
        {
            foreach (GraphicsBase graphics in PanelsManager.Instance.SelectedPanel.GraphicsList)
            {
                // A rectangle clip the size of the canvas is assigned, and Clip is then set to
                // null before the next item.
                graphics.Clip = new RectangleGeometry(new Rect(0, 0,
                                                              ActualWidth,
                                                              ActualHeight));
                graphics.Clip = null;
            }
        }

        /// <summary>
        /// Removes clipping restrictions for the children from drawing over the
        /// bounds of the drawing canvas.
        /// </summary>
        public void RemoveClip()
        {
            foreach (Visual graphics in PanelsManager.Instance.SelectedPanel.GraphicsList)
            {
                ((GraphicsBase)graphics).Clip = null;
            }
        }

        /// <summary>
        /// Stops drawing.
        /// </summary>
        private void CancelCurrentOperation()
        {
            // With the pointer tool, only a trailing GraphicsSelectionRectangle, the rubber band,
            // is removed; other graphics stay.
            if (Tool == ToolType.Pointer)
            {
                if (PanelsManager.Instance.SelectedPanel.GraphicsList.Count > 0 &&
                    PanelsManager.Instance.SelectedPanel.GraphicsList[PanelsManager.Instance.SelectedPanel.GraphicsList.Count - 1] is GraphicsSelectionRectangle)
                {
                    PanelsManager.Instance.SelectedPanel.GraphicsList.RemoveAt(PanelsManager.Instance.SelectedPanel.GraphicsList.Count - 1);
                }
            }
            else if ((int)Tool > (int)ToolType.Pointer &&
                (int)Tool < (int)ToolType.Zoom &&
                PanelsManager.Instance.SelectedPanel.GraphicsList.Count > 0)
            {
                PanelsManager.Instance.SelectedPanel.GraphicsList.RemoveAt(PanelsManager.Instance.SelectedPanel.GraphicsList.Count - 1);
            }

            // Every cancel ends on the pointer tool with the mouse released and the default
            // cursor.
            Tool = ToolType.Pointer;

            ReleaseMouseCapture();
            Cursor = PanelHelperFunctions.DefaultCursor;
        }

        /// <summary>
        /// Refresh view.
        /// </summary>
        public void RefreshLines(double horizontalLineTop, double verticalLineLeft, bool isHorizontalLineVisible, bool isVerticalLineVisible)
        {
            IsVerticalLineVisible = isVerticalLineVisible;
            IsHorizontalLineVisible = isHorizontalLineVisible;

            if (isHorizontalLineVisible)
            {
                SetTop(_horizontalCursorLine, horizontalLineTop);

                // Adding an element that is already in Children throws, so the line is added only
                // when it is absent.
                if (!Children.Contains(_horizontalCursorLine))
                {
                    Children.Add(_horizontalCursorLine);
                }
            }
            else
            {
                Children.Remove(_horizontalCursorLine);
            }

            if (isVerticalLineVisible)
            {
                SetLeft(_verticalCursorLine, verticalLineLeft);

                if (!Children.Contains(_verticalCursorLine))
                {
                    Children.Add(_verticalCursorLine);
                    return;
                }
            }
            else
            {
                Children.Remove(_verticalCursorLine);
            }
        }

        public double GetTopGridLine()
        {
            // Reads the Canvas.Top value that RefreshLines set. If none was set, this is NaN.
            return GetTop(_horizontalCursorLine);
        }

        public double GetLeftGridLine()
        {
            return GetLeft(_verticalCursorLine);
        }

        #region Event handlers

        /// <summary>
        /// Перехватчик нажатий мыши
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PanelMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (_tools[(int)Tool] == null)
            {
                return;
            }

            // Focusing works only once Focusable has been set in the Loaded handler.
            Focus();

            if (e.ChangedButton == MouseButton.Left)
            {
                _tools[(int)Tool].OnMouseDown(this, e);
            }

            if (e.ChangedButton == MouseButton.Right)
            {
                // The right button goes to a tool only when that tool is Zoom.
                if (Tool.Equals(ToolType.Zoom))
                {
                    _tools[(int)Tool].OnMouseDown(this, e);
                }
            }

            // After the tool has handled the press, a single selected item is marked active. With
            // zero or several selected items nothing changes.
            if (PanelsManager.Instance.SelectedPanel.CurrentSelection.Count == 1)
            {
                PanelsManager.Instance.SelectedPanel.CurrentSelection[0].IsActive = true;
            }
        }

        /// <summary>
        /// Перехватчик перемещений мыши
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PanleMouseMove(object sender, MouseEventArgs e)
        {
            if (_tools[(int)Tool] == null)
            {
                return;
            }

            // The tool gets the move only when the middle button is up and no modifier key is
            // held. Otherwise the cursor is reset and the tool is skipped.
            if (e.MiddleButton == MouseButtonState.Released && Keyboard.Modifiers == ModifierKeys.None)
            {
                _tools[(int)Tool].OnMouseMove(this, e);
                return;
            }

            Cursor = PanelHelperFunctions.DefaultCursor;
        }

        /// <summary>
        /// Перехватчик отпускания мыши
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PanelMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (_tools[(int)Tool] == null)
            {
                return;
            }

            if (e.ChangedButton == MouseButton.Left)
            {
                _tools[(int)Tool].OnMouseUp(this, e);
            }

            // Runs after every button release, not only the left one, so the selection state is
            // refreshed even when the tool was not called.
            PanelsManager.Instance.SelectedPanel.SelectionService.ChangeSelectedState();
        }

        private void DrawingCanvasLoaded(object sender, RoutedEventArgs e)
        {
            Focusable = true;
        }

        private void PanelLostMouseCapture(object sender, MouseEventArgs e)
        {
            // Cancels only while the canvas still reports the capture, and the cancel then
            // releases it.
            if (IsMouseCaptured)
            {
                CancelCurrentOperation();
            }
        }

        #endregion Event handlers

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            if (PropertyChanged != null)
            {
                // Takes the property name from the lambda body, so () => Tool raises "Tool". A
                // body that is not a member access raises no event.
                var body = property.Body as MemberExpression;
                if (body != null)
                {
                    PropertyChanged(this,
                                    new PropertyChangedEventArgs(
                                        body.Member.Name));
                }
            }
        }

        #endregion INotifyPropertyChanged Members
    }
}
