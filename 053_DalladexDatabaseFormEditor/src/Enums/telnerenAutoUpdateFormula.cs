namespace Dalladex.Database.FormEditor.Enums
{
    /// <summary>
    /// Auto update options
    /// </summary>
    public enum telnerenAutoUpdateFormula
    {
        //
        // Summary:
        //     No auto update computation is performed
        TELNEREN_AUF_NONE,
        //
        // Summary:
        //     Removes binary object from the specified FFI_BINARY field
        TELNEREN_AUF_REMOVE_BINARY_OBJECT,
        //
        // Summary:
        //     Sets the specified FFI_BOOLEAN to boolean true
        TELNEREN_AUF_SET_BOOLEAN_VALUE_TRUE,
        //
        // Summary:
        //     Sets the specified FFI_BOOLEAN to boolean false
        TELNEREN_AUF_SET_BOOLEAN_VALUE_FALSE,
        //
        // Summary:
        //     Replaces the text in the specified FFI_TEXT field with the text specified
        TELNEREN_AUF_REPLACE_TEXT,
        //
        // Summary:
        //     Appends the text to the specified FFI_TEXT field
        TELNEREN_AUF_APPEND_TEXT,
        //
        // Summary:
        //     Removes the text completely from the specified FFI_TEXT
        TELNEREN_AUF_REMOVE_TEXT,
        //
        // Summary:
        //     Replaces the number specified in the formula in the specified numeric field,
        //     it may FDB_INT, FDB_FLOAT, FDB_CURRENCY or FDB_DATETIME fields
        TELNEREN_AUF_REPLACE_NUMBER,
        //
        // Summary:
        //     Increments the number specified in the formula in the specified numeric field,
        //     it may FDB_INT, FDB_FLOAT, FDB_CURRENCY or FDB_DATETIME fields
        TELNEREN_AUF_INCREMENT_NUMBER,
        //
        // Summary:
        //     Removes the number from the specified FFI_NUMERIC field
        TELNEREN_AUF_REMOVE_NUMBER,
        //
        // Summary:
        //     Replaces the date specified in the specified field
        TELNEREN_AUF_SPECIFIC_DATE,
        //
        // Summary:
        //     Adds the fixed point time to the current system date and updates the date field
        TELNEREN_AUF_CURRENT_DATE_PLUS_FIXED_TIME,
        //
        // Summary:
        //     Add the number of days specified in the formula to the current system data and
        //     date field
        TELNEREN_AUF_CURRENT_DATE_PLUS_DAYS,
        //
        // Summary:
        //     Add the number of hours specified in the formula to the current system date and
        //     date field
        TELNEREN_AUF_CURRENT_TIME_PLUS_HOURS,
        /// <summary>
        /// This member is 14 by position, as no formula here sets a value. Each member takes the
        /// next number, so TELNEREN_AUF_TIMESTAMP is 25 and TELNEREN_AUF_COUNT is 26, the number of formulas
        /// including TELNEREN_AUF_NONE. A formula added anywhere but just before TELNEREN_AUF_COUNT renumbers
        /// every member after it. Any formula kept as a number would then name a different one.
        /// </summary>
        TELNEREN_AUF_SPECIFIC_VALUE,
        //
        // Summary:
        //     Replaces the specified FFI_GEO_LOCATION field current value with the current
        //     location
        TELNEREN_AUF_CURRENT_LOCATION,
        //
        // Summary:
        //     Replaces the specified FFI_USER field with the current user's name
        TELNEREN_AUF_CURRENT_USER,
        //
        // Summary:
        //     Removes the date completely from the specified date field
        TELNEREN_AUF_REMOVE_DATE,
        //
        // Summary:
        //     Decrements the number specified in the formula in the specified numeric field,
        //     it may FDB_INT, FDB_FLOAT, FDB_CURRENCY or FDB_DATETIME fields
        TELNEREN_AUF_DECREMENT_NUMBER,
        //
        // Summary:
        //     Subtracts the number of days specified in the formula from the current system
        //     date and date field
        TELNEREN_AUF_CURRENT_DATE_MINUS_DAYS,
        //
        // Summary:
        //     Subtracts the number of hours specified in the formula from the current system
        //     date and date field
        TELNEREN_AUF_CURRENT_TIME_MINUS_HOURS,
        //
        // Summary:
        //     Updates the specified date field with current system date
        TELNEREN_AUF_CURRENT_DATE,
        //
        // Summary:
        //     Updates the specified date time field with current system date time
        TELNEREN_AUF_CURRENT_DATE_TIME,
        //
        // Summary:
        //     Adds the number of minutes specified in the formula to the current system date
        //     and date field
        TELNEREN_AUF_CURRENT_TIME_PLUS_MINUTES,
        //
        // Summary:
        //     Subtracts the number of minutes specified in the formula from the current system
        //     date and date field
        TELNEREN_AUF_CURRENT_TIME_MINUS_MINUTES,
        //
        // Summary:
        //     Updates the specified FFI_TIME_STAMP field with the current system date time
        TELNEREN_AUF_TIMESTAMP,
        //
        // Summary:
        //     Numeber of formulas avaialble
        TELNEREN_AUF_COUNT,
    }
}
