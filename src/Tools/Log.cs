using System;

namespace jallaza.project.jyq.Tools
{
    public class Log
    {
        /// <summary>
        /// 日志级别，0为不写日志
        /// </summary>
        public static int LOG_LEVENL = 0;

        public static bool isWriteLog()
        {
            return LOG_LEVENL != 0;
        }

        public static void Debug(string strTag, string strMsg)
        {
            throw new NotImplementedException();
        }

        public static void Error(string strTag, string strMsg)
        {
            throw new NotImplementedException();
        }
    }
}
