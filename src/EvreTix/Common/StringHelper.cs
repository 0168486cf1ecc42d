/*
 * Computes an MD5 digest of a string's UTF-8 bytes as lowercase hex; B_User uses it for stored
 * passwords and for login cookies.
 */
using System.Security.Cryptography;
using System.Text;

namespace EvreTix.Common
{
    public static class StringHelper
    {
        /// <summary>
        /// 32 位小写 MD5（UTF-8）
        /// </summary>
        public static string MD5(string input)
        {
            using (MD5 md5 = System.Security.Cryptography.MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                // A null input is hashed as an empty string; each of the 16 hash bytes becomes two
                // hex digits, 32 in all.
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(input ?? "")))
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}
