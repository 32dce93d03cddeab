using System;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 程序更新。
    /// Stand-in for the client's self-update check at start-up: no update service is named
    /// anywhere in the code, so it checks nothing and starts no download.
    /// </summary>
    public class CJyqUpdater
    {
        public static void start()
        {
        }
    }
}
