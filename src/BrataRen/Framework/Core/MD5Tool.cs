using System.Security.Cryptography;
using System.Text;

namespace BrataRen.Framework.Core
{
    public static class MD5Tool
    {
        /// <summary>
        /// The MD5 of the text's UTF-8 bytes, as 32 upper-case hex digits.
        /// </summary>
        public static string CalculateMD5Hash(string input)
        {
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(input));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                sb.Append(hash[i].ToString("X2"));
            }
            return sb.ToString();
        }
    }
}
