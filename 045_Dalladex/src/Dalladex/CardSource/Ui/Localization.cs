/*
 * Turns card source category and group enum values into the caption and description text for the
 * properties UI, choosing wording by the current product edition. GetCategoryCaption and
 * GetCategoryDescription switch on the category and read Features.Instance().Product where the
 * wording differs by edition. They pass the chosen constant, or a phrase built from it, through
 * UiLocalizationUtilities.Translate. GetGroupCaption does the same for groups and hands the Design
 * group to FormatDesignGroupCaption. The edition is read again on every call, so nothing is cached
 * and each result follows the edition current at that moment.
 */
using System.Collections.Generic;

using SyneRa;
using Dalladex.Desktop.Common;
using Dalladex.UiLocalization;

namespace Dalladex.CardSource.Ui
{
    public static class Localization
    {
        /// <summary>
        /// English source strings. Each is handed to Translate either alone or after being joined
        /// to card or card-source text. GetProjectCaptions lists them untranslated.
        /// </summary>
        internal const string GroupIdCategoryCaption = "Group Identification";
        /// <summary>
        /// The leading space lets the suffix be appended straight to a noun: under InventoryTrack,
        /// "Inventory" + " Database" gives "Inventory Database", the same literal listed in
        /// GetProjectCaptions.
        /// </summary>
        internal const string CardDatabaseCategorySuffix = " Database";
        /// <summary>
        /// Used only for the Database category. The caption uses it unchanged, and the description
        /// lowercases it first.
        /// </summary>
        internal const string InventoryCardDatabaseCategoryPrefix = "Inventory";
        internal const string SearchSettingsCategoryCaption = "Record Search";
        /// <summary>
        /// Appended to GetTextForCard output for the CardDesign caption; CardPrintingCategorySuffix
        /// below works the same way for CardPrinting.
        /// </summary>
        internal const string CardDesignCategorySuffix = " Design";
        internal const string CardPrintingCategorySuffix = " Printing";
        internal const string LogFieldsCategoryCaption = "Report Fields";
        internal const string SignInCategoryCaption = "Sign In";
        internal const string SignOutCategoryCaption = "Sign Out";
        internal const string ExpectedVisitorsCategoryCaption = "Pre-Registration";
        internal const string RegistrationCategoryCaption = "Registration";
        /// <summary>
        /// Registration caption for IdFlow, LE, PIV and PIVe. The captions around it cover the
        /// other editions: Registration for LobbyTrack, New Asset for AssetTrack, New item for
        /// InventoryTrack, Add Record for LibraryTrack, and New Entry for every edition not listed.
        /// </summary>
        internal const string EnrollmentCategoryCaption = "Enrollment";
        internal const string NewAssetCategoryCaption = "New Asset";
        internal const string NewItemCategoryCaption = "New item";
        internal const string NewEntryCategoryCaption = "New Entry";
        /// <summary>
        /// CheckIn caption for every edition except AssetTrack, which gets Return, InventoryTrack,
        /// which gets Add, and LobbyTrack, which gets Re-Entry Check In.
        /// </summary>
        internal const string CheckInCategoryCaption = "Check In";
        internal const string ReturnCategoryCaption = "Return";
        internal const string AddCategoryCaption = "Add";
        /// <summary>
        /// Used for CheckOut outside InventoryTrack and LobbyTrack, and for LibraryCheckOut under
        /// every edition.
        /// </summary>
        internal const string CheckOutCategoryCaption = "Check Out";
        internal const string RemoveCategoryCaption = "Remove";
        internal const string AuditCategoryCaption = "Audit";
        internal const string DepreciationCategoryCaption = "Depreciation";
        internal const string InventoryScanCategoryCaption = "Add / Remove / Adjust";
        internal const string AddRecordCategoryCaption = "Add Record";
        /// <summary>
        /// The Re-Entry captions are chosen only when the edition is LobbyTrack; the LobbyTrack
        /// descriptions still use the plain check in and check out text.
        /// </summary>
        internal const string LtCheckInCategoryCaption = "Re-Entry Check In";
        internal const string LtCheckOutCategoryCaption = "Re-Entry Check Out";

