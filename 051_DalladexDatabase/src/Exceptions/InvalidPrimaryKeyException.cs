namespace Dalladex.Database.Exceptions {
    using System;

    /// <summary>
    /// Exception to indicate that a primary key value is invalid.
    /// </summary>
    public class InvalidPrimaryKeyException : Exception {
        /// <summary>
        /// Default exception message.
        /// </summary>
        private const string DefaultMessage = "Primary key is invalid.";

        /// <summary>
        /// Initializes a new instance of <see cref="InvalidPrimaryKeyException"/> with a default message.
        /// </summary>
        public InvalidPrimaryKeyException() : base(DefaultMessage) { }

        /// <summary>
        /// Initializes a new instance of <see cref="InvalidPrimaryKeyException"/> with a custom message.
        /// </summary>
        /// <param name="message">Custom exception message.</param>
        public InvalidPrimaryKeyException(string message) : base(message ?? DefaultMessage) { }

        /// <summary>
        /// Initializes a new instance of <see cref="InvalidPrimaryKeyException"/> with a custom message and inner exception.
        /// </summary>
        /// <param name="message">Custom exception message.</param>
        /// <param name="innerException">Inner exception that caused this exception.</param>
        public InvalidPrimaryKeyException(string message, Exception innerException)
            : base(message, innerException) { }

        /// <summary>
        /// Initializes a new instance of <see cref="InvalidPrimaryKeyException"/> with an inner exception.
        /// </summary>
        /// <param name="innerException">Inner exception that caused this exception.</param>
        public InvalidPrimaryKeyException(Exception innerException)
            : base(DefaultMessage, innerException) { }
    }
}
