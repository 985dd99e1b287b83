/*
 * Lazily builds and caches a static table from declaration group codes such as "G1" to their
 * Vietnamese names, and every read after the first returns that same table.
 */
using System.Collections;

namespace ETASIgn
{
	public struct LoaiToKhai
	{
        private static Hashtable _hashTable = null;
		public static Hashtable HashTable
		{
			get
			{		
				if(_hashTable==null)
				{
					_hashTable= new Hashtable();
					_hashTable.Add("G0", "Tất cả");
					_hashTable.Add("G1", "Thuế giá trị gia tăng");
					_hashTable.Add("G2", "Thuế thu nhập doanh nghiệp");
					_hashTable.Add("G3", "Thuế thu nhập cá nhân");
					_hashTable.Add("G4", "Thuế tài nguyên");
					_hashTable.Add("G5", "Thuế tiêu thụ đặc biệt");
					_hashTable.Add("G6", "Báo cáo tài chính");
					_hashTable.Add("G7", "Thuế môn bài");
					_hashTable.Add("G8", "Phí, lệ phí");
					_hashTable.Add("G9", "Báo cáo hóa đơn");
					_hashTable.Add("G10", "Hồ sơ đính kèm");
					_hashTable.Add("G11", "Phụ lục");
					_hashTable.Add("G12", "Tờ khai đăng ký");
                    // No "G13" entry is added, so indexing with "G13" returns null and Contains
                    // returns false.
                    _hashTable.Add("G14", "Đăng ký giao dịch NTDT");
                    _hashTable.Add("G15", "Giao dịch NTDT (Giấy nộp tiền)");
				}
				return _hashTable;
			} 
		}
	}
}