        /// <summary>
        /// Exactly the descriptions holding the &lt;ST&gt; marker are passed to Translate with a
        /// second argument; every other description is translated alone.
        /// </summary>
        internal const string GroupIdentificationCategoryDesc = "Enter a name and select a picture that will identify this <ST> group.";
        internal const string DatabaseCategoryDesc = "Configure the database that will contain the <ST> records.";
        /// <summary>
        /// This text is shown for every edition except LobbyTrack. LobbyTrack gets the visitor
        /// variant below.
        /// </summary>
        internal const string SearchFieldCategoryDescPrefix = "Select a barcode field and up to four additional information fields that will be used to locate a record. The barcode field should contain a unique ID.";
        /// <summary>
        /// Chosen only under LobbyTrack. Unlike the prefix text above, it mentions no barcode field
        /// and adds the pre-registration code.
        /// </summary>
        internal const string SearchFieldCategoryForLobbyTrackDescPrefix = "Select up to four information fields that can be used to locate a visitor record. If pre-registration is enabled, the pre-registration code can also be used to sign in for a visit.";
        internal const string CardDesignCategoryDesc = "Manage the <ST> design.";
        internal const string CardPrintingCategoryDesc = "Select and configure the additional actions to perform when printing a <ST>.";
        internal const string LogFieldsCategoryDesc = "In addition to the default data included in the activity logs and the data from the record search fields, you can also include the data from up to eight record fields in each log entry.";
        internal const string SignInCategoryDesc = "Configure the steps available in the Sign In task.";
        internal const string SignOutCategoryDesc = "Configure the steps available in the Sign Out task.";
        internal const string ExpectedVisitorCategoryDesc = "Configure the steps available in the Pre-Registration task.";
        /// <summary>
        /// Both registration texts are paired with GetCategoryCaption(Registration), an already
        /// translated edition caption, not with a card or member noun. The people version says task
        /// and the asset version says process.
        /// </summary>
        internal const string RegistrationCategoryPeopleDesc = "Select the steps to perform during the <ST> task. Device specific options should be configured in the 'This Workstation' section of Settings on each workstation.";
        internal const string RegistrationCategoryAssetDesc = "Select the steps to perform during the <ST> process. Device specific options should be configured in the 'This Workstation' section of Settings on each workstation.";
        internal const string CheckInCategoryDesc = "Select the steps to perform during the check in process.";
        internal const string AddCategoryDesc = "Select the steps to perform during the add process.";
        internal const string ReturnCategoryDesc = "Select the steps to perform during the return process.";
        internal const string CheckOutCategoryDesc = "Select the steps to perform during the check out process.";
        internal const string RemoveCategoryDesc = "Select the steps to perform during the remove process.";
        internal const string AuditCategoryDesc = "Configure the settings for the Audit task.";
        internal const string DepreciationCategoryDesc = "Configure the settings for the Depreciation task.";
        internal const string InventoryScanCategoryDesc = "Configure the settings for the Add / Remove / Adjust task.";

        /// <summary>
        /// Group captions. General, Database and Tasks are translated alone, while the last two
        /// serve only the IdFlow and InventoryTrack arms of FormatDesignGroupCaption.
        /// </summary>
        internal const string GeneralGroupCaption = "General";
        internal const string DatabaseGroupCaption = "Database";
        internal const string TasksGroupCaption = "Tasks";
        internal const string IdFlowDesignGroupCaption = "ID Card";
        internal const string InventoryTrackDesignGroupCaption = "Inventory Label";

