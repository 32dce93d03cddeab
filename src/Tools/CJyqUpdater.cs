using System;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 程序更新
    /// </summary>
    public class CJyqUpdater
    {
        public static void start()
        {
            throw new NotImplementedException();
        }
    }
}
