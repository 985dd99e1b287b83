/*
 * Drives the program's dialogs for jobs other than plain filing and checks what they leave behind:
 * the per-MST data.xml records, the config file, and the message and account files of the TVAN
 * server that Stands starts. Each test runs frmMain, or frmDeclaration through Declarations, under
 * Ui.Run. It passes answer handlers for the forms and message boxes the steps are expected to
 * raise, and the steps themselves are posted onto the opened form. The constructor resets the
 * local Data and KetQua folders and the list of seen dialog texts before every test. The server
 * and its data folder are shared by the whole run, so server-side checks filter by ref or use a
 * fresh user name.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.Xml;
using System.Windows.Forms;
using System.Xml;
using DocumentFormat.OpenXml.Packaging;
using Xunit;

namespace ETASIgn.Tests
{
    // The jobs beside the filing path: send for approval (D9), appendices (D10), change password (D12),
    // account registration (D13) and the insurance XML signing of frmMain (M4).
    public class SideJobsTests
    {
        /// <summary>
        /// Htkk, Xlsx and Docx write fixed file names here, so a second call replaces the first
        /// file of that name.
        /// </summary>
        static readonly string Work = Path.Combine(Path.GetTempPath(), "side-jobs");

        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test.
        /// </summary>
        public SideJobsTests()
        {
            // The import reads the form catalogue beside its assembly, which the test host shadow-copies.
            string generators = Path.GetDirectoryName(typeof(ImportPDF.clsImportPDF).Assembly.Location);
            // The copy overwrites, so a catalogue left by an earlier run is replaced.
            File.Copy(Path.Combine(ProgramFolder.Ensure(), "DanhMucToKhai.xml"), Path.Combine(generators, "DanhMucToKhai.xml"), true);
            // Server returns at once when its process is still running, so later tests reuse the
            // same server data folder.
            Stands.Server();
            Stands.Certificate(Stands.Mst);
            // Clearing Data and KetQua for the MST makes data.xml start empty, which Records()[0]
            // and the expected record orders rely on.
            foreach (string d in new[] { "Data", "KetQua" })
                if (Directory.Exists(Path.Combine(Application.StartupPath, d, Stands.Mst))) Directory.Delete(Path.Combine(Application.StartupPath, d, Stands.Mst), true);
            Directory.CreateDirectory(Work);
            // Clearing the seen texts makes SawText and Seen reflect only this test's dialogs.
            Ui.ClearSeen();
        }

        // frmMain's "Nop TK" opens frmDeclaration; the steps run on it once it shows, then it is closed.
        static void Declarations(Action<Form> steps, params Func<Form, bool>[] answers)
        {
            // The steps run on the form's UI thread through BeginInvoke, so an exception is kept
            // here and rethrown after Ui.Run with the seen dialog texts.
            Exception failed = null;
            // The form is closed in the same posted call after the steps, whether they finished or
            // threw.
            Func<Form, bool> form = Ui.On("frmDeclaration", f => f.BeginInvoke(new Action(() =>
            {
                try { steps(f); } catch (Exception ex) { failed = ex; }
                f.Close();
            })));
            // The frmDeclaration handler comes first, ahead of the caller's answers for the
            // dialogs the steps raise.
            Ui.Run(() => { var main = new frmMain(); main.Show(); Ui.Click(main, "btNopToKhai"); main.Close(); }, new[] { form }.Concat(answers).ToArray());
            if (failed != null) throw new Exception("steps failed; dialogs: " + string.Join(" | ", Ui.Seen), failed);
        }

        /// <summary>
        /// Posts act to the form's message queue instead of running it inside the handler that
        /// received the form.
        /// </summary>
        static Func<Form, bool> Later(string type, Action<Form> act) { return Ui.On(type, f => f.BeginInvoke(new Action(() => act(f)))); }
        static readonly Func<Form, bool> Account = Ui.Account(Stands.Password);
        static readonly Func<Form, bool> Certificate = Ui.Certificate(Stands.Mst);
        /// <summary>
        /// Static, so it holds the results list of the last Results call across tests.
        /// </summary>
        static string lastResults = "";
        static readonly Func<Form, bool> Results = f =>
        {
            // Returns false while the form is another type or its timer1 is still enabled, and
            // reads the list only once the timer has stopped.
            if (f.GetType().Name != "frmLayKetQua" || ((frmLayKetQua)f).timer1.Enabled) return false;
            // Each row becomes its subitem texts joined by " | ", and rows are joined by newlines;
            // for example, subitems "A" and "B" give "A | B".
            lastResults = string.Join("\n", ((ListView)Ui.Find(f, "lvKetQua")).Items.Cast<ListViewItem>().Select(i => string.Join(" | ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))));
            return Ui.Click(f, "btnDong");
        };

        /// <summary>
        /// Writes a minimal declaration whose maTKhai is the given type and whose mst is
        /// Stands.Mst; for example, Htkk("402") writes tk402.xml in Work.
        /// </summary>
        static string Htkk(string type)
        {
            string path = Path.Combine(Work, "tk" + type + ".xml");
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><HSoThueDTu><HSoKhaiThue><TTinChung><TTinTKhaiThue><TKhaiThue><maTKhai>" + type +
                "</maTKhai><tenTKhai>To khai " + type + "</tenTKhai><kieuKy>Y</kieuKy><kyKKhai>2015</kyKKhai><maCQTNoiNop>70100</maCQTNoiNop><tenCQTNoiNop>Cuc thue HCM</tenCQTNoiNop>" +
                "<soLan>0</soLan><loaiTKhai>C</loaiTKhai></TKhaiThue><NNT><mst>" + Stands.Mst + "</mst></NNT></TTinTKhaiThue></TTinChung><CTieuTKhaiChinh><ct01>100</ct01></CTieuTKhaiChinh></HSoKhaiThue></HSoThueDTu>");
            return path;
        }

        static string Xlsx()
        {
            string path = Path.Combine(Work, "thuyetminh.xlsx");
            // One sheet "TM" with "Tien" in A1, which is enough for a file the appendix dialog
            // accepts.
            using (var wb = new ClosedXML.Excel.XLWorkbook()) { wb.AddWorksheet("TM").Cell(1, 1).Value = "Tien"; wb.SaveAs(path); }
            return path;
        }

        static string Docx()
        {
            string path = Path.Combine(Work, "kiemtoan.docx");
            using (var doc = WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
                doc.AddMainDocumentPart().Document = new DocumentFormat.OpenXml.Wordprocessing.Document(new DocumentFormat.OpenXml.Wordprocessing.Body(
                    new DocumentFormat.OpenXml.Wordprocessing.Paragraph(new DocumentFormat.OpenXml.Wordprocessing.Run(new DocumentFormat.OpenXml.Wordprocessing.Text("Bao cao kiem toan")))));
            return path;
        }

        // frmDinhKemPhuLuc reuses its file dialog, so each opening of the form chooses one file.
        static Func<Form, bool> Attach(string chooser) { return Later("frmDinhKemPhuLuc", p => { Ui.Click(p, chooser); Ui.Click(p, "btGhi"); p.Close(); }); }

        // Selects the declaration of the type in the unsent list and clicks "Đính kèm phụ lục" if it shows.
        static bool OpenAppendices(Form f, string type)
        {
            // Picks the top-level row of the type, whose idParent is empty; First throws when no
            // such row exists.
            var grid = (DataGridView)Ui.Find(f, "dtgDeclaration");
            grid.ClearSelection();
            grid.Rows.Cast<DataGridViewRow>().First(r => r.Cells["type"].Value.ToString() == type && r.Cells["idParent"].Value.ToString() == "").Selected = true;
            // Visibility is read before the click, so the result tells whether the button was
            // offered even though the click is always attempted.
            bool shown = Ui.Find(f, "btDinhKemPhuLuc").Visible;
            Ui.Click(f, "btDinhKemPhuLuc");
            return shown;
        }

        static XmlElement[] Records()
        {
            var db = new XmlDocument();
            // Data.xml is reloaded on each call, so the result reflects what the program has
            // written so far, in file order.
            db.Load(Path.Combine(Application.StartupPath, "Data", Stands.Mst, "data.xml"));
            return db.SelectNodes("//File").Cast<XmlElement>().ToArray();
        }

        /// <summary>
        /// A missing element gives "", so a record without idParent compares as top-level.
        /// </summary>
        static string V(XmlElement e, string name) { XmlNode n = e.SelectSingleNode(name); return n == null ? "" : n.InnerText; }

        /// <summary>
        /// Ticks the first cell of every row, which selects all declarations for the next button.
        /// </summary>
        static void TickAll(Form f, string grid) { foreach (DataGridViewRow r in ((DataGridView)Ui.Find(f, grid)).Rows) r.Cells[0].Value = true; }

        [Fact]
        public void SendForApprovalSetsStatus4AndFetchReportsTheApproverState()
        {
            // This changes the config file on disk; the finally block puts the old value back and
            // saves again.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            string old = config.AppSettings.Settings["suDungTrinhKy"].Value;
            config.AppSettings.Settings["suDungTrinhKy"].Value = "1";
            config.Save();
            try
            {
                string status = "";
                Declarations(f =>
                {
                    Ui.Click(f, "btnImport");
                    TickAll(f, "dtgDeclaration");
                    Ui.Click(f, "btNopTrinhKy");
                    // The status is read right after sending for approval, before fetching
                    // results.
                    status = V(Records()[0], "status");
                    TickAll(f, "grvDanhSachChoPhanHoi");
                    Ui.Click(f, "btnGet");
                }, Ui.Files(Htkk("01")), Ui.Answer("gửi trình ký", "btnYes"), Account, Account, Results);
                // Status 4 is the value data.xml holds after btNopTrinhKy.
                Assert.Equal("4", status);
                Assert.Contains("Lãnh đạo chưa tiếp nhận tờ khai trình ký", lastResults);
            }
            finally
            {
                config.AppSettings.Settings["suDungTrinhKy"].Value = old;
                config.Save();
            }
        }

        [Fact]
        public void AttachedAppendicesAreSignedAndSentWithTheirDeclaration()
        {
            // Three openings on the 402 row consume the three Attach handlers in order (BCTC,
            // CDTK, then BCTC again) and the three file answers in order (xlsx, docx, xlsx).
            Declarations(f =>
            {
                Ui.Click(f, "btnImport");
                OpenAppendices(f, "402");
                OpenAppendices(f, "402");
                OpenAppendices(f, "402");
                TickAll(f, "dtgDeclaration");
                Ui.Click(f, "btnSign");
            }, Ui.Files(Htkk("402")), Attach("btChonTepBCTC"), Attach("btChonTepCDTK"), Attach("btChonTepBCTC"), Ui.Files(Xlsx()), Ui.Files(Docx()), Ui.Files(Xlsx()), Certificate);
            // The notes chosen again on reopening replace the stored ones.
            XmlElement[] records = Records();
            // There are three records, not four, because the second BCTC choice replaces the
            // first.
            Assert.Equal(new[] { "322", "323", "402" }, records.Select(r => V(r, "type")).OrderBy(t => t));
            // Records[0] is taken as the parent, so this relies on the parent being written first
            // in data.xml.
            Assert.All(records.Skip(1), r => Assert.Equal(V(records[0], "id"), V(r, "idParent")));
            Assert.All(records, r => Assert.Equal("1", V(r, "isSign")));
            // FilePath is appended to StartupPath with no separator, so it is stored with a
            // leading one.
            Assert.True(File.Exists(Application.StartupPath + V(records[2], "filePath")));

            // The second run reopens the form on the records the first run left, because the
            // constructor does not run in between.
            Declarations(f => { TickAll(f, "dtgDeclaration"); Ui.Click(f, "btnSend"); },
                Ui.Answer("sinh tự động", "btnNo"), Ui.Answer("Bạn có chắc chắn thực hiện", "btnYes"), Account, Results);
            string[] sent = Records().Select(r => V(r, "ref")).ToArray();
            // The messages folder holds every test's messages, so only confirmed ones carrying a
            // ref of these records are counted.
            string[] types = Directory.GetDirectories(Path.Combine(Stands.ServerData, "messages"))
                .Select(d => { var m = new XmlDocument(); m.Load(Path.Combine(d, "message.xml")); return m.DocumentElement; })
                .Where(m => sent.Contains(m.GetAttribute("ref")) && m.GetAttribute("confirmed") == "1").Select(m => m.GetAttribute("type")).OrderBy(t => t).ToArray();
            // Sorted types: both appendices are paired with 402, and 402 is paired with G6.
            Assert.Equal(new[] { "402;322", "402;323", "G6;402" }, types);
        }

        // Choosing the file again while the stored copy is open in another program says so, and the attachment stays.
        [Fact]
        public void ChoosingAgainWhileTheCopyIsOpenSaysSo()
        {
            // The same xlsx path is returned for both choices, once to attach and once to choose
            // again.
            string xlsx = Xlsx();
            Exception failed = null;
            Declarations(f => { Ui.Click(f, "btnImport"); OpenAppendices(f, "49"); OpenAppendices(f, "49"); }, Ui.Files(Htkk("49")), Attach("btChonTepBCTC"), Later("frmDinhKemPhuLuc", p =>
            {
                try
                {
                    // The open handle with FileShare.Read keeps the stored copy from being
                    // overwritten while the choice is made again.
                    using (File.Open(Application.StartupPath + Ui.Find(p, "linkBCTC").Text, FileMode.Open, FileAccess.Read, FileShare.Read))
                        Ui.Click(p, "btChonTepBCTC");
                }
                catch (Exception ex) { failed = ex; }
                p.Close();
            }), Ui.Files(xlsx), Ui.Files(xlsx));
            // A null here shows that the click handled the copy error itself instead of throwing.
            Assert.Null(failed);
            Assert.True(Ui.SawText("Không chép được tệp phụ lục"));
            // The parent is followed by one type 11 appendix, so the failed copy kept the first
            // attachment and added none.
            Assert.Equal(new[] { "49", "11" }, Records().Select(r => V(r, "type")));
        }

        // Sets appSettings the way a start of the program reads them from its config file, in the loaded configuration (under
        // Mono, RefreshSection rereads nothing); gives back the keys with their old values.
        static string[] AppSettings(params string[] keyValues)
        {
            // Reaches the private configSystem field and its Configuration property to edit the
            // configuration already in memory, without saving the file.
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            var loaded = (Configuration)system.GetType().GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(system);
            // The clone keeps the keys at the even positions, and the loop overwrites the odd
            // positions with the old values; for example, ("UseInterop","1") returns
            // ("UseInterop", its previous value), ready to pass back.
            string[] old = (string[])keyValues.Clone();
            for (int i = 0; i < keyValues.Length; i += 2)
            {
                // A key missing from appSettings gives null here and throws; an odd argument count
                // overruns the array.
                old[i + 1] = loaded.AppSettings.Settings[keyValues[i]].Value;
                loaded.AppSettings.Settings[keyValues[i]].Value = keyValues[i + 1];
            }
            return old;
        }

        // With interop signing on for the notes type (UseInterop, InteropList), a send signs its Excel file through Excel,
        // which these machines lack (the stand-in says so), instead of with the certificate.
        [Fact]
        public void InteropSigningTakesTheListedExcelFileOfASend()
        {
            // The old values are restored in finally, so the in-memory settings do not carry over
            // to later tests.
            string[] old = AppSettings("UseInterop", "1", "InteropList", "322");
            try
            {
                Declarations(f =>
                {
                    Ui.Click(f, "btnImport");
                    OpenAppendices(f, "402");
                    TickAll(f, "dtgDeclaration");
                    Ui.Click(f, "btnSend");
                }, Ui.Files(Htkk("402")), Attach("btChonTepBCTC"), Ui.Files(Xlsx()), Ui.Answer("chưa ký", "btnYes"), Certificate,
                    Ui.Answer("sinh tự động", "btnNo"), Ui.Answer("Bạn có chắc chắn thực hiện", "btnNo"));
                Assert.True(Ui.SawText("Máy này không có Microsoft Excel"));
                // The 402 parent is signed with the certificate, and the listed 322 notes stay
                // unsigned after the Excel path fails.
                Assert.Equal(new[] { "1", "0" }, Records().Select(r => V(r, "isSign")));
            }
            finally { AppSettings(old); }
        }

        // Only imported financial statements (49-52, 402) offer appendices; each gets its notes and balance types.
        [Fact]
        public void AppendixRules()
        {
            string xlsx = Xlsx();
            // "01" is the control type, and the other four are financial statements.
            string[] types = { "01", "49", "50", "51", "52" };
            var visible = new System.Collections.Generic.Dictionary<string, bool>();
            Declarations(f =>
            {
                // T is unused; each iteration imports once and consumes the next Files answer, in
                // the order of types.
                foreach (string t in types) Ui.Click(f, "btnImport");
                foreach (string t in types)
                {
                    visible[t] = OpenAppendices(f, t);
                    // The second opening of each type takes the next Attach; because i alternates,
                    // a type's first opening chooses BCTC and its second CDTK. Type 01 opens no
                    // form, so 4 types × 2 openings use the 8 handlers.
                    OpenAppendices(f, t);
                }
            }, types.Select(t => Ui.Files(Htkk(t)))
                .Concat(Enumerable.Range(0, 8).Select(i => Attach(i % 2 == 0 ? "btChonTepBCTC" : "btChonTepCDTK")))
                .Concat(Enumerable.Repeat(Ui.Files(xlsx), 8)).ToArray());
            Assert.Equal(new[] { false, true, true, true, true }, types.Select(t => visible[t]));
            XmlElement[] records = Records();
            // Joins the sorted child types of the type's top-level record; "" means no children,
            // as for 01.
            string Children(string type)
            {
                string id = V(records.First(r => V(r, "type") == type && V(r, "idParent") == ""), "id");
                return string.Join(",", records.Where(r => V(r, "idParent") == id).Select(r => V(r, "type")).OrderBy(t => t));
            }
            Assert.Equal(new[] { "", "11,90", "12,91", "13,92", "14,93" }, types.Select(Children));
        }

        [Fact]
        public void ChangedPasswordReplacesTheOldOne()
        {
            // Builds a frmDoiMatKhau handler that fills in the old password and types the new one
            // twice.
            Func<string, string, Func<Form, bool>> change = (from, to) => Later("frmDoiMatKhau", d =>
            {
                Ui.Find(d, "txtMatKhauCu").Text = from;
                Ui.Find(d, "txtMatKhauMoi").Text = Ui.Find(d, "txtRetypePass").Text = to;
                Ui.Click(d, "btnOK");
                // The form may still be open after OK, for example after a wrong old password.
                if (!d.IsDisposed) d.Close();
            });
            string kept = "";
            Declarations(f =>
            {
                // The first change replaces Stands.Password with moi12345, and MatKhau is read
                // right after it.
                Ui.Click(f, "button7");
                kept = frmMain.MatKhau;
                // The second change gives the old password, which no longer matches; the third
                // restores Stands.Password so the Account answers of later tests still log in.
                Ui.Click(f, "button7");
                Ui.Click(f, "button7");
            }, change(Stands.Password, "moi12345"), change(Stands.Password, "khac"), change("moi12345", Stands.Password));
            Assert.Equal(global::TVAN.Data.Encrypt.MD5("moi12345"), kept);
            Assert.True(Ui.SawText("Mật khẩu cũ không đúng"));
            // Only the first and third changes succeed.
            Assert.Equal(2, Ui.Seen.Count(s => s.Contains("Đổi mật khẩu thành công")));
        }

        // "Ghi" of the settings page (LoadConfig takes the page off the tabs; its handler stays): the account it writes
        // stays in the config file.
        [Fact]
        public void SavedSettingsKeepTheAccount()
        {
            // The file text is saved first and written back in finally, with RefreshSection, so
            // the test account is not left behind.
            string file = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath, before = File.ReadAllText(file);
            try
            {
                Declarations(f =>
                {
                    // The text boxes and btGhi_Click are private, so they are reached by
                    // reflection.
                    Func<string, object> field = n => typeof(frmDeclaration).GetField(n, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                    ((TextBox)field("txtTaiKhoan")).Text = "taikhoan2";
                    ((TextBox)field("txtMatKhau")).Text = "matkhau2";
                    typeof(frmDeclaration).GetMethod("btGhi_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { f, EventArgs.Empty });
                });
                Assert.True(Ui.SawText("Ghi cấu hình thành công!"));
                // The key is read as "usename", as the program spells it.
                Assert.Equal("taikhoan2", ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["usename"].Value);
            }
            finally
            {
                File.WriteAllText(file, before);
                ConfigurationManager.RefreshSection("appSettings");
            }
        }

        [Fact]
        public void RegistrationReachesTheServer()
        {
            string dir = Path.Combine(Application.StartupPath, "Data", Stands.Mst);
            // The constructor removed this folder, so it is created again before Header_01.xml is
            // copied in.
            Directory.CreateDirectory(dir);
            File.Copy(Path.Combine(Stands.Root, "stubs", "Htkk", "Header_01.xml"), Path.Combine(dir, "Header_01.xml"), true);
            // A fresh name avoids clashing with accounts already in the shared server data; it is
            // eight hex digits, so it holds no quote that could break the XPath below.
            string user = "dk" + Guid.NewGuid().ToString("N").Substring(0, 8), shown = "";
            Declarations(f => Ui.Click(f, "btDangKyTaiKhoan"), Later("frmDangKyTaiKhoan", d =>
            {
                shown = Ui.Find(d, "lbThongTinDN").Text;
                Ui.Find(d, "txtTaiKhoan").Text = user;
                Ui.Find(d, "txtMatKhau").Text = Ui.Find(d, "txtRetypePass").Text = "matkhauDK";
                Ui.Click(d, "btnDangKy");
                d.Close();
            }));
            var accounts = new XmlDocument();
            accounts.Load(Path.Combine(Stands.ServerData, "accounts.xml"));
            var account = (XmlElement)accounts.SelectSingleNode("//Account[@user='" + user + "']");
            Assert.Equal(global::TVAN.Data.Encrypt.MD5("matkhauDK"), account.GetAttribute("pass"));
            Assert.Equal(Stands.Mst, account.GetAttribute("mst"));
            Assert.Contains("Tên doanh nghiệp: Công ty A\nĐịa chỉ: Số 1 Đường B\nNgười liên hệ: Nguyễn Văn C", shown);
            Assert.NotEqual("", account.GetAttribute("maDichVu"));
            // ReadAllText and then Substring(0, 4) throw if the file is missing or shorter than
            // four characters.
            Assert.StartsWith("%PDF", File.ReadAllText(Path.Combine(Stands.ServerData, "account_" + user + ".pdf")).Substring(0, 4));
        }

        [Fact]
        public void InsuranceXmlIsSignedInPlace()
        {
            string path = Path.Combine(Work, "baohiem.xml");
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><Hoso><MST>" + Stands.Mst + "</MST><Ky>01/2015</Ky></Hoso>");
            // Certificate is answered before the file dialog, and the signature is written back to
            // the same path.
            Ui.Run(() => { var main = new frmMain(); main.Show(); Ui.Click(main, "button2"); main.Close(); }, Certificate, Ui.Files(path));
            // Whitespace is preserved so that the loaded text matches the signed text when the
            // signature is checked.
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(path);
            var signed = new SignedXml(doc);
            // If no Signature element is present, the indexer gives null and LoadXml throws
            // instead of returning a result.
            signed.LoadXml((XmlElement)doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
            // CheckSignature() with no arguments checks against the key carried in the signature's
            // KeyInfo.
            Assert.True(signed.CheckSignature());
            Assert.True(Ui.SawText("Ký thành công"));
        }

        // Program.CreateBarcode: the chunks of all pages, less their header, give back the whole barcode in order,
        // with several chunks a page and with fewer chunks than pages.
        [Fact]
        public void BarcodeChunksKeepEveryCharacterOnce()
        {
            Type program = typeof(frmMain).Assembly.GetType("ETASIgn.Program");
            Type value = program.GetNestedType("PDFBarCodeValue");
            string barcode = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            foreach (var c in new[] { new { Length = 36, Pages = 2 }, new { Length = 10, Pages = 3 } })
            {
                // The fifth argument is an empty List of PDFBarCodeValue that CreateBarcode fills
                // in, and it is read back from args after the call.
                var args = new object[] { barcode.Substring(0, c.Length), "H", 6, c.Pages, Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(value)) };
                program.GetMethod("CreateBarcode").Invoke(null, args);
                var pages = ((System.Collections.IEnumerable)args[4]).Cast<object>().ToList();
                Assert.Equal(c.Pages, pages.Count);
                // Each chunk loses its first character (the header), and all chunks of all pages
                // are joined in page order; this must rebuild the input exactly, for 36 characters
                // on 2 pages and for 10 characters on 3 pages.
                string joined = string.Concat(pages.SelectMany(p => ((System.Collections.ArrayList)value.GetField("Value").GetValue(p)).Cast<string>()).Select(s => s.Substring(1)));
                Assert.Equal(barcode.Substring(0, c.Length), joined);
            }
        }
    }
}
