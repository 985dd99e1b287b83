// Part of the TVAN stand-in (see Program.cs): the reply envelopes the client parses and the processing run at
// ConfirmMsg, which builds a message's notices (;100 received, ;105 tax office, ;101 result) from what was stored.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;

namespace TvanServer
{
    class Notice
    {
        public string Type, Function = "", Reference = "", To = "", Name = "", Year = "", Period = "", Content = "";
        public string ErrorCode, ErrorText, ResultCode, ResultText, FileName, FileType, Description = "";
        public byte[] Attachment;
    }

    class Notices
    {
        readonly Store store;
        public Notices(Store store) { this.store = store; }

        // Reply texts are spliced raw into XML by the client, so they carry no markup characters.
        public static string Clean(string s)
        {
            return s == null ? null : s.Normalize(NormalizationForm.FormC).Replace('<', ' ').Replace('>', ' ').Replace('&', ' ');
        }

        static string Now() { return DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture); }

        public static Notice From(XmlElement m, string type)
        {
            int y;
            return new Notice
            {
                Type = type, Function = m.GetAttribute("function"), Reference = m.GetAttribute("ref"), To = m.GetAttribute("mst"),
                Name = m.GetAttribute("name"), Period = m.GetAttribute("period"),
                Year = int.TryParse(m.GetAttribute("year"), out y) ? y.ToString() : ""
            };
        }

