/*
 * Deletes the files directly inside a directory and leaves subdirectories and their contents in
 * place; a missing directory does nothing.
 */
using System;
using System.IO;

namespace jallaza.project.jyq.Tools
{
    public class CDirectory
    {
        /// <summary>
        /// 删除目录下的所有文件（子目录保留），目录不存在时不处理
        /// </summary>
        public static void DelectAllFileInDir(string strDir)
        {
            if (!Directory.Exists(strDir))
            {
                return;
            }
            foreach (string strFile in Directory.GetFiles(strDir))
            {
                File.Delete(strFile);
            }
        }
    }
}
