using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements.Base;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.Helpers;
using Dalladex.Database.FormEditor.Enums;
using Dalladex.Database.FormEditor.Helpers.UndoRedo;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas
{
    /// <summary>
    /// One layer of the form: a canvas that shows its graphics elements as visual children after
    /// its own children, with its own selection and undo history.
    /// </summary>
    public class Panel : Canvas, IPanel, IBox
    {
        private readonly VisualCollection _graphics;
        private double _zoom = 1.0;

        public Panel()
        {
            _graphics = new VisualCollection(this);
            GraphicsList = new VisualCollectionWrapper(_graphics);
            SelectionService = new SelectionService(this);
            UndoManager = new UndoManager(this);

            BorderWidth = 1;
            BorderStyle = DashStyles.Solid;
            BorderColor = Colors.Black;
            BackgroundColor = Colors.White;
            BackgroundPatternBrushType = PatternBrushType.Transparent;
        }

        /// <summary>
        /// Position of the area the panel stands for, when it is used as the bounds of an alignment.
        /// </summary>
        public double X { get; set; }

        public double Y { get; set; }

        public string PanelName { get; set; }

        public int PanelOpacity { get; set; }

        public bool IsPanelVisible { get; set; }

        /// <summary>
        /// The zoom reaches every element that is not a group member.
        /// </summary>
        public double Zoom
        {
            get { return _zoom; }
            set
            {
                _zoom = value;
                PanelHelperFunctions.ApplyZoom(this, value, false);
            }
        }

        public double BorderWidth { get; set; }

        public double? FontSize { get; set; }

        public DashStyle BorderStyle { get; set; }

        public Color BorderColor { get; set; }

        public Color BackgroundColor { get; set; }

        public PatternBrushType? BackgroundPatternBrushType { get; set; }

        public GraphicsBase this[int index]
        {
            get { return (GraphicsBase)_graphics[index]; }
        }

        public int Count
        {
            get { return _graphics.Count; }
        }

        public VisualCollectionWrapper GraphicsList { get; set; }

        public IList<ISelectableAndVisible> CurrentSelection
        {
            get { return SelectionService.CurrentSelection; }
        }

        public IBox ActiveItem { get; set; }

        public SelectionService SelectionService { get; private set; }

        public UndoManager UndoManager { get; set; }

        protected override int VisualChildrenCount
        {
            get { return base.VisualChildrenCount + _graphics.Count; }
        }

        protected override Visual GetVisualChild(int index)
        {
            int childrenCount = base.VisualChildrenCount;
            return index < childrenCount ? base.GetVisualChild(index) : _graphics[index - childrenCount];
        }
    }
}
