using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Valsavio.Compression
{
    public class Compression
    {
        /// <summary>
        /// GZips the UTF-8 bytes of data and returns them as Base64 text.
        /// </summary>
        public static string Compress(string data)
        {
            string result = "";

            // Our encoder. Suppress byte-order-marker (BOM)
            UTF8Encoding utf8NoBom = new UTF8Encoding(false);
            byte[] bytes = utf8NoBom.GetBytes(data);

            using (MemoryStream memory = new MemoryStream())
            {
                // The zip stream must be disposed before ToArray so the GZip trailer reaches memory.
                using (GZipStream zip = new GZipStream(memory, CompressionMode.Compress))
                {
                    zip.Write(bytes, 0, bytes.Length);
                }

                result = Convert.ToBase64String(memory.ToArray());
            }

            return result;
        }

        /// <summary>
        /// The exact inverse of Compress.
        /// </summary>
        public static string Decompress(string data)
        {
            string result = "";
            UTF8Encoding utf8NoBom = new UTF8Encoding(false);

            using (MemoryStream input = new MemoryStream(Convert.FromBase64String(data)))
            using (GZipStream zip = new GZipStream(input, CompressionMode.Decompress))
            using (MemoryStream memory = new MemoryStream())
            {
                zip.CopyTo(memory);
                result = utf8NoBom.GetString(memory.ToArray());
            }

            return result;
        }
    }
}
