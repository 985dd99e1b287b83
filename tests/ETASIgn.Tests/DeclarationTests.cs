/*
 * Tests of the declaration form, frmDeclaration, run against the test MST's data folder and its
 * data.xml record store. Drive is the usual path: it deletes that folder, opens the form, presses
 * Import once per generated HTKK file, runs the test's job on the open form and closes it. The job
 * then reads the grids, and the test checks data.xml, UserLog.xml or the texts seen afterwards. Q1
 * and M03 are written to the temp folder once, when the class is initialised, and are shared by
 * several tests. Because each Drive starts with an empty store, no test depends on what an earlier
 * test imported.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace ETASIgn.Tests
{
    // The declaration form's own jobs (issues 8 and 9): the form is opened the way the program opens it and
    // driven through its buttons; declarations are made by importing HTKK files as a user does.
    public class DeclarationTests
    {
        /// <summary>
        /// Dir is the test MST's folder under the program's Data folder, and Db is the data.xml
        /// inside it. Deleting Dir is how a test starts with no records.
        /// </summary>
        static string Dir { get { return Path.Combine(ProgramFolder.Ensure(), "Data", Stands.Mst); } }
        static string Db { get { return Path.Combine(Dir, "data.xml"); } }

        // An HTKK declaration: form code, period type (Q/M), period "1/2024", MST.
        static string Htkk(string maTKhai, string kieuKy, string ky, string mst)
        {
            // The name is "tk", the form code, the MST and six random hex digits. For example,
            // Htkk("01", "Q", "1/2024", mst) gives tk01_<mst>_<6 hex>.xml. The random part keeps
            // two files with the same form and MST (such as Q1 and the 2/2023 one) from
            // overwriting each other.
            string path = Path.Combine(Path.GetTempPath(), "tk" + maTKhai + "_" + mst + "_" + Guid.NewGuid().ToString("N").Substring(0, 6) + ".xml");
            // Only the general-information block is written, with maCQTNoiNop fixed at 10101. That
            // is why the import test expects 10101 as toCode on every row.
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><HSoThueDTu xmlns=\"http://kekhaithue.gdt.gov.vn/TKhaiThue\"><HSoKhaiThue><TTinChung><TTinTKhaiThue>" +
                "<TKhaiThue><maTKhai>" + maTKhai + "</maTKhai><kieuKy>" + kieuKy + "</kieuKy><kyKKhai>" + ky + "</kyKKhai><maCQTNoiNop>10101</maCQTNoiNop>" +
                "<tenCQTNoiNop>Chi cuc Thue Ba Dinh</tenCQTNoiNop><loaiTKhai>C</loaiTKhai><soLan>1</soLan></TKhaiThue><NNT><mst>" + mst + "</mst><tenNNT>Cong ty A</tenNNT></NNT>" +
                "</TTinTKhaiThue></TTinChung></HSoKhaiThue></HSoThueDTu>");
            return path;
        }

        /// <summary>
        /// The cast throws InvalidCastException when the control found is of another type, and a
        /// null result passes through as null.
        /// </summary>
        static T C<T>(Form f, string name) where T : Control { return (T)Ui.Find(f, name); }

        // A clean data folder, the stand-in server, and the form shown for the test MST on a UI thread of its own; the
        // given HTKK files are imported through its Import button, then the job runs and the form is closed.
        static void Drive(string[] files, Action<Form> job, params Func<Form, bool>[] answers)
        {
            Stands.Server();
            // The recursive delete removes data.xml and every file imported earlier.
            if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
            Ui.ClearSeen();
            Ui.Run(() =>
            {
                Form f = new frmDeclaration(Stands.Mst);
                f.Show();
                // One Import press per file. Which file each press picks is not set here: the
                // second argument of Ui.Run lists one Ui.Files entry per file, in the same order,
                // ahead of the test's own answers.
                foreach (string p in files) C<Button>(f, "btnImport").PerformClick();
                // The finally closes the form even when an assertion inside the job throws.
                try { job(f); }
                finally { f.Close(); }
            }, files.Select(p => Ui.Files(p)).Concat(answers).ToArray());
        }

        static DataGridView Grid(Form f, string name) { return C<DataGridView>(f, name); }

        static string[] Column(DataGridView g, string col)
        {
            // Convert.ToString turns an empty (null) cell into "". For example, rows imported from
            // Q1 and M03 give { "Q1", "03" } for "period".
            return g.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[col].Value)).ToArray();
        }

        internal static void Select(DataGridView g, int row)
        {
            // CurrentCell is set to the row's first visible cell, because DataGridView throws when
            // CurrentCell is set to a hidden cell. Then ClearSelection and Selected leave that one
            // row both current and selected.
            g.CurrentCell = g.Rows[row].Cells.Cast<DataGridViewCell>().First(c => c.Visible);
            g.ClearSelection();
            g.Rows[row].Selected = true;
        }

        static void Press(Form f, string button) { C<Button>(f, button).PerformClick(); }

        [Fact]
        public void NopTK_opens_the_declaration_form_with_its_lists_and_closes()
        {
            Stands.Server();
            if (Directory.Exists(Dir)) Directory.Delete(Dir, true);
            Ui.ClearSeen();
            // frmMain is created outside Ui.Run; only the button handler is invoked inside it.
            var main = new frmMain();
            string[] tabs = null; int grids = 0;
            // The private handler of the main form's "Nộp tờ khai" button is called through
            // reflection, with main as sender, as a click would call it.
            Ui.Run(() => typeof(frmMain).GetMethod("btNopToKhai_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(main, new object[] { main, EventArgs.Empty }),
                Ui.On("frmDeclaration", f =>
                {
                    tabs = C<TabControl>(f, "tabControl1").TabPages.Cast<TabPage>().Select(t => t.Text).ToArray();
                    // Counts how many of the five named controls are DataGridViews, so 5 means
                    // every list is present as a grid.
                    grids = new[] { "dtgDeclaration", "grvDanhSachChoPhanHoi", "dtgDeclarationSend", "dtgDsTkTuChoi", "dtgDeclarationGetData" }.Count(n => Ui.Find(f, n) is DataGridView);
                    C<Button>(f, "btDong").PerformClick();
                }));
            Assert.Equal(new[] { "Tờ khai chưa nộp / chờ kết quả", "Tờ khai hoàn thành", "Tờ khai bị từ chối", "Kết quả" }, tabs);
            Assert.Equal(5, grids);
            // No file was imported, so the data.xml that opening the form leaves behind is
            // expected to count zero files.
            Assert.Equal("0", new XmlDocument { InnerXml = File.ReadAllText(Db) }.SelectSingleNode("/Envelope/Database/totalFile").InnerText);
        }

        // Picks an item of a filter box, then presses the tab's "Lọc".
        static void Choose(Form f, string combo, string item, string filter)
        {
            var c = C<ComboBox>(f, combo);
            // An item matches by its ToString or, for a ComboboxItem, by its Value. When nothing
            // matches, FindIndex gives -1, and SelectedIndex = -1 clears the selection instead of
            // throwing.
            c.SelectedIndex = c.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == item || (i is ComboboxItem && ((ComboboxItem)i).Value.ToString() == item));
            Press(f, filter);
        }

        /// <summary>
        /// Stored paths are program-relative, such as "\Data\PL_032024.xml". Without the leading
        /// backslash removed, Path.Combine on Windows would treat the path as rooted and drop the
        /// program folder. For example, that path becomes &lt;program
        /// folder&gt;/Data/PL_032024.xml.
        /// </summary>
        static string FullPath(string programPath) { return Path.Combine(ProgramFolder.Ensure(), programPath.TrimStart('\\').Replace('\\', '/')); }

        /// <summary>
        /// Q1 is quarterly form 01 for 1/2024; M03 is monthly form 06005 for 03/2024. Both carry
        /// the test MST.
        /// </summary>
        static readonly string Q1 = Htkk("01", "Q", "1/2024", Stands.Mst), M03 = Htkk("06005", "M", "03/2024", Stands.Mst);

        [Fact]
        public void Import_lists_each_declaration_and_refuses_another_MSTs_file()
        {
            // The third file has MST 0100000002 and is expected to be refused, so only two rows
            // remain.
            Drive(new[] { Q1, M03, Htkk("01", "Q", "2/2024", "0100000002") }, f =>
            {
                DataGridView g = Grid(f, "dtgDeclaration");
                // The period column is expected to show "Q1" for a quarterly period of 1 and "03"
                // for a monthly period of 03.
                Assert.Equal(new[] { "Q1", "03" }, Column(g, "period"));
                // sendType is expected to hold a group code and the form code, separated by a
                // semicolon.
                Assert.Equal(new[] { "G1;01", "G14;06005" }, Column(g, "sendType"));
                Assert.Equal(new[] { "10101", "10101" }, Column(g, "toCode"));
            });
            Assert.True(Ui.SawText("Đã nhập thành công"));
            Assert.True(Ui.SawText("Lỗi khi import tờ khai từ HTKK.") && Ui.SawText("0100000002"));
        }

        // The XML viewer stand-in, registered as the README does; the files it is handed are written to the returned log.
        internal static string Viewer()
        {
            // A fresh log name per call keeps one test's viewer output from another's.
            string log = Path.Combine(Path.GetTempPath(), "viewers-" + Guid.NewGuid().ToString("N") + ".log");
            // The variable is set in this process, so the register process started below, and any
            // viewer started later by the program, inherit it.
            Environment.SetEnvironmentVariable("VIEWERS_LOG", log);
            string viewers = Path.Combine(Stands.Root, "stubs", "Viewers");
            // WaitForExit lets registration finish before the form is opened.
            Process.Start(new ProcessStartInfo(Path.Combine(viewers, "register")) { UseShellExecute = false }).WaitForExit();
            return log;
        }

        // The files the viewer was handed, once it has been handed `count` (it runs on its own).
        internal static string[] Shown(string log, int count)
        {
            // Polls up to 50 times at 100 ms (about 5 s), stopping as soon as the log has count
            // lines. It then returns whatever is there, possibly fewer lines or none, so a missing
            // view fails the assertion instead of hanging.
            for (int i = 0; i < 50 && (!File.Exists(log) || File.ReadAllLines(log).Length < count); i++) System.Threading.Thread.Sleep(100);
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        [Fact]
        public void View_shows_a_notice_form_through_its_stylesheet_and_a_declaration_in_the_registered_viewer()
        {
            string log = Viewer();
            string shown = null, declaration = null;
            Drive(new[] { Q1, M03 }, f =>
            {
                DataGridView g = Grid(f, "dtgDeclaration");
                // Row 1 is M03 (form 06005), expected to open in frmViewXml. Row 0 is Q1 (form
                // 01), expected to go to the registered viewer.
                Select(g, 1);
                Press(f, "btnView");
                Select(g, 0);
                // The full path is taken before the press, so it can be compared with the single
                // line in the viewer's log.
                declaration = FullPath(Convert.ToString(g.Rows[0].Cells["filePath"].Value));
                Press(f, "btnView");
            }, Ui.On("frmViewXml", v => { shown = Ui.Text(v); v.Close(); }));
            Assert.Contains("06005", shown);
            // Exactly one line: the 06005 view must not also have gone to the external viewer.
            Assert.Equal(new[] { declaration }, Shown(log, 1));
        }

        // A reply answered with MSG_ID 999 is shown through its form's "-999" stylesheet however often it is viewed.
        [Fact]
        public void View_shows_a_999_reply_through_its_stylesheet_each_time()
        {
            string reply = Path.Combine(Path.GetTempPath(), "tb999-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(reply, "<?xml version=\"1.0\" encoding=\"utf-8\"?><DATA><HEADER><TRAN_CODE>06005</TRAN_CODE><MSG_ID>999</MSG_ID></HEADER><BODY><LOI>Sai tai khoan</LOI></BODY></DATA>");
            var shown = new System.Collections.Generic.List<string>();
            // ViewFileXml is called directly, three times. The same frmViewXml handler is repeated
            // three times, one for each view.
            Drive(new string[0], f => { for (int i = 0; i < 3; i++) TVANClientXmlDBUtility.ViewFileXml(reply, "06005"); },
                Enumerable.Repeat(Ui.On("frmViewXml", v => { shown.Add(Ui.Text(v)); v.Close(); }), 3).ToArray());
            // Each of the three views must find the reply file again.
            Assert.False(Ui.SawText("Không tìm thấy file"));
            Assert.Equal(3, shown.Count);
            Assert.All(shown, t => Assert.Contains("Sai tai khoan", t));
        }

        [Fact]
        public void Sign_signs_the_ticked_file_and_warns_of_a_certificate_of_another_MST()
        {
            // Certificates for two MSTs exist, so each run below picks one of them.
            Stands.Certificate(Stands.Mst);
            Stands.Certificate("0100000002");
            string signed = null;
            Drive(new[] { Q1 }, f =>
            {
                DataGridView g = Grid(f, "dtgDeclaration");
                g.Rows[0].Cells[0].Value = true;
                Press(f, "btnSign");
                Assert.Equal("Đã ký", g.Rows[0].Cells["isSign"].Value);
                signed = FullPath(Convert.ToString(g.Rows[0].Cells["filePath"].Value));
            }, Ui.Certificate(Stands.Mst));
            // PreserveWhitespace keeps the signed bytes as written. Dropping whitespace on load
            // changes the signed content, and CheckSignature would fail.
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(signed);
            var sx = new System.Security.Cryptography.Xml.SignedXml(doc);
            sx.LoadXml((XmlElement)doc.GetElementsByTagName("Signature", "http://www.w3.org/2000/09/xmldsig#")[0]);
            // With verifySignatureOnly set to true, CheckSignature checks the signature against
            // the certificate's key and skips chain validation.
            Assert.True(sx.CheckSignature(Stands.Certificate(Stands.Mst), true));
            // The second run uses the other MST's certificate and answers No to the warning, so
            // the row is expected to stay unsigned.
            Drive(new[] { Q1 }, f =>
            {
                DataGridView g = Grid(f, "dtgDeclaration");
                g.Rows[0].Cells[0].Value = true;
                Press(f, "btnSign");
                Assert.Equal("Chưa ký", g.Rows[0].Cells["isSign"].Value);
            }, Ui.Certificate("0100000002"), Ui.Answer("không phải của doanh nghiệp", "btnNo"));
            Assert.True(Ui.SawText("Chữ ký số không phải của doanh nghiệp: " + Stands.Mst));
        }

        [Fact]
        public void Delete_removes_the_declaration_and_logs_it()
        {
            Drive(new[] { Q1, M03 }, f =>
            {
                DataGridView g = Grid(f, "dtgDeclaration");
                // Row 0 is Q1, so after the confirmed delete only M03's "03" is left.
                Select(g, 0);
                Press(f, "btXoa");
                Assert.Equal(new[] { "03" }, Column(g, "period"));
            }, Ui.Answer("xóa tờ khai", "btnYes"));
            Assert.Contains("Xóa tờ khai từ form nộp tờ khai", File.ReadAllText(Path.Combine(Dir, "UserLog.xml")));
        }

        // Sets a record's status in data.xml the way the send and result flows leave it, and shows the lists again.
        static void SetStatus(Form f, string period, string status)
        {
            var doc = new XmlDocument();
            doc.Load(Db);
            // Finds the first File record whose period child equals the text. For an unknown
            // period SelectSingleNode gives null and the next step throws NullReferenceException.
            doc.SelectSingleNode("//File[period='" + period + "']/status").InnerText = status;
            doc.Save(Db);
            var tabs = C<TabControl>(f, "tabControl1");
            // The form is expected to reload its lists on a tab change. Going to the fourth tab
            // and back makes two real SelectedIndex changes, whereas setting 0 while already on 0
            // would raise none.
            tabs.SelectedIndex = 3;
            tabs.SelectedIndex = 0;
        }

        // Records read back as they were stored: one carrying the HTKK-import flag stays listed, and one appended
        // (as an appendix is) on a month-first system keeps its file name, path and dates.
        [Fact]
        public void Records_read_back_as_they_were_stored()
        {
            Drive(new[] { Q1, M03 }, f =>
            {
                var doc = new XmlDocument();
                doc.Load(Db);
                // The flag is appended by hand to Q1's record, then the lists are reloaded, and Q1
                // must still be listed.
                doc.SelectSingleNode("//File[period='Q1']").AppendChild(doc.CreateElement("isImportXmlHTKK")).InnerText = "1";
                doc.Save(Db);
                var tabs = C<TabControl>(f, "tabControl1");
                tabs.SelectedIndex = 3;
                tabs.SelectedIndex = 0;
                Assert.Equal(new[] { "Q1", "03" }, Column(Grid(f, "dtgDeclaration"), "period"));

                TVANClientXmlDB_File a = TVANClientXmlDBUtility.GetFileFromID(Db, doc.SelectSingleNode("//File[period='03']/id").InnerText);
                var date = new DateTime(2015, 3, 25, 10, 0, 0);
                // The record of period 03 is reused under id 9, with day-first date text and the
                // same DateTime for dateCreate and ngayKeKhai.
                a.id = "9"; a.xmlName = "PL_032024.xml"; a.xmlPath = "\\Data\\PL_032024.xml"; a.dateSign = "25/03/2015 10:00:00"; a.dateCreate = a.ngayKeKhai = date;
                CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
                // en-US reads and writes dates month first. Appending under it checks that the
                // stored dates come back equal after being read back on the test's own culture.
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
                // The finally restores the thread's culture even if the append throws, so later
                // code on this thread is unaffected.
                try { TVANClientXmlDBUtility.AppendFileToDataXML(Db, a, 9); }
                finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
                TVANClientXmlDB_File b = TVANClientXmlDBUtility.GetFileFromID(Db, "9");
                Assert.Equal(new[] { "PL_032024.xml", "\\Data\\PL_032024.xml", "25/03/2015 10:00:00" }, new[] { b.xmlName, b.xmlPath, b.dateSign });
                Assert.Equal(new[] { date, date }, new[] { b.dateCreate, b.ngayKeKhai });
            });
        }

        [Fact]
        public void Support_mode_needs_the_code_and_cancels_a_waiting_declaration()
        {
            // code builds a handler that types the given code into the input dialog and presses
            // OK.
            Func<string, Func<Form, bool>> code = c => Ui.On("SimpleInputDialog", d => { C<TextBox>(d, "txtInput").Text = c; Ui.Click(d, "btnOK"); });
            // The private KeyUp handler is invoked through reflection, with F8 passed as the key.
            MethodInfo keyUp = typeof(frmDeclaration).GetMethod("frmDeclaration_KeyUp", BindingFlags.NonPublic | BindingFlags.Instance);
            Drive(new[] { Q1, M03 }, f =>
            {
                // Status 3 is expected to put Q1 on the waiting-for-reply list.
                SetStatus(f, "Q1", "3");
                DataGridView wait = Grid(f, "grvDanhSachChoPhanHoi");
                Assert.Equal(new[] { "Q1" }, Column(wait, "period"));
                // The first F8 gets the code 111111, which is expected to be rejected ("Mã bảo mật
                // không đúng"), so btHuy stays hidden. The second F8 gets 123321, which shows
                // btHuy.
                keyUp.Invoke(f, new object[] { f, new KeyEventArgs(Keys.F8) });
                Assert.False(C<Button>(f, "btHuy").Visible);
                keyUp.Invoke(f, new object[] { f, new KeyEventArgs(Keys.F8) });
                Assert.True(C<Button>(f, "btHuy").Visible);
                Select(wait, 0);
                Press(f, "btHuy");
                // Cancelling moves Q1 off the waiting list and back onto the not-sent list with
                // M03.
                Assert.Empty(Column(wait, "period"));
                Assert.Equal(new[] { "Q1", "03" }, Column(Grid(f, "dtgDeclaration"), "period"));
            }, code("111111"), code("123321"), Ui.Answer("TVAN", "btnYes"));
            Assert.True(Ui.SawText("Mã bảo mật không đúng"));
        }

        // Both lists open on the current year. Under Mono a year or period box raises TextChanged before its new
        // SelectedIndex is set, so its own refilter uses the previous choice: the user's "Lọc" gives the list.
        [Fact]
        public void The_completed_and_refused_filters_narrow_their_lists_by_year_period_and_type()
        {
            // Four declarations: Q1/2024, Q2/2023, 03/2024 and Q3/2024.
            Drive(new[] { Q1, Htkk("01", "Q", "2/2023", Stands.Mst), M03, Htkk("01", "Q", "3/2024", Stands.Mst) }, f =>
            {
                // Status 10 is expected to put Q1, Q2 and 03 on the completed list, and -3 to put
                // Q3 on the refused list.
                SetStatus(f, "Q1", "10"); SetStatus(f, "Q2", "10"); SetStatus(f, "03", "10"); SetStatus(f, "Q3", "-3");
                C<TabControl>(f, "tabControl1").SelectedIndex = 1;
                // DoEvents lets the messages queued by the tab change run before the grid is read.
                Application.DoEvents();
                DataGridView done = Grid(f, "dtgDeclarationSend");
                Press(f, "btLoc");
                // The test expects none of the three completed records to fall in the year the box
                // opens on.
                Assert.Empty(Column(done, "period"));
                Choose(f, "cmbNam", "Tất cả", "btLoc");
                Assert.Equal(3, done.Rows.Count);
                Choose(f, "cmbNam", "2024", "btLoc");
                // 2024 drops Q2/2023. The values are sorted because the order of the grid's rows
                // is not part of the check.
                Assert.Equal(new[] { "03", "Q1" }, Column(done, "period").OrderBy(p => p).ToArray());
                Choose(f, "cmbKy", "Q1", "btLoc");
                Assert.Equal(new[] { "Q1" }, Column(done, "period"));
                Choose(f, "cmbKy", "Tất cả", "btLoc");
                // The year stays 2024 and the period is reset to all, so G14 leaves only M03 (form
                // 06005), which the import test shows as G14.
                Choose(f, "cmbLoaiTK", "G14", "btLoc");
                Assert.Equal(new[] { "03" }, Column(done, "period"));
                C<TabControl>(f, "tabControl1").SelectedIndex = 2;
                Application.DoEvents();
                DataGridView refused = Grid(f, "dtgDsTkTuChoi");
                Press(f, "btnLocTkRefuse");
                Assert.Empty(Column(refused, "period"));
                Choose(f, "cmbNamTkRefuse", "2024", "btnLocTkRefuse");
                // Only Q3/2024 was given the refused status, so it shows under 2024 and nothing
                // shows under 2023.
                Assert.Equal(new[] { "Q3" }, Column(refused, "period"));
                Choose(f, "cmbNamTkRefuse", "2023", "btnLocTkRefuse");
                Assert.Empty(Column(refused, "period"));
            });
        }
    }
}
