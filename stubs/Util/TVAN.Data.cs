// Stands in for the TVAN.Data library: Encrypt.MD5 gives the MD5 of the UTF-8 text as Base64.
using System;
using System.Text;

namespace TVAN.Data
{
    public static class Encrypt
    {
        public static string MD5(string text)
        {
            using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
                return Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
        }
    }
}
