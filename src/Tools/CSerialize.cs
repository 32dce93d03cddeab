using System;
using System.Collections.Generic;
using System.Drawing;
using Newtonsoft.Json;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 本地文件读写和序列化
    /// </summary>
    public class CSerialize
    {
        public static string PathFiles
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 当前用户的数据目录
        /// </summary>
        public static string getPath()
        {
            throw new NotImplementedException();
        }

        public static string readAppContent(string strFileName)
        {
            throw new NotImplementedException();
        }

        public static void WriteAppContent(string strFileName, string strContent)
        {
            throw new NotImplementedException();
        }

        public static string readContent(string strFileName, bool bFlag)
        {
            throw new NotImplementedException();
        }

        public static void WriteContent(string strFileName, string strContent, bool bFlag)
        {
            throw new NotImplementedException();
        }

        public static void WriteContent(string strFileName, string strFolder, string strContent)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 读取目录下最后一个文件的内容
        /// </summary>
        public static string readFoderlast(string strFolder)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 目录下每个文件的内容交给filter处理，返回处理结果
        /// </summary>
        public static List<T> processFileInFoder<T>(string strFolder, Func<string, T> filter)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// 删除团签日志
        /// </summary>
        public static void delGroupLog()
        {
            throw new NotImplementedException();
        }

        public static string jsonObjToString(object obj)
        {
            return JsonConvert.SerializeObject(obj);
        }

        /// <summary>
        /// 对象的字段连接成请求参数
        /// </summary>
        public static string connFields<T>(T obj)
        {
            throw new NotImplementedException();
        }

        public static string colorToString(Color color)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// "#rrggbb"转颜色
        /// </summary>
        public static Color strToColor(string str)
        {
            return ColorTranslator.FromHtml(str);
        }
    }
}
