/*
 * Signals that record lookup found repeated unique record identifier values, carrying a fixed
 * default message when none is given.
 */
using System;

namespace Dalladex.CustomerData.Exceptions
{
    public class RecordLookupFieldValuesNotUniqueException : Exception
    {
        private const string DefaultMessage = "Record Lookup: 'Unique Record Identifier Field' values are not unique.";

        public RecordLookupFieldValuesNotUniqueException() : base(DefaultMessage)
        { }
        /// <summary>
        /// A null message is replaced by the default one.
        /// </summary>
        public RecordLookupFieldValuesNotUniqueException(string message) : base(message ?? DefaultMessage)
        { }
        public RecordLookupFieldValuesNotUniqueException(string message, Exception innerException) : base(message, innerException)
        { }
        public RecordLookupFieldValuesNotUniqueException(Exception innerException) : base(DefaultMessage, innerException)
        { }
    }
}
