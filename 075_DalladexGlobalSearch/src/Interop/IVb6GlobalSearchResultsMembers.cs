/*
 * Lists the members the results wizard exposes to COM callers: appearance properties matching the
 * search box interface, wizard navigation, and loading and reading search results.
 */
using System.Runtime.InteropServices;
using Dalladex.GlobalSearch.Models;
using stdole;

namespace Dalladex.GlobalSearch.Interop
{
    /// <summary>Interface definition for all public members of the released COM server class.</summary>
    [Guid("a27adadc-aa8a-460e-b9ab-e8af2faed60e")]
    public interface IVb6GlobalSearchResultsMembers
    {
        /// <summary>
        /// DispIds 1 to 6 repeat those of IVb6GlobalSearchBoxMembers; the members below have no
        /// DispId, so their dispatch identifiers are assigned automatically.
        /// </summary>
        [DispId(1)]
        bool Visible { get; set; }

        [DispId(2)]
        bool Enabled { get; set; }

        [DispId(3)]
        int ForegroundColor { get; set; }

        [DispId(4)]
        int BackgroundColor { get; set; }

        /// <summary>Refreshes the control.</summary>
        [DispId(5)]
        void Refresh();

        [DispId(6)]
        IFontDisp ControlFont { get; set; }

        /// <summary>
        /// Left and top are given in twips.
        /// </summary>
        void SetBackgroundPicture(IPictureDisp pictureDisp, int left, int top);

        void ShowWizard();

        bool IsFirstStepActive();

        void BackButtonClicked();

        void NextButtonClicked();

        void Initialize();

        void LoadRecords(GlobalSearchResultsList globalSearchResultsList);

        /// <summary>
        /// Returns the concrete GlobalSearchResult class rather than IGlobalSearchResult.
        /// </summary>
        GlobalSearchResult GetSelectedRecord();
    }
}
