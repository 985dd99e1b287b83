namespace ETASIgn
{
    /// <summary>
    /// Tells the user that no spreadsheet program (.xlsx) is installed.
    /// </summary>
    public class frmThongBaoCaiDatExcel : frmThongBaoCaiDatITaxViewer
    {
        public frmThongBaoCaiDatExcel()
        {
            Name = "frmThongBaoCaiDatExcel";
            lbThongBao.Text = "Máy tính của bạn chưa cài đặt phần mềm đọc file bảng tính (.xlsx) như Microsoft Excel. Hãy cài đặt rồi xem lại.";
        }
    }
}
