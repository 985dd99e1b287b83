using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

namespace ETASIgn.Tests
{
    // Starts what the README starts before the program: the TVAN stand-in server (on 127.0.0.1:8085, with a
    // data folder of its own and the account the tests use) and the signing certificate in the "My" store.
    static class Stands
    {
        public const string Mst = "0100000001";
        public const string User = "0100000001";
        public const string Password = "matkhau1";
        public static string ServerData;
        static Process server;

        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", ".."));

        static string Tool(string name)
        {
            return Path.Combine(Root, "stubs", name, "bin", "Debug", "net48", name + ".exe");
        }

        static void RunTool(string name, string args)
        {
            var p = Process.Start(new ProcessStartInfo("mono", "\"" + Tool(name) + "\" " + args) { UseShellExecute = false });
            p.WaitForExit();
            if (p.ExitCode != 0) throw new Exception(name + " " + args + " failed");
        }

        public static void Server()
        {
            lock (typeof(Stands))
            {
                if (server != null && !server.HasExited) return;
                if (Listening()) throw new Exception("127.0.0.1:8085 is held by another server: the tests need that port free");
                ServerData = Path.Combine(Path.GetTempPath(), "tvan-" + Guid.NewGuid().ToString("N"));
                RunTool("TvanServer", "\"" + ServerData + "\" --add-account " + User + " " + Password + " " + Mst);
                server = Process.Start(new ProcessStartInfo("mono", "\"" + Tool("TvanServer") + "\" \"" + ServerData + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
                server.OutputDataReceived += (s, e) => { };
                server.BeginOutputReadLine();
                // The tests run in an application domain of their own, which is unloaded at the end of the run.
                EventHandler end = (s, e) => { try { server.Kill(); server.WaitForExit(5000); } catch { } };
                AppDomain.CurrentDomain.DomainUnload += end;
                AppDomain.CurrentDomain.ProcessExit += end;
                for (int i = 0; i < 100; i++)
                {
                    if (Listening()) return;
                    Thread.Sleep(100);
                }
                throw new Exception("the TVAN stand-in did not start");
            }
        }

        static bool Listening()
        {
            try { using (new TcpClient("127.0.0.1", 8085)) return true; }
            catch (SocketException) { return false; }
        }

        // The certificate of the signing device for an MST, made by the README's command when the store lacks one.
        public static X509Certificate2 Certificate(string mst)
        {
            lock (typeof(Stands))
            {
                X509Certificate2 cert = Find(mst);
                if (cert == null) { RunTool("MakeCert", mst + " \"Cong ty " + mst + "\""); cert = Find(mst); }
                if (cert == null) throw new Exception("the store has no certificate with its key for MST " + mst);
                return cert;
            }
        }

        static X509Certificate2 Find(string mst)
        {
            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            try
            {
                foreach (X509Certificate2 c in store.Certificates)
                    if (c.Subject.Contains("MST:" + mst) && c.HasPrivateKey) return c;
                return null;
            }
            finally { store.Close(); }
        }
    }
}
