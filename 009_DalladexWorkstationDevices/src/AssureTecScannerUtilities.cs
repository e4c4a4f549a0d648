/*
 * Translates the program's generic scanner field enum into the field labels used for AssureTec
 * data, optionally placing a short source prefix for the document type in front.
 * GetScannerFieldName(field, documentType) first turns the type into a prefix through
 * GetPrefixStringForDocumentType. It then hands that prefix to the string overload, which picks a
 * base label from the constants below and joins prefix and label with a single space. The class
 * holds only constants and keeps no state, so the methods can be called in any order and from any
 * caller without setup.
 */
namespace Dalladex.WorkstationDevices
{
    using System;

    /// <summary>
    /// Summary description for AssureTecScannerUtilities.
    /// </summary>
    public static class AssureTecScannerUtilities
    {
        /// <summary>
        /// Base labels. The string overload returns one of these either bare or after a prefix and
        /// a space, so changing a value changes every name built from it for all document types.
        /// </summary>
        private const string AddressFieldName = "Address";
        private const string AddressLine1FieldName = "Address Line 1";
        private const string Addressline2FieldName = "Address Line 2";
        private const string CityFieldName = "Address City";
        private const string StateFieldName = "Address State";
        private const string PostalCodeFieldName = "Address Postal Code";
        private const string DateOfBirthFieldName = "Birth Date";
        private const string BirthPlaceFieldName = "Birth Place";
        private const string CountryCodeFieldName = "Country Code";
        private const string CountryFieldName = "Country Name";
        private const string DocumentClassCodeFieldName = "Document Class Code";
        private const string DocumentClassFieldName = "Document Class Name";
        private const string DocumentNumberFieldName = "Document Number";
        private const string ExpirationDateFieldName = "Expiration Date";
        private const string EyeColorFieldName = "Eye Color";
        private const string FingerprintFieldName = "Fingerprint";
        private const string CompressedFingerprintFieldName = "Fingerprint Compressed";
        private const string FullNameFieldName = "Full Name";
        private const string FirstNameFieldName = "First Name";
        private const string MiddleNameFieldName = "Middle Name";
        private const string HairColorFieldName = "Hair Color";
        private const string HeightFieldName = "Height";
        private const string DateIssuedFieldName = "Issue Date";
        private const string IssuedByFieldName = "Issuing Authority";
        private const string IssuingStateCodeFieldName = "Issuing State Code";
        private const string IssuingStateNameFieldName = "Issuing State Name";
        private const string LicenseClassFieldName = "License Class";
        private const string EndorsementsFieldName = "License Endorsements";
        private const string RestrictionsFieldname = "License Restrictions";
        private const string NationalityCodeFieldName = "Nationality Code";
        private const string NationalityNameFieldName = "Nationality Name";
        private const string OrganDonorFieldName = "Organ Donor";
        private const string IdNumberFieldName = "Personal Number";
        private const string PhotoFieldName = "Photo";
        private const string CompressedPhotoFieldName = "Photo Compressed";
        private const string SexFieldName = "Sex";
        private const string SignatureFieldName = "Signature";
        private const string LastNameFieldname = "Surname";
        private const string WeightFieldName = "Weight";
        private const string DocumentImageFieldName = "Document Image";

        /// <summary>
        /// Source prefixes, one for each document type handled by GetPrefixStringForDocumentType.
        /// The string overload puts a single space between the prefix and the label.
        /// </summary>
        private const string OcrPrefix = "VI";
        private const string Barcode2DPrefix = "2D";
        private const string MagstripePrefix = "MS";
        private const string SmartcardPrefix = "SC";

        /// <summary>
        /// Gets the prefix string for document type.
        /// </summary>
        /// <param name="documentType">Type of the document.</param>
        /// <returns></returns>
        public static string GetPrefixStringForDocumentType(AssureTecDocumentTypes documentType)
        {
            // CompositeData has no case here. It, and any integer cast to the enum outside its
            // members, falls through to the empty string below.
            switch (documentType)
            {
                case AssureTecDocumentTypes.OcrData:
                    return OcrPrefix;

                case AssureTecDocumentTypes.MagStripeData:
                    return MagstripePrefix;

                case AssureTecDocumentTypes.Barcode2DData:
                    return Barcode2DPrefix;

                case AssureTecDocumentTypes.SmartCardData:
                    return SmartcardPrefix;
            }

            // An empty prefix makes the string overload return the bare label. For example,
            // ScannerFieldSex gives Sex for CompositeData but MS Sex for MagStripeData.
            return string.Empty;
        }

        /// <summary>
        /// Gets the name of the scanner field.
        /// </summary>
        /// <param name="scannerField">The scanner field.</param>
        /// <param name="documentType">Type of the document.</param>
        /// <returns></returns>
        public static string GetScannerFieldName(GeneralScannerUtilities.DocumentScannerFields scannerField, AssureTecDocumentTypes documentType)
        {
            // The document type only decides the prefix. Which label is chosen depends solely on
            // scannerField, so every document type maps fields to the same base labels.
            var prefix = GetPrefixStringForDocumentType(documentType);

            return GetScannerFieldName(scannerField, prefix);
        }

