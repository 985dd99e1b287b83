/*
 * Lazily builds a static table from declaration status codes, written as strings, to Vietnamese
 * status labels. TVANClientXmlDB_File.status reads it to turn a stored code into text.
 */
using System.Collections;

namespace ETASIgn
{
	public struct TrangThaiToKhai
	{
        private static Hashtable _hashTable = null;
		public static Hashtable HashTable
		{
			get
			{
				if(_hashTable==null)
				{
					_hashTable = new Hashtable();
					_hashTable.Add("-3", "TCT không chấp nhận tờ khai");
					_hashTable.Add("-2", "TVAN-JalviRen thông báo tờ khai không hợp lệ");
					_hashTable.Add("-1", "Quá trình gửi gặp lỗi");
                    _hashTable.Add("0", "Chưa in");
                    _hashTable.Add("1", "Đã in");
                    
					_hashTable.Add("2", "Đã nộp tờ khai");
					_hashTable.Add("3", "TVAN xử lý xong, chờ phản hồi từ TCT");
                    // Hashtable keeps no insertion order, so adding "5" before "4" has no effect
                    // on lookups.
                    _hashTable.Add("5", "TCT xử lý xong, chờ phản hồi từ Ngân hàng");
					_hashTable.Add("4", "Tờ khai trình ký");
					_hashTable.Add("10", "Đã nhận kết quả từ TCT");
				}
				return _hashTable;
			}
		}
	}

}
