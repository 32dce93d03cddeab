using System;
using System.Windows.Forms;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 处理其他进程发来的WM_COPYDATA消息
    /// </summary>
    public class CAppCopyData
    {
        public static void processMsg(Message m)
        {
            throw new NotImplementedException();
        }
    }
}
