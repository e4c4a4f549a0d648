using System;
using System.Collections.Generic;
using SyneRa;
using Dalladex.UiLocalization;

namespace Dalladex.Desktop.Common
{
    /// <summary>
    /// This is a bootstrap class to ensure certain programmatic objects are in the list of code used by our library.
    /// </summary>
    public static class Localization
    {
#region References to Objects for referencing code

        /// <summary>
        /// Each of these strings is both the English caption and the key passed to
        /// UiLocalizationUtilities.Translate, so changing the wording also changes the lookup key.
        /// Any translation stored under the old text will stop matching.
        /// </summary>
        internal const string CardSourceMemberCardholder = "Cardholder";
        internal const string CardSourceMemberCardholders = "Cardholders";
        internal const string CardSourceMemberVisitor = "Visitor";
        internal const string CardSourceMemberVisitors = "Visitors";
        internal const string CardSourceMemberAttendee = "Attendee";
        internal const string CardSourceMemberAttendees = "Attendees";
        internal const string CardSourceMemberEmployee = "Employee";
        internal const string CardSourceMemberEmployees = "Employees";
        /// <summary>
        /// The singular and plural are listed in reverse order here compared with the other pairs.
        /// The order has no effect, because each constant is read by name.
        /// </summary>
        internal const string CardSourceMemberStudents = "Students";
        internal const string CardSourceMemberStudent = "Student";
        internal const string CardSourceMemberMember = "Member";
        internal const string CardSourceMemberMembers = "Members";
        /// <summary>
        /// "Label" and "Labels" also appear as CardTextLabel and CardTextLabels. GetProjectCaptions
        /// therefore returns these two values twice.
        /// </summary>
        internal const string CardSourceMemberLabel = "Label";
        internal const string CardSourceMemberLabels = "Labels";
        internal const string CardSourceMemberAsset = "Asset";
        internal const string CardSourceMemberAssets = "Assets";
        /// <summary>
        /// This is the fallback member word for any product not named in
        /// GetTextForCardSourceMember, including InventoryTrackMobile and InventoryTrack.
        /// </summary>
        internal const string CardSourceMemberGeneric = "Record";
        internal const string CardSourceMemberGenericPlural = "Records";
        internal const string CardSourceGroupCardholder = "Cardholder Group";
        internal const string CardSourceGroupsCardholder = "Cardholder Groups";
        internal const string CardSourceGroupVisitor = "Visitor Group";
        internal const string CardSourceGroupsVisitor = "Visitor Groups";
        internal const string CardSourceGroupAttendee = "Attendee Group";
        internal const string CardSourceGroupsAttendee = "Attendee Groups";
        internal const string CardSourceGroupEmployee = "Employee Group";
        internal const string CardSourceGroupsEmployee = "Employee Groups";
        internal const string CardSourceGroupStudent = "Student Group";
        internal const string CardSourceGroupsStudent = "Student Groups";
        internal const string CardSourceGroupMember = "Member Group";
        internal const string CardSourceGroupsMember = "Member Groups";
        internal const string CardSourceGroupLabel = "Label Group";
        internal const string CardSourceGroupsLabel = "Label Groups";
        internal const string CardSourceGroupAsset = "Asset Group";
        internal const string CardSourceGroupsAsset = "Asset Groups";
        /// <summary>
        /// The inventory group wording is only reached by InventoryTrackMobile and InventoryTrack in
        /// GetTextForCardSourceGroup. There is no matching inventory member word.
        /// </summary>
        internal const string CardSourceGroupInventory = "Inventory Group";
        internal const string CardSourceGroupsInventory = "Inventory Groups";
        /// <summary>
        /// This is the fallback group wording for any product not named in
        /// GetTextForCardSourceGroup.
        /// </summary>
        internal const string CardSourceGroupGeneric = "Record Group";
        internal const string CardSourceGroupsGeneric = "Record Groups";
        /// <summary>
        /// In the UJPS Designer software, this value, and not CardTextCard is used as the thing that you are printing. So a "Badge Holder" box will have the "Badge Content" here.
        /// </summary>
        internal const string CardTextBadge = "Badge";
        /// <summary>
        /// The plural of CardTextBadge, chosen by GetTextForCard when isPlural is true for the
        /// badge products.
        /// </summary>
        internal const string CardTextBadges = "Badges";
        /// <summary>
        /// This is the default card word for every product not listed in the badge or label cases
        /// of GetTextForCard.
        /// </summary>
        internal const string CardTextCard = "Card";
        internal const string CardTextCards = "Cards";
        /// <summary>
        /// This shares its value with CardSourceMemberLabel, so both resolve to the same
        /// translation entry.
        /// </summary>
        internal const string CardTextLabel = "Label";
        internal const string CardTextLabels = "Labels";

        /// <summary>
        /// Description of all user files.
        /// </summary>
        public const string AllFilesFilterName = "All Files";

        /// <summary>
        /// Filter used for "All Files" dialogs.
        /// </summary>
        public const string AllFilesFilter = "(*.*)|*.*";

        /// <summary>
        /// Description of delimited text database files.
        /// </summary>
        public const string TextDbFileFilterName = "Text File (*.txt, *.csv, *.tab)";

        /// <summary>
        /// Filter used for generic "Text Database" files.
        /// </summary>
        public const string TextDbFileFilter = "|*.txt;*.csv;*.tab";

        /// <summary>
        /// Description of Csv text files.
        /// </summary>
        public const string CsvFileFilterName = "CSV (Comma delimited)";

        /// <summary>
        /// Filter used for CSV text files
        /// </summary>
        public const string CsvFileFilter = "(*.csv)|*.csv";

