using System;
using System.Windows.Forms;

namespace ETASIgn
{
    /// <summary>
    /// Asks for one line of hidden text. inputMessage is the text entered on OK and empty
    /// otherwise, never null.
    /// </summary>
    public partial class SimpleInputDialog : Form
    {
        public string inputMessage = "";

        public SimpleInputDialog(string prompt)
        {
            InitializeComponent();
            lbPrompt.Text = prompt;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            inputMessage = txtInput.Text;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            inputMessage = "";
            Close();
        }
    }
}
