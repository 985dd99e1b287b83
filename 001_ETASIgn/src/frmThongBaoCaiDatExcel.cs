using System;
using System.Windows.Forms;

namespace ETASIgn
{
    /// <summary>
    /// Tells the user that no spreadsheet program (.xlsx) is installed.
    /// </summary>
    public partial class frmThongBaoCaiDatExcel : Form
    {
        public frmThongBaoCaiDatExcel()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
