/*
 * Builds the settings group and category list shown in SettingsExpanderList, and maps enum values
 * to the integer pairs that list uses. InitializeControl must be called first: it stores the two
 * permission flags, hooks validation, and passes in groups built from those flags and the Features
 * switches. Each group builder returns null to omit its group, and GenerateSettingsGroupList keeps
 * the non-null ones in a fixed order. Focus and error calls convert a category to its group with
 * GetGroupForCategory before addressing the list. Error changes are followed by
 * RefreshErrorStates.
 */
using System.Collections.Generic;
using System.Windows.Media;
using Dalladex.Desktop.Common;
using SyneRa;

namespace Dalladex.ProgramSettings.Ui.Views
{
    /// <summary>
    /// Interaction logic for SettingsExpanderControl.xaml
    /// </summary>
    public partial class SettingsExpanderControl
    {
        /// <summary>
        /// Both flags are set only by InitializeControl and read by the group builders; they are
        /// false until it runs.
        /// </summary>
        private bool _userCanEditGlobalSettings;
        private bool _userCanEditLocalSettings;
        
        public SettingsExpanderControl()
        {
            InitializeComponent();
        }

        public event OnCategoryChangedEventHandler OnCategoryChangedEvent;
        public delegate void OnCategoryChangedEventHandler(Enums.ProgramSettingsGroups group, Enums.ProgramSettingsCategories category);
        /// <summary>
        /// Raised from SettingsExpanderListOnCategoryChangedEvent once the list's integers have
        /// been cast back to enums.
        /// </summary>
        public void OnCategoryChanged(Enums.ProgramSettingsGroups group, Enums.ProgramSettingsCategories category)
        {
            if (OnCategoryChangedEvent != null)
                OnCategoryChangedEvent(group, category);
        }

        public event IsInputValidForCurrentCategoryEventHandler IsInputValidForCurrentCategoryEvent;
        public delegate void IsInputValidForCurrentCategoryEventHandler(out bool isValid);
        /// <summary>
        /// isValid defaults to true, so with no subscriber the current category is treated as
        /// valid.
        /// </summary>
        public void OnIsInputValidForCurrentCategory(out bool isValid)
        {
            isValid = true;

            if (IsInputValidForCurrentCategoryEvent != null)
                IsInputValidForCurrentCategoryEvent(out isValid);
        }
        
        /// <summary>
        /// Removing and re-adding the handler keeps one subscription across repeated calls.
        /// </summary>
        public void InitializeControl(bool userCanEditGlobalSettings, bool userCanEditLocalSettings)
        {
            SettingsExpanderList.IsInputValidForCurrentCategoryEvent -= OnIsInputValidForCurrentCategory;
            SettingsExpanderList.IsInputValidForCurrentCategoryEvent += OnIsInputValidForCurrentCategory;

            // The flags must be stored before GenerateSettingsGroupList runs, because every group
            // builder reads them.
            _userCanEditGlobalSettings = userCanEditGlobalSettings;
            _userCanEditLocalSettings = userCanEditLocalSettings;

            // The whole list is rebuilt from the current flags on each call.
            SettingsExpanderList.InitializeControl(GenerateSettingsGroupList());
        }

        public void SetFocusToCategory(Enums.ProgramSettingsCategories category)
        {
            // The list identifies an item by group and category ordinals. Example: Devices is
            // category 8 in the Workstation group, ordinal 5, so the call is SetFocusOnCategory(5,
            // 8).
            SettingsExpanderList.SetFocusOnCategory((int)GetGroupForCategory(category), (int)category);
        }

        public void SetErrorForCategory(Enums.ProgramSettingsCategories category)
        {
            SettingsExpanderList.AddCategoryError((int)GetGroupForCategory(category), (int)category);
            // Each add or remove is followed by RefreshErrorStates so the display reflects the
            // change.
            SettingsExpanderList.RefreshErrorStates();
        }

        public void RemoveErrorForCategory(Enums.ProgramSettingsCategories category)
        {
            SettingsExpanderList.RemoveCateogoryError((int)GetGroupForCategory(category), (int)category);
            SettingsExpanderList.RefreshErrorStates();
        }

        public void ClearErrors()
        {
            SettingsExpanderList.ClearErrors();
            SettingsExpanderList.RefreshErrorStates();
        }