        /// <summary>
        /// Default extension for CSV text files.
        /// </summary>
        public const string CsvFileExtension = "csv";

        /// <summary>
        /// Description of tab-delimited text files.
        /// </summary>
        public const string TabDelimitedFilterName = "Text (Tab delimited)";

        /// <summary>
        /// Filter used for tab-delimited text files.
        /// </summary>
        public const string TabDelimitedFilter = "(*.txt)|*.txt";

        /// <summary>
        /// Default extension for tab-delimited text files.
        /// </summary>
        public const string TabDelimitedExtension = "txt";

        /// <summary>
        /// Description of TXT text files.
        /// </summary>
        public const string TextFileFilterName = "Text File";

        /// <summary>
        /// Filter used for TXT text files
        /// </summary>
        public const string TextFileFilter = "(*.txt)|*.txt";

        /// <summary>
        /// Default extension for TXT text files.
        /// </summary>
        public const string TextFileExtension = "txt";

        /// <summary>
        /// Description of company files.
        /// </summary>
        public const string CompanyFilterName = "Dalladex Company File";

        /// <summary>
        /// Filter used for company files.
        /// </summary>
        /// <remarks>
        /// The *.jlt version has been deprecated, and almost all code specifically disallows opening this type of project.
        /// Several UI elements still recognize this extension as a valid way to find project files, so I think it's easier
        /// to just leave it in with the only exception being we need this to be first in the list for legacy reasons.
        /// </remarks>
        public const string CompanyFileJltFilter = "|*.jlt";

        /// <summary>
        /// Filter used for project files.  Each one needs to be seperate since projects can be created with different extensions based on
        /// a regional setting.
        /// </summary>
        public const string CompanyFileServerFilter = "|*.jsq";

        /// <summary>
        /// Description of card source files.
        /// </summary>
        public const string CardSourceGroupFilterName = "Group Files";

        /// <summary>
        /// Filter used for Dalladex card source anywhere when new fields are not permitted.
        /// </summary>
        public const string CardSourceGroupFilter = "(*.grp)|*.grp";

        /// <summary>
        /// Default extension for Dalladex card source files.
        /// </summary>
        public const string CardSourceGroupExtension = "grp";

        /// <summary>
        /// Description of Dalladex Project files.
        /// </summary>
        public const string DesignFilesFilterName = "Design Files";

        /// <summary>
        /// Filter used for Dalladex Project/Design/TaskPane files.
        /// </summary>
        public const string DesignFilesFilter = "(*.telneren)|*.telneren";

        /// <summary>
        /// Default extension for Dalladex quick designs files.
        /// </summary>
        public const string DesignFileExtension = "telneren";

        /// <summary>
        /// Description of BMP images.
        /// </summary>
        public const string ImageBmpFilterName = "BMP File";

        /// <summary>
        /// Filter for browsing bitmaps.
        /// </summary>
        public const string ImageBmpFilter = "(*.bmp)|*.bmp";

        /// <summary>
        /// Default extension for BMP images.
        /// </summary>
        public const string ImageBmpExtension = "bmp";

        /// <summary>
        /// Description of JPEG images.
        /// </summary>
        public const string ImageJpegFilterName = "JPEG File";

        /// <summary>
        /// Filter for browsing jpegs.
        /// </summary>
        /// <remarks>Console application use the file filter with "|" at the beginning.  When searching only for JPG format,
        /// use "|*.JPG" and when only JPEG.  Use "|*.JPEG" for both formats together.</remarks>
        public const string ImageJpegFilter = "(*.jpg)|*.jpg";

        /// <summary>
        /// Default extension for JPEG images.
        /// </summary>
        public const string ImageJpegExtension = "jpg";

        /// <summary>
        /// Description of PNG images.
        /// </summary>
        public const string ImagePngFilterName = "PNG File";

        /// <summary>
        /// Filter for browsing PNGs.
        /// </summary>
        public const string ImagePngFilter = "(*.png)|*.png";

        /// <summary>
        /// Default extension for PNG images.
        /// </summary>
        public const string ImagePngExtension = "png";

        /// <summary>
        /// Description of TIFF images.
        /// </summary>
        public const string ImageTiffFilterName = "TIFF File";

        /// <summary>
        /// Filter for browsing TIFFs.
        /// </summary>
        public const string ImageTiffFilter = "(*.tif)|*.tif";

        /// <summary>
        /// Default extension for TIFF images.
        /// </summary>
        public const string ImageTiffExtension = "tif";

        /// <summary>
        /// Description of GIF images.
        /// </summary>
        public const string ImageGifFilterName = "GIF File";

        /// <summary>
        /// Filter for browsing gifs.
        /// </summary>
        public const string ImageGifFilter = "(*.gif)|*.gif";

        /// <summary>
        /// Description of Icon images in Windows.
        /// </summary>
        public const string ImageIconFilterName = "Icon";

        /// <summary>
        /// Filter for browsing for Icon images in Windows.
        /// </summary>
        public const string ImageIconFilter = "(*.ico)|*.ico";

        /// <summary>
        /// Default extension for ICO (Icon) images.
        /// </summary>
        public const string ImageIconExtension = "ico";

        /// <summary>
        /// Description of PCX images.
        /// </summary>
        public const string ImagePcxBitmapFilterName = "PCX Bitmap";

        /// <summary>
        /// Filter for browsing PCXs.
        /// </summary>
        public const string ImagePcxBitmapFilter = "(*.pcx)|*.pcx";

        /// <summary>
        /// Description of Photoshop images.
        /// </summary>
        public const string ImagePhotoshopFilterName = "Photoshop";

