/*
 * Reads and writes text files under one data root in the roaming AppData folder, split into
 * application-wide files and per-user folders. The user folder is chosen from
 * ModelData.appConf.userId on each call. Reads go through readFile, which returns empty text for a
 * missing file, and writes go through writeFile, which first creates any missing folders. Both use
 * UTF-8 without a byte order mark. Folder listings are sorted ordinally by file name, so the name
 * alone decides which file counts as last or newest.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using jallaza.project.jyq.Models;
using jallaza.project.jyq.Models.Group;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 本地文件读写和序列化。程序自己的文件在s_dataRoot下，用户的文件在其下每个用户的目录（getPath）
    /// </summary>
    public class CSerialize
    {
        /// <summary>
        /// 数据根目录
        /// </summary>
        public static string s_dataRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "jyq");

        /// <summary>
        /// 数据根目录，以"/"结尾
        /// </summary>
        public static string PathFiles
        {
            get
            {
                return s_dataRoot + "/";
            }
        }

        /// <summary>
        /// 当前用户的数据目录，未登录的本地用户为local
        /// </summary>
        public static string getPath()
        {
            string strUserId = ModelData.appConf.userId;
            // Because the folder is resolved on every call, the same file name points at a
            // different folder after the user id changes.
            return Path.Combine(s_dataRoot, string.IsNullOrEmpty(strUserId) ? "local" : strUserId);
        }

        public static string readAppContent(string strFileName)
        {
            return readFile(Path.Combine(s_dataRoot, strFileName));
        }

        public static void WriteAppContent(string strFileName, string strContent)
        {
            writeFile(Path.Combine(s_dataRoot, strFileName), strContent);
        }

        /// <summary>
        /// bUser为true时读用户目录下的文件，否则读数据根目录下的文件。文件不存在时为空
        /// </summary>
        public static string readContent(string strFileName, bool bUser)
        {
            return readFile(Path.Combine(bUser ? getPath() : s_dataRoot, strFileName));
        }

        /// <summary>
        /// bUser为true时写到用户目录下，否则写到数据根目录下
        /// </summary>
        public static void WriteContent(string strFileName, string strContent, bool bUser)
        {
            writeFile(Path.Combine(bUser ? getPath() : s_dataRoot, strFileName), strContent);
        }

        /// <summary>
        /// 写到用户目录下的strFolder目录中
        /// </summary>
        public static void WriteContent(string strFileName, string strFolder, string strContent)
        {
            writeFile(Path.Combine(getPath(), strFolder, strFileName), strContent);
        }

        /// <summary>
        /// 读取用户目录下strFolder中按名称排在最后的文件的内容，没有文件时为空
        /// </summary>
        public static string readFoderlast(string strFolder)
        {
            string strLast = getFiles(strFolder).LastOrDefault();
            // Ordinal order compares character codes, so "log10" sorts before "log9".
            return strLast == null ? string.Empty : readFile(strLast);
        }

        /// <summary>
        /// 用户目录下strFolder中每个文件的内容交给filter处理，返回处理结果。
        /// 文件按名称从后往前处理，新的文件在前
        /// </summary>
        public static List<T> processFileInFoder<T>(string strFolder, Func<string, T> filter)
        {
            // Reverse puts the ordinally last name first, and each file is read in full before
            // filter receives its text.
            return getFiles(strFolder).Reverse().Select(m => filter(readFile(m))).ToList();
        }

        /// <summary>
        /// 删除团签日志
        /// </summary>
        public static void delGroupLog()
        {
            string strDir = Path.Combine(getPath(), ModelLogSave.s_strFoder);
            if (Directory.Exists(strDir))
            {
                // The recursive delete removes the whole log folder, including any subfolders.
                Directory.Delete(strDir, true);
            }
        }

        public static string jsonObjToString(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// 对象的公共字段连接成请求参数，如"name=a&alias=b"，值经过URL编码，null为空
        /// </summary>
        public static string connFields<T>(T obj)
        {
            // Only public instance fields count, and properties are skipped. Fields name "a b" and
            // alias null give "name=a%20b&alias="; the field names themselves are not encoded.
            return string.Join("&", typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Select(m =>
            {
                object value = m.GetValue(obj);
                return m.Name + "=" + Uri.EscapeDataString(value == null ? string.Empty : value.ToString());
            }));
        }

        /// <summary>
        /// 颜色转"#rrggbb"，不透明度不为255时为"#aarrggbb"
        /// </summary>
        public static string colorToString(Color color)
        {
            // Color.FromArgb(128, 255, 0, 0) gives "#80ff0000", while opaque red gives "#ff0000".
            return color.A == 255 ? string.Format("#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B)
                : string.Format("#{0:x2}{1:x2}{2:x2}{3:x2}", color.A, color.R, color.G, color.B);
        }

        /// <summary>
        /// "#rrggbb"或"#aarrggbb"转颜色
        /// </summary>
        public static Color strToColor(string str)
        {
            return ColorTranslator.FromHtml(str);
        }

        /// <summary>
        /// This encoding writes no byte order mark. On read, File.ReadAllText still detects a mark
        /// if a file has one.
        /// </summary>
        private static Encoding s_encoding = new UTF8Encoding(false);

        private static IEnumerable<string> getFiles(string strFolder)
        {
            string strDir = Path.Combine(getPath(), strFolder);
            if (!Directory.Exists(strDir))
            {
                // A missing folder gives an empty sequence instead of an exception, so
                // readFoderlast and processFileInFoder need no check of their own.
                return new string[0];
            }
            return Directory.GetFiles(strDir).OrderBy(m => Path.GetFileName(m), StringComparer.Ordinal);
        }

        private static string readFile(string strPath)
        {
            return File.Exists(strPath) ? File.ReadAllText(strPath, s_encoding) : string.Empty;
        }

        private static void writeFile(string strPath, string strContent)
        {
            // Creating the parent folder first means a new user folder or subfolder comes into
            // being on its first write; existing folders are left as they are.
            Directory.CreateDirectory(Path.GetDirectoryName(strPath));
            File.WriteAllText(strPath, strContent, s_encoding);
        }
    }
}
