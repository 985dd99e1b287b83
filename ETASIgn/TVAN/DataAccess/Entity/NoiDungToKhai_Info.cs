/*
 * A plain mutable data holder with an integer ID and seven string fields, each exposed through a
 * get/set property that reads or writes its backing field directly with no validation or
 * conversion. Nothing here connects to storage; other code fills and reads the properties.
 */
namespace TVAN.DataAccess.Entity
{
    public class NoiDungToKhai_Info
    {
        private int _ID;
        private string _NOI_DUNG;
        private string _MSGID;
        private string _CERT;
        private string _SIGN_DATA;
        private string _TYPE;
        private string _ENCODE;
        private string _KEY_ENCODE;
        public int ID
        {
            get { return this._ID; }
            set { this._ID = value; }
        }
        public string NOI_DUNG
        {
            get { return this._NOI_DUNG; }
            set { this._NOI_DUNG = value; }
        }
        public string MSGID
        {
            get { return this._MSGID; }
            set { this._MSGID = value; }
        }
        public string CERT
        {
            get { return this._CERT; }
            set { this._CERT = value; }
        }
        public string SIGN_DATA
        {
            get { return this._SIGN_DATA; }
            set { this._SIGN_DATA = value; }
        }
        public string TYPE
        {
            get { return this._TYPE; }
            set { this._TYPE = value; }
        }
        public string ENCODE
        {
            get { return this._ENCODE; }
            set { this._ENCODE = value; }
        }
        public string KEY_ENCODE
        {
            get { return this._KEY_ENCODE; }
            set { this._KEY_ENCODE = value; }
        }

        /// <summary>
        /// Leaves every string property null and ID at 0 until a caller assigns it, so readers must
        /// handle nulls for any value that was never set.
        /// </summary>
        public NoiDungToKhai_Info()
        {
        }
    }
}
