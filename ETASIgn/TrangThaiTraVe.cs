/*
 * Lazily creates and caches a static table that maps the returned processing codes "1" to "3" to
 * Vietnamese status labels.
 */
using System.Collections;

namespace ETASIgn
{
	public struct TrangThaiTraVe
	{
        private static Hashtable _hashTable = null;
		public static Hashtable HashTable
		{
			get
			{
				if(_hashTable==null)
				{
					_hashTable = new Hashtable();
					_hashTable.Add("1", "Đang xử lý");
					_hashTable.Add("2", "Giao dịch được chấp nhận");
					_hashTable.Add("3", "Giao dịch bị từ chối");
				}
				return _hashTable;
			}
		
		}
        
	}
}