        /// <summary>
        /// Filter for browsing Photoshop files.
        /// </summary>
        public const string ImagePhotoshopFilter = "(*.psd)|*.psd";

        /// <summary>
        /// Description of all image types.
        /// </summary>
        public const string ImageAllTypesFilterName = "All Image Files";

        /// <summary>
        /// Filter for browsing for all known image types file.
        /// </summary>
        /// <remarks>This really should match filters at Dalladex.Image.GetGraphicsFileFilter, but it does not</remarks>
        public const string ImageAllTypesFilter = "|*.bmp;*.gif;*.ico;*.jpg;*.jpeg;*.pcx;*.png;*.psd;*.tif;*.tiff";

        /// <summary>
        /// Description of Record Layout files.
        /// </summary>
        public const string RecordLayoutFileFilterName = "Record Form Files";

        /// <summary>
        /// Filter used for Dalladex Custom Fields files.
        /// </summary>
        public const string RecordLayoutFileFilter = "(*.lay)|*.lay";

        /// <summary>
        /// Default extension for Dalladex Custom Field files.
        /// </summary>
        public const string RecordLayoutFileExtension = "lay";

        /// <summary>
        /// Description of Executable files.
        /// </summary>
        public const string ExecutableFileFilterName = "Exe Files";

        /// <summary>
        /// Filter used for Executable files.
        /// </summary>
        public const string ExecutableFileFiler = "(*.exe)|*.exe";

        /// <summary>
        /// Description of Microsoft Access files.
        /// </summary>
        public const string AccessFileFilterName = "Microsoft Access ";

        /// <summary>
        /// Filter for browsing acces databases to open.
        /// </summary>
        public const string AccessOpenFileFilter = "(*.mdb;*.accdb)|*.mdb;*.accdb";

        /// <summary>
        /// Filter for browsing to save MDB access databases, excluding the new MDBE format.
        /// </summary>
        public const string AccessSaveFileFilter = "(*.mdb)|*.mdb";

        /// <summary>
        /// Default extension for Access MDB databases.
        /// </summary>
        public const string AccessSaveFileExtension = "mdb";

        /// <summary>
        /// Description of Excel files.
        /// </summary>
        public const string ExcelFileFilterName = "Microsoft Excel";

        /// <summary>
        /// Filter for browsing for Excel Files.
        /// </summary>
        public const string ExcelFileFilter = "(*.xls; *.xlsx)|*.xls;*.xlsx";

        /// <summary>
        /// Description of dBase files.
        /// </summary>
        public const string DbaseFileFilterName = "dBASE File";

        /// <summary>
        /// Filter for browsing for dBase Files.
        /// </summary>
        public const string DbaseFileFilter = "(*.dbf)|*.dbf";

        /// <summary>
        /// Description of All Visual FoxPro files
        /// </summary>
        public const string FoxProAllFilterName = "All Visual FoxPro File Types";

        /// <summary>
        /// Filter for browsing for All Visual FoxPro files
        /// </summary>
        public const string FoxProAllFilter = "(*.dbc,*.dbf)|*.dbc;*.dbf";

        /// <summary>
        /// Description of Visual FoxPro Database files
        /// </summary>
        public const string FoxProDatabaseFilterName = "Visual FoxPro Database";

        /// <summary>
        /// Filter for browsing for Visual FoxPro Database files
        /// </summary>
        public const string FoxProDatabaseFilter = "(*.dbc)|*.dbc";

        /// <summary>
        /// Description of Visual FoxPro Table files
        /// </summary>
        public const string FoxProTableFilterName = "Visual FoxPro Free Table";

        /// <summary>
        /// Filter for browsing for Visual FoxPro Table files
        /// </summary>
        public const string FoxProTableFilter = "(*.dbf)|*.dbf";

        /// <summary>
        /// Description of ODBC DSN files
        /// </summary>
        public const string OdbcDsnFileFilterName = "ODBC: File Data Source";

        /// <summary>
        /// Filter for browsing for ODBC DSN files
        /// </summary>
        public const string OdbcDsnFileFilter = "(*.dsn)|*.dsn";

        /// <summary>
        /// Description of OLE UDL files
        /// </summary>
        public const string OleUdlFileFilterName = "OLE DB: Data Link / UDL File";

        /// <summary>
        /// Filter for browsing for OLE UDL files
        /// </summary>
        public const string OleUdlFileFilter = "(*.udl)|*.udl";

        /// <summary>
        /// Description of Dalladex Template files
        /// </summary>
        public const string ImportTemplatesFilterName = "Template files";

        /// <summary>
        /// Filter for browsing for Dalladex Template files
        /// </summary>
        public const string ImportTemplatesFilter = "(*.jpt)|*.jpt";

        /// <summary>
        /// Title of the Save File As common dialog.
        /// </summary>
        public const string SaveFileAsDialogTitle = "Save File As";

        /// <summary>
        /// Title of the Save Image As common dialog.
        /// </summary>
        public const string SaveImageAsDialogTitle = "Save Image As";

        /// <summary>
        /// Title of the Open Dalladex Card Source File (Open Group) common dialog.
        /// </summary>
        public const string OpenCardSourceFileDialogTitle = "Open Group";

        /// <summary>
        /// Title of the Save Group As common dialog.
        /// </summary>
        public const string SaveCardSourceFileDialogTitle = "Save Group As";

        /// <summary>
        /// Title of the Export Quick Design common dialog.
        /// </summary>
        public const string ExportDesignFileDialogTitle = "Export Design";

