// Stands in for the certificate selection window of the signing library ESignLibrary: lists the certificates
// of the current user's "My" store (subject, issuer, valid to) and returns the chosen one.
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace ESignLibrary
{
    public class CertificatePicker : Form
    {
        readonly X509Certificate2Collection certificates;
        readonly ListView lvCertificates = new ListView();
        readonly Button btnOK = new Button();
        readonly Button btnCancel = new Button();

        public CertificatePicker(string title, string message, X509Certificate2Collection certificates)
        {
            this.certificates = certificates;
            Name = "CertificatePicker";
            Text = title;
            ClientSize = new Size(640, 320);
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;

            Label lblMessage = new Label { Name = "lblMessage", Text = message, Location = new Point(12, 9), Size = new Size(616, 20) };
            lvCertificates.Name = "lvCertificates";
            lvCertificates.View = View.Details;
            lvCertificates.FullRowSelect = true;
            lvCertificates.MultiSelect = false;
            lvCertificates.HideSelection = false;
            lvCertificates.Location = new Point(12, 32);
            lvCertificates.Size = new Size(616, 240);
            lvCertificates.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            lvCertificates.Columns.Add("Subject", 260);
            lvCertificates.Columns.Add("Issuer", 240);
            lvCertificates.Columns.Add("Valid to", 100);
            foreach (X509Certificate2 cert in certificates)
                lvCertificates.Items.Add(new ListViewItem(new[] { cert.Subject, cert.Issuer, cert.NotAfter.ToString("dd/MM/yyyy") }));
            lvCertificates.SelectedIndexChanged += (s, e) => btnOK.Enabled = lvCertificates.SelectedIndices.Count > 0;
            lvCertificates.DoubleClick += (s, e) => { if (btnOK.Enabled) btnOK.PerformClick(); };

            btnOK.Name = "btnOK";
            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(472, 284);
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Enabled = false;
            btnCancel.Name = "btnCancel";
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(553, 284);
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Controls.AddRange(new Control[] { lblMessage, lvCertificates, btnOK, btnCancel });
            if (lvCertificates.Items.Count > 0)
                lvCertificates.Items[0].Selected = true;
        }

        public X509Certificate2 SelectedCertificate
        {
            get { return lvCertificates.SelectedIndices.Count > 0 ? certificates[lvCertificates.SelectedIndices[0]] : null; }
        }
    }
}
