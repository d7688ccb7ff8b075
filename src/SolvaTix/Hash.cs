using System;
using System.Security.Cryptography;
using System.Text;

namespace SolvaTix
{
    public static class Hash
    {
        /// <summary>
        /// SHA-256 of the UTF-8 text, as Base64.
        /// </summary>
        public static string HashString(string text)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }
    }
}
