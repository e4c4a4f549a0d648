namespace Dalladex.Database.FilterUi
{
    using System.Runtime.InteropServices;
    using stdole;

    // ReSharper disable once InconsistentNaming
    [Guid("084b28f7-3aae-458c-81eb-e134d6a0dd62")]
    [ComVisible(true)]
    public interface IVb6VbFilterControlMembers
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
        /// Initializes the user interface with the provided filter and column list.
        /// </summary>
        /// <param name="vbFilter">Filters to display on the user interface.</param>
        /// <param name="vbColumnList">Column list to display on the user interface.</param>
        void InitializeUi(VbRecordFilter vbFilter, VbDalladexColumnList vbColumnList);

        /// <summary>
        /// Determines whether the input is valid; meaning that all necessary fields are completed.
        /// </summary>
        /// <returns>True when the input is valid, false otherwise.</returns>
        /// <remarks>This method displays an error message to the end user that is specific
        /// as to what error was found.
        /// </remarks>
        bool IsInputValid();

        /// <summary>
        /// Gets the current state of the control to determine filter.
        /// </summary>
        /// <returns>The currently displayed filter.</returns>
        VbRecordFilter GetRecordFilter();
    }
}
