// Part of the TVAN stand-in (see Program.cs): the filing service operations (TVANService.asmx and its XML twin).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;

namespace TvanServer
{
    class TvanService
    {
        const string BadLogin = "Tài khoản đăng nhập không hợp lệ";
        readonly Store store;
        readonly Notices notices;

        public TvanService(Store store)
        {
            this.store = store;
            notices = new Notices(store);
        }

        static string S(Dictionary<string, string> p, string name) { string v; return p.TryGetValue(name, out v) ? v : null; }
        static int I(Dictionary<string, string> p, string name) { string v = S(p, name); return string.IsNullOrEmpty(v) ? 0 : int.Parse(v, CultureInfo.InvariantCulture); }
        static byte[] B(Dictionary<string, string> p, string name) { string v = S(p, name); return v == null ? null : Convert.FromBase64String(v); }

        public object Call(string op, Dictionary<string, string> p)
        {
            switch (op)
            {
                case "SendMsg": return SendMsg(S(p, "msg"), S(p, "userName"), S(p, "pass"), B(p, "fileContent"), I(p, "isCompress"), 0);
                case "SendMsgWithType": return SendMsg(S(p, "msg"), S(p, "userName"), S(p, "pass"), B(p, "fileContent"), I(p, "isCompress"), I(p, "type"));
                case "ConfirmMsg": return ConfirmMsg(S(p, "msgId"), S(p, "userName"), S(p, "pass"), 0);
                case "ConfirmMsgWithType": return ConfirmMsg(S(p, "msgId"), S(p, "userName"), S(p, "pass"), I(p, "type"));
                case "RequestMsg": return RequestMsg(S(p, "reference"), S(p, "userName"), S(p, "pass"), I(p, "isCompress"), 0);
                case "RequestMsgWithType": return RequestMsg(S(p, "reference"), S(p, "userName"), S(p, "pass"), I(p, "isCompress"), I(p, "type"));
                case "ConfirmGotMsgByRef":
                case "ConfirmGotMsgByRefWithType": return ConfirmGot(S(p, "reference"), S(p, "userName"), S(p, "pass"));
                case "GetCurrentDateTime": return DateTime.Now;
                case "ChangePassword": return ChangePassword(S(p, "userName"), S(p, "oldPass"), S(p, "newPass"));
                case "GetTTSoThue": return GetTTSoThue(S(p, "pass"), S(p, "mst"));
                case "RegisteDaiLyThue": return RegisteDaiLyThue(S(p, "pass"), S(p, "msg"), B(p, "fileContent"), I(p, "isCompress"));
                case "RegisteTVANAccount": return RegisteTVANAccount(S(p, "msg"), B(p, "fileContent"));
            }
            throw new NotSupportedException("operation not supported: " + op);
        }

        public static byte[] Gunzip(byte[] data)
        {
            using (GZipStream gz = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                gz.CopyTo(output);
                return output.ToArray();
            }
        }

