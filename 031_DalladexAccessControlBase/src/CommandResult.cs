using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using SyneRa;

namespace Dalladex.AccessControl.Base
{
    /// <summary>
    /// Holds the results of performing an Access Control system operation.
    /// </summary>
    [ComVisible(false)]
    public class CommandResult : DalladexBaseClass<CommandResult>
    {
        /// <summary>
        /// Gets or sets the command describing the current result.
        /// </summary>
        /// <value>The command.</value>
        public AcsCommands Command { get; set; }

        /// <summary>
        /// Gets or sets the command result code.
        /// </summary>
        /// <value>The result code.</value>
        public AcsCommandResultCodes ResultCode { get; set; }

        /// <summary>
        /// Gets or sets a detailed error message supporting the result.
        /// </summary>
        /// <value>The error message.</value>
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets a text value associated with a command result.
        /// </summary>
        /// <value>The result text.</value>
        public string ResultText { get; set; }

        /// <summary>
        /// Gets the database column updates.
        /// </summary>
        /// <value>The database column updates.</value>
        public DatabaseColumnUpdates DbColumnUpdates { get; private set; }

        /// <summary>
        ///   Constructor.
        /// </summary>
        public CommandResult() { Reset(); }

        /// <summary>
        ///   Get the Xml Tag associated with this class.
        /// </summary>
        public override string XmlTag { get { return "commandresult"; } }

        /// <summary>
        /// Sets values to default starting state.
        /// </summary>
        public void Reset()
        {
            // The defaults describe a failure, so a result that no command ever filled in reads as
            // UnknownError rather than success.
            Command = AcsCommands.Unknown;
            ResultCode = AcsCommandResultCodes.UnknownError;
            ErrorMessage = String.Empty;
            ResultText = String.Empty;

            // An existing collection is cleared in place, so code holding the DbColumnUpdates
            // reference sees it empty after Reset.
            if (DbColumnUpdates == null) { DbColumnUpdates = new DatabaseColumnUpdates(); }
            else { DbColumnUpdates.Clear(); }
        }

        /// <summary>
        /// Writes values to an XML summary string.
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // Enums are stored as integers and read back the same way, so renumbering AcsCommands
            // or AcsCommandResultCodes changes what saved results mean.
            xmlClassWriter.WriteString("command", ((int)Command).ToString());
            xmlClassWriter.WriteString("resultcode", ((int)ResultCode).ToString());
            xmlClassWriter.WriteString("errormessage", ErrorMessage);
            xmlClassWriter.WriteString("resulttext", ResultText);
            DbColumnUpdates.WriteXml(xmlClassWriter);
        }

        /// <summary>
        /// Read an element from our XML data.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="currentElement">A string representation of the Xml currentElement.</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            if (currentElement == DbColumnUpdates.XmlTag) //Read in dbcolumnupdate
            {
                // A fresh collection replaces the current one, so entries added before reading are
                // dropped.
                DbColumnUpdates = new DatabaseColumnUpdates();
                DbColumnUpdates.ReadXml(reader);
                return;
            }

            switch (currentElement)
            {
                case "command":
                    // Non-numeric text throws FormatException. A number outside the enum is
                    // accepted as is.
                    Command = (AcsCommands)Convert.ToInt32(reader.ReadString());
                    break;

                case "resultcode":
                    ResultCode = (AcsCommandResultCodes)Convert.ToInt32(reader.ReadString());
                    break;

                case "errormessage":
                    ErrorMessage = reader.ReadString();
                    break;

                case "resulttext":
                    ResultText = reader.ReadString();
                    break;
            }
        }

        /// <summary>
        /// Gets the xml messages returned by the connectors, if any.
        /// </summary>
        /// <returns>A string containing the xml result.</returns>
        public string GetResultXml()
        {
            string resultXml;

            Stream stream = new MemoryStream();

            using (var xmlWriter = new XmlTextWriter(stream, Encoding.UTF8))
            {
                xmlWriter.Formatting = Formatting.Indented;
                WriteXml(xmlWriter);
                // Flush pushes buffered output into the stream. The stream must then be rewound,
                // or reading would return an empty string.
                xmlWriter.Flush();
                stream.Position = 0;

                // StreamReader detects the UTF-8 byte order mark that Encoding.UTF8 writes and
                // leaves it out of the string.
                using (var reader = new StreamReader(stream))
                { resultXml = reader.ReadToEnd(); }

                xmlWriter.Close();
            }

            return resultXml;
        }
    }
}
