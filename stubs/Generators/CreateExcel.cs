// Stands in for the CreateExcel library. clsCreateExcel writes the .xlsx of a data.xml record (its fields and, when it
// has one, the values of its XML) with ClosedXML under <StartupPath>\Data|DataDemo\<MST>\FilePDF\<year>\ and records
// it as the record's filePath. clsCreateExcelInterop drives Microsoft Excel, which these machines lack: it says so.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ClosedXML.Excel;
using Generators;

namespace CreateExcel
{
    public class clsCreateExcel
    {
        public bool KhaiThu;
        public string sPathDatabase, StartupPath, sKey_MADN, sKey_TENDN, sKey_TENDL, sKey_MADL;

        public string CreateExcelFile(string id, ref string filePath)
        {
            try
            {
                XmlNode f = DataXml.GetFile(sPathDatabase, id);
                if (f == null) return "Không tìm thấy tờ khai id " + id + " trong " + sPathDatabase;
                string xmlName = DataXml.Text(f, "xmlName");
                string name = xmlName.Length > 0 ? Path.GetFileNameWithoutExtension(xmlName) : DataXml.Text(f, "type") + "_" + id;
                string path = DataXml.FolderPDF(StartupPath, KhaiThu, sKey_MADN, DataXml.Text(f, "year").Trim()) + "\\" + name + ".xlsx";
                string period = DataXml.Text(f, "period").Trim();
                List<KeyValuePair<string, string>> rows = new List<KeyValuePair<string, string>>();
                rows.Add(new KeyValuePair<string, string>("Tên tờ khai", DataXml.Text(f, "name")));
                rows.Add(new KeyValuePair<string, string>("Mã số thuế", sKey_MADN));
                rows.Add(new KeyValuePair<string, string>("Người nộp thuế", sKey_TENDN));
                rows.Add(new KeyValuePair<string, string>("Mã tờ khai", DataXml.Text(f, "type")));
                rows.Add(new KeyValuePair<string, string>("Kỳ tính thuế", (period.Length > 0 ? period + "/" : "") + DataXml.Text(f, "year").Trim()));
                rows.Add(new KeyValuePair<string, string>("Lần khai", DataXml.Text(f, "lanKeKhai")));
                rows.Add(new KeyValuePair<string, string>("Nơi nộp", (DataXml.Text(f, "toCode") + " " + DataXml.Text(f, "toName")).Trim()));
                if ((sKey_MADL ?? "").Length > 0)
                {
                    rows.Add(new KeyValuePair<string, string>("Mã số thuế đại lý", sKey_MADL));
                    rows.Add(new KeyValuePair<string, string>("Tên đại lý thuế", sKey_TENDL));
                }
                XmlDocument src = DataXml.SourceXml(StartupPath, f);
                if (src != null) rows.AddRange(DataXml.Leaves(src));
                using (XLWorkbook wb = new XLWorkbook())
                {
                    IXLWorksheet ws = wb.Worksheets.Add("ToKhai");
                    for (int i = 0; i < rows.Count; i++)
                    {
                        ws.Cell(i + 1, 1).SetValue(rows[i].Key);
                        ws.Cell(i + 1, 2).SetValue(rows[i].Value);
                    }
                    wb.SaveAs(path);
                }
                filePath = DataXml.Relative(StartupPath, path);
                DataXml.SetNodes(sPathDatabase, id, "filePath", filePath);
                return "";
            }
            catch (Exception ex)
            {
                return "Lỗi tạo tờ khai Excel: " + ex.Message;
            }
        }
    }

    public class clsCreateExcelInterop
    {
        public bool KhaiThu;
        public string sPathDatabase, StartupPath, sKey_MADN, sKey_TENDN, sKey_TENDL, sKey_MADL;

        public string CreateExcelFile(string id, ref string filePath)
        {
            return "Máy này không có Microsoft Excel nên không tạo được tờ khai id " + id + " theo cách Interop; hãy đặt UseInterop khác 1.";
        }
    }
}
