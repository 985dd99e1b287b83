/*
 * Models one row describing a submitted XML declaration file, holding identifiers, period, paths,
 * signing and sending details and audit data as settable properties. Two properties turn stored
 * codes into display text on read: isSign maps "0" and "1" to fixed labels, and status looks its
 * code up in TrangThaiToKhai.HashTable. The raw codes stay reachable through the public _isSign
 * and _status fields, which are the way to read what was actually stored. The other properties
 * pass their backing fields through unchanged.
 */
using System;

namespace ETASIgn
{
    /// <summary>
    /// Most members are simple field-backed properties, so values are stored exactly as assigned,
    /// with no range or format checks.
    /// </summary>
    public class TVANClientXmlDB_File	
    {		
		/// <summary>
		/// Raw signing code. Reading isSign gives a label instead, so code that needs "0" or "1"
		/// back must read this field.
		/// </summary>
		public string _isSign;
		/// <summary>
		/// Raw status code as written. The status getter converts it through TrangThaiToKhai, but
		/// this field is never converted.
		/// </summary>
		public string _status;
        private bool _check;
        private int _stt;

        private string _id;
        private string _idParent;
        private string _type;
        private string _soCongVan;
        private string _sendType;
        private string _fileType;
        private string _name;
        private string _loaiToKhai;
        private string _ref;
        private string _year;
        private string _period;
        private string _xmlName;
        private string _xmlPath;
        private string _pdfName;
        private string _filePath;
		private string _dateSign;
		private string _userCreate;
		private string _dateEdit;
		private string _userEdit;
		/// <summary>
		/// An unset DateTime keeps default(DateTime), which is DateTime.MinValue, never null, so an
		/// unset date has to be detected by comparing against that value; the same holds for
		/// _dateCreate.
		/// </summary>
		private DateTime _ngayKeKhai;
		private string _sendFunction;
		private string _toCode;
		private string _toName;
		private int _soPhanHoi;
		private string _statusText;
		private string _isImport;
		private string _isVanBan;
		private string _ghiChu;
		private string _version;
		private string _lanKeKhai;
		private DateTime _dateCreate;
		private string _isImportXmlHTKK;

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

        public string id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string idParent
        {
            get { return _idParent; }
            set { _idParent = value; }
        }

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }

        public string soCongVan
        {
            get { return _soCongVan; }
            set { _soCongVan = value; }
        }

        public string sendType
        {
            get { return _sendType; }
            set { _sendType = value; }
        }

        public string fileType
        {
            get { return _fileType; }
            set { _fileType = value; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string loaiToKhai
        {
            get { return _loaiToKhai; }
            set { _loaiToKhai = value; }
        }

        public string REF
        {
            get { return _ref; }
            set { _ref = value; }
        }

        public string year
        {
            get { return _year; }
            set { _year = value; }
        }

        public string period
        {
            get { return _period; }
            set { _period = value; }
        }

        public string xmlName
        {
            get { return _xmlName; }
            set { _xmlName = value; }
        }

        public string xmlPath
        {
            get { return _xmlPath; }
            set { _xmlPath = value; }
        }

        public string pdfName
        {
            get { return _pdfName; }
            set { _pdfName = value; }
        }

        public string filePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

		public string isSign
		{
			get
			{
                // Only the exact strings "0" and "1" are translated. Any other value, including
                // null or an already translated label, comes back unchanged, so assigning a value
                // read from here back into isSign stores the label, not the code.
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
				_isSign=value;
			}
		}

		public string dateSign
		{
			get { return _dateSign; }
			set { _dateSign = value; }
		}

		public string userCreate
		{
			get { return _userCreate; }
			set { _userCreate = value; }
		}

		public string dateEdit
		{
			get { return _dateEdit; }
			set { _dateEdit = value; }
		}

		public string userEdit
		{
			get { return _userEdit; }
			set { _userEdit = value; }
		}

		public DateTime ngayKeKhai
		{
			get { return _ngayKeKhai; }
			set { _ngayKeKhai = value; }
		}

		public string status
		{
			get 
			{
				// The null test comes first because Hashtable.Contains throws on a null key. For
				// example, a stored "3" returns its mapped label, while an unmapped code such as
				// "7" is returned as is.
				if(_status != null && TrangThaiToKhai.HashTable.Contains(_status)) return ((string)TrangThaiToKhai.HashTable[_status]); 
				else
					return _status;
			}
			// Stores the raw code; conversion to a label happens only on read.
			set { _status=value; }
		}

		public string sendFunction
		{
			get { return _sendFunction; }
			set { _sendFunction = value; }
		}

		public string toCode
		{
			get { return _toCode; }
			set { _toCode = value; }
		}

		public string toName
		{
			get { return _toName; }
			set { _toName = value; }
		}

		public int soPhanHoi
		{
			get { return _soPhanHoi; }
			set { _soPhanHoi = value; }
		}

		public string statusText
		{
			get { return _statusText; }
			set { _statusText = value; }
		}

		public string isImport
		{
			get { return _isImport; }
			set { _isImport = value; }
		}

		public string isVanBan
		{
			get { return _isVanBan; }
			set { _isVanBan = value; }
		}

		public string ghiChu
		{
			get { return _ghiChu; }
			set { _ghiChu = value; }
		}

		public string version
		{
			get { return _version; }
			set { _version = value; }
		}

		public string lanKeKhai
		{
			get { return _lanKeKhai; }
			set { _lanKeKhai = value; }
		}

		public DateTime dateCreate
		{
			get { return _dateCreate; }
			set { _dateCreate = value; }
		}

		public string isImportXmlHTKK
		{
			get { return _isImportXmlHTKK; }
			set { _isImportXmlHTKK = value; }
		}
        #endregion Property
    }
}
