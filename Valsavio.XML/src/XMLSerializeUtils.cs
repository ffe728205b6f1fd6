/*
 * Converts objects of type T to and from XML strings with XmlSerializer, optionally passing the
 * text through Compression.Compression. Serializing writes through a UTF-8 writer into a
 * MemoryStream and decodes the bytes into a string. Deserializing first asks CanDeserialize,
 * through a separate XmlTextReader with no resolver, whether the root element fits T, and only
 * then deserializes from a StringReader over the same text. The compressed pair adds Compress
 * after serializing and Decompress before deserializing, and every exception is rethrown.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Valsavio.Compression;

namespace Valsavio.XML
{

    public class XMLSerializeUtils
    {
        /// <summary>
        /// Returns default(T), which is null for reference types, when data is "" or when
        /// CanDeserialize rejects the root element, e.g. "&lt;Invoice/&gt;" for a type mapped to
        /// "Order". A null string is not equal to "", so it reaches the StringReader constructor,
        /// which throws.
        /// </summary>
        public static T DeserializeFromXML<T>(string data)
        {
            T obj = default(T);
            try
            {
                if (data != "")
                {
                    XmlSerializer xmlSer = new XmlSerializer(typeof(T));
                    TextReader reader = new StringReader(data);

                    using (XmlTextReader xmlReader = new XmlTextReader(new StringReader(data)))
                    {
                        xmlReader.XmlResolver = null;
                        if (xmlSer.CanDeserialize(xmlReader))
                        {
                            obj = (T)xmlSer.Deserialize(reader);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            return obj;
        }

        public static string SerializeToXML<T>(T obj)
        {
            string xmlStr = "";
            try
            {
                XmlSerializer xmlSer = new XmlSerializer(typeof(T));

                // Our encoder. Suppress byte-order-marker (BOM)
                UTF8Encoding utf8NoBom = new UTF8Encoding(false);

                // Without the false flag the writer would emit the preamble bytes first, and
                // GetString would keep them as a leading U+FEFF character in the returned string.
                using (MemoryStream memory = new MemoryStream())
                {
                    // The writer is disposed before the bytes are read, which flushes its buffer
                    // into memory; ToArray still returns the contents after that disposal closes
                    // the stream.
                    using (StreamWriter writer = new StreamWriter(memory, utf8NoBom))
                    {
                        xmlSer.Serialize(writer, obj);
                        writer.BaseStream.Position = 0;
                    }

                    // Pull the string
                    xmlStr = utf8NoBom.GetString(memory.ToArray());
                }
            }
            catch (Exception)
            {
                throw;
            }

            return xmlStr;
        }

        public static T DeserializeFromXMLCompressed<T>(string data)
        {
            T obj = default(T);
            try
            {
                if (data != "")
                {
                    // The decompressed text replaces data, so the StringReader and the
                    // CanDeserialize check both see the decompressed XML.
                    data = Compression.Compression.Decompress(data);

                    XmlSerializer xmlSer = new XmlSerializer(typeof(T));
                    TextReader reader = new StringReader(data);

                    using (XmlTextReader xmlReader = new XmlTextReader(new StringReader(data)))
                    {
                        xmlReader.XmlResolver = null;
                        if (xmlSer.CanDeserialize(xmlReader))
                        {
                            obj = (T)xmlSer.Deserialize(reader);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }

            return obj;
        }

        public static string SerializeToXMLCompressed<T>(T obj)
        {
            string xmlStr = "";
            try
            {
                XmlSerializer xmlSer = new XmlSerializer(typeof(T));

                // Our encoder. Suppress byte-order-marker (BOM)
                UTF8Encoding utf8NoBom = new UTF8Encoding(false);

                using (MemoryStream memory = new MemoryStream())
                {
                    using (StreamWriter writer = new StreamWriter(memory, utf8NoBom))
                    {
                        xmlSer.Serialize(writer, obj);

                        writer.BaseStream.Position = 0;
                    }

                    // Pull the string
                    xmlStr = utf8NoBom.GetString(memory.ToArray());
                    // Compression is applied to the finished XML string, so only
                    // DeserializeFromXMLCompressed reverses this output.
                    xmlStr = Compression.Compression.Compress(xmlStr);
                }
            }
            catch (Exception)
            {
                throw;
            }

            return xmlStr;
        }

    } // End public class XMLSerializeUtils
} // End namespcae
