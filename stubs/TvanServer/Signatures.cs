// Part of the TVAN stand-in (see Program.cs): checks the signature of a filed document – XML (enveloped ds:Signature
// with its certificate in KeyInfo), PDF (/ByteRange + PKCS#7) and Office packages (_xmlsignatures part).
using System;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

namespace TvanServer
{
    static class Signatures
    {
        // null when the document is signed and every signature verifies; otherwise the reason.
        public static string Check(string fileType, byte[] file, out X509Certificate2 signer)
        {
            signer = null;
            try
            {
                if (fileType == "0") return Pdf(file, out signer);
                if (fileType == "1" || fileType == "2") return Package(file, out signer);
                return Xml(file, out signer);
            }
            catch (Exception ex)
            {
                return "Không kiểm tra được chữ ký số: " + ex.Message;
            }
        }

        public static bool HasXmlSignature(byte[] file)
        {
            return Encoding.UTF8.GetString(file).Contains(SignedXml.XmlDsigNamespaceUrl);
        }

        static string Xml(byte[] file, out X509Certificate2 signer)
        {
            signer = null;
            XmlDocument doc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
            doc.Load(new MemoryStream(file));
            return VerifyXml(doc, out signer);
        }

        static string VerifyXml(XmlDocument doc, out X509Certificate2 signer)
        {
            signer = null;
            XmlNodeList sigs = doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl);
            if (sigs.Count == 0) return "Tệp chưa được ký số";
            foreach (XmlElement sig in sigs)
            {
                SignedXml sx = new SignedXml(doc);
                sx.LoadXml(sig);
                foreach (KeyInfoClause c in sx.KeyInfo)
                    if (c is KeyInfoX509Data && ((KeyInfoX509Data)c).Certificates.Count > 0)
                        signer = new X509Certificate2((X509Certificate)((KeyInfoX509Data)c).Certificates[0]);
                bool ok = signer != null ? sx.CheckSignature(signer, true) : sx.CheckSignature();
                if (!ok) return "Chữ ký số không hợp lệ (nội dung đã bị thay đổi sau khi ký)";
            }
            return null;
        }

        static string Pdf(byte[] file, out X509Certificate2 signer)
        {
            signer = null;
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(file);
            MatchCollection ranges = Regex.Matches(text, @"/ByteRange\s*\[\s*(\d+)\s+(\d+)\s+(\d+)\s+(\d+)\s*\]");
            if (ranges.Count == 0) return "Tệp PDF chưa được ký số";
            foreach (Match r in ranges)
            {
                int a = int.Parse(r.Groups[1].Value), b = int.Parse(r.Groups[2].Value);
                int c = int.Parse(r.Groups[3].Value), d = int.Parse(r.Groups[4].Value);
                byte[] data = new byte[b + d];
                Buffer.BlockCopy(file, a, data, 0, b);
                Buffer.BlockCopy(file, c, data, b, d);
                string hex = text.Substring(a + b, c - a - b).Trim().TrimStart('<').TrimEnd('>');
                byte[] der = new byte[hex.Length / 2];
                for (int i = 0; i < der.Length; i++) der[i] = Convert.ToByte(hex.Substring(2 * i, 2), 16);
                der = TrimDer(der);
                SignedCms cms = new SignedCms();
                cms.Decode(der);
                if (cms.ContentInfo.Content.Length > 0)
                {
                    cms.CheckSignature(true);
                    byte[] sha1;
                    using (SHA1 h = SHA1.Create()) sha1 = h.ComputeHash(data);
                    if (Convert.ToBase64String(sha1) != Convert.ToBase64String(cms.ContentInfo.Content))
                        return "Chữ ký số không hợp lệ (nội dung PDF đã bị thay đổi sau khi ký)";
                }
                else
                {
                    cms = new SignedCms(new ContentInfo(data), true);
                    cms.Decode(der);
                    cms.CheckSignature(true);
                }
                signer = cms.SignerInfos[0].Certificate;
            }
            return null;
        }

        static byte[] TrimDer(byte[] der)
        {
            int len = der[1], head = 2;
            if ((len & 0x80) != 0)
            {
                int n = len & 0x7f;
                len = 0;
                for (int i = 0; i < n; i++) len = (len << 8) | der[2 + i];
                head += n;
            }
            byte[] r = new byte[head + len];
            Buffer.BlockCopy(der, 0, r, 0, r.Length);
            return r;
        }

        static string Package(byte[] file, out X509Certificate2 signer)
        {
            signer = null;
            using (ZipArchive zip = new ZipArchive(new MemoryStream(file), ZipArchiveMode.Read))
            {
                bool found = false;
                foreach (ZipArchiveEntry e in zip.Entries)
                {
                    if (!e.FullName.StartsWith("_xmlsignatures/", StringComparison.OrdinalIgnoreCase) || !e.Name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase)) continue;
                    found = true;
                    XmlDocument doc = new XmlDocument { PreserveWhitespace = true, XmlResolver = null };
                    using (Stream s = e.Open()) doc.Load(s);
                    string err = VerifyXml(doc, out signer);
                    if (err != null) return err;
                    XmlNamespaceManager nm = new XmlNamespaceManager(doc.NameTable);
                    nm.AddNamespace("ds", SignedXml.XmlDsigNamespaceUrl);
                    // Parts listed in the manifest without transforms must still have the digest that was signed.
                    foreach (XmlElement rf in doc.SelectNodes("//ds:Manifest/ds:Reference[not(ds:Transforms)]", nm))
                    {
                        string uri = rf.GetAttribute("URI");
                        int q = uri.IndexOf('?');
                        ZipArchiveEntry part = zip.GetEntry(Uri.UnescapeDataString((q < 0 ? uri : uri.Substring(0, q)).TrimStart('/')));
                        if (part == null) return "Chữ ký số không hợp lệ (thiếu phần " + uri + ")";
                        string alg = ((XmlElement)rf.SelectSingleNode("ds:DigestMethod", nm)).GetAttribute("Algorithm");
                        HashAlgorithm h = alg.EndsWith("sha256") ? SHA256.Create() : alg.EndsWith("sha512") ? (HashAlgorithm)SHA512.Create() : SHA1.Create();
                        byte[] digest;
                        using (Stream s = part.Open()) digest = h.ComputeHash(s);
                        if (Convert.ToBase64String(digest) != rf.SelectSingleNode("ds:DigestValue", nm).InnerText.Trim())
                            return "Chữ ký số không hợp lệ (nội dung đã bị thay đổi sau khi ký)";
                    }
                }
                return found ? null : "Tệp chưa được ký số";
            }
        }
    }
}
