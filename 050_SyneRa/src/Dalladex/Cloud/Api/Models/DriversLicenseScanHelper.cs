/*
 * Turns raw driver's-license scanner text into a dictionary keyed by the lowercase
 * ScannerFieldMappingKey constants. ParseScannedBarcodeData looks only at the first ten characters
 * to choose a path. A '@' sends the text to the 2D barcode path, which strips a header, splits the
 * body into entries and maps each three-letter tag. A '%' sends it to the magnetic stripe path,
 * which splits three tracks on ';' and '%' and reads delimited and fixed-width fields. Partial
 * results are merged through AddRange, where the first value stored for a key wins, and each parse
 * method returns null on an exception.
 */
using System;
using System.Collections.Generic;

namespace Dalladex.Cloud.Api.Models
{
    /// <summary>
    /// Handles the AAMVA format or other barcode format as defined by ANSI Drivers Licences.
    /// These barcode/mag stripe formats are present on a number of driver's of government licenses around the world and this scanner helper works at the specification level.
    /// </summary>
    public static class DriversLicenseScanHelper
    {
        #region AAMVA 2D Barcode Information
        /// <summary>
        /// Three-letter element tags that Parse2DBarcodeEntry compares with the first three
        /// characters of each barcode entry. The full-name tag is split into several keys, and both
        /// weight tags feed one key.
        /// </summary>
        private const string AamvaTagLastName = "DCS";
        private const string AamvaTagFirstName = "DAC";
        private const string AamvaTagGivenNames = "DCT";
        private const string AamvaTagMiddleName = "DAD";
        private const string AamvaTagSuffix = "DCU";
        private const string AamvaTagFullName = "DAA";
        private const string AamvaTagLicenseClass = "DCA";
        private const string AamvaTagExpirationDate = "DBA";
        private const string AamvaTagIssueDate = "DBD";
        private const string AamvaTagLicenseNumber = "DAQ";
        private const string AamvaTagBirthDate = "DBB";
        private const string AamvaTagGender = "DBC";
        private const string AamvaTagEyeColor = "DAY";
        private const string AamvaTagHairColor = "DAZ";
        private const string AamvaTagHeight = "DAU";
        private const string AamvaTagWeightLb = "DAW";
        private const string AamvaTagWeightKg = "DAX";
        private const string AamvaTagAddress1 = "DAG";
        private const string AamvaTagAddress2 = "DAH";
        private const string AamvaTagCity = "DAI";
        private const string AamvaTagState = "DAJ";
        private const string AamvaTagZip = "DAK";
        private const string AamvaTagCountry = "DCG";
        #endregion
        /// <summary>
        /// Defines the keys that are used by the scanner to identify fields.
        /// </summary>
        public const string ScannerFieldMappingKeyAddress1 = "address1";
        /// <summary>
        /// Lowercase keys used in every returned dictionary. One key can come from more than one
        /// tag, as with first name and weight.
        /// </summary>
        public const string ScannerFieldMappingKeyAddress2 = "address2";
        public const string ScannerFieldMappingKeyCity = "city";
        public const string ScannerFieldMappingKeyState = "state";
        public const string ScannerFieldMappingKeyZip = "zip";
        public const string ScannerFieldMappingKeyCountry = "country";
        public const string ScannerFieldMappingKeyExpirationDate = "expirationdate";
        public const string ScannerFieldMappingKeyIssuedDate = "issueddate";
        public const string ScannerFieldMappingKeyLicenseNumber = "licensenumber";
        public const string ScannerFieldMappingKeyLicenseClass = "licenseclass";
        public const string ScannerFieldMappingKeyFirstName = "firstname";
        public const string ScannerFieldMappingKeyLastName = "lastname";
        public const string ScannerFieldMappingKeyMiddleName = "middlename";
        public const string ScannerFieldMappingKeySuffix = "suffix";
        public const string ScannerFieldMappingKeyBirthDate = "birthdate";
        public const string ScannerFieldMappingKeyGender = "gender";
        public const string ScannerFieldMappingKeyEyeColor = "eyecolor";
        public const string ScannerFieldMappingKeyHairColor = "haircolor";
        public const string ScannerFieldMappingKeyHeight = "height";
        public const string ScannerFieldMappingKeyWeight = "weight";
        public static List<string> ScannerFieldKeys
        {
            get
            {
                // Builds a new list on every get, so a caller that edits the list changes only its
                // own copy.
                return new List<string>
                {
                    ScannerFieldMappingKeyAddress1,
                    ScannerFieldMappingKeyAddress2,
                    ScannerFieldMappingKeyCity,
                    ScannerFieldMappingKeyState,
                    ScannerFieldMappingKeyZip,
                    ScannerFieldMappingKeyCountry,
                    ScannerFieldMappingKeyExpirationDate,
                    ScannerFieldMappingKeyIssuedDate,
                    ScannerFieldMappingKeyLicenseNumber,
                    ScannerFieldMappingKeyFirstName,
                    ScannerFieldMappingKeyLastName,
                    ScannerFieldMappingKeyMiddleName,
                    ScannerFieldMappingKeySuffix,
                    ScannerFieldMappingKeyBirthDate,
                    ScannerFieldMappingKeyGender,
                    ScannerFieldMappingKeyEyeColor,
                    ScannerFieldMappingKeyHairColor,
                    ScannerFieldMappingKeyHeight,
                    ScannerFieldMappingKeyWeight
                };
            }
        }

