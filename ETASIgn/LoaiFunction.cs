/*
 * Maps function codes to Vietnamese description strings through a static table that is built on
 * the first read of HashTable and reused for every later read.
 */
using System.Collections;

namespace ETASIgn
{
	/// <summary>
	/// Loại Function gửi của từng tờ khai
	/// </summary>
	public struct LoaiFunction
	{
        private static Hashtable _hashTable = null;
		public static Hashtable HashTable
		{
			get
			{
				// The null check fills the table only on first access, and the same mutable
				// instance is returned each time, so entries a caller adds or removes stay for the
				// rest of the process.
				if(_hashTable==null)
				{
					_hashTable = new Hashtable();
					_hashTable.Add("0001", "Đăng ký sử dụng dịch vụ T-VAN");
					_hashTable.Add("0002", "Đăng ký hồ sơ khai thuế nộp qua dịch vụ T-VAN");
					_hashTable.Add("0003", "Đăng ký thay đổi chứng thư số");
					_hashTable.Add("0004", "Đăng ký hồ sơ khai thuế ngừng nộp qua dịch vụ T-VAN");
					_hashTable.Add("0005", "Đăng ký ngừng sử dụng dịch vụ T-VAN");
					_hashTable.Add("0006", "Nộp hồ sơ khai thuế");
					_hashTable.Add("0007", "Nộp hồ sơ đính kèm hồ sơ khai thuế");
                    _hashTable.Add("0008", "Đăng ký sử dụng dịch vụ T-VAN ĐLT");
                    _hashTable.Add("0009", "Đăng ký thay đổi thông tin ĐLT");
                    _hashTable.Add("0010", "Đăng ký ngừng sử dụng dịch vụ T-VAN ĐLT");
                    // Keys are exact strings, so this entry matches only "30" and not "0030".
                    // Indexing with any absent key returns null.
                    _hashTable.Add("30", "Giao dịch Nộp thuế điện tử");

				}
				return _hashTable;
			}
		}
	}
}