        /// <summary>
        /// Title of Select File Data Source common dialogs.
        /// </summary>
        public const string SelectFileDataSourceDialogTitle = "Select File Data Source";

        /// <summary>
        /// Title of the Open Dalladex Record Layout (Open Record Form) files dialog.
        /// </summary>
        public const string OpenRecordLayoutDialogTitle = "Import Record Form";

        /// <summary>
        /// Title of the Save Dalladex Record Layout (SaveRecord Form) files dialog.
        /// </summary>
        public const string SaveRecordLayoutDialogTitle = "Save Record Form As";

        /// <summary>
        /// Title of the Select Encoder File (Select MxEncoder.exe) dialog.
        /// </summary>
        public const string SelectEncoderExeDialogTitle = "Select Encoder";

        /// <summary>
        /// Title of the Select Control Center Settings dialog.
        /// </summary>
        public const string ImportDocumentDatabaseDialogTitle = "Import Database Settings From";

        /// <summary>
        /// Title of the Select A Design dialog.
        /// </summary>
        public const string SelectADesignDialogTitle = "Select A Design";

        /// <summary>
        /// Title of the Import Templates dialogs.
        /// </summary>
        public const string ImportTemplatesDialogTitle = "Import Templates";

        /// <summary>
        /// Title of the Open Company dialog.
        /// </summary>
        public const string OpenCompanyDialogTitle = "Open Company";

        /// <summary>
        /// Title of the Select Image dialog.
        /// </summary>
        public const string SelectImageDialogTitle = "Select Image";

        /// <summary>
        /// Title of the Select Folder dialog.
        /// </summary>
        public const string SelectFolderCaption = "Select Folder Location";

        /// <summary>
        /// These dialog captions carry the same text-is-key rule as the product wording above. They
        /// are listed under "Miscellaneous Dialog Texts" in GetProjectCaptions.
        /// </summary>
        internal const string ChooseDbFieldButtonSelect = "Select";
        internal const string ChooseDbFieldDescInsert = "Select a database field to be inserted";
        internal const string ChooseDbFieldDescSelect = "Select a database field and the list of field values will be used to create the drop-down list.";
        internal const string ChooseDbFieldTitleInsert = "Insert Database Field";
        /// <summary>
        /// The "Dd" spelling in this name is kept as it stands. Code that refers to this name has
        /// to use it exactly.
        /// </summary>
        internal const string ChooseDdFieldButtonInsert = "Insert";
        internal const string ChooseDdFieldTitleSelect = "Select Database Field";
        internal const string ConfigLinkLabel = "Configure";
        /// <summary>
        /// The whole sentence is one translation key, so even a punctuation change means the notice
        /// needs a new translation.
        /// </summary>
        internal const string LegalWarning = "Warning: This computer program is the property of Dalladex Technologies Inc. and is protected by copyright law and international treaties. Unauthorized reproduction or distribution of this program, or any portion of it, may result in severe civil and criminal penalties, and will be prosecuted to the maximum extent possible under law.";

        /// <summary>
        /// The Intro Edition of Control Center was `ControlCenterMicrosoftIIntro`.
        /// </summary>
        internal const string EditionNameIntro = "Intro";

        /// <summary>
        /// The Complete Edition of Control Center was `ControlCenterMicrosoftIComplete`.
        /// </summary>
        internal const string EditionNameComplete = "Complete";

        /// <summary>
        /// The Premier Edition of Control Center was `ControlCenterMicrosoftPremier`.
        /// </summary>
        internal const string EditionNamePremier = "Premier";

        /// <summary>
        /// The Professional Edition of Control Center was `ControlCenterMicrosoftIIProfessional`.
        /// </summary>
        internal const string EditionNameProfessional = "Professional";

        /// <summary>
        /// The Standard Edition of Control Center was `ControlCenterMicrosoftIIStandard`.
        /// </summary>
        internal const string EditionNameStandard = "Standard";

        /// <summary>
        /// These captions take part in translation only through GetProjectCaptions. The methods in
        /// this class never pass them to Translate.
        /// </summary>
        internal const string GeneralError = "Sorry, an unexpected error occurred.";
        internal const string LoadingText = "Loading...";
        internal const string SplashScreenDescription = "This program is protected by international copyright law.";
        internal const string StatusWindowCancelButton = "Cancel";
        internal const string StatusWindowCloseButton = "Close";
        internal const string StatusWindowCopyLogButton = "Copy Log";
        /// <summary>
        /// The "&lt;ST&gt;" token is part of the key text. A translation has to keep the token
        /// unchanged so the same text can still be found in the translated result.
        /// </summary>
        internal const string TrialDaysLeftFormat = "Trial Days Left: <ST>";
        /// <summary>
        /// The product name here is literal text inside the key, not a value chosen by edition.
        /// </summary>
        internal const string UnableToLoadApplication = "Unable to load Lobby Track Mobile Admin";
        internal const string UserLoginFormCancel = "Cancel";
        internal const string UserLoginFormFormCaption = "Login to Dalladex Server";
        internal const string UserLoginFormInstructions = "Enter your username and password to log in to the Dalladex Server.";
        internal const string UserLoginFormLogin = "Login";
        internal const string UserLoginFormPassword = "Password: ";
        internal const string UserLoginFormUsername = "Username: ";
        internal const string UserLoginFormUsernameMissingCaption = "Username Missing";
        internal const string UserLoginFormUsernameMissingMessage = "Enter a Username.";
        /// <summary>
        /// This carries the same "&lt;ST&gt;" token rule as TrialDaysLeftFormat.
        /// </summary>
        internal const string VersionFormat = "Build <ST>";

