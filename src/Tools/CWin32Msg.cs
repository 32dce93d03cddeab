/*
 * Hands a custom message to the main form's processMsg through BeginInvoke, so the caller returns
 * at once and the handler runs later on the form's UI thread; a message sent before the main form
 * exists is dropped.
 */
using System;
using jallaza.project.jyq.JyqControls;

namespace jallaza.project.jyq.Tools
{
    public class CWin32Msg
    {
        /// <summary>
        /// 向主线程（主窗口）发送自定义消息：不等待，在主窗口的线程上交给MainForm.processMsg处理。
        /// 主窗口还没有创建时不发送
        /// </summary>
        public static void sendMsgToMainTread(int nMsg, int wParam, int lParam)
        {
            if (!FormFactory.IsInitedMainForm())
            {
                return;
            }
            MainForm mainForm = FormFactory.getMainForm();
            mainForm.BeginInvoke(new Action(() => mainForm.processMsg(nMsg, wParam, lParam)));
        }
    }
}
