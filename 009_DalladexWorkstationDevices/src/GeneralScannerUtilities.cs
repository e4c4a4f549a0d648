namespace Dalladex.WorkstationDevices
{
    /// <summary>
    /// 
    /// </summary>
    public class GeneralScannerUtilities
    {
        /// <summary>
        /// 
        /// </summary>
        public enum DocumentScannerFields
        {
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldNone = -1,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldAddress,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldAddress2,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldAddress3,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldAddress4,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldAddress5,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldAddress6Ex,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldAudit,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldCity,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldClass,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldCounty,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldCountry,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldCountryLong,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldCountryShortEx,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldCsc,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldDateOfBirth,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldDocTypeEx,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldDupTest,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldEndorsements,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldExpirationDate,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldEyes,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldFee,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldHair,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldHeight,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldId,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldIdCountryEx,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldIssuedate,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldLicense,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldName,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldNameFirst,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldNameMiddle,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldNameLast,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldNameSuffix,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldNationality,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldNationalityLong,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldOriginalEx,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldPassportNumber,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldPersonalNumber,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldRestriction,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldSex,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldSide,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldSignum,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldSocialsecurity,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldState,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldText1,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldText2,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldText3,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldType,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldVersion,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldWeight,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldZip,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldImageScan,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldImageFace,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldImageSignature,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldNamePrefix,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldCity2,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldCity3,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldCity4,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldCity5,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldCity6,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldState2,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldState3,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldState4,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldState5,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldState6,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldZip2,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldZip3,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldZip4,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldZip5,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldZip6,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldCompany,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldJobTitle,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldTelephone,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldTelephone2,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldTelephone3,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldFax1,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldFax2,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldEmail1,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldEmail2,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldWebsite,
            /// <summary>
            /// 
            /// </summary>
            ScannerFieldWebsite2
        }
    }
}
