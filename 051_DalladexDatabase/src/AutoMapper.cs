/*
 * Matches a name from one list to a name in a list of candidates. It tries three tiers in order:
 * an exact match, then a match that ignores case and the characters hyphen, underscore and space,
 * then a match through groups of words treated as the same field. AutoMapItems fills only the
 * empty values of a dictionary and calls AutoMapItem for each one. AutoMapItem returns the first
 * candidate any tier finds. The synonym groups are rebuilt from the constant strings on every
 * synonym lookup, and part of them depends on the product reported by Features, so the same names
 * can map differently per product.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyneRa;

namespace Dalladex.Database
{
    public class AutoMapper
    {
        /// <summary>
        /// Each of these characters is deleted before the loose and synonym comparisons, so "First
        /// Name", "first_name" and "FIRST-NAME" all reduce to "firstname".
        /// </summary>
        private const string SeparatorCharacters = "-_ ";
        /// <summary>
        /// Each word list wraps every word in this delimiter, so a whole word is found by searching
        /// for "|word|"; a search for "|id|" does not hit "|idnumber|". Inputs are lowercased and
        /// stripped of separators before that search, so only list entries written the same way can
        /// match.
        /// </summary>
        private const string SynonymDelimiter = "|";
        private const string BarcodeSynonyms = SynonymDelimiter + "barcode" + SynonymDelimiter + "confirmationcode" + SynonymDelimiter + "cardnumber" + SynonymDelimiter + "idnumber";
        /// <summary>
        /// Words may appear in several lists, but two names pair only when both sit in one list:
        /// "id" and "cardnumber" pair here, while neither pairs with "email".
        /// </summary>
        private const string IdSynonyms = SynonymDelimiter + "id" + SynonymDelimiter + "idnumber" + SynonymDelimiter + "cardnumber" + SynonymDelimiter + "recordnumber" + SynonymDelimiter + "membershipnumber" + SynonymDelimiter + "membershipid" + SynonymDelimiter + "memberid" + SynonymDelimiter + "customernumber" + SynonymDelimiter + "hostid" + SynonymDelimiter + "employeeid" + SynonymDelimiter + "studentid" + SynonymDelimiter + "visitorid" + SynonymDelimiter;
        private const string PartIdSynonyms = SynonymDelimiter + "id" + SynonymDelimiter + "idnumber" + SynonymDelimiter + "partnumber" + SynonymDelimiter + "partid" + SynonymDelimiter + "partcode" + SynonymDelimiter + "productnumber" + SynonymDelimiter + "productid" + SynonymDelimiter + "productcode" + SynonymDelimiter + "itemnumber" + SynonymDelimiter + "itemid" + SynonymDelimiter + "itemcode" + SynonymDelimiter;
        private const string BrivoIdSynonyms = SynonymDelimiter + "brivoID" + SynonymDelimiter + "accesscontrolID" + SynonymDelimiter + "userID" + SynonymDelimiter;
        private const string BrivoCardIdSynonyms = SynonymDelimiter + "cardid" + SynonymDelimiter + "cardnumber" + SynonymDelimiter + "badgeID" + SynonymDelimiter + "badgenumber" + SynonymDelimiter + "accessID" + SynonymDelimiter + "accessnumber" + SynonymDelimiter;
        private const string FirstNameSynonyms = SynonymDelimiter + "firstname" + SynonymDelimiter + "fname" + SynonymDelimiter + "fn" + SynonymDelimiter + "givenname" + SynonymDelimiter + "name" + SynonymDelimiter + "assetuserfirstname" + SynonymDelimiter + "borrowerfirstname" + SynonymDelimiter;
        private const string PartNameSynonyms = SynonymDelimiter + "partname" + SynonymDelimiter + "productname" + SynonymDelimiter + "itemname" + SynonymDelimiter + "model" + SynonymDelimiter + "assetname" + SynonymDelimiter + "equipmentname" + SynonymDelimiter + "inventoryitemname" + SynonymDelimiter;
        private const string LastNameSynonyms = SynonymDelimiter + "lastname" + SynonymDelimiter + "lname" + SynonymDelimiter + "ln" + SynonymDelimiter + "surname" + SynonymDelimiter + "familyname" + SynonymDelimiter + "assetuserlastname" + SynonymDelimiter + "inventoryitemname" + SynonymDelimiter + "sn" + SynonymDelimiter;
        private const string RepresentingSynonyms = SynonymDelimiter + "company" + SynonymDelimiter + "companyname" + SynonymDelimiter + "organization" + SynonymDelimiter + "institute" + SynonymDelimiter + "representing" + SynonymDelimiter;
        private const string ManufacturerSynonyms = SynonymDelimiter + "company" + SynonymDelimiter + "companyname" + SynonymDelimiter + "manufacturer" + SynonymDelimiter + "make" + SynonymDelimiter + "brand" + SynonymDelimiter + "supplier" + SynonymDelimiter;
        private const string DobSynonyms = SynonymDelimiter + "dob" + SynonymDelimiter + "dateofbirth" + SynonymDelimiter + "birthdate" + SynonymDelimiter + "birthday" + SynonymDelimiter;
        private const string SsnSynonyms = SynonymDelimiter + "ssn" + SynonymDelimiter + "socialsecurity" + SynonymDelimiter + "socialsecuritynumber" + SynonymDelimiter;
        private const string ArrivalDetailsSynonyms = SynonymDelimiter + "arrivalinfo" + SynonymDelimiter + "lastaction" + SynonymDelimiter + "arrivalData" + SynonymDelimiter + "actionData" + SynonymDelimiter + "status" + SynonymDelimiter + "arrivalstatus" + SynonymDelimiter;
        private const string StartDateSynonyms = SynonymDelimiter + "startson" + SynonymDelimiter + "startdate" + SynonymDelimiter + "begindate" + SynonymDelimiter + "hiredate" + SynonymDelimiter + "hiredon" + SynonymDelimiter + "arrivaldate" + SynonymDelimiter + "arriveson" + SynonymDelimiter + "activationdate" + SynonymDelimiter + "validfrom" + SynonymDelimiter + "validstarting" + SynonymDelimiter;
        private const string EndDateSynonyms = SynonymDelimiter + "expireson" + SynonymDelimiter + "expiresdate" + SynonymDelimiter + "expiredate" + SynonymDelimiter + "expirationdate" + SynonymDelimiter + "enddate" + SynonymDelimiter + "departuredate" + SynonymDelimiter + "terminateson" + SynonymDelimiter + "terminationdate" + SynonymDelimiter + "validtill" + SynonymDelimiter + "validthrough" + SynonymDelimiter;
        private const string ActiveSynonyms = SynonymDelimiter + "isactive" + SynonymDelimiter + "active" + SynonymDelimiter + "enabled" + SynonymDelimiter + "current" + SynonymDelimiter + "valid" + SynonymDelimiter;
        private const string VisitCountSynonyms = SynonymDelimiter + "visitcount" + SynonymDelimiter + "numofvisits" + SynonymDelimiter + "numberofvisits" + SynonymDelimiter + "numofdays" + SynonymDelimiter + "numberofdays" + SynonymDelimiter;
        private const string MaxVisitsSynonyms = SynonymDelimiter + "maxvisits" + SynonymDelimiter + "maximumvisits" + SynonymDelimiter + "visitlimit" + SynonymDelimiter + "allowedvisits" + SynonymDelimiter + "allowedentries" + SynonymDelimiter + "validfor" + SynonymDelimiter + "maxdays" + SynonymDelimiter;
        private const string DepartmentSynonyms = SynonymDelimiter + "department" + SynonymDelimiter + "unit" + SynonymDelimiter + "agency" + SynonymDelimiter + "dept" + SynonymDelimiter;
        private const string ReasonSynonyms = SynonymDelimiter + "department/purpose" + SynonymDelimiter + "department" + SynonymDelimiter + "purpose" + SynonymDelimiter + "reasonforvisit" + SynonymDelimiter + "reason" + SynonymDelimiter;
        private const string AddressSynonyms = SynonymDelimiter + "address" + SynonymDelimiter + "addr" + SynonymDelimiter + "address1" + SynonymDelimiter + "street" + SynonymDelimiter + "streetaddress" + SynonymDelimiter;
        private const string PhotoSynonyms = SynonymDelimiter + "photo" + SynonymDelimiter + "picture" + SynonymDelimiter + "image" + SynonymDelimiter + "photograph" + SynonymDelimiter + "snap" + SynonymDelimiter + "face" + SynonymDelimiter;
        private const string PhoneNumberSynonyms = SynonymDelimiter + "phonenumber" + SynonymDelimiter + "phone" + SynonymDelimiter + "ph" + SynonymDelimiter + "telephone" + SynonymDelimiter + "tel" + SynonymDelimiter + "homephone" + SynonymDelimiter + "workphone" + SynonymDelimiter + "mobile" + SynonymDelimiter + "mobilephone" + SynonymDelimiter;
        private const string StateSynonyms = SynonymDelimiter + "state" + SynonymDelimiter + "province" + SynonymDelimiter + "territory" + SynonymDelimiter + "st" + SynonymDelimiter;
        private const string ZipcodeSynonyms = SynonymDelimiter + "zip" + SynonymDelimiter + "postal" + SynonymDelimiter + "pin" + SynonymDelimiter + "postalcode" + SynonymDelimiter + "zipcode" + SynonymDelimiter;
        private const string EmailSynonyms = SynonymDelimiter + "email" + SynonymDelimiter + "emailaddress" + SynonymDelimiter + "mail" + SynonymDelimiter;
        private const string NoteSynonyms = SynonymDelimiter + "note" + SynonymDelimiter + "notes" + SynonymDelimiter + "summary" + SynonymDelimiter + "comments" + SynonymDelimiter;
        private const string OriginalCostSynonyms = SynonymDelimiter + "originalcost" + SynonymDelimiter + "purchaseamount" + SynonymDelimiter;
        private const string DisposalDateSynonyms = SynonymDelimiter + "disposeddate" + SynonymDelimiter + "disposaldate" + SynonymDelimiter;
        private const string QuantitySynonyms = SynonymDelimiter + "quantity" + SynonymDelimiter + "count" + SynonymDelimiter + "stocklevel" + SynonymDelimiter;
        private const string RestockSynonyms = SynonymDelimiter + "restockquantity" + SynonymDelimiter + "restocklevel" + SynonymDelimiter;

        /// <summary>
        /// The numeric order matters: InfoField1 to InfoField4 are 0 to 3 and ReportField1 to
        /// ReportField8 are 4 to 11. GetKeyFieldCaptionSynonymns derives field numbers by
        /// subtracting these values, so reordering members changes the captions.
        /// </summary>
        public enum KeyField
        {
            InfoField1,
            InfoField2,
            InfoField3,
            InfoField4,
            ReportField1,
            ReportField2,
            ReportField3,
            ReportField4,
            ReportField5,
            ReportField6,
            ReportField7,
            ReportField8
        }

        /// <summary>
        /// Fills unmapped entries in place. Each key is a name to map, and its value receives the
        /// chosen entry from mappableItems.
        /// </summary>
        public static void AutoMapItems(Dictionary<string, string> mapping, List<string> mappableItems)
        {
            // Entries are reached by position through ElementAt. The loop only reassigns values of
            // existing keys, so the key count it tests never changes.
            for (var i = 0; i < mapping.Keys.Count; i++)
            {
                var mappingItem = mapping.ElementAt(i).Key;
                var mappableItem = mapping.ElementAt(i).Value;

                // Values already set are kept. An entry with no match receives an empty string, so
                // a later call tries it again.
                if (string.IsNullOrEmpty(mappableItem))
                {
                    mapping[mappingItem] = AutoMapItem(mappingItem, mappableItems);
                }
            }
        }

        /// <summary>
        /// Runs the tiers from strictest to loosest and stops at the first non-empty result. It
        /// returns an empty string when no tier finds a candidate.
        /// </summary>
        public static string AutoMapItem(string mappingItem, List<string> mappableItems)
        {
            var item = ExactMatchMapItem(mappingItem, mappableItems);
            if (item.Length > 0) return item;
            item = LooseMatchMapItem(mappingItem, mappableItems);
            if (item.Length > 0) return item;
            item = SynonymMatchMapItem(mappingItem, mappableItems);
            return item;
        }

        private static string ExactMatchMapItem(string mappingItem, List<string> mappableItems)
        {
            // List.Contains compares case-sensitively, so "Email" does not match "email" here; the
            // loose tier catches that pair.
            if (mappableItems.Contains(mappingItem))
            {
                return mappingItem;
            }
            return string.Empty;
        }

        private static string LooseMatchMapItem(string mappingItem, List<string> mappableItems)
        {
            // Example: "First Name" becomes "first name", then "firstname"; a candidate
            // "first_name" reduces to the same text and is chosen.
            var item = RemoveSeparatorCharacters(mappingItem.ToLower());
            var enumerator = mappableItems.GetEnumerator();
            while (enumerator.MoveNext())
            {
                var cleanedupItem = RemoveSeparatorCharacters(enumerator.Current.ToLower());
                if (cleanedupItem.Equals(item))
                {
                    // Returns the candidate as spelled in the list, taking the first one in list
                    // order whose reduced form is equal.
                    return enumerator.Current;
                }
            }
            return string.Empty;
        }

        private static string SynonymMatchMapItem(string mappingItem, List<string> mappableItems)
        {
            // Built afresh on each call, so the product switch in GetSynonyms is read for every
            // lookup.
            var synonyms = GetSynonyms();
            var item = RemoveSeparatorCharacters(mappingItem.ToLower());
            var enumerator = mappableItems.GetEnumerator();
            // Candidates form the outer loop, so when several candidates would match, the earliest
            // in the list wins.
            while (enumerator.MoveNext())
            {
                var mappableItem = RemoveSeparatorCharacters(enumerator.Current.ToLower());
                foreach (string synonymn in synonyms)
                {
                    // Both reduced names must appear as whole words in the same group. Example,
                    // with product AssetTrack: "Surname" becomes "surname" and candidate
                    // "Last-Name" becomes "lastname". The InfoField4 group
                    // "|searchfield4|informationfield4|lastname|lname|…|surname|…" holds both, so
                    // "Last-Name" is returned.
                    if (synonymn.Contains(SynonymDelimiter + item + SynonymDelimiter) && synonymn.Contains(SynonymDelimiter + mappableItem + SynonymDelimiter))
                    {
                        return enumerator.Current;
                    }
                }
            }
            return string.Empty;
        }

        private static string RemoveSeparatorCharacters(string originalText)
        {
            var cleanedUpText = originalText;
            // Each separator is replaced with nothing in turn; text made only of separators ends
            // up empty.
            foreach (char separator in SeparatorCharacters) cleanedUpText = cleanedUpText.Replace(separator.ToString(), "");
            return cleanedUpText;
        }

        /// <summary>
        /// Returns the synonym groups. The first eight combine the caption words of a key field
        /// with product-dependent words; the rest are fixed lists.
        /// </summary>
        private static List<string> GetSynonyms()
        {
            string partNameSynonyms;
            string manufacturerSynonyms;
            string firstnameSynonyms;
            string lastnameSynonyms;
            // Chooses which word lists join the InfoField1 to InfoField4 groups for the current
            // product.
            switch (Features.Instance().Product)
            {
                case Product.AssetTrack:
                    partNameSynonyms = PartNameSynonyms;
                    manufacturerSynonyms = ManufacturerSynonyms;
                    firstnameSynonyms = FirstNameSynonyms;
                    lastnameSynonyms = LastNameSynonyms;
                     break;
                // For InventoryTrack, the InfoField3 and InfoField4 groups hold only their caption
                // words, because JoinSynonyms returns the first list unchanged when the second is
                // empty.
                case Product.InventoryTrack:
                    partNameSynonyms = PartNameSynonyms;
                    manufacturerSynonyms = ManufacturerSynonyms;
                    firstnameSynonyms = "";
                    lastnameSynonyms = "";
                    break;
                // For any other product, InfoField1 takes the first-name and part-name words,
                // InfoField2 the last-name words, InfoField3 the company and manufacturer words,
                // and InfoField4 only its captions.
                default:
                    partNameSynonyms = JoinSynonyms(FirstNameSynonyms, PartNameSynonyms);
                    manufacturerSynonyms = LastNameSynonyms;
                    firstnameSynonyms = JoinSynonyms(RepresentingSynonyms, ManufacturerSynonyms);
                    lastnameSynonyms = "";
                    break;
            }
            // The order of groups affects only which group is found first; a pair still needs a
            // single group holding both words.
            return new List<string> {
                JoinSynonyms(BarcodeSynonyms, IdSynonyms), 
                PartIdSynonyms,
                JoinSynonyms(GetKeyFieldCaptionSynonymns(KeyField.InfoField1), partNameSynonyms),
                JoinSynonyms(GetKeyFieldCaptionSynonymns(KeyField.InfoField2), manufacturerSynonyms),
                JoinSynonyms(GetKeyFieldCaptionSynonymns(KeyField.InfoField3), firstnameSynonyms),
                JoinSynonyms(GetKeyFieldCaptionSynonymns(KeyField.InfoField4), lastnameSynonyms),
                JoinSynonyms(GetKeyFieldCaptionSynonymns(KeyField.ReportField1), EmailSynonyms), 
                JoinSynonyms(GetKeyFieldCaptionSynonymns(KeyField.ReportField2), PhoneNumberSynonyms), 
                DepartmentSynonyms, 
                ReasonSynonyms, 
                AddressSynonyms, 
                PhotoSynonyms, 
                PhoneNumberSynonyms, 
                StateSynonyms, 
                ZipcodeSynonyms, 
                EmailSynonyms, 
                NoteSynonyms, 
                BrivoIdSynonyms, 
                BrivoCardIdSynonyms, 
                ActiveSynonyms, 
                ArrivalDetailsSynonyms, 
                StartDateSynonyms, 
                EndDateSynonyms, 
                DobSynonyms, 
                VisitCountSynonyms, 
                MaxVisitsSynonyms, 
                SsnSynonyms,
                PartIdSynonyms,
                OriginalCostSynonyms,
                DisposalDateSynonyms,
                QuantitySynonyms, RestockSynonyms
            };
        }

        /// <summary>
        /// Joins two delimited lists by dropping the last character of the first (its trailing
        /// delimiter), so "|a|" and "|b|" become "|a|b|" rather than "|a||b|".
        /// </summary>
        private static string JoinSynonyms(string synonymns1, string synonymns2)
        {
            // An empty second list leaves the first untouched; GetSynonyms uses this for slots a
            // product has no words for.
            if (synonymns2 == "") return synonymns1;
            return synonymns1.Remove(synonymns1.Length - 1) + synonymns2;
        }

        /// <summary>
        /// Builds the caption words for a key field as a delimited list, for example
        /// "|searchfield2|informationfield2|" for InfoField2 and "|reportfield3|" for ReportField3.
        /// </summary>
        private static string GetKeyFieldCaptionSynonymns(KeyField field)
        {
            var captionSynonyms = "";
            if (field >= 0 && field <= KeyField.InfoField4)
                captionSynonyms = GetCaptionForInformationField((int)field - (int)KeyField.InfoField1 + 1);
            if (field >= KeyField.ReportField1 && field <= KeyField.ReportField8)
            {
                // ReportField3 has value 6, so 6 − 4 + 1 gives 3 and the caption is
                // "reportfield3".
                var fieldNumberString = (int)field - (int)KeyField.ReportField1 + 1; 
                captionSynonyms = GetCaptionForReportField() + fieldNumberString;
            }
            // Wrapping in delimiters lets the result be joined with a word list through
            // JoinSynonyms.
            return SynonymDelimiter + captionSynonyms + SynonymDelimiter;
        }

        private static string GetCaptionForInformationField(int field)
        {
            // Gives two caption words joined by the delimiter, for example
            // "searchfield1|informationfield1" for field 1.
            return "searchfield" + field + SynonymDelimiter + "informationfield" + field;
        }

        private static string GetCaptionForReportField()
        {
            return "reportfield";
        }
    }
}
