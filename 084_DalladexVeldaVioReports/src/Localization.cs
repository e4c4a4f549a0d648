/*
 * Supplies the English captions used by the reports project and chooses among them based on the
 * installed product and on whether host or borrower lookup is enabled, as reported by
 * Features.Instance() at each call. Captions pass through Translate, reached through the static
 * using directives, either inside a helper or when the caller asks for it with a translate flag.
 * Numbered columns have their number appended as a space and a digit after the caption text.
 * GetProjectCaptions exposes every source string for collection, and LoadObjects creates the field
 * filter window's controller and model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyneRa;
using SyneRa.Extensions;
using Dalladex.UiLocalization;
using Dalladex.Desktop.Common;
using static Dalladex.VeldaVio.Reports.Utilities;
using static Dalladex.UiLocalization.UiLocalizationUtilities;

namespace Dalladex.VeldaVio.Reports
{
    public static class Localization
    {
#region strings to be translated
        /// <summary>
        /// These constants are the untranslated source text passed to Translate. GetProjectCaptions
        /// lists every constant in this region, so any new one needs an entry there as well.
        /// </summary>
        internal const string IncompleteFilterConfigText = "At least one filter was not configured properly. Either disable the incomplete filter or finish its configuration to continue.";
        internal const string IncompleteFilterConfigTitle = "Field Filter Configuration Incomplete";

        internal const string ReportFieldFilterWindowTitleDefault = "Report Field Filters";
        internal const string ReportFieldFilterWindowTitleBorrower = "Borrower Field Filters";
        internal const string ReportFieldFilterWindowTitleHost = "Host Field Filters";

        internal const string ReportFieldfilterWindowDescDefault = "Configure the search and report field filters.";
        internal const string ReportFieldFilterWindowDescBorrower = "Configure the borrower search and report field filters.";
        internal const string ReportFieldFilterWindowDescHost = "Configure the host search and report field filters.";

        internal const string ReportColumnLogId = "Log ID";
        internal const string ReportColumnDate = "Date";
        internal const string ReportColumnAction = "Action";
        internal const string ReportColumnResult = "Result";
        internal const string ReportColumnLocation = "Location";
        internal const string ReportColumnUserName = "Operator User Name";
        internal const string ReportColumnUserFullName = "Operator";
        internal const string ReportColumnCardSourceName = "Group";
        internal const string ReportColumnCardHolderBarcode = "Barcode";
        internal const string ReportColumnCardHolderConfirmCode = "Confirmation Code";
        internal const string ReportColumnCardHolderCardNum = "Card Number";
        internal const string ReportColumnCardHolderId = "ID";
        internal const string ReportColumnSession = "Audit Session";
        internal const string ReportColumnInfoField = "Information Field"; // Postfix (1..4) appended
        internal const string ReportColumnReportField = "ReportField"; // Postfix (1..8) appended
        internal const string ReportColumnHostId = "Host ID";
        internal const string ReportColumnBorrowerId = "Borrower ID";
        internal const string ReportColumnHostLookupField = "Host Search Field"; // Postfix (1..4) appended
        internal const string ReportColumnBorrowerLookupField = "Borrower Search Field"; // Postfix (1..4) appended
        internal const string ReportColumnSearchField = "Search Field"; // Postfix (1..4) appended
        internal const string ReportColumnHostReportField = "Host Report Field"; // Postfix (1..8) appended
        internal const string ReportColumnBorrowerReportField = "Borrower Report Field"; // Postfix (1..8) appended
        internal const string ReportColumnlookupField = "Lookup Field"; // Postfix (1..8) appended
        internal const string ReportColumnPreRegCode = "Pre-Registration Code";
        internal const string ReportColumnComments = "Comments";
#endregion        


        /// <summary>
        /// Host lookup takes priority, so the host title is used when both host and borrower lookup
        /// are allowed. When neither is allowed, or the window is not for host or borrower lookup,
        /// the default title is returned.
        /// </summary>
        public static string GetReportFieldFilterWindowTitle(Boolean isForHostBorrowerLookup)
        {
            // This is checked before any feature lookup, so a window that is not for lookup never
            // queries Features.
            if (!isForHostBorrowerLookup)
                return Translate(ReportFieldFilterWindowTitleDefault);
            else if (Features.Instance().AllowHostLookup())
            {
                return Translate(ReportFieldFilterWindowTitleHost);
            }
            else if (Features.Instance().AllowBorrowerLookup())
            {
                return Translate(ReportFieldFilterWindowTitleBorrower);
            }
            // Reached when the window is for lookup but neither host nor borrower lookup is
            // allowed.
            return Translate(ReportFieldFilterWindowTitleDefault);
        }

        /// <summary>
        /// Makes the same choice as GetReportFieldFilterWindowTitle, applied to the description
        /// strings.
        /// </summary>
        public static string GetReportFieldFilterWindowDesc(Boolean isForHostBorrowerLokup)
        {
            if (!isForHostBorrowerLokup)
                return Translate(ReportFieldfilterWindowDescDefault);
            else if (Features.Instance().AllowHostLookup())
            {
                return Translate(ReportFieldFilterWindowDescHost);
            }
            else if (Features.Instance().AllowBorrowerLookup())
            {
                return Translate(ReportFieldFilterWindowDescBorrower);
            }
            return Translate(ReportFieldfilterWindowDescDefault);
        }

        /// <summary>
        /// Maps a display column to its caption. Plain columns use the constants above. The
        /// cardholder, host or borrower ID, and host or borrower field columns are handed to the
        /// helpers below with translate set to false.
        /// </summary>
        public static string GetCaptionForLogDefinitionDisplayColumn(ReportDisplayColumns columnIndex, Boolean translate)
        {
            string result;
            string postfix = string.Empty;
            switch (columnIndex)
            {
                case ReportDisplayColumns.PersonLogId:
                    result = ReportColumnLogId;
                    break;
                case ReportDisplayColumns.Date:
                    result = ReportColumnDate;
                    break;
                case ReportDisplayColumns.Action:
                    result = ReportColumnAction;
                    break;
                case ReportDisplayColumns.Result:
                    result = ReportColumnResult;
                    break;
                case ReportDisplayColumns.LocationName:
                    result = ReportColumnLocation;
                    break;
                case ReportDisplayColumns.UserName:
                    result = ReportColumnUserName;
                    break;
                case ReportDisplayColumns.UserFullName:
                    result = ReportColumnUserFullName;
                    break;
                case ReportDisplayColumns.CardSourceName:
                    result = ReportColumnCardSourceName;
                    break;
                case ReportDisplayColumns.CardHolderId:
                    // The helper picks the label by product, and its fallback branch builds text
                    // that already contains a translated part.
                    result = GetCaptionForCardHolderIdColumn(false);
                    break;
                case ReportDisplayColumns.SessionName:
                    result = ReportColumnSession;
                    break;
                // Information field columns keep their number in postfix, so the number is added
                // after translation and is never part of the text passed to Translate.
                case ReportDisplayColumns.LookupField1:
                    result = ReportColumnInfoField;
                    postfix = " " + 1;
                    break;
                case ReportDisplayColumns.LookupField2:
                    result = ReportColumnInfoField;
                    postfix = " " + 2;
                    break;
                case ReportDisplayColumns.LookupField3:
                    result = ReportColumnInfoField;
                    postfix = " " + 3; ;
                    break;
                case ReportDisplayColumns.LookupField4:
                    result = ReportColumnInfoField;
                    postfix = " " + 4;
                    break;
                case ReportDisplayColumns.ReportField1:
                    result = ReportColumnReportField;
                    postfix = " " + 1;
                    break;
                case ReportDisplayColumns.ReportField2:
                    result = ReportColumnReportField;
                    postfix = " " + 2;
                    break;
                case ReportDisplayColumns.ReportField3:
                    result = ReportColumnReportField;
                    postfix = " " + 3;
                    break;
                case ReportDisplayColumns.ReportField4:
                    result = ReportColumnReportField;
                    postfix = " " + 4;
                    break;
                case ReportDisplayColumns.ReportField5:
                    result = ReportColumnReportField;
                    postfix = " " + 5;
                    break;
                case ReportDisplayColumns.ReportField6:
                    result = ReportColumnReportField;
                    postfix = " " + 6;
                    break;
                case ReportDisplayColumns.ReportField7:
                    result = ReportColumnReportField;
                    postfix = " " + 7;
                    break;
                case ReportDisplayColumns.ReportField8:
                    result = ReportColumnReportField;
                    postfix = " " + 8;
                    break;
                // The ID helper returns an empty caption when neither host nor borrower lookup is
                // allowed.
                case ReportDisplayColumns.HostBorrowerId:
                    result = GetCaptionForHostBorrowerIdField(false);
                    break;
                // These helpers append the field number themselves and pass their caption through
                // Translate, so postfix stays empty for these columns.
                case ReportDisplayColumns.HostBorrowerLookupField1:
                    result = GetCaptionForHostBorrowerLookupField(1, false);
                    break;
                case ReportDisplayColumns.HostBorrowerLookupField2:
                    result = GetCaptionForHostBorrowerLookupField(2, false);
                    break;
                case ReportDisplayColumns.HostBorrowerLookupField3:
                    result = GetCaptionForHostBorrowerLookupField(3, false);
                    break;
                case ReportDisplayColumns.HostBorrowerLookupField4:
                    result = GetCaptionForHostBorrowerLookupField(4, false);
                    break;
                case ReportDisplayColumns.HostBorrowerReportField1:
                    result = GetCaptionForHostBorrowerReportField(1, false);
                    break;
                case ReportDisplayColumns.HostBorrowerReportField2:
                    result = GetCaptionForHostBorrowerReportField(2, false);
                    break;
                case ReportDisplayColumns.HostBorrowerReportField3:
                    result = GetCaptionForHostBorrowerReportField(3, false);
                    break;
                case ReportDisplayColumns.HostBorrowerReportField4:
                    result = GetCaptionForHostBorrowerReportField(4, false);
                    break;
                case ReportDisplayColumns.HostBorrowerReportField5:
                    result = GetCaptionForHostBorrowerReportField(5, false);
                    break;
                case ReportDisplayColumns.HostBorrowerReportField6:
                    result = GetCaptionForHostBorrowerReportField(6, false);
                    break;
                case ReportDisplayColumns.HostBorrowerReportField7:
                    result = GetCaptionForHostBorrowerReportField(7, false);
                    break;
                case ReportDisplayColumns.HostBorrowerReportField8:
                    result = GetCaptionForHostBorrowerReportField(8, false);
                    break;
                case ReportDisplayColumns.VisitPreRegCode:
                    result = ReportColumnPreRegCode;
                    break;
                case ReportDisplayColumns.Comments:
                    result = ReportColumnComments;
                    break;
                // Covers any column value without a case above; with translate set to true, that
                // empty string is still passed to Translate.
                default:
                    result = String.Empty;
                    break;
            }

            // Translation happens before the postfix is added, so LookupField2 with translate set
            // to true gives Translate("Information Field") followed by " 2".
            if (translate)
                result = Translate(result);

            if (!string.IsNullOrEmpty(postfix))
                result += postfix;

            return result;
        }

        /// <summary>
        /// Barcode, confirmation-code and card-number products get fixed captions. Any other
        /// product gets the card source member text from Desktop.Common.Localization followed by
        /// the translated "ID" caption.
        /// </summary>
        public static string GetCaptionForCardHolderIdColumn(Boolean translate)
        {
            string result;
            switch (Features.Instance().Product)
            {
                case Product.Standard:
                case Product.VSS:
                case Product.SafetyNet:
                    result = ReportColumnCardHolderBarcode;
                    break;
                case Product.DalladexExpress:
                    result = ReportColumnCardHolderConfirmCode;
                    break;
                case Product.AvitarDatabase:
                case Product.TimeCardTerminal:
                    result = ReportColumnCardHolderCardNum;
                    break;
                default:
                    // The three boolean arguments are passed unchanged to the shared desktop
                    // localization method.
                    result = Desktop.Common.Localization.GetTextForCardSourceMember(false, false, true) + " " + Translate(ReportColumnCardHolderId);
                    break;
            }

            // With translate set to true, the chosen text is passed through Translate; in the
            // default branch that text already contains a translated part.
            if (translate)
                return Translate(result);
            return result;
        }

        /// <summary>
        /// Returns the host ID caption when host lookup is allowed, otherwise the borrower ID
        /// caption when borrower lookup is allowed, otherwise an empty string. Translate is always
        /// applied inside, and applied once more when translate is true.
        /// </summary>
        public static string GetCaptionForHostBorrowerIdField(Boolean translate)
        {
            string result;
            // Features.Instance() is queried on each call, so the caption follows whatever lookup
            // setting it reports at that moment.
            if (Features.Instance().AllowHostLookup())
            {
                result = Translate(ReportColumnHostId);
            }
            else if (Features.Instance().AllowBorrowerLookup())
            {
                result = Translate(ReportColumnBorrowerId);
            }
            else
                result = string.Empty;

            if (translate)
                return Translate(result);
            return result;
        }

        /// <summary>
        /// Makes the same host-before-borrower choice, and falls back to a generic search field
        /// caption when neither lookup is allowed. fieldNumber is not range-checked. It is appended
        /// after a space, so 3 gives the chosen caption followed by " 3".
        /// </summary>
        public static string GetCaptionForHostBorrowerLookupField(int fieldNumber, Boolean translate)
        {
            string result;
            if (Features.Instance().AllowHostLookup())
            {
                result = Translate(ReportColumnHostLookupField);
            }
            else if (Features.Instance().AllowBorrowerLookup())
            {
                result = Translate(ReportColumnBorrowerLookupField);
            }
            else
                result = Translate(ReportColumnSearchField);

            if (translate)
                result = Translate(result);

            // The number is added after any translation, so it never becomes part of the
            // translated text.
            return result + " " + fieldNumber;
        }

        /// <summary>
        /// Mirrors GetCaptionForHostBorrowerLookupField for report fields;
        /// GetCaptionForLogDefinitionDisplayColumn calls it with numbers 1 to 8.
        /// </summary>
        public static string GetCaptionForHostBorrowerReportField(int fieldNumber, Boolean translate)
        {
            string result;
            if (Features.Instance().AllowHostLookup())
            {
                result = Translate(ReportColumnHostReportField);
            }
            else if (Features.Instance().AllowBorrowerLookup())
            {
                result = Translate(ReportColumnBorrowerReportField);
            }
            else
                result = Translate(ReportColumnlookupField);

            if (translate)
                result = Translate(result);

            return result + " " + fieldNumber;
        }


        /// <summary>
        /// Builds a new list on each call, in the order the constants are declared; a caption
        /// constant missing from this list is not returned to callers collecting project strings.
        /// </summary>
        public static IEnumerable<String> GetProjectCaptions()
        {
            List<string> allCaptions = new List<string>();
            allCaptions.AddRange(new List<String>()
            {
                IncompleteFilterConfigText, 
                IncompleteFilterConfigTitle,

                ReportFieldFilterWindowTitleDefault,
                ReportFieldFilterWindowTitleBorrower,
                ReportFieldFilterWindowTitleHost,

                ReportFieldfilterWindowDescDefault,
                ReportFieldFilterWindowDescBorrower,
                ReportFieldFilterWindowDescHost,

                ReportColumnLogId,
                ReportColumnDate,
                ReportColumnAction,
                ReportColumnResult,
                ReportColumnLocation,
                ReportColumnUserName,
                ReportColumnUserFullName,
                ReportColumnCardSourceName,
                ReportColumnCardHolderBarcode,
                ReportColumnCardHolderConfirmCode,
                ReportColumnCardHolderCardNum,
                ReportColumnCardHolderId,
                ReportColumnSession,
                ReportColumnInfoField,
                ReportColumnReportField,
                ReportColumnHostId,
                ReportColumnBorrowerId,
                ReportColumnHostLookupField,
                ReportColumnBorrowerLookupField,
                ReportColumnSearchField,
                ReportColumnHostReportField,
                ReportColumnBorrowerReportField,
                ReportColumnlookupField,
                ReportColumnPreRegCode,
                ReportColumnComments
            } );

            return allCaptions;
        }

        public static void LoadObjects()
        {
            // Each object is constructed and its reference discarded at once; whatever this call
            // achieves comes from the two constructors.
            new ReportFieldFiltersWindowController();
            new ReportFieldFiltersWindowModel();
        }
    }
}
