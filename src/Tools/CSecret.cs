using System;

namespace jallaza.project.jyq.Tools
{
    public class CSecret
    {
        /// <summary>
        /// AES解密服务器返回的数据
        /// </summary>
        public static string DecryptAes(string strData, string strKey)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 密码加密后保存
        /// </summary>
        public static string pwdEncrypt(string strPwd)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 解密保存的密码
        /// </summary>
        public static string pwdDecrypt(string strPwd)
        {
            throw new NotImplementedException();
        }
    }
}
