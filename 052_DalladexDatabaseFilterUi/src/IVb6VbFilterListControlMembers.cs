namespace Dalladex.Database.FilterUi
{
    using System.Runtime.InteropServices;
    using stdole;

    /// <summary>
    /// No InterfaceType attribute is set, so COM clients see the default dual interface, unlike the
    /// event interfaces, which are IDispatch only.
    /// </summary>
    [Guid("f4f4de8e-a242-4202-906e-255bbb7330de")]
    [ComVisible(true)]
    public interface IVb6VbFilterListControlMembers
    {
        /// <summary>
        /// Gets or sets a value indicating whether the control is visible.
        /// </summary>
        [DispId(1)]
        bool Visible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control is enabled.
        /// </summary>
        [DispId(2)]
        bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the foreground color of the control.
        /// </summary>
        [DispId(3)]
        int ForegroundColor { get; set; }

        /// <summary>
        /// Gets or sets the background color of the control.
        /// </summary>
        [DispId(4)]
        int BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the font used by the control.
        /// </summary>
        [DispId(5)]
        IFontDisp ControlFont { get; set; }

        /// <summary>
        /// Forces a refresh of the control.
        /// </summary>
        [DispId(6)]
        void Refresh();

        /// <summary>
        /// Sets the background picture.
        /// </summary>
        /// <param name="pictureDisp">An IPictureDisp object from a loaded picture.</param>
        /// <param name="left">The pixel position of the left side of the picture.</param>
        /// <param name="top">The pixel position of the top of the picture.</param>
        void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top);

        /// <summary>
        /// Initializes the controls.
        /// </summary>
        /// <param name="cardSourceId">The cardsource id.</param>
        /// <param name="userId">The user id.</param>
        /// <param name="columnList">The list of columns currently available.</param>
        /// <param name="showNew">True to show the new button, false otherwise.</param>
        /// <param name="showEdit">True to show the edit button, false otherwise.</param>
        /// <param name="showDelete">True to show the delete button, false otherwise.</param>
        /// <param name="inWizard">Is this control embedded in a wizard?.</param>
        void Initialize(int cardSourceId, int userId, VbDalladexColumnList columnList, bool showNew,
                                    bool showEdit, bool showDelete, bool inWizard);

        /// <summary>
        /// Deletes the selected filter.
        /// </summary>
        bool DeleteSelectedFilter();

        /// <summary>
        /// Gets the selected filter.
        /// </summary>
        VbRecordFilter GetSelectedFilter();

        /// <summary>
        /// Gets a filter by its name.
        /// </summary>
        /// <param name="name">The name of the filter to retrieve.</param>
        /// <returns>The filter. VbEmptyFile if the filter was not found.</returns>
        VbRecordFilter GetFilterByName(string name);

        /// <summary>
        /// Gets the number of filters in the control.
        /// </summary>
        /// <returns>The number of filters in the control.</returns>
        int GetFilterCount();

        /// <summary>
        /// Forces the control to refresh its list of filters with a new list from the
        /// Dalladex Server.
        /// </summary>
        void RefreshList();
    }
}
