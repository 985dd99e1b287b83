// Stands in for the TSD.Util UI library: the message box frmMsgBox, the error box frmErrHandle and the font helper clsMyApp.
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace TSD.Util
{
    // One value scheme for every name the callers use: 4 = Yes/No style (0, the default, is OK only);
    // the results are DialogResult values, 6 = Yes and 7 = No.
    public class MSGBOX_STYLE
    {
        public const long MsgBox_WarningYesNo = 4;
    }

    public class MSGBOX_RESULT
    {
        public const long Result_Yes = (long)DialogResult.Yes;
    }

    public class EnumDefine
    {
        public enum TypeMessage { YesNo = 4 }
        public enum KindClickButton { Yes = (int)DialogResult.Yes }
    }

    public class frmMsgBox : Form
    {
        public class MessageStyle
        {
            public const long Yes_No_Info = 4;
        }

        public class MessageResult
        {
            public const long res_Yes = (long)DialogResult.Yes;
        }

        Label lblMessage;
        FlowLayoutPanel pnlButtons;
        Button btnYes, btnNo, btnOK;

        public string Message { get { return lblMessage.Text; } set { lblMessage.Text = value; } }
        public long StyleMessage { get; set; }
        public long ResultMessage { get; private set; }

        public frmMsgBox()
        {
            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            lblMessage = new Label { Name = "lblMessage", AutoSize = true, MaximumSize = new Size(440, 0), Location = new Point(16, 16) };
            pnlButtons = new FlowLayoutPanel { Name = "pnlButtons", Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 42, Padding = new Padding(8, 6, 8, 6) };
            btnYes = NewButton("btnYes", "Có", DialogResult.Yes);
            btnNo = NewButton("btnNo", "Không", DialogResult.No);
            btnOK = NewButton("btnOK", "Đồng ý", DialogResult.OK);
            Controls.Add(lblMessage);
            Controls.Add(pnlButtons);
        }

        static Button NewButton(string name, string text, DialogResult result)
        {
            return new Button { Name = name, Text = text, DialogResult = result, Width = 80 };
        }

        bool IsYesNo { get { return StyleMessage == MessageStyle.Yes_No_Info; } }

        protected override void OnLoad(EventArgs e)
        {
            if (IsYesNo)
            {
                pnlButtons.Controls.Add(btnNo);
                pnlButtons.Controls.Add(btnYes);
                AcceptButton = btnYes;
                CancelButton = btnNo;
            }
            else
            {
                pnlButtons.Controls.Add(btnOK);
                AcceptButton = btnOK;
                CancelButton = btnOK;
            }
            Size text = lblMessage.PreferredSize;
            ClientSize = new Size(Math.Max(text.Width + 32, 280), text.Height + 32 + pnlButtons.Height);
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Closing a Yes/No box any other way than with Yes counts as No.
            ResultMessage = (long)(IsYesNo && DialogResult != DialogResult.Yes ? DialogResult.No : DialogResult);
            base.OnFormClosed(e);
        }
    }

    public class frmErrHandle : Form
    {
        public string msgError;
        public Exception ex;

        Label lblError;
        TextBox txtDetail;
        Button btnOK;

        public frmErrHandle()
        {
            Text = Application.ProductName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(520, 280);
            lblError = new Label { Name = "lblError", Dock = DockStyle.Top, Height = 56, Padding = new Padding(8) };
            txtDetail = new TextBox { Name = "txtDetail", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            btnOK = new Button { Name = "btnOK", Text = "Đồng ý", DialogResult = DialogResult.OK, Width = 80 };
            FlowLayoutPanel pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 42, Padding = new Padding(8, 6, 8, 6) };
            pnlButtons.Controls.Add(btnOK);
            Controls.Add(txtDetail);
            Controls.Add(lblError);
            Controls.Add(pnlButtons);
            AcceptButton = btnOK;
            CancelButton = btnOK;
        }

        protected override void OnLoad(EventArgs e)
        {
            lblError.Text = msgError;
            txtDetail.Text = ex == null ? "" : ex.ToString();
            base.OnLoad(e);
        }
    }

    public class clsMyApp
    {
        // Fonts that carry the Vietnamese letters, in order of preference.
        static readonly string[] fontNames = { "Tahoma", "Arial", "Microsoft Sans Serif", "DejaVu Sans", "Liberation Sans" };

        public string FontName { get; private set; }

        // Picks the first preferred font installed on this machine, else the system default.
        public void checkFont()
        {
            FontName = SystemFonts.DefaultFont.Name;
            using (InstalledFontCollection fonts = new InstalledFontCollection())
                foreach (string name in fontNames)
                    if (Array.Exists(fonts.Families, f => f.Name == name))
                    {
                        FontName = name;
                        break;
                    }
        }

        // Gives the form (and so its caption text and every control inheriting its font) the chosen font;
        // with allControls the controls that carry a font of their own get it too, keeping size and style.
        public void SetTitleFont(Form f, bool allControls = false)
        {
            if (FontName == null)
                checkFont();
            f.Font = new Font(FontName, f.Font.Size, f.Font.Style);
            if (allControls)
                SetFont(f.Controls);
        }

        void SetFont(Control.ControlCollection controls)
        {
            foreach (Control c in controls)
            {
                if (c.Font.Name != FontName)
                    c.Font = new Font(FontName, c.Font.Size, c.Font.Style);
                SetFont(c.Controls);
            }
        }
    }
}
