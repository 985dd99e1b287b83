using System;

namespace ETASIgn
{
    /// <summary>
    /// One result notice of a declaration as bound to the result grid; the property names are
    /// the grid's column names and their order is the column order.
    /// </summary>
    public class TVANClientXmlDB_KetQua
    {
        public int STT { get; set; }
        public DateTime ngaynhan { get; set; }
        public string sendFunction { get; set; }
        public string name { get; set; }
        public string year { get; set; }
        public string period { get; set; }
        public string loaiToKhai { get; set; }
        public string lanKeKhai { get; set; }
        public DateTime ngayKeKhai { get; set; }
        public string toName { get; set; }
        public string ResultText { get; set; }
        public string ResultCode { get; set; }
        public string ErrorText { get; set; }
        public string ErrorCode { get; set; }
        public string status { get; set; }
        public string REF { get; set; }
        public string path { get; set; }
        public string Root { get; set; }
        public string type { get; set; }
    }
}
