using System.IO;
using System.Text;

namespace Dalladex.AccessControl.Brivo
{
    // StringWriter that reports the given encoding,
    // so xml written through it carries that encoding in its header
    public class StringWriterWithEncoding : StringWriter
    {
        /// <summary>
        /// Needed because StringWriter otherwise reports UTF-16 whatever the text is later saved
        /// as.
        /// </summary>
        private readonly Encoding _encoding;
        public StringWriterWithEncoding(Encoding encoding)
        {
            _encoding = encoding;
        }

        public override Encoding Encoding { get { return _encoding; }}
    }
}
