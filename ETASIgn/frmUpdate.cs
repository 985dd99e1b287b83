/*
 * Downloads a file from a fixed URL into a local folder and shows the outcome while a timer steps
 * a progress bar.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Net;

namespace ETASIgn
{
    public partial class frmUpdate : Form
    {
        public frmUpdate()
        {
            InitializeComponent();
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            prBar.Maximum = 100;
            prBar.Value = 5;
            prBar.Step = 2;
            timer1.Enabled = true;
            prBar.Visible = true;

            // DownLoadFile returns "flag|message", and only the message after the bar is shown.
            string ketqua = DownLoadFile("https://downloads.example/Resources/images/NopTKThue.png", @"D:", "test.dll");
            prBar.Value = 100;
            TVANClientXmlDBUtility.MsgBox(ketqua.Split('|')[1]);
            this.Close();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Steps by 2 from 5; PerformStep stops at Maximum, and the next tick after that closes
            // the form.
            if (prBar.Value < prBar.Maximum)
                prBar.PerformStep();
            else
            {
                this.Close();
            }

            Update();
        }

        /// <summary>
        /// Returns "1|…" after writing the file and "0|…" for a missing folder, empty data or any
        /// exception. The folder is not created.
        /// </summary>
        private string DownLoadFile(string urlfile, string saveFolder, string filename)
        {
            string ketqua = string.Empty;
            try
            {
                if (!Directory.Exists(saveFolder))
                    return "0|Đường dẫn lưu phai không đúng";
                byte[] data;
                using (WebClient mywebclient = new WebClient())
                    data = mywebclient.DownloadData(urlfile);
                string fullPath = saveFolder + @"\" + filename;
                if (data == null || data.Length < 1)
                {
                    ketqua = "0|Lỗi đường truyền khi update";
                }
                else
                {

                    // Replaces any existing file at that path.
                    File.WriteAllBytes(fullPath, data);
                    ketqua = "1|Update thành công";
                }
            }
            catch (Exception ex)
            {
                ketqua = "0|Update gặp lỗi: " + ex.Message;
            }
            return ketqua;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
