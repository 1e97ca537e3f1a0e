/*
 * Builds XmlDocument and XPathDocument objects from XML text. When the first 80 characters mention
 * utf-8 or utf-16, the text is encoded to bytes of that encoding and loaded from a stream, so the
 * bytes agree with the declared encoding; otherwise the string is parsed directly. Every loader
 * sets XmlResolver to null, so external references are not resolved.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace Diag.Lib
{
    public class XmlDoc
    {
        public static XmlDocument CreateXmlDocument(string xml)
        {
            var doc = new XmlDocument { XmlResolver = null };
            // UTF-8 is tested first, so text naming both encodings in its first 80 characters
            // loads as UTF-8.
            if (IsUtf8(xml))
            {
                doc.Load(CreateUtf8MemoryStream(xml));
            }
            else if (IsUtf16(xml))
            {
                doc.Load(CreateUtf16MemoryStream(xml));
            }
            else
            {
                doc.LoadXml(xml);
            }
            return doc;
        }

        public static XmlDocument CreateXmlDocument(string xml, bool IsUnicode)
        {
            var doc = new XmlDocument { XmlResolver = null };
            // Here the flag alone picks the byte encoding: false gives UTF-8 bytes and true gives
            // UTF-16 bytes.
            if (false == IsUnicode)
            {
                doc.Load(CreateUtf8MemoryStream(xml));
            }
            else if (IsUnicode)
            {
                doc.Load(CreateUtf16MemoryStream(xml));
            }
            else
            {
                doc.LoadXml(xml);
            }
            return doc;
        }

        public static XPathDocument CreateXPathDocument(string xml)
        {
            if (IsUtf8(xml))
            {
                return new XPathDocument(XmlReader.Create(CreateUtf8MemoryStream(xml), CreateReaderSettings()));
            }
            else if (IsUtf16(xml))
            {
                return new XPathDocument(XmlReader.Create(CreateUtf16MemoryStream(xml), CreateReaderSettings()));
            }
            else
            {
                return new XPathDocument(XmlReader.Create(new StringReader(xml), CreateReaderSettings()));
            }
        }

        static XmlReaderSettings CreateReaderSettings()
        {
            // DTDs are parsed, but with no resolver an external DTD or entity is not loaded.
            return new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
        }

        static bool IsUtf8(string xml)
        {
            if (String.IsNullOrEmpty(xml)) return false;
            int length = (xml.Length < 80 ? xml.Length : 80);
            // Case-insensitive: encoding="UTF-8" in the prolog lowers to utf-8 and matches;
            // strings shorter than 80 are searched whole, and null or empty returns false.
            return xml.Substring(0, length).ToLower().Contains("utf-8");
        }

        static bool IsUtf16(string xml)
        {
            if (String.IsNullOrEmpty(xml)) return false;
            int length = (xml.Length < 80 ? xml.Length : 80);
            return xml.Substring(0, length).ToLower().Contains("utf-16");
        }

        static MemoryStream CreateUtf8MemoryStream(string xml)
        {
            MemoryStream stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml));
            stream.Flush();
            stream.Position = 0; //reset position
            return stream;
        }

        static MemoryStream CreateUtf16MemoryStream(string xml)
        {
            // Encoding.Unicode is UTF-16 little-endian, and GetBytes writes no byte order mark.
            MemoryStream stream = new MemoryStream(System.Text.Encoding.Unicode.GetBytes(xml));
            stream.Flush();
            stream.Position = 0; //reset position
            return stream;
        }
    }
}