        /// <summary>
        /// Keep this in step with the builders below. The returned group, together with the
        /// category, is how the list locates an item, so a wrong group addresses the wrong place.
        /// </summary>
        private Enums.ProgramSettingsGroups GetGroupForCategory(Enums.ProgramSettingsCategories category)
        {
            switch (category)
            {
                case Enums.ProgramSettingsCategories.DataSharing:
                    return Enums.ProgramSettingsGroups.DataSharing;

                case Enums.ProgramSettingsCategories.EmailServer:
                    return Enums.ProgramSettingsGroups.Email;

                case Enums.ProgramSettingsCategories.UserAccounts:
                    return Enums.ProgramSettingsGroups.Users;

                case Enums.ProgramSettingsCategories.CardGroups:
                    return Enums.ProgramSettingsGroups.CardGroups;

                case Enums.ProgramSettingsCategories.Locations:
                    return Enums.ProgramSettingsGroups.Locations;

                case Enums.ProgramSettingsCategories.HomeScreen:
                case Enums.ProgramSettingsCategories.KioskMode:
                case Enums.ProgramSettingsCategories.TaskSettings:
                case Enums.ProgramSettingsCategories.Devices:
                case Enums.ProgramSettingsCategories.SearchOptions:
                case Enums.ProgramSettingsCategories.Languages:
                case Enums.ProgramSettingsCategories.Profiles:
                case Enums.ProgramSettingsCategories.Licences:
                    return Enums.ProgramSettingsGroups.Workstation;

                case Enums.ProgramSettingsCategories.EvacuationReport:
                case Enums.ProgramSettingsCategories.LogCleanup:
                    return Enums.ProgramSettingsGroups.Reports;

                // Count and undefined values map to the first group.
                default:
                    return Enums.ProgramSettingsGroups.DataSharing;
            }
        }

        /// <summary>
        /// Groups are added in the order of the group enum, and null results are skipped. Every
        /// group a builder returns holds at least one item.
        /// </summary>
        private IEnumerable<CategoryExpander.CategoryGroup> GenerateSettingsGroupList()
        {
            var groups = new List<CategoryExpander.CategoryGroup>();

            var groupEntry = GenerateVeldaVioGroup();
            if (groupEntry != null) groups.Add(groupEntry);

            groupEntry = GenerateCardSourceGroup();
            if (groupEntry != null) groups.Add(groupEntry);

            groupEntry = GenerateLocationsGroup();
            if (groupEntry != null) groups.Add(groupEntry);

            groupEntry = GenerateEmailGroup();
            if (groupEntry != null) groups.Add(groupEntry);

            groupEntry = GenerateUsersGroup();
            if (groupEntry != null) groups.Add(groupEntry);

            groupEntry = GenerateWorkstationGroup();
            if (groupEntry != null) groups.Add(groupEntry);

            groupEntry = GenerateReportsGroup();
            if (groupEntry != null) groups.Add(groupEntry);

            return groups;
        }

        /// <summary>
        /// This group depends only on networking being allowed, not on the permission flags. It is
        /// the only group given its own header brush.
        /// </summary>
        private CategoryExpander.CategoryGroup GenerateVeldaVioGroup()
        {
            if (Features.Instance().AllowNetworking() == false)
                return null;

            var group = GenerateNewCategoryGroup(Enums.ProgramSettingsGroups.DataSharing);
            if (group == null)
                return null;

            group.HeaderColor = new SolidColorBrush(Color.FromRgb(153, 217, 234));

            group.Items.Add(GenerateNewCategoryItem(Enums.ProgramSettingsCategories.DataSharing));

            return group;
        }

        private CategoryExpander.CategoryGroup GenerateCardSourceGroup()
        {
            // Either permission flag is enough to show card groups.
            if (_userCanEditGlobalSettings == false && _userCanEditLocalSettings == false)
                return null;

            var group = GenerateNewCategoryGroup(Enums.ProgramSettingsGroups.CardGroups);
            if (group == null)
                return null;

            group.Items.Add(GenerateNewCategoryItem(Enums.ProgramSettingsCategories.CardGroups));

            return group;
        }

        private CategoryExpander.CategoryGroup GenerateLocationsGroup()
        {
            // Locations needs at least one permission and also networking; without networking it
            // is omitted even for a user with full rights.
            if (_userCanEditGlobalSettings == false && _userCanEditLocalSettings == false)
                return null;

            if (Features.Instance().AllowNetworking() == false)
                return null;

            var group = GenerateNewCategoryGroup(Enums.ProgramSettingsGroups.Locations);
            if (group == null)
                return null;

            group.Items.Add(GenerateNewCategoryItem(Enums.ProgramSettingsCategories.Locations));

            return group;
        }

