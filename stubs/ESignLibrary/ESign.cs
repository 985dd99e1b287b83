// Stands in for the outside signing library ESignLibrary (class ESign): finds certificates in the current user's
// "My" store (the stand-in for the USB signing token), lets the user pick one, and signs PDF files (through
// EvveFen), XML files (enveloped XML-DSig) and Office packages (a package signature part) with it.
using System;
using System.IO;
using System.IO.Packaging;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Xml;
using System.Windows.Forms;
using System.Xml;
using DataObject = System.Security.Cryptography.Xml.DataObject;

namespace ESignLibrary
{
    public static class ESign
    {
        public static DateTime currentDateTime = DateTime.Now;
        public static bool KyGiaLap;

        const string RelationshipsContentType = "application/vnd.openxmlformats-package.relationships+xml";
        const string OriginRelationship = "http://schemas.openxmlformats.org/package/2006/relationships/digital-signature/origin";
        const string SignatureRelationship = "http://schemas.openxmlformats.org/package/2006/relationships/digital-signature/signature";

        static X509Certificate2Collection StoreCertificates(StoreLocation location, StoreName name)
        {
            X509Store store = new X509Store(name, location);
            store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
            try { return new X509Certificate2Collection(store.Certificates); }
            finally { store.Close(); }
        }

        public static int NumberOfWindowCertificate()
        {
            try { return StoreCertificates(StoreLocation.CurrentUser, StoreName.My).Count; }
            catch (CryptographicException) { return 0; }
        }

        public static X509Certificate2 FindCertificate(StoreLocation location, StoreName name, X509FindType findType, string value)
        {
            try
            {
                X509Certificate2Collection found = StoreCertificates(location, name).Find(findType, value, false);
                return found.Count > 0 ? found[0] : null;
            }
            catch (CryptographicException) { return null; }
        }

        public static X509Certificate2 GetCertificate(IntPtr hwndOwner, string title, string message)
        {
            X509Certificate2Collection certificates;
            try { certificates = StoreCertificates(StoreLocation.CurrentUser, StoreName.My); }
            catch (CryptographicException) { certificates = new X509Certificate2Collection(); }
            using (CertificatePicker picker = new CertificatePicker(title, message, certificates))
            {
                IWin32Window owner = hwndOwner == IntPtr.Zero ? null : Control.FromHandle(hwndOwner);
                if (picker.ShowDialog(owner) != DialogResult.OK)
                    return null;
                return picker.SelectedCertificate;
            }
        }

        public static bool ETAXSign(X509Certificate2 cert, string inputFile, string outputFile)
        {
            return EvveFen.clsEvveFen.SignHashed(cert, inputFile, outputFile);
        }

        // Signs the element referenced by uri ("" = the whole document, enveloped) and appends the
        // signature to parent.
        static void SignInto(XmlDocument doc, XmlElement parent, string uri, X509Certificate2 cert, bool withCertificate, string signatureId)
        {
            SignedXml signed = new SignedXml(doc);
            signed.SigningKey = cert.GetRSAPrivateKey();
            signed.SignedInfo.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
            Reference reference = new Reference(uri);
            reference.DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256";
            if (uri == "")
                reference.AddTransform(new XmlDsigEnvelopedSignatureTransform());
            reference.AddTransform(new XmlDsigC14NTransform());
            signed.AddReference(reference);
            if (withCertificate)
            {
                KeyInfo keyInfo = new KeyInfo();
                keyInfo.AddClause(new KeyInfoX509Data(cert));
                signed.KeyInfo = keyInfo;
            }
            if (!string.IsNullOrEmpty(signatureId))
                signed.Signature.Id = signatureId;
            signed.ComputeSignature();
            parent.AppendChild(doc.ImportNode(signed.GetXml(), true));
        }

        static XmlDocument LoadXml(string filePath)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.XmlResolver = null;
            doc.Load(filePath);
            return doc;
        }

        public static bool SignXmlDocument(string filePath, X509Certificate2 cert)
        {
            try
            {
                XmlDocument doc = LoadXml(filePath);
                SignInto(doc, doc.DocumentElement, "", cert, true, null);
                doc.Save(filePath);
                return true;
            }
            catch (Exception) { return false; }
        }

        // Registration forms of the T-VAN service: the signature carries the send group (G12/G13) as its Id.
        public static bool SignXmlDocumentDKTvan(string filePath, X509Certificate2 cert, string sendGroup)
        {
            try
            {
                XmlDocument doc = LoadXml(filePath);
                SignInto(doc, doc.DocumentElement, "", cert, true, sendGroup);
                doc.Save(filePath);
                return true;
            }
            catch (Exception) { return false; }
        }

