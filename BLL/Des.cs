/*
 * Decrypts Base64 text with DES, using the ASCII bytes of one key string as both key and
 * initialization vector, and returns the plaintext read as UTF-8.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace BLL
{
    public class Des
    {
        public static string Decode(string source,string sKey)
        {
            byte[] inputByteArray = Convert.FromBase64String(source);
            using (DESCryptoServiceProvider dp = new DESCryptoServiceProvider())
            {
                // sKey must give exactly 8 ASCII bytes, the DES key and block size; other lengths
                // throw when assigned.
                dp.Key = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
                dp.IV = System.Text.ASCIIEncoding.ASCII.GetBytes(sKey);
                MemoryStream ms=new MemoryStream();
                using (CryptoStream cs=new CryptoStream(ms,dp.CreateDecryptor(),CryptoStreamMode.Write))
                {
                    cs.Write(inputByteArray, 0, inputByteArray.Length);
                    cs.FlushFinalBlock();
                    cs.Close();
                }
                string str = Encoding.UTF8.GetString(ms.ToArray());
                ms.Close();
                return str;
            }
        }
    }
}
