// Shared by the stand-ins of this folder (ImportPDF, CreatePDF, CreateExcel, CreateHosoTVAN, Microsoft.Xml.XMLGen):
// the per-MST database (data.xml) in the record layout that ETASIgn's TVANClientXmlDBUtility writes and reads back,
// the company header Header_01.xml, the form catalogue DanhMucToKhai.xml shipped beside this assembly, and the
// program's version (ETASIgn.frmMain.Version, read by reflection because ETASIgn references this assembly).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

namespace Generators
{
    internal static class DataXml
    {
        // The children of a File record, in the order of TVANClientXmlDBUtility.AppendFileToDataXML.
        static readonly string[] Fields = { "id", "idParent", "ref", "sendType", "toCode", "toName", "addTime", "addDate",
            "addition", "listItem", "typeIn", "listTypeIn", "listItemHTM", "pathHTM", "fileType", "type", "name",
            "sendFunction", "period", "year", "xmlName", "xmlPath", "pdfName", "pdfPath", "filePath", "isSign", "dateSign",
            "dateCreate", "userCreate", "dateEdit", "userEdit", "status", "statusText", "isImport", "ghiChu", "lanKeKhai",
            "ngayKeKhai", "version" };

        public static string AssemblyFolder
        {
            get { return Path.GetDirectoryName(typeof(DataXml).Assembly.Location); }
        }

        public static string Now()
        {
            return DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
        }

        // The same empty database as TVANClientXmlDBUtility.CreateDataXml.
        public static void CreateIfMissing(string db)
        {
            if (File.Exists(db)) return;
            Directory.CreateDirectory(Path.GetDirectoryName(db.Replace('\\', Path.DirectorySeparatorChar)));
            XmlDocument d = new XmlDocument();
            d.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><Envelope xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><Database><totalFile>0</totalFile></Database></Envelope>");
            d.Save(db);
        }

        // Appends a File record (id = totalFile + 1, under Years[@value=year]) and returns its id.
        // Fields not given are written empty; extra names are added after the standard ones.
        public static string Append(string db, IDictionary<string, string> values)
        {
            XmlDocument d = new XmlDocument();
            d.Load(db);
            XmlNode total = d.SelectSingleNode("/Envelope/Database/totalFile");
            int id = Convert.ToInt32(total.InnerText) + 1;
            string year = values["year"];
            XmlElement years = (XmlElement)d.SelectSingleNode("/Envelope/Database/Years[@value='" + year + "']");
            if (years == null)
            {
                years = d.CreateElement("Years");
                years.SetAttribute("value", year);
                d.SelectSingleNode("/Envelope/Database").AppendChild(years);
            }
            values["id"] = id.ToString();
            XmlElement file = d.CreateElement("File");
            List<string> names = new List<string>(Fields);
            foreach (string k in values.Keys) if (!names.Contains(k)) names.Add(k);
            foreach (string k in names)
            {
                XmlElement e = d.CreateElement(k);
                string v;
                e.InnerText = values.TryGetValue(k, out v) && v != null ? v : "";
                file.AppendChild(e);
            }
            years.AppendChild(file);
            total.InnerText = id.ToString();
            d.Save(db);
            return id.ToString();
        }

        public static XmlNode GetFile(string db, string id)
        {
            XmlDocument d = new XmlDocument();
            d.Load(db);
            return d.SelectSingleNode("/Envelope/Database/Years/File[id='" + id + "']");
        }

        public static string Text(XmlNode file, string name)
        {
            XmlNode n = file.SelectSingleNode(name);
            return n == null ? "" : n.InnerText;
        }

        public static void SetNodes(string db, string id, params string[] nameValue)
        {
            XmlDocument d = new XmlDocument();
            d.Load(db);
            XmlNode file = d.SelectSingleNode("/Envelope/Database/Years/File[id='" + id + "']");
            if (file == null) throw new Exception("Không tìm thấy tờ khai id " + id + " trong " + db);
            for (int i = 0; i + 1 < nameValue.Length; i += 2)
            {
                XmlNode n = file.SelectSingleNode(nameValue[i]) ?? file.AppendChild(d.CreateElement(nameValue[i]));
                n.InnerText = nameValue[i + 1];
            }
            d.Save(db);
        }

