using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace BrataRen.Framework.Core
{
    /// <summary>
    /// Reads a local text file that was written through AES (CBC, PKCS7 padding) with the given
    /// key (its UTF-8 bytes) and IV, one line at a time. A missing file, a wrong key or a damaged
    /// file throws.
    /// </summary>
    public class EncryptedLocalReader
    {
        private readonly StreamReader _reader;

        public EncryptedLocalReader(string path, string key, byte[] iv)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = Encoding.UTF8.GetBytes(key);
            aes.IV = iv;

            FileStream file = File.OpenRead(path);
            _reader = new StreamReader(new CryptoStream(file, aes.CreateDecryptor(), CryptoStreamMode.Read), Encoding.UTF8);
        }

        /// <summary>
        /// The next line, or null at the end of the file.
        /// </summary>
        public string ReadLine()
        {
            return _reader.ReadLine();
        }

        public void Close()
        {
            _reader.Close();
        }
    }
}
