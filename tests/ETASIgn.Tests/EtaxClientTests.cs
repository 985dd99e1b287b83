/*
 * Tests that call EtaxClient's public methods with the arguments its COM host would pass. Host
 * copies the example host's Data/<MST> tree into the program folder's data folder and returns a
 * client set to the test MST. Each test then calls one or more methods and checks the returned
 * values. It also checks files the calls wrote, either in the program folder or in the server's
 * data folder, and texts read from the forms the calls open. Sending always goes through Send,
 * which passes the example tk01.xml and the MD5 of the password.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using EtaxSignInterop;
using Xunit;

namespace ETASIgn.Tests
{
    // EtaxClient (EtaxSignInterop) called the way its COM host calls it: the host's folder and config are the test host's.
    public class EtaxClientTests
    {
        static string Example(string rel)
        {
            return Path.Combine(Stands.Root, "examples", "EtaxHost", rel);
        }

        // The server, the program's files, and the example host's database of MST 0100000001 in a clean Data folder.
        static EtaxClient Host(out string dir, out string db)
        {
            Stands.Server();
            dir = ProgramFolder.Ensure();
            string data = Path.Combine(dir, "Data", Stands.Mst);
            if (Directory.Exists(data)) Directory.Delete(data, true);
            foreach (string f in Directory.GetFiles(Example("Data/" + Stands.Mst), "*", SearchOption.AllDirectories))
            {
                // Keeps each file's path relative to the source folder: the source folder prefix
                // and one separator are cut off. For example, …/Data/<MST>/Import/tk01.xml lands
                // at <data>/Import/tk01.xml.
                string to = Path.Combine(data, f.Substring(Example("Data/" + Stands.Mst).Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(to));
                File.Copy(f, to);
            }
            // The database path is joined with a backslash, in the form the host passes paths.
            db = data + "\\data.xml";
            Ui.ClearSeen();
            return new EtaxClient { MST = Stands.Mst };
        }

        static string Send(EtaxClient c, string dir, ref string msgID)
        {
            // The password goes out as Encrypt.MD5 of the plain text, as the host sends it. msgID
            // comes back by ref as the transaction id.
            string pass = global::TVAN.Data.Encrypt.MD5(Stands.Password);
            return c.SendToKhaiXml(Stands.Mst, "10100", "Tờ khai 01/GTGT", File.ReadAllText(dir + "/Data/" + Stands.Mst + "/Import/tk01.xml"), Stands.User, pass, ref msgID);
        }

        static Func<Form, bool> Close(string type, Action<Form> check = null)
        {
            // The optional check runs while the form is still open, and the form is closed after
            // it.
            return Ui.On(type, f => { if (check != null) check(f); f.Close(); });
        }

        [Fact]
        public void CallDec_opens_the_declaration_form_on_the_MST_database()
        {
            string dir, db, text = null;
            var c = Host(out dir, out db);
            Ui.Run(() => c.CallDec(), Close("frmDeclaration", f => text = Ui.Text(f)));
            // The copied example database is expected to hold two unsent declarations, shown in a
            // caption as "chưa nộp (2)".
            Assert.Contains("chưa nộp (2)", text);
        }

        // Fills a change-password dialog that is still blank and presses OK (after the answer, so its message box gets answered).
        static Func<Form, bool> ChangePassword(string from, string to)
        {
            return f =>
            {
                // Any other form, or a dialog whose old-password box already has text, gives
                // false. The second change's dialog is therefore filled only by the second
                // handler.
                if (f.GetType().Name != "frmDoiMatKhau" || Ui.Find(f, "txtMatKhauCu").Text != "") return false;
                Ui.Find(f, "txtMatKhauCu").Text = from;
                Ui.Find(f, "txtMatKhauMoi").Text = Ui.Find(f, "txtRetypePass").Text = to;
                f.BeginInvoke((Action)(() => Ui.Click(f, "btnOK")));
                return true;
            };
        }

        [Fact]
        public void CallChangePass_changes_the_password_on_the_server()
        {
            string dir, db;
            var c = Host(out dir, out db);
            // Changed, then changed back: the second change only succeeds when the server holds the new password.
            Ui.Run(() => { c.CallChangePass(); c.CallChangePass(); }, ChangePassword(Stands.Password, "matkhau9"), ChangePassword("matkhau9", Stands.Password));
            // One success message per change, so two in all.
            lock (Ui.Seen) Assert.Equal(2, Ui.Seen.Count(s => s.Contains("Đổi mật khẩu thành công")));
        }

        [Fact]
        public void CallQuanLyVanBan_opens_the_documents_form_for_the_MST_and_tax_office()
        {
            string dir, db, title = null;
            var c = Host(out dir, out db);
            // Arguments are the MST, the tax office code, the office name and 1. Both the MST and
            // the office name are expected in the documents form's title.
            Ui.Run(() => c.CallQuanLyVanBan(Stands.Mst, "10100", "Cục Thuế Hà Nội", 1), Close("frmHoSo", f => title = f.Text));
            Assert.Contains(Stands.Mst, title);
            Assert.Contains("Cục Thuế Hà Nội", title);
        }

        [Fact]
        public void SendToKhaiXml_returns_the_receipt_and_ConfirmSendToKhaiXml_confirms_it()
        {
            string dir, db, msgID = "", receipt = null;
            bool confirmed = false;
            var c = Host(out dir, out db);
            Ui.Run(() =>
            {
                receipt = Send(c, dir, ref msgID);
                // Confirmation uses the msgID that SendToKhaiXml returned by ref, with the same
                // hashed password.
                confirmed = c.ConfirmSendToKhaiXml(msgID, Stands.User, global::TVAN.Data.Encrypt.MD5(Stands.Password));
            });
            Assert.Contains("TVAN đã nhận Tờ khai 01/GTGT, mã giao dịch " + msgID, receipt);
            Assert.True(confirmed);
            var m = new XmlDocument();
            m.Load(Path.Combine(Stands.ServerData, "messages", msgID, "message.xml"));
            // The server keeps each message under messages/<msgID>, and confirming sets
            // confirmed="1" there.
            Assert.Equal("1", m.DocumentElement.GetAttribute("confirmed"));
        }

        [Fact]
        public void GetTTSoThue_returns_the_ledger_with_the_confirmed_declaration()
        {
            string dir, db, msgID = "", ledger = null;
            var c = Host(out dir, out db);
            Ui.Run(() =>
            {
                Send(c, dir, ref msgID);
                c.ConfirmSendToKhaiXml(msgID, Stands.User, global::TVAN.Data.Encrypt.MD5(Stands.Password));
                // GetTTSoThue returns an object. The cast to string throws InvalidCastException if
                // it is anything else.
                ledger = (string)c.GetTTSoThue(Stands.Mst, "10100");
            });
            var d = new XmlDocument();
            d.LoadXml(ledger);
            // The ledger is expected to list the sent declaration as an Item whose REF is the
            // msgID.
            Assert.NotNull(d.SelectSingleNode("SoThue/ToKhai/Item[@REF='" + msgID + "']"));
        }

        [Fact]
        public void CreateFile_writes_and_shows_the_PDF_and_CreateFileNTDT_writes_the_payment_XML()
        {
            string dir, db, pdf = "", ntdt = "";
            bool made = false, madeNtdt = false;
            var c = Host(out dir, out db);
            Ui.Run(() =>
            {
                // pdf comes back by ref as a path relative to the program folder, beginning with a
                // separator, so plain concatenation with dir gives the full path.
                made = c.CreateFile(db, dir, Stands.Mst, "1", "01", ref pdf, "0");
                madeNtdt = c.CreateFileNTDT(db, dir, Stands.Mst, "2", "03001", ref ntdt, "3");
            }, Close("frmViewPdf"));
            Assert.True(made && madeNtdt);
            // "%PDF" is the first four bytes every PDF file begins with.
            Assert.Equal("%PDF", new string(File.ReadAllText(dir + pdf.Replace('\\', '/')).Take(4).ToArray()));
            var x = new XmlDocument();
            x.Load(dir + ntdt.Replace('\\', '/'));
            Assert.Equal("DATA", x.DocumentElement.Name);
            // The payment XML has a DATA root and no DCTINHNNT element, and a _View.xml copy is
            // written beside it.
            Assert.Null(x.SelectSingleNode("//DCTINHNNT"));
            Assert.True(File.Exists(dir + ntdt.Replace('\\', '/').Replace(".xml", "_View.xml")));
        }

        [Fact]
        public void ViewFile_shows_the_PDF_and_ViewFileXML_shows_the_declaration_through_its_stylesheet()
        {
            string dir, db, pdf = "", view = null;
            int pages = 0;
            var c = Host(out dir, out db);
            Ui.Run(() =>
            {
                // The utility is called directly to make the PDF, so only ViewFile and ViewFileXML
                // are exercised through the client.
                ETASIgn.TVANClientXmlDBUtility.CreateFile(db, dir, Stands.Mst, "1", ref pdf);
                c.ViewFile(dir + pdf, "0", "01");
                c.ViewFileXML(dir + "\\Data\\" + Stands.Mst + "\\Import\\tk01.xml", "01");
            }, Close("frmViewPdf", f => pages = Ui.Find(f, "pnlTrang").Controls.Count), Close("frmViewXml", f => view = Ui.Text(f)));
            Assert.Equal(1, pages);
            // The viewer's text is expected to put each label and its value on one line, separated
            // by a tab.
            Assert.Contains("Người nộp thuế\tCông ty A", view);
        }

        [Fact]
        public void SendToKhaiDangKyDLT_sends_the_signed_agent_registration()
        {
            string dir, db, result = null;
            var c = Host(out dir, out db);
            // The registration is signed with the certificate of the agent's own MST, 0100000002.
            Stands.Certificate("0100000002");
            Ui.Run(() => result = c.SendToKhaiDangKyDLT("0100000002", Example("DangKyDaiLy.htm"), Example("DangKyDaiLy.xml"), File.ReadAllText(Example("DangKyDaiLy.xml")), true, "0"),
                Ui.Certificate("0100000002"));
            // The result is a code and a message separated by "|", with 0 on success.
            Assert.StartsWith("0|Đăng ký tài khoản thành công! Tài khoản: 0100000002", result);
            Assert.True(File.Exists(Path.Combine(Stands.ServerData, "agent_0100000002.pdf")));
        }
    }
}