        /// <summary>
        /// Parses a string of barcode data or data from a mag stripe entry.
        /// If unable to parse, will return a null dictionary.
        /// </summary>
        /// <param name="barcodeData">The barcode data to parse.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="invalidDataError">True is returned if data is invalid or keys cant be found.</param>
        public static Dictionary<string, string> ParseScannedBarcodeData(string barcodeData, out string errorMessage, out bool invalidDataError)
        {
            // The out values are set before any work so the early returns and the catch block
            // leave them defined; a successful parse keeps invalidDataError false.
            errorMessage = string.Empty;
            invalidDataError = false;
            try
            {
                // Make sure the barcode data exists.
                if (string.IsNullOrEmpty(barcodeData))
                {
                    // Null or empty input yields an empty dictionary rather than null, and both
                    // error outputs keep their defaults, so callers can tell an empty scan from a
                    // failed parse.
                    return new Dictionary<string, string>();
                }

                // Figure out the type of barcode this data came from
                int keyIndex = barcodeData.IndexOf('@');
                // Only the first ten characters decide the format, and '@' is checked first. For
                // text starting with '%' that has '@' at index 5, the barcode path is taken even
                // though '%' sits at index 0.
                if (keyIndex >= 0 && keyIndex < 10)
                {
                    return ParseAamva2DBarcodeData(barcodeData, out errorMessage);
                }

                keyIndex = barcodeData.IndexOf('%');
                // Reached only when no '@' lies in the window. Without a '%' in the first ten
                // characters the text is rejected as an unknown format; this is the only case that
                // sets invalidDataError.
                if (keyIndex < 0 || keyIndex >= 10)
                {
                    invalidDataError = true;
                    return null;
                }

                // The mag stripe parser can return null when a track is missing. That null is
                // passed back with an empty errorMessage and invalidDataError still false.
                return ParseAamva2dMagStripeData(barcodeData, out errorMessage);
            }
            catch (Exception ex)
            {
                // Any exception escaping the routing logic becomes the error message and a null
                // result; invalidDataError is not set here.
                errorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Parses the scanned AAMVA 2D barcode data.
        /// </summary>
        /// <param name="barcodeData">The barcode data as entered by the hardware scanner.</param>
        /// <param name="errorMessage">The error message.</param>
        private static Dictionary<string, string> ParseAamva2DBarcodeData(string barcodeData, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                Dictionary<string, string> scannedData = new Dictionary<string, string>();
                if (string.IsNullOrEmpty(barcodeData))
                {
                    return scannedData;
                }

                // Yields the raw tag-plus-value strings; this call also overwrites errorMessage
                // with whatever the entry splitter reports.
                List<string> dataEntries = GetDataEntriesForAamva2dBarcodeData(barcodeData, out errorMessage);
                foreach (var entry in dataEntries)
                {
                    var parsedEntry = Parse2DBarcodeEntry(entry);

                    // Entries that are too short, carry an unknown tag or fail their own
                    // validation come back null and are skipped.
                    if (parsedEntry != null)
                    {
                        // AddRange keeps the first value seen for a key. When two entries map to
                        // one key, such as DAC and DCT both giving firstname, the earlier entry in
                        // the barcode wins.
                        scannedData.AddRange(parsedEntry);
                    }
                }
                return scannedData;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Parses the scanned AAMVA magnetic stripe data.
        /// </summary>
        /// <param name="magStripeData">The mag stripe data as entered by the hardware scanner.</param>
        /// <param name="errorMessage">The error message.</param>
        private static Dictionary<string, string> ParseAamva2dMagStripeData(string magStripeData, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                Dictionary<string, string> scannedData = new Dictionary<string, string>();
                if (string.IsNullOrEmpty(magStripeData))
                {
                    return scannedData;
                }

                string track1Data;
                string track2Data;
                // Everything before the first ';' becomes track 1, and everything after it is
                // split again. If ';' is missing, both outputs are empty and the check below
                // returns null.
                magStripeData.GetStringsBeforeAndAfterCharacter(';', out track1Data, out track2Data);
                string track3Data;
                // Passing track2Data as both input and out works because the input string
                // reference is copied into the method's value parameter before the outs are
                // cleared. The text up to the next '%' stays as track 2, and the rest becomes
                // track 3.
                track2Data.GetStringsBeforeAndAfterCharacter('%', out track2Data, out track3Data);

                // All three tracks must be present. A missing one gives null with no error
                // message, which ParseScannedBarcodeData returns as is.
                if (string.IsNullOrEmpty(track1Data) || string.IsNullOrWhiteSpace(track2Data) || string.IsNullOrEmpty(track3Data))
                {
                    return null;
                }

                // The three tracks produce disjoint sets of keys, so the merge order decides no
                // value; a null track result is skipped by AddRange.
                scannedData.AddRange(ParseAamvaMagTrack1(track1Data));
                scannedData.AddRange(ParseAamvaMagTrack2(track2Data));
                scannedData.AddRange(ParseAamvaMagTrack3(track3Data));

                return scannedData;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// Parses the data individual data entry values for AAMVA 2D barcode scans.
        /// </summary>
        /// <param name="entry">The data entry to parse.</param>
        private static Dictionary<string, string> Parse2DBarcodeEntry(string entry)
        {
            try
            {
                // A usable entry needs a three-character tag plus at least one data character.
                if (string.IsNullOrEmpty(entry) || entry.Length < 4)
                {
                    return null;
                }

                string indicator;
                string entryData;
                // Index 2 means the first three characters form the tag; for example "DAQ123"
                // splits into "DAQ" and "123".
                entry.SplitStringAtIndex(2, out indicator, out entryData);
                if (string.IsNullOrWhiteSpace(indicator) || string.IsNullOrWhiteSpace(entryData))
                {
                    return null;
                }

                // Plain fields are copied verbatim. Names, dates, gender and zip go through
                // helpers that reformat or reject them.
                switch (indicator)
                {
                    case AamvaTagFullName:
                        return ParseBarcodeFullNameEntry(entryData);
                    // Given names land under the same firstname key as DAC, so only the first of
                    // the two to appear is kept.
                    case AamvaTagGivenNames:
                        return new Dictionary<string, string>
                        {
                            { ScannerFieldMappingKeyFirstName, entryData }
                        };
                    case AamvaTagLicenseClass:
                        return new Dictionary<string, string>
                        {
                            { ScannerFieldMappingKeyLicenseClass, entryData }
                        };
                    // Dates go to ParseBarcodeDateEntry together with the key to store them under;
                    // it reorders an eight-character date into slash form or drops it.
                    case AamvaTagExpirationDate:
                        return ParseBarcodeDateEntry(entryData, ScannerFieldMappingKeyExpirationDate);
                    case AamvaTagLastName:
                        return new Dictionary<string, string>
                        {
                            { ScannerFieldMappingKeyLastName, entryData }
                        };
                    case AamvaTagFirstName:
                        return new Dictionary<string, string>
                        {
                            { ScannerFieldMappingKeyFirstName, entryData }
                        };
                    case AamvaTagMiddleName:
                        return new Dictionary<string, string>
                        {
                            { ScannerFieldMappingKeyMiddleName, entryData }
                        };
                    case AamvaTagSuffix:
                        return new Dictionary<string, string>
                        {
                            { ScannerFieldMappingKeySuffix, entryData }
                        };
                    case AamvaTagIssueDate:
                        return ParseBarcodeDateEntry(entryData, ScannerFieldMappingKeyIssuedDate);
                    case AamvaTagBirthDate:
                        return ParseBarcodeDateEntry(entryData, ScannerFieldMappingKeyBirthDate);
                    // Only the codes 1 and 2 produce a value; any other gender code drops the
                    // field.
                    case AamvaTagGender:
                        return ParseBarcodeGenderEntry(entryData);
                    case AamvaTagEyeColor:
                        return new Dictionary<string, string>
                        {
                            { ScannerFieldMappingKeyEyeColor, entryData }
                        };
                    case AamvaTagHeight:
                        return new Dictionary<string, string>
                        {
                            { ScannerFieldMappingKeyHeight, entryData }
                        };
                    case AamvaTagAddress1:
                        return new Dictionary<string, string>
                        {
                            { ScannerFieldMappingKeyAddress1, entryData }
                        };
                    case AamvaTagAddress2:
                        return new Dictionary<string, string>
                        {
                            { ScannerFieldMappingKeyAddress2, entryData }
                        };
                    case AamvaTagCity:
                        return new Dictionary<string, string>
                        {
                            { ScannerFieldMappingKeyCity, entryData }
                        };
                    case AamvaTagState:
                        return new Dictionary<string, string>
                        {
                            { ScannerFieldMappingKeyState, entryData }
                        };
                    // Zip codes longer than five characters are split and joined with a space by
                    // ParseBarcodeZipEntry.
                    case AamvaTagZip:
                        return ParseBarcodeZipEntry(entryData);
                    case AamvaTagCountry:
                        return new Dictionary<string, string>
                        {
                            { ScannerFieldMappingKeyCountry, entryData }
                        };
                    case AamvaTagLicenseNumber:
                        return new Dictionary<string, string>
                        {
                            { ScannerFieldMappingKeyLicenseNumber, entryData }
                        };
                    case AamvaTagHairColor:
                        return new Dictionary<string, string>
                        {
                            { ScannerFieldMappingKeyHairColor, entryData }
                        };
                    // Both weight tags share one key, so the unit is not recorded and the first
                    // weight entry found wins.
                    case AamvaTagWeightKg:
                    case AamvaTagWeightLb:
                        return new Dictionary<string, string>
                        {
                            { ScannerFieldMappingKeyWeight, entryData }
                        };
                    // Unknown tags return null, which the caller skips, so entries outside this
                    // set are silently ignored.
                    default:
                        return null;
                }
            }
            catch (Exception)
            {
                // An exception in one entry loses only that entry; the other entries are still
                // parsed.
                return null;
            }
        }

        /// <summary>
        /// Gets the individual data entries in AAMVA barcode format.
        /// </summary>
        /// <param name="barcodeData">The barcode data as read by the scanner</param>
        /// <param name="errorMessage">The error message.</param>
        private static List<string> GetDataEntriesForAamva2dBarcodeData(string barcodeData, out string errorMessage)
        {
            errorMessage = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(barcodeData))
                {
                    return new List<string>();
                }

                // Get past the header.
                barcodeData = barcodeData.GetStringAfter('@');
                // Fewer than three characters after '@' means the two delimiter characters below
                // cannot be read.
                if (string.IsNullOrEmpty(barcodeData) || barcodeData.Length < 3) // We need at least 3 more characters to be valid.
                {
                    return new List<string>();
                }

                // Grab the field separators
                char newFieldCharacter = barcodeData[0];
                // The third character after '@' becomes the delimiter between records; the second
                // character is not used.
                char separatorCharacter = barcodeData[2];

                // Grab the version
                barcodeData = barcodeData.GetStringAfter(separatorCharacter);
                if (string.IsNullOrEmpty(barcodeData) || barcodeData.Length < 11) // We need at least 11 more characters to be valid.
                {
                    return new List<string>();
                }

                // The next ten characters are skipped without being checked; the length test of 11
                // above ensures at least one character remains.
                barcodeData = barcodeData.Substring(10);

                if (string.IsNullOrEmpty(barcodeData) || barcodeData.Length < 4) // We need at least 4 more characters to be valid.
                {
                    return new List<string>();
                }

                // We might have a jur desc
                int jurisdictionDesc;
                // Only the first two characters are read as a number; anything non-numeric counts
                // as 0.
                if (!int.TryParse(barcodeData.Substring(0, 2), out jurisdictionDesc))
                {
                    jurisdictionDesc = 0;
                }

                // A value above 1 drops three characters, otherwise one is dropped. For "05" the
                // text moves on by 3, and for "00" or "01" by 1.
                if (jurisdictionDesc > 1)
                {
                    barcodeData = barcodeData.Substring(3);
                }
                else
                {
                    barcodeData = barcodeData.Substring(1);
                }

                if (string.IsNullOrEmpty(barcodeData) || barcodeData.Length < 2) // We need at least 2 more characters to be valid.
                {
                    return new List<string>();
                }


                // Grab the number of entries and then go to the entries.
                int numEntries;
                // The next two characters give the entry count; if they are not numeric, no
                // entries are returned.
                if (!int.TryParse(barcodeData.Substring(0, 2), out numEntries))
                {
                    return new List<string>();
                }

                // Each counted entry takes ten characters, so with a count of 2 the text needs at
                // least 22 characters.
                if (barcodeData.Length < (2 + (numEntries * 10)))
                {
                    return new List<string>();
                }

                // The skip is one plus ten per entry, so a count of 2 removes 21 characters and
                // the data starts at index 21.
                barcodeData = barcodeData.Substring(1 + (numEntries * 10));

                // Grab the data between the indicator and the terminator.
                if (string.IsNullOrEmpty(barcodeData))
                {
                    return new List<string>();
                }

                List<string> dataEntries = new List<string>();
                // Records are split on the delimiter taken from the header; empty pieces, such as
                // those from two delimiters in a row, are skipped.
                var entries = barcodeData.Split(new[] { separatorCharacter });
                foreach (var entry in entries)
                {
                    if (string.IsNullOrEmpty(entry))
                    {
                        continue;
                    }

                    string validEntry = entry;
                    // The last two characters of any record longer than two are dropped; records
                    // of one or two characters are kept whole.
                    if (validEntry.Length > 2)
                    {
                        validEntry = validEntry.Substring(0, validEntry.Length - 2);
                    }

                    if (!string.IsNullOrEmpty(validEntry))
                    {
                        // Each record is split on the field delimiter, and every piece, empty ones
                        // included, becomes a candidate entry. Parse2DBarcodeEntry later rejects
                        // pieces shorter than four characters.
                        dataEntries.AddRange(validEntry.Split(new[] { newFieldCharacter }));
                    }
                }

                return dataEntries;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
                // On failure the exception message is returned through errorMessage and the list
                // is null.
                return null;
            }
        }

        /// <summary>
        /// Parses the full name data out from the AAMVA barcode full name entry.
        /// </summary>
        /// <param name="entryData">The full name data to parse.</param>
        private static Dictionary<string, string> ParseBarcodeFullNameEntry(string entryData)
        {
            try
            {
                if (string.IsNullOrEmpty(entryData))
                {
                    return null;
                }

                // The comma-separated parts are assigned in the order last, first, middle, suffix,
                // up to four. Any further parts are ignored.
                var names = entryData.Split(new[] { ',' });
                if (names.Length == 0)
                {
                    return null;
                }

                // Each key is added at most once from this entry, so Add cannot clash within this
                // dictionary; clashes with earlier entries are handled when AddRange merges it.
                Dictionary<string, string> parsedData = new Dictionary<string, string>();

                // Split always returns at least one element, so a last name is always added, even
                // when it is an empty string such as for a leading comma.
                parsedData.Add(ScannerFieldMappingKeyLastName, names[0]);
                if (names.Length >= 2)
                {
                    parsedData.Add(ScannerFieldMappingKeyFirstName, names[1]);
                }
                if (names.Length >= 3)
                {
                    parsedData.Add(ScannerFieldMappingKeyMiddleName, names[2]);
                }
                if (names.Length >= 4)
                {
                    parsedData.Add(ScannerFieldMappingKeySuffix, names[3]);
                }

                // When merged, AddRange stops at the first key already present. If an earlier
                // entry set lastname, the first, middle and suffix parts from this entry may be
                // lost as well.
                return parsedData;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the gender code from the AAMVA barcode gender entry.
        /// </summary>
        /// <param name="entryData">The gender code entry to parse.</param>
        private static Dictionary<string, string> ParseBarcodeGenderEntry(string entryData)
        {
            try
            {
                // Exactly one character is accepted, so a padded code such as "1 " is rejected.
                if (string.IsNullOrEmpty(entryData) || entryData.Length != 1)
                {
                    return null;
                }

                int gender;
                // The single character must be a digit; TryParse fails for letters such as "M".
                if (!int.TryParse(entryData, out gender))
                {
                    return null;
                }

                // 1 maps to "M" and 2 to "F"; 0 and every other digit return null, so no gender
                // key is written.
                if (gender == 1)
                {
                    return new Dictionary<string, string>
                    {
                        { ScannerFieldMappingKeyGender, "M" }
                    };
                }
                else if (gender == 2)
                {
                    return new Dictionary<string, string>
                    {
                        { ScannerFieldMappingKeyGender, "F" }
                    };
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the zip code from the AAMVA barcode zip entry.
        /// </summary>
        /// <param name="entryData">The zip code entry to parse.</param>
        private static Dictionary<string, string> ParseBarcodeZipEntry(string entryData)
        {
            try
            {
                if (string.IsNullOrEmpty(entryData))
                {
                    return null;
                }

                // Values of five characters or fewer are stored unchanged, for example "98101".
                if (entryData.Length <= 5)
                {
                    return new Dictionary<string, string>
                    {
                        { ScannerFieldMappingKeyZip, entryData }
                    };
                }

                string zip;
                string zip4;
                // Index 4 keeps the first five characters as the zip and the rest as the
                // extension, so "981011234" becomes "98101 1234". Whatever follows the fifth
                // character is kept as is, including any punctuation.
                entryData.SplitStringAtIndex(4, out zip, out zip4);

                return new Dictionary<string, string>
                {
                    {ScannerFieldMappingKeyZip, zip + " " + zip4}
                };
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Parses the date from the AAMVA barcode date entry.
        /// </summary>
        /// <param name="entryData">The date entry to parse.</param>
        /// <param name="fieldMappingKey">The mapping key to use for the found date.</param>
        private static Dictionary<string, string> ParseBarcodeDateEntry(string entryData, string fieldMappingKey)
        {
            try
            {
                // Only eight-character values are accepted; any other length drops the date.
                if (string.IsNullOrEmpty(entryData) || string.IsNullOrEmpty(fieldMappingKey) || entryData.Length != 8)
                {
                    return null;
                }

                string firstTwo; // Is this a day or a year?
                string other;
                // firstTwo receives the first four characters and other the last four.
                entryData.SplitStringAtIndex(3, out firstTwo, out other);
                int firstTwoNumber;
                // If the first half is not numeric the date is dropped. Otherwise a first half of
                // 1231 or less is read as month and day, and the halves are swapped so firstTwo
                // ends up holding the year half.
                if (!int.TryParse(firstTwo, out firstTwoNumber))
                {
                    return null;
                }
                else if (firstTwoNumber <= 1231) // Sometimes the year is first.
                {
                    // For "01312024" the first half 0131 is 131, so after the swap firstTwo is
                    // "2024" and other is "0131". For "20240131" the value 2024 exceeds 1231 and
                    // no swap happens.
                    string temp = firstTwo;
                    firstTwo = other;
                    other = temp;
                }

                string middle;
                string last;
                // other is cut into two two-character parts, so "0131" gives "01" and "31".
                other.SplitStringAtIndex(1, out middle, out last);

                // Both layouts end as "01/31/2024" in the examples above.
                string finalDate = middle + "/" + last + "/" + firstTwo;

                return new Dictionary<string, string>
                {
                    { fieldMappingKey, finalDate }
                };
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the AAMVA mag stripe file track 1 data.
        /// </summary>
        /// <param name="track1Data">The track 1 data to parse.</param>
        private static Dictionary<string, string> ParseAamvaMagTrack1(string track1Data)
        {
            try
            {
                Dictionary<string, string> track1ScanData = new Dictionary<string, string>();
                if (string.IsNullOrEmpty(track1Data))
                {
                    return track1ScanData;
                }

                // The fields follow the first '%', and at least three characters are needed before
                // the state is taken.
                var temp = track1Data.GetStringAfter('%');
                if (string.IsNullOrEmpty(temp) || temp.Length < 3)
                {
                    return track1ScanData; // No state
                }

                string state;
                // The first two characters are stored as the state.
                temp.SplitStringAtIndex(1, out state, out temp);
                track1ScanData.Add(ScannerFieldMappingKeyState, state);

                if (string.IsNullOrEmpty(temp))
                {
                    return track1ScanData; // No city
                }

                int separator = temp.IndexOf('^');
                string city = string.Empty;
                // A '^' within the first 13 characters ends the city. IndexOf returns -1 when
                // there is no '^', which also takes this branch; the split then finds nothing and
                // leaves both city and the rest empty.
                if (separator < 13)
                {
                    temp.GetStringsBeforeAndAfterCharacter('^', out city, out temp);
                }
                else
                {
                    // With no early '^', the first 13 characters become the city, and any later
                    // '^' stays in the rest.
                    temp.SplitStringAtIndex(12, out city, out temp);
                }

                // The city key is added even when its value is empty.
                track1ScanData.Add(ScannerFieldMappingKeyCity, city);

                if (string.IsNullOrEmpty(temp))
                {
                    return track1ScanData; // No name or address
                }

                separator = temp.IndexOf('^');
                string nameString = string.Empty;
                // The name uses the same rule with a limit of 35: a '^' before index 35 ends it,
                // otherwise the first 35 characters are taken. For "LAST$FIRST^1 MAIN ST^?" the
                // name is "LAST$FIRST" and the rest is "1 MAIN ST^?".
                if (separator < 35)
                {
                    temp.GetStringsBeforeAndAfterCharacter('^', out nameString, out temp);
                }
                else
                {
                    temp.SplitStringAtIndex(34, out nameString, out temp);
                }

                // The name is split on '$' into lastname, firstname and suffix.
                track1ScanData.AddRange(ParseMagStripeName(nameString));
                if (string.IsNullOrEmpty(temp))
                {
                    return track1ScanData;
                }

                string addressString = string.Empty;
                separator = temp.IndexOf('^');
                // Falls back to the '?' end marker when no further '^' exists.
                if (separator < 0)
                {
                    separator = temp.IndexOf('?');
                }
                // The substring excludes the terminator character itself. A terminator at position 0,
                // or no terminator at all, leaves the address empty.
                if (separator > 0)
                {
                    addressString = temp.Substring(0, separator);
                }

                // The address is split on '$' into address1 and address2; an empty string adds
                // nothing.
                track1ScanData.AddRange(ParseMagStripeAddress(addressString));

                return track1ScanData;
            }
            catch (Exception)
            {
                // Any exception discards everything this track gathered, including the state and
                // city already added.
                return null;
            }
        }

        /// <summary>
        /// Parses the AAMVA mag stripe file track 2 data.
        /// </summary>
        /// <param name="track2Data">The track 2 data to parse.</param>
        private static Dictionary<string, string> ParseAamvaMagTrack2(string track2Data)
        {
            try
            {
                Dictionary<string, string> track2ScanData = new Dictionary<string, string>();
                // Fewer than seven characters cannot reach past the prefix that is skipped next.
                if (string.IsNullOrEmpty(track2Data) || track2Data.Length < 7)
                {
                    return track2ScanData;
                }

                string dateNumberString;
                // Index 6 drops the first seven characters unread.
                track2Data.SplitStringAtIndex(6, out string _, out dateNumberString);
                if (string.IsNullOrEmpty(dateNumberString))
                {
                    return track2ScanData;
                }

                string licenseColumn;
                // The text before the first '=' is the first part of the license number, and the
                // rest holds dates and more number digits. With no '=', both parts are empty and
                // an empty license number is stored below.
                dateNumberString.GetStringsBeforeAndAfterCharacter('=', out licenseColumn, out dateNumberString);
                if (string.IsNullOrEmpty(dateNumberString))
                {
                    track2ScanData.Add(ScannerFieldMappingKeyLicenseNumber, licenseColumn);
                    return track2ScanData;
                }

                string expirationBirthdateString;
                // The next twelve characters go to ParseMagStripeDateEntries, which rejects any
                // other length. A shorter remainder therefore adds no dates, but the license
                // number is still stored.
                dateNumberString.SplitStringAtIndex(11, out expirationBirthdateString, out dateNumberString);
                track2ScanData.AddRange(ParseMagStripeDateEntries(expirationBirthdateString));
                if (string.IsNullOrEmpty(dateNumberString))
                {
                    track2ScanData.Add(ScannerFieldMappingKeyLicenseNumber, licenseColumn);
                    return track2ScanData;
                }

                string otherLicenseColumn;
                dateNumberString.GetStringsBeforeAndAfterCharacter('?', out otherLicenseColumn, out dateNumberString);
                // Characters after the dates up to '?' are appended to the license number, so
                // "ABC=" plus the dates plus "45?" gives "ABC45". With no '?', nothing is
                // appended.
                track2ScanData.Add(ScannerFieldMappingKeyLicenseNumber, licenseColumn + otherLicenseColumn);

                return track2ScanData;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the AAMVA mag stripe file track 3 data.
        /// </summary>
        /// <param name="track3Data">The track 3 data to parse.</param>
        private static Dictionary<string, string> ParseAamvaMagTrack3(string track3Data)
        {
            try
            {
                // A missing track returns null, which AddRange ignores.
                if (string.IsNullOrEmpty(track3Data))
                {
                    return null;
                }

                string seperatedData;
                // Index 2 drops the first three characters unread.
                track3Data.SplitStringAtIndex(2, out string _, out seperatedData);
                if (string.IsNullOrEmpty(seperatedData))
                {
                    return null;
                }

                string zipCodeString;
                // The next eleven characters hold the zip. After trimming, ParseBarcodeZipEntry
                // inserts a space after the fifth character when the value is longer than five.
                seperatedData.SplitStringAtIndex(10, out zipCodeString, out seperatedData);
                if (zipCodeString == null)
                {
                    return null;
                }

                Dictionary<string, string> track3ScanData = new Dictionary<string, string>();
                zipCodeString = zipCodeString.Trim();
                if (!string.IsNullOrEmpty(zipCodeString))
                {
                    track3ScanData.AddRange(ParseBarcodeZipEntry(zipCodeString));
                }

                if (string.IsNullOrEmpty(seperatedData))
                {
                    return track3ScanData;
                }

                string licenseClassString;
                // Two characters hold the license class, stored after trimming when not blank.
                seperatedData.SplitStringAtIndex(1, out licenseClassString, out seperatedData);
                if (licenseClassString == null)
                {
                    return track3ScanData;
                }

                licenseClassString = licenseClassString.Trim();
                if (!string.IsNullOrEmpty(licenseClassString))
                {
                    track3ScanData.Add(ScannerFieldMappingKeyLicenseClass, licenseClassString);
                }

                if (string.IsNullOrEmpty(seperatedData))
                {
                    return track3ScanData;
                }

                string restrictionsString;
                string endorsements;
                // Fourteen characters are read into restrictionsString and never stored.
                seperatedData.SplitStringAtIndex(13, out restrictionsString, out seperatedData);
                if (string.IsNullOrEmpty(seperatedData))
                {
                    return track3ScanData;
                }

                // Gender code.
                seperatedData.SplitStringAtIndex(0, out endorsements, out seperatedData);

                // Index 0 takes a single character, which is read as the gender code: "1" gives
                // "M", "2" gives "F", and anything else adds nothing.
                if (string.IsNullOrEmpty(endorsements))
                {
                    return track3ScanData;
                }

                track3ScanData.AddRange(ParseBarcodeGenderEntry(endorsements));
                if (string.IsNullOrEmpty(seperatedData))
                {
                    return track3ScanData;
                }

                string heightString;
                // Height, weight, hair colour and eye colour follow as three-character fields in
                // that order, each trimmed and stored only when not blank. A shorter remainder is
                // taken whole for the field it reaches, and parsing ends there.
                seperatedData.SplitStringAtIndex(2, out heightString, out seperatedData);
                if (heightString == null)
                {
                    return track3ScanData;
                }

                heightString = heightString.Trim();
                if (!string.IsNullOrEmpty(heightString))
                {
                    track3ScanData.Add(ScannerFieldMappingKeyHeight, heightString);
                }

                if (string.IsNullOrEmpty(seperatedData))
                {
                    return track3ScanData;
                }

                string weightString;
                // Weight is stored as read, without a unit.
                seperatedData.SplitStringAtIndex(2, out weightString, out seperatedData);
                if (weightString == null)
                {
                    return track3ScanData;
                }

                weightString = weightString.Trim();
                if (!string.IsNullOrEmpty(weightString))
                {
                    track3ScanData.Add(ScannerFieldMappingKeyWeight, weightString);
                }

                if (string.IsNullOrEmpty(seperatedData))
                {
                    return track3ScanData;
                }

                string hairString;
                // Hair colour is stored as the raw trimmed text.
                seperatedData.SplitStringAtIndex(2, out hairString, out seperatedData);
                if (hairString == null)
                {
                    return track3ScanData;
                }

                hairString = hairString.Trim();
                if (!string.IsNullOrEmpty(hairString))
                {
                    track3ScanData.Add(ScannerFieldMappingKeyHairColor, hairString);
                }

                if (string.IsNullOrEmpty(seperatedData))
                {
                    return track3ScanData;
                }

                string eyeString;
                // Eye colour is the last field read; anything after it is ignored.
                seperatedData.SplitStringAtIndex(2, out eyeString, out seperatedData);
                if (eyeString == null)
                {
                    return track3ScanData;
                }

                eyeString = eyeString.Trim();
                if (!string.IsNullOrEmpty(eyeString))
                {
                    track3ScanData.Add(ScannerFieldMappingKeyEyeColor, eyeString);
                }

                return track3ScanData;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the name data portion of the AAMVA mag stripe file track.
        /// </summary>
        /// <param name="nameString">The name string to parse.</param>
        private static Dictionary<string, string> ParseMagStripeName(string nameString)
        {
            try
            {
                Dictionary<string, string> nameScannedData = new Dictionary<string, string>();
                if (string.IsNullOrEmpty(nameString))
                {
                    return nameScannedData; // No name or address
                }

                // Name data
                var names = nameString.Split(new[] { '$' });
                if (names.Length < 1)
                {
                    return nameScannedData;
                }

                // Split always gives at least one element, so a last name is always stored,
                // possibly empty; "LAST$FIRST" adds lastname "LAST" and firstname "FIRST".
                nameScannedData.Add(ScannerFieldMappingKeyLastName, names[0]);
                if (names.Length < 2)
                {
                    return nameScannedData;
                }

                nameScannedData.Add(ScannerFieldMappingKeyFirstName, names[1]);
                if (names.Length < 3)
                {
                    return nameScannedData;
                }

                // The third part goes to suffix, not middlename, and parts beyond the third are
                // ignored.
                nameScannedData.Add(ScannerFieldMappingKeySuffix, names[2]);
                return nameScannedData;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Parses the address data portion of the AAMVA mag stripe file track.
        /// </summary>
        /// <param name="addressString">The address string to parse.</param>
        private static Dictionary<string, string> ParseMagStripeAddress(string addressString)
        {
            try
            {
                Dictionary<string, string> addressScannedData = new Dictionary<string, string>();
                if (string.IsNullOrEmpty(addressString))
                {
                    return addressScannedData;
                }

                // Addresss data.
                var addresses = addressString.Split(new[] { '$' });
                if (addresses.Length < 1)
                {
                    return addressScannedData;
                }

                // The first '$' part is address1 and the second is address2; further parts are
                // dropped.
                addressScannedData.Add(ScannerFieldMappingKeyAddress1, addresses[0]);
                if (addresses.Length < 2)
                {
                    return addressScannedData;
                }

                addressScannedData.Add(ScannerFieldMappingKeyAddress2, addresses[1]);

                return addressScannedData;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Parses the expiration and date of birth date entries from the AAMVA mag stripe file track.
        /// </summary>
        /// <param name="expDobDateString">The expiration and date of birth date entries as a single string.</param>
        public static Dictionary<string, string> ParseMagStripeDateEntries(string expDobDateString)
        {
            try
            {
                // The input must be exactly twelve characters, which is the length
                // ParseAamvaMagTrack2 cuts.
                if (string.IsNullOrEmpty(expDobDateString) || expDobDateString.Length != 12)
                {
                    return null;
                }

                string restrictionsString; // Where birthDate and expire should start
                string other; // Should have expiration and birth date.
                // The first four characters go to restrictionsString and the last eight to other.
                expDobDateString.SplitStringAtIndex(3, out restrictionsString, out other);
                string birth; // Where to expire should end
                string expiration;
                // other is cut into birth, the next four characters, and expiration, the last
                // four.
                other.SplitStringAtIndex(3, out birth, out expiration);

                string expDayMonthString; // Should have issue day and month or 77(unlimited driving) or 88(add 1 to the year)/99
                string expMonthString;
                // The last four characters are cut into two two-character pairs, used for the
                // birth date and in some cases for the expiration.
                expiration.SplitStringAtIndex(1, out expDayMonthString, out expMonthString);
                if (string.IsNullOrEmpty(birth) || string.IsNullOrEmpty(expDayMonthString) || string.IsNullOrEmpty(expMonthString))
                {
                    return null;
                }

                Dictionary<string, string> dateScannedData = new Dictionary<string, string>();
                // For "2412" + "1990" + "0615" the birth date is "06/15/1990": first pair, second
                // pair, then the four-character birth part.
                dateScannedData.Add(ScannerFieldMappingKeyBirthDate, expDayMonthString + "/" + expMonthString + "/" + birth);

                string expDateString;
                string expType;
                // The first four characters split into expDateString, the first two, and expType,
                // the second two.
                restrictionsString.SplitStringAtIndex(1, out expDateString, out expType);
                if (string.IsNullOrEmpty(expDateString) || string.IsNullOrEmpty(expType))
                {
                    return dateScannedData; // License may be permanent
                }

                // Type "77" means no expiration date is stored.
                if (expType == "77") // Unlimited type
                {
                    return dateScannedData;
                }

                // Any type other than 77, 88 or 99 is used directly as the first part of the date,
                // with "1" as the second, so "2412..." gives "12/1/24".
                string expDay = "1";
                if (expType == "88") // Add 1 to the year
                {
                    int exprYear;
                    if (!int.TryParse(expDateString, out exprYear))
                    {
                        return dateScannedData;
                    }

                    // For 88 the two-digit value is raised by one, and the first pair becomes the
                    // first part: "2488" with pairs "06" and "15" gives "06/1/25". The result is
                    // not zero-padded, so "08" becomes "9".
                    exprYear = exprYear + 1;
                    expDateString = exprYear.ToString();
                    expType = expDayMonthString;
                }
                else if (expType == "99")
                {
                    // For 99 both pairs are reused: "2499" with "06" and "15" gives "06/15/24".
                    expDay = expMonthString;
                    expType = expDayMonthString;
                }

                // The expiration is written as expType, expDay and expDateString separated by
                // slashes.
                dateScannedData.Add(ScannerFieldMappingKeyExpirationDate, expType + "/" + expDay + "/" + expDateString);

                return dateScannedData;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Splits the string at the specified index into the output strings.
        /// </summary>
        /// <param name="value">The value to split.</param>
        /// <param name="index">The index to split the string at.</param>
        /// <param name="beginningString">When exiting, holds val(0) + val(index).</param>
        /// <param name="endString">When exiting, holds val(index+1) + remaining.</param>
        public static void SplitStringAtIndex(this string value, int index, out string beginningString,
            out string endString)
        {
            beginningString = string.Empty;
            endString = string.Empty;
            try
            {
                // The character at index goes into the first part, so the cut point is index + 1;
                // "ABCDEF" at index 2 gives "ABC" and "DEF".
                int end = index + 1;
                // Null, empty or negative input leaves both outputs empty, never null.
                if (string.IsNullOrEmpty(value) || index < 0)
                {
                    return;
                }

                // An index at or past the last character puts the whole value in the first part
                // and leaves the second empty; "ABC" at index 4 gives "ABC" and "".
                if (end >= value.Length)
                {
                    beginningString = value;
                    return;
                }

                beginningString = value.Substring(0, end);
                endString = value.Substring(end);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Curts the string at the specified character, and seperates the rest of the string out.
        /// </summary>
        /// <param name="value">The value to split.</param>
        /// <param name="character">The character to split after.</param>
        /// <param name="stringBeforeCharacter">When exiting, holds val(0) + val(character).</param>
        /// <param name="stringAfterCharacter">When exiting, holds val(character+1) + remaining.</param>
        public static void GetStringsBeforeAndAfterCharacter(this string value, char character, out string stringBeforeCharacter,
            out string stringAfterCharacter)
        {
            stringBeforeCharacter = string.Empty;
            stringAfterCharacter = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                // Only the first occurrence counts. When the character is missing, both outputs
                // stay empty rather than the first holding the whole value.
                int index = value.IndexOf(character);
                if (index < 0)
                {
                    return;
                }

                // The character itself goes into neither output. "AB=CD" on '=' gives "AB" and
                // "CD", and a trailing '=' gives an empty second part.
                stringBeforeCharacter = value.Substring(0, index);
                if (value.Length < index + 1)
                {
                    return;
                }

                stringAfterCharacter = value.Substring(index + 1);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gets the portion of the string that comes after the specified character.
        /// </summary>
        /// <param name="value">The value to begin after.</param>
        /// <param name="character">The character to stop at.</param>
        public static string GetStringAfter(this string value, char character)
        {
            try
            {
                if (string.IsNullOrEmpty(value))
                {
                    return string.Empty;
                }

                int index = value.IndexOf(character);
                // Returns an empty string when the character is absent or is the last character;
                // "X%YZ" on '%' gives "YZ".
                if (index < 0 || value.Length <= index + 1)
                {
                    return string.Empty;
                }

                return value.Substring(index + 1);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Adds the extended dictionary to the main dictionary.
        /// </summary>
        /// <param name="mainDictionary">The dictionary to add to.</param>
        /// <param name="dictionaryToAdd">The dictionary to add from.</param>
        public static void AddRange(this Dictionary<string, string> mainDictionary,
            Dictionary<string, string> dictionaryToAdd)
        {
            try
            {
                // A null or empty source is ignored, which is how null parser results are
                // discarded.
                if (mainDictionary == null || dictionaryToAdd == null || dictionaryToAdd.Count < 1)
                {
                    return;
                }

                foreach (var add in dictionaryToAdd)
                {
                    // Dictionary.Add throws on a key already present, and the catch swallows it.
                    // The existing value stays, and the remaining entries of dictionaryToAdd are
                    // not added.
                    mainDictionary.Add(add.Key, add.Value);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
