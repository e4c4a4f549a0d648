/*
 * Declares the COM contract of the card-source property expander control: a members interface with
 * the calls and properties a COM host can use, and an events interface through which the control
 * reports focus moves and category selection. Both interfaces take their GUIDs from constants on
 * VbCardSourcePropertyExpander, so identity is defined in one place. The members interface has no
 * InterfaceType attribute, so it is exposed with the default dual layout.
 */
using System.Runtime.InteropServices;
using stdole;

namespace Dalladex.CardSource.Ui
{
    [Guid(VbCardSourcePropertyExpander.InterfaceId)]
    public interface IVbCardSourcePropertyExpanderMembers
    {
        /// <summary>
        /// Dispatch ids 1 to 6 are what late-bound callers bind to, so renumbering them breaks
        /// hosts that already bind by id.
        /// </summary>
        [DispId(1)]
        bool Visible
        {
            get;
            set;
        }

        [DispId(2)]
        bool Enabled
        {
            get;
            set;
        }

        [DispId(3)]
        int ForegroundColor
        {
            get;
            set;
        }

        [DispId(4)]
        int BackgroundColor
        {
            get;
            set;
        }

        [DispId(5)]
        void Refresh();

        [DispId(6)]
        IFontDisp ControlFont
        {
            get;
            set;
        }

        void SetFocusOnCategory(
            Enums.CardSourcePropertiesCategories category);

        void ClearErrors();

        void AddCategoryError(
            Enums.CardSourcePropertiesCategories category);

        void AddGroupError(
            Enums.CardSourcePropertiesCategoryGroups group);

        void RefreshErrorStates();

        string GetCategoryCaption(
            Enums.CardSourcePropertiesCategories category);

        string GetCategoryDescription(
            Enums.CardSourcePropertiesCategories category);
    }

    /// <summary>
    /// The class names this interface in ComSourceInterfaces, so its MoveFocus and CategoryChanged
    /// events are raised to COM sinks through these members; names and signatures must match the
    /// class events.
    /// </summary>
    [Guid(VbCardSourcePropertyExpander.EventsId)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IVbCardSourcePropertyExpanderEvents
    {
        [DispId(1)]
        void MoveFocus(bool moveForward);

        [DispId(2)]
        void CategoryChanged(
            Enums.CardSourcePropertiesCategories selectedCategory);
    }
}
