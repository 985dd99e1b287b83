/*
 * Lays out the declaration form's three grids, builds filter strings for its list loaders, and
 * opens result files for the selected filing. It also reads the application config file and the
 * registry, fills in missing settings with defaults, and numbers and deletes grid rows. Each grid
 * method makes every column except the first read-only and sizes columns from the grid width,
 * floored at 800, minus any visible vertical scroll bar; IsObveDex is applied last to decide
 * whether REF shows. LoadConfig sets the static flags and the frmMain credential fields that the
 * rest of the form reads, and in test mode it points the XML database paths at demo folders.
 * Result viewing finds a per-filing XML index named after the filing's REF inside
 * xmlKetQuaDatabasePath and opens its last entry.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using TSD.Util;
using Utility.ModifyRegistry;

namespace ETASIgn
{
    public partial class frmDeclaration : Form
    {
        #region GridView
        /// <summary>
        /// Sets up the completed-filings grid. Every column except column 0 is made read-only.
        /// A column name the bound data lacks (Mono matches the exact case) returns null, and the
        /// next member access throws.
        /// </summary>
        private void HieuChinhGiaoDienGridToKhaiHoanThanh(DataGridView grv)
        {
            // Starting at 1 leaves column 0 with its existing ReadOnly setting, so CheckAll can
            // still write to it.
            for (int i = 1; i < grv.Columns.Count; i++)
                grv.Columns[i].ReadOnly = true;

            grv.Columns[0].Visible = false;

            int scrollbarWidth = 0;
            // Controls[1] is cast to VScrollBar and taken as the grid's vertical scroll bar; when
            // it shows, its width is deducted so the proportional columns fit beside it.
            if (((VScrollBar)grv.Controls[1]).Visible)
            {
                scrollbarWidth = ((VScrollBar)grv.Controls[1]).Width;
            }
            // Example: a 700-pixel grid with no scroll bar is treated as 800 wide, so remainWidth
            // = 800 - 325 - 60 = 415, and each third below gets 138 after integer division.
            int gridWidth = grv.Width < 800 ? 800 : grv.Width;
            int remainWidth = gridWidth - 325 - 60 - scrollbarWidth;

            grv.Columns[0].Width = 40;
            grv.Columns[0].HeaderText = "";

            grv.Columns["STT"].HeaderText = "STT";
            grv.Columns["STT"].Width = 40;

            grv.Columns["name"].HeaderText = "Tờ khai";
            grv.Columns["name"].Width = remainWidth / 3;

            grv.Columns["period"].HeaderText = "Kỳ khai";
            grv.Columns["period"].Width = 60;

            grv.Columns["year"].HeaderText = "Năm";
            grv.Columns["year"].Width = 60;

            grv.Columns["loaiToKhai"].Width = 40;
            grv.Columns["ngayKeKhai"].Width = 120;

            grv.Columns["toName"].HeaderText = "Nơi nộp";
            grv.Columns["toName"].Width = remainWidth / 3;

            grv.Columns["statusText"].Width = remainWidth / 3;

            grv.Columns["soCongVan"].Visible = false;
            grv.Columns["isVanBan"].Visible = false;
            grv.Columns["ghiChu"].Visible = false;

            grv.Columns["sendType"].HeaderText = "Loại tờ khai";
            grv.Columns["pdfName"].HeaderText = "File PDF";
            grv.Columns["filePath"].HeaderText = "Đường dẫn";
            grv.Columns["dateSign"].Visible = false;
            grv.Columns["dateCreate"].Visible = false;
            grv.Columns["userCreate"].Visible = false;
            grv.Columns["dateEdit"].Visible = false;
            grv.Columns["userEdit"].Visible = false;
            grv.Columns["status"].HeaderText = "Trạng thái";
            grv.Columns["isSign"].HeaderText = "Đã ký";
            grv.Columns["REF"].HeaderText = "REF";
            grv.Columns["lanKeKhai"].HeaderText = "Lần khai";
            grv.Columns["lanKeKhai"].Width = 60;

            grv.Columns["statusText"].DefaultCellStyle.WrapMode = DataGridViewTriState.True;

            grv.Columns["id"].Visible = false;
            grv.Columns["xmlName"].Visible = false;
            grv.Columns["xmlPath"].Visible = false;
            grv.Columns["filePath"].Visible = false;
            grv.Columns["pdfName"].Visible = false;
            grv.Columns["REF"].Visible = false;
            grv.Columns["sendType"].Visible = false;
            grv.Columns["sendFunction"].Visible = false;
            grv.Columns["toCode"].Visible = false;
            grv.Columns["status"].Visible = false;
            grv.Columns["isSign"].Visible = false;

            grv.Columns["soPhanHoi"].HeaderText = "Số kết quả";
            grv.Columns["statusText"].HeaderText = "Kết quả";
            grv.Columns["loaiToKhai"].HeaderText = "Loại";
            grv.Columns["ngayKeKhai"].HeaderText = "Ngày nộp";

            grv.Columns[0].Visible = false;
            grv.Columns["soPhanHoi"].Visible = false;
            grv.Columns["fileType"].Visible = false;
            grv.Columns["idParent"].Visible = false;
            grv.Columns["type"].Visible = false;
            grv.Columns["isImport"].Visible = false;
            // Shows the submission time as day/month/year with a 24-hour clock; this affects
            // display only, not the cell value.
            grv.Columns["ngayKeKhai"].DefaultCellStyle.Format = "dd/MM/yyyy HH:mm:ss";

            grv.Columns["version"].Visible = false;

            // These lines come after the earlier Visible = false on REF. IsObveDex therefore
            // decides its final visibility.
            grv.Columns["REF"].Visible = IsObveDex;
            grv.Columns["isImportXmlHTKK"].Visible = IsObveDex;

            // Sorts on the ngayKeKhai cell values in descending order; when those values are
            // dates, the most recent submission comes first.
            grv.Sort(grv.Columns["ngayKeKhai"], ListSortDirection.Descending);
            grv.Sort(grv.Columns["ngayKeKhai"], ListSortDirection.Descending);
        }

        /// <summary>
        /// Sets up the received-notices grid. It returns early with fewer than 4 columns, for
        /// example before any data has been bound, so the named lookups below are not reached.
        /// </summary>
        private void HieuChinhGiaoDienGridKetQua(DataGridView grv)
        {
            if (grv.Columns.Count < 4) return;
            for (int i = 1; i < grv.Columns.Count; i++)
                grv.Columns[i].ReadOnly = true;
            int scrollbarWidth = 0;
            if (((VScrollBar)grv.Controls[1]).Visible)
            {
                scrollbarWidth = ((VScrollBar)grv.Controls[1]).Width;
            }
            int gridWidth = grv.Width < 800 ? 800 : grv.Width;
            // Nothing is reserved up front here; the fixed widths are subtracted from this value
            // when toName is sized.
            int remainWidth = gridWidth - scrollbarWidth;

            grv.Columns["STT"].Width = 35;
            grv.Columns["ngaynhan"].Width = 120;
            grv.Columns["sendFunction"].Width = 240;
            grv.Columns["name"].Width = 260;
            grv.Columns["year"].Width = 50;
            grv.Columns["period"].Width = 50;
            grv.Columns["loaiToKhai"].Width = 50;
            grv.Columns["ngayKeKhai"].Width = 120;
            grv.Columns["ResultText"].Width = 280;
            grv.Columns["ResultText"].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            grv.Columns["lanKeKhai"].Width = 60;

            // toName gets what is left after the nine fixed widths (1205 in total) and a further
            // 65. At 800 pixels with no scroll bar the expression is 800 - 1270 = -470, so the
            // value only exceeds 200 when remainWidth is above 1470.
            grv.Columns["toName"].Width = remainWidth - grv.Columns["STT"].Width - grv.Columns["ngaynhan"].Width - grv.Columns["sendFunction"].Width - grv.Columns["name"].Width - grv.Columns["year"].Width - grv.Columns["period"].Width - grv.Columns["ResultText"].Width - grv.Columns["ngayKeKhai"].Width - grv.Columns["loaiToKhai"].Width - 5 - 60;

            // Puts a floor of 200 under the notifying office column once the remaining-width
            // calculation has been applied.
            if (grv.Columns["toName"].Width < 200)
            {
                grv.Columns["toName"].Width = 200;
            }

            grv.Columns["Root"].HeaderText = "file trả về";
            grv.Columns["ngaynhan"].HeaderText = "Ngày thông báo";
            grv.Columns["sendFunction"].HeaderText = "Loại thông báo";
            grv.Columns["name"].HeaderText = "Tờ khai tương ứng";
            grv.Columns["period"].HeaderText = "Kỳ";
            grv.Columns["year"].HeaderText = "Năm";
            grv.Columns["status"].HeaderText = "Kết quả";
            grv.Columns["REF"].HeaderText = "REF";
            grv.Columns["toName"].HeaderText = "Nơi nộp";
            grv.Columns["ResultText"].HeaderText = "Nội dung thông báo";
            grv.Columns["loaiToKhai"].HeaderText = "Loại";
            grv.Columns["ngayKeKhai"].HeaderText = "Ngày nộp";
            grv.Columns["lanKeKhai"].HeaderText = "Lần khai";

            grv.Columns["ErrorText"].Visible = false;
            grv.Columns["status"].Visible = false;
            grv.Columns["REF"].Visible = false;
            grv.Columns["path"].Visible = false;
            grv.Columns["Root"].Visible = false;
            grv.Columns["type"].Visible = false;
            grv.Columns["ResultCode"].Visible = false;
            grv.Columns["ErrorCode"].Visible = false;

            // This comes after the Visible = false above, so IsObveDex decides whether REF shows.
            grv.Columns["REF"].Visible = IsObveDex;

            grv.Columns["ngayKeKhai"].DefaultCellStyle.Format = "dd/MM/yyyy HH:mm:ss";
            grv.Columns["ngaynhan"].DefaultCellStyle.Format = "dd/MM/yyyy HH:mm:ss";

            grv.Sort(grv.Columns["ngaynhan"], ListSortDirection.Descending);
        }

        /// <summary>
        /// Sets up the awaiting-response grid. Unlike the completed grid, column 0 is explicitly
        /// made editable here so rows can be ticked one by one or through CheckAll.
        /// </summary>
        private void HieuChinhGiaoDienGridToKhaiChoPhanHoi(DataGridView grv)
        {
            for (int i = 1; i < grv.Columns.Count; i++)
                grv.Columns[i].ReadOnly = true;
            grv.Columns[0].ReadOnly = false;
            int scrollbarWidth = 0;
            if (((VScrollBar)grv.Controls[1]).Visible)
            {
                scrollbarWidth = ((VScrollBar)grv.Controls[1]).Width;
            }
            int gridWidth = grv.Width < 800 ? 800 : grv.Width;
            // Example: a 1000-pixel grid with a 17-pixel scroll bar gives 1000 - 365 - 40 - 17 =
            // 578, so name gets 192, toName gets 212 and status gets 152.
            int remainWidth = gridWidth - 365 - 40 - scrollbarWidth;

            grv.Columns["isVanBan"].Visible = false;
            grv.Columns["soCongVan"].Visible = false;
            grv.Columns["ghiChu"].Visible = false;

            grv.Columns[0].Width = 40;
            grv.Columns[0].HeaderText = "";

            grv.Columns["STT"].HeaderText = "STT";
            grv.Columns["STT"].Width = 40;

            grv.Columns["name"].HeaderText = "Tờ khai";
            grv.Columns["name"].Width = remainWidth / 3;

            grv.Columns["period"].HeaderText = "Kỳ khai";
            grv.Columns["period"].Width = 60;

            grv.Columns["year"].HeaderText = "Năm";
            grv.Columns["year"].Width = 60;

            grv.Columns["loaiToKhai"].Width = 40;
            grv.Columns["ngayKeKhai"].Width = 120;

            grv.Columns["toName"].HeaderText = "Nơi nộp";
            grv.Columns["toName"].Width = remainWidth / 3 + 20;

            grv.Columns["status"].Width = remainWidth / 3 - 40; 

            grv.Columns["statusText"].Visible = false;

            grv.Columns["lanKeKhai"].HeaderText = "Lần khai";
            grv.Columns["lanKeKhai"].Width = 60;

            grv.Columns["sendType"].HeaderText = "Loại tờ khai";
            grv.Columns["pdfName"].HeaderText = "File PDF";
            grv.Columns["filePath"].HeaderText = "Đường dẫn";
            grv.Columns["dateSign"].Visible = false;
            grv.Columns["dateCreate"].Visible = false;
            grv.Columns["userCreate"].Visible = false;
            grv.Columns["dateEdit"].Visible = false;
            grv.Columns["userEdit"].Visible = false;
            grv.Columns["status"].HeaderText = "Trạng thái";
            grv.Columns["isSign"].HeaderText = "Đã ký";
            grv.Columns["REF"].HeaderText = "REF";

            grv.Columns["soPhanHoi"].HeaderText = "Số kết quả";
            grv.Columns["loaiToKhai"].HeaderText = "Loại";
            grv.Columns["ngayKeKhai"].HeaderText = "Ngày nộp";

            grv.Columns["soPhanHoi"].Visible = false;
            grv.Columns["id"].Visible = false;
            grv.Columns["xmlName"].Visible = false;
            grv.Columns["xmlPath"].Visible = false;
            grv.Columns["filePath"].Visible = false;
            grv.Columns["pdfName"].Visible = false;
            grv.Columns["REF"].Visible = false;
            grv.Columns["sendType"].Visible = false;
            grv.Columns["sendFunction"].Visible = false;
            grv.Columns["toCode"].Visible = false;
            grv.Columns["isSign"].Visible = false;

            grv.Columns["fileType"].Visible = false;
            grv.Columns["idParent"].Visible = false;
            grv.Columns["type"].Visible = false;
            grv.Columns["isImport"].Visible = false;
            grv.Columns["ngayKeKhai"].DefaultCellStyle.Format = "dd/MM/yyyy HH:mm:ss";

            grv.Columns["version"].Visible = false;

            grv.Columns["REF"].Visible = IsObveDex;
            grv.Columns["isImportXmlHTKK"].Visible = IsObveDex;

            // Ascending order puts the earliest submission first, the reverse of the completed
            // grid.
            grv.Sort(grv.Columns["ngayKeKhai"], ListSortDirection.Ascending);
        }
        #endregion

        #region Xử lý dữ liệu
        /// <summary>
        /// These statics are shared by every frmDeclaration instance. hasTrinhKy is set by
        /// LoadConfig, and IsObveDex controls REF and isImportXmlHTKK visibility in the grid
        /// methods.
        /// </summary>
        public static bool hasTrinhKy = true;
        public static bool IsObveDex = false;
        public static bool IsDaiLy = false;
        public static string MstDaiLy = "";

        public static clsMyApp myApp = new clsMyApp();
        public static string DataFolderName = "";

        /// <summary>
        /// Turns the completed-tab filters into comparison strings of the form ='value' for
        /// DeclarationSendData. A first-entry selection becomes an empty value.
        /// </summary>
        private void DeclarationSendDataWithFilter()
        {
            string year = cmbNam.Text;
            string period = cmbKy.Text;
            // Requires a declaration type to be selected: a null SelectedItem makes the .Value
            // access throw.
            string code = ((ComboboxItem)cmbLoaiTK.SelectedItem).Value.ToString();
            if (cmbNam.SelectedIndex == 0) year = "";
            // "G0" is the type-combo entry treated like index 0 on the year and period combos, so
            // it is passed as an empty value.
            if (code.Equals("G0")) code = "";
            if (cmbKy.SelectedIndex == 0) period = "";
            string status = "";
            if (this.rdbChoKQ.Checked)
                status = "<'10' and status >='2'";
            if (this.rdbHoanThanh.Checked)
                status = "='10'";
            status = "='10'";
            DeclarationSendData("='" + year + "'", "='" + period + "'", "='" + code + "'", status, "");
        }

        /// <summary>
        /// Same filter building as the completed tab, but it uses the refused tab's combos and
        /// passes a fixed status string to DeclarationSendDataRefuse.
        /// </summary>
        private void DeclarationSendDataRefuseWithFilter()
        {
            string year = cmbNamTkRefuse.Text;
            string period = cmbKyTkRefuse.Text;
            string code = ((ComboboxItem)cmbTypeTkRefuse.SelectedItem).Value.ToString();
            if (cmbNamTkRefuse.SelectedIndex == 0) year = "";
            if (code.Equals("G0")) code = "";
            if (cmbKyTkRefuse.SelectedIndex == 0) period = "";
            string status = "='-3'";
            DeclarationSendDataRefuse("='" + year + "'", "='" + period + "'", "='" + code + "'", status, "");
        }

        private void DeclarationGetDataWithFilter()
        {
            string year = cmbNamKQ.Text;
            string period = cmbKyKQ.Text;
            string code = ((ComboboxItem)cmbLoaiThongBao.SelectedItem).Value.ToString();
            if (cmbNamKQ.SelectedIndex == 0) year = "";
            // "0000" is the notice-type entry mapped to an empty value here, just as "G0" is for
            // declaration types.
            if (code.Equals("0000")) code = "";
            if (cmbKyKQ.SelectedIndex == 0) period = "";
            // The notice list is loaded from xmlDatabasePath, which LoadConfig redirects to the
            // demo folder in test mode; two filter slots are left empty.
            DeclarationGetData(xmlDatabasePath, "='" + year + "'", "='" + period + "'", "", "", "='" + code + "'", "");
        }

        /// <summary>
        /// Opens the result file for the first selected completed filing. It reads &lt;REF&gt;.xml
        /// from the results folder and takes the path of its last DeclarationGets/Contents/content
        /// node, relative to that same folder.
        /// </summary>
        private void XemKetQuaTKHoanThanh(DataGridView grv)
        {
            if (grv.SelectedRows.Count > 0)
            {
                TVANClientXmlDB_File file = GetFileFromGridRow(grv.SelectedRows[0]);
                string ketquaXMLPath = xmlKetQuaDatabasePath + "\\" + file.REF + ".xml";
                XmlDocument xmlDoc = new XmlDocument();
                // Setting XmlResolver to null stops the load from resolving external resources
                // such as DTDs.
                xmlDoc.XmlResolver = null;
                if (File.Exists(ketquaXMLPath))
                {
                    xmlDoc.Load(ketquaXMLPath);
                    XmlNodeList nodes = xmlDoc.SelectNodes("DeclarationGets/Contents/content");
                    string path = "";
                    // Each content node must have a path child, or InnerText throws. With no
                    // content nodes, path stays empty and nothing is opened or reported.
                    if (nodes.Count > 0) path = nodes[nodes.Count - 1].SelectSingleNode("path").InnerText;
                    if (path.Length > 0)
                    {
                        path = xmlKetQuaDatabasePath + "\\" + path;
                        FileInfo fi = new FileInfo(path);
                        //viewFile
                        if (fi.Extension.Contains("xml"))
                            TVANClientXmlDBUtility.ViewFile(path, "3", file.type, file.sendType);
                        else
                            TVANClientXmlDBUtility.ViewFile(path, "0", "", "");

                    }
                }
                else
                {
                    TVANClientXmlDBUtility.MsgBox("file kết quả " + ketquaXMLPath + " không tồn tại!");
                }
            }
        }
        /// <summary>
        /// Opens the payment voucher from a result file in an external viewer. It uses the same REF
        /// lookup as XemKetQuaTKHoanThanh and caches the extracted voucher beside the result file
        /// as *_GNT.xml.
        /// </summary>
        private void XemKetQuaTKHoanThanh_GNT(DataGridView grv)
        {
            if (grv.SelectedRows.Count > 0)
            {
                TVANClientXmlDB_File file = GetFileFromGridRow(grv.SelectedRows[0]);
                string ketquaXMLPath = xmlKetQuaDatabasePath + "\\" + file.REF + ".xml";
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                if (File.Exists(ketquaXMLPath))
                {
                    xmlDoc.Load(ketquaXMLPath);
                    XmlNodeList nodes = xmlDoc.SelectNodes("DeclarationGets/Contents/content");
                    string path = "";
                    if (nodes.Count > 0) path = nodes[nodes.Count - 1].SelectSingleNode("path").InnerText;
                    if (path.Length > 0)
                    {
                        path = xmlKetQuaDatabasePath + "\\" + path;
                        string xmlGNT = path;

                        XmlDocument xmlDocGNT = new XmlDocument();
                        xmlDocGNT.XmlResolver = null;
                        xmlDocGNT.Load(xmlGNT);
                        // Replace acts on every ".xml" in the path, so "KQ01.xml" becomes
                        // "KQ01_GNT.xml". An existing file of that name is reused rather than
                        // extracted again.
                        if (File.Exists(xmlGNT.Replace(".xml", "_GNT.xml")))
                        {
                        }
                        else
                        {
                            XmlNode chungtu = xmlDocGNT.SelectSingleNode("DATA/BODY/ROW/GIAODICH/CHUNGTU");

                            if (chungtu != null)
                            {
                                // Reloading from the CHUNGTU element's OuterXml makes that element
                                // the document root, so the saved file holds only the voucher.
                                xmlDocGNT.LoadXml(xmlDocGNT.SelectSingleNode("DATA/BODY/ROW/GIAODICH/CHUNGTU").OuterXml);
                                // Set before Save so that the document is not re-indented when it
                                // is written out.
                                xmlDocGNT.PreserveWhitespace = true;

                                xmlDocGNT.Save(xmlGNT.Replace(".xml", "_GNT.xml"));
                            }
                            else
                            {
                                TVANClientXmlDBUtility.MsgBox("File kết quả " + xmlGNT + " không có chứng từ để xem.");
                                return;
                            }
                        }

                        try
                        {
                            Microsoft.Win32.RegistryKey key;
                            key = Microsoft.Win32.Registry.LocalMachine;
                            // The viewer's executable is found through its file type's DefaultIcon
                            // key, whose default value has the form "path,iconIndex"; the part
                            // before the comma is launched with the voucher file.
                            Microsoft.Win32.RegistryKey iconKey = key.OpenSubKey(@"SOFTWARE\Classes\iTaxViewerFile\DefaultIcon\");
                            if (iconKey != null)
                            {
                                string str_FilePath = iconKey.GetValue("").ToString().Split(',')[0];
                                System.Diagnostics.Process.Start(str_FilePath, xmlGNT.Replace(".xml", "_GNT.xml"));
                            }
                            else
                            {
                                frmThongBaoCaiDatITaxViewer frm = new frmThongBaoCaiDatITaxViewer();
                                frm.ShowDialog();
                            }
                        }
                        catch (Exception)
                        {
                            // Any failure, whether reading the registry or starting the process,
                            // ends in the same install prompt as a missing key.
                            frmThongBaoCaiDatITaxViewer frm = new frmThongBaoCaiDatITaxViewer();
                            frm.ShowDialog();
                        }
                    }
                }
                else
                {
                    TVANClientXmlDBUtility.MsgBox("file kết quả " + ketquaXMLPath + " không tồn tại!");
                }
            }
        }
        #endregion

        #region hàm gọi
        /// <summary>
        /// Sets the column-0 cell of every row that is not read-only to checkAll. It then flips the
        /// caller's flag so the next call does the opposite; for example, true ticks every row and
        /// leaves the flag false. An empty grid leaves the flag unchanged.
        /// </summary>
        private void CheckAll(DataGridView grv, ref bool checkAll)
        {
            for (int i = 0; i < grv.Rows.Count; i++)
            {
                if(!grv.Rows[i].Cells[0].ReadOnly)grv.Rows[i].Cells[0].Value = checkAll;
            }
            if (grv.Rows.Count > 0) checkAll = !checkAll;
        }

        private void XemTKChoPhanHoi()
        {
            // The filePath cell is appended directly to Application.StartupPath, so it must begin
            // with a path separator, for example "\Data\file.xml". It is passed with the row's
            // fileType, type and sendtype values.
            if (grvDanhSachChoPhanHoi.SelectedRows.Count > 0)
                    TVANClientXmlDBUtility.ViewFile(Application.StartupPath + grvDanhSachChoPhanHoi.SelectedRows[0].Cells["filePath"].Value.ToString(), grvDanhSachChoPhanHoi.SelectedRows[0].Cells["fileType"].Value.ToString(), grvDanhSachChoPhanHoi.SelectedRows[0].Cells["type"].Value.ToString(), grvDanhSachChoPhanHoi.SelectedRows[0].Cells["sendtype"].Value.ToString());
        }
        #endregion

        #region cấu hình
        public static bool isFastView = true;
        public static bool isTest = false;
        public static ModifyRegistry reg = new ModifyRegistry();
        public static string TVANUrl = "";
        public static bool isThongBao = true;

        /// <summary>
        /// Refreshing appSettings and applicationSettings makes ConfigurationManager reread the
        /// file instead of using cached values. The raw XmlDocument is also loaded so the web
        /// service setting can be read by XPath.
        /// </summary>
        private void LoadConfig()
        {
            try
            {
                var configFile = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
                ConfigurationManager.RefreshSection("appSettings");
                ConfigurationManager.RefreshSection("applicationSettings");
                var doc = new XmlDocument();
                doc.Load(configFile.FilePath);

                string query = "/configuration/appSettings[@key = '" + MST + ".isTest']";
                XmlNode node = doc.SelectSingleNode(query);

                // The test flag is stored per tax code: with MST "0123456789" the key is
                // "0123456789.isTest", and only "1" turns test mode on. A missing key leaves
                // isTest unchanged.
                if (ConfigurationManager.AppSettings[MST + ".isTest"] != null)
                {
                    isTest = ConfigurationManager.AppSettings[MST + ".isTest"] == "1";
                }


                frmMain.isCreatePDFOnServer = false;

                if (ConfigurationManager.AppSettings["InteropList"] == null)
                {
                    // After a missing key is added and saved, the configuration is reopened and
                    // the sections are refreshed. Without this, the next
                    // ConfigurationManager.AppSettings check would still see the old file.
                    configFile.AppSettings.Settings.Add("InteropList", "");
                    configFile.Save(System.Configuration.ConfigurationSaveMode.Full);
                    configFile = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
                    ConfigurationManager.RefreshSection("appSettings");
                    ConfigurationManager.RefreshSection("applicationSettings");
                }

                if (ConfigurationManager.AppSettings["UseInterop"] == null)
                {
                    configFile.AppSettings.Settings.Add("UseInterop", "0");
                    configFile.Save(System.Configuration.ConfigurationSaveMode.Full);
                    configFile = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
                    ConfigurationManager.RefreshSection("appSettings");
                    ConfigurationManager.RefreshSection("applicationSettings");
                }

                // This check reads the opened Configuration object rather than
                // ConfigurationManager. When the key is missing, the false assigned just above
                // stays in effect.
                if (configFile.AppSettings.Settings["isCreatePDFOnServer"] == null)
                {
                    configFile.AppSettings.Settings.Add("isCreatePDFOnServer", "0");
                    configFile.Save(System.Configuration.ConfigurationSaveMode.Full);
                }
                else
                    frmMain.isCreatePDFOnServer = configFile.AppSettings.Settings["isCreatePDFOnServer"].Value == "1";

                // A missing suDungTrinhKy is written as "0" and disables the feature. Only the
                // value "1" turns it on, and the approval-submit button follows this flag.
                if (configFile.AppSettings.Settings["suDungTrinhKy"] == null)
                {
                    configFile.AppSettings.Settings.Add("suDungTrinhKy", "0");
                    configFile.Save(System.Configuration.ConfigurationSaveMode.Full);

                    hasTrinhKy = false;
                }
                else
                {
                    hasTrinhKy = configFile.AppSettings.Settings["suDungTrinhKy"].Value == "1";
                }

                btNopTrinhKy.Visible = hasTrinhKy;

                query = "/configuration/applicationSettings/ETASIgn.Properties.Settings/setting[@name = 'ETAXSign_TVAN_TVANService']";
                node = doc.SelectSingleNode(query);
                // A missing service setting leaves node null, so this throws. The outer catch then
                // shows the error and the rest of the method is skipped: test mode, credentials,
                // view option and tab removal.
                txtTVANServiceUrl.Text = node.InnerText;
                TVANUrl = node.InnerText;

                // Test mode uses a fixed account and a decrypted built-in password, turns on
                // simulated signing, and disables password change and approval submission. The
                // Replace calls only change paths that contain \Data\ or \KetQua\ segments.
                if (isTest)
                {
                    frmMain.TaiKhoan = "1111111111";
                    string testPassword = @"<ENCRYPTED_TEST_PASSWORD>";
                    frmMain.MatKhau = frmMain.Decrypt(testPassword);
                    ESignLibrary.ESign.KyGiaLap = true;
                    chkDoiMatKhau.Enabled = false;
                    xmlDatabasePath = xmlDatabasePath.Replace("\\Data\\", "\\DataDemo\\");
                    xmlKetQuaDatabasePath = xmlKetQuaDatabasePath.Replace("\\KetQua\\", "\\KetQuaDemo\\");
                    this.Text += " (Chế độ khai thử)";
                    btNopTrinhKy.Enabled = false;
                }
                else
                {
                    try
                    {
                        // Defaults are written only for registry values that read back null. Any
                        // registry failure is swallowed, so the reads below may still return null.
                        if (reg.Read("nhoTaiKhoan") == null)
                            reg.Write("nhoTaiKhoan", "0");
                        if (reg.Read("usename") == null)
                            reg.Write("usename", frmMain.MSTDoanhNghiep);
                        if (reg.Read("pass") == null)
                            reg.Write("pass", frmMain.Encrypt(frmMain.MatKhau));
                    }
                    catch { }

                    // Only "1" counts as remembered; in that case the stored user name and the
                    // decrypted password are loaded, otherwise both are cleared.
                    frmMain.GhiNhoMatKhau = reg.Read("nhoTaiKhoan") == "1";

                    if (frmMain.GhiNhoMatKhau)
                    {

                        frmMain.TaiKhoan = reg.Read("usename");
                        frmMain.MatKhau = frmMain.Decrypt(reg.Read("pass"));
                    }
                    else
                    {
                        frmMain.TaiKhoan = "";
                        frmMain.MatKhau = "";
                    }
                }

                if (configFile.AppSettings.Settings["view"] == null)//isFastView
                {
                    configFile.AppSettings.Settings.Add("view", "0");
                    configFile.Save(System.Configuration.ConfigurationSaveMode.Full);
                }

                // The checkbox is ticked when "view" is "0", so "0" means isFastView is true and
                // "1" makes it false.
                chkViewPdf.Checked = configFile.AppSettings.Settings["view"].Value == "0";
                isFastView = chkViewPdf.Checked;

                txtTaiKhoan.Text = frmMain.TaiKhoan;
                txtMatKhau.Text = frmMain.MatKhau;

                // Each call removes the last remaining tab page, so a second call would remove
                // another page.
                tabControl1.TabPages.RemoveAt(tabControl1.TabPages.Count - 1);
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi đọc file cấu hình");
            }
        }

        /// <summary>
        /// Returns the same service URL setting that LoadConfig reads, rereading the config file on
        /// every call. A missing setting throws to the caller, because nothing here catches it.
        /// </summary>
        private string GetWSUrl()
        {
            var configFile = System.Configuration.ConfigurationManager.OpenExeConfiguration(System.Configuration.ConfigurationUserLevel.None);
            var doc = new XmlDocument();
            doc.Load(configFile.FilePath);

            string query = "/configuration/applicationSettings/ETASIgn.Properties.Settings/setting[@name = 'ETAXSign_TVAN_TVANService']";
            XmlNode node = doc.SelectSingleNode(query);
            return node.InnerText;
        }
        #endregion

        #region Quản lý data

        /// <summary>
        /// Numbers the rows 1..n in the STT column. On the sent-declarations grid it colours
        /// StatusText firebrick unless Status holds the completed text, and on the unsent grid it
        /// hands colouring to SetColorGrid after numbering.
        /// </summary>
        private void DienSTT(DataGridView grv)
        {
            for (int i = 0; i < grv.Rows.Count; i++)
            {
                grv.Rows[i].Cells["STT"].Value = (i + 1);
                if (grv.Equals(dtgDeclarationSend))
                {
                    // Colours are reset on every pass so a row whose status has changed does not
                    // keep an earlier colour. A null Status cell would make ToString throw.
                    grv.Rows[i].DefaultCellStyle.ForeColor = Color.Black;
                    if (grv.Rows[i].Cells["Status"].Value.ToString() != "Tờ khai đã hoàn thành")
                    {
                        grv.Rows[i].Cells["StatusText"].Style.ForeColor = Color.Firebrick;
                    }
                    else
                    {
                        grv.Rows[i].Cells["StatusText"].Style.ForeColor = Color.Black;
                    }
                }
            }
            if (grv.Equals(dtgDeclaration))
                SetColorGrid(grv);
        }

        private void XoaToKhaiChuaNop()
        {
            this.Cursor = Cursors.WaitCursor;

            try
            {
                if (dtgDeclaration.SelectedRows.Count > 0)
                {
                    string id = dtgDeclaration.Rows[dtgDeclaration.SelectedRows[0].Index].Cells["id"].Value.ToString();
                    // The file record is read before deletion so the log entry can still describe
                    // it afterwards. A log line is written only when the delete reports success
                    // and the record was found.
                    TVANClientXmlDB_File file = TVANClientXmlDBUtility.GetFileFromID(xmlDatabasePath, id);
                    if (TVANClientXmlDBUtility.XoaToKhaiImport(xmlDatabasePath, id))
                    {
                        if (file != null)
                            TVANClientXmlDBUtility.WriteLog(xmlLogPath, "Xóa tờ khai từ form nộp tờ khai", file);
                    }
                    // The grid is reloaded after any delete attempt, whether or not it succeeded.
                    Declarationdata();
                }
            }
            catch (Exception ex)
            {
                TVANClientXmlDBUtility.ErrorBox(ex, "Lỗi xóa tờ khai chưa nộp");
            }

            // The catch does not rethrow, so the cursor is restored even after an error.
            this.Cursor = Cursors.Default;
        }
        #endregion
    }
}
