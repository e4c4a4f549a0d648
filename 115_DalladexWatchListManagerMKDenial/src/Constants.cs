/*
 * Gathers the log file name and the field-name strings used by the MK denial code as compile-time
 * constants.
 */
namespace Dalladex.WatchListManager.MKDenial
{
    internal static class Constants
    {
        public const string FilenameMkDenialLog = "melviRix.log";

        public const string MkDenialFieldName       = "Name";
        public const string MkDenialFieldStreet     = "Street";
        public const string MkDenialFieldCity       = "City";
        public const string MkDenialFieldState      = "State";
        public const string MkDenialFieldCountry    = "Country";
        /// <summary>
        /// XML records use separate first and last name keys rather than the single Name field.
        /// </summary>
        public const string MkDenialXmlFieldFirstName = "FirstName";
        public const string MkDenialXmlFieldLastName  = "LastName";
    }
}