        /// <summary>
        /// Title of error occurring when a help system file that is not fixed-name could not be discovered.
        /// </summary>
        public const string UnableToOpenHelpTitle = "Unable To Open Help";

        // Things for check-in/check-out check-in/check-out results strings in the UJPS

        /// <summary>
        /// The "check in" question in times when it also makes sense to phrase is at "sign in". 
        /// 
        /// Example: Mobile Admin Display of a Single Visit
        /// </summary>
        internal const string CheckInStringCheckIn = "Check In";

        /// <summary>
        /// The "check in" question in times when it also makes sense to phrase is at "sign out". 
        /// 
        /// Example: Mobile Admin Display of a Single Visit
        /// </summary>
        internal const string CheckOutStringCheckOut = "Check Out";

        /// <summary>
        /// The "sign in" question only makes sense to be used when Check-In is available, so in that case, we can use "sign in" rather than the "check in" phrase. 
        /// 
        /// Example: Mobile Admin Display of a Single Visit
        /// </summary>
        internal const string CheckInStringSignIn = "Sign In";

        /// <summary>
        /// The "sign out" question only makes sense to be used when Check-In is available, so in that case, we can use "sign in" rather than the "check in" phrase. 
        /// 
        /// Example: Mobile Admin Display of a Single Visit
        /// </summary>
        internal const string CheckOutStringSignOut = "Sign Out";

        /// <summary>
        /// The "return" question in equivalent to the "check in" question. 
        /// 
        /// Example: Mobile Admin Display of a Single Visit
        /// </summary>
        internal const string CheckInStringReturn = "Return";

        /// <summary>
        /// The "add" question in equivalent to the "check in" question. 
        /// 
        /// Example: Mobile Admin Display of a Single Visit
        /// </summary>
        internal const string CheckInStringAdd = "Add";

        /// <summary>
        /// The "remove" question in equivalent to the "check in" question. 
        /// 
        /// Example: Mobile Admin Display of a Single Visit
        /// </summary>
        internal const string CheckOutStringRemove = "Remove";

        /// <summary>
        /// The "checked in" question only makes sense to be used when Check-In is available, so in that case, we can use "checked out" rather than the "Checked Out" phrase. 
        /// 
        /// Example: Mobile Admin Responses for "Checked In"
        /// </summary>
        internal const string CheckedInStringCheckIn = "Checked In";

        /// <summary>
        /// The "checked out" question only makes sense to be used when Check-In is available, so in that case, we can use "checked out" rather than the "Checked Out" phrase.  
        /// 
        /// Example: Mobile Admin Responses for "Checked Out"
        /// </summary>
        internal const string CheckedOutStringCheckOut = "Checked Out";

        /// <summary>
        /// The "signed in" question only makes sense to be used when Check-In is available, so in that case, we can use "signed in" rather than the "Checked In" phrase. 
        /// 
        /// Example: Mobile Admin Responses for "Checked In"
        /// </summary>
        internal const string CheckedInStringSignIn = "Signed In";

        /// <summary>
        /// The "signed out" question only makes sense to be used when Check-In is available, so in that case, we can use "signed out" rather than the "Checked Out" phrase. 
        /// 
        /// Example: Mobile Admin Responses for "Checked Out"
        /// </summary>
        internal const string CheckedOutStringSignOut = "Signed Out";

        /// <summary>
        /// The "returned" equivalent to "checked in". 
        /// 
        /// Example: Mobile Admin Responses for "Checked In"
        /// </summary>
        internal const string CheckedInStringReturn = "Returned";

        /// <summary>
        /// The "added" equivalent to "checked in". 
        /// 
        /// Example: Mobile Admin Responses for "Checked In"
        /// </summary>
        internal const string CheckedInStringAdd = "Added";

        /// <summary>
        /// The "removed" equivalent to "checked out". 
        /// 
        /// Example: Mobile Admin Responses for "Checked Out"
        /// </summary>
        internal const string CheckedOutStringRemove = "Removed";

#endregion


        /// <summary>
        /// Get a string appropriate for the current product as found in the product Features, such as "Card", "Badge",
        /// "Cardholder," etc..
        /// </summary>
        public static string GetTextForCardSourceMember(bool isPlural, bool translate = true, bool capitalize = true)
        {
            // The member word depends only on the product edition reported by
            // Features.Instance().Product, read fresh on every call. A change of edition is picked
            // up on the next call.
            string result;
            switch (Features.Instance().Product)
            {
                // Product.Unknown is grouped with the cardholder products. When no edition is set,
                // the wording is "Cardholder" rather than the generic "Record".
                case Product.Unknown:
                case Product.IdFlow:
                case Product.DalladexBadger:
                    result = isPlural ? CardSourceMemberCardholders : CardSourceMemberCardholder;
                    break;
                case Product.LobbyTrack:
                case Product.LobbyTrackMobile:
                    result = isPlural ? CardSourceMemberVisitors : CardSourceMemberVisitor;
                    break;
                case Product.Eventleaf:
                case Product.EventleafMobile:
                    result = isPlural ? CardSourceMemberAttendees : CardSourceMemberAttendee;
                    break;
                case Product.TimeTrack:
                case Product.TimeTrackMobile:
                    result = isPlural ? CardSourceMemberEmployees : CardSourceMemberEmployee;
                    break;
                case Product.SchoolTrack:
                case Product.SchoolTrackMobile:
                    result = isPlural ? CardSourceMemberStudents : CardSourceMemberStudent;
                    break;
                case Product.MemberTrack:
                case Product.MemberTrackMobile:
                    result = isPlural ? CardSourceMemberMembers : CardSourceMemberMember;
                    break;
                case Product.LabelFlow:
                    result = isPlural ? CardSourceMemberLabels : CardSourceMemberLabel;
                    break;
                case Product.AssetTrackMobile:
                case Product.AssetTrack:
                    result = isPlural ? CardSourceMemberAssets : CardSourceMemberAsset;
                    break;
                // Any product not listed, including ones added to Product later, falls back to
                // "Record" or "Records". New editions therefore need their own case to get other
                // wording.
                default:
                    result = isPlural ? CardSourceMemberGenericPlural : CardSourceMemberGeneric;
                    break;
            }

            // Lowercasing happens before translation, so the lookup key is the lowercase form. For
            // example, "Cardholders" with capitalize false is translated as "cardholders", which
            // needs its own translation entry. ToLower with no arguments uses the current culture.
            if (capitalize == false)
            {
                result = result.ToLower();
            }

            // With translate false, the English constant comes back unchanged, apart from any
            // lowercasing.
            if (translate == false)
            {
                return result;
            }

            // The return value is whatever Translate gives back for this key.
            return UiLocalizationUtilities.Translate(result);
        }

