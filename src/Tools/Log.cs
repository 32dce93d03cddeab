/*
 * Appends lines of the form "time level tag: message" to a file per day in the log folder under
 * CSerialize.s_dataRoot. Debug and Error differ only in the D or E they write; any nonzero
 * LOG_LEVENL writes both, and 0 writes nothing.
 */
using System;
using System.IO;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 日志，写到数据目录下log目录中当天的文件里
    /// </summary>
    public class Log
    {
        /// <summary>
        /// 日志级别，0为不写日志
        /// </summary>
        public static int LOG_LEVENL = 0;

        private static object s_objLock = new object();

        public static bool isWriteLog()
        {
            return LOG_LEVENL != 0;
        }

        public static void Debug(string strTag, string strMsg)
        {
            write("D", strTag, strMsg);
        }

        public static void Error(string strTag, string strMsg)
        {
            write("E", strTag, strMsg);
        }

        private static void write(string strLevel, string strTag, string strMsg)
        {
            if (!isWriteLog())
            {
                return;
            }
            // The lock keeps writers on different threads from interleaving lines or colliding on
            // the file. The date is read on each write, so lines after midnight go into the next
            // day's file.
            lock (s_objLock)
            {
                string strDir = Path.Combine(CSerialize.s_dataRoot, "log");
                // CreateDirectory does nothing when the folder already exists.
                Directory.CreateDirectory(strDir);
                File.AppendAllText(Path.Combine(strDir, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                    DateTime.Now.ToString("HH:mm:ss.fff") + " " + strLevel + " " + strTag + ": " + strMsg + Environment.NewLine);
            }
        }
    }
}
