using System;

namespace jallaza.project.jyq.Tools
{
    public class CDirectory
    {
        /// <summary>
        /// 删除目录下的所有文件
        /// </summary>
        public static void DelectAllFileInDir(string strDir)
        {
            throw new NotImplementedException();
        }
    }
}
