using System;
using System.Collections.Generic;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 与服务器的http通信。返回值[0]为应答内容，[1]为解密的key（为空时内容未加密）
    /// </summary>
    public class CHttp
    {
        public static List<string> HttpPostToServer(string strAction, string strParam)
        {
            throw new NotImplementedException();
        }

        public static List<string> HttpPostToServer(string strAction, string strParam, int nType)
        {
            throw new NotImplementedException();
        }

        public static List<string> HttpGetToServer(string strAction, string strParam)
        {
            throw new NotImplementedException();
        }

        public static List<string> HttpGetToServer(string strAction, string strParam, int nType)
        {
            throw new NotImplementedException();
        }

        public static List<string> HttpGetToServerJson(string strAction, string strParam)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 不加密直接请求完整的url
        /// </summary>
        public static List<string> HttpPostNoSecret(string strUrl, string strParam, int nType, string strMethod, int nFlag)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 下载网络图片保存到strPath目录下，文件名为strName
        /// </summary>
        public static void SaveImageFromWeb(string strUrl, string strPath, string strName)
        {
            throw new NotImplementedException();
        }
    }
}
