/*
 * Hashes text with MD5 over its UTF-8 bytes and returns the 16-byte digest as 32 lowercase hex
 * characters. A null text fails inside GetBytes.
 */
using System.Security.Cryptography;
using System.Text;

namespace ObroLor.Backoffice.Core.Extension
{
    public static class StringExtension
    {
        /// <summary>
        /// Hash MD5 do texto (UTF-8) em hexadecimal minúsculo.
        /// </summary>
        public static string ToMD5(this string texto)
        {
            using (var md5 = MD5.Create())
            {
                var hash = md5.ComputeHash(Encoding.UTF8.GetBytes(texto));
                var resultado = new StringBuilder();
                // "x2" pads each byte to two digits, so 0x0A becomes "0a".
                foreach (var b in hash) resultado.Append(b.ToString("x2"));
                return resultado.ToString();
            }
        }
    }
}
