// Stands in for the ImportPDF library (clsImportPDF): import of a declaration made by the tax authority's HTKK program.
// ImportXMLHTKK reads an HTKK XML declaration (HSoThueDTu/HSoKhaiThue/TTinChung/TTinTKhaiThue/{TKhaiThue, NNT}),
// copies it under <StartupPath>\<DataFolderName><MST>\FilePDF\<year>\ and adds its record to that MST's data.xml;
// the group of each form code comes from DanhMucToKhai.xml beside this assembly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Xml;
using Generators;

namespace ImportPDF
{
    public class clsImportPDF
    {
        public SortedList DanhMucGhiChuHoaDon, DanhMucCoQuanThue, DanhMucHangHoaTTDB, DanhMucKhoangSan, DanhMucNhom_NNKD,
            DanhMucThue_BVMT, DanhMucKhoangSanTAIN, DanhMucKhoangSanTAIN1, DanhMucLyDoChayHongHD;
        public string Key_MADN, DataFolderName, StartupPath;

        // Only ImportFromHTKK reaches this, and nothing calls ImportFromHTKK.
        public bool ImportPDFHTKK(string fileName)
        {
            throw new NotSupportedException("Chỉ nhận tờ khai HTKK dạng XML; nhập tờ khai từ tệp PDF không được hỗ trợ.");
        }

        public bool ImportXMLHTKK(string fileName)
        {
            XmlDocument doc = new XmlDocument();
            try { doc.Load(fileName); }
            catch (XmlException) { throw new Exception("Tệp " + Path.GetFileName(fileName) + " không phải tệp XML."); }
            XmlNode tk = doc.SelectSingleNode("/*[local-name()='HSoThueDTu']/*[local-name()='HSoKhaiThue']/*[local-name()='TTinChung']/*[local-name()='TTinTKhaiThue']");
            XmlElement tkThue = tk == null ? null : DataXml.Find(tk, "TKhaiThue");
            string maTKhai = DataXml.FindText(tkThue, "maTKhai");
            string[] ky = DataXml.FindText(tkThue, "kyKKhai").Split('/');
            string year = ky[ky.Length - 1].Trim();
            int y;
            if (tkThue == null || maTKhai.Length == 0 || year.Length != 4 || !int.TryParse(year, out y))
                throw new Exception("Tệp " + Path.GetFileName(fileName) + " không phải tờ khai thuế HTKK (thiếu TKhaiThue/maTKhai hoặc kỳ kê khai).");
            string mst = DataXml.FindText(DataXml.Find(tk, "NNT"), "mst");
            if (mst.Replace(" ", "") != Key_MADN.Trim())
                throw new Exception("Tờ khai của mã số thuế " + mst + ", không phải của doanh nghiệp " + Key_MADN + ".");
            XmlElement form = DataXml.Catalogue(maTKhai);
            if (form == null)
                throw new Exception("Mã tờ khai " + maTKhai + " (" + DataXml.FindText(tkThue, "tenTKhai") + ") không có trong danh mục DanhMucToKhai.xml.");

            string kieuKy = DataXml.FindText(tkThue, "kieuKy");
            string period = kieuKy == "Q" ? "Q" + ky[0].Trim().TrimStart('0') : kieuKy == "M" ? ky[0].Trim().PadLeft(2, '0') : "";
            string folder = (DataFolderName ?? "").Length > 0 ? DataFolderName : "Data\\";
            string mstFolder = StartupPath + "\\" + folder + Key_MADN;
            string dir = mstFolder + "\\FilePDF\\" + year;
            Directory.CreateDirectory(dir);
            string name = Path.GetFileNameWithoutExtension(fileName), copy = name + ".xml";
            for (int i = 1; File.Exists(dir + "\\" + copy); i++) copy = name + "_" + i + ".xml";
            File.Copy(fileName, dir + "\\" + copy);
            string rel = DataXml.Relative(StartupPath, dir + "\\" + copy);

            string db = mstFolder + "\\" + Path.GetFileName((ConfigurationManager.AppSettings["xmlDatabasePath"] ?? "data.xml").Replace('\\', '/'));
            DataXml.CreateIfMissing(db);
            string ten = DataXml.FindText(tkThue, "tenTKhai");
            string loai = DataXml.FindText(tkThue, "loaiTKhai");
            Dictionary<string, string> f = new Dictionary<string, string>();
            f["ref"] = Guid.NewGuid().ToString();
            f["sendType"] = form.GetAttribute("nhom");
            f["toCode"] = DataXml.FindText(tkThue, "maCQTNoiNop");
            f["toName"] = DataXml.FindText(tkThue, "tenCQTNoiNop");
            f["addition"] = loai.Length > 0 ? loai : "C";
            f["fileType"] = "3";
            f["type"] = form.HasAttribute("type") ? form.GetAttribute("type") : maTKhai;
            f["name"] = ten.Length > 0 ? ten : form.GetAttribute("ten");
            f["sendFunction"] = "0006";
            f["period"] = period;
            f["year"] = year;
            f["xmlName"] = copy;
            f["xmlPath"] = rel;
            f["filePath"] = rel;
            f["isSign"] = "0";
            f["dateCreate"] = f["dateEdit"] = f["ngayKeKhai"] = DataXml.Now();
            f["userCreate"] = f["userEdit"] = Key_MADN;
            f["status"] = "0";
            f["statusText"] = "Chưa in";
            f["isImport"] = "1";
            f["lanKeKhai"] = DataXml.FindText(tkThue, "soLan");
            f["version"] = DataXml.ProgramVersion();
            DataXml.Append(db, f);
            return true;
        }
    }
}
