using System;
using System.Security.Cryptography.X509Certificates;

// Signs a PDF with the certificate of a PFX file through EvveFen.clsEvveFen.SignHashed.
// Usage: SignPdf.exe in.pdf out.pdf cert.pfx password
class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 4)
        {
            Console.Error.WriteLine("usage: SignPdf in.pdf out.pdf cert.pfx password");
            return 2;
        }
        var cert = new X509Certificate2(args[2], args[3], X509KeyStorageFlags.Exportable);
        bool ok = EvveFen.clsEvveFen.SignHashed(cert, args[0], args[1]);
        Console.WriteLine(ok ? "signed: " + args[1] : "signing failed");
        return ok ? 0 : 1;
    }
}