        /// <summary>
        /// Fixed categories translate one constant. Database, CardDesign and CardPrinting first
        /// join a noun from Desktop.Common.Localization to a suffix, so Translate receives the
        /// whole phrase rather than its parts. Registration, CheckIn and CheckOut choose their
        /// caption by edition. All, Count and any undefined value return an empty string without
        /// calling Translate.
        /// </summary>
        internal static string GetCategoryCaption(Ui.Enums.CardSourcePropertiesCategories category)
        {
            switch (category)
            {
                case Enums.CardSourcePropertiesCategories.GroupIdentification:
                    return UiLocalizationUtilities.Translate(GroupIdCategoryCaption);
                case Enums.CardSourcePropertiesCategories.Database:
                    // InventoryTrack takes the fixed prefix, and every other edition takes the
                    // card-source member text. " Database" is then appended and the joined phrase
                    // is translated.
                    return UiLocalizationUtilities.Translate((Features.Instance().Product == Product.InventoryTrack ? InventoryCardDatabaseCategoryPrefix : Desktop.Common.Localization.GetTextForCardSourceMember(false, false, true)) + CardDatabaseCategorySuffix);
                case Enums.CardSourcePropertiesCategories.SearchSettings:
                    return UiLocalizationUtilities.Translate(SearchSettingsCategoryCaption);
                case Enums.CardSourcePropertiesCategories.CardDesign:
                    // CardDesign and CardPrinting use the card text, not the card-source member
                    // text, as their noun.
                    return UiLocalizationUtilities.Translate(Desktop.Common.Localization.GetTextForCard(false, false, true) + CardDesignCategorySuffix);
                case Enums.CardSourcePropertiesCategories.CardPrinting:
                    return UiLocalizationUtilities.Translate(Desktop.Common.Localization.GetTextForCard(false, false, true) + CardPrintingCategorySuffix);
                case Enums.CardSourcePropertiesCategories.LogFields:
                    return UiLocalizationUtilities.Translate(LogFieldsCategoryCaption);
                case Enums.CardSourcePropertiesCategories.SignIn:
                    return UiLocalizationUtilities.Translate(SignInCategoryCaption);
                case Enums.CardSourcePropertiesCategories.SignOut:
                    return UiLocalizationUtilities.Translate(SignOutCategoryCaption);
                case Enums.CardSourcePropertiesCategories.PreRegistration:
                    return UiLocalizationUtilities.Translate(ExpectedVisitorsCategoryCaption);
                case Enums.CardSourcePropertiesCategories.Registration:
                    switch (Features.Instance().Product)
                    {
                        case Product.IdFlow:
                        case Product.LE:
                        case Product.PIV:
                        case Product.PIVe:
                            return UiLocalizationUtilities.Translate(EnrollmentCategoryCaption);
                        case Product.LobbyTrack:
                            return UiLocalizationUtilities.Translate(RegistrationCategoryCaption);
                        case Product.AssetTrack:
                            return UiLocalizationUtilities.Translate(NewAssetCategoryCaption);
                        case Product.InventoryTrack:
                            return UiLocalizationUtilities.Translate(NewItemCategoryCaption);
                        case Product.LibraryTrack:
                            return UiLocalizationUtilities.Translate(AddRecordCategoryCaption);
                        // Any edition not listed above, such as AssetTrackMobile, gets New Entry
                        // here.
                        default:
                            return UiLocalizationUtilities.Translate(NewEntryCategoryCaption);
                    }
                case Enums.CardSourcePropertiesCategories.CheckIn:
                    switch (Features.Instance().Product)
                    {
                        case Product.AssetTrack:
                            return UiLocalizationUtilities.Translate(ReturnCategoryCaption);
                        case Product.InventoryTrack:
                            return UiLocalizationUtilities.Translate(AddCategoryCaption);
                        case Product.LobbyTrack:
                            return UiLocalizationUtilities.Translate(LtCheckInCategoryCaption);
                        default:
                            return UiLocalizationUtilities.Translate(CheckInCategoryCaption);
                    }
                case Enums.CardSourcePropertiesCategories.CheckOut:
                    // This inner switch has no default. Any edition other than InventoryTrack and
                    // LobbyTrack leaves it and reaches the plain Check Out return that follows.
                    switch (Features.Instance().Product)
                    {
                        case Product.InventoryTrack:
                            return UiLocalizationUtilities.Translate(RemoveCategoryCaption);
                        case Product.LobbyTrack:
                            return UiLocalizationUtilities.Translate(LtCheckOutCategoryCaption);
                    }
                    return UiLocalizationUtilities.Translate(CheckOutCategoryCaption);
                // LibraryCheckOut ignores the edition and always gets Check Out.
                case Enums.CardSourcePropertiesCategories.LibraryCheckOut:
                    return UiLocalizationUtilities.Translate(CheckOutCategoryCaption);
                case Enums.CardSourcePropertiesCategories.Audit:
                    return UiLocalizationUtilities.Translate(AuditCategoryCaption);
                case Enums.CardSourcePropertiesCategories.Depreciation:
                    return UiLocalizationUtilities.Translate(DepreciationCategoryCaption);
                case Enums.CardSourcePropertiesCategories.InventoryScan:
                    return UiLocalizationUtilities.Translate(InventoryScanCategoryCaption);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Design is delegated because its wording depends on the edition. Any value outside the
        /// four defined members yields an empty string.
        /// </summary>
        public static string GetGroupCaption(Ui.Enums.CardSourcePropertiesCategoryGroups group) =>
            group switch
            {
                Enums.CardSourcePropertiesCategoryGroups.General => UiLocalizationUtilities.Translate(GeneralGroupCaption),
                Enums.CardSourcePropertiesCategoryGroups.Database => UiLocalizationUtilities.Translate(DatabaseGroupCaption),
                Enums.CardSourcePropertiesCategoryGroups.Design => FormatDesignGroupCaption(),
                Enums.CardSourcePropertiesCategoryGroups.Tasks => UiLocalizationUtilities.Translate(TasksGroupCaption),
                _ => string.Empty,
            };

        /// <summary>
        /// IdFlow and InventoryTrack translate a fixed caption. IdBadge returns the card text
        /// alone, and the default arm joins the member text and card text with a single space.
        /// Neither of those two arms calls Translate here, so the text comes back just as
        /// Desktop.Common.Localization returns it.
        /// </summary>
        static string FormatDesignGroupCaption() =>
            Features.Instance().Product switch
            {
                Product.IdBadge => Desktop.Common.Localization.GetTextForCard(false, true, true),
                Product.IdFlow => UiLocalizationUtilities.Translate(IdFlowDesignGroupCaption),
                Product.InventoryTrack => UiLocalizationUtilities.Translate(InventoryTrackDesignGroupCaption),
                _ => $"{Desktop.Common.Localization.GetTextForCardSourceMember(false, true, true)} {Desktop.Common.Localization.GetTextForCard(false, true, true)}",
            };

        /// <summary>
        /// The edition lists here differ from GetCategoryCaption. AssetTrackMobile and InventoryTrackMobile are
        /// matched here but not there, so a caption and its description can come from different
        /// edition branches.
        /// </summary>
        public static string GetCategoryDescription(Ui.Enums.CardSourcePropertiesCategories category)
        {
            // Descriptions with <ST> get a second argument: the card-source member text, the card
            // text, the lowercased inventory prefix or a translated caption. Undefined values, All
            // and Count return an empty string.
            switch (category)
            {
                case Enums.CardSourcePropertiesCategories.GroupIdentification:
                    return UiLocalizationUtilities.Translate(GroupIdentificationCategoryDesc, Desktop.Common.Localization.GetTextForCardSourceMember(false, false, false));
                case Enums.CardSourcePropertiesCategories.Database:
                    // Lowercasing gives "inventory", so under InventoryTrack the description is
                    // paired with "inventory" while the caption reads "Inventory Database". The
                    // second argument itself is not translated here.
                    string databaseText = Features.Instance().Product == Product.InventoryTrack ? InventoryCardDatabaseCategoryPrefix.ToLower() : Desktop.Common.Localization.GetTextForCardSourceMember(false, false, false);
                    return UiLocalizationUtilities.Translate(DatabaseCategoryDesc, databaseText);
                case Enums.CardSourcePropertiesCategories.SearchSettings:
                    // LobbyTrack is the only edition that receives the visitor variant of this
                    // text.
                    return UiLocalizationUtilities.Translate(Features.Instance().Product != Product.LobbyTrack ? SearchFieldCategoryDescPrefix : SearchFieldCategoryForLobbyTrackDescPrefix);
                case Enums.CardSourcePropertiesCategories.CardDesign:
                    return UiLocalizationUtilities.Translate(CardDesignCategoryDesc, Desktop.Common.Localization.GetTextForCard(false, false, false));
                case Enums.CardSourcePropertiesCategories.CardPrinting:
                    return UiLocalizationUtilities.Translate(CardPrintingCategoryDesc, Desktop.Common.Localization.GetTextForCard(false, false, false));
                case Enums.CardSourcePropertiesCategories.LogFields:
                    return UiLocalizationUtilities.Translate(LogFieldsCategoryDesc);
                case Enums.CardSourcePropertiesCategories.SignIn:
                    return UiLocalizationUtilities.Translate(SignInCategoryDesc);
                case Enums.CardSourcePropertiesCategories.SignOut:
                    return UiLocalizationUtilities.Translate(SignOutCategoryDesc);
                case Enums.CardSourcePropertiesCategories.PreRegistration:
                    return UiLocalizationUtilities.Translate(ExpectedVisitorCategoryDesc);
                case Enums.CardSourcePropertiesCategories.Registration:
                    // Example: under LobbyTrack the nested call returns the translated
                    // Registration caption, which is paired with the people text. Under
                    // AssetTrackMobile the nested call falls to New Entry, while this switch picks
                    // the asset text.
                    switch (Features.Instance().Product)
                    {
                        case Product.AssetTrack:
                        case Product.AssetTrackMobile:
                        case Product.InventoryTrack:
                        case Product.InventoryTrackMobile:
                            return UiLocalizationUtilities.Translate(RegistrationCategoryAssetDesc, GetCategoryCaption(category));
                        default:
                            return UiLocalizationUtilities.Translate(RegistrationCategoryPeopleDesc, GetCategoryCaption(category));
                    }
                case Enums.CardSourcePropertiesCategories.CheckIn:
                    // Both AssetTrack editions get the return text and both InventoryTrack
                    // editions get the add text. Every other edition, LobbyTrack included, gets
                    // the check in text.
                    switch (Features.Instance().Product)
                    {
                        case Product.AssetTrack:
                        case Product.AssetTrackMobile:
                            return UiLocalizationUtilities.Translate(ReturnCategoryDesc);
                        case Product.InventoryTrack:
                        case Product.InventoryTrackMobile:
                            return UiLocalizationUtilities.Translate(AddCategoryDesc);
                        default:
                            return UiLocalizationUtilities.Translate(CheckInCategoryDesc);
                    }
                // CheckOut and LibraryCheckOut share this branch, so under InventoryTrack or
                // InventoryTrackMobile both get the remove text. GetCategoryCaption still gives
                // LibraryCheckOut the Check Out caption under every edition.
                case Enums.CardSourcePropertiesCategories.CheckOut:
                case Enums.CardSourcePropertiesCategories.LibraryCheckOut:
                    switch (Features.Instance().Product)
                    {
                        case Product.InventoryTrack:
                        case Product.InventoryTrackMobile:
                            return UiLocalizationUtilities.Translate(RemoveCategoryDesc);
                        default:
                            return UiLocalizationUtilities.Translate(CheckOutCategoryDesc);
                    }
                case Enums.CardSourcePropertiesCategories.Audit:
                    return UiLocalizationUtilities.Translate(AuditCategoryDesc);
                case Enums.CardSourcePropertiesCategories.Depreciation:
                    return UiLocalizationUtilities.Translate(DepreciationCategoryDesc);
                case Enums.CardSourcePropertiesCategories.InventoryScan:
                    return UiLocalizationUtilities.Translate(InventoryScanCategoryDesc);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns a new list of untranslated English strings on each call. It holds each
        /// standalone caption and description constant once, the literal "Inventory Database", and
        /// database, design and printing entries built from the card-source member text when the
        /// method runs. The four prefix and suffix constants are not listed on their own.
        /// </summary>
        public static IEnumerable<string> GetProjectCaptions() =>
            new List<string>
            {
                GroupIdCategoryCaption,
                Desktop.Common.Localization.GetTextForCardSourceMember(false, false, false) + CardDatabaseCategorySuffix,
                "Inventory Database",
                SearchSettingsCategoryCaption,
                Desktop.Common.Localization.GetTextForCardSourceMember(false, false, true) + CardDesignCategorySuffix,
                Desktop.Common.Localization.GetTextForCardSourceMember(false, false, true) + CardPrintingCategorySuffix,
                LogFieldsCategoryCaption,
                SignInCategoryCaption,
                SignOutCategoryCaption,
                ExpectedVisitorsCategoryCaption,
                RegistrationCategoryCaption,
                EnrollmentCategoryCaption,
                NewAssetCategoryCaption,
                NewItemCategoryCaption,
                CheckInCategoryCaption,
                ReturnCategoryCaption,
                NewEntryCategoryCaption,
                AddCategoryCaption,
                CheckOutCategoryCaption,
                RemoveCategoryCaption,
                AuditCategoryCaption,
                DepreciationCategoryCaption,
                InventoryScanCategoryCaption,
                GeneralGroupCaption,
                DatabaseGroupCaption,
                TasksGroupCaption,
                AddRecordCategoryCaption,
                LtCheckInCategoryCaption,
                LtCheckOutCategoryCaption,
                GroupIdentificationCategoryDesc,
                DatabaseCategoryDesc,
                SearchFieldCategoryDescPrefix,
                SearchFieldCategoryForLobbyTrackDescPrefix,
                CardDesignCategoryDesc,
                CardPrintingCategoryDesc,
                LogFieldsCategoryDesc,
                SignInCategoryDesc,
                SignOutCategoryDesc,
                ExpectedVisitorCategoryDesc,
                RegistrationCategoryPeopleDesc,
                RegistrationCategoryAssetDesc,
                CheckInCategoryDesc,
                AddCategoryDesc,
                ReturnCategoryDesc,
                CheckOutCategoryDesc,
                RemoveCategoryDesc,
                AuditCategoryDesc,
                DepreciationCategoryDesc,
                InventoryScanCategoryDesc,
                IdFlowDesignGroupCaption,
                InventoryTrackDesignGroupCaption
            };

        /// <summary>
        /// The void expression body builds a PropertyExpanderControl and keeps no reference to it,
        /// so anything lasting comes from what the constructor itself does.
        /// </summary>
        public static void LoadObjects() => new PropertyExpanderControl();
    }
}
