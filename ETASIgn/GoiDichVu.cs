namespace ETASIgn
{
    /// <summary>
    /// One service package offered at registration; fields, because the reader parses the fee
    /// straight into tien.
    /// </summary>
    public class GoiDichVu
    {
        public string ten = "";
        public string ma = "";
        public decimal tien = 0;

        public override string ToString()
        {
            return ten + " (" + tien.ToString("#,##0") + ")";
        }
    }
}
