/*
 * Takes a WM_COPYDATA message from another process and passes its dwData number to the main form's
 * processMsg. That is the same entry point used for messages raised inside this process.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using jallaza.project.jyq.JyqControls;

namespace jallaza.project.jyq.Tools
{
    /// <summary>
    /// 处理其他进程发来的WM_COPYDATA消息：dwData为自定义消息号，与本进程内的消息一样交给主窗口处理
    /// </summary>
    public class CAppCopyData
    {
        [StructLayout(LayoutKind.Sequential)]
        struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        public static void processMsg(Message m)
        {
            COPYDATASTRUCT data = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT));
            // cbData and lpData are never read, so only the number crosses over and the two extra
            // arguments are always zero.
            FormFactory.getMainForm().processMsg((int)data.dwData.ToInt64(), 0, 0);
        }
    }
}
