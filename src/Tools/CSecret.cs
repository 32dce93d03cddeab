/*
 * AES helpers that share one format: a Base64 string holding a 16-byte IV followed by the CBC
 * ciphertext. createAes derives the key from any key text. pwdEncrypt and pwdDecrypt apply it with
 * a fixed local key text for stored passwords, and DecryptAes takes the key text from the server's
 * aesKey header.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 加密、解密。都用AES-256-CBC（PKCS7填充）：密钥为密钥文字UTF-8编码的SHA-256值，
    /// 密文为Base64，其前16字节为IV
    /// </summary>
    public class CSecret
    {
        /// <summary>
        /// 保存密码用的密钥文字
        /// </summary>
        private const string c_strPwdKey = "CSecret.pwd.local";

        /// <summary>
        /// AES解密服务器返回的数据，strKey为应答头aesKey的值
        /// </summary>
        public static string DecryptAes(string strData, string strKey)
        {
            byte[] arrData = Convert.FromBase64String(strData);
            using (Aes aes = createAes(strKey))
            {
                byte[] arrIV = new byte[16];
                // Input shorter than 16 bytes makes Array.Copy throw here.
                Array.Copy(arrData, arrIV, 16);
                aes.IV = arrIV;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] arrPlain = decryptor.TransformFinalBlock(arrData, 16, arrData.Length - 16);
                    return Encoding.UTF8.GetString(arrPlain);
                }
            }
        }

        /// <summary>
        /// 密码加密后保存
        /// </summary>
        public static string pwdEncrypt(string strPwd)
        {
            using (Aes aes = createAes(c_strPwdKey))
            {
                // A fresh random IV on each call makes the same password encrypt differently every
                // time; DecryptAes reads the IV back from the front of the data.
                aes.GenerateIV();
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                using (MemoryStream ms = new MemoryStream())
                {
                    byte[] arrPlain = Encoding.UTF8.GetBytes(strPwd);
                    ms.Write(aes.IV, 0, aes.IV.Length);
                    byte[] arrCipher = encryptor.TransformFinalBlock(arrPlain, 0, arrPlain.Length);
                    ms.Write(arrCipher, 0, arrCipher.Length);
                    // A 3-byte password pads to one 16-byte block, so 16 + 16 = 32 bytes become 44
                    // Base64 characters.
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// 解密保存的密码，没有保存密码时为空
        /// </summary>
        public static string pwdDecrypt(string strPwd)
        {
            if (string.IsNullOrEmpty(strPwd))
            {
                return string.Empty;
            }
            return DecryptAes(strPwd, c_strPwdKey);
        }

        private static Aes createAes(string strKey)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (SHA256 sha = SHA256.Create())
            {
                // SHA-256 always gives 32 bytes, so key text of any length produces a 32-byte key,
                // which selects AES-256.
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(strKey));
            }
            return aes;
        }
    }
}
