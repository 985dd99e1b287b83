/*
 * Callers add one row per item with ThemBanGhi and later update a row by its index as results
 * arrive; each row's Tag holds three strings (file path, type text, file kind), which the
 * double-click handler reads back to open the file. Before each showing, the caller sets soTK and
 * SoTKHoanThanh, and these drive the bar and label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ETASIgn
{
    /// <summary>
    /// Progress of fetching results. The caller shows it once per step; while timer1 runs it
    /// closes itself shortly after it appears. With timer1 off it stays open until closed.
    /// A row with a saved result file opens it on double-click.
    /// </summary>
    public partial class frmLayKetQua : Form
    {
        public int soTK = 0;
        public int SoTKHoanThanh { get; set; }

        public frmLayKetQua()
        {
            InitializeComponent();
        }

        public void ThemBanGhi(string tenToKhai, string trangThai, string filePath, string sendType, string fileType)
        {
            ListViewItem item = new ListViewItem(new string[] { tenToKhai, trangThai });
            // The order path, type, kind must match the indexes read in lvKetQua_DoubleClick.
            item.Tag = new string[] { filePath, sendType, fileType };
            lvKetQua.Items.Add(item);
        }

        public void UpdateBanGhi(int index, string thongBao, string filePath, bool coLoi, string type, string fileType)
        {
            // An index outside the list is ignored, not an error.
            if (index < 0 || index >= lvKetQua.Items.Count) return;
            ListViewItem item = lvKetQua.Items[index];
            item.SubItems[1].Text = thongBao;
            item.ForeColor = coLoi ? Color.Red : Color.Blue;
            // The Tag is replaced whole, so an empty filePath makes the row unopenable.
            item.Tag = new string[] { filePath, type, fileType };
        }

        public void UpdateBanGhi(int index, string root, string thongBao, string filePath, bool coLoi, string type, string fileType)
        {
            if (index < 0 || index >= lvKetQua.Items.Count) return;
            lvKetQua.Items[index].Text = root;
            UpdateBanGhi(index, thongBao, filePath, coLoi, type, fileType);
        }

        public void XoaHetBanGhiDaThem()
        {
            lvKetQua.Items.Clear();
        }

        private void frmLayKetQua_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible) return;
            // With soTK 0, the Maximum is 1, which keeps the bar valid; the Value is clamped
            // because a ProgressBar rejects values outside its range, so 7 done of 5 shows 5.
            prBar.Maximum = Math.Max(soTK, 1);
            prBar.Value = Math.Max(0, Math.Min(SoTKHoanThanh, prBar.Maximum));
            if (timer1.Enabled)
            {
                lbTienTrinh.Text = string.Format("Đang lấy kết quả: {0} / {1}", Math.Min(SoTKHoanThanh, soTK), soTK);
                // Restarting the timer gives each showing the full interval before the tick closes
                // the form.
                timer1.Stop();
                timer1.Start();
            }
            else
                lbTienTrinh.Text = "Đã lấy xong kết quả.";
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (Visible)
                Close();
        }

        private void lvKetQua_DoubleClick(object sender, EventArgs e)
        {
            if (lvKetQua.SelectedItems.Count == 0) return;
            string[] tag = (string[])lvKetQua.SelectedItems[0].Tag;
            if (tag[0].Length == 0) return;
            // Only the last ';' part is passed as the type, so "a;b" gives "b".
            string[] type = tag[1].Split(';');
            TVANClientXmlDBUtility.ViewFile(tag[0], tag[2], type[type.Length - 1], tag[1]);
        }

        private void btnDong_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
