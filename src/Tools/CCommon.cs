using System;

namespace jallaza.project.jyq.Tools
{
    public class CCommon
    {
        /// <summary>
        /// 日期显示格式
        /// </summary>
        public enum EN_DateType
        {
            yMd,
            yMdHms
        }

        /// <summary>
        /// 生成本地临时Id
        /// </summary>
        public static string CreateId()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 是否为本地临时Id（尚未同步到服务器）
        /// </summary>
        public static bool isTempId(string strId)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 按指定格式显示日期字符串
        /// </summary>
        public static string altDtFormate(string strDate, EN_DateType type)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 转换换行符
        /// </summary>
        public static string convNewLine(string str)
        {
            throw new NotImplementedException();
        }
    }
}
