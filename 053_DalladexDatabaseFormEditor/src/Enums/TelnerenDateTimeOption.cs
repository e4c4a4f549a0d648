namespace Dalladex.Database.FormEditor.Enums
{
    /// <summary>
    /// Date and time display options
    /// </summary>
    public enum TelnerenDateTimeOption
    {
        //
        // Summary:
        //     No date time option
        TELNEREN_DTO_NONE = -1,
        //
        // Summary:
        //     Date and time are shown
        TELNEREN_DTO_DATE_TIME = 0,
        //
        // Summary:
        //     Only the date is shown
        TELNEREN_DTO_DATE = 2,
        //
        // Summary:
        //     Only the time is shown
        TELNEREN_DTO_TIME = 3,
    }
}
