/*
 * Exercises frmDeclaration's send, fetch-results, fetch-notices and view-result buttons against
 * the server started by Stands.Server. Each test then checks the records in Data/<Mst>/data.xml,
 * the files saved under KetQua/<Mst> and what the server keeps in its messages folder. Fresh
 * resets those two folders, the saved account and what Ui has seen. Open imports declarations from
 * generated HTKK XML and reloads the grid through the form's private Declarationdata. Set and
 * Message put records and server messages straight into a chosen state, so the fetch rules can be
 * tested on replies a plain send would not produce. Each Ui.Run gets handlers for the dialogs its
 * buttons open.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace ETASIgn.Tests
{
    // D5-D8: send, fetch results, fetch notices and view a result, through frmDeclaration's own buttons
    // against the TVAN stand-in; then the rules these jobs rest on.
    public class SendTests
    {
        const string Mst = Stands.Mst;

        /// <summary>
        /// Deletes only this MST's Data and KetQua folders and blanks frmMain's account and
        /// password, so every send or fetch asks for them again.
        /// </summary>
        static string Fresh()
        {
            Stands.Server();
            Stands.Certificate(Mst);
            string root = ProgramFolder.Ensure();
            foreach (string d in new[] { "Data", "KetQua" })
                if (Directory.Exists(Path.Combine(root, d, Mst))) Directory.Delete(Path.Combine(root, d, Mst), true);
            frmMain.TaiKhoan = frmMain.MatKhau = "";
            Ui.ClearSeen();
            return root;
        }

        /// <summary>
        /// The path depends only on name, so a second call overwrites the file. ct22 is name.Length
        /// followed by "000", so declarations with names of different lengths differ in content.
        /// For example, "bad" gives &lt;ct22&gt;3000&lt;/ct22&gt;, which SendTwo later rewrites.
        /// </summary>
        static string Htkk(string name, string mst)
        {
            string path = Path.Combine(Path.GetTempPath(), name + ".xml");
            File.WriteAllText(path, "<HSoThueDTu><HSoKhaiThue><TTinChung><TTinTKhaiThue><TKhaiThue><maTKhai>01</maTKhai>" +
                "<tenTKhai>Tờ khai thuế GTGT (01/GTGT)</tenTKhai><kieuKy>Q</kieuKy><kyKKhai>1/2024</kyKKhai><maCQTNoiNop>10101</maCQTNoiNop>" +
                "<tenCQTNoiNop>Chi cục Thuế A</tenCQTNoiNop><loaiTKhai>C</loaiTKhai><soLan>0</soLan></TKhaiThue>" +
                "<NNT><mst>" + mst + "</mst><tenNNT>Cong ty A</tenNNT></NNT></TTinTKhaiThue></TTinChung>" +
                "<CTieuTKhaiChinh><ct22>" + name.Length + "000</ct22></CTieuTKhaiChinh></HSoKhaiThue></HSoThueDTu>");
            return path;
        }

        // Opens the form as "Nop TK" does (shown here without its own modal loop) and imports the given files as Import does.
        static frmDeclaration Open(params string[] names)
        {
            var f = new frmDeclaration(Mst);
            f.Show();
            // The grid is reloaded only after every import, so it lists all the imported
            // declarations.
            foreach (string n in names) TVANClientXmlDBUtility.ImportFromHTKK_TK_XML(Htkk(n, Mst), Application.StartupPath);
            Call(f, "Declarationdata");
            return f;
        }

        /// <summary>
        /// Invokes a private parameterless instance method by name; a wrong or overloaded name
        /// makes it throw.
        /// </summary>
        static void Call(object o, string method) { o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, null); }

        static T Get<T>(Form f, string name) where T : Control { return (T)Ui.Find(f, name); }

        /// <summary>
        /// Selects each TabPage between the button and the form, because WinForms'
        /// Button.PerformClick does nothing for a button that cannot be selected, as on a hidden
        /// tab.
        /// </summary>
        static void Press(Form f, string button)
        {
            Control b = Ui.Find(f, button);
            for (Control p = b.Parent; p != null; p = p.Parent)
                if (p is TabPage) ((TabControl)p.Parent).SelectedTab = (TabPage)p;
            ((Button)b).PerformClick();
        }

        /// <summary>
        /// Sets column 0 of every row to true, so each listed declaration is picked for the next
        /// button.
        /// </summary>
        static void TickAll(DataGridView g) { foreach (DataGridViewRow r in g.Rows) r.Cells[0].Value = true; }

        // The last progress window of a fetch stays open until the user closes it.
        static readonly Func<Form, bool> Done = f => f.GetType().Name == "frmLayKetQua" && Ui.Text(f).Contains("Đã lấy xong") && Ui.Click(f, "btnDong");

        /// <summary>
        /// Loads data.xml again on each call, so it sees the form's last save. It returns the first
        /// File whose xmlName starts with name or whose type equals name, for example "200". It
        /// throws if none matches.
        /// </summary>
        static XmlElement Record(string root, string name)
        {
            var db = new XmlDocument();
            db.Load(Path.Combine(root, "Data", Mst, "data.xml"));
            return db.SelectNodes("//File").Cast<XmlElement>().First(e => e["xmlName"].InnerText.StartsWith(name) || e["type"].InnerText == name);
        }

        // Sets fields of a record in data.xml, as the send and fetch flows do.
        static void Set(string root, string name, params string[] fieldValues)
        {
            // fieldValues come in name/value pairs, so ("status", "2", "ref", x) sets status and
            // then ref. Each named child must already exist in the record.
            XmlElement e = Record(root, name);
            for (int i = 0; i < fieldValues.Length; i += 2) e[fieldValues[i]].InnerText = fieldValues[i + 1];
            e.OwnerDocument.Save(Path.Combine(root, "Data", Mst, "data.xml"));
        }


        [Fact]
        public void D5_Send_AsksForTheAccount_AgainAfterAWrongPassword_ThenTheServerAcknowledges()
        {
            string root = Fresh();
            // The answers cover each prompt the send raises. The registration question is answered
            // Yes, which adds a type-200 record, so the count prompt speaks of 2 declarations. The
            // account is asked for twice, first with a wrong password.
            Ui.Run(() =>
            {
                var f = Open("d5");
                TickAll(Get<DataGridView>(f, "dtgDeclaration"));
                Press(f, "btnSend");
                f.Close();
            }, Ui.Answer("chưa ký", "btnYes"), Ui.Certificate(Mst), Ui.Answer("chưa đăng ký sử dụng dịch vụ TVAN", "btnYes"),
               Ui.Answer("Hệ thống tiến hành nộp 2 tờ khai", "btnYes"), Ui.Account("sai-mat-khau"), Ui.Account(Stands.Password), Done);

            Assert.True(Ui.SawText("Tài khoản không hợp lệ."));
            // Two account windows show that the wrong password was refused and the account asked
            // for again.
            Assert.Equal(2, Ui.Seen.Count(s => s.StartsWith("frmNhapTaiKhoan")));
            Assert.True(Ui.SawText("Nộp thành công các tờ khai"));
            XmlElement sent = Record(root, "d5");
            Assert.Contains("confirmed=\"1\"", File.ReadAllText(Path.Combine(Stands.ServerData, "messages", sent["ref"].InnerText, "message.xml")));
            Assert.Equal("10", sent["status"].InnerText);
            // The type-200 record sent along with d5 also ends at status 10.
            Assert.Equal("10", Record(root, "200")["status"].InnerText);
        }

        // A declaration name with "&" (HTKK's tenTKhai) goes into the envelope as text, so the server takes it; a signed file
        // emptied before the send is reported among the errors, and the other declaration is still sent.
        [Fact]
        public void Send_ADeclarationNameWithAnAmpersand_AndAnEmptiedFile()
        {
            string root = Fresh();
            Ui.Run(() =>
            {
                var f = Open();
                foreach (string n in new[] { "empty", "full" })
                {
                    string htkk = Htkk(n, Mst);
                    // Written as &amp; so the HTKK XML stays well-formed; after import the
                    // declaration name holds a bare &.
                    File.WriteAllText(htkk, File.ReadAllText(htkk).Replace("(01/GTGT)", "(01/GTGT) &amp; phụ lục"));
                    TVANClientXmlDBUtility.ImportFromHTKK_TK_XML(htkk, Application.StartupPath);
                }
                Call(f, "Declarationdata");
                TickAll(Get<DataGridView>(f, "dtgDeclaration"));
                Press(f, "btnSign");
                // filePath starts with a backslash and is relative to root, so it is trimmed and
                // turned into '/' before joining. The file is emptied after Ký but before the
                // send.
                File.WriteAllText(Path.Combine(root, Record(root, "empty")["filePath"].InnerText.TrimStart('\\').Replace('\\', '/')), "");
                TickAll(Get<DataGridView>(f, "dtgDeclaration"));
                Press(f, "btnSend");
                f.Close();
            }, Ui.Certificate(Mst), Ui.Answer("chưa đăng ký sử dụng dịch vụ TVAN", "btnNo"), Ui.Answer("Hệ thống tiến hành nộp 2 tờ khai", "btnYes"),
               Ui.Account(Stands.Password), Done);
            Assert.True(Ui.SawText("Tờ khai không có nội dung"));
            string sent = Path.Combine(Stands.ServerData, "messages", Record(root, "full")["ref"].InnerText, "message.xml");
            // If the message file is missing, the Contains check fails instead of File.ReadAllText
            // throwing.
            Assert.Contains("confirmed=\"1\"", File.Exists(sent) ? File.ReadAllText(sent) : "");
            // Its result is fetched and kept under that name too.
            Assert.DoesNotContain(Ui.Seen, s => s.StartsWith("frmErrHandle"));
            Assert.Equal("10", Record(root, "full")["status"].InnerText);
        }

        // Two declarations signed with Ký; the second file is then changed, so the server refuses its signature.
        static string SendTwo()
        {
            string root = Fresh();
            Ui.Run(() =>
            {
                var f = Open("ok", "bad");
                TickAll(Get<DataGridView>(f, "dtgDeclaration"));
                Press(f, "btnSign");
                string bad = Path.Combine(root, Record(root, "bad")["filePath"].InnerText.TrimStart('\\').Replace('\\', '/'));
                // "bad" has the name length 3, so its ct22 is 3000. Changing the content after Ký
                // makes the server refuse its signature, while "ok" stays as it was signed.
                File.WriteAllText(bad, File.ReadAllText(bad).Replace("<ct22>3000</ct22>", "<ct22>9000</ct22>"));
                TickAll(Get<DataGridView>(f, "dtgDeclaration"));
                Press(f, "btnSend");
                f.Close();
            }, Ui.Certificate(Mst), Ui.Answer("chưa đăng ký sử dụng dịch vụ TVAN", "btnNo"), Ui.Answer("Hệ thống tiến hành nộp 2 tờ khai", "btnYes"),
               Ui.Account(Stands.Password), Done);
            return root;
        }

        // The filters of a tab, set to the declarations' year (2024), then its list.
        static int Rows(Form f, string filter, string grid)
        {
            // Sets the year on all three tabs, then presses one filter and counts only that
            // filter's grid.
            foreach (string c in new[] { "cmbNam", "cmbNamTkRefuse", "cmbNamKQ" }) Get<ComboBox>(f, c).Text = "2024";
            Press(f, filter);
            return Get<DataGridView>(f, grid).Rows.Count;
        }

        [Fact]
        public void D6_FetchResults_MovesStatusesOn_SavesTheNotices_AndListsThemInTheTabs()
        {
            // SendTwo's final answer closes the fetch window, so statuses and KetQua files already
            // exist before this form opens.
            string root = SendTwo();
            XmlElement ok = Record(root, "ok"), bad = Record(root, "bad");
            Assert.Equal("10", ok["status"].InnerText);
            Assert.Equal("-3", bad["status"].InnerText);
            string results = Path.Combine(root, "KetQua", Mst);
            Assert.Contains("Chấp nhận", File.ReadAllText(Path.Combine(results, ok["ref"].InnerText + ".xml")));
            Assert.Contains("Chữ ký số không hợp lệ", File.ReadAllText(Path.Combine(results, bad["ref"].InnerText + ".xml")));
            int done = 0, refused = 0, notices = 0;
            Ui.Run(() =>
            {
                var f = new frmDeclaration(Mst);
                f.Show();
                done = Rows(f, "btLoc", "dtgDeclarationSend");
                refused = Rows(f, "btnLocTkRefuse", "dtgDsTkTuChoi");
                notices = Rows(f, "btLocKQ", "dtgDeclarationGetData");
                f.Close();
            });
            Assert.Equal(1, done);
            Assert.Equal(1, refused);
            // Only a lower bound is checked for the listed notices.
            Assert.True(notices >= 4, "notices listed: " + notices);
        }

        [Fact]
        public void D7_FetchNotices_EndsWithNoMoreNotices_WithoutAnError()
        {
            Fresh();
            Ui.Run(() =>
            {
                var f = Open();
                Press(f, "btnLayThongBao");
                f.Close();
            }, Ui.Account(Stands.Password), Done);
            // The end of the notices: the server's own text, or "Hết thông báo" once some were fetched.
            Assert.True(Ui.SawText("Không có thông báo mới cho mã số thuế " + Mst) || Ui.SawText("Hết thông báo"));
            // No frmErrHandle window may have opened.
            Assert.DoesNotContain(Ui.Seen, s => s.StartsWith("frmErrHandle"));
        }

        // A notice as the TVAN stand-in builds it (Notices.Build): a bank's answer to a payment (06001) as XML, or any other file.
        static string Notice(string type, string reference, string errorCode, string fileType, byte[] file)
        {
            // A null errorCode leaves out errorCode and errorText, while "" writes an empty
            // errorCode; the tests compare these two cases. A null file leaves out
            // AttachDocuments; otherwise the file is written in base64 with the given fileType.
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><Envelope><Header><Reference><version>1.00</version><messageId>" + Guid.NewGuid() +
                "</messageId></Reference><SendApplication><name>TVAN</name></SendApplication><From><name>TVAN</name><identity>0100000000</identity></From>" +
                "<To><identity>" + Mst + "</identity></To><Subject><type>" + type + "</type><function>30</function><reference>" + reference + "</reference></Subject>" +
                "</Header><Body><Content><Declaration><reference>" + reference + "</reference><AdditionalInformation><content>Thông báo</content><name>Thông báo</name>" +
                "<year></year><period></period>" + (errorCode == null ? "" : "<errorCode>" + errorCode + "</errorCode><errorText></errorText>") +
                "<resultCode>06001</resultCode><resultText>Ngân hàng chấp nhận</resultText></AdditionalInformation>" + (file == null ? "" :
                "<AttachDocuments><AttachDocumentItem><sequence>1</sequence><AttachedFiles><AttachedFile><fileName>ThongBao</fileName><fileType>" + fileType +
                "</fileType><content>" + Convert.ToBase64String(file) + "</content><description>Thông báo của ngân hàng</description></AttachedFile>" +
                "</AttachedFiles></AttachDocumentItem></AttachDocuments>") + "</Declaration></Content></Body></Envelope>";
        }

        /// <summary>
        /// Only a PDF header and end marker, enough for the checks that a saved result starts with
        /// %PDF.
        /// </summary>
        static readonly byte[] Pdf = System.Text.Encoding.ASCII.GetBytes("%PDF-1.4\n%%EOF\n");
        /// <summary>
        /// The bank's answer with a voucher code and number; Voucher writes the same XML with both
        /// blanked.
        /// </summary>
        static readonly byte[] Gnt = System.Text.Encoding.UTF8.GetBytes("<DATA><HEADER><TRAN_CODE>06001</TRAN_CODE></HEADER><BODY><ROW><GIAODICH><CHUNGTU>" +
            "<NDUNG_CTU_NH><MAHIEU_CTU>GNT-NH01-2024</MAHIEU_CTU><SO_CTU>0000001</SO_CTU></NDUNG_CTU_NH></CHUNGTU></GIAODICH></ROW></BODY></DATA>");

        // A payment (GNT) waiting for the bank's answer: its voucher has no number yet; the answer gives it one.
        static string Voucher(string root, string name, string reference)
        {
            // Points the record at an unnumbered copy and sets status 2, the server reference and
            // an empty xmlPath. The tests then look for SO_CTU 0000001 in this file.
            string file = Path.Combine(root, "Data", Mst, name + "-gnt.xml");
            File.WriteAllText(file, System.Text.Encoding.UTF8.GetString(Gnt).Replace("GNT-NH01-2024", "").Replace("0000001", ""));
            Set(root, name, "status", "2", "ref", reference, "filePath", "\\Data\\" + Mst + "\\" + name + "-gnt.xml", "xmlPath", "");
            return file;
        }

        // A confirmed message in the stand-in's data folder, as it stores one, with its notices waiting in the given order.
        static string Message(string reference, string channel, string approval, params string[] notices)
        {
            // seq counts up to -1, so three notices get -3, -2 and -1, and all of them are marked
            // undelivered. The file is written straight into the server's data folder.
            var m = new XmlDocument();
            XmlElement e = (XmlElement)m.AppendChild(m.CreateElement("Message"));
            foreach (string[] a in new[] { new[] { "ref", reference }, new[] { "owner", Stands.User }, new[] { "channel", channel }, new[] { "mst", Mst },
                new[] { "confirmed", "1" }, new[] { "approval", approval } })
                e.SetAttribute(a[0], a[1]);
            for (int i = 0; i < notices.Length; i++)
            {
                XmlElement n = (XmlElement)e.AppendChild(m.CreateElement("Notice"));
                n.SetAttribute("seq", (i - notices.Length).ToString());
                n.SetAttribute("delivered", "0");
                n.InnerText = notices[i];
            }
            Directory.CreateDirectory(Path.Combine(Stands.ServerData, "messages", reference));
            m.Save(Path.Combine(Stands.ServerData, "messages", reference, "message.xml"));
            return reference;
        }

        // Replies out of the common run: a result that is a PDF, a bank's answer whose error code is empty (its voucher number
        // is kept), an approver's state other than -1, 0 and 2.
        [Fact]
        public void FetchResults_PdfResult_EmptyErrorCode_OtherApproverState()
        {
            string root = Fresh();
            string[] r = { Guid.NewGuid().ToString(), Guid.NewGuid().ToString(), Guid.NewGuid().ToString() };
            string voucher = null;
            Ui.Run(() =>
            {
                var f = Open("pdf", "gnt", "held");
                // Channel "0", approval "-1": a single result notice carrying the PDF, with no
                // errorCode element.
                Set(root, "pdf", "status", "2", "ref", Message(r[0], "0", "-1", Notice(";101", r[0], null, "0", Pdf)));
                // The bank's answer comes with an empty errorCode and fileType "3"; the test
                // expects its voucher number to be kept.
                voucher = Voucher(root, "gnt", Message(r[1], "0", "-1", Notice(";101", r[1], "", "3", Gnt)));
                // Channel "1" with approval "1" and no notices: an approver's state outside -1, 0
                // and 2, so status 4 must stay.
                Set(root, "held", "status", "4", "ref", Message(r[2], "1", "1"));
                // Reloads the waiting list after the records were changed behind the form's back.
                Call(f, "DeclarationWaitData");
                Press(f, "btnGet");
                f.Close();
            }, Ui.Account(Stands.Password), Done);
            Assert.DoesNotContain(Ui.Seen, s => s.StartsWith("frmErrHandle"));
            Assert.Equal("10", Record(root, "pdf")["status"].InnerText);
            Assert.Contains(Directory.GetFiles(Path.Combine(root, "KetQua", Mst), "*.pdf"), p => File.ReadAllText(p).StartsWith("%PDF"));
            Assert.Equal("10", Record(root, "gnt")["status"].InnerText);
            Assert.Contains("<SO_CTU>0000001</SO_CTU>", File.ReadAllText(voucher));
            Assert.Equal("4", Record(root, "held")["status"].InnerText);
        }

        // The same notices fetched with "Lấy thông báo", after a wrong password, and a notice that names no declaration.
        [Fact]
        public void D7_FetchNotices_AfterAWrongPassword_TakesPdfAndEmptyErrorCodeAndUnreferencedNotices()
        {
            string root = Fresh();
            string reference = Guid.NewGuid().ToString(), voucher = null;
            // One message holds three notices: a PDF result, the bank's answer with an empty
            // errorCode, and a ;102 notice with no reference.
            Message(reference, "0", "-1", Notice(";101", reference, null, "0", Pdf), Notice(";101", reference, "", "3", Gnt), Notice(";102", "", null, null, null));
            // The message is deleted whatever happens, so its undelivered notices cannot reach
            // later tests' fetches.
            try
            {
                Ui.Run(() =>
                {
                    var f = Open("gnt");
                    voucher = Voucher(root, "gnt", reference);
                    Press(f, "btnLayThongBao");
                    f.Close();
                }, Ui.Account("sai-mat-khau"), Ui.Account(Stands.Password), Done);
            }
            finally { Directory.Delete(Path.Combine(Stands.ServerData, "messages", reference), true); }
            Assert.Equal(2, Ui.Seen.Count(s => s.StartsWith("frmNhapTaiKhoan")));
            Assert.DoesNotContain(Ui.Seen, s => s.StartsWith("frmErrHandle"));
            Assert.Contains(Directory.GetFiles(Path.Combine(root, "KetQua", Mst), "*.pdf"), p => File.ReadAllText(p).StartsWith("%PDF"));
            Assert.Contains("<SO_CTU>0000001</SO_CTU>", File.ReadAllText(voucher));
        }

        [Fact]
        public void D8_ViewResult_ShowsTheSavedNoticeInTheViewer()
        {
            string root = SendTwo();
            // Shown(log, n) waits for the nth viewer; at the end it returns the three paths in the
            // order they were shown.
            string log = DeclarationTests.Viewer(), notice = null;
            Ui.Run(() =>
            {
                var f = new frmDeclaration(Mst);
                f.Show();
                Rows(f, "btLoc", "dtgDeclarationSend");
                // The viewers run on their own: each is waited for, so that the log keeps the order they were asked in.
                Press(f, "btXemKetQuaTKHoanThanh");
                DeclarationTests.Shown(log, 1);
                Rows(f, "btnLocTkRefuse", "dtgDsTkTuChoi");
                Press(f, "btnXemKquaTChoi");
                DeclarationTests.Shown(log, 2);
                Rows(f, "btLocKQ", "dtgDeclarationGetData");
                DataGridView g = Get<DataGridView>(f, "dtgDeclarationGetData");
                // Takes the first notice whose path ends in .xml; the paths are relative to
                // KetQua/<Mst>, as the last assert shows.
                notice = g.Rows.Cast<DataGridViewRow>().Select(r => r.Cells["path"].Value.ToString()).First(p => p.EndsWith(".xml"));
                DeclarationTests.Select(g, g.Rows.Cast<DataGridViewRow>().First(r => r.Cells["path"].Value.ToString() == notice).Index);
                Press(f, "btnViewFileGet");
                f.Close();
            });
            string[] shown = DeclarationTests.Shown(log, 3);
            Assert.Equal(3, shown.Length);
            Assert.All(shown, p => Assert.StartsWith(Path.Combine(root, "KetQua", Mst), p));
            Assert.Equal(Path.Combine(root, "KetQua", Mst, notice), shown[2]);
            Assert.Contains("<KET_QUA>Chấp nhận</KET_QUA>", File.ReadAllText(shown[0]));
            // The first viewer showed the accepted result and the second the refused one, in the
            // order they were pressed.
            Assert.Contains("<KET_QUA>Không chấp nhận</KET_QUA>", File.ReadAllText(shown[1]));
        }

        // ;100 (received: status 3) and ;101 (the result: 10 or -3) are D6's path. For a message TVAN does not hold it
        // answers ;888 on the plain channel and ;103 on the approval one (status 4): both put the declaration back
        // among the unsent ones.
        [Fact]
        public void FetchResults_ErrorReplies_PutTheDeclarationBackAmongTheUnsent()
        {
            string root = Fresh();
            Ui.Run(() =>
            {
                var f = Open("lost", "held");
                // No message is placed on the server for either record, so the fetch gets ;888 for
                // "lost" and ;103 for "held".
                Set(root, "lost", "status", "2");
                Set(root, "held", "status", "4");
                Call(f, "DeclarationWaitData");
                Press(f, "btnGet");
                f.Close();
            }, Ui.Account(Stands.Password), Done);
            Assert.Equal("1", Record(root, "lost")["status"].InnerText);
            Assert.Equal("1", Record(root, "held")["status"].InnerText);
        }

        // The registration checks of a send read form 01 (G12;200) in data.xml and its last reply in KetQua; the filing
        // permission reads the accepted registrations of declaration types (G12;201, stopped by G12;203) and their start periods.
        [Fact]
        public void RegistrationChecks_FollowForm01sStatusAndLastReply()
        {
            string root = Fresh();
            var seen = new System.Collections.Generic.List<string>();
            string rule = null;
            Ui.Run(() =>
            {
                var f = Open("reg", "dk201", "dk203");
                Directory.CreateDirectory(Path.Combine(root, "KetQua", Mst));
                // Records "a,b" from DaDangKySuDungDichVuTVAN and DangChoDangKySuDungDichVuTVAN,
                // in that order.
                Action check = () => seen.Add(TVANClientXmlDBUtility.DaDangKySuDungDichVuTVAN() + "," + TVANClientXmlDBUtility.DangChoDangKySuDungDichVuTVAN());
                // Writes the reply KetQua/<Mst>/<ref>.xml for a record, with the given resultCode
                // and errorCode.
                Action<string, string, string> reply = (name, resultCode, error) =>
                {
                    string r = Record(root, name)["ref"].InnerText;
                    File.WriteAllText(Path.Combine(root, "KetQua", Mst, r + ".xml"), "<DeclarationGets><ref>" + r + "</ref><Contents><content><Root/><path/>" +
                        "<ngaynhan/><resultText/><resultCode>" + resultCode + "</resultCode><errorText/><errorCode>" + error + "</errorCode></content></Contents></DeclarationGets>");
                };
                // Checked before any registration exists; each SortedList entry is a row whose
                // fourth item is a record id.
                rule = TVANClientXmlDBUtility.KiemTraNghiepVu(new System.Collections.SortedList { { 0, new System.Collections.ArrayList { "", "", "", Record(root, "reg")["id"].InnerText } } });
                check();
                Set(root, "reg", "sendType", "G12", "type", "200", "status", "3");
                check();
                foreach (string error in new[] { "", "E01" })
                {
                    Set(root, "reg", "status", "10");
                    reply("reg", "", error);
                    check();
                }
                // Filing of form 01 registered from period 9/2024 (and stopped from 1/2024, before that registration).
                var monthly = new TVANClientXmlDB_File { type = "01", period = "10", year = "2024", fileType = "3" };
                Set(root, "dk201", "sendType", "G12", "type", "201", "status", "10", "ngayKeKhai", "01/09/2024 00:00:00");
                reply("dk201", "01:02(9/2024)", "");
                seen.Add(TVANClientXmlDBUtility.DaDuocPhepNopToKhai(monthly).ToString());
                Set(root, "dk203", "sendType", "G12", "type", "203", "status", "10", "ngayKeKhai", "01/01/2024 00:00:00");
                reply("dk203", "01:02(1/2024)", "");
                seen.Add(TVANClientXmlDBUtility.DaDuocPhepNopToKhai(monthly).ToString());
                f.Close();
            });
            Assert.Equal("Chua dang ky su dung TVAN", rule);
            // Trace: no registration gives 0,-1. Status 3 gives 0,1 (waiting). Status 10 with an
            // empty errorCode gives 1,-1, and with E01 it gives 2,-1. Filing stays allowed (1)
            // after the 203, whose period 1/2024 comes before the 9/2024 registration.
            Assert.Equal(new[] { "0,-1", "0,1", "1,-1", "2,-1", "1", "1" }, seen);
        }
    }
}
