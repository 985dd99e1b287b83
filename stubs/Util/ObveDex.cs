// Stands in for the ObveDex compression library ("Compress"): GZip, with the string forms as Base64 of UTF-8 text.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace ObveDex
{
    public static class Compression
    {
        public static string Compress(string text)
        {
            return Convert.ToBase64String(Compress(Encoding.UTF8.GetBytes(text)));
        }

        public static byte[] Compress(byte[] data)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress))
                    gz.Write(data, 0, data.Length);
                return ms.ToArray();
            }
        }

        public static string DeCompress(string text)
        {
            using (MemoryStream input = new MemoryStream(Convert.FromBase64String(text)))
            using (GZipStream gz = new GZipStream(input, CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                gz.CopyTo(output);
                return Encoding.UTF8.GetString(output.ToArray());
            }
        }
    }
}
