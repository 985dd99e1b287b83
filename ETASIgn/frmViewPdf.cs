using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace ETASIgn
{
    /// <summary>
    /// Built-in PDF viewer: the pages are rendered to pictures by poppler's pdftoppm and shown one
    /// under the other. The constructor throws when the file cannot be rendered, and the caller
    /// then falls back to the external reader.
    /// </summary>
    public partial class frmViewPdf : Form
    {
        public frmViewPdf(string pdfPath)
        {
            InitializeComponent();
            Text += " - " + pdfPath.Substring(pdfPath.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // A copy in a plain folder, so the tool gets a path it can open.
                string file = Path.Combine(dir, "in.pdf");
                File.Copy(pdfPath, file);
                ProcessStartInfo psi = new ProcessStartInfo("pdftoppm", "-png -r 96 \"" + file + "\" \"" + Path.Combine(dir, "trang") + "\"");
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                psi.RedirectStandardError = true;
                using (Process p = Process.Start(psi))
                {
                    string err = p.StandardError.ReadToEnd();
                    p.WaitForExit();
                    if (p.ExitCode != 0)
                        throw new InvalidDataException("Không đọc được file PDF: " + err);
                }
                string[] pages = Directory.GetFiles(dir, "trang*.png");
                if (pages.Length == 0)
                    throw new InvalidDataException("File PDF không có trang nào.");
                Array.Sort(pages, StringComparer.Ordinal);
                foreach (string page in pages)
                {
                    PictureBox pic = new PictureBox();
                    using (Image img = Image.FromFile(page))
                        pic.Image = new Bitmap(img);
                    pic.SizeMode = PictureBoxSizeMode.AutoSize;
                    pic.Margin = new Padding(10);
                    pic.BorderStyle = BorderStyle.FixedSingle;
                    pnlTrang.Controls.Add(pic);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        private void frmViewPdf_FormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (Control c in pnlTrang.Controls)
                ((PictureBox)c).Image.Dispose();
        }
    }
}
