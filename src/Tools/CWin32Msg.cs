using System;

namespace jallaza.project.jyq.Tools
{
    public class CWin32Msg
    {
        /// <summary>
        /// 向主线程（主窗口）发送自定义消息
        /// </summary>
        public static void sendMsgToMainTread(int nMsg, int wParam, int lParam)
        {
            throw new NotImplementedException();
        }
    }
}
