using System;
using System.Windows.Forms;

namespace ETASIgn
{
    /// <summary>
    /// Progress of sending (type 0 = nộp, 1 = trình ký, 3 = đăng ký đại lý thuế). The caller
    /// shows it once per declaration and it closes itself shortly after it appears; "Dừng" sets
    /// stop so the caller ends the batch.
    /// </summary>
    public partial class frmTienTrinhGui : Form
    {
        public int type = 0;
        public int soTK = 0;
        public int SoTKHoanThanh = 0;
        public bool stop = false;

        public frmTienTrinhGui()
        {
            InitializeComponent();
        }

        private void frmTienTrinhGui_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible) return;
            if (type == 1) Text = "Gửi trình ký tờ khai";
            else if (type == 3) Text = "Đăng ký thông tin đại lý thuế";
            else Text = "Nộp tờ khai";
            prBar.Maximum = Math.Max(soTK, 1);
            prBar.Value = Math.Max(0, Math.Min(SoTKHoanThanh, prBar.Maximum));
            timer1.Stop();
            timer1.Start();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Stop();
            if (Visible)
                Close();
        }

        private void btnDung_Click(object sender, EventArgs e)
        {
            stop = true;
            Close();
        }
    }
}
