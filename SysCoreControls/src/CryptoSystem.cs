using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Sys.CoreControls
{
    /// <summary>
    /// Ciphers the passwords the program stores (users' <c>passwd</c>): AES with the application's fixed key,
    /// a new random IV per text, written as Base64 of IV + cipher text. <see cref="UnCipher"/> gives back what
    /// <see cref="Cipher"/> was given.
    /// </summary>
    public class CryptoSystem
    {
        private static readonly byte[] Key = new SHA256Managed().ComputeHash(Encoding.UTF8.GetBytes("TelleZo.Sys.CoreControls.CryptoSystem"));

        public string Cipher(string text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(text ?? string.Empty);
                        cs.Write(plain, 0, plain.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        public string UnCipher(string text)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                Array.Copy(data, iv, iv.Length);
                aes.Key = Key;
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