        private CategoryExpander.CategoryGroup GenerateEmailGroup()
        {
            // Email needs global permission, a non-Alarm edition and the email feature. Example:
            // in the Alarm edition it is omitted even with global permission.
            if (!_userCanEditGlobalSettings || Features.Instance().Edition == Edition.Alarm)
                return null;

            if (Features.Instance().AllowEmail() == false)
                return null;

            var group = GenerateNewCategoryGroup(Enums.ProgramSettingsGroups.Email);
            if (group == null)
                return null;

            group.Items.Add(GenerateNewCategoryItem(Enums.ProgramSettingsCategories.EmailServer));

            return group;
        }

        private CategoryExpander.CategoryGroup GenerateUsersGroup()
        {
            // Shown under the same permission and edition rules as Email, plus the user-accounts
            // feature.
            if (!_userCanEditGlobalSettings || Features.Instance().Edition == Edition.Alarm)
                return null;

            if (Features.Instance().AllowUserAccounts() == false)
                return null;

            var group = GenerateNewCategoryGroup(Enums.ProgramSettingsGroups.Users);
            if (group == null)
                return null;

            group.Items.Add(GenerateNewCategoryItem(Enums.ProgramSettingsCategories.UserAccounts));

            return group;
        }

        /// <summary>
        /// This group always exists. Example: a user without local permission sees it holding only
        /// the Licences item.
        /// </summary>
        private CategoryExpander.CategoryGroup GenerateWorkstationGroup()
        {
            var group = GenerateNewCategoryGroup(Enums.ProgramSettingsGroups.Workstation);
            if (group == null)
                return null;

            // Kiosk mode and Profiles are further gated by their feature switches; the other four
            // items need only local permission.
            if (_userCanEditLocalSettings)
            {
                group.Items.Add(GenerateNewCategoryItem(Enums.ProgramSettingsCategories.HomeScreen));

                if (Features.Instance().AllowKioskMode())
                {
                    group.Items.Add(GenerateNewCategoryItem(Enums.ProgramSettingsCategories.KioskMode));
                }

                group.Items.Add(GenerateNewCategoryItem(Enums.ProgramSettingsCategories.TaskSettings));

                group.Items.Add(GenerateNewCategoryItem(Enums.ProgramSettingsCategories.Devices));

                group.Items.Add(GenerateNewCategoryItem(Enums.ProgramSettingsCategories.Languages));

                if (Features.Instance().AllowNetworking())
                {
                    group.Items.Add(GenerateNewCategoryItem(Enums.ProgramSettingsCategories.Profiles));
                }
            }

            // Licences is added last, outside the permission check, so this group is never empty.
            group.Items.Add(GenerateNewCategoryItem(Enums.ProgramSettingsCategories.Licences));

            return group;
        }

        private CategoryExpander.CategoryGroup GenerateReportsGroup()
        {
            // Reports needs global permission in a non-Alarm edition. It always holds LogCleanup,
            // with EvacuationReport before it when that feature is allowed.
            if (!_userCanEditGlobalSettings || Features.Instance().Edition == Edition.Alarm)
                return null;

            var group = GenerateNewCategoryGroup(Enums.ProgramSettingsGroups.Reports);
            if (group == null)
                return null;

            if (Features.Instance().AllowEvacuationReport())
            {
                group.Items.Add(GenerateNewCategoryItem(Enums.ProgramSettingsCategories.EvacuationReport));
            }

            group.Items.Add(GenerateNewCategoryItem(Enums.ProgramSettingsCategories.LogCleanup));

            return group;
        }

        /// <summary>
        /// The header is translated at build time. An empty caption returns null, and each builder
        /// then returns null, so the group is dropped.
        /// </summary>
        private CategoryExpander.CategoryGroup GenerateNewCategoryGroup(Enums.ProgramSettingsGroups group)
        {
            string headerCaption = Localization.GetCaptionForSettingsGroup(group);

            if (string.IsNullOrEmpty(headerCaption))
                return null;

            return new CategoryExpander.CategoryGroup
            {
                Header = headerCaption,
                HeaderEnumValue = (int)group
            };
        }
        
        /// <summary>
        /// The caption is not checked here, so a category without a caption case would show an
        /// empty caption.
        /// </summary>
        private CategoryExpander.CategoryItem GenerateNewCategoryItem(Enums.ProgramSettingsCategories category)
        {
            return new CategoryExpander.CategoryItem
            {
                Caption = Localization.GetCaptionForSettingCategory(category),
                EnumValue = (int)category
            };
        }

        /// <summary>
        /// Casts the list's integers back to the enums without a range check before raising
        /// OnCategoryChangedEvent.
        /// </summary>
        private void SettingsExpanderListOnCategoryChangedEvent(int group, int category)
        {
            OnCategoryChanged((Enums.ProgramSettingsGroups)group, (Enums.ProgramSettingsCategories)category);
        }

    } // end class
}