        // Reply to SendMsg: Subject/type and a plain-text Content.
        string Reply(string type, string reference, string text)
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
                w.WriteElementString("name", Notices.Clean(store.Setting("TvanName")));
                w.WriteEndElement();
                w.WriteStartElement("Subject");
                w.WriteElementString("type", type);
                w.WriteElementString("reference", Notices.Clean(reference ?? ""));
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteStartElement("Body");
                w.WriteElementString("Content", Notices.Clean(text));
                w.WriteEndElement();
                w.WriteEndElement();
            }
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + sb;
        }

        static string Node(XmlDocument d, string path) { XmlNode n = d.SelectSingleNode(path); return n == null ? "" : n.InnerText.Trim(); }

        string SendMsg(string msg, string user, string pass, byte[] fileContent, int isCompress, int channel)
        {
            if (!store.CheckAccount(user, pass)) return Reply(";103", "", BadLogin);
            XmlDocument env = new XmlDocument { XmlResolver = null };
            try
            {
                if (!msg.TrimStart().StartsWith("<")) msg = ObveDex.Compression.DeCompress(msg);
                env.LoadXml(msg);
            }
            catch (Exception) { return Reply(";103", "", "Thông điệp không đúng định dạng XML"); }
            const string info = "Envelope/Body/Content/Declaration/AdditionalInformation/";
            const string attached = "Envelope/Body/Content/Declaration/AttachDocuments/AttachDocumentItem/AttachedFiles/AttachedFile/";
            string reference = Node(env, "Envelope/Header/Subject/reference"), function = Node(env, "Envelope/Header/Subject/function");
            string name = Node(env, info + "name"), fileType = Node(env, attached + "fileType");
            if (!Store.ValidRef(reference) || Node(env, "Envelope/Header/Reference/messageId") != reference || function.Length == 0)
                return Reply(";103", reference, "Thông điệp thiếu mã giao dịch hoặc chức năng");
            byte[] file;
            if (function == "50")
            {
                file = Encoding.UTF8.GetBytes(Encoding.Unicode.GetString(Convert.FromBase64String(Node(env, attached + "content"))));
                fileType = "3";
                if (name.Length == 0) name = "Tờ khai XML";
            }
            else file = fileContent == null ? new byte[0] : isCompress == 1 ? Gunzip(fileContent) : fileContent;
            if (file.Length == 0) return Reply(";103", reference, "Tờ khai không có nội dung");
            string bad = null;
            string head = Encoding.ASCII.GetString(file, 0, Math.Min(4, file.Length));
            if (fileType == "0" && head != "%PDF") bad = "không phải tệp PDF";
            else if ((fileType == "1" || fileType == "2") && !head.StartsWith("PK")) bad = "không phải tệp Office (xlsx/docx)";
            else if (fileType == "3" || fileType.Length == 0)
            {
                try
                {
                    XmlDocument x = new XmlDocument { XmlResolver = null };
                    x.Load(new MemoryStream(file));
                    if (function == "30" && x.DocumentElement.Name != "DATA") bad = "giao dịch nộp thuế điện tử phải có gốc DATA";
                }
                catch (XmlException ex) { bad = "tệp XML không hợp lệ (" + ex.Message + ")"; }
            }
            if (bad != null) return Reply(";103", reference, "Tệp " + name + " " + bad);
            XmlDocument old = store.LoadMessage(reference);
            if (old != null && old.DocumentElement.GetAttribute("confirmed") == "1")
                return Reply(";103", reference, "Thông điệp " + reference + " đã được gửi trước đó");

            string dir = store.MessageDir(reference);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "envelope.xml"), msg, new UTF8Encoding(false));
            File.WriteAllBytes(Path.Combine(dir, "file.bin"), file);
            XmlDocument message = new XmlDocument();
            XmlElement m = message.CreateElement("Message");
            message.AppendChild(m);
            string mst = Node(env, "Envelope/Body/Content/Declaration/Agent/identity");
            if (mst.Length == 0) mst = Node(env, "Envelope/Header/From/identity");
            string[,] attrs = {
                { "ref", reference }, { "owner", user }, { "channel", channel.ToString() }, { "function", function },
                { "type", Node(env, "Envelope/Header/Subject/type") }, { "mst", mst },
                { "taxpayer", Node(env, "Envelope/Body/Content/Declaration/Agent/name") }, { "name", name },
                { "period", Node(env, info + "period") }, { "year", Node(env, info + "year") },
                { "lanKeKhai", Node(env, info + "lanKeKhai") }, { "fileType", fileType },
                { "to", Node(env, "Envelope/Header/To/identity") }, { "toName", Node(env, "Envelope/Header/To/name") },
                { "received", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture) },
                { "confirmed", "0" }, { "approval", "-1" } };
            for (int i = 0; i < attrs.GetLength(0); i++) m.SetAttribute(attrs[i, 0], attrs[i, 1]);
            store.SaveMessage(message);
            return Reply(";100", reference, "TVAN đã nhận " + name + ", mã giao dịch " + reference + ", lúc " + m.GetAttribute("received"));
        }

        int ConfirmMsg(string msgId, string user, string pass, int channel)
        {
            if (!store.CheckAccount(user, pass)) return 2;
            XmlDocument message = store.LoadMessage(msgId);
            if (message == null) return 1;
            XmlElement m = message.DocumentElement;
            if (m.GetAttribute("owner") != user || m.GetAttribute("channel") != channel.ToString()) return 1;
            if (m.GetAttribute("confirmed") == "1") return 0;
            m.SetAttribute("confirmed", "1");
            // The approval channel forwards nothing: the message waits for the approver.
            if (channel == 0) notices.Process(message);
            store.SaveMessage(message);
            return 0;
        }

        static XmlElement Oldest(XmlDocument message)
        {
            XmlElement best = null;
            foreach (XmlElement n in message.DocumentElement.SelectNodes("Notice[@delivered='0']"))
                if (best == null || long.Parse(n.GetAttribute("seq")) < long.Parse(best.GetAttribute("seq"))) best = n;
            return best;
        }

        string RequestMsg(string key, string user, string pass, int isCompress, int type)
        {
            string reply;
            Notice none = new Notice { Reference = key ?? "", To = key ?? "" };
            if (!store.CheckAccount(user, pass))
            {
                none.Type = ";999";
                none.Content = BadLogin;
                reply = notices.Build(none);
            }
            else if (type == 4)
            {
                XmlElement best = null;
                foreach (XmlDocument message in store.AllMessages())
                {
                    if (message.DocumentElement.GetAttribute("owner") != user || message.DocumentElement.GetAttribute("mst") != key) continue;
                    XmlElement n = Oldest(message);
                    if (n != null && (best == null || long.Parse(n.GetAttribute("seq")) < long.Parse(best.GetAttribute("seq")))) best = n;
                }
                none.Type = ";102";
                none.Content = "Không có thông báo mới cho mã số thuế " + key;
                reply = best != null ? best.InnerText : notices.Build(none);
            }
            else
            {
                XmlDocument message = store.LoadMessage(key);
                if (message == null || message.DocumentElement.GetAttribute("owner") != user || message.DocumentElement.GetAttribute("confirmed") != "1")
                {
                    none.Type = type == 1 ? ";103" : ";888";
                    none.Content = "TVAN không có thông điệp " + key + ", hãy gửi lại";
                    reply = notices.Build(none);
                }
                else
                {
                    XmlElement n = Oldest(message);
                    if (n != null) reply = n.InnerText;
                    else
                    {
                        none = Notices.From(message.DocumentElement, ";102");
                        none.Content = message.DocumentElement.GetAttribute("channel") == "1"
                            ? message.DocumentElement.GetAttribute("approval")
                            : "Chưa có phản hồi mới cho thông điệp " + key;
                        reply = notices.Build(none);
                    }
                }
            }
            return isCompress == 1 ? ObveDex.Compression.Compress(reply) : reply;
        }

        int ConfirmGot(string reference, string user, string pass)
        {
            if (!store.CheckAccount(user, pass)) return 2;
            XmlDocument message = store.LoadMessage(reference);
            if (message == null || message.DocumentElement.GetAttribute("owner") != user) return 1;
            XmlElement n = Oldest(message);
            if (n == null) return 1;
            n.SetAttribute("delivered", "1");
            store.SaveMessage(message);
            return 0;
        }

        string ChangePassword(string user, string oldPass, string newPass)
        {
            XmlDocument accounts = store.Load("accounts.xml", "Accounts");
            XmlElement a = store.FindAccount(accounts, user ?? "");
            if (a == null) return "Tài khoản không tồn tại";
            if (a.GetAttribute("pass") != (oldPass ?? "")) return "Mật khẩu cũ không đúng";
            if (string.IsNullOrEmpty(newPass)) return "Mật khẩu mới không được để trống";
            a.SetAttribute("pass", newPass);
            store.Save(accounts, "accounts.xml");
            return "Đổi mật khẩu thành công";
        }

        string GetTTSoThue(string pass, string mst)
        {
            if (pass != store.Setting("SystemPassword")) return "Tài khoản không hợp lệ";
            XmlDocument ledger = new XmlDocument();
            XmlElement root = ledger.CreateElement("SoThue");
            ledger.AppendChild(root);
            root.AppendChild(ledger.CreateElement("MST")).InnerText = mst;
            root.AppendChild(ledger.CreateElement("NgayLap")).InnerText = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture);
            XmlElement toKhai = (XmlElement)root.AppendChild(ledger.CreateElement("ToKhai"));
            XmlElement chungTu = (XmlElement)root.AppendChild(ledger.CreateElement("ChungTu"));
            foreach (XmlDocument message in store.AllMessages())
            {
                XmlElement m = message.DocumentElement;
                if (m.GetAttribute("mst") != mst || m.GetAttribute("confirmed") != "1") continue;
                XmlElement item = ledger.CreateElement("Item");
                string[,] map = { { "REF", "ref" }, { "MaTK", "type" }, { "Ten", "name" }, { "Ky", "period" }, { "Nam", "year" },
                    { "LanKhai", "lanKeKhai" }, { "NgayNop", "received" }, { "KetQua", "resultText" } };
                for (int i = 0; i < map.GetLength(0); i++) item.SetAttribute(map[i, 0], m.GetAttribute(map[i, 1]));
                item.SetAttribute("TrangThai", m.GetAttribute("channel") == "1" ? "Trình ký" : m.GetAttribute("result") == "" ? "Đang xử lý" : m.GetAttribute("result") == "accepted" ? "Chấp nhận" : "Không chấp nhận");
                toKhai.AppendChild(item);
                if (m.GetAttribute("soCTu").Length > 0)
                {
                    XmlElement ct = ledger.CreateElement("Item");
                    ct.SetAttribute("REF", m.GetAttribute("ref"));
                    ct.SetAttribute("MaHieu", m.GetAttribute("maHieuCTu"));
                    ct.SetAttribute("So", m.GetAttribute("soCTu"));
                    ct.SetAttribute("NgayNop", m.GetAttribute("received"));
                    chungTu.AppendChild(ct);
                }
            }
            return ledger.OuterXml;
        }

        // Agent registration from the host: the cells of Envelope/DailyInfo and the optional Envelope/TaiKhoanTVAN.
        string RegisteDaiLyThue(string pass, string msg, byte[] fileContent, int isCompress)
        {
            if (pass != store.Setting("SystemPassword")) return "3|Tài khoản không hợp lệ";
            XmlDocument d = new XmlDocument { XmlResolver = null };
            try { d.LoadXml(msg); }
            catch (Exception) { return "3|Thông tin đăng ký không đúng định dạng XML"; }
            Dictionary<string, string> cells = new Dictionary<string, string>();
            foreach (XmlElement c in d.SelectNodes("Envelope/DailyInfo/Cell"))
            {
                string id = c.GetAttribute("CellID");
                cells[id.Substring(id.LastIndexOf('_') + 1)] = c.GetAttribute("Value").Trim();
            }
            string v;
            string mst = cells.TryGetValue("4", out v) && v.Length > 0 ? v : Node(d, "Envelope/TaiKhoanTVAN/mst");
            if (mst.Length == 0) return "3|Thiếu mã số thuế đại lý";
            byte[] pdf = fileContent == null ? new byte[0] : isCompress == 1 ? Gunzip(fileContent) : fileContent;
            if (pdf.Length < 4 || Encoding.ASCII.GetString(pdf, 0, 4) != "%PDF") return "3|Thiếu tờ đăng ký dạng PDF";
            if (Node(d, "Envelope/TaiKhoanTVAN/serialCKS").Length > 0)
            {
                X509Certificate2 signer;
                string err = Signatures.Check("0", pdf, out signer);
                if (err != null) return "3|" + err;
            }
            string user = Node(d, "Envelope/TaiKhoanTVAN/taiKhoan");
            if (user.Length == 0) user = mst;
            // TaiKhoanTVAN/matKhau is the MD5 text the client keeps; without it a password is made and shown once.
            string passMd5 = Node(d, "Envelope/TaiKhoanTVAN/matKhau"), shown = "";
            if (passMd5.Length == 0)
            {
                byte[] rnd = new byte[6];
                using (RandomNumberGenerator g = RandomNumberGenerator.Create()) g.GetBytes(rnd);
                shown = Convert.ToBase64String(rnd).Replace('+', 'x').Replace('/', 'y');
                passMd5 = TVAN.Data.Encrypt.MD5(shown);
            }
            XmlDocument agents = store.Load("agents.xml", "Agents");
            XmlElement a = agents.CreateElement("Agent");
            a.SetAttribute("mst", mst);
            a.SetAttribute("user", user);
            a.SetAttribute("registered", DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
            string[,] fields = { { "4", "mst" }, { "6", "ten" }, { "8", "diaChi" }, { "10", "quanHuyen" }, { "12", "tinh" }, { "14", "dienThoai" },
                { "16", "fax" }, { "18", "email" }, { "20", "nganhNghe" }, { "22", "taiKhoanNH" }, { "24", "namTaiChinh" }, { "26", "nguoiKy" },
                { "34", "nguoiLienHe" }, { "36", "dienThoaiLienHe" }, { "38", "emailLienHe" } };
            for (int i = 0; i < fields.GetLength(0); i++)
                if (cells.TryGetValue(fields[i, 0], out v)) a.AppendChild(agents.CreateElement(fields[i, 1])).InnerText = fields[i, 0] == "24" ? v.Replace('/', '-') : v;
            agents.DocumentElement.AppendChild(a);
            store.Save(agents, "agents.xml");
            File.WriteAllBytes(Path.Combine(store.Root, "agent_" + System.Text.RegularExpressions.Regex.Replace(mst, "[^0-9A-Za-z-]", "_") + ".pdf"), pdf);
            store.SetAccount(user, passMd5, mst);
            return "0|Đăng ký tài khoản thành công! Tài khoản: " + user + (shown.Length > 0 ? "; Mật khẩu: " + shown : "");
        }
        // Company account registration (frmDangKyTaiKhoan): the company header Header_01.xml with its TaiKhoanTVAN block
        // (taiKhoan, matKhau as MD5 text, goiDichVu, maDichVu, mst) and the registration PDF.
        string RegisteTVANAccount(string msg, byte[] fileContent)
        {
            XmlDocument d = new XmlDocument { XmlResolver = null };
            try { d.LoadXml(msg); }
            catch (Exception) { return "Thông tin đăng ký không đúng định dạng XML"; }
            string user = Node(d, "Envelope/TaiKhoanTVAN/taiKhoan"), passMd5 = Node(d, "Envelope/TaiKhoanTVAN/matKhau");
            string mst = Node(d, "Envelope/TaiKhoanTVAN/mst");
            if (user.Length == 0 || passMd5.Length == 0 || mst.Length == 0) return "Thiếu tài khoản, mật khẩu hoặc mã số thuế";
            if (fileContent == null || fileContent.Length < 4 || Encoding.ASCII.GetString(fileContent, 0, 4) != "%PDF") return "Thiếu tờ đăng ký dạng PDF";
            XmlElement a = store.FindAccount(store.Load("accounts.xml", "Accounts"), user);
            if (a != null) return "Tài khoản " + user + " đã tồn tại";
            store.SetAccount(user, passMd5, mst);
            XmlDocument accounts = store.Load("accounts.xml", "Accounts");
            a = store.FindAccount(accounts, user);
            a.SetAttribute("goiDichVu", Node(d, "Envelope/TaiKhoanTVAN/goiDichVu"));
            a.SetAttribute("maDichVu", Node(d, "Envelope/TaiKhoanTVAN/maDichVu"));
            store.Save(accounts, "accounts.xml");
            File.WriteAllBytes(Path.Combine(store.Root, "account_" + System.Text.RegularExpressions.Regex.Replace(user, "[^0-9A-Za-z-]", "_") + ".pdf"), fileContent);
            return "Đăng ký tài khoản " + user + " thành công";
        }
    }
}