        /// <summary>
        /// Get a string appropriate for the current product as found in the product Features, such as "Card Group", "Badge
        /// Group", "Cardholders Group," etc..
        /// </summary>
        public static string GetTextForCardSourceGroup(bool isPlural, bool translate = true, bool capitalize = true)
        {
            // This matches GetTextForCardSourceMember case for case, except that InventoryTrackMobile
            // and InventoryTrack get "Inventory Group" here. The member word for those two
            // products is still the generic "Record".
            string result;
            switch (Features.Instance().Product)
            {
                // As in the member wording, Product.Unknown uses the cardholder wording.
                case Product.Unknown:
                case Product.IdFlow:
                case Product.DalladexBadger:
                    result = isPlural ? CardSourceGroupsCardholder : CardSourceGroupCardholder;
                    break;
                case Product.LobbyTrack:
                case Product.LobbyTrackMobile:
                    result = isPlural ? CardSourceGroupsVisitor : CardSourceGroupVisitor;
                    break;
                case Product.Eventleaf:
                case Product.EventleafMobile:
                    result = isPlural ? CardSourceGroupsAttendee : CardSourceGroupAttendee;
                    break;
                case Product.TimeTrack:
                case Product.TimeTrackMobile:
                    result = isPlural ? CardSourceGroupsEmployee : CardSourceGroupEmployee;
                    break;
                case Product.SchoolTrack:
                case Product.SchoolTrackMobile:
                    result = isPlural ? CardSourceGroupsStudent : CardSourceGroupStudent;
                    break;
                case Product.MemberTrack:
                case Product.MemberTrackMobile:
                    result = isPlural ? CardSourceGroupsMember : CardSourceGroupMember;
                    break;
                case Product.LabelFlow:
                    result = isPlural ? CardSourceGroupsLabel : CardSourceGroupLabel;
                    break;
                case Product.AssetTrackMobile:
                case Product.AssetTrack:
                    result = isPlural ? CardSourceGroupsAsset : CardSourceGroupAsset;
                    break;
                case Product.InventoryTrackMobile:
                case Product.InventoryTrack:
                    result = isPlural ? CardSourceGroupsInventory : CardSourceGroupInventory;
                    break;
                // Products with no case here get "Record Group" or "Record Groups".
                default:
                    result = isPlural ? CardSourceGroupsGeneric : CardSourceGroupGeneric;
                    break;
            }

            // The same order applies as in the member method: lowercase first, so the lowercase
            // text is the translation key.
            if (capitalize == false)
            {
                result = result.ToLower();
            }

            if (translate == false)
            {
                return result;
            }

            return UiLocalizationUtilities.Translate(result);
        }


        /// <summary>
        /// Get a string that is appropriate as a word standing in for "Card" for the current product as found in the
        /// product Features, such as "Card", "Badge", "Label," etc..
        /// </summary>
        public static string GetTextForCard(bool isPlural, bool translate = true, bool capitalize = true)
        {
            // The product groupings here differ from the member and group methods. Eventleaf
            // and DalladexBadger print badges, but their member words are "Attendee" and "Cardholder".
            string result;
            switch (Features.Instance().Product)
            {
                // Badge wording is chosen for these five products.
                case Product.LobbyTrack:
                case Product.Eventleaf:
                case Product.EventleafMobile:
                case Product.LobbyTrackMobile:
                case Product.DalladexBadger:
                    result = isPlural ? CardTextBadges : CardTextBadge;
                    break;
                // Label wording covers the labels, asset and inventory products.
                case Product.LabelFlow:
                case Product.AssetTrackMobile:
                case Product.AssetTrack:
                case Product.InventoryTrackMobile:
                case Product.InventoryTrack:
                    result = isPlural ? CardTextLabels : CardTextLabel;
                    break;
                // Every other product, including Product.Unknown, uses "Card" or "Cards".
                default:
                    result = isPlural ? CardTextCards : CardTextCard;
                    break;
            }

            // Lowercasing comes before translation, so the lowercase text is the lookup key. For
            // example, "badges" is looked up, not "Badges".
            if (capitalize == false)
            {
                result = result.ToLower();
            }
            if (translate == false)
            {
                return result;
            }
            return UiLocalizationUtilities.Translate(result);
        }


