using System;
using System.Runtime.InteropServices;
using stdole;

namespace Dalladex.GlobalSearch.Interop
{
    /// <summary>The VB6 members.</summary>
    [Guid("504b700a-181e-4b4a-b25d-73395b9f8796")]
    public interface IVb6GlobalSearchBoxMembers
    {
        /// <summary>Gets or sets a value indicating whether this instance is visible.</summary>
        [DispId(1)]
        bool Visible { get; set; }

        /// <summary>Gets or sets a value indicating whether this instance is enabled.</summary>
        [DispId(2)]
        bool Enabled { get; set; }

        /// <summary>Gets or sets the foreground color.</summary>
        [DispId(3)]
        int ForegroundColor { get; set; }

        /// <summary>Gets or sets the background color.</summary>
        [DispId(4)]
        int BackgroundColor { get; set; }

        /// <summary>Refreshes the control.</summary>
        [DispId(5)]
        void Refresh();

        /// <summary>Gets or sets the font to be used to display based on the control's ConfiguredLookId.</summary>
        [DispId(6)]
        IFontDisp ControlFont { get; set; }

        /// <summary>Set the background picture and position.</summary>
        /// <param name="pictureDisp">Picture Object</param>
        /// <param name="left">Left Position in Twips</param>
        /// <param name="top">Top Position in Twips</param>
        void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top);

        /// <summary>Initializes this instance.</summary>
        void Initialize();

        /// <summary>Shows the error message.</summary>
        /// <param name="show">if set to <c>true</c> [show].</param>
        void ShowErrorMessage(bool show);
    }
}
