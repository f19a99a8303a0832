/*
 * Tests two library helpers directly, without the site: Des.Decode against a DES stream encrypted
 * here, and Repstr's removal of markup and quote characters.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using BLL;
using Xunit;

namespace Tests
{
    public class LibraryTests
    {
        [Fact]
        public void Des_Decode_gives_back_what_DES_encrypted_under_the_key()
        {
            string key = "k3y!2026";
            // The key bytes serve as both key and IV, so the first assert passes only if Decode
            // sets up DES the same way.
            var des = new DESCryptoServiceProvider { Key = Encoding.ASCII.GetBytes(key), IV = Encoding.ASCII.GetBytes(key) };
            var ms = new MemoryStream();
            // Disposing the CryptoStream writes the final padded block, so ms is read only after
            // the using block.
            using (var cs = new CryptoStream(ms, des.CreateEncryptor(), CryptoStreamMode.Write))
            {
                byte[] plain = Encoding.UTF8.GetBytes("代理 agent=7;");
                cs.Write(plain, 0, plain.Length);
            }
            Assert.Equal("代理 agent=7;", Des.Decode(Convert.ToBase64String(ms.ToArray()), key));
            Assert.ThrowsAny<CryptographicException>(() => Des.Decode(Convert.ToBase64String(ms.ToArray()), "otherkey"));
        }

        [Fact]
        public void Repstr_strips_markup_and_quote_characters_and_keeps_line_breaks_as_br()
        {
            Assert.Equal("abcde<br />f", new usertableBll().Repstr("a<b>'c\"d\\e\nf"));
        }
    }
}