        // Header_01.xml next to the database: Envelope/Cells/Cell[@CellID]/@Value ("" when absent).
        public static Dictionary<string, string> Header(string db)
        {
            Dictionary<string, string> h = new Dictionary<string, string>();
            string path = Path.GetDirectoryName(db.Replace('\\', Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar + "Header_01.xml";
            if (!File.Exists(path)) return h;
            XmlDocument d = new XmlDocument();
            d.Load(path);
            foreach (XmlElement c in d.SelectNodes("Envelope/Cells/Cell[@CellID]"))
                h[c.GetAttribute("CellID")] = c.GetAttribute("Value").Trim();
            foreach (XmlNode n in d.SelectNodes("Envelope/TaiKhoanTVAN/*"))
                h[n.Name] = n.InnerText.Trim();
            return h;
        }

        public static string Get(Dictionary<string, string> h, string key)
        {
            string v;
            return h.TryGetValue(key, out v) ? v : "";
        }

        // <StartupPath>\Data|DataDemo\<MST>\FilePDF\<year>, created when missing (as TVANClientXmlDBUtility.PathFolderPDF).
        public static string FolderPDF(string startupPath, bool khaiThu, string mst, string year)
        {
            string s = startupPath + (khaiThu ? "\\DataDemo\\" : "\\Data\\") + mst + "\\FilePDF\\" + year;
            Directory.CreateDirectory(s);
            return s;
        }

        public static string Relative(string startupPath, string fullPath)
        {
            string rel = fullPath.Substring(startupPath.TrimEnd('\\', '/').Length);
            return rel.StartsWith("\\") ? rel : "\\" + rel;
        }

        // The XML of a record (xmlPath, else filePath when it is an .xml file), or null.
        public static XmlDocument SourceXml(string startupPath, XmlNode file)
        {
            foreach (string rel in new string[] { Text(file, "xmlPath"), Text(file, "filePath") })
                if (rel.Trim().Length > 0 && rel.ToLower().EndsWith(".xml") && File.Exists(startupPath + rel))
                {
                    XmlDocument d = new XmlDocument();
                    d.Load(startupPath + rel);
                    return d;
                }
            return null;
        }

        // Leaf elements with text, as (path below the root, value).
        public static List<KeyValuePair<string, string>> Leaves(XmlDocument d)
        {
            List<KeyValuePair<string, string>> list = new List<KeyValuePair<string, string>>();
            AddLeaves(d.DocumentElement, "", list);
            return list;
        }

        static void AddLeaves(XmlElement e, string path, List<KeyValuePair<string, string>> list)
        {
            bool hasChild = false;
            foreach (XmlNode c in e.ChildNodes)
                if (c is XmlElement)
                {
                    hasChild = true;
                    if (c.LocalName != "Signature") AddLeaves((XmlElement)c, path + "/" + c.LocalName, list);
                }
            if (!hasChild && e.InnerText.Trim().Length > 0) list.Add(new KeyValuePair<string, string>(path.TrimStart('/'), e.InnerText.Trim()));
        }

        public static XmlElement Find(XmlNode under, string localName)
        {
            return (XmlElement)under.SelectSingleNode(".//*[local-name()='" + localName + "']");
        }

        public static string FindText(XmlNode under, string localName)
        {
            XmlElement e = under == null ? null : Find(under, localName);
            return e == null ? "" : e.InnerText.Trim();
        }

        // The catalogue entry (ToKhai element: maTKhai, nhom, ten, xsl) of a form code, or null.
        public static XmlElement Catalogue(string maTKhai)
        {
            return (XmlElement)CatalogueDoc().SelectSingleNode("DanhMucToKhai/ToKhai[@maTKhai='" + maTKhai + "']");
        }

        public static XmlDocument CatalogueDoc()
        {
            XmlDocument d = new XmlDocument();
            d.Load(Path.Combine(AssemblyFolder, "DanhMucToKhai.xml"));
            return d;
        }

        public static string ProgramVersion()
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType("ETASIgn.frmMain", false);
                FieldInfo f = t == null ? null : t.GetField("Version", BindingFlags.Public | BindingFlags.Static);
                if (f != null) return (string)f.GetValue(null);
            }
            throw new InvalidOperationException("ETASIgn.frmMain.Version is not loaded.");
        }

        // The tax period of a record as an HTKK KyKKhaiThue (kieuKy, kyKKhai): "Q1" -> Q, 1/yyyy; "03" -> M, 03/yyyy; "" -> Y, yyyy.
        public static string[] Ky(string period, string year)
        {
            if (period.StartsWith("Q")) return new string[] { "Q", period.Substring(1) + "/" + year };
            if (period.Length > 0) return new string[] { "M", period + "/" + year };
            return new string[] { "Y", year };
        }

        public static void SaveXml(XmlDocument d, string path)
        {
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + d.DocumentElement.OuterXml, Encoding.UTF8);
        }
    }
}
