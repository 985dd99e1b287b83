/*
 * Tests clsEvveFen.SignHashed on a one-page PDF made with iTextSharp, using a self-signed RSA
 * certificate made with BouncyCastle and loaded into X509Certificate2 through an in-memory PKCS#12
 * store. The success test reopens the output and rebuilds the bytes that the signature's ByteRange
 * covers. It then checks the detached CMS in Contents against those bytes and the certificate. The
 * failure test signs a file onto itself with a certificate that has no private key. It expects
 * false, an unchanged file and no handle left open. Both tests first call ProgramFolder.Ensure so
 * the program's run-time files sit beside Application.StartupPath.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using iTextSharp.text.pdf;
using Xunit;

namespace ETASIgn.Tests
{
    public class EvveFenTests
    {
        /// <summary>
        /// Issuer and subject are the same name, so the 2048-bit key signs its own certificate.
        /// Validity starts a day back, so the certificate is already valid when it is used straight
        /// away.
        /// </summary>
        internal static X509Certificate2 MakeCertificate(string subject)
        {
            var random = new Org.BouncyCastle.Security.SecureRandom();
            var keyGen = new Org.BouncyCastle.Crypto.Generators.RsaKeyPairGenerator();
            keyGen.Init(new Org.BouncyCastle.Crypto.KeyGenerationParameters(random, 2048));
            var keys = keyGen.GenerateKeyPair();
            var gen = new Org.BouncyCastle.X509.X509V3CertificateGenerator();
            var name = new Org.BouncyCastle.Asn1.X509.X509Name(subject);
            gen.SetSerialNumber(Org.BouncyCastle.Math.BigInteger.ValueOf(DateTime.Now.Ticks));
            gen.SetIssuerDN(name);
            gen.SetSubjectDN(name);
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            gen.SetNotAfter(DateTime.UtcNow.AddYears(1));
            gen.SetPublicKey(keys.Public);
            var bcCert = gen.Generate(new Org.BouncyCastle.Crypto.Operators.Asn1SignatureFactory("SHA256WITHRSA", keys.Private, random));
            var store = new Org.BouncyCastle.Pkcs.Pkcs12StoreBuilder().Build();
            var entry = new Org.BouncyCastle.Pkcs.X509CertificateEntry(bcCert);
            // Storing the private key with the certificate as its one-element chain is what gives
            // the loaded X509Certificate2 a private key to sign with.
            store.SetKeyEntry("key", new Org.BouncyCastle.Pkcs.AsymmetricKeyEntry(keys.Private), new[] { entry });
            var pfx = new MemoryStream();
            store.Save(pfx, "p".ToCharArray(), random);
            // "p" is the password the store was saved with just above, and Exportable leaves the
            // loaded key exportable.
            return new X509Certificate2(pfx.ToArray(), "p", X509KeyStorageFlags.Exportable);
        }

        /// <summary>
        /// Creates or overwrites the file at path and returns the same path, so a caller can make
        /// and name a PDF in one expression. Closing the document while the stream is still open
        /// lets iTextSharp finish the file.
        /// </summary>
        internal static string MakePdf(string path)
        {
            var doc = new iTextSharp.text.Document();
            using (var fs = new FileStream(path, FileMode.Create))
            {
                PdfWriter.GetInstance(doc, fs);
                doc.Open();
                doc.Add(new iTextSharp.text.Paragraph("To khai thue"));
                doc.Close();
            }
            return path;
        }

        [Fact]
        public void SignHashed_writes_a_signature_that_verifies_against_the_certificate()
        {
            ProgramFolder.Ensure();
            var cert = MakeCertificate("CN=Cong ty A, UID=MST:0100000001");
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string input = MakePdf(Path.Combine(dir, "in.pdf"));
            string output = Path.Combine(dir, "out.pdf");

            Assert.True(EvveFen.clsEvveFen.SignHashed(cert, input, output));

            var reader = new PdfReader(output);
            var fields = reader.AcroFields;
            var names = fields.GetSignatureNames();
            Assert.Single(names);
            var sigDict = fields.GetSignatureDictionary((string)names[0]);
            byte[] contents = sigDict.GetAsString(PdfName.Contents).GetOriginalBytes();
            // ByteRange holds offset/length pairs that cover the whole file except the Contents
            // string. For [0 a b c], the loop below copies bytes 0..a-1 and then b..b+c-1, which
            // is exactly what was signed.
            var range = sigDict.GetAsArray(PdfName.Byterange);
            byte[] all = File.ReadAllBytes(output);
            var signedBytes = new MemoryStream();
            for (int i = 0; i < range.Size; i += 2)
                signedBytes.Write(all, range.GetAsNumber(i).IntValue, range.GetAsNumber(i + 1).IntValue);
            Assert.Equal(PdfName.AdbePkcs7Detached, sigDict.GetAsName(PdfName.Subfilter));

            // A detached CMS over the signed byte range, digested with SHA-256.
            var cms = new SignedCms(new ContentInfo(signedBytes.ToArray()), true);
            // Contents is padded with zeros up to its reserved size, so TrimDer cuts it to the
            // length in its DER header before SignedCms decodes it.
            cms.Decode(TrimDer(contents));
            // With verifySignatureOnly set to true, only the signature and digest over the
            // detached content are checked, not the chain of this self-signed certificate.
            cms.CheckSignature(new X509Certificate2Collection(cert), true);
            Assert.Equal(cert.Thumbprint, cms.SignerInfos[0].Certificate.Thumbprint);
            Assert.Equal("2.16.840.1.101.3.4.2.1", cms.SignerInfos[0].DigestAlgorithm.Value);
        }

        // Signing in place that cannot finish (here the certificate has no private key) leaves the PDF as it was, and free.
        [Fact]
        public void SignHashed_that_fails_leaves_the_file_as_it_was()
        {
            ProgramFolder.Ensure();
            // Rebuilding the certificate from RawData keeps only the public part, so SignHashed
            // has no key to sign with.
            var cert = new X509Certificate2(MakeCertificate("CN=Cong ty A, UID=MST:0100000001").RawData);
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string pdf = MakePdf(Path.Combine(dir, "in.pdf"));
            byte[] before = File.ReadAllBytes(pdf);

            // Input and output are the same path, so the call must leave the original bytes in
            // place when it gives up.
            Assert.False(EvveFen.clsEvveFen.SignHashed(cert, pdf, pdf));

            // Opening with FileShare.None throws if any handle to the file is still open, which
            // shows the failed call released it.
            using (new FileStream(pdf, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            Assert.Equal(before, File.ReadAllBytes(pdf));
        }

        /// <summary>
        /// Byte 1 is either the length itself (below 0x80) or 0x80 plus the count of big-endian
        /// length bytes that follow. For 30 82 05 1A, lenBytes is 2 and len is 0x051A = 1306, so 2
        /// + 2 + 1306 = 1310 bytes are kept.
        /// </summary>
        static byte[] TrimDer(byte[] padded)
        {
            int lenBytes = (padded[1] & 0x80) == 0 ? 0 : padded[1] & 0x7f;
            int len = lenBytes == 0 ? padded[1] : 0;
            for (int i = 0; i < lenBytes; i++) len = (len << 8) | padded[2 + i];
            byte[] der = new byte[2 + lenBytes + len];
            Array.Copy(padded, der, der.Length);
            return der;
        }
    }
}
