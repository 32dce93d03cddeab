/*
 * Small shared helpers: temporary local ids that cannot match numeric server ids, lenient date
 * reformatting, and newline normalization.
 */
using System;
using System.Text.RegularExpressions;

namespace jallaza.project.jyq.Tools
{
    public class CCommon
    {
        /// <summary>
        /// 本地临时Id的前缀。服务器的Id是数字，所以带此前缀的Id不会与服务器Id相同
        /// </summary>
        private const string c_strTempIdHead = "TEMP_";

        /// <summary>
        /// 日期显示格式
        /// </summary>
        public enum EN_DateType
        {
            yMd,
            yMdHms
        }

        /// <summary>
        /// 生成本地临时Id，同步到服务器后换成服务器分配的Id
        /// </summary>
        public static string CreateId()
        {
            // Guid format "N" gives 32 hex digits without hyphens, so each id is the prefix
            // followed by 32 characters.
            return c_strTempIdHead + Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// 是否为本地临时Id（尚未同步到服务器）
        /// </summary>
        public static bool isTempId(string strId)
        {
            return !string.IsNullOrEmpty(strId) && strId.StartsWith(c_strTempIdHead, StringComparison.Ordinal);
        }

        /// <summary>
        /// 按指定格式显示日期字符串，不能识别的日期原样返回
        /// </summary>
        public static string altDtFormate(string strDate, EN_DateType type)
        {
            DateTime dt;
            // Parsing uses the current culture, and anything TryParse rejects is returned
            // unchanged instead of throwing.
            if (!DateTime.TryParse(strDate, out dt))
            {
                return strDate;
            }
            return dt.ToString(type == EN_DateType.yMd ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// 转换换行符：单独的"\n"换成"\r\n"
        /// </summary>
        public static string convNewLine(string str)
        {
            // The lookbehind skips a \n that already follows \r, so "a\nb\r\nc" becomes
            // "a\r\nb\r\nc" and existing pairs are not doubled.
            return Regex.Replace(str, "(?<!\r)\n", "\r\n");
        }
    }
}
