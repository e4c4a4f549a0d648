/*
 * Picks, for one incoming field name, the matching entry from a list of candidate names. It tries
 * three passes in order and stops at the first hit: exact equality, then equality after
 * lowercasing and removing separator characters, then both names appearing in the same synonym
 * list. The synonym lists are static and grouped into sets for exhibitor, session and recipient or
 * contact imports, plus an aggregate used when the caller passes no set. Any exception is routed
 * to HandleException and gives an empty string, which also means "no match".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyneRa.Exceptions;

namespace SyneRa
{
    public static class AutoMapHelper
    {
        /// <summary>
        /// Characters stripped before the loose and synonym comparisons: hyphen, underscore, space,
        /// apostrophe and double quote. With them removed, "Zip-Code", "zip_code" and "Zip Code"
        /// all reduce to "zipcode".
        /// </summary>
        private const string SeparatorCharacters = "-_ '\"";

        /// <summary>
        /// Every synonym entry is lowercase with no separators, because it is compared against
        /// names already passed through ToLower and RemoveSeparatorCharacters. An entry containing
        /// a capital or a space could never match.
        /// </summary>
        private static readonly List<string> FirstNameSynonyms =
            new List<string> { "firstname", "fn", "name" };

        private static readonly List<string> LastNameSynonyms =
            new List<string> { "lastname", "ln" };

        private static readonly List<string> TitleSynonyms =
            new List<string> { "title", "designation", "job", "position", "jobtitle", "positionorjobtitle" };

        private static readonly List<string> OrganizationSynonyms =
            new List<string>
                {
                    "company", "organization", "university", "institute", "association", "customer", "companyname", "institution"
                };

        private static readonly List<string> PhoneSynonyms =
            new List<string>
                {
                    "phone", "telephone", "mobile", "tel", "ph", "phonenumber", "homephone", "workphone", "mobilephone", "cellphone"
                };

        private static readonly List<string> EmailSynonyms =
            new List<string> { "email", "emailaddress" };

        private static readonly List<string> DobSynonyms =
            new List<string> { "dob", "dateofbirth", "birthdate", "birthday" };

        private static readonly List<string> AddressSynonyms =
            new List<string> { "address", "addr", "address1", "street", "streetaddress" };

        private static readonly List<string> StateSynonyms =
            new List<string> { "state", "province", "territory", "st" };

        private static readonly List<string> ZipcodeSynonyms =
            new List<string> { "zip", "postal", "pin", "postalcode", "zipcode" };

        private static readonly List<string> ExhibitorNameSynonyms =
            new List<string> { "name", "exhibitor", "exhibitorname" };

        private static readonly List<string> BoothNumberSynonyms =
            new List<string> { "number", "booth", "boothnumber" };

        private static readonly List<string> ShortDescriptionSynonyms =
            new List<string> { "shortdescription" };

        private static readonly List<string> LongDescriptionSynonyms =
            new List<string> { "longdescription" };

        private static readonly List<string> WebsiteSynonyms =
            new List<string> { "website", "site" };

        private static readonly List<string> FacebookSynonyms =
            new List<string> { "facebook" };

        private static readonly List<string> TwitterSynonyms =
            new List<string> { "twitter" };

        private static readonly List<string> DateSynonyms =
            new List<string>{ "date","sessiondate" };

        private static readonly List<string> StartTimeSynonyms =
            new List<string> { "starttime", "sessionstarttime" };

        private static readonly List<string> EndTimeSynonyms =
            new List<string>{ "endtime","sessionendtime"};

        private static readonly List<string> SessionTitleSynonyms =
            new List<string>{"title","name","sessiontitle","sessionname"};

        private static readonly List<string> DescriptionSynonyms =
            new List<string>{"description","desc","sessiondescription","sessiondesc"};

        private static readonly List<string> LocationSynonyms =
            new List<string>{ "location", "venue", "spot" };

        private static readonly List<string> HighlightSynonyms =
            new List<string> { "highlight" };

        private static readonly List<string> TagsSynonyms =
            new List<string>{"tags","tag","sessiontags","sessiontag"};

        private static readonly List<string> GuideAppAllowSelfCheckInSynonyms =
            new List<string> { "guideappallowselfcheckin" };

        private static readonly List<string> GuideAppSelfCheckInCodeSynonyms =
            new List<string> { "guideappselfcheckincode" };

        /// <summary>
        /// Order inside each set matters: the synonym pass tries the lists in sequence and returns
        /// on the first list that matches. An earlier list therefore wins when a word such as
        /// "name" appears in several lists.
        /// </summary>
        public static readonly List<List<string>> SynonymsListForExhibitorsImport =
            new List<List<string>>
                {
                    ExhibitorNameSynonyms,
                    BoothNumberSynonyms,
                    ShortDescriptionSynonyms,
                    LongDescriptionSynonyms,
                    PhoneSynonyms, 
                    EmailSynonyms,
                    WebsiteSynonyms,
                    FacebookSynonyms,
                    TwitterSynonyms
                };

        /// <summary>
        /// In this set, "title" and "name" resolve only through SessionTitleSynonyms, because
        /// TitleSynonyms and FirstNameSynonyms are not included.
        /// </summary>
        public static readonly List<List<string>> SynonymsListForSessionsImport =
            new List<List<string>>
                {
                    DateSynonyms, 
                    StartTimeSynonyms, 
                    EndTimeSynonyms, 
                    SessionTitleSynonyms,
                    DescriptionSynonyms, 
                    LocationSynonyms, 
                    HighlightSynonyms, 
                    TagsSynonyms,
                    GuideAppAllowSelfCheckInSynonyms,
                    GuideAppSelfCheckInCodeSynonyms
                };

        /// <summary>
        /// Here "name" resolves through FirstNameSynonyms, the first list. An incoming "Name"
        /// therefore pairs with a candidate "First Name", since both "name" and "firstname" are in
        /// that list.
        /// </summary>
        public static readonly List<List<string>> SynonymsListForRecipientsOrContactsImport =
            new List<List<string>>
                {
                    FirstNameSynonyms,
                    LastNameSynonyms,
                    EmailSynonyms,
                    TitleSynonyms,
                    OrganizationSynonyms,
                    PhoneSynonyms
                };

        /// <summary>
        /// Returns the candidate as spelled in mappableItems. Example: "First Name" against
        /// ["first_name", "Email"] fails the exact pass, then the loose pass reduces both to
        /// "firstname" and returns "first_name".
        /// </summary>
        public static string AutoMapItem(string mappingItem, List<string> mappableItems, List<List<string>> synonymsList)
        {
            try
            {
                // The exact pass is case-sensitive, so "Email" against "email" falls through to
                // the loose pass.
                var exactMatchMapItem = ExactMatchMapItem(mappingItem, mappableItems);

                if (exactMatchMapItem.Length > 0)
                    return exactMatchMapItem;

                var looseMatchMapItem = LooseMatchMapItem(mappingItem, mappableItems);
                if (looseMatchMapItem.Length > 0)
                    return looseMatchMapItem;

                // Lists are tried in order, and within one list the candidates are scanned in
                // order, so the earliest candidate in the earliest matching list wins.
                foreach (var synonyms in synonymsList)
                {
                    var synonymMatchMapItems = SynonymMatchMapItem(mappingItem, mappableItems, synonyms);

                    if(synonymMatchMapItems.Length > 0)
                        return synonymMatchMapItems;
                }

                // exactMatchMapItem is empty at this point, so this is the no-match result.
                return exactMatchMapItem;
            }
            catch(Exception ex)
            {
                // A null mappingItem or mappableItems ends here, via Contains, ToLower or Length
                // throwing. HandleException's result is ignored, and an empty string is returned.
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Uses the aggregate lists, which hold no session-only synonyms such as "starttime". Those
        /// names can match only through the exact or loose pass.
        /// </summary>
        public static string AutoMapItem(string mappingItem, List<string> mappableItems)
        {
            try
            {
                // A new outer list is built on each call, but its inner lists are the shared
                // static instances.
                var aggregatedSynonymsList = GetAggregatedSynonymsList();

                return AutoMapItem(mappingItem, mappableItems, aggregatedSynonymsList);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// List.Contains compares ordinally with case, and a hit returns mappingItem itself.
        /// </summary>
        private static string ExactMatchMapItem(string mappingItem, List<string> mappableItems)
        {
            if (!mappableItems.Contains(mappingItem))
                return string.Empty;

            return mappingItem;
        }

        private static string LooseMatchMapItem(string mappingItem, List<string> mappableItems)
        {
            // The incoming name is normalized once, outside the loop.
            var looseMatchMappingItem = RemoveSeparatorCharacters(mappingItem.ToLower());

            foreach (var mappableItem in mappableItems)
            {
                var looseMatchMappableitem = RemoveSeparatorCharacters(mappableItem.ToLower());

                // Example: "E-mail Address" and "email_address" both reduce to "emailaddress", so
                // "email_address" is returned.
                if (looseMatchMappableitem.Equals(looseMatchMappingItem))
                    return mappableItem;
            }

            return string.Empty;
        }

        /// <summary>
        /// Matches only when both normalized names appear in the same list; the names themselves
        /// need not resemble each other. Example: "Tel" and "Mobile Phone" reduce to "tel" and
        /// "mobilephone", both in PhoneSynonyms.
        /// </summary>
        private static string SynonymMatchMapItem(string mappingItem, IEnumerable<string> mappableItems, List<string> synonyms)
        {
            var synonymMappingItem = RemoveSeparatorCharacters(mappingItem.ToLower());

            foreach (var mappableItem in mappableItems)
            {
                var synonymMappableItem = RemoveSeparatorCharacters(mappableItem.ToLower());

                // The first Any does not depend on the candidate. If the incoming name is not in
                // this list, every iteration fails and an empty string is returned.
                if (synonyms.Any(synonym => synonym.Equals(synonymMappingItem)) && synonyms.Any(synonym => synonym.Equals(synonymMappableItem)))
                    return mappableItem;
            }

            return string.Empty;
        }

        /// <summary>
        /// Removes each separator in turn across the whole string and returns a new string. An
        /// empty input stays empty.
        /// </summary>
        private static string RemoveSeparatorCharacters(string originalText)
        {
            var text = originalText;
            foreach (var character in SeparatorCharacters)
            {
                text = text.Replace(character.ToString(), string.Empty);
            }

            return text;
        }

        /// <summary>
        /// Holds 17 lists, and the date of birth, address, state and zipcode lists are used only
        /// here. "name" against "exhibitorname" skips FirstNameSynonyms, which lacks
        /// "exhibitorname", and matches in ExhibitorNameSynonyms.
        /// </summary>
        private static List<List<string>> GetAggregatedSynonymsList()
        {
            return new List<List<string>>
                       {
                           FirstNameSynonyms,
                           LastNameSynonyms,
                           TitleSynonyms,
                           OrganizationSynonyms,
                           PhoneSynonyms,
                           EmailSynonyms, 
                           DobSynonyms,
                           AddressSynonyms,
                           StateSynonyms,
                           ZipcodeSynonyms,
                           ExhibitorNameSynonyms,
                           BoothNumberSynonyms,
                           ShortDescriptionSynonyms,
                           LongDescriptionSynonyms,
                           WebsiteSynonyms,
                           FacebookSynonyms,
                           TwitterSynonyms
                       };
        }
    }
}
