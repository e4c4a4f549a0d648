/*
 * Declares the COM contracts for a settings expander control hosted by a COM client: one interface
 * lists the properties and methods the host calls, and a dispatch-only interface lists the events
 * the control raises back to the host.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using static Dalladex.ProgramSettings.Ui.Enums;


namespace Dalladex.ProgramSettings.Ui
{
    [Guid("16bbc429-0515-4cea-aceb-da82eb9e087d")]
    public interface IVbSettingsExpanderControlMembers
    {
        /// <summary>
        /// Late-bound callers reach these members through their dispatch ids, so renumbering
        /// changes which member a call lands on.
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
        stdole.IFontDisp ControlFont{get; set;}


        void SetBackgroundPicture(stdole.IPictureDisp pictureDisp, int left, int top);

        void InitializeControl(bool canUserModifyGlobalSettings, bool canUserModifyLocalSettings);

        void SetFocusToCategory(ProgramSettingsCategories category);

        void SetErrorForCategory(ProgramSettingsCategories category);

        void RemoveErrorForCategory(ProgramSettingsCategories category);

        void ClearErrors();
    }


    /// <summary>
    /// Being IDispatch-only, events are delivered through Invoke by dispatch id, which the host's
    /// event sink must match.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [Guid("c67db84f-2726-43d7-99f8-1ad7677a241c")]
    public interface IVbSettingsExpanderControlEvents
    {
        [DispId(1)]
        void MoveFocus(bool moveForward);

        [DispId(2)]
        void CategoryChangedEvent(ProgramSettingsGroups group, ProgramSettingsCategories category);

        /// <summary>
        /// The handler answers through the out parameter, letting the control ask the host whether
        /// the current category's input is valid.
        /// </summary>
        [DispId(3)]
        void IsInputValidForCurrentCategoryEvent(out bool isValid);
    }
}
