/*
 * Carries contact and identification details as six independent string properties, each a plain
 * pass-through to its backing field with no validation, so any of them may be null until it is
 * set.
 */
namespace ETASIgn
{
    /// <summary>
    /// Nothing ties the fields together, so a caller may fill only some of them and the rest stay
    /// null.
    /// </summary>
    public class DichVu
    {
        private string dienThoai;
        private string email;
        private string maSoThue;
        private string nguoiLH;
        private string tenDV;
        private string mobile;

        public string DIEN_THOAI
        {
            get { return dienThoai; }
            set { dienThoai = value; }
        }

        public string EMAIL
        {
            get { return email; }
            set { email = value; }
        }

        public string MA_SO_THUE
        {
            get { return maSoThue; }
            set { maSoThue = value; }
        }

        public string NGUOI_LH
        {
            get { return nguoiLH; }
            set { nguoiLH = value; }
        }

        public string TEN_DV
        {
            get { return tenDV; }
            set { tenDV = value; }
        }

        public string MOBILE
        {
            get { return mobile; }
            set { mobile = value; }
        }
    }
}
