using System;
using System.Windows.Forms;

namespace ETASIgn
{
    /// <summary>
    /// Tells the user that the XML declaration viewer (iTaxViewer) is not installed.
    /// </summary>
    public partial class frmThongBaoCaiDatITaxViewer : Form
    {
        public frmThongBaoCaiDatITaxViewer()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
