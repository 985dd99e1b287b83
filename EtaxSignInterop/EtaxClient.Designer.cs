namespace EtaxSignInterop
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Runtime.InteropServices;
    

    [ClassInterface(ClassInterfaceType.None)]
    [Microsoft.VisualBasic.ComClass(EtaxClient.ClassId, EtaxClient.InterfaceId, EtaxClient.EventsId)]
    [ComSourceInterfaces(typeof(EtaxClient.__EtaxClient))]
    [Guid("caa2e1f3-7a42-4050-9a0b-a86dafeb3de8")]
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
	public partial class EtaxClient : UserControl, EtaxClient._EtaxClient
	{
        public const string ClassId = "caa2e1f3-7a42-4050-9a0b-a86dafeb3de8";
        public const string InterfaceId = "0b8ff876-152f-4f33-9648-e297e3c71f97";
        public const string EventsId = "9ab9263d-3f68-4f28-aff5-119daad15e43";

        private string _mst;

        #region COMRegistrationFunctions
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComRegisterFunction()]
        static void Register(Type t)
        {
            ComRegistration.RegisterControl(t);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComUnregisterFunction()]
        static void Unregister(Type t)
        {
            ComRegistration.UnregisterControl(t);
        }
        #endregion
        

        #region ComVisibleEventHandlers

        public event ClickEventHandler Click;
        public event DblClickEventHandler DblClick;

        private void InteropUserControl_Click(object sender, System.EventArgs e)
        {
            if (Click != null)
                Click();
        }

        private void InteropUserControl_DoubleClick(object sender, System.EventArgs e)
        {
            if (DblClick != null)
                DblClick();
        }


        #endregion

        #region Designer Utils

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public delegate void ClickEventHandler();
        public delegate void DblClickEventHandler();

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // InteropUserControl
            // 

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "InteropUserControl";
            this.Size = new System.Drawing.Size(146, 84);
            this.ResumeLayout(false);

		}
        
        
		#endregion
        

        public string MST {
            get { return this._mst; }
            set { this._mst = value; }
        }

        #region Control properties

        public new bool Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }

        public new bool Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }

        public int ForegroundColor
        {
            set { ForeColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
            get { return ActiveXControlHelpers.GetOleColorFromColor(ForeColor); }
        }

        public int BackgroundColor
        {
            set { BackColor = ActiveXControlHelpers.GetColorFromOleColor(value); }
            get { return ActiveXControlHelpers.GetOleColorFromColor(BackColor); }
        }

        public override System.Drawing.Image BackgroundImage
        {
            get
            {
                return null;
            }
            set
            {
                if (value != null)
                    Microsoft.VisualBasic.Interaction.MsgBox("Setting the background image of an Interop UserControl is not supported, please use a PictureBox instead.", Microsoft.VisualBasic.MsgBoxStyle.Information);
                base.BackgroundImage = null;
            }
        }

        public override void Refresh()
        {
            base.Refresh();
        }
        #endregion

        private void UserControl_LostFocus(object sender, EventArgs e)
        {
            ActiveXControlHelpers.HandleFocus(this);
        }

        #region P-Invokes



        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == Hwnd.WM_SETFOCUS)
            {
                OnEnter(new System.EventArgs());
            }
            else if (m.Msg == Hwnd.WM_PARENTNOTIFY &&
              (m.WParam.ToInt32() == Hwnd.WM_LBUTTONDOWN || m.WParam.ToInt32() == Hwnd.WM_RBUTTONDOWN))
            {
                if (!ContainsFocus)
                {
                    OnEnter(new System.EventArgs());
                }
            }
            else if (m.Msg == Hwnd.WM_DESTROY && !(IsDisposed || Disposing))
            {
                Dispose();
            }

            base.WndProc(ref m);
        }

        #endregion

        #region Autohandled events

        /// <summary>
        /// Basic hooking for the user control.
        /// </summary>
        public EtaxClient()
        {
            ControlAdded += new ControlEventHandler(InteropUserControl_ControlAdded);
            Load += new EventHandler(InteropUserControl_Load);
            base.Click += new EventHandler(InteropUserControl_Click);
            DoubleClick += new EventHandler(InteropUserControl_DoubleClick);
            LostFocus += new EventHandler(UserControl_LostFocus);

            Cursor = Cursors.WaitCursor;
            InitializeComponent();
            OnCreateControl();
            Cursor = Cursors.Default;
        }

        internal void ValidationHandler(object sender, EventArgs e)
        {
            if (ContainsFocus)
                return;

            OnLeave(e);

            if (CausesValidation)
            {
                var validatingArgs = new CancelEventArgs();
                OnValidating(validatingArgs);
                if (validatingArgs.Cancel && ActiveControl != null)
                    ActiveControl.Focus();
                else
                    OnValidated(e);
            }
        }

        private void InteropUserControl_ControlAdded(object sender, ControlEventArgs e)
        {
            ActiveXControlHelpers.WireUpHandlers(e.Control, ValidationHandler);
        }

        private void InteropUserControl_Load(object sender, EventArgs e)
        {

        }

        #endregion
        [Microsoft.InteropFormTools.InteropFormEvent()]
        public event LoadCompletedEventHandler LoadCompleted;
        
        public delegate void LoadCompletedEventHandler(string sampleEventText);


        public void CallDec()
        {
            ETASIgn.frmDeclaration frm = new ETASIgn.frmDeclaration(MST);
            frm.ShowDialog();
        }
        public void CallChangePass()
        {
            ETASIgn.frmDoiMatKhau frm = new ETASIgn.frmDoiMatKhau(MST);
            frm.ShowDialog();
        }

        public void CallQuanLyVanBan(string MST, string ToCode, string ToName, int isShow)
        {
            ETASIgn.TVANClientXmlDBUtility.FormVanBan(MST, ToCode, ToName, isShow);
        }

        public String SendToKhaiXml(String fromMSG, String toMSG, String msgName, String content, String userName, String pass, ref String msgID)
        {
            return ETASIgn.TVANClientXmlDBUtility.SendToKhaiXml(fromMSG, toMSG, msgName, content, userName, pass, ref msgID);
        }

        public String SendToKhaiDangKyDLT(String MST, string HtmlFilePath, string XmlFilePath, String msg, Boolean isXacThucCKS, string _hWnd)
        {
            return ETASIgn.TVANClientXmlDBUtility.SendToKhaiDangKyDLT(MST, HtmlFilePath, XmlFilePath, msg, isXacThucCKS, long.Parse(_hWnd));
        }

        public bool ConfirmSendToKhaiXml(String msgID, String userName, String pass)
        {
            return ETASIgn.TVANClientXmlDBUtility.ConfirmSendXml(msgID, userName, pass);
        }

        public void ViewFile(String filePath, String fileType, string maTK)
        {
            ETASIgn.TVANClientXmlDBUtility.ViewFile(filePath, fileType, maTK);
        }

        public void ViewFileXML(String filePath, string maTK)
        {
            ETASIgn.TVANClientXmlDBUtility.ViewFileXml(filePath, maTK);
        }
        public bool CreateFile(String xmlDatabasePath, String startUpPath, String mstDN, String id, string maTK, ref String filePath, String fileType)
        {
            if (fileType == "0")
            {
                if (!ETASIgn.TVANClientXmlDBUtility.CreateFile(xmlDatabasePath, startUpPath, mstDN, id, ref filePath)) return false;
            }
            else if (fileType == "1")
            {
                if (!ETASIgn.TVANClientXmlDBUtility.CreateFileXlsx(xmlDatabasePath, startUpPath, mstDN, id, ref filePath)) return false;
            }else if (fileType == "3")
            {
                if (!ETASIgn.TVANClientXmlDBUtility.CreateToKhaiXML(xmlDatabasePath, startUpPath, mstDN, id, ref filePath)) return false;
            }else
            {
                return false;
            }
            ETASIgn.TVANClientXmlDBUtility.ViewFile(startUpPath + "\\" + filePath, fileType, maTK);
            return true;
        }

        public bool CreateFileNTDT(String xmlDatabasePath, String startUpPath, String mstDN, String id, string maTK, ref String filePath, String fileType)
        {    
            if (fileType == "3")
            {
                if (!ETASIgn.TVANClientXmlDBUtility.CreateToKhaiXML(xmlDatabasePath, startUpPath, mstDN, id, ref filePath)) return false;
            }
            else
            {
                return false;
            }
            return true;
        }

        public object GetTTSoThue(String MST, String MaCQuanThu)
        {
            return ETASIgn.TVANClientXmlDBUtility.GetSoThue(MST, MaCQuanThu);
        }

        [Guid("0b8ff876-152f-4f33-9648-e297e3c71f97")]
        [ComVisible(true)]
        public interface _EtaxClient
        {
            [DispId(1)]
            string MST { [DispId(1)] get; [DispId(1)] set; }
            [DispId(2)]
            bool Visible { [DispId(2)] get; [DispId(2)] set; }
            [DispId(3)]
            bool Enabled { [DispId(3)] get; [DispId(3)] set; }
            [DispId(4)]
            int ForegroundColor { [DispId(4)] get; [DispId(4)] set; }
            [DispId(5)]
            int BackgroundColor { [DispId(5)] get; [DispId(5)] set; }
            [DispId(6)]
            System.Drawing.Image BackgroundImage { [DispId(6)] get; [DispId(6)] set; }
            [DispId(7)]
            void Refresh();
            [DispId(8)]
            void CallDec();
            [DispId(9)]
            void CallChangePass();
            [DispId(10)]
            void CallQuanLyVanBan(string MST, string ToCode, string ToName, int isShow);
            [DispId(11)]
            string SendToKhaiXml(string fromMSG, string toMSG, string msgName, string content, string userName, string pass, ref string msgID);
            [DispId(12)]
            string SendToKhaiDangKyDLT(string MST, string HtmlFilePath, string XmlFilePath, string msg, bool isXacThucCKS, string _hWnd);
            [DispId(13)]
            bool ConfirmSendToKhaiXml(string msgID, string userName, string pass);
            [DispId(14)]
            void ViewFile(string filePath, string fileType, string maTK);
            [DispId(15)]
            void ViewFileXML(string filePath, string maTK);
            [DispId(16)]
            bool CreateFile(string xmlDatabasePath, string startUpPath, string mstDN, string id, string maTK, ref string filePath, string fileType);
            [DispId(17)]
            bool CreateFileNTDT(string xmlDatabasePath, string startUpPath, string mstDN, string id, string maTK, ref string filePath, string fileType);
            [DispId(18)]
            object GetTTSoThue(string MST, string MaCQuanThu);
        }

        [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
        [Guid("9ab9263d-3f68-4f28-aff5-119daad15e43")]
        [ComVisible(true)]
        public interface __EtaxClient
        {
            [DispId(1)]
            [Microsoft.InteropFormTools.InteropFormEvent()]
            void LoadCompleted(string sampleEventText);
            [DispId(2)]
            void Click();
            [DispId(3)]
            void DblClick();
        }

    }
}
