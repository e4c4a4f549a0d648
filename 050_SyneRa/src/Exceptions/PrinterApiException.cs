/*
 * Carries a printer-related failure message with optional details: each public constructor passes
 * the message to the base Exception and also keeps it in the message field, then attaches the
 * printer name, the command and the error code under fixed keys through AddExtendedProperty.
 */
using System;

namespace SyneRa.Exceptions {
    public class PrinterApiException : Exception
    {
        #region Properties
        protected string message;
        /// <summary>
        /// Declared without override, so this hides Exception.Message; code that reads Message
        /// through an Exception reference gets the constructor's text, not a value assigned here
        /// later.
        /// </summary>
        public string Message
        {
            get
            {
                return message;
            }
            set
            {
                message = value;
            }

        }
        #endregion

        #region Constructor
        protected PrinterApiException()
        { }

        public PrinterApiException(string message)
          : base(message)
        {
            this.message = message;
        }

        public PrinterApiException(string message, string printerName, int errorCode)
            : base(message)
        {
            this.message = message;
            this.AddExtendedProperty("printerName", printerName);
            // The error code is stored as text, so -5 is recorded as "-5".
            this.AddExtendedProperty("errorCode", errorCode.ToString());
        }

        public PrinterApiException(string message, string printerName, string command)
            : base(message)
        {
            this.message = message;
            this.AddExtendedProperty("printerName", printerName);
            this.AddExtendedProperty("command", command);
        }

        public PrinterApiException(string message, string printerName, string command, int errorCode)
            : base(message)
        {
            this.message = message;
            this.AddExtendedProperty("printerName", printerName);
            this.AddExtendedProperty("command", command);
            this.AddExtendedProperty("errorCode", errorCode.ToString());
        }
        #endregion
    }
}
