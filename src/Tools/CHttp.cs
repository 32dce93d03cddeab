/*
 * Sends HTTP requests and returns every outcome, success or failure, as the same two-item list.
 * Calls to the configured server go through getUrl and requestServ. requestServ adds the userKey
 * and accessToken from the shared ModelData.appConf and records whether the server was reachable
 * through setConn. send writes an optional JSON body, and readResponse reads the reply text and
 * its aesKey header. A WebException becomes either the error body the server sent or a locally
 * built reply, so callers always parse one format.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using jallaza.project.jyq.Models;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 与服务器的http通信。返回值[0]为应答内容，[1]为解密的key（为空时内容未加密）。
    /// 连不上服务器时[0]为code 900（本地错误）的应答，并把连接状态设为断开
    /// </summary>
    public class CHttp
    {
        /// <summary>
        /// 服务器地址，取自App.config的servUrl
        /// </summary>
        public static string s_servUrl = ConfigurationManager.AppSettings["servUrl"] ?? "http://127.0.0.1:8600";

        public static List<string> HttpPostToServer(string strAction, string strParam)
        {
            return HttpPostToServer(strAction, strParam, 0);
        }

        /// <summary>
        /// strParam为json，作为请求内容发送。nType目前只有0
        /// </summary>
        public static List<string> HttpPostToServer(string strAction, string strParam, int nType)
        {
            return requestServ("POST", getUrl(strAction), strParam);
        }

        public static List<string> HttpGetToServer(string strAction, string strParam)
        {
            return HttpGetToServer(strAction, strParam, 0);
        }

        /// <summary>
        /// strParam为"a=b&c=d"或json对象，作为查询串发送。nType目前只有0
        /// </summary>
        public static List<string> HttpGetToServer(string strAction, string strParam, int nType)
        {
            string strQuery = toQuery(strParam);
            // A null body makes send set no content type and write nothing, so a GET carries its
            // parameters only in the query string.
            return requestServ("GET", getUrl(strAction) + (string.IsNullOrEmpty(strQuery) ? "" : "?" + strQuery), null);
        }

        /// <summary>
        /// strParam为json对象的GET请求
        /// </summary>
        public static List<string> HttpGetToServerJson(string strAction, string strParam)
        {
            return HttpGetToServer(strAction, strParam, 0);
        }

        /// <summary>
        /// 不加密直接请求完整的url，不带用户的凭证。strMethod为"Post"或"Get"，nType、nFlag保留未用
        /// </summary>
        public static List<string> HttpPostNoSecret(string strUrl, string strParam, int nType, string strMethod, int nFlag)
        {
            var listR = new List<string>();
            try
            {
                // Any method text other than "Post", in any letter case, falls back to GET.
                bool bPost = string.Equals(strMethod, "Post", StringComparison.OrdinalIgnoreCase);
                string strQuery = bPost ? string.Empty : toQuery(strParam);
                var request = (HttpWebRequest)WebRequest.Create(strUrl + (string.IsNullOrEmpty(strQuery) ? "" : "?" + strQuery));
                // Unlike requestServ, this adds no credential headers and does not update the
                // connection state.
                listR = send(request, bPost ? "POST" : "GET", bPost ? strParam : null);
            }
            catch (WebException ex)
            {
                listR = readError(ex);
            }
            return listR;
        }

        /// <summary>
        /// 下载网络图片保存到strPath目录下，文件名为strName加上url中的扩展名。下载失败时不保存
        /// </summary>
        public static void SaveImageFromWeb(string strUrl, string strPath, string strName)
        {
            int nDot = strUrl.LastIndexOf(".");
            // The extension is everything from the last dot in the url, so "x/a.png" with name "b"
            // saves "b.png". When there is no dot after the first character, no extension is
            // added.
            string strFile = Path.Combine(strPath, strName + (nDot > 0 ? strUrl.Substring(nDot) : string.Empty));
            try
            {
                Directory.CreateDirectory(strPath);
                using (var client = new WebClient())
                {
                    client.DownloadFile(strUrl, strFile);
                }
            }
            catch (Exception)
            {
                if (File.Exists(strFile))
                {
                    // A failed download can leave a partly written file, which is removed here;
                    // the exception itself is swallowed.
                    File.Delete(strFile);
                }
            }
        }

        private static string getUrl(string strAction)
        {
            return s_servUrl.TrimEnd('/') + "/" + strAction.TrimStart('/');
        }

        /// <summary>
        /// json对象转为"key=value&..."（URL编码），其他参数原样返回
        /// </summary>
        private static string toQuery(string strParam)
        {
            if (string.IsNullOrEmpty(strParam) || !strParam.TrimStart().StartsWith("{"))
            {
                return strParam;
            }
            // Strings are taken raw, JSON null becomes an empty value, and numbers, booleans or
            // nested values become compact JSON; everything is then URL-encoded. For example,
            // {"a":"x y","n":1,"z":null} gives a=x%20y&n=1&z=.
            return string.Join("&", JObject.Parse(strParam).Properties().Select(m =>
                Uri.EscapeDataString(m.Name) + "=" + Uri.EscapeDataString(m.Value.Type == JTokenType.String ? (string)m.Value
                    : m.Value.Type == JTokenType.Null ? string.Empty : m.Value.ToString(Formatting.None))));
        }

        /// <summary>
        /// 带上用户的凭证请求服务器，并按结果更新连接状态
        /// </summary>
        private static List<string> requestServ(string strMethod, string strUrl, string strBody)
        {
            var listR = new List<string>();
            var request = (HttpWebRequest)WebRequest.Create(strUrl);
            CAppConf appConf = ModelData.appConf;
            // Missing credentials are sent as empty header values instead of leaving the headers
            // out.
            request.Headers["userKey"] = appConf.userKey ?? string.Empty;
            request.Headers["accessToken"] = appConf.accessToken ?? string.Empty;
            try
            {
                listR = send(request, strMethod, strBody);
                appConf.setConn(true);
            }
            catch (WebException ex)
            {
                listR = readError(ex);
                // An HTTP error status still shows that the server answered, so only a missing
                // response marks the connection as down.
                appConf.setConn(ex.Response != null);
            }
            return listR;
        }

        private static List<string> send(HttpWebRequest request, string strMethod, string strBody)
        {
            request.Method = strMethod;
            if (strBody != null)
            {
                byte[] arrBody = Encoding.UTF8.GetBytes(strBody);
                request.ContentType = "application/json; charset=utf-8";
                // ContentLength is the UTF-8 byte count, not the character count, so the length
                // stays correct for non-ASCII text.
                request.ContentLength = arrBody.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(arrBody, 0, arrBody.Length);
                }
            }
            using (var response = (HttpWebResponse)request.GetResponse())
            {
                return readResponse(response);
            }
        }

        private static List<string> readResponse(WebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                // A missing aesKey header becomes an empty string, which under the class's
                // convention means the body is not encrypted.
                return new List<string>() { reader.ReadToEnd(), response.Headers["aesKey"] ?? string.Empty };
            }
        }

        /// <summary>
        /// 服务器回了错误状态时取其应答内容，连不上时为code 900的应答
        /// </summary>
        private static List<string> readError(WebException ex)
        {
            if (ex.Response != null)
            {
                // Disposing the error response after its body has been read releases the
                // underlying connection.
                using (ex.Response)
                {
                    return readResponse(ex.Response);
                }
            }
            return new List<string>() { JsonConvert.SerializeObject(new { code = 900, msg = "网络连接失败：" + ex.Message }), string.Empty };
        }
    }
}
