// Part of the TVAN stand-in (see Program.cs): the data folder – server.config, GoiDichVu.xml, accounts.xml, registrations.xml,
// agents.xml, state.xml (counters), messages/<REF>/ (envelope.xml, file.bin, message.xml) and uploads/<user>/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace TvanServer
{
    class Store
    {
        public readonly string Root;
        readonly XmlDocument config;

        public Store(string root)
        {
            Root = Path.GetFullPath(root);
            Directory.CreateDirectory(Path.Combine(Root, "messages"));
            string cfg = Path.Combine(Root, "server.config");
            if (!File.Exists(cfg))
                File.WriteAllText(cfg, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<TvanServer>\n" +
                    "  <SystemPassword>YOUR_TVAN_PASSWORD</SystemPassword>\n  <UtilityUser>Root</UtilityUser>\n" +
                    "  <UtilityPassword>YOUR_TVAN_PASSWORD</UtilityPassword>\n  <TvanName>TVAN</TvanName>\n" +
                    "  <TvanIdentity>0100000000</TvanIdentity>\n  <Soffice>soffice</Soffice>\n</TvanServer>\n");
            config = new XmlDocument();
            config.Load(cfg);
            string packages = Path.Combine(Root, "GoiDichVu.xml");
            if (!File.Exists(packages))
                File.WriteAllText(packages, "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<GoiDichVu>\n" +
                    "  <Goi ma=\"TVAN12\" tien=\"1200000\">Gói 12 tháng</Goi>\n  <Goi ma=\"TVAN24\" tien=\"2000000\">Gói 24 tháng</Goi>\n</GoiDichVu>\n");
        }

        public string Setting(string name)
        {
            XmlNode n = config.DocumentElement.SelectSingleNode(name);
            return n == null ? "" : n.InnerText.Trim();
        }

        public XmlDocument Load(string file, string rootName)
        {
            XmlDocument doc = new XmlDocument();
            string path = Path.Combine(Root, file);
            if (File.Exists(path)) doc.Load(path);
            else doc.AppendChild(doc.CreateElement(rootName));
            return doc;
        }

        public void Save(XmlDocument doc, string file)
        {
            string path = Path.Combine(Root, file);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            doc.Save(path);
        }

        public XmlElement FindAccount(XmlDocument accounts, string user)
        {
            foreach (XmlElement a in accounts.DocumentElement.SelectNodes("Account"))
                if (a.GetAttribute("user") == user) return a;
            return null;
        }

        public bool CheckAccount(string user, string pass)
        {
            if (string.IsNullOrEmpty(user)) return false;
            XmlElement a = FindAccount(Load("accounts.xml", "Accounts"), user);
            return a != null && a.GetAttribute("pass") == (pass ?? "");
        }

        public void SetAccount(string user, string passMd5, string mst)
        {
            XmlDocument accounts = Load("accounts.xml", "Accounts");
            XmlElement a = FindAccount(accounts, user);
            if (a == null)
            {
                a = accounts.CreateElement("Account");
                a.SetAttribute("user", user);
                accounts.DocumentElement.AppendChild(a);
            }
            a.SetAttribute("pass", passMd5);
            if (!string.IsNullOrEmpty(mst)) a.SetAttribute("mst", mst);
            Save(accounts, "accounts.xml");
        }

        public long Next(string counter)
        {
            XmlDocument state = Load("state.xml", "State");
            string v = state.DocumentElement.GetAttribute(counter);
            long n = (v.Length == 0 ? 0 : long.Parse(v)) + 1;
            state.DocumentElement.SetAttribute(counter, n.ToString());
            Save(state, "state.xml");
            return n;
        }

        // A REF becomes a folder name: only GUID-like text is accepted.
        public static bool ValidRef(string reference)
        {
            return !string.IsNullOrEmpty(reference) && Regex.IsMatch(reference, "^[A-Za-z0-9-]{1,64}$");
        }

        public string MessageDir(string reference)
        {
            return Path.Combine(Root, "messages", reference);
        }

        public XmlDocument LoadMessage(string reference)
        {
            if (!ValidRef(reference) || !File.Exists(Path.Combine(MessageDir(reference), "message.xml"))) return null;
            return Load(Path.Combine("messages", reference, "message.xml"), "Message");
        }

        public void SaveMessage(XmlDocument message)
        {
            Save(message, Path.Combine("messages", message.DocumentElement.GetAttribute("ref"), "message.xml"));
        }

        public IEnumerable<XmlDocument> AllMessages()
        {
            foreach (string dir in Directory.GetDirectories(Path.Combine(Root, "messages")))
            {
                XmlDocument m = LoadMessage(Path.GetFileName(dir));
                if (m != null) yield return m;
            }
        }
    }
}