        public string Build(Notice n)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter w = XmlWriter.Create(sb, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                w.WriteStartElement("Envelope");
                w.WriteStartElement("Header");
                w.WriteStartElement("Reference");
                w.WriteElementString("version", "1.00");
                w.WriteElementString("messageId", Guid.NewGuid().ToString());
                w.WriteEndElement();
                w.WriteStartElement("SendApplication");
                w.WriteElementString("name", Clean(store.Setting("TvanName")));
                w.WriteElementString("createMessageIssue", DateTime.Now.ToString("s", CultureInfo.InvariantCulture));
                w.WriteEndElement();
                w.WriteStartElement("From");
                w.WriteElementString("name", Clean(store.Setting("TvanName")));
                w.WriteElementString("identity", Clean(store.Setting("TvanIdentity")));
                w.WriteEndElement();
                w.WriteStartElement("To");
                w.WriteElementString("identity", Clean(n.To));
                w.WriteEndElement();
                w.WriteStartElement("Subject");
                w.WriteElementString("type", n.Type);
                w.WriteElementString("function", Clean(n.Function));
                w.WriteElementString("reference", Clean(n.Reference));
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteStartElement("Body");
                w.WriteStartElement("Content");
                w.WriteStartElement("Declaration");
                w.WriteElementString("reference", Clean(n.Reference));
                w.WriteStartElement("AdditionalInformation");
                w.WriteElementString("content", Clean(n.Content));
                w.WriteElementString("name", Clean(n.Name));
                w.WriteElementString("year", n.Year);
                w.WriteElementString("period", Clean(n.Period));
                if (n.ErrorCode != null)
                {
                    w.WriteElementString("errorCode", Clean(n.ErrorCode));
                    w.WriteElementString("errorText", Clean(n.ErrorText));
                }
                if (n.ResultCode != null) w.WriteElementString("resultCode", Clean(n.ResultCode));
                if (n.ResultText != null) w.WriteElementString("resultText", Clean(n.ResultText));
                w.WriteEndElement();
                if (n.Attachment != null)
                {
                    w.WriteStartElement("AttachDocuments");
                    w.WriteStartElement("AttachDocumentItem");
                    w.WriteElementString("sequence", "1");
                    w.WriteStartElement("AttachedFiles");
                    w.WriteStartElement("AttachedFile");
                    w.WriteElementString("fileName", Clean(n.FileName));
                    w.WriteElementString("fileType", n.FileType);
                    w.WriteElementString("content", Convert.ToBase64String(n.Attachment));
                    w.WriteElementString("description", Clean(n.Description));
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + sb;
        }

        void Add(XmlDocument message, Notice n)
        {
            XmlElement e = message.CreateElement("Notice");
            e.SetAttribute("seq", store.Next("seq").ToString());
            e.SetAttribute("type", n.Type);
            e.SetAttribute("created", Now());
            e.SetAttribute("delivered", "0");
            e.InnerText = Build(n);
            message.DocumentElement.AppendChild(e);
        }

        static string Sub(string type) { int i = type.IndexOf(';'); return i < 0 ? type : type.Substring(i + 1); }

        static byte[] Doc(Action<XmlWriter> body)
        {
            MemoryStream ms = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true }))
                body(w);
            return ms.ToArray();
        }

        // Runs when a message of channel 0 is confirmed.
        public void Process(XmlDocument message)
        {
            XmlElement m = message.DocumentElement;
            string dir = store.MessageDir(m.GetAttribute("ref"));
            byte[] file = File.ReadAllBytes(Path.Combine(dir, "file.bin"));
            Notice received = From(m, ";100");
            received.Content = "TVAN đã tiếp nhận " + m.GetAttribute("name") + ", chờ gửi cơ quan thuế";
            Add(message, received);

            X509Certificate2 signer = null;
            string error = null;
            if (m.GetAttribute("function") != "50" || Signatures.HasXmlSignature(file))
                error = Signatures.Check(m.GetAttribute("fileType"), file, out signer);
            if (m.GetAttribute("function") == "30") Ntdt(message, file, error, signer);
            else if (m.GetAttribute("type").StartsWith("G12;")) Registration(message, file, error);
            else Declaration(message, file, error);
        }

        void Result(XmlDocument message, Notice n, string error, string errorCode, string resultText)
        {
            XmlElement m = message.DocumentElement;
            if (error != null)
            {
                n.ErrorCode = errorCode;
                n.ErrorText = error;
                resultText = "Không chấp nhận " + m.GetAttribute("name") + ": " + error;
            }
            n.ResultText = resultText;
            m.SetAttribute("result", error == null ? "accepted" : "refused");
            m.SetAttribute("resultText", Clean(resultText));
            Add(message, n);
        }

        byte[] ThongBao(XmlElement m, bool accepted, string error, string resultCode)
        {
            return Doc(w =>
            {
                w.WriteStartElement("THONGBAO");
                w.WriteElementString("MST", m.GetAttribute("mst"));
                w.WriteElementString("TEN_NNT", m.GetAttribute("taxpayer"));
                w.WriteElementString("MA_TKHAI", m.GetAttribute("type"));
                w.WriteElementString("TEN_TKHAI", m.GetAttribute("name"));
                w.WriteElementString("KY_KKHAI", m.GetAttribute("period"));
                w.WriteElementString("NAM_KKHAI", m.GetAttribute("year"));
                w.WriteElementString("LAN_KHAI", m.GetAttribute("lanKeKhai"));
                w.WriteElementString("MA_GDICH", m.GetAttribute("ref"));
                w.WriteElementString("NGAY_NOP", m.GetAttribute("received"));
                w.WriteElementString("MA_CQT", m.GetAttribute("to"));
                w.WriteElementString("TEN_CQT", m.GetAttribute("toName"));
                w.WriteElementString("KET_QUA", accepted ? "Chấp nhận" : "Không chấp nhận");
                w.WriteElementString("MA_KQUA", resultCode ?? "");
                w.WriteElementString("LY_DO", error ?? "");
                w.WriteElementString("NGAY_TBAO", Now());
                w.WriteEndElement();
            });
        }

        Notice Final(XmlElement m, byte[] attachment, string description)
        {
            Notice n = From(m, ";101");
            n.FileName = "ThongBao_" + m.GetAttribute("ref") + ".xml";
            n.FileType = "3";
            n.Attachment = attachment;
            n.Description = description;
            return n;
        }

        void Declaration(XmlDocument message, byte[] file, string error)
        {
            XmlElement m = message.DocumentElement;
            string code = Sub(m.GetAttribute("type")), errorCode = code + ":CKS";
            if (error == null && m.GetAttribute("fileType") == "3")
            {
                XmlDocument x = new XmlDocument { XmlResolver = null };
                x.Load(new MemoryStream(file));
                XmlNode node = x.SelectSingleNode("//*[translate(local-name(),'MST','mst')='mst']");
                if (node != null && node.InnerText.Trim().Length > 0 && node.InnerText.Trim() != m.GetAttribute("mst"))
                {
                    error = "MST trên tờ khai " + node.InnerText.Trim() + " khác MST người nộp thuế " + m.GetAttribute("mst");
                    errorCode = code + ":MST";
                }
            }
            string resultCode = code + (error == null ? ":01" : ":00");
            Notice n = Final(m, ThongBao(m, error == null, error, resultCode), "Thông báo kết quả " + m.GetAttribute("name"));
            n.ResultCode = resultCode;
            Result(message, n, error, errorCode, "Chấp nhận hồ sơ " + m.GetAttribute("name") + " kỳ " + m.GetAttribute("period") + "/" + m.GetAttribute("year") + " lần " + m.GetAttribute("lanKeKhai"));
        }

        XmlElement Taxpayer(XmlDocument reg, string mst)
        {
            foreach (XmlElement e in reg.DocumentElement.SelectNodes("Mst"))
                if (e.GetAttribute("id") == mst) return e;
            XmlElement n = reg.CreateElement("Mst");
            n.SetAttribute("id", mst);
            reg.DocumentElement.AppendChild(n);
            return n;
        }

        static string Norm(string name) { return name.Replace("_", "").ToLowerInvariant(); }

        // Declaration codes and start periods listed in a registration form: an element with a code child
        // (maToKhai / maTK / ma_tkhai, other than the form's own code) and optional start period and year children.
        static List<string[]> ListedDeclarations(byte[] file, string form, string period, string year)
        {
            List<string[]> r = new List<string[]>();
            XmlDocument x = new XmlDocument { XmlResolver = null };
            x.Load(new MemoryStream(file));
            foreach (XmlElement e in x.SelectNodes("//*"))
            {
                string code = null, p = period, y = year;
                foreach (XmlNode c in e.ChildNodes)
                {
                    if (!(c is XmlElement) || c.InnerText.Trim().Length == 0) continue;
                    string n = Norm(c.LocalName), v = c.InnerText.Trim();
                    if (n == "matokhai" || n == "matk" || n == "matkhai") code = v;
                    else if (n == "kybatdau" || n == "tuky" || n == "kykekhai") p = v;
                    else if (n == "nambatdau" || n == "tunam" || n == "namkekhai") y = v;
                }
                if (code != null && code != form)
                {
                    if (p.Contains("/") && y == year) { y = p.Substring(p.LastIndexOf('/') + 1); p = p.Substring(0, p.LastIndexOf('/')); }
                    r.Add(new[] { code, p, y });
                }
            }
            return r;
        }

        void Registration(XmlDocument message, byte[] file, string error)
        {
            XmlElement m = message.DocumentElement;
            string sub = Sub(m.GetAttribute("type")), errorCode = sub + ":CKS", resultCode = sub + ":02";
            XmlDocument reg = store.Load("registrations.xml", "Registrations");
            XmlElement tp = Taxpayer(reg, m.GetAttribute("mst"));
            if (error == null)
            {
                if (sub == "200" || sub == "210") tp.SetAttribute("tvan", "1");
                else if (sub == "204" || sub == "214") tp.SetAttribute("tvan", "0");
                else if (sub == "201" || sub == "220" || sub == "203" || sub == "219")
                {
                    List<string[]> list = ListedDeclarations(file, sub, m.GetAttribute("period"), m.GetAttribute("year"));
                    if (tp.GetAttribute("tvan") != "1") { error = "Người nộp thuế chưa đăng ký sử dụng dịch vụ T-VAN"; errorCode = sub + ":DK"; }
                    else if (list.Count == 0) { error = "Tờ đăng ký không có tờ khai nào"; errorCode = sub + ":DS"; }
                    else
                    {
                        List<string> codes = new List<string>();
                        foreach (string[] d in list)
                        {
                            codes.Add(d[0] + ":02(" + d[1] + "/" + d[2] + ")");
                            XmlElement e = reg.CreateElement("ToKhai");
                            e.SetAttribute("code", d[0]);
                            e.SetAttribute("period", d[1]);
                            e.SetAttribute("year", d[2]);
                            e.SetAttribute("state", sub == "201" || sub == "220" ? "registered" : "stopped");
                            tp.AppendChild(e);
                        }
                        resultCode = string.Join(";", codes.ToArray());
                    }
                }
            }
            if (error == null) store.Save(reg, "registrations.xml");
            else resultCode = sub + ":00";
            Notice n = Final(m, ThongBao(m, error == null, error, resultCode), "Thông báo kết quả " + m.GetAttribute("name"));
            n.ResultCode = resultCode;
            Result(message, n, error, errorCode, "Chấp nhận " + m.GetAttribute("name"));
        }

        byte[] Data(XmlElement m, string tranCode, string msgId, Action<XmlWriter> giaoDich)
        {
            return Doc(w =>
            {
                w.WriteStartElement("DATA");
                w.WriteStartElement("HEADER");
                w.WriteElementString("TRAN_CODE", tranCode);
                w.WriteElementString("MSG_ID", msgId);
                w.WriteElementString("MSG_REFID", m.GetAttribute("ref"));
                w.WriteElementString("SEND_DATE", Now());
                w.WriteEndElement();
                w.WriteStartElement("BODY");
                w.WriteStartElement("ROW");
                w.WriteStartElement("GIAODICH");
                giaoDich(w);
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            });
        }

        static string Text(XmlNode parent, string name)
        {
            XmlNode n = parent == null ? null : parent.SelectSingleNode(".//" + name);
            return n == null ? "" : n.InnerText.Trim();
        }

        static void Copy(XmlWriter w, string name, XmlNode source)
        {
            w.WriteStartElement(name);
            if (source != null) foreach (XmlNode c in source.ChildNodes) c.WriteTo(w);
            w.WriteEndElement();
        }

        // Electronic tax payment (function 30): tax office stage (;105) then the bank's answer (;101).
        void Ntdt(XmlDocument message, byte[] file, string error, X509Certificate2 signer)
        {
            XmlElement m = message.DocumentElement;
            string sub = Sub(m.GetAttribute("type")), mst = m.GetAttribute("mst"), errorCode = sub + ":CKS";
            XmlDocument x = new XmlDocument { XmlResolver = null };
            x.Load(new MemoryStream(file));
            XmlDocument reg = store.Load("registrations.xml", "Registrations");
            XmlElement tp = Taxpayer(reg, mst);
            string tran = sub == "06005" ? "06008" : sub == "03001" ? "06001" : sub == "06009" ? "06010" : sub == "06015" ? "06016" : "";
            if (error == null && tran == "") { error = "Loại giao dịch " + sub + " không được hỗ trợ"; errorCode = sub + ":LOAI"; }
            XmlNode bank = null;
            string bankCode = Text(x.DocumentElement, "MA_NHANG");
            foreach (XmlElement b in tp.SelectNodes("Bank"))
                if (bankCode == "" || b.GetAttribute("code") == bankCode) bank = b;
            if (error == null && sub != "06005" && bank == null)
            {
                error = "Người nộp thuế chưa đăng ký nộp thuế điện tử với ngân hàng " + bankCode;
                errorCode = sub + ":NH";
            }
            if (error == null && (sub == "06005" || sub == "03001"))
            {
                Notice tct = From(m, ";105");
                tct.FileName = "ThongBao_TCT_" + m.GetAttribute("ref") + ".xml";
                tct.FileType = "3";
                tct.ResultText = "Cơ quan thuế đã tiếp nhận " + m.GetAttribute("name") + ", đã chuyển ngân hàng";
                tct.Attachment = Data(m, "06002", Guid.NewGuid().ToString(), w =>
                {
                    w.WriteStartElement("THONGBAO");
                    w.WriteElementString("MST", mst);
                    w.WriteElementString("NOI_DUNG", tct.ResultText);
                    w.WriteEndElement();
                });
                tct.Description = tct.ResultText;
                Add(message, tct);
            }
            byte[] doc;
            string id = error == null ? Guid.NewGuid().ToString() : "999";
            if (error != null)
                doc = Data(m, tran, id, w => { w.WriteStartElement("THONGBAO"); w.WriteElementString("MST", mst); w.WriteElementString("LY_DO", error); w.WriteEndElement(); });
            else if (sub == "06005")
            {
                XmlNode d = x.SelectSingleNode("//DKY_NTHUE");
                XmlElement b = (XmlElement)bank ?? reg.CreateElement("Bank");
                b.RemoveAll();
                b.SetAttribute("code", Text(d, "MA_NHANG"));
                b.SetAttribute("name", Text(d, "TEN_NHANG"));
                foreach (XmlNode s in d.SelectNodes(".//STK")) b.AppendChild(reg.CreateElement("STK")).InnerText = s.InnerText.Trim();
                tp.AppendChild(b);
                doc = Data(m, tran, id, w =>
                {
                    w.WriteStartElement("TBAO_DKY_NTHUE");
                    w.WriteStartElement("TBAO_TKHOAN_NH");
                    w.WriteElementString("MA_NHANG", Text(d, "MA_NHANG"));
                    w.WriteElementString("TEN_NHANG", Text(d, "TEN_NHANG"));
                    w.WriteStartElement("TTIN_TKHOAN");
                    foreach (XmlNode s in d.SelectNodes(".//STK")) w.WriteElementString("STK", s.InnerText.Trim());
                    w.WriteEndElement();
                    w.WriteElementString("VAN_ID", store.Setting("TvanIdentity"));
                    w.WriteElementString("MST", Text(d, "MST").Length > 0 ? Text(d, "MST") : mst);
                    w.WriteElementString("TEN_NNT", Text(d, "TEN_NNT"));
                    w.WriteElementString("SERIAL_CERT_NTHUE", signer == null ? "" : signer.SerialNumber);
                    w.WriteElementString("ISSUER_CERT_NTHUE", signer == null ? "" : signer.Issuer);
                    w.WriteEndElement();
                    w.WriteEndElement();
                });
            }
            else if (sub == "03001")
            {
                XmlNode ct = x.SelectSingleNode("//CHUNGTU");
                string so = store.Next("gnt_" + ((XmlElement)bank).GetAttribute("code")).ToString("D7");
                string mahieu = "GNT-" + ((XmlElement)bank).GetAttribute("code") + "-" + DateTime.Now.Year;
                XmlNode nh = ct.SelectSingleNode("NDUNG_CTU_NH") ?? ct.AppendChild(x.CreateElement("NDUNG_CTU_NH"));
                (nh.SelectSingleNode("MAHIEU_CTU") ?? nh.AppendChild(x.CreateElement("MAHIEU_CTU"))).InnerText = mahieu;
                (nh.SelectSingleNode("SO_CTU") ?? nh.AppendChild(x.CreateElement("SO_CTU"))).InnerText = so;
                m.SetAttribute("soCTu", so);
                m.SetAttribute("maHieuCTu", mahieu);
                doc = Data(m, tran, id, w => ct.WriteTo(w));
            }
            else if (sub == "06009")
            {
                XmlNode t = x.SelectSingleNode("//TDOI_TKHOAN_NT");
                foreach (XmlNode s in bank.SelectNodes("STK")) bank.RemoveChild(s);
                foreach (XmlNode s in t.SelectNodes(".//STK")) bank.AppendChild(reg.CreateElement("STK")).InnerText = s.InnerText.Trim();
                doc = Data(m, tran, id, w => { w.WriteStartElement("TBAO_TDOI_TKHOAN"); Copy(w, "TBAO_TKHOAN_NT", t); w.WriteEndElement(); });
            }
            else
            {
                XmlNode t = x.SelectSingleNode("//TBAO_NGUNG_NT");
                tp.RemoveChild(bank);
                doc = Data(m, tran, id, w => { w.WriteStartElement("TBAO_NGUNG"); Copy(w, "TBAO_NGUNG_NT", t); w.WriteEndElement(); });
            }
            if (error == null) store.Save(reg, "registrations.xml");
            Notice n = Final(m, doc, "Thông báo của ngân hàng về " + m.GetAttribute("name"));
            n.ResultCode = tran;
            Result(message, n, error, errorCode, "Ngân hàng chấp nhận " + m.GetAttribute("name"));
        }
    }
}
