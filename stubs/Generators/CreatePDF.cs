// Stands in for the CreatePDF library (clsCreatePDF): writes the PDF of a data.xml record (its fields and, when it has
// one, the values of its XML) with iTextSharp under <StartupPath>\Data|DataDemo\<MST>\FilePDF\<year>\, records its path,
// reads templates, and fills an HTML template with the values of a registration XML into a PDF document.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Generators;
using iTextSharp.text;
using iTextSharp.text.html.simpleparser;
using iTextSharp.text.pdf;

namespace CreatePDF
{
    public class clsCreatePDF
    {
        public bool KhaiThu;
        public string sPathDatabase, StartupPath, sKey_MADN;

        public string CreateFilePDF(string id, ref string filePath)
        {
            try
            {
                XmlNode f = getNodeFileHTML(id, sPathDatabase);
                if (f == null) return "Không tìm thấy tờ khai id " + id + " trong " + sPathDatabase;
                string xmlName = DataXml.Text(f, "xmlName");
                string name = xmlName.Length > 0 ? Path.GetFileNameWithoutExtension(xmlName) : DataXml.Text(f, "type") + "_" + id;
                string path = DataXml.FolderPDF(StartupPath, KhaiThu, sKey_MADN, DataXml.Text(f, "year").Trim()) + "\\" + name + ".pdf";
                BaseFont bf = Face();
                Document doc = new Document(PageSize.A4);
                using (FileStream fs = new FileStream(path, FileMode.Create))
                {
                    PdfWriter.GetInstance(doc, fs);
                    doc.Open();
                    Paragraph title = new Paragraph(DataXml.Text(f, "name"), new Font(bf, 14, Font.BOLD));
                    title.Alignment = Element.ALIGN_CENTER;
                    title.SpacingAfter = 12;
                    doc.Add(title);
                    doc.Add(Table(bf, Fields(f)));
                    XmlDocument src = DataXml.SourceXml(StartupPath, f);
                    if (src != null)
                    {
                        doc.Add(new Paragraph(" "));
                        doc.Add(Table(bf, DataXml.Leaves(src)));
                    }
                    doc.Close();
                }
                filePath = DataXml.Relative(StartupPath, path);
                SetpdfPathInFileDatabaseXML(id, filePath, sPathDatabase);
                return "";
            }
            catch (Exception ex)
            {
                return "Lỗi tạo tờ khai PDF: " + ex.Message;
            }
        }

        // The PDF is the record's file, so pdfPath and filePath both take the path (as AppendFileToDataXML writes them).
        public void SetpdfPathInFileDatabaseXML(string id, string pdfPath, string databasePath)
        {
            DataXml.SetNodes(databasePath, id, "pdfName", Path.GetFileName(pdfPath.Replace('\\', '/')), "pdfPath", pdfPath, "filePath", pdfPath);
        }

        public XmlNode getNodeFileHTML(string id, string databasePath)
        {
            return DataXml.GetFile(databasePath, id);
        }

        public string getContentFileHTML(string htmFilePath)
        {
            return File.ReadAllText(htmFilePath, Encoding.UTF8);
        }

        // Replaces $<CellID>$ (Cell elements with CellID/Value) and $<element name>$ (other elements with text) in the
        // HTML template with the values of the XML, then writes the HTML into the open document.
        public void AddFielDocPDF(Document doc, PdfWriter writer, string xmlPath, string htmlContents)
        {
            XmlDocument x = new XmlDocument();
            x.Load(xmlPath);
            foreach (XmlElement e in x.SelectNodes("//*"))
            {
                if (e.HasAttribute("CellID")) htmlContents = htmlContents.Replace("$" + e.GetAttribute("CellID") + "$", Html(e.GetAttribute("Value")));
                else if (e.SelectSingleNode("*") == null) htmlContents = htmlContents.Replace("$" + e.LocalName + "$", Html(e.InnerText));
            }
            string face = Path.Combine(DataXml.AssemblyFolder, "times.ttf");
            StyleSheet style = new StyleSheet();
            if (File.Exists(face))
            {
                FontFactory.Register(face, "vnface");
                style.LoadTagStyle("body", "face", "vnface");
                style.LoadTagStyle("body", "encoding", BaseFont.IDENTITY_H);
            }
            foreach (IElement e in HtmlWorker.ParseToList(new StringReader(htmlContents), style)) doc.Add(e);
        }

        static string Html(string s)
        {
            return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        // times.ttf beside the program (Vietnamese text); Helvetica when it is missing.
        static BaseFont Face()
        {
            string face = Path.Combine(DataXml.AssemblyFolder, "times.ttf");
            return File.Exists(face) ? BaseFont.CreateFont(face, BaseFont.IDENTITY_H, BaseFont.EMBEDDED) : BaseFont.CreateFont();
        }

        List<KeyValuePair<string, string>> Fields(XmlNode f)
        {
            Dictionary<string, string> h = DataXml.Header(sPathDatabase);
            string period = DataXml.Text(f, "period").Trim();
            List<KeyValuePair<string, string>> l = new List<KeyValuePair<string, string>>();
            l.Add(new KeyValuePair<string, string>("Mã số thuế", sKey_MADN));
            l.Add(new KeyValuePair<string, string>("Người nộp thuế", DataXml.Get(h, "D_4")));
            l.Add(new KeyValuePair<string, string>("Mã tờ khai", DataXml.Text(f, "type")));
            l.Add(new KeyValuePair<string, string>("Kỳ tính thuế", (period.Length > 0 ? period + "/" : "") + DataXml.Text(f, "year").Trim()));
            l.Add(new KeyValuePair<string, string>("Lần khai", DataXml.Text(f, "lanKeKhai")));
            l.Add(new KeyValuePair<string, string>("Nơi nộp", (DataXml.Text(f, "toCode") + " " + DataXml.Text(f, "toName")).Trim()));
            l.Add(new KeyValuePair<string, string>("Ngày lập", DataXml.Text(f, "dateCreate")));
            return l;
        }

        static PdfPTable Table(BaseFont bf, List<KeyValuePair<string, string>> rows)
        {
            PdfPTable t = new PdfPTable(new float[] { 2, 3 });
            t.WidthPercentage = 100;
            Font font = new Font(bf, 10);
            foreach (KeyValuePair<string, string> r in rows)
            {
                t.AddCell(new Phrase(r.Key, font));
                t.AddCell(new Phrase(r.Value, font));
            }
            return t;
        }
    }
}