        /// <summary>
        /// Get a string that is worded appropriate for "Check-In" as found in the Dalladex Product features, such as "Sign In", Return", "Add", or "Check In".
        /// </summary>
        /// <remarks>Note that the requirement here was that it make sense to say "Visit Checked In" so each is used with the Check-In related string below.</remarks>
        /// <returns>"Sign In", "Return", "Add", or "Check In"</returns>
        public static string GetCheckInStringForProduct(bool translate = true, bool capitalize = true)
        {
            // Only three products change the check-in verb. All others, including IdFlow and
            // LobbyTrackMobile, get "Check In".
            string result;
            switch (Features.Instance().Product)
            {
                // AssetTrack gets "Return" here, but GetCheckOutStringForProduct has no
                // AssetTrack case, so it gets "Check Out" there.
                case Product.AssetTrack:
                    result = CheckInStringReturn;
                    break;
                case Product.InventoryTrack:
                    result =  CheckInStringAdd;
                    break;
                case Product.LobbyTrack:
                    result = CheckInStringSignIn;
                    break;
                default:
                    result = CheckInStringCheckIn;
                    break;
            }

            // Lowercasing before translation means a lowercase key such as "sign in" is what
            // Translate receives.
            if (capitalize == false)
            {
                result = result.ToLower();
            }
            if (translate == false)
            {
                return result;
            }
            // Translation of the chosen verb happens last, after the optional lowercasing.
            return UiLocalizationUtilities.Translate(result);            
        }


        /// <summary>
        /// Get a string that is worded appropriate for "Check-Out" as found in the Dalladex Product features, such as "Sign Out", "Remove", or "Check Out".
        /// </summary>
        /// <remarks>Note that the requirement here was that it make sense to say "Visit Checked Out" so each is used with the Check-Out related string below.</remarks>
        /// <returns>"Sign Out", "Remove", "Check Out"</returns>
        public static string GetCheckOutStringForProduct(bool translate = true, bool capitalize = true)
        {
            // Only LobbyTrack and InventoryTrack change the check-out verb. Every other
            // product gets "Check Out".
            string result;
            switch (Features.Instance().Product)
            {
                case Product.LobbyTrack:
                    result = CheckOutStringSignOut;
                    break;
                case Product.InventoryTrack:
                    result = CheckOutStringRemove;
                    break;
                default:
                    result = CheckOutStringCheckOut;
                    break;
            }

            // The same order applies: lowercase first, then translate the lowercase text.
            if (capitalize == false)
            {
                result = result.ToLower();
            }
            if (translate == false)
            {
                return result;
            }
            return UiLocalizationUtilities.Translate(result);
        }


        /// <summary>
        /// Get a string that is worded appropriate for "Checked-In" as found in the Dalladex Product features, such as "Signed In", Returned", "Added", or "Checked In".
        /// </summary>
        /// <remarks>Note that the requirement here was that it make sense to say "Visit Checked In" so each is used with the Check-In related string below.</remarks>
        /// <returns>"Signed In", "Returned", "Added", or "Checked In"</returns>
        public static string GetCheckedInStringForProduct(bool translate = true, bool capitalize = true)
        {
            // The product cases mirror GetCheckInStringForProduct, so the verb and its past form
            // agree for each product. For example, AssetTrack gives "Return" and "Returned".
            string result;
            switch (Features.Instance().Product)
            {
                case Product.AssetTrack:
                    result = CheckedInStringReturn;
                    break;
                case Product.InventoryTrack:
                    result = CheckedInStringAdd;
                    break;
                case Product.LobbyTrack:
                    result = CheckedInStringSignIn;
                    break;
                default:
                    result = CheckedInStringCheckIn;
                    break;
            }

            // Lowercasing before translation means "signed in", not "Signed In", is the key passed
            // on.
            if (capitalize == false)
            {
                result = result.ToLower();
            }
            if (translate == false)
            {
                return result;
            }
            return UiLocalizationUtilities.Translate(result);
        }


        /// <summary>
        /// Get a string that is worded appropriate for "Checked-Out" as found in the Dalladex Product features, such as "Signed Out", "Removed", or "Checked Out".
        /// </summary>
        /// <remarks>Note that the requirement here was that it make sense to say "Visit Checked Out" so each is used with the Check-Out related string below.</remarks>
        /// <returns>"Signed Out", "Removed", "Checked Out"</returns>
        public static string GetCheckedOutStringForProduct(bool translate = true, bool capitalize = true)
        {
            // The product cases mirror GetCheckOutStringForProduct. AssetTrack falls to the
            // default here as well and gets "Checked Out".
            string result;
            switch (Features.Instance().Product)
            {
                case Product.LobbyTrack:
                    result = CheckedOutStringSignOut;
                    break;
                case Product.InventoryTrack:
                    result = CheckedOutStringRemove;
                    break;
                default:
                    result = CheckedOutStringCheckOut;
                    break;
            }

            // Lowercasing happens before translation, as in the other wording methods.
            if (capitalize == false)
            {
                result = result.ToLower();
            }
            if (translate == false)
            {
                return result;
            }
            return UiLocalizationUtilities.Translate(result);
        }


