/*
 * Extends the inherited SMTP mail settings with a loader that unpacks a Dalladex blob into a
 * string, parses it as XML and hands the element named by the inherited XmlTag to the inherited
 * ReadXml, filling this object.
 */
using System;
using System.IO;
using System.Xml;
using SyneRa;
using Dalladex.Email;

namespace Dalladex.VeldaVio
{
    public class SmtpSettings : SmtpMail
    {
        /// <summary>
        ///     Returns a new Smtp Object from a Dalladex Blob of Bytes.
        /// </summary>
        /// <param name="bytes"></param>
        /// <returns></returns>
        public bool ReadClassFromByteArray(Byte[] bytes)
        {
            try
            {
                string sourceString;
                StringHelper.DalladexBlobToString(bytes, out sourceString);
                using (var reader = XmlReader.Create(new StringReader(sourceString)))
                {
                    reader.MoveToContent();
                    // Moves the reader onto the first descendant named by XmlTag, so ReadXml
                    // starts at that element.
                    reader.ReadToDescendant(XmlTag);
                    ReadXml(reader);
                    reader.Close();
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception from blob conversion, parsing or ReadXml comes back only as false.
                return false;
            }
        }
    }
}
