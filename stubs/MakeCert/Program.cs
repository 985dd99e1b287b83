// Stand-in for the USB signing token: makes a self-signed RSA certificate whose subject holds the MST,
// with its private key, and adds it to the current user's "My" store, where ESignLibrary finds it.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace MakeCert
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: MakeCert.exe <MST> [CN]");
                return 1;
            }
            string mst = args[0];
            string cn = args.Length > 1 ? args[1] : "Test " + mst;
            // A certificate whose key the store cannot give back is taken out again, and a new key pair is made.
            for (int attempt = 0; attempt < 5; attempt++)
            {
                X509Certificate2 cert = Make(mst, cn);
                if (cert == null) continue;
                Console.WriteLine(cert.Subject);
                Console.WriteLine("Serial " + cert.SerialNumber + ", thumbprint " + cert.Thumbprint + ", valid to " + cert.NotAfter.ToString("yyyy-MM-dd"));
                return 0;
            }
            Console.Error.WriteLine("the store does not give back the certificate with its private key");
            return 2;
        }

        // Makes the certificate with a new key pair and adds both to the store; returns the store's copy, or null
        // (and leaves neither in the store) when that copy has no private key.
        static X509Certificate2 Make(string mst, string cn)
        {
            var random = new SecureRandom();
            var keyGen = new RsaKeyPairGenerator();
            keyGen.Init(new KeyGenerationParameters(random, 2048));
            // Mono's key-pair file keeps each part of the key padded to full length (D to the modulus's length, the
            // others to half of it), and the certificate its store hands out refuses a part that then begins with a
            // zero byte: such key pairs are not used.
            AsymmetricCipherKeyPair keys;
            do keys = keyGen.GenerateKeyPair(); while (Padded((RsaPrivateCrtKeyParameters)keys.Private));
            var name = new X509Name(new[] { X509Name.CN, X509Name.UID }, new[] { cn, "MST:" + mst });
            var gen = new X509V3CertificateGenerator();
            gen.SetSerialNumber(BigInteger.ValueOf(DateTime.UtcNow.Ticks));
            gen.SetIssuerDN(name);
            gen.SetSubjectDN(name);
            gen.SetNotBefore(DateTime.UtcNow.AddDays(-1));
            gen.SetNotAfter(DateTime.UtcNow.AddYears(2));
            gen.SetPublicKey(keys.Public);
            gen.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature | KeyUsage.NonRepudiation));
            Org.BouncyCastle.X509.X509Certificate bcCert = gen.Generate(new Asn1SignatureFactory("SHA256WITHRSA", keys.Private, random));

            Pkcs12Store p12 = new Pkcs12StoreBuilder().Build();
            p12.SetKeyEntry("key", new AsymmetricKeyEntry(keys.Private), new[] { new X509CertificateEntry(bcCert) });
            var pfx = new MemoryStream();
            p12.Save(pfx, "p".ToCharArray(), random);
            var cert = new X509Certificate2(pfx.ToArray(), "p", X509KeyStorageFlags.PersistKeySet | X509KeyStorageFlags.Exportable);

            // Mono's store keeps only the certificate; it finds the key in its key-pair store under the container
            // named by Mono.Security's certificate hash. The key goes there first, so that no reader of the store
            // ever finds the certificate without it.
            Type mx = Type.GetType("Mono.Security.X509.X509Certificate, Mono.Security, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
            RSACryptoServiceProvider csp = null;
            if (mx != null)
            {
                byte[] hash = (byte[])mx.GetProperty("Hash").GetValue(Activator.CreateInstance(mx, cert.RawData));
                csp = new RSACryptoServiceProvider(new CspParameters { KeyContainerName = BitConverter.ToString(hash).Replace("-", "") });
                csp.ImportParameters(((RSA)cert.PrivateKey).ExportParameters(true));
                csp.PersistKeyInCsp = true;
            }
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(cert);
            store.Close();
            store.Open(OpenFlags.ReadWrite);
            X509Certificate2Collection added = store.Certificates.Find(X509FindType.FindByThumbprint, cert.Thumbprint, false);
            if (added.Count > 0 && added[0].HasPrivateKey) { store.Close(); return added[0]; }
            Console.Error.WriteLine("the store gave the certificate back without its private key: it is taken out again");
            store.Remove(cert);
            store.Close();
            if (csp != null) { csp.PersistKeyInCsp = false; csp.Clear(); }
            return null;
        }

        static bool Padded(RsaPrivateCrtKeyParameters key)
        {
            int length = (key.Modulus.BitLength + 7) / 8;
            return Bytes(key.Exponent) < length || Bytes(key.P) < length / 2 || Bytes(key.Q) < length / 2
                || Bytes(key.DP) < length / 2 || Bytes(key.DQ) < length / 2 || Bytes(key.QInv) < length / 2;
        }

        static int Bytes(BigInteger value)
        {
            return (value.BitLength + 7) / 8;
        }
    }
}
