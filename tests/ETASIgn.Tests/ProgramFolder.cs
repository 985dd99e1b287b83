using System.IO;
using System.Windows.Forms;

namespace ETASIgn.Tests
{
    // The code under test finds its files next to the running program (Application.StartupPath),
    // which under a test host is the host's folder: put the program's run-time files there.
    static class ProgramFolder
    {
        static readonly object gate = new object();
        static bool done;

        public static string Ensure()
        {
            lock (gate)
            {
                string from = System.AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);
                string to = Application.StartupPath;
                if (!done && from != to)
                    foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                    {
                        string rel = f.Substring(from.Length + 1);
                        if (rel.EndsWith(".dll") || rel.EndsWith(".pdb") || rel.EndsWith(".exe")) continue;
                        string target = Path.Combine(to, rel);
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        File.Copy(f, target, true);
                    }
                if (!done)
                {
                    // Under the test host (no entry assembly) Mono's System.Web takes over the configuration
                    // system the first time a web-service proxy is made, and then finds no application
                    // config; the program itself, an exe, keeps its own. Let it take over now and put back
                    // the configuration system that reads the program's config.
                    var system = typeof(System.Configuration.ConfigurationManager).GetField("configSystem", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
                    object own = system.GetValue(null);
                    new ETASIgn.TVAN.TVANService().Dispose();
                    system.SetValue(null, own);
                }
                done = true;
                return to;
            }
        }
    }
}
