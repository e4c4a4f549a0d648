/*
 * Keeps a canvas shape's position, size, border and background style, and selection and group
 * flags, and redraws the shape whenever one of them changes. Each redraw goes through
 * RefreshDrawing, which opens the visual's drawing context and calls Draw; the base Draw adds the
 * resize handles only while the shape is selected or the mouse is captured. X, Y, Width and Height
 * do three things: they store the value, move or resize the subclass geometry once IsCreated is
 * set, and copy the value into ColumnData. IsMoving is raised by the subclass geometry methods so
 * that those setters do not call back into Move or MoveHandleTo while an edit is in progress.
 * Property changes are announced through PropertyChanged, with names taken either as strings or
 * from member-access lambdas.
 */
#region Using directives

using System;

using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Interfaces;
using Dalladex.Database.FormEditor.Models.DataAcess;

using Dalladex.Database.FormEditor.ViewModels;

#endregion

namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements.Base
{
    public abstract class GraphicsBase : DrawingVisual, IGraphicsBase, IBox, IGroupable, ISelectableAndVisible, INotifyPropertyChanged
    {     
        #region General

        /// <summary>
        /// Edge length of each square handle hit area; GetHandleRectangle centres it on the handle
        /// point by subtracting half of it (6).
        /// </summary>
        private const Double HandleSize = 12;

        /// <summary>
        /// Shared by every instance: HandleBrush1 fills the slightly larger back square of a handle
        /// and HandleBrush3 the white square drawn over it.
        /// </summary>
        private static readonly SolidColorBrush HandleBrush1 = new SolidColorBrush(Colors.DarkTurquoise);       
        private static readonly SolidColorBrush HandleBrush3 = new SolidColorBrush(Colors.White);     

        private Double _borderWidth;
      
        private Color _borderColor;

        private DashStyle _borderStyle;
       
        private Color _backgroundColor;
      
        /// <summary>
        /// DrawTracker asks GetHandle for every number from 1 to this count, so a subclass's
        /// GetHandle must accept each of them.
        /// </summary>
        protected abstract Int32 HandleCount { get; }
       
        private Boolean _isActive;
     
        private Boolean _isSelected;

        private ColumnData _columnData;

        private Double _x;
      
        private Double _y;

        private Boolean _isGroup;
       
        private Boolean _isRoot;

        private Double _width;
       
        private Double _height;

        private Boolean _isMoving;
      
        public static Boolean IsLeftValid { get; set; }

        public static Boolean IsTopValid { get; set; }

        private Double _zoom;
        #endregion

        #region Properties
        
        /// <summary>
        /// Compared by reference, so assigning the same object does nothing; a new object only
        /// triggers a redraw and raises no PropertyChanged. While it is non-null, the X, Y, Width
        /// and Height setters copy their values into it.
        /// </summary>
        public ColumnData ColumnData 
        {
            get { return _columnData; }
            set
            {
                if (ReferenceEquals(_columnData, value)) 
                {
                    return;
                }

                _columnData = value;

                RefreshDrawing();
            }
        }

        /// <summary>
        /// Until this is true, the geometry setters only store and announce values and do not move
        /// or resize the shape.
        /// </summary>
        public Boolean IsCreated { protected get; set; }

        /// <summary>
        /// Subclass Move and MoveHandleTo hold this true while they change the edges, so X, Y,
        /// Width or Height set during that time do not call Move or MoveHandleTo a second time.
        /// </summary>
        public Boolean IsMoving 
        {
            protected get { return _isMoving; }
            set 
            {
                if (_isMoving == value) 
                {
                    return;
                }

                _isMoving = value;

                OnPropertyChanged(() => IsMoving);
            }
        }

        /// <summary>
        /// Style setters share one pattern: return on an equal value, store it, notify, then redraw
        /// so the new style shows at once.
        /// </summary>
        public Double BorderWidth 
        {
            get 
            {
                return _borderWidth;
            }

            set 
            {
                if (_borderWidth.Equals(value)) 
                {
                    return;
                }

                _borderWidth = value;

                OnPropertyChanged(() => BorderWidth);

                RefreshDrawing();
            }
        }
      
        public DashStyle BorderStyle 
        {
            get 
            {
                return _borderStyle;
            }

            set 
            {
                // Equals(object, object) treats two nulls as equal, so clearing an already empty
                // style does not redraw.
                if (Equals(_borderStyle, value)) 
                {
                    return;
                }

                _borderStyle = value;

                OnPropertyChanged(() => BorderStyle);

                RefreshDrawing();
            }
        }
      
        public Color BorderColor 
        {
            get 
            {
                return _borderColor;
            }

            set 
            {
                if (_borderColor == value) 
                {
                    return;
                }

                _borderColor = value;

                OnPropertyChanged(() => BorderColor);

                RefreshDrawing();
            }
        }
       
        public Color BackgroundColor 
        {
            get 
            {
                return _backgroundColor;
            }

            set 
            {
                if (_backgroundColor == value) 
                {
                    return;
                }

                _backgroundColor = value;

                OnPropertyChanged(() => BackgroundColor);

                RefreshDrawing();
            }
        }

        public virtual void Normalize() { }

        /// <summary>
        /// The base version draws only the handles; they appear while the shape is selected or has
        /// mouse capture, and disappear on the next redraw after both are false.
        /// </summary>
        public virtual void Draw(DrawingContext drawingContext)
        {
            if (IsSelected || IsMouseCapture)
            {
                DrawTracker(drawingContext);
            }           
        }

        private void DrawTracker(DrawingContext drawingContext) 
        {
            // Handles are numbered from 1, matching the numbering GetHandle and MakeHitTest use.
            for (Int32 i = 1; i <= HandleCount; i++) 
            {
                DrawTrackerRectangle(drawingContext, GetHandleRectangle(i));
            }
        }

        /// <summary>
        /// With a 12x12 handle at (94,44) the white square is (97,44+3,6,6) and the coloured one is
        /// (96.5,46.5,8,8), leaving a 0.5 rim on the top and left and 1.5 on the bottom and right.
        /// </summary>
        private void DrawTrackerRectangle(DrawingContext drawingContext, Rect rectangle) 
        {
            drawingContext.DrawRectangle(HandleBrush1, null, new Rect(rectangle.Left + (rectangle.Width / 4) - 0.5, rectangle.Top + (rectangle.Height / 4) - 0.5, (rectangle.Width / 2) + 2, (rectangle.Height / 2) + 2));
            drawingContext.DrawRectangle(HandleBrush3, null, new Rect(rectangle.Left + (rectangle.Width / 4), rectangle.Top + (rectangle.Height / 4), (rectangle.Width / 2), (rectangle.Height / 2)));
        }

        /// <summary>
        /// RenderOpen replaces everything this DrawingVisual drew before, and the content only
        /// takes effect once Close is called after Draw.
        /// </summary>
        public void RefreshDrawing() 
        {
            DrawingContext drawingContext = RenderOpen();
            
            Draw(drawingContext);

            drawingContext.Close();
        }
   
        protected Rect GetHandleRectangle(Int32 handleNumber) 
        {
            Point point = GetHandle(handleNumber);

            // Example: a handle at (100,50) gives the hit square (94,44,12,12).
            return new Rect(point.X - 6, point.Y - 6, HandleSize, HandleSize);
        }
      
        /// <summary>
        /// Subclass hit tests fall back to this test when the point is not on a handle.
        /// </summary>
        protected abstract Boolean Contains(Point point);
       
        protected abstract Point GetHandle(Int32 handleNumber);
     
        public abstract Int32 MakeHitTest(Point point);
 
        public abstract Boolean IntersectsWith(Rect rectangle);

        public abstract void Move(Double deltaX, Double deltaY);
     
        public abstract void MoveHandleTo(Point point, Int32 handleNumber);
    
        public abstract Cursor GetHandleCursor(Int32 handleNumber);

        #region IBox Members

        /// <summary>
        /// When the value changes, _x is stored first; then, if the shape is created and not
        /// mid-move, the geometry shifts by the difference, e.g. 10 to 25 calls Move(15,0). The
        /// value is then mirrored into ColumnData.
        /// </summary>
        public virtual Double X 
        {
            get 
            {
                return _x;              
            }

            set
            {
                if (_x.Equals(value))
                {
                    return;
                }

                Double initX = _x;

                _x = value;            
                OnPropertyChanged(() => X);

                if (IsCreated && !IsMoving) 
                {
                    Move(value - initX, 0);
                }

                if (ColumnData != null)
                {                    
                    ColumnData.X = value;                  
                }
               
            }
        }
        
        /// <summary>
        /// Same as X on the vertical axis: 40 to 30 calls Move(0,-10).
        /// </summary>
        public virtual Double Y 
        {
            get 
            {
                return _y;
            }

            set 
            {
                if (_y.Equals(value))
                {
                    return;
                }

                Double initY = _y;

                _y = value;
                OnPropertyChanged(() => Y);

                if (IsCreated && !IsMoving) 
                {
                    Move(0, value - initY);
                }

                if (ColumnData != null)
                {                    
                    ColumnData.Y = value;                   
                }
            }
        }
      
        /// <summary>
        /// _width already holds the new value when the bottom-right handle (5) is dragged to (X +
        /// value, Y + Height), so any size check inside MoveHandleTo sees the new width.
        /// </summary>
        public virtual Double Width 
        {
            get 
            {
                return _width;
            }

            set 
            {
                if (_width.Equals(value))
                {
                    return;
                }

                _width = value;
                
                if (IsCreated && !IsMoving) 
                {
                    MoveHandleTo(new Point(X + value, Y + Height), 5);
                }

                OnPropertyChanged(() => Width);

                if (ColumnData != null)
                {                    
                    ColumnData.Width = value;                   
                }
            }
        }

        /// <summary>
        /// Resizes through handle 5 just as Width does, keeping the current Width and changing only
        /// the bottom.
        /// </summary>
        public virtual Double Height 
        {
            get 
            {
                return _height;
            }

            set 
            {
                if (_height.Equals(value))
                {
                    return;
                }

                _height = value;
                
                if (IsCreated && !IsMoving) 
                {
                    MoveHandleTo(new Point(X + Width, Y + value), 5);
                }

                OnPropertyChanged(() => Height);

                if (ColumnData != null)
                {                    
                    ColumnData.Height = value;                 
                }
            }
        }
        #endregion

        /// <summary>
        /// No equality check: each assignment multiplies the current Width, Height, X and Y by the
        /// value given, so setting 2 and then 2 again turns a width of 100 into 400. Each of those
        /// assignments goes through its own setter and can resize or move the geometry.
        /// </summary>
        public Double Zoom 
        {
            get { return _zoom; }
            set 
            {
                _zoom = value;
                
                OnPropertyChanged(() => Zoom);

                Width *= Zoom;
                Height *= Zoom;
                X *= Zoom;
                Y *= Zoom;
            }
        }
      
        /// <summary>
        /// Changing it neither notifies nor redraws; Draw reads it on the next RefreshDrawing.
        /// </summary>
        public Boolean IsMouseCapture { get; set; }

        /// <summary>
        /// Every assignment redraws, even an unchanged value, and raises no PropertyChanged.
        /// </summary>
        public Boolean IsActive 
        {
            get 
            {
                return _isActive;
            }

            set 
            {
                _isActive = value;

                RefreshDrawing();
            }
        }

        #region ISelectableAndVisible Members

        /// <summary>
        /// On a change, it notifies and redraws first. Deselecting also clears IsActive, which
        /// redraws once more. Selecting a created shape makes it the selected panel's ActiveItem.
        /// </summary>
        public Boolean IsSelected 
        {
            get 
            {
                return _isSelected;
            }

            set 
            {
                if (_isSelected == value)
                {
                    return;
                }
                
                _isSelected = value;                
                
                OnPropertyChanged(() => IsSelected);

                RefreshDrawing();

                if (!value) 
                {
                    IsActive = false;
                }

                if (IsSelected && IsCreated) 
                {
                    PanelsManager.Instance.SelectedPanel.ActiveItem = this;
                }
            }
        }

        public void ChangeState()
        {
            RefreshDrawing();
        }

        /// <summary>
        /// Stored only; neither redraw nor notification happens here.
        /// </summary>
        public Boolean IsVisible { get; set; }

        #endregion

        #region IGroupable Members

        /// <summary>
        /// Group flags redraw on change, so subclass drawing can reflect root or group state.
        /// </summary>
        public Boolean IsRoot 
        {
            get 
            {
                return _isRoot;
            }

            set 
            {
                if (_isRoot == value) 
                {
                    return;
                }

                _isRoot = value;

                OnPropertyChanged(() => IsRoot);

                RefreshDrawing();
            }
        }

        public Boolean IsGroup 
        {
            get
            {
                    return _isGroup;
            }

            set 
            {
                if (_isGroup == value) 
                {
                    return;
                }

                _isGroup = value;

                OnPropertyChanged(() => IsGroup);

                RefreshDrawing();
            }
        }

        #endregion

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(String propertyName) 
        {
            // The handler is copied to a local so that a subscriber removed after the null check
            // cannot leave a null delegate to invoke.
            PropertyChangedEventHandler propertyChanged = PropertyChanged;

            if (propertyChanged != null) 
            {
                PropertyChangedEventArgs propertyChangedEventArgs = new PropertyChangedEventArgs(propertyName);
		
                propertyChanged(this, propertyChangedEventArgs);
            }
	    }
        /// <summary>
        /// The name is read from a member-access lambda such as () =&gt; X; any other lambda body
        /// raises no event.
        /// </summary>
        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
       {
        if (this.PropertyChanged != null)
           {
            MemberExpression memberExpression = property.Body as MemberExpression;

            if (memberExpression != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(memberExpression.Member.Name));
            }
           }
         }
        #endregion
    }
}
