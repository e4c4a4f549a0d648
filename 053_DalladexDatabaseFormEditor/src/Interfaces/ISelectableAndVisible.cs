using Dalladex.Database.FormEditor.Models.DataAcess;

namespace Dalladex.Database.FormEditor.Interfaces
{
    /// <summary>
    /// UIElement.IsVisible is get-only, so a UIElement implementer must add a settable IsVisible,
    /// either new or explicit.
    /// </summary>
    public interface ISelectableAndVisible
    {
        /// <summary>
        /// Indicates whether the UIElement is selected or not.
        /// </summary>
        bool IsSelected { get; set; }

        /// <summary>
        /// Whether the UIElement is visible or not
        /// </summary>
        bool IsVisible { get; set; }

        ColumnData ColumnData { get; set; }
        bool IsActive { get; set; }
        bool IsMouseCapture { get; set; }

        #region methods

        void ChangeState();

        #endregion
    }
}
