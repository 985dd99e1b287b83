/*
 * Signs a PDF file with an X.509 certificate. SignHashed loads the input into memory, adds a
 * visible red signature box on page 1 and reserves a fixed-size placeholder for the signature. It
 * then reads the byte ranges around that placeholder and hands them to SignMsg, which returns a
 * detached CMS SignedData. Those bytes fill the placeholder before the result is written to
 * OutputFile. Any exception in SignHashed is reported as false instead of being thrown.
 */
using System;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Org.BouncyCastle.X509;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;

namespace EvveFen
{
    public class clsEvveFen
    {
        /// <summary>
        /// Sign PDF file
        /// </summary>
        /// <param name="card"></param>
        /// <param name="InputFile"></param>
        /// <param name="OutputFile"></param>
        /// <returns></returns>
        public static bool SignHashed(X509Certificate2 card, string InputFile, string OutputFile)
        {
            PdfSignatureAppearance sap = null;
            PdfDictionary dic = null;
            // Maps each signature dictionary key to the number of bytes reserved for its value
            // before the signature exists.
            System.util.NullValueDictionary<PdfName, int> exc = new System.util.NullValueDictionary<PdfName, int>();

            try
            {
                X509CertificateParser cp = new X509CertificateParser();
                // The chain holds only the signer's own certificate, converted to the Bouncy
                // Castle type that iText expects.
                Org.BouncyCastle.X509.X509Certificate[] chain = new Org.BouncyCastle.X509.X509Certificate[] { cp.ReadCertificate(card.RawData) };

                FileStream fI = new FileStream(InputFile, FileMode.OpenOrCreate, FileAccess.Read);
                Byte[] inputFile = new Byte[fI.Length];
                fI.Read(inputFile, 0, (int)fI.Length);
                fI.Close();
                PdfReader r = new PdfReader(inputFile);

                // The signed PDF is built in memory and written to OutputFile only once it is signed, so a
                // failed signing leaves OutputFile (which may be InputFile) as it was and holds no handle on it.
                MemoryStream fO = new MemoryStream();
                // Passing '\0' as the version keeps the input's PDF version.
                sap = PdfStamper.CreateSignature(r, fO, '\0').SignatureAppearance;
                sap.SignDate = DateTime.Now;

                // An IDENTITY_H font loaded from times.ttf in the application folder lets the
                // Vietnamese label text render; a missing font file throws and ends in false.
                iTextSharp.text.Font font = new iTextSharp.text.Font(BaseFont.CreateFont(System.Windows.Forms.Application.StartupPath + "\\times.ttf", BaseFont.IDENTITY_H, false));
                font.SetColor(255, 0, 0);
                sap.Layer2Font = font;
                // The label shows the certificate's CN and the current time.
                sap.Layer2Text = "Ký bởi: " + PdfPkcs7.GetSubjectFields(chain[0]).GetField("CN") + "\nKý ngày: " + string.Format("{0:d/M/yyyy HH:mm:ss}", DateTime.Now);
                sap.SetVisibleSignature(new Rectangle(30, 60, 400, 30), 1, null);
                sap.SetCrypto(null, chain, null, PdfSignatureAppearance.WincerSigned);

                PdfSignature pdfSignature = new PdfSignature(PdfName.AdobePpkms, PdfName.AdbePkcs7Detached);
                pdfSignature.Date = new PdfDate(sap.SignDate);
                pdfSignature.Name = "";
                if (null != sap.Reason)
                {
                    pdfSignature.Reason = sap.Reason;
                }
                if (null != sap.Location)
                {
                    pdfSignature.Location = sap.Location;
                }
                // This dictionary replaces the filter given to SetCrypto, so the file declares an
                // adbe.pkcs7.detached signature.
                sap.CryptoDictionary = pdfSignature;

                int contentEstimated = 4000;
                // Hex encoding doubles each byte, and the two extra bytes hold the angle brackets,
                // so 4000 bytes reserve 4000 × 2 + 2 = 8002 characters.
                exc[PdfName.Contents] = contentEstimated * 2 + 2;
                sap.PreClose(exc);

                // The signed byte range itself goes to the detached CMS, which digests it with SHA-256.
                MemoryStream range = new MemoryStream();

                // RangeStream yields the whole document except the reserved Contents value, which
                // is exactly what gets signed.
                Stream d = sap.RangeStream;

                int read = 0;
                byte[] buff = new byte[8192];
                while ((read = d.Read(buff, 0, buff.Length)) > 0)
                {
                    range.Write(buff, 0, read);

                }
                d.Close();

                byte[] pkcs7 = SignMsg(range.ToArray(), card, true);

                if (null != pkcs7)
                {
                    // The buffer keeps the reserved size and is zero-padded after the CMS bytes. A
                    // CMS longer than 4000 bytes makes Array.Copy throw, which returns false with
                    // nothing written.
                    byte[] outc = new byte[contentEstimated];
                    dic = new PdfDictionary();

                    Array.Copy(pkcs7, 0, outc, 0, pkcs7.Length);
                    dic.Put(PdfName.Contents, new PdfString(outc).SetHexWriting(true));

                    // Close fills the placeholder and finishes the PDF in fO. Only after that is
                    // the file written.
                    sap.Close(dic);
                    File.WriteAllBytes(OutputFile, fO.ToArray());

                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

        }

        public void ReadPDFFile()
        {
        }

        /// <summary>
        /// Builds a CMS SignedData over msg using signerCert, which must give access to a private
        /// key. Returns the DER encoding, or null if signing fails.
        /// </summary>
        public static byte[] SignMsg(byte[] msg, System.Security.Cryptography.X509Certificates.X509Certificate2 signerCert, bool detached)
        {
            ContentInfo contentInfo = new ContentInfo(msg);

            SignedCms signedCms = new SignedCms(contentInfo, detached);

            CmsSigner signer = new CmsSigner(signerCert);
            // Only the signer certificate is embedded, not its issuers.
            signer.IncludeOption = X509IncludeOption.EndCertOnly;
            // SHA-256, not SHA-1, for the digest of the signed content.
            signer.DigestAlgorithm = new Oid("2.16.840.1.101.3.4.2.1");

            try
            {
                // With silent set to false, the platform may show a prompt, such as a PIN request
                // for a smart card key.
                signedCms.ComputeSignature(signer, false);

                return signedCms.Encode();
            }
            catch
            {
                return null;
            }
        }
    }
}