        /// <summary>
        /// Gets the name of the scanner field.
        /// </summary>
        /// <param name="scannerField">The scanner field.</param>
        /// <param name="prefix">The prefix.</param>
        /// <returns></returns>
        public static string GetScannerFieldName(GeneralScannerUtilities.DocumentScannerFields scannerField, string prefix)
        {
            // Stays empty for any field with no case below, such as ScannerFieldNone,
            // ScannerFieldAudit, ScannerFieldNameSuffix or ScannerFieldTelephone. Such fields lead
            // to the empty return after the switch.
            string fieldName = string.Empty;

            switch (scannerField)
            {
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldAddress:
                    fieldName = AddressLine1FieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldAddress2:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldAddress3:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldAddress4:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldAddress5:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldAddress6Ex:
                    fieldName = Addressline2FieldName;
                    break;

                // All six city slots map to one label, and the state and zip groups below do the
                // same. A caller that looks up City3 gets the same name as City.
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldCity:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldCity2:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldCity3:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldCity4:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldCity5:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldCity6:
                    fieldName = CityFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldClass:
                    fieldName = DocumentClassFieldName;
                    break;

                // Both the plain and the long country fields map to the country name. Only the
                // ShortEx variant maps to the country code.
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldCountry:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldCountryLong:
                    fieldName = CountryFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldCountryShortEx:
                    fieldName = CountryCodeFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldDateOfBirth:
                    fieldName = DateOfBirthFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldEndorsements:
                    fieldName = EndorsementsFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldExpirationDate:
                    fieldName = ExpirationDateFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldEyes:
                    fieldName = EyeColorFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldHair:
                    fieldName = HairColorFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldHeight:
                    fieldName = HeightFieldName;
                    break;

                // Two enum values share each of the next two labels. Id and PersonalNumber both
                // give Personal Number, and License and PassportNumber both give Document Number.
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldId:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldPersonalNumber:
                    fieldName = IdNumberFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldLicense:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldPassportNumber:
                    fieldName = DocumentNumberFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldIssuedate:
                    fieldName = DateIssuedFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldName:
                    fieldName = FullNameFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldNameFirst:
                    fieldName = FirstNameFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldNameMiddle:
                    fieldName = MiddleNameFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldNameLast:
                    fieldName = LastNameFieldname;
                    break;

                // ScannerFieldNationality gives the code and ScannerFieldNationalityLong gives the
                // name, as the long country field gives the country name.
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldNationality:
                    fieldName = NationalityCodeFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldNationalityLong:
                    fieldName = NationalityNameFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldRestriction:
                    fieldName = RestrictionsFieldname;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldSex:
                    fieldName = SexFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldState:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldState2:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldState3:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldState4:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldState5:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldState6:
                    fieldName = StateFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldWeight:
                    fieldName = WeightFieldName;
                    break;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldZip:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldZip2:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldZip3:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldZip4:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldZip5:
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldZip6:
                    fieldName = PostalCodeFieldName;
                    break;

                // The three image fields return at once and skip the prefix step. For example,
                // ScannerFieldImageFace yields Photo for every document type, OcrData included.
                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldImageScan:
                    return DocumentImageFieldName;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldImageFace:
                    return PhotoFieldName;

                case GeneralScannerUtilities.DocumentScannerFields.ScannerFieldImageSignature:
                    return SignatureFieldName;
            }

            // Handles unmapped fields. Without this check they would come back as the prefix
            // followed by a lone space, for example VI and a space, instead of an empty string.
            if (string.IsNullOrEmpty(fieldName))
            {
                return string.Empty;
            }

            // A null or empty prefix, as GetPrefixStringForDocumentType returns for CompositeData,
            // gives the bare label with no leading space.
            if (string.IsNullOrEmpty(prefix))
            {
                return fieldName;
            }

            // For example, ScannerFieldZip3 with the prefix 2D first resolves to Address Postal
            // Code and then returns 2D Address Postal Code.
            return prefix + " " + fieldName;
        }

        /// <summary>
        /// 
        /// </summary>
        public enum AssureTecDocumentTypes
        {
            /// <summary>
            /// 
            /// </summary>
            CompositeData=0,
            /// <summary>
            /// 
            /// </summary>
            SmartCardData,
            /// <summary>
            /// 
            /// </summary>
            Barcode2DData,
            /// <summary>
            /// 
            /// </summary>
            MagStripeData,
            /// <summary>
            /// 
            /// </summary>
            OcrData
        }
    }
}
