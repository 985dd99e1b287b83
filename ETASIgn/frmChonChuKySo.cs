using System;
using System.Windows.Forms;

namespace ETASIgn
{
    /// <summary>
    /// Test mode with no certificate in the store: "Ký thử" sets OK so the caller goes on with a
    /// blank signature; "Hủy" leaves OK false and the caller stops.
    /// </summary>
    public partial class frmChonChuKySo : Form
    {
        public bool OK = false;

        public frmChonChuKySo()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            OK = true;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            OK = false;
            Close();
        }
    }
}
