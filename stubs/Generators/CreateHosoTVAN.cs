// Stands in for the CreateHosoTVAN library (clsCreateHosoTVAN): adds the TVAN registration form record (G12;200 for the
// taxpayer in its data.xml, G12;210 for the tax agent in <data folder>\ManageDatabase.xml) with the tax office of the
// company header Header_01.xml and the chosen certificate; XmlSampleGenerator.CreateToKhaiXmlDK_TVAN writes its XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Generators;

namespace CreateHosoTVAN
{
    public class clsCreateHosoTVAN
    {
        public string Key_MADN, StartupPath, sVersion, sPathDatabase;
        public X509Certificate2 objCertificate;

        public string create01_DK_T_VAN()
        {
            return Create(sPathDatabase, Key_MADN, "200", "0001");
        }

        public string create01_DK_T_VAN_DLT()
        {
            string db = Path.GetDirectoryName(Path.GetDirectoryName(sPathDatabase.Replace('\\', Path.DirectorySeparatorChar))) + "\\ManageDatabase.xml";
            return Create(db, DataXml.Get(DataXml.Header(sPathDatabase), "D_42"), "210", "0008");
        }

        string Create(string db, string mst, string type, string sendFunction)
        {
            Dictionary<string, string> h = DataXml.Header(sPathDatabase);
            string year = DateTime.Now.Year.ToString();
            bool chiCuc = DataXml.Get(h, "R_28").Length > 0;
            DataXml.CreateIfMissing(db);
            Dictionary<string, string> f = new Dictionary<string, string>();
            f["ref"] = Guid.NewGuid().ToString();
            f["sendType"] = "G12";
            f["toCode"] = DataXml.Get(h, chiCuc ? "R_28" : "R_26");
            f["toName"] = DataXml.Get(h, chiCuc ? "D_28" : "D_26");
            f["addition"] = "C";
            f["fileType"] = "3";
            f["type"] = type;
            f["name"] = DataXml.Catalogue(type).GetAttribute("ten");
            f["sendFunction"] = sendFunction;
            f["period"] = "";
            f["year"] = year;
            f["xmlName"] = type + "_DK_TVAN_" + mst + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xml";
            f["isSign"] = "0";
            f["dateCreate"] = f["dateEdit"] = f["ngayKeKhai"] = DataXml.Now();
            f["userCreate"] = f["userEdit"] = mst;
            f["status"] = "0";
            f["statusText"] = "Chưa in";
            f["isImport"] = "0";
            f["lanKeKhai"] = "0";
            f["version"] = sVersion;
            if (objCertificate != null)
            {
                f["chuKySo"] = objCertificate.Subject;
                f["serialCKS"] = objCertificate.SerialNumber;
            }
            return DataXml.Append(db, f);
        }
    }
}
