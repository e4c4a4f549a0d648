namespace Dalladex.Database.FormEditor.Enums
{
    /// <summary>
    /// Types of data entrys avaialble
    /// </summary>
    public enum telnerenDataEntryType
    {
        //
        // Summary:
        //     No format applicable on field
        DATA_ENTRY_TYPE_NO_FORMAT = -1,
        //
        // Summary:
        //     Text format applicable on field
        DATA_ENTRY_TYPE_TEXT,
        //
        // Summary:
        //     Numeric format applicable on field
        DATA_ENTRY_TYPE_NUMERIC = 2,
        //
        // Summary:
        //     For Date and Time Fields this is the currently selected display format, this
        //     parameter is ignored for all other field types.
        DATA_ENTRY_TYPE_DATE_TIME = 3,
        //
        // Summary:
        //     Image path format applicable on field
        DATA_ENTRY_TYPE_IMAGE_PATH = 4,
        //
        // Summary:
        //     Binary data applicable in field
        DATA_ENTRY_TYPE_BINARY = 5,
        //
        // Summary:
        //     Drop down list will be shown
        DATA_ENTRY_TYPE_DROP_DOWN_LIST = 6,
        //
        // Summary:
        //     Boolean data can be shown on field
        DATA_ENTRY_TYPE_BOOLEAN = 7,
        //
        // Summary:
        //     Barcode on text in the field
        DATA_ENTRY_TYPE_BARCODE = 8,
    }
}
