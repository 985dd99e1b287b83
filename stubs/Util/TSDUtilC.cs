// Stands in for TSDUtilC: the form-catalogue entry XsdToXml.HSoThueDTu, and clsExcelInterop, whose Excel
// automation needs Microsoft Excel, which these machines lack (it says so and signs nothing).
namespace TSDUtilC.XsdToXml
{
    public class HSoThueDTu
    {
        public HSoThueDTu() { }

        public HSoThueDTu(string maTKhai, string xslName)
        {
            this.maTKhai = maTKhai;
            this.xslName = xslName;
        }

        public string maTKhai { get; set; }
        public string xslName { get; set; }
    }
}

namespace TSDUtilC
{
    public static class clsExcelInterop
    {
        public static bool AddDigitalSignature(string filePath)
        {
            using (TSD.Util.frmMsgBox msg = new TSD.Util.frmMsgBox())
            {
                msg.Message = "Máy này không có Microsoft Excel nên không ký được tệp:" + System.Environment.NewLine + filePath;
                msg.ShowDialog();
            }
            return false;
        }
    }
}
