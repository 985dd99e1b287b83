/*
 * Drives frmHoSo through frmMain's buttons. Each test clicks a button on a new frmMain and runs
 * its steps on the form that opens. It then checks the dossier and document records, read back
 * through TVANClientXmlDBUtility, and the files they point to. The constructor deletes this MST's
 * Data folder beside the program and makes two PDFs in a new temporary folder. Each test therefore
 * starts with no records, and the first record it adds gets id "1". Steps run inside the form's
 * message loop, so an exception they throw is kept and thrown again after the form has closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using ETASIgn;
using iTextSharp.text.pdf;
using Xunit;

namespace ETASIgn.Tests
{
    // frmHoSo as frmMain's "Nop HS" / "Nop Van Ban" buttons open it (MST 0100000002-999).
    public class HoSoTests
    {
        const string Mst = "0100000002-999";
        readonly string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// xUnit makes a new instance for each test, so both files are made again for every test:
        /// pdf is the main file and attached the appendix.
        /// </summary>
        readonly string pdf, attached;

        public HoSoTests()
        {
            string data = Path.Combine(ProgramFolder.Ensure(), "Data", Mst);
            if (Directory.Exists(data)) Directory.Delete(data, true);
            Directory.CreateDirectory(dir);
            pdf = EvveFenTests.MakePdf(Path.Combine(dir, "hoso.pdf"));
            attached = EvveFenTests.MakePdf(Path.Combine(dir, "phuluc.pdf"));
            // Clears what Ui recorded in earlier tests, so the Seen and SawText checks count only
            // this test's windows and texts.
            Ui.ClearSeen();
        }

        // Clicks frmMain's button, runs the steps on the modal frmHoSo it opens, then closes it.
        static void OnForm(string button, Action<frmHoSo> steps, params Func<Form, bool>[] answers)
        {
            // Carries an exception out of the UI callback. Without it, a failing step would only
            // close the form and the test would not fail.
            Exception error = null;
            // BeginInvoke queues the steps on the form's own message loop. The finally closes the
            // form in every case, which lets the button click on frmMain return.
            var all = new List<Func<Form, bool>> { Ui.On("frmHoSo", f => f.BeginInvoke(new Action(() =>
            {
                try { steps((frmHoSo)f); }
                catch (Exception ex) { error = ex; }
                finally { f.Close(); }
            }))) };
            // The extra answers deal with dialogs the steps open, such as the file picker, the
            // certificate picker or a message box.
            all.AddRange(answers);
            // frmMain is shown so Ui.Click can press its button; the assert fails if no button by
            // that name was clicked.
            Ui.Run(() => { using (var main = new frmMain()) { main.Show(); Assert.True(Ui.Click(main, button)); } }, all.ToArray());
            if (error != null) throw new Exception("steps on frmHoSo failed", error);
        }

        /// <summary>
        /// Reads the dossier with this id from the form's hoSoPath store; the Xoa test expects null
        /// once the dossier is deleted.
        /// </summary>
        static TVANClientXmlDB_File HoSo(frmHoSo f, string id) { return TVANClientXmlDBUtility.GetHoSoFromID(f.hoSoPath, id); }

        [Fact]
        public void Them_adds_a_dossier_with_its_attachment_from_the_file_dialog()
        {
            TVANClientXmlDB_File added = null;
            int attachments = 0;
            OnForm("btNopHS", f =>
            {
                f.txtTen.Text = "Ho so dang ky";
                // btnThem takes both files from the file-dialog answer: the first becomes the
                // dossier's file and the second its one attachment, as the asserts check.
                f.btnThem.PerformClick();
                added = HoSo(f, "1");
                attachments = f.dgvDinhKem.Rows.Count;
            }, Ui.Files(pdf, attached));

            Assert.Equal("Ho so dang ky", added.name);
            Assert.Equal("20", added.sendFunction);
            Assert.Equal(1, attachments);
            // filePath is stored relative to the program folder with backslashes, so it is
            // appended to StartupPath and turned into '/' paths.
            Assert.Equal(File.ReadAllBytes(pdf), File.ReadAllBytes(Application.StartupPath + added.filePath.Replace('\\', '/')));
        }

        [Fact]
        public void Xem_shows_the_document_in_the_pdf_viewer()
        {
            bool shown = false;
            OnForm("btNopVanBan", f =>
            {
                // Tab 1 lists documents; ThemVanBan's row shows there once LoadData refreshes the
                // grid, and btnXem opens it.
                f.tabMain.SelectedIndex = 1;
                f.ThemVanBan("Cong van 1", pdf);
                f.LoadData();
                f.btnXem.PerformClick();
            }, Ui.On("frmViewPdf", v => { shown = v.Text.Contains("hoso.pdf"); v.Close(); }));
            Assert.True(shown);
        }

        [Fact]
        public void Ky_signs_the_dossier_and_its_attachment_with_the_picked_certificate()
        {
            Stands.Certificate(Stands.Mst);
            TVANClientXmlDB_File signed = null;
            string[] files = null;
            OnForm("btNopHS", f =>
            {
                f.ThemHoSo("Ho so ky", new[] { pdf, attached });
                f.LoadData();
                f.btnKy.PerformClick();
                signed = HoSo(f, "1");
                // Collects the dossier's own path and each attachment's DuongDan, so the loop
                // below checks every file btnKy signed.
                files = new[] { signed.filePath }.Concat(TVANClientXmlDBUtility.GetFileDinhKemHoSo(f.hoSoPath, "1").Select(d => d.DuongDan)).ToArray();
            }, Ui.Certificate(Stands.Mst));

            Assert.True(Ui.SawText("Ký thành công"));
            // Signing sets both _isSign and _status to "1".
            Assert.Equal("1", signed._isSign);
            Assert.Equal("1", signed._status);
            foreach (string rel in files)
                Assert.Single(new PdfReader(Application.StartupPath + rel.Replace('\\', '/')).AcroFields.GetSignatureNames());
        }

        [Fact]
        public void Nop_sends_the_dossier_and_the_document_and_keeps_the_receipts()
        {
            Stands.Server();
            var card = Stands.Certificate(Stands.Mst);
            // Emptying TaiKhoan makes btnNop ask for the account, which Ui.Account answers with
            // the server's password.
            frmMain.TaiKhoan = "";
            TVANClientXmlDB_File hoSo = null, vanBan = null;
            bool receiptShown = false;
            OnForm("btNopHS", f =>
            {
                // KyHoSo signs with card directly, skipping the picker, so the dossier is already
                // signed when btnNop sends it.
                f.KyHoSo(f.ThemHoSo("Ho so nop", new[] { pdf, attached }), card);
                f.LoadData();
                f.btnNop.PerformClick();
                // btnXemXacNhan opens the receipt in frmViewXml, which the last answer records and
                // closes.
                f.btnXemXacNhan.PerformClick();
                hoSo = HoSo(f, "1");
                f.tabMain.SelectedIndex = 1;
                f.KyVanBan(f.ThemVanBan("Van ban nop", attached), card);
                f.LoadData();
                f.btnNop.PerformClick();
                vanBan = TVANClientXmlDBUtility.GetVanBanFromXMLByID(f.vanBanPath, "1");
            },
            Ui.Account(Stands.Password),
            Ui.On("frmViewXml", v => { receiptShown = true; v.Close(); }));

            Assert.True(receiptShown);
            foreach (var sent in new[] { hoSo, vanBan })
            {
                // Status "2" marks a sent record. REF names the server's folder for it, which
                // holds message.xml and the exact bytes sent, in file.bin.
                Assert.Equal("2", sent._status);
                string stored = Path.Combine(Stands.ServerData, "messages", sent.REF);
                var message = new XmlDocument();
                message.Load(Path.Combine(stored, "message.xml"));
                Assert.Equal(sent.sendFunction, message.DocumentElement.GetAttribute("function"));
                Assert.Equal("1", message.DocumentElement.GetAttribute("confirmed"));
                Assert.Equal(File.ReadAllBytes(Application.StartupPath + sent.filePath.Replace('\\', '/')), File.ReadAllBytes(Path.Combine(stored, "file.bin")));
            }
            // The attachment is named in the dossier's envelope by its file name.
            Assert.Contains("<fileName>phuluc.pdf</fileName>", File.ReadAllText(Path.Combine(Stands.ServerData, "messages", hoSo.REF, "envelope.xml")));
            Assert.True(Ui.SawText("TVAN đã nhận Ho so nop"));
        }

        [Fact]
        public void Xoa_deletes_the_dossier_and_its_files_when_confirmed()
        {
            string folder = null;
            TVANClientXmlDB_File left = null;
            OnForm("btNopHS", f =>
            {
                f.ThemHoSo("Ho so xoa", new[] { pdf, attached });
                folder = Path.GetDirectoryName(Application.StartupPath + HoSo(f, "1").filePath.Replace('\\', '/'));
                f.LoadData();
                // btnXoa asks for confirmation in frmMsgBox, which the answer confirms with
                // btnYes.
                f.btnXoa.PerformClick();
                left = HoSo(f, "1");
            }, Ui.On("frmMsgBox", m => Ui.Click(m, "btnYes")));

            Assert.Null(left);
            // The dossier's folder is deleted along with its record.
            Assert.False(Directory.Exists(folder));
        }
    }
}
