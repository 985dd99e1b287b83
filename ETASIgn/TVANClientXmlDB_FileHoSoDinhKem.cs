/*
 * Describes one attached file of a declaration as settable properties: its display order, stored
 * and original names, size, type, path and signing state.
 */
namespace ETASIgn
{
	public class TVANClientXmlDB_FileHoSoDinhKem	
	{
		/// <summary>
		/// Public raw signing code behind IsSign. Read it directly when the code itself is needed
		/// rather than its label.
		/// </summary>
		public string _isSign;
        #region Private Variables
        private bool _check;
        private int _stt;
        private string _tenFile;
        private string _tenGoc;
        private string _dungLuong;
        private string _loaiFile;
        private string _duongDan;

        #endregion Private Variables

        #region Property

        public bool Check
        {
            get { return _check; }
            set { _check = value; }
        }

        public int STT
        {
            get { return _stt; }
            set { _stt = value; }
        }

        public string TenFile
        {
            get { return _tenFile; }
            set { _tenFile = value; }
        }

        public string TenGoc
        {
            get { return _tenGoc; }
            set { _tenGoc = value; }
        }

        public string IsSign
        {
            get 
            {
                // Same translation as TVANClientXmlDB_File.isSign: "0" and "1" become fixed
                // labels, and every other value, null included, passes through unchanged.
                if (_isSign == "0")
                {
                    return "Chưa ký";
                }
                else if (_isSign == "1")
                {
                    return "Đã ký";
                }else
                return _isSign; 
            }
            set
            {
                _isSign = value;
            }
        }

        /// <summary>
        /// The size is kept as text exactly as assigned, so no unit or numeric form is enforced
        /// here.
        /// </summary>
        public string DungLuong
        {
            get { return _dungLuong; }
            set { _dungLuong = value; }
        }

        public string LoaiFile
        {
            get { return _loaiFile; }
            set { _loaiFile = value; }
        }

        public string DuongDan
        {
            get { return _duongDan; }
            set { _duongDan = value; }
        }

        #endregion
    }
}
