using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace SolvaTix
{
    /// <summary>
    /// RSA encryption with PKCS#1 v1.5 padding: passwords with the server key below, and
    /// responses with the user's certificate key.
    /// </summary>
    public static class EncryptRSAPublic
    {
        /// <summary>
        /// The public half of the stand-in sync server's 2048-bit key (stubs/SyncServer/ServerKey.xml),
        /// since no other server key is known.
        /// </summary>
        const string SERVER_PUBLIC_KEY = "<RSAKeyValue><Modulus>m2Dpf78yLoe5ObuSHtWdUnzfZDjliIwkDBj/3a2zR+tqdkB74oj8DvXjleym5voJcVan1y8Ntss1Uf7VuS0ZMczeuotWO3X0CKTk09/bEsyjqk5/kkZD9g3sYb0ABMyTlUyEsLmakxxx6HEn9ZQ4ZQK7S9TUTtqat64qEJ1tDqk0HpeAf31h2RbLEH8Onnjxd27P/qHnFsrLwMcp7+M9cBXly2cyscE8TIm/T8h/G167DEVhGOZCseky0EU482a3tIVr0ByiwAmmUGTGXOEtOkc1EK6fLF3+JQHy/V+ld9LrbEvA558lgFVSe6GEw1v4dv3jmClb190zGzzWr9ZnZw==</Modulus><Exponent>AQAB</Exponent></RSAKeyValue>";

        public static string EncryptString2048(string plainText)
        {
            return EncryptData(plainText, SERVER_PUBLIC_KEY, 2048, Encoding.UTF8);
        }

        /// <summary>
        /// The data is encrypted in blocks of keySize / 8 - 11 bytes; the cipher blocks are joined
        /// and returned as Base64. The key is an RSAKeyValue XML string.
        /// </summary>
        public static string EncryptData(string data, string publicKeyXml, int keySize, Encoding encoding)
        {
            using (var rsa = new RSACryptoServiceProvider(keySize))
            {
                rsa.PersistKeyInCsp = false;
                rsa.FromXmlString(publicKeyXml);
                byte[] bytes = encoding.GetBytes(data);
                int blockSize = rsa.KeySize / 8 - 11;
                var cipher = new List<byte>();
                for (int offset = 0; offset < bytes.Length; offset += blockSize)
                {
                    byte[] block = new byte[Math.Min(blockSize, bytes.Length - offset)];
                    Array.Copy(bytes, offset, block, 0, block.Length);
                    cipher.AddRange(rsa.Encrypt(block, false));
                }
                return Convert.ToBase64String(cipher.ToArray());
            }
        }
    }
}