        /// <summary>
        /// This returns every English caption in this class that serves as a translation key. A new
        /// list is built on each call, so callers can change the list they get back without
        /// affecting other callers.
        /// </summary>
        public static List<string> GetProjectCaptions()
        {
            // The list is not de-duplicated. "Label" and "Labels" each appear twice, once as a
            // member word and once as a card word. The file-dialog filter patterns such as
            // "(*.csv)|*.csv" are left out, so only their descriptions and the dialog titles get
            // translated.
            return new List<string> {
                 // Card source members, groups and card texts
                    CardSourceMemberCardholder,
                    CardSourceMemberCardholders,
                    CardSourceMemberVisitor,
                    CardSourceMemberVisitors,
                    CardSourceMemberAttendee,
                    CardSourceMemberAttendees,
                    CardSourceMemberEmployee,
                    CardSourceMemberEmployees,
                    CardSourceMemberStudents,
                    CardSourceMemberStudent,
                    CardSourceMemberMember,
                    CardSourceMemberMembers,
                    CardSourceMemberLabel,
                    CardSourceMemberLabels,
                    CardSourceMemberAsset,
                    CardSourceMemberAssets,
                    CardSourceMemberGeneric,
                    CardSourceMemberGenericPlural,
                    CardSourceGroupCardholder,
                    CardSourceGroupsCardholder,
                    CardSourceGroupVisitor,
                    CardSourceGroupsVisitor,
                    CardSourceGroupAttendee,
                    CardSourceGroupsAttendee,
                    CardSourceGroupEmployee,
                    CardSourceGroupsEmployee,
                    CardSourceGroupStudent,
                    CardSourceGroupsStudent,
                    CardSourceGroupMember,
                    CardSourceGroupsMember,
                    CardSourceGroupLabel,
                    CardSourceGroupsLabel,
                    CardSourceGroupAsset,
                    CardSourceGroupsAsset,
                    CardSourceGroupInventory,
                    CardSourceGroupsInventory,
                    CardSourceGroupGeneric,
                    CardSourceGroupsGeneric,
                    CardTextBadge,
                    CardTextBadges,
                    CardTextCard,
                    CardTextCards,
                    CardTextLabel,
                    CardTextLabels,

                 // File Prompts
                    AllFilesFilterName,
                    TextDbFileFilterName,
                    CsvFileFilterName,
                    TabDelimitedFilterName,
                    TextFileFilterName,
                    CompanyFilterName,
                    CardSourceGroupFilterName,
                    DesignFilesFilterName,
                    ImageBmpFilterName,
                    ImageJpegFilterName,
                    ImagePngFilterName,
                    ImageTiffFilterName,
                    ImageGifFilterName,
                    ImageIconFilterName,
                    ImagePcxBitmapFilterName,
                    ImagePhotoshopFilterName,
                    ImageAllTypesFilterName,
                    RecordLayoutFileFilterName,
                    ExecutableFileFilterName,
                    AccessFileFilterName,
                    ExcelFileFilterName,
                    DbaseFileFilterName,
                    FoxProAllFilterName,
                    FoxProDatabaseFilterName,
                    FoxProTableFilterName,
                    OdbcDsnFileFilterName,
                    OleUdlFileFilterName,
                    ImportTemplatesFilterName,
                    SaveFileAsDialogTitle,
                    SaveImageAsDialogTitle,
                    OpenCardSourceFileDialogTitle,
                    SaveCardSourceFileDialogTitle,
                    ExportDesignFileDialogTitle,
                    SelectFileDataSourceDialogTitle,
                    OpenRecordLayoutDialogTitle,
                    SaveRecordLayoutDialogTitle,
                    SelectEncoderExeDialogTitle,
                    ImportDocumentDatabaseDialogTitle,
                    SelectADesignDialogTitle,
                    ImportTemplatesDialogTitle,
                    OpenCompanyDialogTitle,
                    SelectImageDialogTitle,
                    SelectFolderCaption,


                    // Miscellaneous Dialog Texts, used in a few things in CommonDesktop
                    ChooseDbFieldButtonSelect,
                    ChooseDbFieldDescInsert,
                    ChooseDbFieldDescSelect,
                    ChooseDbFieldTitleInsert,
                    ChooseDdFieldButtonInsert,
                    ChooseDdFieldTitleSelect,
                    ConfigLinkLabel,
                    LegalWarning,
                    EditionNameIntro,
                    EditionNameComplete,
                    EditionNamePremier,
                    EditionNameProfessional,
                    EditionNameStandard,
                    GeneralError,
                    LoadingText,
                    SplashScreenDescription,
                    StatusWindowCancelButton,
                    StatusWindowCloseButton,
                    StatusWindowCopyLogButton,
                    TrialDaysLeftFormat,
                    UnableToLoadApplication,
                    UserLoginFormCancel,
                    UserLoginFormFormCaption,
                    UserLoginFormInstructions,
                    UserLoginFormLogin,
                    UserLoginFormPassword,
                    UserLoginFormUsername,
                    UserLoginFormUsernameMissingCaption,
                    UserLoginFormUsernameMissingMessage,
                    VersionFormat,
                    UnableToOpenHelpTitle,

                    // For "check in" question
                    CheckInStringCheckIn,
                    CheckOutStringCheckOut,
                    CheckInStringSignIn,
                    CheckOutStringSignOut,
                    CheckInStringReturn,
                    CheckInStringAdd,
                    CheckOutStringRemove,

                    // For "checked in" question responses
                    CheckedInStringCheckIn,
                    CheckedOutStringCheckOut,
                    CheckedInStringSignIn,
                    CheckedOutStringSignOut,
                    CheckedInStringReturn,
                    CheckedInStringAdd,
                    CheckedOutStringRemove

            };
        }

        /// <summary>
        /// This creates one instance of each view so that their types and constructors are used by
        /// this library. The instances are not kept and nothing is returned.
        /// </summary>
        public static void LoadObjects()
        {
            // Controls references
            {
                // Each constructor below runs in full on every call, along with any side effects
                // it has.
                new Views.Database.ChooseDbFieldForm();
                new Views.CardSourceComboBox();
                new Views.VeldaVioConnectionView();
                new Views.StatusWindow();
                new Views.UserLoginForm();
            }
        }


    }
}
