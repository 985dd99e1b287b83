// Part of the TVAN stand-in (see Program.cs): the utility service (utilityservice/TVANUtilityService.asmx) –
// .xls/.doc conversion with LibreOffice headless, uploads, and the declaration PDF built by CreatePDF.clsCreatePDF.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace TvanServer
{
    class UtilityService
    {
        readonly Store store;
        public UtilityService(Store store) { this.store = store; }

        static string S(Dictionary<string, string> p, string name) { string v; return p.TryGetValue(name, out v) ? v : null; }
        static byte[] B(Dictionary<string, string> p, string name) { string v = S(p, name); return v == null ? new byte[0] : System.Convert.FromBase64String(v); }

        bool Valid(Dictionary<string, string> p)
        {
            return S(p, "userName") == store.Setting("UtilityUser") && S(p, "password") == store.Setting("UtilityPassword");
        }

        public object Call(string op, Dictionary<string, string> p)
        {
            switch (op)
            {
                case "ConvertXlsToXlsx": return Valid(p) ? Convert(B(p, "fileContent"), ".xls", "xlsx") : "Tài khoản không hợp lệ";
                case "ConvertDocToDocx": return Valid(p) ? Convert(B(p, "fileContent"), ".doc", "docx") : "Tài khoản không hợp lệ";
                case "UploadFile": return Valid(p) ? Upload(S(p, "userName"), B(p, "fileContent"), S(p, "filePath")) : "Tài khoản không hợp lệ";
                case "CreatePDF": return Valid(p) ? CreatePdf(S(p, "userName"), S(p, "id"), S(p, "databasePath"), S(p, "mst")) : new byte[0];
            }
            throw new NotSupportedException("operation not supported: " + op);
        }

        string Convert(byte[] data, string ext, string to)
        {
            string tmp = Path.Combine(Path.GetTempPath(), "tvan-convert-" + Guid.NewGuid().ToString("N"));
            try
            {
                Directory.CreateDirectory(tmp);
                string input = Path.Combine(tmp, "in" + ext);
                File.WriteAllBytes(input, data);
                ProcessStartInfo psi = new ProcessStartInfo(store.Setting("Soffice"),
                    "-env:UserInstallation=file://" + Path.Combine(store.Root, "soffice-profile") + " --headless --norestore --convert-to " + to + " --outdir \"" + tmp + "\" \"" + input + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
                using (Process proc = Process.Start(psi))
                {
                    proc.StandardOutput.ReadToEndAsync();
                    string err = proc.StandardError.ReadToEndAsync().Result;
                    if (!proc.WaitForExit(55000)) { proc.Kill(); return "System Exception: LibreOffice did not finish in time"; }
                    string output = Path.Combine(tmp, "in." + to);
                    if (!File.Exists(output)) return "System Exception: conversion failed " + err.Trim();
                    return System.Convert.ToBase64String(File.ReadAllBytes(output));
                }
            }
            catch (Exception ex) { return "System Exception: " + ex.Message; }
            finally { try { Directory.Delete(tmp, true); } catch { } }
        }

        // Client paths are Windows-style and relative to its data root; they land under uploads/<user>/.
        string UploadPath(string user, string relative)
        {
            string rel = (relative ?? "").Replace('\\', '/').TrimStart('/');
            if (rel.Length == 0 || Path.IsPathRooted(rel) || Array.IndexOf(rel.Split('/'), "..") >= 0 || rel.Contains(":"))
                throw new ArgumentException("Đường dẫn không hợp lệ: " + relative);
            return Path.Combine(store.Root, "uploads", user, rel);
        }

        string Upload(string user, byte[] data, string filePath)
        {
            try
            {
                string path = UploadPath(user, filePath);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllBytes(path, data);
                return "";
            }
            catch (Exception ex) { return ex.Message; }
        }

        // The database's xmlPath starts with the client's data folder (\Data\ or \DataDemo\); a run folder maps that
        // folder to the uploads and the same generator the client uses builds the PDF there.
        byte[] CreatePdf(string user, string id, string databasePath, string mst)
        {
            string run = Path.Combine(Path.GetTempPath(), "tvan-pdf-" + Guid.NewGuid().ToString("N"));
            try
            {
                XmlDocument db = new XmlDocument { XmlResolver = null };
                db.Load(UploadPath(user, databasePath));
                XmlNode file = null;
                foreach (XmlNode f in db.SelectNodes("//File"))
                    if (f.SelectSingleNode("id") != null && f.SelectSingleNode("id").InnerText == id) file = f;
                string xmlPath = file.SelectSingleNode("xmlPath").InnerText.Replace('\\', '/').TrimStart('/');
                string dataFolder = xmlPath.Substring(0, xmlPath.IndexOf('/'));
                CopyTree(Path.Combine(store.Root, "uploads", user), Path.Combine(run, dataFolder));
                CreatePDF.clsCreatePDF pdf = new CreatePDF.clsCreatePDF();
                pdf.KhaiThu = dataFolder.EndsWith("Demo");
                pdf.sPathDatabase = Path.Combine(run, dataFolder, UploadPath(user, databasePath).Substring(Path.Combine(store.Root, "uploads", user).Length + 1));
                pdf.StartupPath = run;
                pdf.sKey_MADN = mst;
                string output = "";
                string error = pdf.CreateFilePDF(id, ref output);
                if (error.Length > 0) { Console.Error.WriteLine("CreatePDF: " + error); return new byte[0]; }
                return File.ReadAllBytes(run + "/" + output.Replace('\\', '/').TrimStart('/'));
            }
            catch (Exception ex) { Console.Error.WriteLine("CreatePDF: " + ex.Message); return new byte[0]; }
            finally { try { Directory.Delete(run, true); } catch { } }
        }

        static void CopyTree(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
            foreach (string d in Directory.GetDirectories(from)) CopyTree(d, Path.Combine(to, Path.GetFileName(d)));
        }
    }
}
