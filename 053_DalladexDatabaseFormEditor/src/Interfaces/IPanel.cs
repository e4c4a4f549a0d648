using System.Collections.Generic;
using System.Windows.Media;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.GraphicsElements.Base;
using Dalladex.Database.FormEditor.Controls.DrawingCanvas.Helpers;
using Dalladex.Database.FormEditor.Enums;
using Dalladex.Database.FormEditor.Helpers.UndoRedo;

namespace Dalladex.Database.FormEditor.Interfaces
{
    /// <summary>
    /// Represents the graphical panel where the Dalladex form is vissualized for editing
    /// </summary>
    public interface IPanel
    {
        #region Properties additional

        /// <summary>
        /// Name of the panel(form) that is currently edited
        /// </summary>
        string PanelName { get; set; }

        /// <summary>
        /// Opacity of a panel.
        /// </summary>
        int PanelOpacity { get; set; }

        /// <summary>
        /// Whether the panel is visible or not.
        /// </summary>
        bool IsPanelVisible { get; set; }

        /// <summary>
        /// Gets or sets the panel's zoom value.
        /// </summary>
        double Zoom { get; set; }

        #endregion

        #region Appearance
        /// <summary>
        /// These match the border and background members of IGraphicsBase by name and type, but
        /// IPanel does not extend that interface. A class implementing both serves each matching
        /// pair with one property unless it implements them explicitly.
        /// </summary>
        double BorderWidth { get; set; }
        /// <summary>
        /// Nullable, so a panel can have no font size value at all.
        /// </summary>
        double? FontSize { get; set; }
        DashStyle BorderStyle { get; set; }
        Color BorderColor { get; set; }
        Color BackgroundColor { get; set; }
        /// <summary>
        /// Only a pattern brush type is offered here; the gradient members of
        /// IGraphicsRectangleBase have no panel counterpart.
        /// </summary>
        PatternBrushType? BackgroundPatternBrushType { get; set; }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the graphical element based on the passed index value.
        /// </summary>
        /// <param name="index">The index of an element.</param>
        /// <returns>Returns the graphical element.</returns>
        GraphicsBase this[int index] { get; }

        /// <summary>
        /// Count of a collection of panel's graphical items list.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// The graphic collection list.
        /// </summary>
        VisualCollectionWrapper GraphicsList { get; set; }

        /// <summary>
        /// Current active selection.
        /// </summary>
        IList<ISelectableAndVisible> CurrentSelection { get; }

        /// <summary>
        /// Panel's active item where a single click or mouse down action has been made.
        /// </summary>
        IBox ActiveItem { get; set; }

        /// <summary>
        /// Selection service for a panel.
        /// </summary>
        SelectionService SelectionService { get; }

        /// <summary>
        /// Undo manager for a panel.
        /// </summary>
        UndoManager UndoManager { get; set; }

        #endregion
    }
}