        // E-payment documents: signs the content element nodeTitle (given an Id when it has none) and puts the
        // signature into the element nodeRow around it; without such elements the whole document is signed.
        // withCertificate puts the certificate into KeyInfo.
        public static bool SignXmlDocument_NTDT(byte[] xml, X509Certificate2 cert, ref byte[] signedXml, string nodeRow, string nodeTitle, bool withCertificate)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.PreserveWhitespace = true;
                doc.XmlResolver = null;
                using (MemoryStream input = new MemoryStream(xml))
                    doc.Load(input);
                XmlElement row = string.IsNullOrEmpty(nodeRow) ? null : doc.GetElementsByTagName(nodeRow)[0] as XmlElement;
                XmlElement content = row == null || string.IsNullOrEmpty(nodeTitle) ? null : row.GetElementsByTagName(nodeTitle)[0] as XmlElement;
                if (content == null)
                    SignInto(doc, doc.DocumentElement, "", cert, withCertificate, null);
                else
                {
                    if (!content.HasAttribute("Id"))
                        content.SetAttribute("Id", nodeTitle);
                    SignInto(doc, row, "#" + content.GetAttribute("Id"), cert, withCertificate, null);
                }
                using (MemoryStream output = new MemoryStream())
                {
                    doc.Save(output);
                    signedXml = output.ToArray();
                }
                return true;
            }
            catch (Exception) { return false; }
        }

        // Adds /_xmlsignatures/sig1.xml (reached through the origin part): an XML-DSig signature over a Manifest
        // that holds the SHA-256 digest of every part of the package except relationship and signature parts.
        public static bool SignOfficeDocument(string filePath, X509Certificate2 cert)
        {
            try
            {
                using (Package package = Package.Open(filePath, FileMode.Open, FileAccess.ReadWrite))
                {
                    Uri originUri = PackUriHelper.CreatePartUri(new Uri("/_xmlsignatures/origin.sigs", UriKind.Relative));
                    Uri signatureUri = PackUriHelper.CreatePartUri(new Uri("/_xmlsignatures/sig1.xml", UriKind.Relative));
                    XmlDocument doc = new XmlDocument();
                    doc.PreserveWhitespace = true;
                    XmlElement manifest = doc.CreateElement("Manifest", SignedXml.XmlDsigNamespaceUrl);
                    SHA256 sha = SHA256.Create();
                    package.Flush();
                    foreach (PackagePart part in package.GetParts())
                    {
                        if (part.ContentType == RelationshipsContentType || part.Uri.OriginalString.StartsWith("/_xmlsignatures/"))
                            continue;
                        byte[] digest;
                        using (Stream s = part.GetStream(FileMode.Open, FileAccess.Read))
                            digest = sha.ComputeHash(s);
                        XmlElement reference = doc.CreateElement("Reference", SignedXml.XmlDsigNamespaceUrl);
                        reference.SetAttribute("URI", part.Uri.OriginalString + "?ContentType=" + part.ContentType);
                        XmlElement method = doc.CreateElement("DigestMethod", SignedXml.XmlDsigNamespaceUrl);
                        method.SetAttribute("Algorithm", "http://www.w3.org/2001/04/xmlenc#sha256");
                        XmlElement value = doc.CreateElement("DigestValue", SignedXml.XmlDsigNamespaceUrl);
                        value.InnerText = Convert.ToBase64String(digest);
                        reference.AppendChild(method);
                        reference.AppendChild(value);
                        manifest.AppendChild(reference);
                    }

                    SignedXml signed = new SignedXml(doc);
                    signed.SigningKey = cert.GetRSAPrivateKey();
                    signed.SignedInfo.SignatureMethod = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
                    signed.SignedInfo.CanonicalizationMethod = SignedXml.XmlDsigC14NTransformUrl;
                    DataObject packageObject = new DataObject();
                    packageObject.Id = "idPackageObject";
                    packageObject.Data = manifest.SelectNodes(".");
                    signed.AddObject(packageObject);
                    Reference objectReference = new Reference("#idPackageObject");
                    objectReference.Type = "http://www.w3.org/2000/09/xmldsig#Object";
                    objectReference.DigestMethod = "http://www.w3.org/2001/04/xmlenc#sha256";
                    signed.AddReference(objectReference);
                    KeyInfo keyInfo = new KeyInfo();
                    keyInfo.AddClause(new KeyInfoX509Data(cert));
                    signed.KeyInfo = keyInfo;
                    signed.Signature.Id = "idPackageSignature";
                    signed.ComputeSignature();
                    doc.AppendChild(doc.ImportNode(signed.GetXml(), true));

                    PackagePart origin;
                    if (package.PartExists(originUri))
                        origin = package.GetPart(originUri);
                    else
                    {
                        origin = package.CreatePart(originUri, "application/vnd.openxmlformats-package.digital-signature-origin");
                        package.CreateRelationship(originUri, TargetMode.Internal, OriginRelationship);
                    }
                    if (package.PartExists(signatureUri))
                        package.DeletePart(signatureUri);
                    PackagePart signaturePart = package.CreatePart(signatureUri, "application/vnd.openxmlformats-package.digital-signature-xmlsignature+xml");
                    using (Stream s = signaturePart.GetStream(FileMode.Create, FileAccess.Write))
                        doc.Save(s);
                    bool linked = false;
                    foreach (PackageRelationship r in origin.GetRelationshipsByType(SignatureRelationship))
                        linked |= r.TargetUri.OriginalString.EndsWith("sig1.xml");
                    if (!linked)
                        origin.CreateRelationship(signatureUri, TargetMode.Internal, SignatureRelationship);
                }
                return true;
            }
            catch (Exception) { return false; }
        }
    }
}
