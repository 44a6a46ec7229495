// Stand-in for SampleClassLibrary (the game's encryption helper DLL): Triple DES encryption of a
// text with a pass phrase, through System.Security.Cryptography.
using System;
using System.Security.Cryptography;
using System.Text;

namespace SampleClassLibrary
{
    public static class TripleDES
    {
        /// <summary>
        /// Encrypts the UTF-8 bytes of plainText with Triple DES (ECB, PKCS7 padding) and returns Base64.
        /// The 24-byte key is the MD5 hash of the UTF-8 key text (16 bytes) followed by its first 8 bytes.
        /// </summary>
        public static string Encrypt(string plainText, string key)
        {
            if (plainText == null) throw new ArgumentNullException(nameof(plainText));
            if (key == null) throw new ArgumentNullException(nameof(key));
            using (var des = System.Security.Cryptography.TripleDES.Create())
            {
                des.Key = DeriveKey(key);
                byte[] cipher = des.EncryptEcb(Encoding.UTF8.GetBytes(plainText), PaddingMode.PKCS7);
                return Convert.ToBase64String(cipher);
            }
        }

        private static byte[] DeriveKey(string key)
        {
            byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(key));
            byte[] full = new byte[24];
            Array.Copy(hash, 0, full, 0, 16);
            Array.Copy(hash, 0, full, 16, 8);
            return full;
        }
    }
}
