/*
 * StringWriter whose Encoding property returns the encoding given to the constructor instead of
 * the base class's UTF-16 default, while the text itself is still held in memory.
 */
using System.IO;

namespace Dalladex.BrivoConnector
{
    public class StringWriterWithEncoding : StringWriter
    {
        public StringWriterWithEncoding(System.Text.Encoding encoding)
        {
            this._encoding = encoding;
        }

        public override System.Text.Encoding Encoding
        {
            get
            {
                return this._encoding;
            }
        }

        private System.Text.Encoding _encoding;
    }
}
