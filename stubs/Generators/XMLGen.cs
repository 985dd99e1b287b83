// Stands in for the customised Microsoft.Xml.XMLGen.XmlSampleGenerator: writes the HTKK-format declaration XML of a
// data.xml record (HSoThueDTu/HSoKhaiThue/TTinChung/TTinTKhaiThue/{TKhaiThue, NNT} + CTieuTKhaiChinh; the TVAN
// registration form takes its body from the record and the company header Header_01.xml) under
// <StartupPath>\Data|DataDemo\<MST>\FilePDF\<year>\ and records it as the record's filePath. DanhSachToKhai is the
// catalogue of forms and stylesheets (HtmFile\<xslName>) read from DanhMucToKhai.xml beside this assembly.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Xml;
using Generators;
using TSDUtilC.XsdToXml;

namespace Microsoft.Xml.XMLGen
{
    public class XmlSampleGenerator
    {
        static List<HSoThueDTu> danhSach;
        public static List<HSoThueDTu> DanhSachToKhai
        {
            get
            {
                if (danhSach == null)
                {
                    List<HSoThueDTu> l = new List<HSoThueDTu>();
                    foreach (XmlElement e in DataXml.CatalogueDoc().SelectNodes("DanhMucToKhai/ToKhai[@xsl]"))
                        l.Add(new HSoThueDTu(e.GetAttribute("maTKhai"), e.GetAttribute("xsl")));
                    danhSach = l;
                }
                return danhSach;
            }
        }

        public bool KhaiThu;
        public string sPathDatabase, StartupPath, sKey_MADN;

        public string CreateToKhaiXML(string id, ref string filePath)
        {
            return Create(id, ref filePath, null);
        }

        // The TVAN registration form (G12); loaiDKy is written as CTieuTKhaiChinh/loaiDKy (the program passes 1).
        public string CreateToKhaiXmlDK_TVAN(string id, ref string filePath, int loaiDKy)
        {
            return Create(id, ref filePath, loaiDKy);
        }

        string Create(string id, ref string filePath, int? loaiDKy)
        {
            try
            {
                XmlNode f = DataXml.GetFile(sPathDatabase, id);
                if (f == null) return "Không tìm thấy tờ khai id " + id + " trong " + sPathDatabase;
                Dictionary<string, string> h = DataXml.Header(sPathDatabase);
                XmlDocument src = DataXml.SourceXml(StartupPath, f);
                XmlDocument d = new XmlDocument();
                if (src != null && src.DocumentElement.LocalName == "HSoThueDTu") d.AppendChild(Plain(d, src.DocumentElement));
                else d.AppendChild(d.CreateElement("HSoThueDTu"));

                string dv = "HSoKhaiThue/TTinChung/TTinDVu/", tk = "HSoKhaiThue/TTinChung/TTinTKhaiThue/TKhaiThue/";
                string nnt = "HSoKhaiThue/TTinChung/TTinTKhaiThue/NNT/", ct = "HSoKhaiThue/CTieuTKhaiChinh";
                Set(d, dv + "maDVu", "ETASIgn");
                Set(d, dv + "tenDVu", "ETASIgn");
                Set(d, dv + "pbanDVu", DataXml.Text(f, "version"));
                string[] ky = DataXml.Ky(DataXml.Text(f, "period").Trim(), DataXml.Text(f, "year").Trim());
                string loai = DataXml.Text(f, "addition");
                string lan = DataXml.Text(f, "lanKeKhai");
                Set(d, tk + "maTKhai", DataXml.Text(f, "type"));
                Set(d, tk + "tenTKhai", DataXml.Text(f, "name"));
                Set(d, tk + "loaiTKhai", loai.Length > 0 ? loai : "C");
                Set(d, tk + "KyKKhaiThue/kieuKy", ky[0]);
                Set(d, tk + "KyKKhaiThue/kyKKhai", ky[1]);
                Set(d, tk + "maCQTNoiNop", DataXml.Text(f, "toCode"));
                Set(d, tk + "tenCQTNoiNop", DataXml.Text(f, "toName"));
                Set(d, tk + "ngayLapTKhai", DateTime.Now.ToString("yyyy-MM-dd"));
                Set(d, tk + "soLan", lan.Length > 0 ? lan : "0");
                Set(d, nnt + "mst", sKey_MADN);
                string[] cells = { "tenNNT", "D_4", "dchiNNT", "D_6", "tenHuyenNNT", "D_8", "tenTinhNNT", "D_10",
                    "dthoaiNNT", "D_12", "faxNNT", "D_14", "emailNNT", "D_16" };
                for (int i = 0; i < cells.Length; i += 2)
                {
                    string v = DataXml.Get(h, cells[i + 1]);
                    Set(d, nnt + cells[i], v.Length > 0 ? v : null);
                }
                Set(d, ct, null);
                if (loaiDKy != null)
                {
                    string serial = DataXml.Text(f, "serialCKS"), chuThe = DataXml.Text(f, "chuKySo");
                    Set(d, ct + "/loaiDKy", loaiDKy.ToString());
                    Set(d, ct + "/ChungThuSo/serial", serial.Length > 0 ? serial : DataXml.Get(h, "serialCKS"));
                    Set(d, ct + "/ChungThuSo/chuThe", chuThe.Length > 0 ? chuThe : DataXml.Get(h, "chuKySo"));
                    Set(d, ct + "/TVAN/ten", ConfigurationManager.AppSettings["TVANname"] ?? "");
                    Set(d, ct + "/TVAN/mst", ConfigurationManager.AppSettings["TVANidentity"] ?? "");
                    Set(d, ct + "/NguoiLienHe/ten", DataXml.Get(h, "D_34"));
                    Set(d, ct + "/NguoiLienHe/dthoai", DataXml.Get(h, "D_36"));
                    Set(d, ct + "/NguoiLienHe/email", DataXml.Get(h, "D_38"));
                }

                string xmlName = DataXml.Text(f, "xmlName");
                if (xmlName.Length == 0) xmlName = DataXml.Text(f, "type") + "_" + id + ".xml";
                string path = DataXml.FolderPDF(StartupPath, KhaiThu, sKey_MADN, DataXml.Text(f, "year").Trim()) + "\\" + xmlName;
                DataXml.SaveXml(d, path);
                filePath = DataXml.Relative(StartupPath, path);
                DataXml.SetNodes(sPathDatabase, id, "filePath", filePath, "xmlName", xmlName);
                return "";
            }
            catch (Exception ex)
            {
                return "Lỗi tạo tờ khai XML: " + ex.Message;
            }
        }

        // A copy of e without namespaces and without signatures.
        static XmlElement Plain(XmlDocument d, XmlElement e)
        {
            XmlElement c = d.CreateElement(e.LocalName);
            foreach (XmlAttribute a in e.Attributes)
                if (a.Prefix != "xmlns" && a.Name != "xmlns" && a.Prefix != "xsi") c.SetAttribute(a.LocalName, a.Value);
            foreach (XmlNode n in e.ChildNodes)
            {
                if (n is XmlElement) { if (n.LocalName != "Signature") c.AppendChild(Plain(d, (XmlElement)n)); }
                else if (n is XmlText || n is XmlCDataSection) c.AppendChild(d.CreateTextNode(n.Value));
            }
            return c;
        }

        // Finds or creates the element at path (below the root) and sets its text unless value is null.
        static void Set(XmlDocument d, string path, string value)
        {
            XmlNode n = d.DocumentElement;
            foreach (string s in path.Split('/'))
                n = n.SelectSingleNode(s) ?? n.AppendChild(d.CreateElement(s));
            if (value != null) n.InnerText = value;
        }
    }
}
